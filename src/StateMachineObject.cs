using UnityEngine;

public class StateMachineObject : MonoBehaviour {
    private StateMachine stateMachine;

    // subclasses add their states after calling base
    protected virtual void InitStates() {
        stateMachine = new StateMachine();
    }

    protected void AddState(StateMachine.State state) {
        stateMachine.AddState(state);
    }

    protected void GotoState(string stateName) {
        stateMachine.GotoState(stateName);
    }

    public string GetCurrentStateName() {
        return stateMachine.GetCurrentStateName();
    }

    protected virtual void Start() {
        InitStates();
    }

    protected virtual void Update() {
        stateMachine.Update();
    }
}
