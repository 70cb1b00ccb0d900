using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubtitleController : StateMachineObject {
    public Text subtitleText;

    // subtitles waiting to be shown, with their durations
    private Queue<KeyValuePair<string, float>> subtitles = new Queue<KeyValuePair<string, float>>();
    private float timeLeft;

    protected override void InitStates() {
        base.InitStates();
        AddState(new StateMachine.State("waiting", null, null, WaitingBegin, null));
        AddState(new StateMachine.State("subtitle", null, SubtitleUpdate, SubtitleBegin, null));
    }

    protected override void Start() {
        base.Start();
        GotoState("waiting");
    }

    // queue a subtitle; leaves "waiting" at once so callers see it in the same frame
    public void ProcessSubtitle(string text, float duration) {
        subtitles.Enqueue(new KeyValuePair<string, float>(text, duration));
        if(GetCurrentStateName() == "waiting")
            GotoState("subtitle");
    }

    private void ShowNextSubtitle() {
        KeyValuePair<string, float> subtitle = subtitles.Dequeue();
        subtitleText.text = subtitle.Key;
        timeLeft = subtitle.Value;
    }

    // waiting state methods
    private void WaitingBegin(StateMachine.State beginState, StateMachine.State endState) {
        subtitleText.text = "";
    }

    // subtitle state methods
    private void SubtitleBegin(StateMachine.State beginState, StateMachine.State endState) {
        ShowNextSubtitle();
    }

    private void SubtitleUpdate(StateMachine.State currentState) {
        timeLeft -= Time.deltaTime;
        if(timeLeft > 0)
            return;

        if(subtitles.Count > 0)
            ShowNextSubtitle();
        else
            GotoState("waiting");
    }
}
