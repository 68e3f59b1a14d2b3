/*
 * Asteroid is pulled toward Moon.OrbitPoint while HoldingOrbit is set. Space, or the moon
 * controller's release, drops it under normal gravity when it is within 4 units of the moon. Each
 * collision restores the hold 0.5 s later through ReOrbit. Fatigue runs from 0 to 1. Floor hits
 * drain it, and below 1 the asteroid rises and cannot harm anchors or the boat.
 */
using UnityEngine;
using System.Collections;

public class Asteroid : MonoBehaviour {
	public float MovementSpeed = 10.0f;
	public float AttractPower = 10.0f;
	public GameObject WaterSplashPrefab;
	public GameObject MajorImpactPrefab;

	public bool HoldingOrbit = false;

	public Moon Moon;
	public bool DEAD = false;

	public float Fatigue = 1.0f;
	protected float defaultGrav = 10.0f;
	/// <summary>
	/// At 0.6 per second, fatigue climbs from 0 back to 1 in about 1.67 s.
	/// </summary>
	public float FatigueRegenRate = 0.6f;

	protected Rigidbody2D rig;
	protected System.Collections.IEnumerator reOrbit;
	protected StateMachine StateMachine;

	public AudioSource audio;

	/// <summary>
	/// One-shot release request that is consumed in Update only when Moon.MoonController is -1.
	/// </summary>
	public bool ReleaseGravity;

	// Use this for initialization
	void Start () {
		HoldingOrbit = true;
		Moon = GameObject.FindGameObjectWithTag("Moon").GetComponent<Moon>();
		rig = GetComponent<Rigidbody2D>();
		defaultGrav = rig.gravityScale;
		StateMachine = GameObject.FindObjectOfType<StateMachine>();
		audio = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {
		Rigidbody2D rig = GetComponent<Rigidbody2D>();
		// Once the moon is dead, the asteroid simply falls with drag.
		DEAD = Moon.DEAD;

		if(DEAD){
			rig.gravityScale = defaultGrav;
			rig.drag = 1.0f;
			return;
		}

		Fatigue += Time.deltaTime*FatigueRegenRate;
		if(Fatigue > 1.0f) Fatigue = 1.0f;

		bool releaseGravity = false;
		if(Moon.MoonController > 0){
			// Controller numbers above 0 read the "RB_" button with that number as a suffix.
			releaseGravity = Input.GetButtonDown("RB_" + Moon.MoonController);
		}
		if(Moon.MoonController == -1){
			releaseGravity = ReleaseGravity;
			ReleaseGravity = false;
		}
		float dist = (Moon.transform.position-transform.position).magnitude;
		bool near = dist<4.0f; 
		if(!(StateMachine.CurrentState is SplashScreen) && near){
			if(Input.GetKey(KeyCode.Space) || releaseGravity){
				HoldingOrbit = false;
				// Cancels any pending ReOrbit so the release is not undone.
				StopAllCoroutines();
			}
		}
		if(Fatigue < 1.0f){
			// Negative gravity lifts a fatigued asteroid upward.
			rig.gravityScale = -2.0f;
		} else{
			rig.gravityScale = HoldingOrbit ? 0.0f : defaultGrav;
		}

		if(HoldingOrbit){
			Vector3 dirToOrbit = Moon.OrbitPoint-transform.position;
			if(Fatigue >= 1.0f) rig.AddForce(dirToOrbit*AttractPower, ForceMode2D.Force); 
		}
		Vector2 vel = rig.velocity;
		// Clamps speed to MovementSpeed, keeping direction.
		if(vel.magnitude > MovementSpeed){
			vel = vel.normalized * MovementSpeed;
		}
		rig.velocity = vel;
	}

	System.Collections.IEnumerator ReOrbit(){
		yield return new WaitForSeconds(0.5f);
		HoldingOrbit = true;
	}

	public void OnCollisionEnter2D(Collision2D coll){
		// Every collision, including the floor, schedules the hold to resume.
		reOrbit = ReOrbit();
		StartCoroutine(reOrbit);

		Rigidbody2D rig = GetComponent<Rigidbody2D>();
		Rigidbody2D rig2 = coll.gameObject.GetComponent<Rigidbody2D>();
		Vector2 vel1 = rig!=null ? rig.velocity : Vector2.zero;
		Vector2 vel2 = rig2!=null ? rig2.velocity : Vector2.zero;
		Vector2 velDiff = vel1-vel2;
		float velMag = velDiff.magnitude;
		
		//Handle Special Case for Floor
		if(coll.gameObject.name == "Floor"){
			// Example: fatigue 1.0 becomes 0.6 after a floor hit, clamped at 0.
			Fatigue -= 0.4f;
			if(Fatigue < 0.0f) Fatigue = 0.0f;
			if(WaterSplashPrefab != null){
				Instantiate(WaterSplashPrefab, transform.position, Quaternion.identity);
			}
			if(Moon.DEAD) Destroy(gameObject);
		} else if(velMag > 5.0f){
			//Sound Block
			if(audio != null){
				audio.pitch = Random.Range(0.9f, 1.0f);
				audio.Play();
			}
			//----
			if(MajorImpactPrefab != null){
				Instantiate(MajorImpactPrefab, transform.position, Quaternion.identity);
			}
		}
	}
}
