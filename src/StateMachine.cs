using System;
using System.Collections.Generic;

public class StateMachine {

    public class State {
        public string name;
        // Handed in as null by every caller; kept for whatever a state may carry.
        public object data;
        public Action<State> update;
        // begin and end take (beginState, endState): the state left and the state entered.
        public Action<State, State> begin;
        public Action<State, State> end;

        public State(string name, object data, Action<State> update, Action<State, State> begin, Action<State, State> end) {
            this.name = name;
            this.data = data;
            this.update = update;
            this.begin = begin;
            this.end = end;
        }
    }

    private IDictionary<string, State> states = new Dictionary<string, State>();
    private State currentState;

    public void AddState(State state) {
        states.Add(state.name, state);
    }

    // the old state ends and the new one begins at once
    public void GotoState(string stateName) {
        State nextState = states[stateName];
        if(currentState != null)
            currentState.end?.Invoke(currentState, nextState);
        nextState.begin?.Invoke(currentState, nextState);
        currentState = nextState;
    }

    public void Update() {
        if(currentState != null)
            currentState.update?.Invoke(currentState);
    }

    public string GetCurrentStateName() {
        return currentState?.name;
    }
}
