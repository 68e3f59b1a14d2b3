/*
 * Each frame finds the Moon-tagged object and writes its HooksLeft to this Text; when the moon,
 * its Moon component or the Text is missing, the label is left unchanged.
 */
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
        GameObject moonObj = GameObject.FindGameObjectWithTag("Moon");
        if (moonObj != null)
        {
            Moon moon = moonObj.GetComponent<Moon>();
            Text text = GetComponent<Text>();
            if ((moon != null) && (text != null))
            {
                text.text = "Planetary Freedom: " + moon.HooksLeft.ToString();
            }
        }
    }
}
