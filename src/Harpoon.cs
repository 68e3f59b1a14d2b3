using UnityEngine;

//This class handles the behavior of the Harpoons as they are
//fired through the world. It is also used to clean the world
//up of particles etc
public class Harpoon : MonoBehaviour {
	
	public GameObject WaterSplashPrefab;
	public GameObject BoatExploPrefab;
	public GameObject MoonHitExploPrefab;
	
	public GameObject Anchor;
	
	public bool ReadyForTieDown = false;
	
	public bool TiedDown = false;

	// Use this for initialization
	public void Start() {
	
	}
	
	/// <summary>
	/// Each check below is independent. Destroy is deferred to the end of the frame, so later
	/// checks still run on the same collision.
	/// </summary>
	public void OnCollisionEnter2D(Collision2D coll) {
		//If the Harpoon hit the ground
		if(coll.gameObject.tag == "Bounds") {
			//Play water splash
			if(WaterSplashPrefab != null) {
				Instantiate(WaterSplashPrefab, transform.position, Quaternion.identity);
			} 
			//Remove the harpoon
			Destroy(gameObject);
		}
		
		//If we hit the boat
		if(coll.gameObject.GetComponent<BoatControl>() != null) {
			//Play Boat splash
			if(BoatExploPrefab != null) {
				Instantiate(BoatExploPrefab, transform.position, Quaternion.identity);
			} 
			//Remove the harpoon
			Destroy(gameObject);
		}
		
		//If we hit the moon
		if(coll.gameObject.GetComponent<Moon>() != null) {
			//Play moon hit effect
			if(MoonHitExploPrefab != null) {
				// Both the sound and the effect depend on MoonHitExploPrefab being assigned.
				coll.gameObject.GetComponent<Moon>().PlayHookSound();
				Instantiate(MoonHitExploPrefab, transform.position, Quaternion.identity);
				
			} 
			//Attached to the moon
			transform.parent = coll.gameObject.transform;
			//Turn off Physics n' stuff
			GetComponentInChildren<Collider2D>().isTrigger = true;
			// Kinematic so it rides with the moon; the trigger stops further collisions.
			GetComponent<Rigidbody2D>().isKinematic = true;
			
			ReadyForTieDown = true;
		}
		
		//If we hit an asteroid - reset its fatigue
		if(coll.gameObject.GetComponent<Asteroid>() != null) {
			coll.gameObject.GetComponent<Asteroid>().Fatigue = 0;
		}
	}
	
	//Remove harpoon
	public void Terminate() {
		//Play moon hit effect
		if(MoonHitExploPrefab != null) {
			Instantiate(MoonHitExploPrefab, transform.position, Quaternion.identity);
		} 
		//Remove the harpoon
		Destroy(gameObject);
	}

	// Update is called once per frame
	public void Update() {
		//Handle Chain first cause its always required
		LineRenderer chain = GetComponentInChildren<LineRenderer>();
		// Chain point 0 follows the harpoon and point 1 follows the anchor.
		chain.SetPosition(0, transform.position);
		
		//Rotate the harpoon s.t. is always points in its velocity dir
		Rigidbody2D rig = GetComponent<Rigidbody2D>();
		// Skipped at rest, where there is no direction to face.
		if(rig.velocity.sqrMagnitude > 0) {
			float rotationZ = Mathf.Atan2(rig.velocity.y, rig.velocity.x) * 180 / Mathf.PI;
			// The -90 maps local +Y onto the velocity direction.
			transform.rotation = Quaternion.AngleAxis(rotationZ - 90, Vector3.forward);
		}
		
		if(Anchor != null) {
			Vector3 attach = Anchor.transform.position;
			if(TiedDown) {
				attach.z = 1;
			} else {
				attach.z = 0;
			}
			chain.SetPosition(1, attach);
		}
		
		//If the harpoon is imbedded in the moon / an asteroid:
		//---------
		//Pull the thing it is attached to towards the anchor, the moon much less
		float modMag = 1;
		if(transform.parent != null &&
			transform.parent.gameObject.GetComponent<Moon>() != null) {
			// Each frame adds 1 unit/s toward the anchor to an asteroid's velocity, and 0.05 to
			// the moon's.
			modMag = 0.05f;
		}
		// Only pulls once embedded, that is, parented.
		if(Anchor != null && transform.parent != null) {
			//Take the harpoon's position and try to align on the axis of the moon
			Vector3 dir = (Anchor.transform.position - transform.position).normalized;
			transform.parent.gameObject.GetComponent<Rigidbody2D>().velocity += (Vector2)dir * modMag;
		}
	}
}
