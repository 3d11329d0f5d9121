// Stand-in for the Unity engine: its vector and rotation types.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => -1 * a;
		public static Vector3 operator *(Vector3 a, float f) => f * a;
		public static Vector3 operator *(float f, Vector3 a) => new Vector3(f * a.x, f * a.y, f * a.z);
	}

	public struct Quaternion {
		public Vector3 eulerAngles { get; set; }
		public static Quaternion identity => new Quaternion();

		/// <summary>
		/// Applies the stored angles in degrees about z, then x, then y (Unity's Euler order),
		/// instead of holding a real quaternion.
		/// </summary>
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var a = q.eulerAngles * (MathF.PI / 180);
			v = new Vector3(v.x * MathF.Cos(a.z) - v.y * MathF.Sin(a.z), v.x * MathF.Sin(a.z) + v.y * MathF.Cos(a.z), v.z);
			v = new Vector3(v.x, v.y * MathF.Cos(a.x) - v.z * MathF.Sin(a.x), v.y * MathF.Sin(a.x) + v.z * MathF.Cos(a.x));
			return new Vector3(v.x * MathF.Cos(a.y) + v.z * MathF.Sin(a.y), v.y, v.z * MathF.Cos(a.y) - v.x * MathF.Sin(a.y));
		}
	}
}
