// A plain stand-in for the Unity engine: the value types and maths the scripts in src/ call.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>The factor is clamped to 0..1.</summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return new Vector3 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t), Mathf.Lerp (a.z, b.z, t));
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public override string ToString () {
			return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>
	/// Only what a rotation needs here: it carries Euler angles from one transform to another.
	/// </summary>
	public struct Quaternion {
		internal Vector3 euler;
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>The factor is clamped to 0..1.</summary>
		public static Color Lerp (Color a, Color b, float t) {
			return new Color (Mathf.Lerp (a.r, b.r, t), Mathf.Lerp (a.g, b.g, t), Mathf.Lerp (a.b, b.b, t), Mathf.Lerp (a.a, b.a, t));
		}

		public override string ToString () {
			return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf {
		/// <summary>The factor is clamped to 0..1.</summary>
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		/// <summary>Like Lerp, but takes the shorter way round the circle.</summary>
		public static float LerpAngle (float a, float b, float t) {
			float delta = ((b - a) % 360 + 360) % 360;
			if (delta > 180) {
				delta -= 360;
			}
			return a + delta * Math.Clamp (t, 0f, 1f);
		}

		public static int CeilToInt (float f) {
			return (int)Math.Ceiling (f);
		}

		public static int RoundToInt (float f) {
			return (int)Math.Round (f);
		}

		public static float Sin (float f) {
			return (float)Math.Sin (f);
		}
	}

	public static class Random {
		private static System.Random generator = new System.Random ();

		/// <summary>
		/// The maximum is excluded; when min equals max, min is returned, and when max is below min the
		/// range runs down from min, still excluding max.
		/// </summary>
		public static int Range (int min, int max) {
			return max < min ? min - generator.Next (min - max) : generator.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)generator.NextDouble () * (max - min);
		}
	}
}
