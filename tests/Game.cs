using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//Each test plays the example's scene 0 on its typed commands, from a fresh engine and fresh statics
public abstract class Game {
	protected StringWriter log = new StringWriter();

	protected Game() {
		BoatControl.BoatController = -1;
		Moon.MoonController = -1;
		MainGamePlay.PiratesScore = MainGamePlay.PlanetsScore = 0;
		Console.SetOut(log);
		Engine.Start(Scene0.Build);
	}

	protected static void Run(params string[] commands) {
		foreach(string command in commands) Commands.Run(command);
	}

	//Runs frames until the condition holds, at most the given number
	protected static bool Until(int frames, Func<bool> condition) {
		for(int i = 0; i < frames && !condition(); i++) Engine.Step();
		return condition();
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	protected static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
	protected static GameObject Named(string name) { return All<Transform>().First(t => t.name == name).gameObject; }
	protected static string Shown { get { return Engine.Show(); } }

	//Puts a pirate in the water just under the boat, where the boat picks it up
	protected static void UnderTheBoat(Pirate pirate) {
		pirate.transform.position = Find<BoatControl>().transform.position + new Vector3(1, -0.4f, 0);
	}

	//In a round where the moon stands still, fires the pirates' harpoon at it and waits until it sticks
	protected static Harpoon HarpoonTheMoon() {
		Run("mouse 640 505", "click");
		Assert.True(Until(60, () => Find<BoatControl>().isMoonHarpooned()));
		return Find<BoatControl>().Harpoon;
	}
}
