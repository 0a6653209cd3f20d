// Stand-in for Unity's math types (vectors, colours, Mathf, Random): only the members the game calls.
// Unity's operators and conversions, and Unity's approximate == on vectors.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Vector2, this stub overrides no ToString, so printing one gives the type name
	/// rather than its x and y values.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0f, 0f);
		public static Vector2 right => new Vector2 (1f, 0f);
		public float magnitude => (float)Math.Sqrt (x * x + y * y);

		public static Vector2 MoveTowards (Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 delta = target - current;
			float distance = delta.magnitude;
			return distance <= maxDistanceDelta || distance == 0f ? target : current + delta * (maxDistanceDelta / distance);
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static bool operator == (Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);
		public override bool Equals (object other) => other is Vector2 v && this == v;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode () << 2;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0f, 0f, 0f);
		public static Vector3 one => new Vector3 (1f, 1f, 1f);
		public static Vector3 up => new Vector3 (0f, 1f, 0f);
		public static Vector3 down => new Vector3 (0f, -1f, 0f);
		public static Vector3 forward => new Vector3 (0f, 0f, 1f);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01 (t);
			return a + (b - a) * t;
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float distance = delta.magnitude;
			return distance <= maxDistanceDelta || distance == 0f ? target : current + delta * (maxDistanceDelta / distance);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public static implicit operator Vector4 (Vector3 v) => new Vector4 (v.x, v.y, v.z, 0f);
		public override bool Equals (object other) => other is Vector3 v && this == v;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2;
		public override string ToString () => string.Format ("({0:0.#}, {1:0.#}, {2:0.#})", x, y, z);
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 zero => new Vector4 (0f, 0f, 0f, 0f);
		public override string ToString () => string.Format ("({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, z, w);
	}

	/// <summary>
	/// Unlike Unity's Quaternion, whose identity is (0, 0, 0, 1), this stub has no components, so
	/// identity and every other value are alike and rotate nothing.
	/// </summary>
	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion ();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color (1f, 1f, 1f, 1f);
		public static Color black => new Color (0f, 0f, 0f, 1f);

		public static Color Lerp (Color a, Color b, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public static class Mathf
	{
		public static float Sin (float f) => (float)Math.Sin (f);
		public static float Pow (float f, float p) => (float)Math.Pow (f, p);
		public static float Abs (float f) => Math.Abs (f);
		public static float Clamp01 (float value) => value < 0f ? 0f : value > 1f ? 1f : value;
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
	}

	public static class Random
	{
		// Seeded, so that a run of the host repeats itself.
		private static System.Random random = new System.Random (0);

		public static int Range (int min, int max) => max <= min ? min : random.Next (min, max);
		/// <summary>
		/// NextDouble stays below 1, so this stub never returns max, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}
}
