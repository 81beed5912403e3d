// Stand-in for the UI kit's TweenColor: tweens the colour of the widget on the same object from -> to.
using UnityEngine;

public class TweenColor : UITweener {
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float _factor, bool _isFinished) {
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) {
			widget.color = new Color(from.r + (to.r - from.r) * _factor, from.g + (to.g - from.g) * _factor, from.b + (to.b - from.b) * _factor, from.a + (to.a - from.a) * _factor);
		}
	}
}
