// Stand-in for the Unity engine: the value types, enums and attributes that the game's scripts use.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a - b).sqrMagnitude);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public static Vector3 operator *(float k, Vector3 a) => a * k;
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>angle in degrees about axis; a zero axis gives no turn.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			float len = (float)Math.Sqrt(axis.sqrMagnitude);
			if (len == 0) return identity;
			float half = angle * Mathf.PI / 360, s = (float)Math.Sin(half) / len;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		/// <summary>Turns (0,0,1) to the direction, keeping up as up: a yaw about y, then a pitch about x.</summary>
		public static Quaternion LookRotation(Vector3 forward) {
			float len = (float)Math.Sqrt(forward.sqrMagnitude);
			float yaw = (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI);
			float pitch = (float)(Math.Asin(-forward.y / len) * 180 / Math.PI);
			return AngleAxis(yaw, new Vector3(0, 1, 0)) * AngleAxis(pitch, new Vector3(1, 0, 0));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			// v + 2w(u x v) + 2u x (u x v), u the vector part
			var u = new Vector3(q.x, q.y, q.z);
			var t = 2 * cross(u, v);
			return v + q.w * t + cross(u, t);
		}
		static Vector3 cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Exp(float f) => (float)Math.Exp(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 position => new Vector2(x, y);
		public override string ToString() => $"({x:0},{y:0},{width:0},{height:0})";
	}

	public class RectOffset {
		/// <summary>
		/// The margins are dropped in this stub, while Unity's RectOffset keeps them as left,
		/// right, top and bottom.
		/// </summary>
		public RectOffset(int left, int right, int top, int bottom) { }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
	}

	/// <summary>
	/// Unity also defines Above, value 2, which this stub leaves out.
	/// </summary>
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }
	public enum TextAnchor { UpperLeft }
	public enum TextureFormat { RGB24 }
	public enum EventType { Repaint }
	public enum ParticleSystemSimulationSpace { Local, World }
	public enum LightType { Point }

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class UnityException : Exception {
		public UnityException(string message) : base(message) { }
	}

	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		/// <summary>
		/// The menu path is ignored here; in Unity it places the component in the Add Component
		/// menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}
}
