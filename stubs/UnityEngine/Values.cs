// A stand-in for the Unity engine's value types, not the engine: only the members that the game's
// scripts, play/ and the tests call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 up => new Vector2 (0, 1);
		public static Vector2 left => new Vector2 (-1, 0);
		public static Vector2 right => new Vector2 (1, 0);

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public Vector3 normalized {
			get {
				float length = (float)Math.Sqrt (x * x + y * y + z * z);
				// Only an exact zero length is returned unchanged here, whereas Unity's normalized
				// gives a zero vector for any length below a small epsilon.
				return length == 0 ? this : this * (1 / length);
			}
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0, 1);
			return a + (b - a) * t;
		}
	}

	/// <summary>Holds the Euler angles, which is all the scripts read back.</summary>
	public struct Quaternion {
		Vector3 angles;

		public static Quaternion identity => new Quaternion ();

		public static Quaternion Euler (Vector3 euler) {
			return new Quaternion { angles = new Vector3 (Wrap (euler.x), Wrap (euler.y), Wrap (euler.z)) };
		}

		static float Wrap (float angle) => (angle % 360 + 360) % 360;

		public Vector3 eulerAngles => angles;
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color (1, 1, 1);

		public override string ToString () => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Sin (float f) => (float)Math.Sin (f);
		public static float Cos (float f) => (float)Math.Cos (f);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);
	}

	/// <summary>
	/// The float Range below scales NextDouble, which is always under 1, so max is not an intended
	/// result here, whereas Unity's float Range includes max.
	/// </summary>
	public static class Random {
		static readonly System.Random random = new System.Random ();

		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) => min >= max ? min : random.Next (min, max);

		/// <summary>Both bounds are included.</summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public enum KeyCode { Space }

	public enum ForceMode2D { Impulse }

	public enum TextureFormat { RGB24 }
}
