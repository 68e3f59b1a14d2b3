// Stand-in for the Unity engine's 2D physics: bodies moved by velocity, gravity, force and drag (no rotation, no bounce),
// axis-aligned boxes, trigger and collision messages, push-out from solid colliders without a body, and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D {
		Force
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public float drag;
		public bool isKinematic;
		internal Vector2 force;

		/// <summary>
		/// The mode is ignored and the force is only summed for the next Step; AddForceAtPosition
		/// also drops the position, so it gives no torque, unlike Unity.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode) { this.force += force; }
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) { this.force += force; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		internal virtual Vector2 half { get { return Vector2.zero; } }
		internal Vector2 center { get { return transform.position; } }

		//Boxes that touch count as overlapping, so a body resting on the floor stays in contact
		internal bool Overlaps(Collider2D other) {
			return Math.Abs(center.x - other.center.x) < half.x + other.half.x + 0.01f
				&& Math.Abs(center.y - other.center.y) < half.y + other.half.y + 0.01f;
		}

		//Pushes this body out of a solid collider along the shallower axis, zeroing its velocity into it
		internal void PushOut(Collider2D wall, Rigidbody2D body) {
			Vector2 d = center - wall.center;
			float px = half.x + wall.half.x - Math.Abs(d.x), py = half.y + wall.half.y - Math.Abs(d.y);
			if(px <= 0 || py <= 0) return;
			Vector2 v = body.velocity;
			if(px < py) {
				transform.position += new Vector3(Math.Sign(d.x) * px, 0, 0);
				if(v.x * d.x < 0) v.x = 0;
			} else {
				transform.position += new Vector3(0, Math.Sign(d.y) * py, 0);
				if(v.y * d.y < 0) v.y = 0;
			}
			body.velocity = v;
		}

		//Distance along the ray to this box, or -1
		internal float Cast(Vector2 origin, Vector2 dir) {
			float near = 0, far = float.MaxValue;
			float[] o = { origin.x, origin.y }, d = { dir.x, dir.y }, lo = { center.x - half.x, center.y - half.y }, hi = { center.x + half.x, center.y + half.y };
			for(int i = 0; i < 2; i++) {
				if(d[i] == 0) {
					if(o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far ? near : -1;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 half { get { return size * 0.5f; } }
	}

	public class Collision2D {
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public float distance;
	}

	public struct LayerMask {
		public int value;
		static readonly string[] names = { "Default", "Pirates", "PiratesInWater", "Boat", "Clouds" };
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics2D {
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt) {
			foreach(Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>()) {
				if(!b.isKinematic) {
					b.velocity += (new Vector2(0, -9.81f * b.gravityScale) + b.force) * dt;
					b.velocity *= 1 / (1 + b.drag * dt);
					b.transform.position += (Vector3)(b.velocity * dt);
				}
				b.force = Vector2.zero;
			}
			Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
			Rigidbody2D[] bodies = all.Select(c => c.GetComponent<Rigidbody2D>()).ToArray();
			for(int i = 0; i < all.Length; i++) {
				if(bodies[i] == null || bodies[i].isKinematic || all[i].isTrigger) continue;
				for(int j = 0; j < all.Length; j++) {
					// Here a body is pushed out only by solid colliders that have no body, and
					// without rotation; Unity also separates dynamic bodies from one another and
					// from kinematic ones.
					if(!all[j].isTrigger && bodies[j] == null) all[i].PushOut(all[j], bodies[i]);
				}
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for(int i = 0; i < all.Length; i++) {
				for(int j = i + 1; j < all.Length; j++) {
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					if(ra == null && rb == null || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					now.Add((a, b));
					bool fresh = !touching.Contains((a, b));
					// Unlike Unity, this stub never sends OnTriggerStay2D, OnTriggerExit2D or
					// OnCollisionExit2D; a pair that stops overlapping just drops out of touching.
					if(a.isTrigger || b.isTrigger) {
						if(fresh) {
							Send(a, "OnTriggerEnter2D", b);
							Send(b, "OnTriggerEnter2D", a);
						}
					} else if(ra != null && !ra.isKinematic || rb != null && !rb.isKinematic) {
						string message = fresh ? "OnCollisionEnter2D" : "OnCollisionStay2D";
						Send(a, message, new Collision2D { gameObject = b.gameObject });
						Send(b, message, new Collision2D { gameObject = a.gameObject });
					}
				}
			}
			touching = now;
		}

		static void Send(Collider2D to, string message, object arg) {
			foreach(MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, arg);
		}

		//The nearest box hit on the mask's layers; no collider and distance 0 for none
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			Vector2 dir = direction.normalized;
			foreach(Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if((layerMask & 1 << c.gameObject.layer) == 0) continue;
				float t = c.Cast(origin, dir);
				if(t >= 0 && t <= distance && (hit.collider == null || t < hit.distance)) hit = new RaycastHit2D { collider = c, distance = t };
			}
			return hit;
		}
	}
}
