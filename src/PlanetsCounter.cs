using UnityEngine;
using UnityEngine.UI;

public class PlanetsCounter : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
            
    }

    // Update is called once per frame
    void Update ()
    {
        GameObject boatObj = GameObject.FindGameObjectWithTag("Moon");
        if (boatObj != null)
        {
            Moon boat = boatObj.GetComponent<Moon>();
            Text text = GetComponent<Text>();
            if ((boat != null) && (text != null))
            {
                text.text = "Planetary Freedom: " + boat.HooksLeft.ToString();
            }
        }
    }
}
