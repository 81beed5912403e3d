// Stand-in for the UI kit's TweenPosition: tweens transform.localPosition from -> to.
using UnityEngine;

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float _factor, bool _isFinished) {
		transform.localPosition = from * (1f - _factor) + to * _factor;
	}
}
