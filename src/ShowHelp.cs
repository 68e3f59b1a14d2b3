using UnityEngine;
using UnityEngine.UI;

public class ShowHelp : MonoBehaviour
{
    public Selectable group;
    // Use this for initialization
    void Start ()
    {
    }

	public void Hide() {
		group.enabled = false; 
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
