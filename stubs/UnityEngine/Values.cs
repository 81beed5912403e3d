// Stand-in for the engine's value types and maths: Vector2/3/4, Quaternion, Color, Mathf and Random (with its seed).
namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float _x, float _y) {
			x = _x;
			y = _y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public Vector2 normalized {
			get {
				float m = Mathf.Sqrt(x * x + y * y);
				return m > 1e-5f ? new Vector2(x / m, y / m) : zero;
			}
		}

		public static Vector2 operator *(Vector2 _a, float _f) { return new Vector2(_a.x * _f, _a.y * _f); }

		public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
		public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y, float _z) {
			x = _x;
			y = _y;
			z = _z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static float Distance(Vector3 _a, Vector3 _b) {
			return (_a - _b).magnitude;
		}

		// Mirrors the direction about the plane whose normal is _normal (a unit vector).
		public static Vector3 Reflect(Vector3 _direction, Vector3 _normal) {
			float dot = _direction.x * _normal.x + _direction.y * _normal.y + _direction.z * _normal.z;
			return _direction - 2f * dot * _normal;
		}

		public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) {
			_t = Mathf.Clamp01(_t);
			return new Vector3(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t, _a.z + (_b.z - _a.z) * _t);
		}

		// A critically damped spring towards _target, one Time.deltaTime step; it never overshoots.
		public static Vector3 SmoothDamp(Vector3 _current, Vector3 _target, ref Vector3 _currentVelocity, float _smoothTime) {
			float deltaTime = Time.deltaTime;
			float smoothTime = Mathf.Max(0.0001f, _smoothTime);
			float omega = 2f / smoothTime;
			float k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = _current - _target;
			Vector3 temp = (_currentVelocity + omega * change) * deltaTime;
			_currentVelocity = (_currentVelocity - omega * temp) * decay;
			Vector3 result = _target + (change + temp) * decay;
			Vector3 before = _target - _current;
			Vector3 after = result - _target;
			if (before.x * after.x + before.y * after.y + before.z * after.z > 0f) {
				result = _target;
				_currentVelocity = zero;
			}
			return result;
		}

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator *(Vector3 _a, float _f) { return new Vector3(_a.x * _f, _a.y * _f, _a.z * _f); }
		public static Vector3 operator *(float _f, Vector3 _a) { return new Vector3(_a.x * _f, _a.y * _f, _a.z * _f); }
		public static Vector3 operator /(Vector3 _a, float _f) { return new Vector3(_a.x / _f, _a.y / _f, _a.z / _f); }
	}

	public struct Vector4 {
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float _x, float _y, float _z, float _w) {
			x = _x;
			y = _y;
			z = _z;
			w = _w;
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float _x, float _y, float _z, float _w) {
			x = _x;
			y = _y;
			z = _z;
			w = _w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Degrees; as in the engine the z turn is applied first, then x, then y.
		public static Quaternion Euler(float _x, float _y, float _z) {
			float hx = _x * Mathf.Deg2Rad * 0.5f;
			float hy = _y * Mathf.Deg2Rad * 0.5f;
			float hz = _z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion(Mathf.Sin(hx), 0f, 0f, Mathf.Cos(hx));
			Quaternion qy = new Quaternion(0f, Mathf.Sin(hy), 0f, Mathf.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, Mathf.Sin(hz), Mathf.Cos(hz));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 _euler) {
			return Euler(_euler.x, _euler.y, _euler.z);
		}

		public static Quaternion operator *(Quaternion _a, Quaternion _b) {
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
				_a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float _r, float _g, float _b, float _a) {
			r = _r;
			g = _g;
			b = _b;
			a = _a;
		}

		public Color(float _r, float _g, float _b) {
			r = _r;
			g = _g;
			b = _b;
			a = 1f;
		}

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }

		public static Color Lerp(Color _a, Color _b, float _t) {
			_t = Mathf.Clamp01(_t);
			return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
		}
	}

	public static class Mathf {
		public const float PI = (float)System.Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Sin(float _f) { return (float)System.Math.Sin(_f); }
		public static float Cos(float _f) { return (float)System.Math.Cos(_f); }
		public static float Sqrt(float _f) { return (float)System.Math.Sqrt(_f); }
		public static float Abs(float _f) { return System.Math.Abs(_f); }
		public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }

		public static float Clamp01(float _value) {
			return _value < 0f ? 0f : (_value > 1f ? 1f : _value);
		}

		// t is clamped to 0..1.
		public static float Lerp(float _a, float _b, float _t) {
			return _a + (_b - _a) * Clamp01(_t);
		}

		// Like Lerp, but eased in and out (3t^2 - 2t^3).
		public static float SmoothStep(float _from, float _to, float _t) {
			_t = Clamp01(_t);
			_t = -2f * _t * _t * _t + 3f * _t * _t;
			return _to * _t + _from * (1f - _t);
		}
	}

	public static class Random {
		static int currentSeed = System.Environment.TickCount;
		static System.Random generator = new System.Random(currentSeed);

		// Setting the seed restarts the sequence, so the same seed gives the same draws.
		public static int seed {
			get { return currentSeed; }
			set {
				currentSeed = value;
				// A seed repeats this stub's own sequence of draws but not Unity's, because
				// System.Random is a different generator from the engine's.
				generator = new System.Random(value);
			}
		}

		// Max exclusive; returns _min when the range is empty.
		public static int Range(int _min, int _max) {
			return _max > _min ? generator.Next(_min, _max) : _min;
		}

		// Both ends inclusive.
		public static float Range(float _min, float _max) {
			float t = generator.Next(0, 16777217) / 16777216f;
			return _min + (_max - _min) * t;
		}
	}
}
