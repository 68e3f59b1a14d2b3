using UnityEngine;

public class StateMachine : MonoBehaviour {
	public GameState CurrentState;
	public GameObject WhalePrefab;
	// Use this for initialization
	void Start() {
		GameObject obj = new GameObject("SplashState");
		SplashScreen state = obj.AddComponent<SplashScreen>();
		obj.transform.parent = transform;
		CurrentState = state;
	}
	//Reset game
	public void ResetGame() {
		Application.LoadLevel(0);
	}
	// Update is called once per frame
	void Update() {
		//If we have a current state
		if(CurrentState != null) {
			// States created by other states get this back-reference before StateEntered can use
			// it.
			CurrentState.statemachine = this;
			if(CurrentState.firstRun) {
				//Start this state
				CurrentState.StateEntered();
				// Cleared after entry, so StateEntered runs once per state object.
				CurrentState.firstRun = false;
			}
			//If we have a next state, then update
			if(CurrentState.NextState != null) {
				CurrentState.StateUpdate();
				//Go to its next state
				CurrentState = CurrentState.NextState;
			}
		}
	}
}
