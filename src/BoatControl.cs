/*
 * BoatControl runs the pirates' boat. Start spawns the captain at the first ShipPoint and random
 * crew at the rest. Each frame Update syncs the controller from the UI toggles, applies movement,
 * then recounts the crew, marking the boat DEAD when no ShipPoint holds anyone. One harpoon flies
 * at a time and is tied down when the stuck harpoon touches the active anchor. LateUpdate clamps
 * tilt and speed, then positions the crosshair.
 */
using UnityEngine;

public class BoatControl : MonoBehaviour {
	/// <summary>
	/// -1 means AI control: BoatAI acts only then, and Click_StartGame and the UI toggles change
	/// it. Other values pick input names suffixed with the number.
	/// </summary>
	static int _BoatController = -1;
	public static int BoatController{
		get{ return _BoatController; }
		set{ _BoatController = value; }
	}

	public float MovementPower = 100.0f;
	public float HarpoonFirePower = 15.0f;

	public bool DEAD = false;

	public GameObject SpawnExploPrefab;
	public GameObject HarpoonPrefab;
	public GameObject TargetCrosshair;

	public GameObject CaptainPrefab;
	public GameObject[] CrewPrefab;


	protected ShipPoint[] shipPoints;
	protected ChangeControllerAssignment[] ControllerSetup;
	protected StateMachine StateMachine;
	public Harpoon Harpoon;
	/// <summary>
	/// Recomputed by CheckForDeath after HandleMovement, so movement uses the previous frame's
	/// count.
	/// </summary>
	public int PiratesLeft = 0;
	public ArrowController arrowController;

	/// <summary>
	/// Horizontal steering in -1..1 written by BoatAI.
	/// </summary>
	public float AIMovement;

	/// <summary>
	/// Sent when another object enters a trigger collider attached to this
	/// object (2D physics only).
	/// </summary>
	/// <param name="other">The other Collider2D involved in this collision.</param>
	public void OnTriggerEnter2D(Collider2D other)
	{
		// Ties only a harpoon already stuck in the moon, and only to the anchor ArrowController
		// marks as active.
		if(Harpoon != null && Harpoon.ReadyForTieDown){
			Anchor anchor = other.gameObject.GetComponent<Anchor>();
			if(anchor != null && arrowController.getActive() == anchor){
				//Hit the Harpoon!
				if(anchor.TieDown(Harpoon)){
					// Clearing this lets FireHarpoon launch another. The tied harpoon is now
					// tracked by the anchor.
					Harpoon = null;
					Pirate[] pirates = FindObjectsOfType<Pirate>();
					for(int i = pirates.Length-1; i >= 0; i--){
						if(pirates[i].isOnBoat()) StartCoroutine(pirates[i].ShowTalkBubble(3.0f));
					}
				}
			}
		}
	}

	public void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.GetComponent<Asteroid>() != null){
			if(!coll.gameObject.GetComponent<Asteroid>().DEAD){
				// Asteroids that have not fully recovered are ignored.
				if(coll.gameObject.GetComponent<Asteroid>().Fatigue < 1.0f) return;
				// An impact drops the harpoon held in the moon and ragdolls one on-board pirate,
				// found from the end of the list. Fatigue is reduced only if a pirate was knocked
				// off.
				ReleaseHarpoon();
				Pirate[] pirates = FindObjectsOfType<Pirate>();
				for(int i = pirates.Length-1; i >= 0; i--){
					if(pirates[i].isOnBoat()) {
						pirates[i].GoRagDoll();
						coll.gameObject.GetComponent<Asteroid>().Fatigue -= 0.55f;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Seats the pirate at the first empty ShipPoint. With every point taken, nothing happens.
	/// </summary>
	public void PickupPirate(Pirate pirate){
		if(DEAD) return;

		for(int i = 0; i < shipPoints.Length; i++){
			if(shipPoints[i].transform.childCount == 0){
				pirate.GoKinematic();
				pirate.transform.parent = shipPoints[i].transform;
				pirate.transform.localPosition = Vector3.zero;
				break;
			}
		}
	}

	// Use this for initialization
	public void Start () {
		StateMachine = FindObjectOfType<StateMachine>();
		shipPoints = GetComponentsInChildren<ShipPoint>();
		arrowController = GameObject.FindObjectOfType<ArrowController>();
		// Slot 0 is left for the captain. Each other slot gets a random crew prefab.
		for(int i = 1; i < shipPoints.Length; i++){
			GameObject pirateSpawned = Instantiate(CrewPrefab[Random.Range(0, CrewPrefab.Length)]);
			pirateSpawned.transform.parent = shipPoints[i].transform;
			pirateSpawned.transform.localPosition = Vector3.zero;
		}
		GameObject captain = Instantiate(CaptainPrefab);
		captain.transform.parent = shipPoints[0].transform;
		captain.transform.localPosition = Vector3.zero;

		ControllerSetup = FindObjectsOfType<ChangeControllerAssignment>();
	}

	/// <summary>
	/// The harpoon has been fired but is not yet stuck.
	/// </summary>
	public bool hasHarpoonInAir(){
		return Harpoon!=null && !Harpoon.ReadyForTieDown;
	}
	public bool isMoonHarpooned(){
		return Harpoon!=null && Harpoon.ReadyForTieDown;
	}

	/// <summary>
	/// A harpoon still in flight is not cancelled.
	/// </summary>
	public void ReleaseHarpoon(){
		if(Harpoon != null && Harpoon.ReadyForTieDown){
			Harpoon.Terminate();
			Harpoon = null;
		}
	}

	/// <summary>
	/// If several pirate toggles are on, the last one in the array wins.
	/// </summary>
	protected void UpdateControllerID(){
		for(int i = 0; i < ControllerSetup.Length; i++){
			if(ControllerSetup[i].characterType == ChangeControllerAssignment.CharacterType.Pirate){
				if(ControllerSetup[i].GetComponent<UnityEngine.UI.Toggle>().isOn){
					BoatController = ControllerSetup[i].ControllerToUse;
				}
			}
		}
	}

	protected void HandleMovement(){
		// Example: with MovementPower 100, 7 pirates give bonusPower 0 and full force 100, while 3
		// pirates give 4·100/7 ≈ 57.1 and a force of ≈ 42.9.
		float bonusPower = (7-PiratesLeft)*(MovementPower/7.0f);

		int joystickIDMax = UnityEngine.Input.GetJoystickNames().Length;
		
		float move = 0.0f;
		bool keyFound = false;
		if(BoatController != -1){
			move = Input.GetAxis("L_XAxis_" + BoatController);
			Vector2 dir = new Vector2(MovementPower - bonusPower, 2.0f);
			dir *= move;
			// The force is applied 1 unit left of the boat at world y 0, which also tilts it.
			// LateUpdate limits the tilt.
			GetComponent<Rigidbody2D>().AddForceAtPosition(dir, new Vector2(transform.position.x-1.0f, 0.0f), ForceMode2D.Force);
			// A noticeable stick push skips the arrow keys. Otherwise the keys below also apply.
			if(dir.magnitude > 0.1f) return;
		} else{
			move += AIMovement;
			Vector2 dir = new Vector2(MovementPower - bonusPower, 2.0f);
			dir *= move;
			GetComponent<Rigidbody2D>().AddForceAtPosition(dir, new Vector2(transform.position.x-1.0f, 0.0f), ForceMode2D.Force);
			// AI control always returns, so the keys are ignored.
			return;
		}

		if(!keyFound && UnityEngine.Input.GetKey(KeyCode.RightArrow)){
			GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(MovementPower-bonusPower, 2.0f), new Vector2(transform.position.x-1.0f, 0.0f), ForceMode2D.Force);
		}
		if(!keyFound && UnityEngine.Input.GetKey(KeyCode.LeftArrow)){
			// The left push is applied from the right side, mirroring the right push.
			GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-MovementPower+bonusPower, 2.0f), new Vector2(transform.position.x+1.0f, 0.0f), ForceMode2D.Force);
		}

	}

	protected void CheckForDeath(){
		PiratesLeft = 0;
		for(int i = 0; i < shipPoints.Length; i++){
			if(shipPoints[i].transform.childCount != 0){
				// The captain's slot counts too.
				PiratesLeft++;
			}
		}
		if(PiratesLeft == 0){
			DEAD = true;
		}
	}

	public void Update () {
		// F2 kills the boat outside the splash screen.
		if(!(StateMachine.CurrentState is SplashScreen) && Input.GetKeyDown(KeyCode.F2)){
			DEAD = true;
		}
		if(DEAD && transform.position.magnitude > 0.5f && !(StateMachine.CurrentState is SplashScreen)){
			// A dead boat drifts toward the origin at 0.5 units per second until within 0.5 units.
			GetComponent<Rigidbody2D>().velocity = -transform.position.normalized*0.5f;
		}
		// While dead or on the splash screen, the crosshair becomes the system cursor and all
		// control is skipped.
		if(DEAD || StateMachine.CurrentState is SplashScreen){
			Cursor.visible = true;
			Cursor.SetCursor(TargetCrosshair.GetComponent<SpriteRenderer>().sprite.texture, new Vector2(24.0f, 24.0f), CursorMode.ForceSoftware);
			return;
		}
		UpdateControllerID();
		HandleMovement();
		CheckForDeath();

		if(BoatController != -1){
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

			GameObject harpoonPoint = GameObject.FindGameObjectWithTag("HarpoonPoint");
			Vector3 pos = (harpoonPoint.transform.position);

			//Controller
			bool pressButton = Input.GetButtonDown("RB_"+BoatController);

			Vector3 xyDir = new Vector3();
			xyDir.x = Input.GetAxis("R_XAxis_"+BoatController);
			xyDir.y = -Input.GetAxis("R_YAxis_"+BoatController);
			// Fires along the right stick only when RB is pressed with the stick deflected. The
			// target is one unit from the harpoon point, with y inverted.
			if(pressButton && xyDir.sqrMagnitude != 0.0f) mousePos = pos + xyDir.normalized;
			//Controller-------

			mousePos.z = 0;
			pos.z = 0;
			// Mouse clicks over UI are ignored, but RB always fires.
			if((!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0)) || pressButton){
				FireHarpoon(mousePos);
			}
			// Right mouse or LB drops the stuck harpoon.
			if(Input.GetMouseButtonDown(1) || Input.GetButtonDown("LB_" + BoatController)){
				ReleaseHarpoon();
			}
		}
	}

	public void FireHarpoon(Vector3 target){
		if(DEAD) return;
		// Only one harpoon may exist at a time.
		if(HarpoonPrefab != null && Harpoon == null){
			GameObject harpoonPoint = GameObject.FindGameObjectWithTag("HarpoonPoint");
			Vector3 pos = (harpoonPoint.transform.position);
			Vector3 dir = (target-pos).normalized;
			Vector3 vel = dir*HarpoonFirePower;
			// Atan2 in degrees minus 90 turns the sprite's up axis along dir. For example, dir
			// (1,0) gives −90°.
			GameObject go = Instantiate(HarpoonPrefab, harpoonPoint.transform.position, Quaternion.Euler(0.0f, 0.0f, Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI - 90));
			Rigidbody2D rig = go.GetComponent<Rigidbody2D>();
			Harpoon = go.GetComponent<Harpoon>();
			// Until the harpoon is tied, its Anchor is the boat's harpoon point. TieDown later
			// replaces it.
			Harpoon.Anchor = harpoonPoint.gameObject;
			if(SpawnExploPrefab != null){
				GameObject go2 = Instantiate(SpawnExploPrefab, transform.position, Quaternion.identity);
				go2.transform.parent = harpoonPoint.transform;
				go2.transform.localPosition = Vector3.zero;
			}
			rig.velocity = vel;
		}
	}

	public void LateUpdate(){
		float maxSpeed = 1.0f;
		Rigidbody2D rig = GetComponent<Rigidbody2D>();
		// eulerAngles.z lies in 0..360, so angles from 10 to 180 snap to 10 and angles from 180 to
		// 350 snap to 350. This keeps tilt within ±10°.
		if(transform.rotation.eulerAngles.z > 10.0f){
			if(transform.rotation.eulerAngles.z < 180.0f) transform.rotation = Quaternion.Euler(0.0f, 0.0f, 10.0f);
		}
		if(transform.rotation.eulerAngles.z > 180.0f){
			if(transform.rotation.eulerAngles.z < 350.0f) transform.rotation = Quaternion.Euler(0.0f, 0.0f, 350.0f);
		}
		if(transform.rotation.eulerAngles.z < -10.0f){
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, -10.0f);
		}
		// Caps boat speed at 1 unit per second.
		if(rig.velocity.magnitude > maxSpeed){
			rig.velocity = rig.velocity.normalized * maxSpeed;
		}
		Aim();
	}

	public void Aim(){
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		GameObject harpoonPoint = GameObject.FindGameObjectWithTag("HarpoonPoint");
		Vector3 pos = (harpoonPoint.transform.position);

		// Only controller numbers above 0 update the crosshair here.
		if(BoatController > 0){
			//Controller
			bool pressButton = Input.GetButtonDown("RB_"+BoatController);

			Vector3 xyDir = new Vector3();
			xyDir.x = Input.GetAxis("R_XAxis_"+BoatController);
			xyDir.y = -Input.GetAxis("R_YAxis_"+BoatController);
			mousePos.z = 0;
			pos.z = 0;
			if(pressButton && xyDir.sqrMagnitude != 0.0f) mousePos = pos + xyDir.normalized;
			//Controller-------
			if(xyDir.sqrMagnitude != 0.0f && TargetCrosshair != null){
				Aim( xyDir, true );
			} else{
				Aim(mousePos, false);
			}
		}
	}

	public void Aim(Vector2 dirOrPos, bool showFakeCursor){
		if(TargetCrosshair != null){
			if(showFakeCursor){
				// Local offset from the parent, 3 units per unit of stick. The system cursor is
				// hidden for controller players.
				TargetCrosshair.transform.localPosition = dirOrPos*3.0f;
				TargetCrosshair.GetComponent<SpriteRenderer>().enabled = true;
				Cursor.visible = false;
				if(BoatController <= 0) Cursor.visible = true;
			} else{
				// World placement at the mouse, with the sprite hidden and its texture used as a
				// software cursor with a 24,24 hotspot.
				TargetCrosshair.transform.position = dirOrPos;
				TargetCrosshair.GetComponent<SpriteRenderer>().enabled = false;
				Cursor.visible = true;
				Cursor.SetCursor(TargetCrosshair.GetComponent<SpriteRenderer>().sprite.texture, new Vector2(24.0f, 24.0f), CursorMode.ForceSoftware);
			}
		}
	}
}
