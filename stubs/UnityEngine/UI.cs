// Stand-in for the Unity engine's UI: canvases, texts, images and the controls the scripts use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Canvas : Behaviour {
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach(UnityAction call in calls.ToList()) call(); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Selectable : Behaviour {
		//Enabled, with every canvas above it enabled
		internal bool shown {
			get {
				for(Transform t = transform; t != null; t = t.parent) {
					if(t.GetComponent<Canvas>() != null && !t.GetComponent<Canvas>().enabled) return false;
				}
				return enabled;
			}
		}
		internal virtual void Click() {
		}
	}

	public class Button : Selectable {
		public Events.UnityEvent onClick = new Events.UnityEvent();
		internal override void Click() { onClick.Invoke(); }
	}

	public class ToggleGroup : Behaviour {
	}

	//Turning one on turns the others in its group off
	public class Toggle : Selectable {
		bool on;
		public ToggleGroup group;
		public bool isOn {
			get { return on; }
			set {
				on = value;
				if(!on || group == null) return;
				foreach(Toggle t in FindObjectsOfType<Toggle>()) {
					if(t != this && t.group == group) t.on = false;
				}
			}
		}
		internal override void Click() { isOn = group != null || !isOn; }
	}
}
