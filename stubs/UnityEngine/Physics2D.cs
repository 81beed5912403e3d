// Stand-in for the engine's 2D physics: rigid bodies, circle and box colliders, trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics2D {
		// Collider pairs that overlapped in the last step, so Enter messages go out only when an overlap begins.
		static HashSet<long> touching = new HashSet<long>();
		// Layer pairs that never meet (the project's layer collision settings).
		static HashSet<int> ignoredLayers = new HashSet<int>();

		public static void IgnoreLayerCollision(int _layer1, int _layer2) {
			ignoredLayers.Add(Math.Min(_layer1, _layer2) * 32 + Math.Max(_layer1, _layer2));
		}

		// A collider's place in the world for this step: a circle (radius r) or a box (half sizes hx, hy).
		class Shape {
			public Collider2D col;
			public Rigidbody2D body;
			public bool circle;
			public float x, y, r, hx, hy;
		}

		// One fixed step: move the bodies, then find overlaps, separate solid ones and send the messages.
		internal static void Simulate(float _dt) {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				body.Integrate(_dt);
			}
			List<Shape> shapes = new List<Shape>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if (c.IsLive()) {
					shapes.Add(MakeShape(c));
				}
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < shapes.Count; i++) {
				for (int j = i + 1; j < shapes.Count; j++) {
					Shape a = shapes[i];
					Shape b = shapes[j];
					if ((a.body == null && b.body == null) || (a.body != null && a.body == b.body)) {
						continue;
					}
					int la = a.col.gameObject.layer;
					int lb = b.col.gameObject.layer;
					if (ignoredLayers.Contains(Math.Min(la, lb) * 32 + Math.Max(la, lb))) {
						continue;
					}
					if (Math.Abs(a.x - b.x) >= a.hx + b.hx || Math.Abs(a.y - b.y) >= a.hy + b.hy) {
						continue;
					}
					// A message may have switched a collider off or moved its object out of the scene.
					if (!a.col.IsLive() || !b.col.IsLive()) {
						continue;
					}
					float nx, ny, depth;
					if (!Overlap(a, b, out nx, out ny, out depth)) {
						continue;
					}
					long key = Key(a.col, b.col);
					now.Add(key);
					bool begins = !touching.Contains(key);
					if (a.col.isTrigger || b.col.isTrigger) {
						if (begins) {
							Send(a.col, "OnTriggerEnter2D", b.col);
							Send(b.col, "OnTriggerEnter2D", a.col);
						}
						continue;
					}
					if (!Movable(a.body) && !Movable(b.body)) {
						continue;
					}
					Separate(shapes, a.body, b.body, nx, ny, depth);
					if (begins) {
						Send(a.col, "OnCollisionEnter2D", new Collision2D(b.col, new Vector2(nx, ny)));
						Send(b.col, "OnCollisionEnter2D", new Collision2D(a.col, new Vector2(-nx, -ny)));
					}
				}
			}
			touching = now;
		}

		static Shape MakeShape(Collider2D _c) {
			Shape s = new Shape();
			s.col = _c;
			s.body = _c.Body();
			Vector3 p = _c.transform.position;
			Vector3 scale = _c.transform.lossyScale;
			s.x = p.x;
			s.y = p.y;
			CircleCollider2D circle = _c as CircleCollider2D;
			BoxCollider2D box = _c as BoxCollider2D;
			if (circle != null) {
				// Scaled by the largest axis of the object's world scale.
				s.circle = true;
				s.r = circle.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
				s.hx = s.r;
				s.hy = s.r;
			} else if (box != null) {
				// Axis-aligned: the object's turn is ignored.
				s.hx = Math.Abs(box.size.x * scale.x) * 0.5f;
				s.hy = Math.Abs(box.size.y * scale.y) * 0.5f;
			}
			return s;
		}

		static long Key(Collider2D _a, Collider2D _b) {
			long x = _a.GetInstanceID();
			long y = _b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		// To the collider's object and, when the collider sits on a child, to its body's object as well.
		static void Send(Collider2D _to, string _message, object _arg) {
			_to.gameObject.SendMessage(_message, _arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = _to.Body();
			if (body != null && body.gameObject != _to.gameObject) {
				body.gameObject.SendMessage(_message, _arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Movable(Rigidbody2D _body) {
			return _body != null && !_body.IsSleeping();
		}

		// The normal (nx, ny) points from b to a. Pushes the movable bodies apart (by mass) and
		// bounces their velocities off each other along the normal.
		static void Separate(List<Shape> _shapes, Rigidbody2D _a, Rigidbody2D _b, float _nx, float _ny, float _depth) {
			float ia = Movable(_a) ? 1f / Math.Max(_a.mass, 0.0001f) : 0f;
			float ib = Movable(_b) ? 1f / Math.Max(_b.mass, 0.0001f) : 0f;
			float sum = ia + ib;
			Push(_shapes, _a, _nx * _depth * ia / sum, _ny * _depth * ia / sum);
			Push(_shapes, _b, -_nx * _depth * ib / sum, -_ny * _depth * ib / sum);
			Vector2 va = _a != null ? _a.velocity : new Vector2(0f, 0f);
			Vector2 vb = _b != null ? _b.velocity : new Vector2(0f, 0f);
			float approach = (va.x - vb.x) * _nx + (va.y - vb.y) * _ny;
			if (approach >= 0f) {
				return;
			}
			// A fully elastic bounce: equal masses swap their normal speeds, a wall reflects it.
			float impulse = -2f * approach / sum;
			if (ia > 0f) {
				_a.velocity = new Vector2(va.x + _nx * impulse * ia, va.y + _ny * impulse * ia);
			}
			if (ib > 0f) {
				_b.velocity = new Vector2(vb.x - _nx * impulse * ib, vb.y - _ny * impulse * ib);
			}
		}

		// Moves a body and the shapes of its colliders.
		static void Push(List<Shape> _shapes, Rigidbody2D _body, float _x, float _y) {
			if (_body == null || (_x == 0f && _y == 0f)) {
				return;
			}
			_body.MoveBy(_x, _y);
			foreach (Shape s in _shapes) {
				if (s.body == _body) {
					s.x += _x;
					s.y += _y;
				}
			}
		}

		// True when the shapes overlap; the normal (_nx, _ny) is a unit vector from b towards a and
		// _depth how far they overlap along it.
		static bool Overlap(Shape _a, Shape _b, out float _nx, out float _ny, out float _depth) {
			if (!_a.circle && _b.circle) {
				bool hit = Overlap(_b, _a, out _nx, out _ny, out _depth);
				_nx = -_nx;
				_ny = -_ny;
				return hit;
			}
			float dx = _a.x - _b.x;
			float dy = _a.y - _b.y;
			if (_a.circle && _b.circle) {
				float dist = MathF.Sqrt(dx * dx + dy * dy);
				_nx = dist > 0f ? dx / dist : 0f;
				_ny = dist > 0f ? dy / dist : 1f;
				_depth = _a.r + _b.r - dist;
				return _depth > 0f;
			}
			if (_a.circle && (Math.Abs(dx) > _b.hx || Math.Abs(dy) > _b.hy)) {
				// A circle beside a box: from the box's nearest point to the centre.
				float px = dx - Math.Clamp(dx, -_b.hx, _b.hx);
				float py = dy - Math.Clamp(dy, -_b.hy, _b.hy);
				float dist = MathF.Sqrt(px * px + py * py);
				_nx = px / dist;
				_ny = py / dist;
				_depth = _a.r - dist;
				return _depth > 0f;
			}
			// Two boxes, or a circle whose centre is inside the box: out by the shallower axis.
			float outX = _a.hx + _b.hx - Math.Abs(dx);
			float outY = _a.hy + _b.hy - Math.Abs(dy);
			if (outX < outY) {
				_nx = dx < 0f ? -1f : 1f;
				_ny = 0f;
				_depth = outX;
			} else {
				_nx = 0f;
				_ny = dy < 0f ? -1f : 1f;
				_depth = outY;
			}
			return outX > 0f && outY > 0f;
		}
	}

	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	// No gravity: only forces, drag and the velocity move it. Sleep holds it still (others bounce off
	// it as off a wall) until WakeUp.
	public class Rigidbody2D : Component {
		public float mass = 1f;
		public float drag;
		public RigidbodyInterpolation2D interpolation;
		Vector2 vel = new Vector2(0f, 0f);
		Vector2 force = new Vector2(0f, 0f);
		float angularVel;
		bool sleeping;

		public Vector2 velocity {
			get { return vel; }
			set { vel = value; }
		}

		// Kept for the scripts that save and restore it; nothing turns the body.
		public float angularVelocity {
			get { return angularVel; }
			set { angularVel = value; }
		}

		// Applied, divided by mass, over the next step.
		public void AddForce(Vector2 _force) {
			force = new Vector2(force.x + _force.x, force.y + _force.y);
			sleeping = false;
		}

		// Stops the body where it is; the velocity is lost.
		public void Sleep() {
			sleeping = true;
			vel = new Vector2(0f, 0f);
			angularVel = 0f;
			force = new Vector2(0f, 0f);
		}

		public void WakeUp() {
			sleeping = false;
		}

		public bool IsSleeping() {
			return sleeping;
		}

		internal void Integrate(float _dt) {
			if (sleeping) {
				return;
			}
			float m = Math.Max(mass, 0.0001f);
			float damp = 1f / (1f + drag * _dt);
			vel = new Vector2((vel.x + force.x / m * _dt) * damp, (vel.y + force.y / m * _dt) * damp);
			force = new Vector2(0f, 0f);
			MoveBy(vel.x * _dt, vel.y * _dt);
		}

		internal void MoveBy(float _x, float _y) {
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + _x, p.y + _y, p.z);
		}
	}

	// Takes part in the physics while enabled on an active object; it belongs to the nearest
	// Rigidbody2D on its object or a parent, or is static without one.
	public class Collider2D : Behaviour {
		public bool isTrigger;

		internal Rigidbody2D Body() {
			for (Transform t = transform; t != null; t = t.parent) {
				Rigidbody2D body = t.GetComponent<Rigidbody2D>();
				if (body != null) {
					return body;
				}
			}
			return null;
		}

		internal bool IsLive() {
			return !destroyed && enabled && gameObject.activeInHierarchy;
		}
	}

	// Its radius grows with the largest axis of the object's world scale.
	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	// Axis-aligned and scaled with the object.
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);
	}

	// The 3D box of the UI's click areas: only switched off or removed by the scripts.
	public class BoxCollider : Component {
		public bool enabled = true;
	}

	// What a body that met another hears about it: the other one, and the contact normal
	// pointing away from it.
	public class Collision2D {
		internal readonly Collider2D other;
		public readonly ContactPoint2D[] contacts;

		internal Collision2D(Collider2D _other, Vector2 _normal) {
			other = _other;
			ContactPoint2D contact = new ContactPoint2D();
			contact.normal = _normal;
			contacts = new ContactPoint2D[] { contact };
		}

		public GameObject gameObject {
			get { return other.gameObject; }
		}
	}

	public struct ContactPoint2D {
		public Vector2 normal;
	}
}
