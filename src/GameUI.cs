using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }
	
	public void SetVisible(bool state) {
		GetComponent<Canvas> ().enabled = state;
	}
    // Update is called once per frame
    void Update ()
    {
    }
}
