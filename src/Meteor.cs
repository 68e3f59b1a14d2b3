using UnityEngine;

//Behavior of a meteor flung from a boat at the moon
//and the moon itself
public class Meteor : MonoBehaviour {
	
	/// <summary>
	/// Picks which object the meteor homes in on.
	/// </summary>
	public enum TargetType {
		BoatType,
		MoonType
	}

	public GameObject WaterSplashPrefab;
	public GameObject ExplosionPrefab;

	public float MovementSpeed = 30.0f;
	public float AttractPower = 10.0f;
	public Moon Moon;
	public BoatControl Boat;

	protected Rigidbody2D rig;

	protected float defaultGrav = 10.0f;
	
	public TargetType targetType;
	
	public bool DEAD;

	// Use this for initialization
	void Start() {
		//Find the boat in the pile
		Boat = FindObjectOfType<BoatControl>();
		Moon = FindObjectOfType<Moon>();
	}
	
	// Update is called once per frame
	void Update() {
		//Move toward the boat / moon depending on if its a boat spawned
		//meteor or a moon spawned meteor
		GameObject target = null;
		if(targetType == TargetType.MoonType &&
			Moon != null) {
			target = Moon.gameObject;
		} else if(targetType == TargetType.BoatType &&
				Boat != null) {
			target = Boat.gameObject;
		}
			
		// Homing stops once the meteor has stuck to the moon and turned kinematic.
		if(target != null && !GetComponent<Rigidbody2D>().isKinematic) {
			Rigidbody2D rig = GetComponent<Rigidbody2D>();
			
			//Push the meteor towards the objective
			Vector3 distVect = target.transform.position - transform.position;
			// The force grows with distance: 5 units away with AttractPower 10 gives 50.
			rig.AddForce(distVect * AttractPower, ForceMode2D.Force);
			//apply a speed limit so the game doesn't get screwy
			Vector2 velocity = rig.velocity;
			// Caps speed at MovementSpeed (30 by default) without changing direction.
			if(velocity.magnitude > MovementSpeed) {
				velocity = velocity.normalized * MovementSpeed;
			}
			
			rig.velocity = velocity;
		}
		
	}
	
	//Splash/Damage/Etc stuff
	public void OnCollisionEnter2D(Collision2D coll) {
		//If the meteor hit the ground
		if(coll.gameObject.name == "Floor") {
			//Play water splash
			if(WaterSplashPrefab != null) {
				Instantiate(WaterSplashPrefab, transform.position, Quaternion.identity);
			} 
			//Remove the meteor
			if(transform.childCount > 0) {
				// The first child is detached so it outlives the meteor; Destroy would take it
				// too.
				transform.GetChild(0).parent = null;
			}
			Destroy(gameObject);
		}
		
		//If we hit the boat
		if(coll.gameObject.GetComponent<BoatControl>() != null) {
			//Play Boat splash
			if(ExplosionPrefab != null) {
				Instantiate(ExplosionPrefab, transform.position, Quaternion.identity);
			} 
			//Remove the meteor
			if(transform.childCount > 0) {
				transform.GetChild(0).parent = null;
			}
			Destroy(gameObject);
		}
		
		//Moon type Thangs
		if(targetType == TargetType.MoonType) {
			//If we hit the moon
			if(coll.gameObject.GetComponent<Moon>() != null) {
				//Play explosion
				if(ExplosionPrefab != null) {
					Instantiate(ExplosionPrefab, transform.position, Quaternion.identity);
				} 
				//Attached to the moon
				transform.parent = Moon.transform;
				//Turn off Physics n' stuff
				GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				// Zeroed, then kinematic, so it rides on the moon. These count toward no hook or
				// penalty totals, which only count Harpoon components.
				GetComponent<Rigidbody2D>().isKinematic = true;
				//Make sure there isn't a cannon ball
				//going back to the boat
				GetComponent<Collider2D>().isTrigger = true;
			}
		}
	}
}
