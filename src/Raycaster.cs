using UnityEngine;

public class Raycaster : MonoBehaviour {

    public Camera cam;
    private Ray ray;
    private RaycastHit hit;
    private GameObject hitObject;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ray = cam.ScreenPointToRay(Input.mousePosition);

        // start our raycast if pressing a mouse button on top of a choice
        if ((Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0))) {
            Debug.Log("hit something: " + hit.transform.gameObject.name);
            hitObject = hit.transform.gameObject;

            // if we've got a choice, execute it
            if (hitObject.GetComponent<ChoiceClickHandler>() != null) {
                hitObject.GetComponent<ChoiceClickHandler>().RegisterClick();
            }
        }
    }
}
