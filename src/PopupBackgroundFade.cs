/*
 * Fades a popup background between alpha 0 and 0.55 using a TweenAlpha added on each call. After a
 * fade in, the tween is removed; after a fade out, the whole object is destroyed.
 */
using UnityEngine;

public class PopupBackgroundFade : MonoBehaviour {

	public void FadeIn(float _duration) {
		TweenAlpha tween = gameObject.AddComponent<TweenAlpha>();
		tween.delay = 0.0f;
		tween.duration = _duration;
		// Ignoring the time scale lets the fade advance even when Time.timeScale is 0.
		tween.ignoreTimeScale = true;
		tween.method = UITweener.Method.EaseInOut;
		tween.style = UITweener.Style.Once;
		tween.from = 0.0f;
		tween.to = 0.55f;
		EventDelegate.Add(tween.onFinished, FadeInFinished);
		
	}
	
	private void FadeInFinished() {
		Destroy(gameObject.GetComponent<TweenAlpha>());
	}
	
	public void FadeOut(float _duration) {
		TweenAlpha tween = gameObject.AddComponent<TweenAlpha>();
		tween.delay = 0.0f;
		tween.duration = _duration;
		tween.ignoreTimeScale = true;
		tween.method = UITweener.Method.EaseInOut;
		tween.style = UITweener.Style.Once;
		tween.from = 0.55f;
		tween.to = 0.0f;
		EventDelegate.Add(tween.onFinished, FadeOutFinished);
	}
	
	private void FadeOutFinished() {
		Destroy(gameObject);
	}

}
