// Stand-in for Unity's math types: Vector3, Quaternion (Unity's Euler order: z, then x, then y), Color, Mathf, Random.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 up {
			get { return new Vector3(0f, 1f, 0f); }
		}

		public float magnitude {
			get { return Mathf.Sqrt(Dot(this, this)); }
		}

		public Vector3 normalized {
			// Only an exact zero vector gives zero here; Unity's normalized also gives zero for
			// any magnitude below 1e-5.
			get { return magnitude > 0f ? this / magnitude : zero; }
		}

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}

		public static Vector3 operator /(Vector3 a, float d) {
			return a * (1f / d);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		static Quaternion Axis(float deg, float ax, float ay, float az) {
			float s = Mathf.Sin(deg * Mathf.Deg2Rad * 0.5f);
			return new Quaternion(ax * s, ay * s, az * s, Mathf.Cos(deg * Mathf.Deg2Rad * 0.5f));
		}

		public static Quaternion Euler(float x, float y, float z) {
			return Axis(y, 0f, 1f, 0f) * Axis(x, 1f, 0f, 0f) * Axis(z, 0f, 0f, 1f);
		}

		public Vector3 eulerAngles {
			get {
				float ex = Mathf.Asin(Math.Clamp(-2f * (y * z - w * x), -1f, 1f));
				float ey = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
				float ez = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap(float rad) {
			return (rad * Mathf.Rad2Deg + 360f) % 360f;
		}

		// Turns +z toward forward; up is taken as the world's.
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			return Euler(-Mathf.Atan2(forward.y, Mathf.Sqrt(forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg, Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0f);
		}

		// Normalized lerp along the shorter arc.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
			var q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
			float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion Inverse(Quaternion q) {
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Cross(u, v);
			return v + q.w * t + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Sin(float f) {
			return MathF.Sin(f);
		}

		public static float Cos(float f) {
			return MathF.Cos(f);
		}

		public static float Tan(float f) {
			return MathF.Tan(f);
		}

		public static float Asin(float f) {
			return MathF.Asin(f);
		}

		public static float Atan2(float y, float x) {
			return MathF.Atan2(y, x);
		}

		public static float Sqrt(float f) {
			return MathF.Sqrt(f);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		// The top is excluded.
		public static int Range(int min, int max) {
			return rng.Next(min, max);
		}

		/// <summary>
		/// NextDouble is below 1, so max is never returned here; Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}
	}
}
