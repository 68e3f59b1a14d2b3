using UnityEngine;

public abstract class GameState : MonoBehaviour {
    public StateMachine statemachine;
    public GameState NextState;
    public abstract void StateEntered();
    public abstract void StateUpdate();
    public bool firstRun = true;
    // Use this for initialization
    public virtual void Start() {
        // Starts pointing at itself; a different state must be assigned to move on.
        NextState = this;
    }

    // Update is called once per frame
    public virtual void Update() {
    }



}
