using UnityEngine;
using System.Collections;

public class SplashScreen : GameState {

	// Use this for initialization
	public override void Start() {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update() {
		base.Update();
	}
	
	//Start after a period of time so the game doesn't just start immediately
	IEnumerator StartSoon() {
		yield return new WaitForSeconds(10f);
		FindObjectOfType<Click_StartGame>().StartGame = true;
	}
	
	//Game State stuff
	public override void StateEntered() {
		GameUI gameui = FindObjectOfType<GameUI>();
		gameui.SetVisible(false);
		// Auto-start only after a round has been played. On first launch both scores are 0, so a
		// click is needed.
		if(MainGamePlay.PiratesScore != 0 || MainGamePlay.PlanetsScore != 0) {
			StartCoroutine(StartSoon());
		}
	}
	public override void StateUpdate() {
		//If a start was requested, then move on
		Click_StartGame[] st = FindObjectsOfType<Click_StartGame>();
		foreach(Click_StartGame s in st) {
			if(s.StartGame) {
				//Next screen
				GameObject go = new GameObject("MainGameState");
				// The new state becomes a sibling of this one under the StateMachine object.
				go.transform.parent = this.transform.parent;
				MainGamePlay main = go.AddComponent<MainGamePlay>();
				NextState = main;
				// The first start request creates one state object; later requests are ignored.
				break;
			}
		}
	}
}
