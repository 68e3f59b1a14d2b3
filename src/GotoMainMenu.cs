using UnityEngine;
using UnityEngine.UI;

public class GotoMainMenu : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        GetComponent<Button> ().onClick.AddListener(() => {
            Application.LoadLevel(0);
        });
    }

    // Update is called once per frame
    void Update ()
    {
           
    }
}
