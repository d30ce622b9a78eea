// Stand-in for the Unity engine's math types: Vector3, Quaternion, Matrix4x4, Color, Rect, Mathf, Random, LayerMask.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		internal N.Vector3 ToNumerics() { return new N.Vector3(x, y, z); }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion
	{
		internal N.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

		/// <summary>Rotates z degrees around z, then x around x, then y around y, as Unity does.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			float toRadians = Mathf.PI / 180;
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * toRadians, x * toRadians, z * toRadians) };
		}

		public static Quaternion Inverse(Quaternion rotation) { return new Quaternion { q = N.Quaternion.Inverse(rotation.q) }; }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
	}

	/// <summary>Column vectors as in Unity: (a * b) applies b first. Held as System.Numerics' row-vector matrix.</summary>
	public struct Matrix4x4
	{
		internal N.Matrix4x4 m;

		public static Matrix4x4 identity { get { return new Matrix4x4 { m = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 { m = N.Matrix4x4.CreateScale(s.ToNumerics()) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos.ToNumerics()) };
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4 { m = b.m * a.m }; }

		public Matrix4x4 inverse
		{
			get
			{
				N.Matrix4x4 result;
				N.Matrix4x4.Invert(m, out result);
				return new Matrix4x4 { m = result };
			}
		}

		/// <summary>
		/// N.Vector3.Transform never divides by the resulting w, so this acts like Unity's
		/// MultiplyPoint3x4; Unity's MultiplyPoint also divides by w, which matters only for
		/// projective matrices.
		/// </summary>
		public Vector3 MultiplyPoint(Vector3 v) { return Vector3.From(N.Vector3.Transform(v.ToNumerics(), m)); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;

		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int seed { set { random = new System.Random(value); } }
		/// <summary>
		/// NextDouble never returns 1, so this gives values in [0, 1), while Unity's Random.value
		/// can also return 1.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>The maximum is excluded, as Unity's integer Range does.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}
}
