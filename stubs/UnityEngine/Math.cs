// Stand-in for the Unity engine (UnityEngine): vectors, rotations, Mathf and Color, with Unity's
// conventions: left-handed, +z forward, +y up, angles in degrees, Euler(x, y, z) applying z, x, y.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a)
		{
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator * (float d, Vector3 a)
		{
			return a * d;
		}

		public static Vector3 operator / (Vector3 a, float d)
		{
			return new Vector3 (a.x / d, a.y / d, a.z / d);
		}

		public static bool operator == (Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 1e-10f;
		}

		public static bool operator != (Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			// Uses the same tolerance as ==, so two nearly equal vectors are Equals in this stub,
			// whereas Unity's Equals compares each component exactly.
			return o is Vector3 && this == (Vector3)o;
		}

		public override int GetHashCode ()
		{
			return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2;
		}

		public static float Dot (Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01 (t);
			return a + (b - a) * t;
		}

		// The angle between the two in degrees, 0 to 180.
		public static float Angle (Vector3 from, Vector3 to)
		{
			float d = (float)Math.Sqrt (from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1e-15f)
				return 0;
			return (float)Math.Acos (Mathf.Clamp (Dot (from, to) / d, -1, 1)) * Mathf.Rad2Deg;
		}

		// Turns the direction and interpolates the length.
		public static Vector3 Slerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01 (t);
			float ma = a.magnitude, mb = b.magnitude;
			float angle = Angle (a, b);
			if (ma < 1e-5f || mb < 1e-5f || angle < 1e-3f || angle > 179.999f)
				return Lerp (a, b, t);
			Vector3 axis = Cross (a, b).normalized;
			Vector3 dir = Quaternion.AngleAxis (angle * t, axis) * (a / ma);
			return dir * (ma + (mb - ma) * t);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		internal N.Vector3 N { get { return new N.Vector3 (x, y, z); } }

		internal static Vector3 From (N.Vector3 v)
		{
			return new Vector3 (v.X, v.Y, v.Z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		N.Quaternion Q { get { return new N.Quaternion (x, y, z, w); } }

		static Quaternion From (N.Quaternion q)
		{
			return new Quaternion (q.X, q.Y, q.Z, q.W);
		}

		// The rotation by a, after b (b is applied first).
		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			// This stub normalizes the product, while Unity's operator returns the plain product
			// without normalizing it.
			return From (N.Quaternion.Normalize (a.Q * b.Q));
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			return Vector3.From (N.Vector3.Transform (v.N, q.Q));
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return From (N.Quaternion.Inverse (q.Q));
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude < 0.5f)
				return identity;
			return From (N.Quaternion.CreateFromAxisAngle (n.N, angle * Mathf.Deg2Rad));
		}

		// z first, then x, then y.
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		// Each angle in 0..360; a pitch (x) in 270..360 is the nose up.
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward;
				Vector3 u = this * Vector3.up;
				Vector3 r = this * Vector3.right;
				float ex = (float)Math.Asin (Mathf.Clamp (-f.y, -1, 1));
				float ey, ez;
				if (Math.Abs (f.y) < 0.99999f) {
					ey = (float)Math.Atan2 (f.x, f.z);
					ez = (float)Math.Atan2 (r.y, u.y);
				} else {
					ey = (float)Math.Atan2 (-r.z, r.x);
					ez = 0;
				}
				return new Vector3 (Wrap (ex * Mathf.Rad2Deg), Wrap (ey * Mathf.Rad2Deg), Wrap (ez * Mathf.Rad2Deg));
			}
		}

		static float Wrap (float a)
		{
			a %= 360f;
			if (a < 0)
				a += 360f;
			return a >= 360f ? 0 : a;
		}

		// The rotation that looks along forward with its top toward up.
		public static Quaternion LookRotation (Vector3 forward)
		{
			return LookRotation (forward, Vector3.up);
		}

		public static Quaternion LookRotation (Vector3 forward, Vector3 up)
		{
			Vector3 zAxis = forward.normalized;
			// A zero forward gives identity here with no message, while Unity also logs that the
			// viewing vector is zero.
			if (zAxis.sqrMagnitude < 0.5f)
				return identity;
			Vector3 xAxis = Vector3.Cross (up, zAxis).normalized;
			if (xAxis.sqrMagnitude < 0.5f)
				xAxis = Vector3.Cross (Vector3.forward, zAxis).normalized;
			Vector3 yAxis = Vector3.Cross (zAxis, xAxis);
			N.Matrix4x4 m = new N.Matrix4x4 (
				xAxis.x, xAxis.y, xAxis.z, 0,
				yAxis.x, yAxis.y, yAxis.z, 0,
				zAxis.x, zAxis.y, zAxis.z, 0,
				0, 0, 0, 1);
			return From (N.Quaternion.Normalize (N.Quaternion.CreateFromRotationMatrix (m)));
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			return From (N.Quaternion.Normalize (N.Quaternion.Slerp (a.Q, b.Q, Mathf.Clamp01 (t))));
		}

		public static float Angle (Quaternion a, Quaternion b)
		{
			float d = Math.Min (Math.Abs (N.Quaternion.Dot (a.Q, b.Q)), 1f);
			return (float)(2 * Math.Acos (d)) * Mathf.Rad2Deg;
		}

		public override string ToString ()
		{
			return eulerAngles.ToString ();
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin (float f)
		{
			return (float)Math.Sin (f);
		}

		public static float Cos (float f)
		{
			return (float)Math.Cos (f);
		}

		public static float Atan (float f)
		{
			return (float)Math.Atan (f);
		}

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static float Clamp (float v, float min, float max)
		{
			return v < min ? min : v > max ? max : v;
		}

		public static float Clamp01 (float v)
		{
			return Clamp (v, 0, 1);
		}

		// The shortest way from current to target, -180..180.
		public static float DeltaAngle (float current, float target)
		{
			float d = (target - current) % 360f;
			if (d < 0)
				d += 360f;
			if (d > 180f)
				d -= 360f;
			return d;
		}

		public static float SmoothDampAngle (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
		{
			target = current + DeltaAngle (current, target);
			return SmoothDamp (current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		// A critically damped spring toward target, its speed capped at maxSpeed.
		public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			if (deltaTime <= 0)
				return current;
			smoothTime = Math.Max (0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			float maxChange = maxSpeed * smoothTime;
			float change = Clamp (current - target, -maxChange, maxChange);
			float goal = target;
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			if (goal - current > 0 == output > goal) {
				output = goal;
				currentVelocity = 0;
			}
			return output;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1, 1); } }

		public override string ToString ()
		{
			return string.Format ("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}
}
