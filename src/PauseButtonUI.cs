/*
 * Pauses and resumes the game: a click swaps the sprite and sets TargetSpeed to 0 or 1, and the
 * next Update applies it to Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButtonUI : MonoBehaviour {
    public Sprite pause;
    public Sprite resume;
    public float Speed, TargetSpeed;

    // Use this for initialization
    void Start () {
        GetComponent<Image>().sprite = pause;
        Speed = 1;
        TargetSpeed = 1;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (GetComponent<Image>().sprite == pause)
            {
                GetComponent<Image>().sprite = resume;
                TargetSpeed = 0;
            }
            else
            {
                GetComponent<Image>().sprite = pause;
                TargetSpeed = 1;
            }
        });
    }
    
	// Update is called once per frame
	void Update () {
        if (Speed != TargetSpeed)
        {
            // Set at once, not eased; Update still runs while timeScale is 0, so a later click can
            // resume.
            Speed = TargetSpeed;
            Time.timeScale = Speed;
        }
	}
}
