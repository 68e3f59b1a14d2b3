/*
 * A UI Toggle records which controller number drives the boat (Pirate) or the moon (Planet). Start
 * syncs the toggle to the current static assignment. BoatControl reads toggled-on Pirate entries
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeControllerAssignment : MonoBehaviour {
	public enum CharacterType{
		Pirate,
		Planet
	}

	public CharacterType characterType;
	public int ControllerToUse;
	

	// Use this for initialization
	void Start () {
		if(characterType == CharacterType.Pirate){
			GetComponent<Toggle>().isOn = BoatControl.BoatController == ControllerToUse;
		}
		if(characterType == CharacterType.Planet){
			GetComponent<Toggle>().isOn = Moon.MoonController == ControllerToUse;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
