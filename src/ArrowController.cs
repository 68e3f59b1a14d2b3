/*
 * ArrowController floats a marker above whichever anchor has the fewest tied harpoons. It shows
 * the marker only while the moon is harpooned and fewer than 6 harpoons are tied in total.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {
	private Anchor[] anchors;
	private BoatControl boat;
	private int totalHarpoons;

	void Start () {
		anchors = GameObject.FindObjectsOfType<Anchor>();
		boat = GameObject.FindObjectOfType<BoatControl>();
	}

	/// <summary>
	/// Scans from the last anchor to the first with a strict less-than, so on a tie the highest
	/// index wins. It also refreshes totalHarpoons, which Update reads.
	/// </summary>
	public Anchor getActive(){
		Anchor currentAnchor = anchors[0];
		int count = 100;
		totalHarpoons = 0;
		for(int i = anchors.Length-1; i >= 0 ; i--){
			totalHarpoons += anchors[i].AttachedHarpoons();
			if(anchors[i].AttachedHarpoons() < count){
				currentAnchor = anchors[i];
				count = anchors[i].AttachedHarpoons();
			}
		}
		return currentAnchor;
	}

	void Update () {
		Anchor currentAnchor = getActive();
		// Bobs 1.5 units above the anchor, ±0.25 units at 3 rad/s.
		transform.localPosition = currentAnchor.transform.localPosition + new Vector3(0.0f, Mathf.Sin(Time.realtimeSinceStartup*3.0f)*0.25f + 1.5f, 0.0f);

		if(totalHarpoons == 6 || boat.isMoonHarpooned() == false){
			GetComponent<SpriteRenderer>().enabled = false;
		} else{
			GetComponent<SpriteRenderer>().enabled = true;
		}
	}
}
