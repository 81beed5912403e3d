// Stand-in for the UI kit's TweenScale: tweens transform.localScale from -> to.
using UnityEngine;

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float _factor, bool _isFinished) {
		transform.localScale = from * (1f - _factor) + to * _factor;
	}
}
