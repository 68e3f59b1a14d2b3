using UnityEngine;

//This class will be the control of the moon
//note that the world is 30 x 20
public class Moon : MonoBehaviour {
	
	public bool DEAD;
	
	public GameObject MeteorPrefab;
	
	//Speed at which the asteroids will be moving
	//used to determine how fast they chould accelerate
	//to move the moon off of its orbit
	public float radius = 3.0f;
	public float asteroidSpeed = 15.0f;
	public float orbitSpeed = 5.0f;
	//How fast the moon is moving
	public float moonMoveSpeed = 10.0f;
	//Penalty for moving multiple things
	public float movePenalty = 0.5f;
	
	//Orbit check
	private float angle;
	public Vector3 OrbitPoint;
	
	//Does the moon attempt to orbit
	//from being too far away
	public bool HoldingOrbit = true;
	//Is it possible to currently hook the orbit
	public bool CanHookOrbit = true;
	
	//How many hooks are left for the moon
	//gets reduced as they are fired
	public int HooksLeft;
	
	//Computer input
	public Vector2 AIMovement;
	
	//Whether or not this is a GAME!
	//does not update these features
	protected StateMachine StateMachine;
	
	//Stores how the xBox controllers are set up
	private ChangeControllerAssignment[] ControllerSetup;
	
	//Which joystick is assigned to the Moon? defult is none
	private static int _MoonController = -1;
	/// <summary>
	/// Static, so the choice survives scene reloads. -1 means the moon is AI-driven.
	/// </summary>
	public static int MoonController { 
		get { return _MoonController; }
		set { _MoonController = value; }
	}

	// Use this for initialization
	void Start() {
		HoldingOrbit = true;
		ControllerSetup = FindObjectsOfType<ChangeControllerAssignment>();
		StateMachine = FindObjectOfType<StateMachine>();
	}
	
	public void PlayHookSound() {
		if(GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}
	}
	
	private void HandleInput() {
		
		//F1 key is the dev tool for dying
		if(Input.GetKeyDown(KeyCode.F1)) {
			DEAD = true;
		}
	
		//Controller toggle switchin
		for(int i = 0; i < ControllerSetup.Length; i++) {
			// If several Planet toggles are on, the last one in the array wins.
			if(ControllerSetup[i].characterType == ChangeControllerAssignment.CharacterType.Planet && ControllerSetup[i].GetComponent<UnityEngine.UI.Toggle>().isOn) {
				MoonController = ControllerSetup[i].ControllerToUse;
			}
		}
		
		//Input gathering
		Vector3 dirMovement = Vector3.zero;
		Rigidbody2D rigid = GetComponent<Rigidbody2D>();
		//Any movement should cancel momentum
		//normal velocities should be added
		rigid.velocity = Vector3.zero;
		//If we are not using a controller:
		if(MoonController == -1) {
			//Use the AI
			dirMovement = AIMovement * moonMoveSpeed;
		} else {
			//XBox Controller input
			//Right Bumper
			bool Fire = Input.GetButtonDown("RB_" + MoonController);
			//Right Thumbstick aim direction
			Vector3 AimDir = new Vector3();
			AimDir.x = Input.GetAxis("R_XAxis_" + MoonController);
			AimDir.y = -Input.GetAxis("R_YAxis_" + MoonController);
			//Left thumbstick - Steer the moon
			Vector3 SteerDir = new Vector3();
			SteerDir.x = Input.GetAxis("L_XAxis_" + MoonController) * moonMoveSpeed;
			SteerDir.y = -Input.GetAxis("L_YAxis_" + MoonController) * moonMoveSpeed;
			
			//Check that the movement is tapering off
			bool dirPadPressed = false;
			// Keys are only read while the left stick is centered.
			if(SteerDir.magnitude > 0) {
				dirPadPressed = true;
			}
			
			//Asdf - Keyboard control
			if(!dirPadPressed && Input.GetKey(KeyCode.D)) {
				dirMovement += new Vector3(moonMoveSpeed,0,0);
			}
			if(!dirPadPressed && Input.GetKey(KeyCode.A)) {
				dirMovement += new Vector3(-moonMoveSpeed,0,0);
			}
			if(!dirPadPressed && Input.GetKey(KeyCode.W)) {
				dirMovement += new Vector3(0,moonMoveSpeed,0);
			}
			if(!dirPadPressed && Input.GetKey(KeyCode.S)) {
				dirMovement += new Vector3(0,-moonMoveSpeed,0);
			}
			//Button Inputs are added first
			//Thumbstick allows modifying button inputs, to iron out 45 degree movement
			dirMovement += SteerDir;
			//ensure the moon can't move faster because it only moves
			//in 4 directions - resulting in true diagonal movement
			dirMovement = dirMovement.normalized * moonMoveSpeed;
		}
		
		//If the moon has died, prevent the NEXT state from moving it
		if(DEAD) {
			return;
		}
		

		//Check the Penalty counter (moving with things reduces speed)
		float current = PenaltyCount() * movePenalty;
		//Extract out the penalties
		rigid.velocity = dirMovement - (current * dirMovement.normalized);
	}

	// Update is called once per frame
	void Update() {
		OrbitPoint = transform.position;
		// OrbitPoint sits on a circle of radius 3 around the moon. At 5 rad/s one turn takes about
		// 1.26s.
		OrbitPoint.x += Mathf.Sin(angle) * radius;
		OrbitPoint.y += Mathf.Cos(angle) * radius;
		
		//Update the orbit
		Vector3 nextPoint = transform.position;
		nextPoint.x += Mathf.Sin(angle + (Time.deltaTime * orbitSpeed)) * radius;
		nextPoint.y += Mathf.Cos(angle + (Time.deltaTime * orbitSpeed)) * radius;
		angle += Time.deltaTime * orbitSpeed;
		// Wraps past pi back to -pi, keeping the angle bounded.
		if(angle > Mathf.PI) {
			angle = -Mathf.PI;
		}
		
		//If the game isn't running, don't handle input
		if(StateMachine.CurrentState is SplashScreen) {
			return;
		}
		
		//Input Handling
		HooksLeft = HookCount();
		if(HooksLeft > 0) {
			HandleInput();
		}
		else
		{
			//Turn off the motor, if there are no hooks left
			DEAD = true;
			CanHookOrbit = false;
		}
		
		Debug.DrawLine(OrbitPoint, nextPoint);
	}
	
	//Returns number of pirate penalties
	public int PenaltyCount() {
		return transform.GetComponentsInChildren<Harpoon>().Length;
	}
	
	//Returns number of hooks left
	public int HookCount() {
		return 7 - transform.GetComponentsInChildren<Harpoon>().Length;
	}
	
	
	//A function to walk the rot into a spin
	void UpdateRealOrbits() {
		bool holdingOrbit = !Input.GetKey(KeyCode.Space);
		Vector3 OrbitPoint = transform.position;
		OrbitPoint.x += Mathf.Sin(angle) * radius;
		OrbitPoint.y += Mathf.Cos(angle) * radius;
	
		Vector3 nextPoint = transform.position;
		nextPoint.x += Mathf.Sin(angle + (Time.deltaTime * orbitSpeed)) * radius;
		nextPoint.y += Mathf.Cos(angle + (Time.deltaTime * orbitSpeed)) * radius;
	}
}
