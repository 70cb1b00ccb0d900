using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shows, hides and quits through the popup; ExitPopup must be assigned or each toggle throws.
/// </summary>
public class ExitButton : MonoBehaviour {
    public GameObject ExitPopup;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowExitPopup() {
        ExitPopup.SetActive(true);
    }

    public void HideExitPopup() {
        ExitPopup.SetActive(false);
    }

    public void ExitApplication() {
        // Quit has no effect in the editor, only in a built player.
        Application.Quit();
    }

}
