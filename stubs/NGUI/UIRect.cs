// Stand-in for the UI kit's UIRect: the base of widgets, keeping its four anchors (target, relative, absolute).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {

	[Serializable]
	public class AnchorPoint {
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() {
		}

		public AnchorPoint(float _relative) {
			relative = _relative;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	// Anchors all four sides to _target.
	public void SetAnchor(Transform _target) {
		leftAnchor.target = _target;
		rightAnchor.target = _target;
		bottomAnchor.target = _target;
		topAnchor.target = _target;
		ResetAnchors();
	}

	// Nothing is laid out by anchors here; the values are only kept.
	public void ResetAnchors() {
	}
}
