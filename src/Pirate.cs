/*
 * A pirate rides the boat until knocked off, then tumbles as a physics body on the PiratesInWater
 * layer for ReviveTimer seconds before it can be picked up again. GoRagDoll detaches it and starts
 * Revive, and touching a BoatControl while Pickupable hands it to PickupPirate. Update floats a
 * pickupable pirate up out of the water and pushes a loose one back inside x between -8 and 8.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pirate : MonoBehaviour {
	public Meteor[] throwables;
	public GameObject[] TalkBubbles;
	public BoatControl boat;
	public bool Pickupable;
	public bool InWater;
	public bool Recovering;
	/// <summary>
	/// Seconds a knocked-off pirate stays in the water before it becomes pickupable.
	/// </summary>
	public float ReviveTimer = 15;
	GameObject bubble;


	// Use this for initialization
	void Start () {
		boat = FindObjectOfType<BoatControl>();
	}

	public void GoRagDoll(){
		transform.parent = null;
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().velocity = Random.onUnitSphere * 10;
		GetComponent<BoxCollider2D>().isTrigger = false;
		Pickupable = false;
		// Revive does nothing while Recovering is set, so a second knock-off does not restart the
		// timer.
		StartCoroutine(Revive());
	}
	public void GoKinematic(){
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<BoxCollider2D>().isTrigger = true;
		transform.localRotation = Quaternion.identity;
		Pickupable = false;
	}

    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only a live asteroid with Fatigue of at least 1 knocks the pirate off; each knock costs
        // 0.55, clamped at 0, so 1.2 drops to 0.65 and cannot knock again while below 1.
        if ((other.GetComponent<Asteroid> () != null) && 
			!other.GetComponent<Asteroid> ().DEAD &&
			(other.GetComponent<Asteroid>().Fatigue >= 1)
			) {
            GoRagDoll();
            Debug.LogWarning("Knocked off by " + other.name);
			other.GetComponent<Asteroid>().Fatigue -= 0.55f;
			if (other.GetComponent<Asteroid> ().Fatigue < 0) {
				other.GetComponent<Asteroid> ().Fatigue = 0;
			}
		}
	}

	public void OnCollisionEnter2D(Collision2D coll) {
		BoatControl boat = coll.gameObject.GetComponent<BoatControl>();
		Asteroid asteroid = coll.gameObject.GetComponent<Asteroid>();
		if(asteroid != null) {
			GoRagDoll();
		}
        // Pickupable stays false from GoRagDoll until Revive ends, so only a recovered pirate is
        // collected.
        if(Pickupable && (boat != null)) { 
            boat.PickupPirate(this);
			Debug.Log (gameObject.name + " Picked up by boat");
		}
	}

	/// <summary>
	/// Repeats the check on ongoing contact, so a pirate already touching the boat when it becomes
	/// Pickupable is still collected.
	/// </summary>
	public void OnCollisionStay2D(Collision2D coll) {
		BoatControl boat = coll.gameObject.GetComponent<BoatControl>();
		Asteroid asteroid = coll.gameObject.GetComponent<Asteroid>();
        if (Pickupable && (boat != null))
        {
			boat.PickupPirate(this);
			Debug.Log ("Boat Picked up Pirate: " + name);
		}
	}

	public IEnumerator ShowTalkBubble(float time = 1) {
		if (TalkBubbles.Length > 0) {
			int index = Random.Range (0, TalkBubbles.Length);
			Debug.Log (gameObject.name + " spoke bubble " + TalkBubbles [index]);
			if (bubble != null) {
				Destroy (bubble);
			}
			bubble = Instantiate (TalkBubbles [index], transform.position, Quaternion.identity);
			bubble.transform.parent = transform;
			bubble.transform.localPosition = Vector2.up * 0.25f;

			yield return new WaitForSeconds (time);
			if (bubble != null) {
				Destroy (bubble);
			}
		} else {
			Debug.Log (gameObject.name + " has no talk bubble");
		}
	}

	public void ThrowObject() {
		if(throwables.Length > 0) {
			int index = Random.Range (0, throwables.Length);
			Instantiate (throwables [index], transform.position, Quaternion.identity);
		}
	}
	IEnumerator Revive() {
		if (!Recovering) {
			Recovering = true;
			gameObject.layer = LayerMask.NameToLayer ("PiratesInWater");
			Debug.Log (gameObject.name + " on layer: " + gameObject.layer);
			yield return new WaitForSeconds (ReviveTimer);
			gameObject.layer = LayerMask.NameToLayer ("Pirates");
			Debug.Log (gameObject.name + " on layer: " + gameObject.layer);
			transform.localRotation = Quaternion.identity;
			Pickupable = true;
			Recovering = false;
			StartCoroutine (ShowTalkBubble(15));
		}
	}
	public bool isOnBoat() {
		if (transform.parent != null)
			return true;
		return false;
	}
	// Update is called once per frame
	void Update () {
		// A y of -0.3 or below counts as in the water.
		InWater = (transform.position.y <= -0.3f);
		Vector2 vel = this.GetComponent<Rigidbody2D> ().velocity;
		if(InWater && Pickupable) {
			// Only the vertical speed changes, keeping sideways drift, so the pirate rises at 2.5
			// units per second.
			vel.y = 2.5f;
			GetComponent<Rigidbody2D>().velocity = vel;
		}
		if (Pickupable) {
			transform.localRotation = Quaternion.identity;
		}

		if (!GetComponent<Rigidbody2D> ().isKinematic) {
			// Beyond x of ±8, a loose pirate gets a sideways speed of 3 back toward x = 0.
			if(transform.position.x <-8) {
				vel.x = 3;
				GetComponent<Rigidbody2D>().velocity = vel;
				
			}
			if(transform.position.x > 8) {
				vel.x = -3;
				GetComponent<Rigidbody2D>().velocity = vel;
				
			}
		}
	}
}
