// The host's part: builds scene 0 and its prefabs from what the scripts look up. All art is blank placeholders.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene0 {
	static GameObject Make(string name, float x, float y, Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Sprite(string name, float x, float y, Transform parent = null) {
		GameObject go = Make(name, x, y, parent);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		return go;
	}

	static Rigidbody2D Body(GameObject go, float width, float height, float gravity) {
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		Rigidbody2D rig = go.AddComponent<Rigidbody2D>();
		rig.gravityScale = gravity;
		return rig;
	}

	static GameObject Effect(string name) {
		GameObject go = Make(name, 0, 0);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<Renderer>();
		go.AddComponent<ParticleSortLayer>().Layer = "Effects";
		return Engine.Prefab(go);
	}

	static Meteor Meteor(string name, Meteor.TargetType type, GameObject splash, GameObject explosion) {
		GameObject go = Sprite(name, 0, 0);
		Meteor meteor = go.AddComponent<Meteor>();
		meteor.targetType = type;
		meteor.WaterSplashPrefab = splash;
		meteor.ExplosionPrefab = explosion;
		Body(go, 0.5f, 0.5f, 0);
		Engine.Prefab(go);
		return meteor;
	}

	static GameObject Pirate(string name, Meteor thrown, GameObject[] bubbles) {
		GameObject go = Sprite(name, 0, 0);
		go.layer = LayerMask.NameToLayer("Pirates");
		Pirate pirate = go.AddComponent<Pirate>();
		pirate.throwables = new[] { thrown };
		pirate.TalkBubbles = bubbles;
		Body(go, 0.3f, 0.3f, 1).isKinematic = true;
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		return Engine.Prefab(go);
	}

	static T Control<T>(string name, float x, float y, Transform parent) where T : Selectable, new() {
		GameObject go = Make(name, x, y, parent);
		go.AddComponent<Image>().sprite = new Sprite(name);
		return go.AddComponent<T>();
	}

	static void Toggles(ChangeControllerAssignment.CharacterType type, float y, Transform parent) {
		ToggleGroup group = Make(type + "s", 0, y, parent).AddComponent<ToggleGroup>();
		foreach(int id in new[] { -1, 1, 2 }) {
			Toggle toggle = Control<Toggle>(type + "_" + (id < 0 ? "AI" : "" + id), id * 100, 0, group.transform);
			toggle.group = group;
			ChangeControllerAssignment assignment = toggle.gameObject.AddComponent<ChangeControllerAssignment>();
			assignment.characterType = type;
			assignment.ControllerToUse = id;
		}
	}

	public static void Build() {
		//Prefabs, kept out of the scene
		GameObject splash = Effect("Splash"), explosion = Effect("Explosion"), moonHit = Effect("MoonHit");
		GameObject smoke = Effect("HarpoonSmoke"), impact = Effect("Impact");

		GameObject harpoonObj = Sprite("Harpoon", 0, 0);
		Harpoon harpoon = harpoonObj.AddComponent<Harpoon>();
		harpoon.WaterSplashPrefab = splash;
		harpoon.BoatExploPrefab = explosion;
		harpoon.MoonHitExploPrefab = moonHit;
		Body(harpoonObj, 0.2f, 0.6f, 1);
		Make("Chain", 0, 0, harpoonObj.transform).AddComponent<LineRenderer>();
		Engine.Prefab(harpoonObj);

		Meteor shower = Meteor("Meteor", global::Meteor.TargetType.BoatType, splash, explosion);
		Meteor thrown = Meteor("ThrownMeteor", global::Meteor.TargetType.MoonType, splash, explosion);
		GameObject[] bubbles = { Engine.Prefab(Sprite("Bubble_Arr", 0, 0)), Engine.Prefab(Sprite("Bubble_Yarr", 0, 0)) };
		GameObject captain = Pirate("Captain", thrown, bubbles), crew = Pirate("Crew", thrown, bubbles);
		GameObject whale = Engine.Prefab(Sprite("Whale", 0, 0));

		//The scene
		GameObject cam = Make("Main Camera", 0, 4);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraAspect>();

		StateMachine stateMachine = Make("StateMachine", 0, 0).AddComponent<StateMachine>();
		stateMachine.WhalePrefab = whale;
		GameObject music = Make("GameMusic", 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<GameMusic>();
		Make("EventSystem", 0, 0).AddComponent<EventSystem>();

		GameObject floor = Make("Floor", 0, -10.5f);
		floor.tag = "Bounds";
		floor.AddComponent<BoxCollider2D>().size = new Vector2(40, 20);
		foreach(float x in new[] { -9.5f, 9.5f }) {
			GameObject wall = Make(x < 0 ? "WallLeft" : "WallRight", x, 20);
			wall.tag = "Bounds";
			wall.layer = LayerMask.NameToLayer("Clouds");
			wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 60);
		}

		GameObject moonObj = Sprite("Moon", 0, 6);
		moonObj.tag = "Moon";
		moonObj.AddComponent<Moon>().MeteorPrefab = shower.gameObject;
		MoonAI ai = moonObj.AddComponent<MoonAI>();
		ai.BoatLayer = 1 << LayerMask.NameToLayer("Boat");
		ai.cloudLayer = 1 << LayerMask.NameToLayer("Clouds");
		Body(moonObj, 2, 2, 0);
		moonObj.AddComponent<AudioSource>();
		for(int i = 0; i < 3; i++) {
			GameObject rock = Sprite("Asteroid" + (i + 1), 3 * Mathf.Sin(i * 2.1f), 6 + 3 * Mathf.Cos(i * 2.1f));
			Asteroid asteroid = rock.AddComponent<Asteroid>();
			asteroid.WaterSplashPrefab = splash;
			asteroid.MajorImpactPrefab = impact;
			Body(rock, 0.6f, 0.6f, 1).drag = 1;
			rock.AddComponent<AudioSource>();
		}

		GameObject boatObj = Sprite("Boat", 0, 0);
		boatObj.tag = "Boat";
		boatObj.layer = LayerMask.NameToLayer("Boat");
		BoatControl boat = boatObj.AddComponent<BoatControl>();
		boat.HarpoonPrefab = harpoonObj;
		boat.SpawnExploPrefab = smoke;
		boat.CaptainPrefab = captain;
		boat.CrewPrefab = new[] { crew };
		boatObj.AddComponent<BoatAI>();
		Body(boatObj, 3, 1, 1).drag = 50;
		for(int i = 0; i < 7; i++) Make("ShipPoint" + i, -1.5f + i * 0.5f, 0.9f, boatObj.transform).AddComponent<ShipPoint>();
		Make("HarpoonPoint", 0, 1.5f, boatObj.transform).tag = "HarpoonPoint";
		boat.TargetCrosshair = Sprite("TargetCrosshair", 0, 3, boatObj.transform);

		foreach(float x in new[] { -6, 3.5f, 6 }) {
			GameObject anchor = Make("Anchor" + x, x, -0.5f);
			anchor.AddComponent<Anchor>();
			anchor.AddComponent<BoxCollider2D>().isTrigger = true;
			anchor.AddComponent<AudioSource>();
			Make("Slot", -0.25f, 0, anchor.transform);
			Make("Slot", 0.25f, 0, anchor.transform);
		}
		Sprite("Arrow", 0, 0).AddComponent<ArrowController>();

		//The game's HUD
		GameObject hud = Make("GameUI", 0, 0);
		hud.AddComponent<Canvas>();
		hud.AddComponent<GameUI>();
		Make("PirateScoreUI", -500, 300, hud.transform).AddComponent<Text>().gameObject.AddComponent<PirateScoreUI>();
		Make("PlanetScoreUI", 500, 300, hud.transform).AddComponent<Text>().gameObject.AddComponent<PlanetScoreUI>();
		Make("PirateCounter", -500, 260, hud.transform).AddComponent<Text>().gameObject.AddComponent<PirateCounter>();
		Make("PlanetsCounter", 500, 260, hud.transform).AddComponent<Text>().gameObject.AddComponent<PlanetsCounter>();
		MuteButtonUI mute = Control<Button>("MuteButton", 560, -300, hud.transform).gameObject.AddComponent<MuteButtonUI>();
		mute.on = new Sprite("SoundOn");
		mute.off = new Sprite("SoundOff");
		PauseButtonUI pause = Control<Button>("PauseButton", 600, -300, hud.transform).gameObject.AddComponent<PauseButtonUI>();
		pause.pause = new Sprite("Pause");
		pause.resume = new Sprite("Resume");
		Control<Button>("MainMenuButton", 520, -300, hud.transform).gameObject.AddComponent<GotoMainMenu>();

		//The start screen
		GameObject settings = Make("Settings", 0, 0);
		settings.AddComponent<Canvas>();
		settings.AddComponent<GameSettings>();
		foreach(Click_StartGame.StartMode mode in System.Enum.GetValues(typeof(Click_StartGame.StartMode))) {
			Control<Button>(mode.ToString(), 0, 200 - 60 * (int)mode, settings.transform).gameObject.AddComponent<Click_StartGame>().PlayMode = mode;
		}
		Toggles(ChangeControllerAssignment.CharacterType.Pirate, -150, settings.transform);
		Toggles(ChangeControllerAssignment.CharacterType.Planet, -200, settings.transform);
		GameObject help = Make("Help", 300, 0, settings.transform);
		help.AddComponent<ShowHelp>().group = help.AddComponent<Selectable>();
		Control<Button>("HelpClose", 100, 100, help.transform).onClick.AddListener(help.GetComponent<ShowHelp>().Hide);
		Control<Button>("Reset", 0, -280, settings.transform).onClick.AddListener(stateMachine.ResetGame);
	}
}
