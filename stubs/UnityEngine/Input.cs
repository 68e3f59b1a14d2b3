// Stand-in for the Unity engine's input devices: the host sets keys, virtual buttons, axes, the mouse and UI clicks.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode {
		None, Space, Escape, F1, F2, LeftArrow, RightArrow, A, D, S, W
	}

	public static class Input {
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool overUI;
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()) || down.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static string[] GetJoystickNames() { return new string[0]; }

		//Host side: a key or button ("Space", "RB_1", "mouse0") down for the next frame, or held until released
		public static void Press(string name) { down.Add(name); }
		public static void Hold(string name, bool on) {
			if(on) {
				held.Add(name);
				down.Add(name);
			} else held.Remove(name);
		}
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void EndFrame() {
			down.Clear();
			overUI = false;
		}
		internal static void Clear() {
			EndFrame();
			held.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
		public bool IsPointerOverGameObject() { return Input.overUI; }

		//Host side: clicks the shown Button or Toggle on the object so named; the next frame's left click is over UI
		public static bool Click(string name) {
			UI.Selectable control = FindObjectsOfType<UI.Selectable>().FirstOrDefault(c => c.name == name && c.shown && (c is UI.Button || c is UI.Toggle));
			if(control == null) return false;
			Input.overUI = true;
			Input.Press("mouse0");
			Engine.Guard(control.Click);
			return true;
		}
	}
}
