// Stand-in for the Unity engine's screen and sound: nothing is drawn or played; the host prints what would show or sound.
namespace UnityEngine {
	public class Renderer : Behaviour {
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class LineRenderer : Renderer {
		internal Vector3 start, end;
		public void SetPosition(int index, Vector3 position) {
			if(index == 0) start = position;
			else end = position;
		}
	}

	public class ParticleSystem : Component {
	}

	public class Texture2D : Object {
		public Texture2D(int width, int height) {
		}
	}

	//A blank placeholder for missing art
	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Sprite(string name) {
			this.name = name;
			texture = new Texture2D(48, 48) { name = name };
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
		//Orthographic: pixels to world units
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = 2 * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2.0f) * unit, (p.y - Screen.height / 2.0f) * unit, p.z);
		}
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum CursorMode {
		Auto, ForceSoftware
	}

	public static class Cursor {
		public static bool visible = true;
		internal static Texture2D texture;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { Cursor.texture = texture; }
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
		public void Play() { Engine.Print("sound " + name + " pitch " + pitch.ToString("0.00")); }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}
}
