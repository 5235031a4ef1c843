// Stand-in for Unity's value types and small statics (Vector3, Quaternion, Color, Rect, Mathf,
// Random, yield instructions, enums): plain maths of our own with Unity's names.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Exact component equality, unlike Unity, whose Color == compares with a small tolerance.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion Euler(float x, float y, float z)
		{
			double cx = Math.Cos(x * Mathf.Deg2Rad / 2), sx = Math.Sin(x * Mathf.Deg2Rad / 2);
			double cy = Math.Cos(y * Mathf.Deg2Rad / 2), sy = Math.Sin(y * Mathf.Deg2Rad / 2);
			double cz = Math.Cos(z * Mathf.Deg2Rad / 2), sz = Math.Sin(z * Mathf.Deg2Rad / 2);
			return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
				(float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
			// Blends linearly, after flipping b into a's hemisphere, then normalizes; Unity's
			// Slerp moves at a constant angular rate along the arc, so midway values differ unless
			// the rotations are close.
			var q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
			float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n == 0 ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
		public Vector3 eulerAngles
		{
			get
			{
				double sinr = 2 * (w * x + y * z), cosr = 1 - 2 * (x * x + y * y);
				double sinp = 2 * (w * y - z * x);
				double siny = 2 * (w * z + x * y), cosy = 1 - 2 * (y * y + z * z);
				double px = Math.Atan2(sinr, cosr), py = Math.Abs(sinp) >= 1 ? Math.PI / 2 * Math.Sign(sinp) : Math.Asin(sinp), pz = Math.Atan2(siny, cosy);
				Func<double, float> deg = r => (float)((r * Mathf.Rad2Deg % 360 + 360) % 360);
				return new Vector3(deg(px), deg(py), deg(pz));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped and no fields are kept, unlike Unity's Rect, which stores
		/// position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	}

	/// <summary>Unity's Random, seedable so that runs and tests repeat.</summary>
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>
		/// NextDouble never returns 1, while Unity's Random.value can return 1.0.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }

	public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13 }
	public enum TextAnchor { UpperLeft }
	public enum TextureFormat { RGB24 = 3 }
	public enum AndroidActivityIndicatorStyle { Small = 2 }
}
