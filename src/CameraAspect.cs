using UnityEngine;

public class CameraAspect : MonoBehaviour {
	public float lastAspect;
	public float defaultSize;
	public float multipler = 5.0f;

	// Use this for initialization
	void Start () {
		defaultSize = GetComponent<Camera>().orthographicSize;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) { 
			
			//Check if it's running in the Web Player, Stand alone or the mobile stuff
			if(Application.isWebPlayer == true ){
				Application.OpenURL(Application.absoluteURL.Substring(0, Application.absoluteURL.LastIndexOf("/")));
			}else{
				//quit
				Application.Quit();
			}
		}
		float curAspect = (float)Screen.width / Screen.height;
		if(curAspect != lastAspect){
			Debug.Log(lastAspect + " => " + curAspect);
			lastAspect = curAspect;

			Camera.main.orthographicSize = (8.8f/Screen.width)*Screen.height;
		}
	}
}
