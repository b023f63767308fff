// Stand-in for the Unity engine's value types (UnityEngine): vectors, rotations kept as Euler angles,
// the GUI matrix, rectangles, Mathf and Random, only as far as the game's scripts use them.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	/// <summary>
	/// A rotation held as its Euler angles in degrees; it turns a vector about z, then x, then y.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double r = Math.PI / 180, x = q.eulerAngles.x * r, y = q.eulerAngles.y * r, z = q.eulerAngles.z * r;
			double vx = v.x * Math.Cos(z) - v.y * Math.Sin(z), vy = v.x * Math.Sin(z) + v.y * Math.Cos(z), vz = v.z;
			double wy = vy * Math.Cos(x) - vz * Math.Sin(x), wz = vy * Math.Sin(x) + vz * Math.Cos(x);
			return new Vector3((float)(vx * Math.Cos(y) + wz * Math.Sin(y)), (float)wy, (float)(wz * Math.Cos(y) - vx * Math.Sin(y)));
		}
	}

	/// <summary>
	/// Only the scale of a TRS matrix: GUI.matrix uses nothing else.
	/// </summary>
	public struct Matrix4x4
	{
		public Vector3 scale;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { scale = s };
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() => $"({x:F0}, {y:F0}, {width:F0} x {height:F0})";
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float LerpAngle(float a, float b, float t)
		{
			float d = ((b - a) % 360 + 360) % 360;
			return Lerp(a, a + (d > 180 ? d - 360 : d), t);
		}
	}

	public static class Random
	{
		internal static System.Random next = new System.Random(0);
		public static int Range(int min, int max) => next.Next(min, max);
	}
}
