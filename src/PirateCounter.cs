/*
 * Each frame finds the Boat-tagged object and writes its PiratesLeft to this Text; when the boat,
 * its BoatControl or the Text is missing, the label is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class PirateCounter : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
            
    }

    // Update is called once per frame
    void Update ()
    {
        GameObject boatObj = GameObject.FindGameObjectWithTag("Boat");
        if (boatObj != null)
        {
            BoatControl boat = boatObj.GetComponent<BoatControl>();
            Text text = GetComponent<Text>();
            if ((boat != null) && (text != null))
            {
                text.text = "Pirates Left: " + boat.PiratesLeft.ToString();
            }
        }
    }
}
