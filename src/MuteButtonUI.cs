/*
 * Toggles game-wide sound: a click swaps the sprite and sets TargetVolume to 0 or 1, and Update
 * eases Volume there and writes it to AudioListener.volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButtonUI : MonoBehaviour {
    public Sprite on;
    public Sprite off;
    public float Volume, TargetVolume;

    // Use this for initialization
    void Start () {
        GetComponent<Image>().sprite = on;
        Volume = 1;
        TargetVolume = 1;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (GetComponent<Image>().sprite == on)
            {
                GetComponent<Image>().sprite = off;
                TargetVolume = 0;
            }
            else
            {
                GetComponent<Image>().sprite = on;
                TargetVolume = 1;
            }
        });
    }
    
	// Update is called once per frame
	void Update () {
        if (Volume != TargetVolume)
        {
            // Each frame closes 3×deltaTime of the gap, so at 0.02 s a fade from 1 gives 0.94;
            // once within 0.1 it snaps to the target and the fade stops.
            Volume = Mathf.Lerp(Volume,TargetVolume, (Time.deltaTime) * 3);
            if (Mathf.Abs(TargetVolume-Volume) < 0.1f) Volume = TargetVolume;
            AudioListener.volume = Volume;
        }
	}
}
