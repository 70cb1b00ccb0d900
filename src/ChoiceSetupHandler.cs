using UnityEngine;

// keeps which story choice this object stands for
public class ChoiceSetupHandler : MonoBehaviour {
    public int choiceIndex;
    public string choiceText;

    public void RegisterInit(int choiceIndex, string choiceText) {
        this.choiceIndex = choiceIndex;
        this.choiceText = choiceText;
    }
}
