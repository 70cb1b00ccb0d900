using UnityEngine;

public class DefaultController : MonoBehaviour {

    // a click picks this choice, if choices are being accepted
    public virtual void RegisterClick() {
        if(GameController.GC.TryChoice()) {
            GameController.GC.ExecuteChoice(GetComponent<ChoiceSetupHandler>().choiceIndex);
        }
    }
}
