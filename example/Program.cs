// The host's part: plays scene 0 on typed commands from standard input, one a line; `#` starts a comment.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Commands {
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Run(string line) {
		string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) return;
		try {
			switch(w[0]) {
				case "wait":
					for(int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Step();
					break;
				case "key": Input.Press(w[1]); break;
				case "hold": Input.Hold(w[1], true); break;
				case "release": Input.Hold(w[1], false); break;
				case "axis": Input.SetAxis(w[1], Number(w[2])); break;
				case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
				case "click": Input.Press("mouse" + (w.Length > 1 ? w[1] : "0")); break;
				case "ui":
					if(!EventSystem.Click(w[1])) Console.WriteLine("no shown control named " + w[1]);
					break;
				case "screen": Screen.SetResolution(int.Parse(w[1]), int.Parse(w[2]), false); break;
				case "show": Console.Write(Engine.Show()); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		} catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine("bad command: " + line);
		}
	}

	public static void Main() {
		Engine.Start(Scene0.Build);
		for(string line; !Engine.quit && (line = Console.ReadLine()) != null; ) Run(line);
	}
}
