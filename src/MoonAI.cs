using UnityEngine;

//This class handles how the moon acts in response to it threat
public class MoonAI : MonoBehaviour {

	private Moon moon;
	private Asteroid[] Asteroids;
	private BoatControl boat;
	
	public LayerMask BoatLayer;
	public LayerMask cloudLayer;
	
	protected Vector3 target;
	protected bool boatIsGoal;
	protected Vector3 randomPoint;
	
	public float attackInterval = 4.5f;
	public float delay = 1.5f;
	private float initialDelay;
	private float initialAttackInterval;
	private float wanderCourse;
	protected bool lastAirHarp;
	protected float targetHeight;
	protected float dodgeDir = 1.0f;
	
	public StateMachine statemachine;

	// Use this for initialization
	void Start() {
		moon = GetComponent<Moon>();
		boat = FindObjectOfType<BoatControl>();
		
		Asteroids = FindObjectsOfType<Asteroid>();
		initialDelay = delay;
		initialAttackInterval = attackInterval;
		statemachine = FindObjectOfType<StateMachine>();
	}
	
	// Update is called once per frame
	void Update() {
		//if game not in progress, then don't try the AI stuff
		if(statemachine.CurrentState is SplashScreen ||
			Moon.MoonController != -1) {
			return;
		}
	
		//Determine what the thingie do?
		delay -= Time.deltaTime;
		if(delay < 0) {
			// Integer Random.Range gives 0 or 1, so this is a coin flip every 1.5s by default.
			// When it does not target the boat, the moon wanders to a point within 6 units of the
			// origin.
			boatIsGoal = (Random.Range(0, 2) == 1);
			delay = initialDelay;
			if(!boatIsGoal) {
				randomPoint = Random.insideUnitCircle * 6.0f;
			}
		}
		
		attackInterval -= Time.deltaTime;
		if(attackInterval < 0) {
			// Clamped to exactly 0, which UpdateStateAttack tests with ==.
			attackInterval = 0;
		}
		
		//Switch output states - moving and attackin'
		UpdateStateMoving();
		UpdateStateAttack();
	}
	
	public void UpdateStateMoving() {
		//Moving state
		//Move towards the boat... duh
		bool movedUp = true;
		
		//If there is no boat, don't move
		if(boat == null) {
			return;
		}
		
		Vector3 movement = boat.transform.position - transform.position;
		Vector3 wanderPoint = randomPoint - transform.position;
		
		movement.z = 0;
		Vector3 v = movement.normalized;
		
		// This is v turned 90 degrees counterclockwise in the XY plane: (-v.y, v.x).
		Vector3 strafeDir = Vector3.Cross(new Vector3(0,0,1), v);
		strafeDir.z = 0;
		strafeDir.Normalize();
		
		//Check to run away from harpoons
		if(boat.hasHarpoonInAir()) {
			//Check for running if the harpoon is between the boat and the moon
			Vector3 HarpDiff = boat.Harpoon.transform.position - transform.position;
			// The dodge side is chosen once per harpoon flight. A ray that hits nothing reports
			// distance 0, so that side counts as the nearer one.
			if(!lastAirHarp) {
				lastAirHarp = true;
				RaycastHit2D right = Physics2D.Raycast(transform.position, strafeDir, 1000.0f, cloudLayer);
				RaycastHit2D left = Physics2D.Raycast(transform.position, -strafeDir, 1000.0f, cloudLayer);
				
				dodgeDir = 1.0f;
				if(right.distance < left.distance) {
					dodgeDir = -1.0f;
				}
			}
			//dot product = cos theta
			if(Vector3.Dot(movement, HarpDiff) > 1.0f) {
				moon.AIMovement = strafeDir * dodgeDir;
				movedUp = false;
			} else {
				//Harpoon isn't heading our way, keep moving
				movedUp = true;
			}
		}
		
		if(movedUp) {
			Vector3 Dest = movement;
			if(!boatIsGoal) {
				Dest = wanderPoint;
			}
			
			//Arc towards the positive Y
			Dest.z = 0;
			// The vertical aim is a quarter of the gap to targetHeight: at y 2 with a target of
			// 6.5 it is 1.125.
			Dest.y = Mathf.Lerp(0, (targetHeight - transform.position.y), 0.25f);
			if(Dest.magnitude > 1.0f) {
				Dest.Normalize();
			}
			
			// Eases 8% per frame toward the wanted magnitude (at most 1) to smooth out starts.
			accelerator = Mathf.Lerp(accelerator, Dest.magnitude, 0.08f);
			moon.AIMovement = Dest * accelerator;
			// Lets the next harpoon pick a fresh dodge side.
			lastAirHarp = false;
		}
		
		// targetHeight swings between 4.5 and 8.5 with a period of pi seconds, and takes effect on
		// the next frame.
		targetHeight = Mathf.Sin(wanderCourse * 2.0f) * 2.0f + 6.5f;
		wanderCourse += Time.deltaTime;
	}
	private float accelerator = 1.0f;
	public void UpdateStateAttack() {
		//Check if any asteroid is close to breaking the boat
		//if so, break the moon free of its orbit
		if(attackInterval == 0 && boat != null && !boat.hasHarpoonInAir()) {
			bool inPath = false;
			for(int i = 0; i < Asteroids.Length; i++) {
				// The list is taken once at Start; destroyed asteroids compare equal to null and
				// are skipped.
				if(Asteroids[i] != null) {
					//Shoot some rays out in the direction of the velocity, and
					//use a layer mask to determine if they hit the boat
					Rigidbody2D rigid = Asteroids[i].GetComponent<Rigidbody2D>();
					Vector2 direction = rigid.velocity;
					direction.Normalize();
					//Fire a ray that only hits the boat, normalize the movement direction
					//and a really long distance
					RaycastHit2D hit = Physics2D.Raycast(Asteroids[i].transform.position,
							direction, 1000.0f, BoatLayer);
					//Draw ray
					Debug.DrawRay(Asteroids[i].transform.position, direction * 10.0f);
					if(hit.collider != null) {
						//BOAT SEE'D!
						//Run away and bash things
						inPath = true;
					}
				}
			}
			
			if(inPath) {
				//Set all the asteroids to be using gravity
				for(int i = 0; i < Asteroids.Length; i++) {
					if(Asteroids[i] != null) {
						//Bring down the hurt
						Asteroids[i].ReleaseGravity = true;
					}
				}
				// Reset only after a release. Otherwise it stays 0 and the check repeats every
				// frame.
				attackInterval = initialAttackInterval;
			}
		}
	}
}
