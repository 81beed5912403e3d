// Stand-in for the UI kit's TweenAlpha: tweens the alpha of the widget on the same object from -> to.
using UnityEngine;

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float _factor, bool _isFinished) {
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) {
			widget.alpha = from * (1f - _factor) + to * _factor;
		}
	}
}
