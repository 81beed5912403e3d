// Stand-in for the engine's Transform: parent, children and local/world position, scale, rotation (about z).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPos = new Vector3(0f, 0f, 0f);
		Vector3 localScl = new Vector3(1f, 1f, 1f);
		Vector3 localEuler = new Vector3(0f, 0f, 0f);

		// Setting the parent keeps the world position, rotation and scale, as in the engine.
		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		void SetParent(Transform _parent) {
			if ((object)_parent == parentTransform) {
				return;
			}
			Vector3 pos = position;
			float angle = WorldAngle();
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = _parent;
			if (_parent != null) {
				_parent.children.Add(this);
			}
			localEuler.z = angle - (_parent != null ? _parent.WorldAngle() : 0f);
			Vector3 ps = _parent != null ? _parent.lossyScale : new Vector3(1f, 1f, 1f);
			localScl = new Vector3(Div(scale.x, ps.x, localScl.x), Div(scale.y, ps.y, localScl.y), Div(scale.z, ps.z, localScl.z));
			position = pos;
			bool isActive = gameObject.activeInHierarchy;
			if (isActive && !wasActive) {
				Engine.Activated(gameObject);
			} else if (wasActive && !isActive) {
				Engine.Deactivated(gameObject);
			}
		}

		// Links the parent as it is, for Instantiate's clone.
		internal void SetParentRaw(Transform _parent) {
			parentTransform = _parent;
			_parent.children.Add(this);
		}

		static float Div(float _a, float _b, float _fallback) {
			return _b != 0f ? _a / _b : _fallback;
		}

		internal Transform Root() {
			return parentTransform == null ? this : parentTransform.Root();
		}

		// Enumerates a copy, so children may be moved or destroyed meanwhile.
		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 lossyScale {
			get {
				if (parentTransform == null) {
					return localScl;
				}
				Vector3 ps = parentTransform.lossyScale;
				return new Vector3(ps.x * localScl.x, ps.y * localScl.y, ps.z * localScl.z);
			}
		}

		public Quaternion localRotation {
			get { return Quaternion.Euler(localEuler.x, localEuler.y, localEuler.z); }
			// Only the z turn of the given rotation is kept, and any x or y turn is dropped,
			// unlike Unity, which stores the full rotation. The rotation setter below does the
			// same.
			set { localEuler = new Vector3(0f, 0f, AngleZ(value)); }
		}

		public Quaternion rotation {
			get { return Quaternion.Euler(0f, 0f, WorldAngle()); }
			set { localEuler = new Vector3(0f, 0f, AngleZ(value) - (parentTransform != null ? parentTransform.WorldAngle() : 0f)); }
		}

		public Vector3 eulerAngles {
			get { return new Vector3(0f, 0f, WorldAngle()); }
		}

		// Only the turn about z counts in this 2D game.
		public void Rotate(Vector3 _axis, float _angle) {
			// Only the sign of the axis's z counts, so (0, 0, -3) turns by minus _angle and an
			// axis in the x-y plane does not turn at all, unlike Unity, which turns about any
			// axis.
			localEuler = new Vector3(localEuler.x, localEuler.y, localEuler.z + _angle * Math.Sign(_axis.z));
		}

		public void RotateAround(Vector3 _point, Vector3 _axis, float _angle) {
			float a = _angle * Math.Sign(_axis.z);
			Vector3 p = position;
			Vector3 d = Turn(new Vector3(p.x - _point.x, p.y - _point.y, p.z - _point.z), a);
			position = new Vector3(_point.x + d.x, _point.y + d.y, _point.z + d.z);
			localEuler = new Vector3(localEuler.x, localEuler.y, localEuler.z + a);
		}

		Vector3 TransformPoint(Vector3 _point) {
			Vector3 s = lossyScale;
			Vector3 d = Turn(new Vector3(_point.x * s.x, _point.y * s.y, _point.z * s.z), WorldAngle());
			Vector3 p = position;
			return new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
		}

		Vector3 InverseTransformPoint(Vector3 _point) {
			Vector3 p = position;
			Vector3 s = lossyScale;
			Vector3 d = Turn(new Vector3(_point.x - p.x, _point.y - p.y, _point.z - p.z), -WorldAngle());
			return new Vector3(Div(d.x, s.x, 0f), Div(d.y, s.y, 0f), Div(d.z, s.z, 0f));
		}

		internal float WorldAngle() {
			return localEuler.z + (parentTransform != null ? parentTransform.WorldAngle() : 0f);
		}

		internal void SetLocal(Vector3 _position, Vector3 _euler, Vector3 _scale) {
			localPos = _position;
			localEuler = _euler;
			localScl = _scale;
		}

		internal void CopyLocalTo(Transform _other) {
			_other.SetLocal(localPos, localEuler, localScl);
		}

		// The turn about z, in degrees, of a rotation.
		static float AngleZ(Quaternion _q) {
			return (float)(2.0 * Math.Atan2(_q.z, _q.w) * 180.0 / Math.PI);
		}

		static Vector3 Turn(Vector3 _v, float _degrees) {
			if (_degrees == 0f) {
				return _v;
			}
			double r = _degrees * Math.PI / 180.0;
			float c = (float)Math.Cos(r);
			float s = (float)Math.Sin(r);
			return new Vector3(_v.x * c - _v.y * s, _v.x * s + _v.y * c, _v.z);
		}
	}
}
