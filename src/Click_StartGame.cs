/*
 * The start button turns on the Toggles matching the chosen player mode, then sets StartGame.
 * ContinuePreviousMode matches no branch, so it only sets StartGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Click_StartGame : MonoBehaviour {
	public bool StartGame;
	public enum StartMode{
		Players_1_Pirates,
		Players_1_Planets,
		Players_2,
		Players_0,
		ContinuePreviousMode
	}
	public StartMode PlayMode = StartMode.ContinuePreviousMode;

	/// <summary>
	/// Turns on every Pirate toggle with this controller number and leaves others untouched. -1
	/// selects AI.
	/// </summary>
	private void SetPirates(int id){
		ChangeControllerAssignment[] assignments = FindObjectsOfType<ChangeControllerAssignment>();
		for(int i = 0; i < assignments.Length; i++){
			if(assignments[i].characterType == ChangeControllerAssignment.CharacterType.Pirate && assignments[i].ControllerToUse == id){
				assignments[i].GetComponent<Toggle>().isOn = true;
			}
		}
	}
	private void SetPlanets(int id){
		ChangeControllerAssignment[] assignments = FindObjectsOfType<ChangeControllerAssignment>();
		for(int i = 0; i < assignments.Length; i++){
			if(assignments[i].characterType == ChangeControllerAssignment.CharacterType.Planet && assignments[i].ControllerToUse == id){
				assignments[i].GetComponent<Toggle>().isOn = true;
			}
		}
	}

	private void Start(){
		GetComponent<Button>().onClick.AddListener(() => {
			if(PlayMode == StartMode.Players_0){
				SetPirates(-1);
				SetPlanets(-1);
			}
			if(PlayMode == StartMode.Players_1_Pirates){
				// An existing human assignment is kept. Only AI control is replaced by controller
				// 1.
				if(BoatControl.BoatController == -1){
					SetPirates(1);
				}
				SetPlanets(-1);
			}
			if(PlayMode == StartMode.Players_1_Planets){
				SetPirates(-1);
				if(Moon.MoonController == -1){
					SetPlanets(1);
				}
			}
			if(PlayMode == StartMode.Players_2){
				if(BoatControl.BoatController == -1){
					SetPirates(1);
				}
				if(Moon.MoonController == -1){
					// The moon takes controller 2 when the boat already uses 1, otherwise
					// controller 1.
					if(BoatControl.BoatController == 1) SetPlanets(2);
					else SetPlanets(1);
				}
			}
			// Set after the toggles are applied.
			StartGame = true;
		});
	}

	// Update is called once per frame
	void Update () {
	
	}
}
