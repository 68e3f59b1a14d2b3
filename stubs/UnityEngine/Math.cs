// Stand-in for the Unity engine: vectors, 2D rotations, Mathf and Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector2 normalized { get { return ((Vector3)this).normalized; } }
		public void Normalize() { this = normalized; }
		public static float Angle(Vector2 from, Vector2 to) { return Vector3.Angle(from, to); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }
		public void Normalize() { this = normalized; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Angle(Vector3 from, Vector3 to) {
			float d = Dot(from.normalized, to.normalized);
			return (float)(Math.Acos(Math.Clamp(d, -1, 1)) * 180 / Math.PI);
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	//A rotation about z alone, in degrees
	public struct Quaternion {
		float z;
		public static Quaternion identity { get { return new Quaternion(); } }
		public Vector3 eulerAngles { get { return new Vector3(0, 0, (z % 360 + 360) % 360); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { z = z }; }
		public static Quaternion AngleAxis(float angle, Vector3 axis) { return new Quaternion { z = angle * Math.Sign(axis.z) }; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp01(float f) { return Math.Clamp(f, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random {
		internal static System.Random rng = new System.Random(0);
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while(v.sqrMagnitude > 1);
				return v;
			}
		}
		public static Vector3 onUnitSphere {
			get {
				Vector3 v;
				do v = insideUnitSphere; while(v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}
		public static Vector2 insideUnitCircle {
			get {
				Vector2 v;
				do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while(v.sqrMagnitude > 1);
				return v;
			}
		}
	}
}
