using UnityEngine;

public class ChoiceClickHandler : MonoBehaviour {

    // hand the click to whichever controller the choice has now
    public void RegisterClick() {
        GetComponent<DefaultController>().RegisterClick();
    }
}
