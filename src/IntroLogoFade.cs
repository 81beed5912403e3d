using UnityEngine;

/// <summary>
/// The intro logo's fade in two halves. GlobalScripts enables fadeIn (the logo sprite), whose alpha
/// then rises to 1; at the end GlobalScripts.IntroLogoFadeInFinished enables fadeOut (a black cover
/// over the logo), whose alpha rises the same way, and its end calls IntroLogoFadeOutFinished.
/// </summary>
public class IntroLogoFade : MonoBehaviour {

	public UISprite fadeIn;
	public UISprite fadeOut;

	private float duration = 1f;
	private float fadeInTimer;
	private float fadeOutTimer;
	private bool fadeInDone;
	private bool fadeOutDone;

	void Awake() {
		// Both halves start invisible; enabling a sprite starts its half.
		fadeIn.color = TFTools.SetAlpha(0f, fadeIn.color);
		fadeOut.color = TFTools.SetAlpha(0f, fadeOut.color);
	}

	void Update() {
		if (fadeIn.enabled == true && fadeInDone == false) {
			fadeInDone = Fade(fadeIn, ref fadeInTimer);
			if (fadeInDone == true) {
				GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>().IntroLogoFadeInFinished();
			}
		}
		if (fadeOut.enabled == true && fadeOutDone == false) {
			fadeOutDone = Fade(fadeOut, ref fadeOutTimer);
			if (fadeOutDone == true) {
				GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>().IntroLogoFadeOutFinished();
			}
		}
	}

	// Raises the sprite's alpha one frame's worth; true once it is fully opaque.
	bool Fade(UISprite _sprite, ref float _timer) {
		_timer += Time.deltaTime;
		_sprite.color = TFTools.SetAlpha(Mathf.Clamp01(_timer / duration), _sprite.color);
		return _timer >= duration;
	}
}
