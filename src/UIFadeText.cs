/*
 * Shows a text label under "Panel" at _position plus _offset, enables its position and alpha
 * tweens to move it by _tweenDistance while fading, and FinishedTween destroys it.
 */
using UnityEngine;

public class UIFadeText : MonoBehaviour {
	public UILabel label;
	public TweenAlpha tAlpha;
	public TweenPosition tPosition;

	public void Initialize(Vector3 _position, Vector3 _offset, Vector3 _tweenDistance, string _text){
		gameObject.name = "UIFadeText";
		gameObject.transform.parent = GameObject.Find("Panel").transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = _position + _offset;

		label.text = _text;

		tPosition.from = gameObject.transform.localPosition;
		tPosition.to = gameObject.transform.localPosition + _tweenDistance;
		tPosition.enabled = true;
		tAlpha.enabled = true;
	}

	public void FinishedTween(){
		Destroy(gameObject);
	}
}
