using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using Ink.Runtime;

// vague reference to story
public class GameController: StateMachineObject {

    // model
    public TextAsset storyJSON;
    /// <summary>
    /// Stays null when no storyJSON is assigned, so the advance and choice paths must not run in
    /// that case.
    /// </summary>
    private Story story;

    // singletons
    public static GameController GC;
    public static SoundManager SM;
    public static SubtitleController SC;
    public static PrefabManager PM;
    public static AnchorManager AM;

    // private stuff
    private SoundManager sm;

    // list of buttons
    private List<GameObject> choicesList;

    // sanity system
    private float _sanity;
    /// <summary>
    /// Every write clamps to 0..100, so sanity 50 plus RegisterDrink's 80 stores 100, not 130.
    /// </summary>
    public float sanity {
        get { return _sanity; }
        set { 
            _sanity = value;
            if(_sanity < 0)
                _sanity = 0;
            else if(_sanity > 100)
                _sanity = 100;

            Debug.Log("sanity: " + _sanity);
        }
    }

    // states
    protected override void InitStates() {
        base.InitStates();
        // States are looked up by these exact strings; TryChoice and WaitForSubtitles compare
        // against "choice" and "waiting".
        AddState(new StateMachine.State("choice", null, 
            ChoiceUpdate,
            ChoiceBegin,
            ChoiceEnd));

        AddState(new StateMachine.State("response", null, 
            ResponseUpdate,
            ResponseBegin,
            ResponseEnd));
    }

    // Start is called before the first frame update
    protected override void Start() {
        base.Start();

        // singletons
        GC = GetComponent<GameController>();
        // Find returns null when no object has this exact name, and GetComponent on it then
        // throws, so the scene must hold all four managers.
        SM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        SC = GameObject.Find("SubtitleController").GetComponent<SubtitleController>();
        PM = GameObject.Find("PrefabManager").GetComponent<PrefabManager>();
        AM = GameObject.Find("AnchorManager").GetComponent<AnchorManager>();

        sm = SM;

        // initialize lists
        choicesList = new List<GameObject>();

        // start now because order of execution might cause trouble if we're initializing registered objects that haven't initialized themselves yet
        StartCoroutine(Init());
    }

    private IEnumerator Init() {
        // Waits one frame so the other objects finish their own Start before the story begins.
        yield return null;

        bool validStory = true;

        if(storyJSON == null) {
            Debug.LogWarning("Drag a valid story JSON file into the StoryReader component.");
            validStory = false; 
        }

        // Starting in "response" keeps clicks rejected until the first choices are built.
        GotoState("response");

        if(validStory) {
            story = new Story(storyJSON.text);
            StartCoroutine(OnAdvanceStory());
        } 
       
        yield return true;
    }

    // Update is called once per frame
    protected override void Update() {
        base.Update();
    }

    public void RegisterDrink() {
        sanity += 80;
    }

    public bool TryChoice() {
        Debug.Log(GetCurrentStateName());
        return (GetCurrentStateName() == "choice"); // you can only try to click something when there are choices on screen
    }

    public void ExecuteChoice(int index) {
        Debug.Log("choosing choice " + index);
        // transition to response state
        ChooseChoiceIndex(index);

        // delete all choices
        ClearChoices();
    }

    // move story forward
    private IEnumerator OnAdvanceStory() {
        yield return null;
        // Runs the whole story up to the next choice in a single frame; subtitle timing is left to
        // SC.
        if(story.canContinue) {
            // process each "sentence" aka subtitle until there's choices
            while(story.canContinue) {
                // get the text
                string text = story.Continue();

                // get rid of added whitespace
                text = text.Trim();

                // get any tags
                ProcessTags(story.currentTags);

                // handle text
                if(text != "") {
                    // Every line gets a fixed 3 second duration.
                    SC.ProcessSubtitle(text, 3f);
                }

                // handle choices
                if(!story.canContinue && story.currentChoices.Count > 0) {
                    // Only the last line before a choice point starts the wait, so choices appear
                    // after the queued subtitles finish.
                    StartCoroutine(WaitForSubtitles());
                }
            }
        }

        yield return true;
    }    


    // tags can also accept one parameter
    private void ProcessTags(List<string> tags, GameObject target = null) {
        // Each tag has the form "name:value"; a tag without a colon gets an empty value.
        foreach(string tag in tags) {
            Debug.Log("tag found: (" + tag + ")");

            // split tags by :, first is descriptor, second is value
            string[] parsedTags = tag.Trim().Split(":"[0]);
            // Only the text between the first and second colon is used, so "a:b:c" reads as value
            // "b".
            string value = parsedTags.Length > 1 ? parsedTags[1] : ""; 
            switch(parsedTags[0]) {
                // anchors will set position first, then if there's another direction shift it.
                case "anchor":
                    if(target == null)
                        break;
                    // The check uses a scene-wide Find while the parent comes from AM, so the name
                    // must resolve in both.
                    if(GameObject.Find(value) == null) {
                        Debug.Log("null anchor: " + value);
                        break;
                    }

                    // Story-line tags pass no target, so anchor, shift and controller tags are
                    // skipped there and only work on choice tags.
                    target.transform.SetParent(AM.GetAnchorByName(value).transform, false);
                    break;
                case "color":
                    Debug.Log("color: " + value);
                    break;

                case "size":
                    Debug.Log("size: " + value);
                    break;

                case "shift":
                    if(target == null)
                        break;
                    value = value.ToLower();
                    Debug.Log("shift: " + value);
                    // Shifts add 10 world units once per tag, after any anchor placement, since
                    // tags run in order.
                    if(value == "right")
                        target.transform.position += new Vector3(10, 0, 0);
                    else if(value == "left")
                        target.transform.position -= new Vector3(10, 0, 0);
                    else if(value == "up")
                        target.transform.position += new Vector3(0, 10, 0);
                    else if(value == "down")
                        target.transform.position -= new Vector3(0, 10, 0);
                    else if(value == "back")
                        target.transform.position += new Vector3(0, 0, 10);
                    break;
                
                case "newController":
                    if(target == null)
                        break;
                    value = value.ToLower();
                    if(value == "unclickable") {
                        // Destroy is deferred to the end of the frame, so both controllers exist
                        // briefly on the same object.
                        Destroy(target.GetComponent<DefaultController>());
                        target.AddComponent(typeof(UnclickableController));
                    }
                    break;
                
                case "addController":
                    if(target == null)
                        break;
                    value = value.ToLower();
                    if(value == "scalebigloop")
                        target.AddComponent(typeof(ScaleBigLoopController));
                    else if(value == "steam")
                        target.AddComponent(typeof(SteamController));
                    break;

                case "music":
                    value = value.ToLower();
                    // Values are case-insensitive; unknown levels change nothing.
                    if(value == "high")
                        SM.StartThirdBackgroundOverlayMusic();
                    else if(value == "medium")
                        SM.StartSecondBackgroundOverlayMusic();
                    else if(value == "low")
                        SM.StartBackgroundOverlayMusic();
                    break;

                default:
                    Debug.Log("default: " + parsedTags[0] + " " + value);
                    break;
            }
        }
    }

    private IEnumerator WaitForSubtitles() {
        // Polls once per frame until the subtitle controller reports it has no more to show.
        while(SC.GetCurrentStateName() != "waiting")
            yield return null;

        ProcessChoices();
    }


    private void ProcessChoiceTags(GameObject go, string[] tags) {
        List<string> tagList = new List<string>(tags);
        ProcessTags(tagList, go);
    }


    // function to process what to do with choices, called when wait finished
    private void ProcessChoices() {
        foreach(Choice choice in story.currentChoices) {
            Debug.Log("Choice: " + choice.text);

            // split up the text between prefab name and tags
            int tagsStart = choice.text.IndexOf("((");
            // Without "((" the whole text is the prefab name and there are no tags. Tags are comma
            // separated, e.g. "Cup((anchor:Left, shift:up" gives prefab "Cup" and two tags.
            string[] choiceTags = tagsStart < 0 ? new string[0] : choice.text.Substring(tagsStart + 2).Trim().Split(',');
            string choiceText = (tagsStart < 0 ? choice.text : choice.text.Substring(0, tagsStart)).Trim();

            ProcessChoice(choice.index, choiceText, choiceTags);
        }

        // Set only after every choice object exists, so a click cannot arrive on a half-built set.
        GotoState("choice"); // start accepting user input
    }

    private void ClearChoices() {
        // The list is never emptied here, so later calls also Destroy objects that are already
        // gone.
        foreach(GameObject go in choicesList) {
            Destroy(go);
        }
    }

    // handle choice setup
    private void ProcessChoice(int choiceIndex, string choiceText, string[] choiceTags) {
        // create click trigger, save it for destruction after click
        Debug.Log(PM.GetPrefabByName(choiceText));
        // This is Object.Instantiate of the prefab, not the pooled PrefabManager.Instantiate;
        // unknown names fall back to the first prefab.
        GameObject choiceClickTrigger = Instantiate(PM.GetPrefabByName(choiceText));
        choiceClickTrigger.GetComponent<ChoiceSetupHandler>().RegisterInit(choiceIndex, choiceText);
        // Parents to "MidCenter" first so an anchor tag can move it elsewhere afterwards.
        choiceClickTrigger.transform.SetParent(GameObject.Find("MidCenter").transform, false);
        ProcessChoiceTags(choiceClickTrigger, choiceTags);
        choicesList.Add(choiceClickTrigger);
    }

    // transition to next part of story
    private void ChooseChoiceIndex(int choiceIndex) {
        // The state changes before the story advances, so a second click in the same frame fails
        // TryChoice.
        GotoState("response");
        story.ChooseChoiceIndex(choiceIndex);
        StartCoroutine(OnAdvanceStory());
    }

    /// <summary>
    /// Duplicates added here are destroyed together with the other choices on the next pick.
    /// </summary>
    public void AddDuplicateChoice(GameObject duplicate) {
        choicesList.Add(duplicate);
    }

    // choice state methods
    protected virtual void ChoiceBegin(StateMachine.State beginState, StateMachine.State endState) {
        Debug.Log("choice state beginning");
    }
    
    protected virtual void ChoiceEnd(StateMachine.State beginState, StateMachine.State endState) {

    }

    protected virtual void ChoiceUpdate(StateMachine.State currentState) {
    }
    

    // response state methods
    protected virtual void ResponseBegin(StateMachine.State beginState, StateMachine.State endState) {
        Debug.Log("response state beginning");
    }

    protected virtual void ResponseEnd(StateMachine.State beginState, StateMachine.State endState) {
    }

    protected virtual void ResponseUpdate(StateMachine.State currentState) {

    }
}
