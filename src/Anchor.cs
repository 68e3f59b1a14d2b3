/*
 * Anchor manages the child slots on a target where a boat's harpoon can be tied down. BoatControl
 * calls TieDown when its stuck harpoon touches the anchor that ArrowController marks as active.
 * Each tie puts a marker child under a free slot, and AttachedHarpoons counts the slots that have
 * one. An asteroid entering the trigger at full fatigue knocks one tied harpoon loose and loses
 * fatigue.
 */
using UnityEngine;

public class Anchor : MonoBehaviour {
	public GameObject[] Anchors;
	public Harpoon[] HarpoonsAttached;

	void Start () {
		Anchors = new GameObject[transform.childCount];
		// Parallel to Anchors: index i holds the harpoon tied to slot i.
		HarpoonsAttached = new Harpoon[transform.childCount];
		for(int i = 0; i < transform.childCount; i++) Anchors[i] = transform.GetChild(i).gameObject;
	}

	/// <summary>
	/// A slot counts as occupied when it has any child, which TieDown creates as the "Ank" marker.
	/// </summary>
	public int AttachedHarpoons(){
		int count = 0;
		for(int i = 0; i < Anchors.Length; i++){
			if(Anchors[i].transform.childCount != 0) count++;
		}
		return count;
	}

	/// <summary>
	/// Uses the first slot with no child. Returns false without side effects when every slot is
	/// occupied.
	/// </summary>
	public bool TieDown( Harpoon harpoon ){
		for(int i = 0; i < Anchors.Length; i++){
			if(Anchors[i].transform.childCount == 0){
				HarpoonsAttached[i] = harpoon;

				//Sound Block
				if(GetComponent<AudioSource>() != null){
					GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
					GetComponent<AudioSource>().Play();
				}

				// The empty marker becomes the harpoon's new Anchor, so the harpoon is held at
				// this slot's origin.
				GameObject ank = new GameObject( "Ank" );
				ank.transform.parent = Anchors[i].transform;
				ank.transform.localPosition = Vector3.zero;
				harpoon.Anchor = ank;
				harpoon.TiedDown = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sent when another object enters a trigger collider attached to this
	/// object (2D physics only).
	/// </summary>
	/// <param name="other">The other Collider2D involved in this collision.</param>
	public void OnTriggerEnter2D(Collider2D other)
	{
		Asteroid asteroid = other.gameObject.GetComponent<Asteroid>();
		if(asteroid != null){
			if(!asteroid.DEAD){
				// Asteroids that have not recovered to full fatigue do no harm.
				if(asteroid.Fatigue < 1.0f) return;
				
				for(int i = 0; i < HarpoonsAttached.Length; i++){
					if(HarpoonsAttached[i] != null){
						HarpoonsAttached[i].Terminate();
						for(int j = 0; j < Anchors[i].transform.childCount; j++){
							GameObject.Destroy(Anchors[i].transform.GetChild(0).gameObject);
						}
						asteroid.Fatigue -= 0.55f;
						if(asteroid.Fatigue <= 0.0f) asteroid.Fatigue = 0.0f;
						// Frees at most one harpoon per hit. Example: fatigue 1.0 drops to 0.45.
						break;
					}
				}
			}
		}
	}

	void Update () {	
	}
}
