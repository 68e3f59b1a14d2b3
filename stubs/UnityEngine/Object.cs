// Stand-in for the Unity engine: objects, components, the transform hierarchy and coroutines, plain behaviour only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		//A destroyed object equals null
		public static bool operator ==(Object a, Object b) {
			if((object)a == null || a.destroyed) return (object)b == null || b.destroyed;
			return (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal static GameObject Owner(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

		public static void Destroy(Object o) { Engine.doomed.Add(o); }
		public static void DontDestroyOnLoad(Object o) { Owner(o).keep = true; }

		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = Owner(original);
			GameObject copy = source.Copy(null);
			if(original is GameObject) return copy as T;
			return copy.components[source.components.IndexOf(original as Component)] as T;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = Instantiate(original);
			Owner(copy).transform.position = position;
			Owner(copy).transform.rotation = rotation;
			return copy;
		}

		//Live scene objects only, never prefabs
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.scene.SelectMany(g => g.components).OfType<T>().ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool keep;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}
		public GameObject gameObject { get { return this; } }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree().SelectMany(g => g.components).OfType<T>().ToArray(); }

		public static GameObject FindGameObjectWithTag(string tag) { return Engine.scene.FirstOrDefault(g => g.tag == tag); }

		//This object and its children, depth first
		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach(Transform child in transform.children.ToList()) {
				foreach(GameObject g in child.gameObject.Tree()) yield return g;
			}
		}

		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, layer = layer };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			foreach(Component c in components) {
				if(!(c is Transform)) copy.components.Add(c.Clone(copy));
			}
			foreach(Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		//Copies every field, as the engine copies a prefab's components
		internal virtual Component Clone(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	//In 2D, children follow their parent's translation; a rotation is the object's own
	public class Transform : Component {
		Vector3 local;
		Transform up;
		internal List<Transform> children = new List<Transform>();

		public Quaternion rotation { get; set; }
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 position {
			get { return up == null ? local : up.position + local; }
			set { local = up == null ? value : value - up.position; }
		}
		//Keeps the world position
		public Transform parent {
			get { return up; }
			set {
				Vector3 world = position;
				if(up != null) up.children.Remove(this);
				up = value;
				if(up != null) up.children.Add(this);
				position = world;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void Translate(float x, float y, float z) { local += new Vector3(x, y, z); }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Coroutine> routines = new List<Coroutine>();

		//Runs to its first yield at once, as the engine does
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine };
			routines.Add(c);
			Engine.Resume(this, c);
			return c;
		}
		public void StopAllCoroutines() { routines.Clear(); }

		internal override Component Clone(GameObject owner) {
			MonoBehaviour c = (MonoBehaviour)base.Clone(owner);
			c.started = false;
			c.routines = new List<Coroutine>();
			return c;
		}
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal int frame;
		internal float until;
		internal bool fixedStep;
	}
	public sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate {
	}
}
