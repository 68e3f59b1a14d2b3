using UnityEngine;
using System.Collections;

public class MainGamePlay : GameState {
	//Where we manage the thrown objects, and initiate the
	//ThrowObjects(), SpawnWhale(), and SpawnMeteors() methods
	
	public static int PlanetsScore = 0;
	/// <summary>
	/// Static, so the win counts survive Application.LoadLevel(0); SplashScreen reads them to
	/// decide whether to auto-start.
	/// </summary>
	public static int PiratesScore = 0;
	private Moon moon;
	private BoatControl boat;
	/// <summary>
	/// Latches the first result so only one victory sequence starts. Moon death is checked first,
	/// so if both die on the same frame the pirates win.
	/// </summary>
	private bool show;
	public int meteors = 25;
	// Use this for initialization
	public override void Start() {
		base.Start();
		moon = FindObjectOfType<Moon>();
		boat = FindObjectOfType<BoatControl>();
	}
	
	// Update is called once per frame
	public override void Update() {
		base.Update();
	}
	public override void StateEntered() {
		GameUI gameui = FindObjectOfType<GameUI>();
		if(gameui != null) {
			gameui.SetVisible(true);
		}
		GameSettings[] sets = FindObjectsOfType<GameSettings>();
		foreach(GameSettings set in sets) {
			set.SetVisible(false);
		}
		
		//Update score counter
		FindObjectOfType<PirateScoreUI>().GetComponent<UnityEngine.UI.Text>().text = "Wins " + PiratesScore;
		FindObjectOfType<PlanetScoreUI>().GetComponent<UnityEngine.UI.Text>().text = "Wins " + PlanetsScore;
	}
	
	//Called after the boat has been destroyed
	public IEnumerator SpawnMeteors() {
		//Lots of bombs dropping
		float delay = 1.0f;
		// The wait shrinks by 1/meteors per wave. With 25 it goes 1.0s, 0.96s ... 0.04s, about 13s
		// in all, and never reaches zero.
		for(int i = 0; i < meteors; i++) {
			yield return new WaitForSeconds(delay);
			//Spawn a bunch of meteors
			for(int p = 0; p < 4; p++) {
				//Find a random position above the scene
				Vector3 randPos = Random.onUnitSphere * 10.0f;
				// x spans -10..10 and y lands in 12..42, always above the scene; z is zeroed to
				// stay on the 2D plane.
				randPos.y = Mathf.Abs(randPos.y) * 3 + 12.0f;
				randPos.z = 0;
				Instantiate(moon.MeteorPrefab, randPos, Quaternion.identity);
			}
			
			delay -= (1.0f / meteors);
		}
		
		yield return new WaitForSeconds(1f);
		//Pirates on boat lose their footing and ragdoll
		var pirates = boat.GetComponentsInChildren<Pirate>();
		for(int i=0; i < pirates.Length; i++) {
			// Unparent before the boat is destroyed, since Destroy also takes every child object.
			pirates[i].transform.parent = null;
			pirates[i].GoRagDoll();
		}
		
		//Take off boat
		Destroy(boat.gameObject);
		yield return new WaitForSeconds(4.0f);
		// Reloads scene 0; the static scores are kept.
		Application.LoadLevel(0);
	}
	//Called when the moon is dead
	public IEnumerator SpawnWhale() {
		//Spawn a giant whale and make it do its funny 2d sprite
		//animation that doesn't kill the pirates because
		//whaling was all legal then
		yield return new WaitForSeconds(1f);
		// The whale rises from y -4 to -1 at 0.25 units per second (about 12s), holds 3s, then
		// sinks back.
		var whale = Instantiate(statemachine.WhalePrefab,
							new Vector2(2.0f, -4.0f), Quaternion.identity);
		//Spawn it off the map, fly it into the map then fly it out
		while(whale.transform.position.y < -1f) {
			whale.transform.Translate(0, Time.deltaTime * 0.25f, 0);
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(3f);
		while(whale.transform.position.y > -4f) {
			whale.transform.Translate(0, -Time.deltaTime * 0.25f, 0);
			yield return new WaitForFixedUpdate();
		}
	}
	//Called when the moon is dead and the pirates have won
	public IEnumerator ThrowObjects() {
		float delay = 1.0f;
		// Defaults to 45 waves, using the same shrinking delay as SpawnMeteors.
		for(int i = 0; i < meteors + 20; i++) {
			yield return new WaitForSeconds(delay);
			//Spawn a bunch of pirate "bombs"
			var pirates = FindObjectsOfType<Pirate>();
			
			//Scramble the array
			var indexes = new int[pirates.Length];
			// Shuffle in place. Integer Random.Range excludes the upper bound, so r is in 0..x.
			for (int x = pirates.Length - 1; x > 0; --x)
			{
				int r = Random.Range(0, x + 1);
				var tmp = pirates[x];
				pirates[x] = pirates[r];
				pirates[r] = tmp;
			}
			//Half the pirates have a chance to throw
			for (int p = 0; p < pirates.Length / 2; p++) {
				pirates[p].ThrowObject();
				StartCoroutine(pirates[p].ShowTalkBubble(1.0f));
			}
			
			delay -= (1.0f / (meteors + 20));
		}
		yield return new WaitForSeconds(1f);
		
		//Remove the moon
		Destroy(moon.gameObject);
		//pirates yell out random things
		var AllPirates = FindObjectsOfType<Pirate>();
		for(int p = 0; p < AllPirates.Length; p++) {
			AllPirates[p].StopAllCoroutines();
			StartCoroutine(AllPirates[p].ShowTalkBubble(3.0f)); //Taunt like a madmen
		}
		yield return new WaitForSeconds(4.0f); //Tell their hilarious jokes
		Application.LoadLevel(0);
	}
	
	// Handle the states we are in
	public override void StateUpdate() {
		//If the moon is dead, then show the pirate victory
		if(moon.DEAD && !show) {
			show = true;
			//Pirate Won
			PiratesScore += 1;
			// The label is refreshed here because StateEntered only sets it on entry.
			FindObjectOfType<PirateScoreUI>().GetComponent<UnityEngine.UI.Text>().text = "Wins " + PiratesScore;
			StartCoroutine(ThrowObjects());
			StartCoroutine(SpawnWhale());
		}
		if(boat.DEAD && !show) {
			show = true;
			//Moon won
			PlanetsScore += 1;
			FindObjectOfType<PlanetScoreUI>().GetComponent<UnityEngine.UI.Text>().text = "Wins " + PlanetsScore;
			StartCoroutine(SpawnMeteors());
		}
			
	}
}
