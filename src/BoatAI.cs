/*
 * BoatAI drives the boat only when BoatControl.BoatController is -1, outside the splash screen. It
 * steers by writing boat.AIMovement and attacks through Aim and FireHarpoon. Moving heads under
 * the moon. Attacking fires at a jittering point near the moon every delay seconds. Scoring steers
 * to the active anchor once the moon is harpooned. SavingPirate seeks the nearest loose pirate.
 * Outside Scoring and SavingPirate, a 5 s timer forces SavingPirate.
 */
using UnityEngine;

public class BoatAI : MonoBehaviour {
	private BoatControl boat;
	public Moon moon;
	public float delay = 0.75f;
	private float initialDelay;
	public enum BoatMode{
		Moving,
		Attacking,
		Scoring,
		SavingPirate
	}
	public BoatMode mode;
	public StateMachine statemachine;

	protected Vector3 target;

	protected float timeTillSaving = 5.0f;

	// Use this for initialization
	void Start () {
		boat = GetComponent<BoatControl>();
		moon = GameObject.FindObjectOfType<Moon>();
		initialDelay = delay;
		statemachine = GameObject.FindObjectOfType<StateMachine>();
		mode = BoatMode.Moving;
	}
	
	// Update is called once per frame
	void Update () {
		if(statemachine.CurrentState is SplashScreen || BoatControl.BoatController != -1 || moon == null) return;

		delay -= Time.deltaTime;
		if(delay < 0.0f){
			delay = 0.0f;
		}
		if(mode != BoatMode.SavingPirate && mode != BoatMode.Scoring){
			timeTillSaving -= Time.deltaTime;
			if(timeTillSaving < 0.0f){
				timeTillSaving = 0.0f;
				mode = BoatMode.SavingPirate;
				// The timer restarts at 5 right after it expires.
				timeTillSaving = 5.0f;
			}
		}
		
		// These are separate ifs, so a switch can run the next handler in the same frame. For
		// example, Moving to Attacking also runs UpdateStateAttack.
		if(mode == BoatMode.Moving) UpdateStateMoving();			
		if(mode == BoatMode.Attacking) UpdateStateAttack();
		if(mode == BoatMode.Scoring) UpdateStateScoring();
		if(mode == BoatMode.SavingPirate) UpdateStateSaving();
	}

	public void UpdateStateMoving(){
		float angle = getMoonAngle();
		// Attacks once the moon is within 10° of straight up or closer than 4 units.
		if(angle < 10.0f || getMoonDist() < 4.0f){
			mode = BoatMode.Attacking;
		} else{
			boat.AIMovement = getMoonDirection().normalized.x;
		}
	}

	public void UpdateStateScoring(){
		Anchor active = boat.arrowController.getActive();
		if(boat.isMoonHarpooned() && moon.HooksLeft > 0){
			boat.AIMovement = (active.transform.position-transform.position).normalized.x;
		} else if(moon.HooksLeft == 0){
			// With no hooks left, the boat heads toward world origin x.
			boat.AIMovement = (Vector3.zero-transform.position).normalized.x;
		} else{
			mode = BoatMode.Attacking;
		}
	}

	public void UpdateStateSaving(){
		Pirate[] pirates = FindObjectsOfType<Pirate>();
		Pirate target = null;
		// Pirates 1000 or more units away are never chosen.
		float shortestDist = 1000.0f;
		for(int i = 0; i < pirates.Length; i++){
			if(!pirates[i].isOnBoat() && pirates[i].Pickupable){
				float dist = (pirates[i].transform.position-transform.position).magnitude;
				if(dist < shortestDist){
					shortestDist = dist;
					target = pirates[i];
				}
			}
		}
		if(target != null){
			boat.AIMovement = (target.transform.position-transform.position).normalized.x;
		} else{
			mode = BoatMode.Moving;
		}
	}

	public Vector2 getMoonDirection(){
		return (moon.transform.position-transform.position);
	}
	public float getMoonDist(){
		return getMoonDirection().magnitude;
	}
	public float getMoonAngle(){
		// 0° means the moon is directly above.
		return Vector2.Angle(Vector2.up, getMoonDirection().normalized);
	}

	public void UpdateStateAttack(){
		if(!boat.isMoonHarpooned()){
			float angle = getMoonAngle();
			if(angle > 10.0f){
				mode = BoatMode.Moving;
			}
			Vector3 pos = GameObject.FindObjectOfType<Moon>().transform.position;
			// Moves 1% per frame toward a random point within 3 units of the moon, giving a
			// wandering aim.
			target = Vector3.Lerp(target, Random.insideUnitSphere*3.0f + pos, 0.01f);
			boat.Aim( (target-transform.position).normalized, true );
			// delay counts down to exactly 0 in Update, then rearms at its starting value (0.75 s
			// by default).
			if(delay == 0.0f){
				delay = initialDelay;
				boat.FireHarpoon(target);
			}
		} else{
			mode = BoatMode.Scoring;
		}
	}
}
