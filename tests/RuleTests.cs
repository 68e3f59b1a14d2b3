/*
 * Checks the rules the jobs rest on, each test grouping related cases: start modes and starting by
 * itself, scoring when both sides die, moon hooks and speed, anchor order and asteroid fatigue,
 * who may board, harpoon removal, pause and mute. Like the job tests, each one drives the fresh
 * scene from the Game base with typed commands and frames. Fields are set or objects placed by
 * hand where that reaches a case faster than play would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

//The rules the jobs rest on, related cases grouped
public class RuleTests : Game {
	[Fact]
	public void StartModes() {
		// Players_2 after a one-player round gives controller 1 to the pirates and 2 to the moon.
		// Pirate_AI with ContinuePreviousMode sets the pirates back to -1 and keeps the moon at 2.
		Run("ui Players_1_Pirates", "wait 2", "ui MainMenuButton", "wait 2", "ui Players_2", "wait 2");
		Assert.Equal(1, BoatControl.BoatController);
		Assert.Equal(2, Moon.MoonController);
		Run("ui MainMenuButton", "wait 2", "ui Pirate_AI", "ui ContinuePreviousMode", "wait 2");
		Assert.Equal(-1, BoatControl.BoatController);
		Assert.Equal(2, Moon.MoonController);
		Run("ui MainMenuButton", "wait 2");
		// With both scores at 0, the menu must not start a round within 660 frames. A planet score
		// of 1 makes it start within the same span.
		Assert.False(Until(11 * 60, () => Shown.Contains("canvas GameUI")), "no score, no start by itself");
		MainGamePlay.PlanetsScore = 1;
		Run("ui Reset", "wait 2");
		Assert.True(Until(11 * 60, () => Shown.Contains("canvas GameUI")));
	}

	[Fact]
	public void BothDyingTogetherScoresForThePiratesOnce() {
		// F1 and F2 in the same frame must count only one win, for the pirates, and the planet win
		// text stays at 0.
		Run("ui Players_2", "wait 2", "key F1", "key F2", "wait 120");
		Assert.Equal(1, MainGamePlay.PiratesScore);
		Assert.Equal(0, MainGamePlay.PlanetsScore);
		Assert.Contains("text PlanetScoreUI: Wins 0", Shown);
	}

	[Fact]
	public void MoonHooksAndSpeedFollowItsHarpoons() {
		// Holding D gives the moon an x velocity of 10. Two harpoons placed on it leave 5 hooks
		// and a speed of 9, and five more leave 0 hooks and a dead moon.
		Run("ui Players_1_Planets", "wait 2", "hold D", "wait 2");
		Moon moon = Find<Moon>();
		Assert.Equal(10, moon.GetComponent<Rigidbody2D>().velocity.x, 3);
		GameObject harpoon = Find<BoatControl>().HarpoonPrefab;
		for(int i = 0; i < 2; i++) Object.Instantiate(harpoon, moon.transform.position, Quaternion.identity);
		Run("wait 3");
		Assert.Equal(5, moon.HooksLeft);
		Assert.Equal(9, moon.GetComponent<Rigidbody2D>().velocity.x, 3);
		Assert.False(moon.DEAD);
		for(int i = 0; i < 5; i++) Object.Instantiate(harpoon, moon.transform.position, Quaternion.identity);
		Run("wait 3");
		Assert.Equal(0, moon.HooksLeft);
		Assert.True(moon.DEAD);
	}

	[Fact]
	public void AnchorsArrowAndTiredAsteroids() {
		Run("ui Players_2", "wait 2");
		SpriteRenderer arrow = Find<ArrowController>().GetComponent<SpriteRenderer>();
		Assert.False(arrow.enabled, "hidden while the moon is not harpooned");
		HarpoonTheMoon();
		Anchor[] anchors = All<Anchor>();
		GameObject prefab = Find<BoatControl>().HarpoonPrefab;
		// Six harpoons are made far away at y 100, so that only the TieDown calls place them.
		Harpoon[] tied = Enumerable.Range(0, 6).Select(i => Object.Instantiate(prefab, new Vector3(i, 100, 0), Quaternion.identity).GetComponent<Harpoon>()).ToArray();
		// A tie at anchors[2] makes anchors[1] the active one, and a tie there makes anchors[0]
		// active. The loop then ties at anchors 0, 1, 2 and 0, so anchors[0] ends with two
		// harpoons and six are tied in all.
		anchors[2].TieDown(tied[0]);
		Run("wait 1");
		Assert.Same(anchors[1], Find<ArrowController>().getActive());
		Assert.True(arrow.enabled);
		anchors[1].TieDown(tied[1]);
		Assert.Same(anchors[0], Find<ArrowController>().getActive());
		for(int i = 2; i < 6; i++) anchors[(i - 2) % 3].TieDown(tied[i]);
		Run("wait 1");
		Assert.False(arrow.enabled, "hidden with six tied");

		Asteroid rock = Find<Asteroid>();
		Pirate pirate = All<Pirate>().First(p => p.isOnBoat());
		// With Fatigue at 0.5, the asteroid touching an anchor and then a pirate must remove no
		// harpoon and knock nobody off.
		rock.Fatigue = 0.5f;
		rock.transform.position = anchors[0].transform.position + new Vector3(0, 0.4f, 0);
		Run("wait 2");
		rock.transform.position = pirate.transform.position;
		Run("wait 2");
		Assert.Equal(6, tied.Count(h => h != null));
		Assert.True(pirate.isOnBoat(), "a tired asteroid knocks no pirate off");
		// At full Fatigue the same spot takes one harpoon away, leaving anchors[0] with one and
		// five harpoons in all.
		rock.Fatigue = 1;
		rock.transform.position = anchors[0].transform.position + new Vector3(0, 0.4f, 0);
		Run("wait 2");
		Assert.Equal(1, anchors[0].AttachedHarpoons());
		Assert.Equal(5, tied.Count(h => h != null));
	}

	[Fact]
	public void OnlyPickupablePiratesBoardAndNotADeadBoat() {
		Run("ui Players_2", "wait 2");
		Pirate pirate = Find<Pirate>();
		Transform seat = pirate.transform.parent;
		// ReviveTimer 1 shortens the wait. A knocked pirate under the boat is not taken on at
		// once, but 60 frames later it returns to its old seat.
		pirate.ReviveTimer = 1;
		pirate.GoRagDoll();
		UnderTheBoat(pirate);
		Run("wait 2");
		Assert.False(pirate.isOnBoat());
		Run("wait 60");
		UnderTheBoat(pirate);
		Run("wait 2");
		Assert.Equal(seat, pirate.transform.parent);
		pirate.GoRagDoll();
		// After F2 and 70 frames, the pirate is pickupable, yet it must not board the boat.
		Run("key F2", "wait 70");
		UnderTheBoat(pirate);
		Run("wait 2");
		Assert.True(pirate.Pickupable);
		Assert.False(pirate.isOnBoat());
	}

	[Fact]
	public void HarpoonLeavesBoundsAndBoatAndTiresAsteroids() {
		// The mouse at y 33 aims into the boat, and the harpoon must vanish within 30 frames,
		// leaving an Explosion.
		Run("ui Players_2", "wait 2", "mouse 640 33", "click", "wait 2");
		Assert.NotNull(Find<Harpoon>());
		Assert.True(Until(30, () => Find<Harpoon>() == null), "gone into the boat");
		Assert.Contains(All<ParticleSystem>(), p => p.name == "Explosion");
		Run("mouse 0 505", "click", "wait 2");
		Harpoon harpoon = Find<Harpoon>();
		Asteroid rock = Find<Asteroid>();
		// An asteroid 0.3 units left of the flying harpoon must fall below 0.05 fatigue within one
		// frame. The harpoon must then leave the bounds within 120 frames, leaving a Splash.
		rock.transform.position = harpoon.transform.position + new Vector3(-0.3f, 0, 0);
		Run("wait 1");
		Assert.True(rock.Fatigue < 0.05f);
		Assert.True(Until(120, () => Find<Harpoon>() == null), "gone into the bounds");
		Assert.Contains(All<ParticleSystem>(), p => p.name == "Splash");
	}

	[Fact]
	public void PauseStopsTimeAndMuteFades() {
		Run("ui Players_2", "wait 2");
		Pirate pirate = Find<Pirate>();
		pirate.ReviveTimer = 1;
		pirate.GoRagDoll();
		// While paused, 120 frames must neither revive the pirate nor move it. After unpausing, 70
		// frames are enough with ReviveTimer 1.
		Run("ui PauseButton", "wait 2");
		Vector3 at = pirate.transform.position;
		Run("wait 120");
		Assert.False(pirate.Pickupable, "the revive waits");
		Assert.Equal(at, pirate.transform.position);
		Run("ui PauseButton", "wait 70");
		Assert.True(pirate.Pickupable);
		// Mute fades the volume: it stands between 0.1 and 0.9 after 10 frames and at 0 after 70.
		// Unmuting brings it back to 1 within 90 frames.
		Run("ui MuteButton", "wait 10");
		Assert.InRange(AudioListener.volume, 0.1f, 0.9f);
		Run("wait 60");
		Assert.Equal(0, AudioListener.volume);
		Run("ui MuteButton", "wait 90");
		Assert.Equal(1, AudioListener.volume);
	}
}
