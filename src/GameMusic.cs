/*
 * Keeps a single music object alive across scene loads. Any later copy destroys itself in Start.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour {

	private static GameMusic instance = null;
	public static GameMusic Instance{
		get{
			return instance;
		}
	}

	private void Start(){
		if(instance != null && instance != this){
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		//----
		DontDestroyOnLoad (gameObject);
	}

	void Update () {
	
	}
}
