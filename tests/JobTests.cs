/*
 * Plays the example's jobs end to end from the fresh scene that the Game base builds. Each test
 * types commands through Run and lets frames pass with wait commands or Until. It then checks the
 * Engine.Show text, the captured console log, the objects it finds and the static controller and
 * score fields. Expected strings such as "canvas GameUI" or "sound Moon" are matched as substrings
 * of that text or log. Where only a bounded wait is wanted, Until's frame limit sets how long a
 * step may take before the assert fails.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//One test a job of the design, from the example's start
public class JobTests : Game {
	/// <summary>
	/// Before any command only the Settings canvas shows. The one-player pirates button must hide
	/// it, show GameUI with both win counts at 0 and set the pirates' controller to 1, while the
	/// moon keeps the -1 that the base constructor set.
	/// </summary>
	[Fact]
	public void StartButtonStartsTheRound() {
		Assert.Contains("canvas Settings", Shown);
		Assert.DoesNotContain("canvas GameUI", Shown);
		Run("ui Players_1_Pirates", "wait 2");
		Assert.Contains("canvas GameUI", Shown);
		Assert.DoesNotContain("canvas Settings", Shown);
		Assert.Contains("text PirateScoreUI: Wins 0\n  text PlanetScoreUI: Wins 0", Shown);
		Assert.Equal(1, BoatControl.BoatController);
		Assert.Equal(-1, Moon.MoonController);
	}

	/// <summary>
	/// Toggles give controller 2 to the pirates and 1 to the planet before ContinuePreviousMode
	/// starts the round. After MainMenuButton, the settings shown again must still carry those
	/// choices, with Planet_AI off.
	/// </summary>
	[Fact]
	public void ControllerChoiceIsKeptAcrossReload() {
		Run("ui Pirate_2", "ui Planet_1", "ui ContinuePreviousMode", "wait 2");
		Assert.Equal(2, BoatControl.BoatController);
		Assert.Equal(1, Moon.MoonController);
		Run("ui MainMenuButton", "wait 2");
		Assert.Contains("toggle Pirate_2: on", Shown);
		Assert.Contains("toggle Planet_1: on", Shown);
		Assert.Contains("toggle Planet_AI: off", Shown);
	}

	/// <summary>
	/// Holding RightArrow for 60 frames must carry the boat past x 0.5. A right-stick axis value
	/// then hides the system cursor and shows the crosshair sprite in its place.
	/// </summary>
	[Fact]
	public void PiratePlayerMovesAimsFiresAndLetsGo() {
		Run("ui Players_2", "wait 2", "hold RightArrow", "wait 60", "release RightArrow");
		Assert.True(Named("Boat").transform.position.x > 0.5f);
		Run("axis R_XAxis_1 1", "wait 1");
		Assert.False(Cursor.visible);
		Assert.True(Named("TargetCrosshair").GetComponent<SpriteRenderer>().enabled);
		// With the stick back at rest and the mouse moved, clicking the mute button must fire no
		// harpoon, and the crosshair cursor shows again.
		Run("axis R_XAxis_1 0", "mouse 640 505", "ui MuteButton", "wait 2");
		Assert.Null(Find<Harpoon>());
		Assert.Contains("cursor shown TargetCrosshair", Shown);
		HarpoonTheMoon();
		// A click with mouse button 1 after the harpoon has stuck must remove the harpoon.
		Run("click 1", "wait 1");
		Assert.Null(Find<Harpoon>());
	}

	[Fact]
	public void HarpoonFliesTurnsAndSticksInTheMoon() {
		Run("ui Players_2", "wait 2", "mouse 700 505", "click", "wait 5");
		Harpoon harpoon = Find<Harpoon>();
		// Euler z between 270 and 360 is a clockwise turn of less than a quarter, toward the mouse
		// at x 700, which lies right of the 640 used elsewhere.
		float z = harpoon.transform.rotation.eulerAngles.z;
		Assert.True(z > 270 && z < 360, "turned to the right: " + z);
		// The chain is drawn from the harpoon's current position to the fixed point (0.00, 1.50).
		Assert.Contains("LineRenderer Chain " + harpoon.transform.position + " to (0.00, 1.50)", Shown);
		// Within 60 frames the harpoon must be ready to tie down. It must then be a child of the
		// moon, have logged the moon sound and have left MoonHit particles.
		Assert.True(Until(60, () => harpoon.ReadyForTieDown));
		Assert.Equal(Named("Moon").transform, harpoon.transform.parent);
		Assert.Contains("sound Moon", log.ToString());
		Assert.Contains(All<ParticleSystem>(), p => p.name == "MoonHit");
	}

	[Fact]
	public void BoatTiesTheChainAtTheMarkedAnchor() {
		Run("ui Players_2", "wait 2");
		HarpoonTheMoon();
		// Once the moon is harpooned, the arrow sprite stands at x 6 and the HUD reads a freedom
		// of 6.
		Assert.Contains("SpriteRenderer Arrow (6.00", Shown);
		Assert.Contains("Planetary Freedom: 6", Shown);
		Run("hold RightArrow");
		Anchor marked = Named("Anchor6").GetComponent<Anchor>();
		// Holding right for up to 600 frames must bring the boat to the marked Anchor6 until it
		// holds exactly one harpoon.
		Assert.True(Until(600, () => marked.AttachedHarpoons() == 1));
		Assert.Contains("sound Anchor6", log.ToString());
		Assert.Contains("spoke bubble", log.ToString());
		// The moon's x is sampled after the tie. After 60 frames with no input it must be larger,
		// so the chain drags the moon toward the boat's side.
		float x = Named("Moon").transform.position.x;
		Run("release RightArrow", "wait 60");
		Assert.True(Named("Moon").transform.position.x > x, "the tied harpoon pulls the moon");
	}

	[Fact]
	public void PlanetPlayerMovesTheMoonAndLetsAsteroidsFall() {
		// Holding D for 30 frames must carry the moon past x 4.
		Run("ui Players_1_Planets", "wait 2", "hold D", "wait 30", "release D");
		Assert.True(Named("Moon").transform.position.x > 4);
		Run("wait 60", "key Space", "wait 1");
		// Only asteroids within 4 units of the moon count as near. Space must release every one of
		// them, so none holds orbit any longer and each has positive gravity.
		Asteroid[] near = All<Asteroid>().Where(a => (a.transform.position - a.Moon.transform.position).magnitude < 4).ToArray();
		Assert.NotEmpty(near);
		Assert.All(near, a => Assert.False(a.HoldingOrbit));
		Assert.All(near, a => Assert.True(a.GetComponent<Rigidbody2D>().gravityScale > 0));
	}

	[Fact]
	public void AsteroidsOrbitFallAndSplash() {
		// After 120 frames the first asteroid must orbit within 4 units of the moon. The test then
		// moves it to (-3.5, 5) at rest before releasing it, so that it falls to the water.
		Run("ui Players_2", "wait 120");
		Asteroid rock = Find<Asteroid>();
		Assert.True((rock.transform.position - rock.Moon.transform.position).magnitude < 4, "orbits the moon");
		rock.transform.position = new Vector3(-3.5f, 5, 0);
		rock.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Run("key Space", "wait 1");
		Assert.False(rock.HoldingOrbit);
		// Fatigue must first drop below 1, with Splash particles present, and later climb back to
		// exactly 1.
		Assert.True(Until(120, () => rock.Fatigue < 1));
		Assert.Contains(All<ParticleSystem>(), p => p.name == "Splash");
		Assert.True(Until(120, () => rock.Fatigue == 1), "fatigue regrows");
	}

	[Fact]
	public void KnockedPirateRevivesFloatsAndIsPickedUp() {
		Run("ui Players_2", "wait 2");
		Pirate pirate = Find<Pirate>();
		// Knocking the pirate off drops Pirates Left to 6. Pickupable must stay false through the
		// 120 waited frames and then 720 stepped ones, yet be true 90 frames later.
		pirate.GoRagDoll();
		Run("wait 120");
		Assert.Contains("Pirates Left: 6", Shown);
		Assert.True(pirate.InWater);
		Assert.False(Until(12 * 60, () => pirate.Pickupable));
		Run("wait 90");
		Assert.True(pirate.Pickupable);
		Assert.True(Until(30, () => pirate.transform.position.y > -0.3f), "floats up");
		// Once the pirate has floated above y -0.3, placing it under the boat must seat it and
		// bring the count back to 7.
		UnderTheBoat(pirate);
		Run("wait 2");
		Assert.True(pirate.isOnBoat());
		Assert.Contains("Pirates Left: 7", Shown);
	}

	[Fact]
	public void ComputerPlanetDodgesAndAttacks() {
		// After 300 frames of computer play, the moon must shift more than 1 unit sideways within
		// 10 frames of the shot.
		Run("ui Players_1_Pirates", "wait 300", "mouse 640 505");
		Vector3 before = Named("Moon").transform.position;
		Run("click", "wait 10");
		Assert.True(Mathf.Abs(Named("Moon").transform.position.x - before.x) > 1, "dodges the harpoon");
		Asteroid rock = Find<Asteroid>();
		// An asteroid thrown down at 8 units per second from 3 units above the boat must leave its
		// orbit within 300 frames. Afterwards no asteroid may still have ReleaseGravity set.
		rock.transform.position = Named("Boat").transform.position + new Vector3(0, 3, 0);
		rock.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -8);
		Assert.True(Until(300, () => !rock.HoldingOrbit));
		Assert.All(All<Asteroid>(), a => Assert.False(a.ReleaseGravity, "a release acts once"));
	}

	[Fact]
	public void ComputerPiratesHarpoonAndTieDown() {
		// With both sides under computer control, the boat must harpoon the moon within 3600
		// frames. Moving the boat to the origin then lets it reach the anchor that was active at
		// that moment within 600 frames.
		Run("ui Players_0");
		BoatControl boat = Find<BoatControl>();
		Assert.True(Until(60 * 60, () => boat.isMoonHarpooned()));
		Anchor active = boat.arrowController.getActive();
		boat.transform.position = Vector3.zero;
		Assert.True(Until(10 * 60, () => active.AttachedHarpoons() == 1));
	}

	[Fact]
	public void PiratesWinAndTheNextRoundStartsByItself() {
		// After F1 the pirates must have exactly one win. The steps that follow are checked in
		// order: a meteor aimed at the moon, one sticking to it, the whale rising to y -1, the
		// moon gone, and scene 0 back with GameUI hidden.
		Run("ui Players_0", "wait 2", "key F1", "wait 120");
		Assert.Equal(1, MainGamePlay.PiratesScore);
		Assert.Contains("text PirateScoreUI: Wins 1", Shown);
		Assert.Contains(All<Meteor>(), m => m.targetType == Meteor.TargetType.MoonType);
		Assert.True(Until(20 * 60, () => All<Meteor>().Any(m => m.transform.parent != null)), "a meteor sticks to the moon");
		Transform whale = Named("Whale").transform;
		Assert.True(Until(14 * 60, () => whale.position.y >= -1), "the whale rises");
		Assert.True(Until(15 * 60, () => Find<Moon>() == null));
		Assert.True(Until(5 * 60, () => Find<GameUI>() != null && !Find<GameUI>().GetComponent<Canvas>().enabled), "scene 0 again");
		// With a win on record, the round must not start within 540 frames but must start within
		// 120 more, still showing one pirate win.
		Assert.False(Until(9 * 60, () => Shown.Contains("canvas GameUI")));
		Assert.True(Until(2 * 60, () => Shown.Contains("text PirateScoreUI: Wins 1")));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void PlanetWinsWithAMeteorShower() {
		Run("ui Players_0", "wait 2");
		// The boat is placed at x 4 before F2, so that its drift toward the middle shows as x
		// falling below 4.
		Named("Boat").transform.position = new Vector3(4, 0, 0);
		Run("key F2", "wait 120");
		Assert.Equal(1, MainGamePlay.PlanetsScore);
		Assert.True(Named("Boat").transform.position.x < 4, "drifts to the middle");
		Assert.Contains(All<Meteor>(), m => m.targetType == Meteor.TargetType.BoatType);
		// The meteors aimed at the boat must destroy it within 1200 frames, leaving no pirate on
		// board, and scene 0 must return within 300 frames.
		Assert.True(Until(20 * 60, () => Find<BoatControl>() == null));
		Assert.All(All<Pirate>(), p => Assert.False(p.isOnBoat()));
		Assert.True(Until(5 * 60, () => Find<BoatControl>() != null), "scene 0 again");
	}

	[Fact]
	public void HudAndSceneButtons() {
		// HelpClose must turn off the help group. Mute and pause then swap their sprites to
		// SoundOff and Resume, and pause sets timeScale to 0 until a second press sets it back to
		// 1.
		Run("ui Reset", "wait 2", "ui HelpClose", "wait 1");
		Assert.False(Find<ShowHelp>().group.enabled);
		Run("ui Players_0", "wait 2", "ui MuteButton", "ui PauseButton", "wait 1");
		Assert.Contains("image MuteButton: SoundOff\n  button MuteButton\n  image PauseButton: Resume", Shown);
		Assert.Equal(0, Time.timeScale);
		Run("ui PauseButton", "wait 1");
		Assert.Equal(1, Time.timeScale);
		// A score set by hand must survive MainMenuButton, even though a new StateMachine object
		// replaces the old one.
		MainGamePlay.PiratesScore = 3;
		StateMachine before = Find<StateMachine>();
		Run("ui MainMenuButton", "wait 2");
		Assert.NotEqual(before, Find<StateMachine>());
		Assert.Equal(3, MainGamePlay.PiratesScore);
	}

	[Fact]
	public void WindowAndSession() {
		GameMusic music = Find<GameMusic>();
		// A switch from 16:9 to 800 by 600 logs the aspect change 1.7777778 to 1.3333334 and must
		// give an orthographic size of 6.6, to 3 decimals.
		Run("screen 800 600", "wait 1");
		Assert.Equal(6.6f, Camera.main.orthographicSize, 3);
		Assert.Contains("1.7777778 => 1.3333334", log.ToString());
		// A click fires a shot whose HarpoonSmoke appears at the (0, 1.5) firing point on the
		// Effects layer.
		Run("ui Players_2", "wait 2", "click", "wait 2");
		Assert.Contains("Renderer HarpoonSmoke (0.00, 1.50) Effects", Shown);
		// Reset must keep the very same GameMusic as the only one, and Escape must set
		// Engine.quit.
		Run("ui Reset", "wait 2");
		Assert.Same(music, Find<GameMusic>());
		Assert.Single(All<GameMusic>());
		Run("key Escape", "wait 5");
		Assert.True(Engine.quit);
	}
}
