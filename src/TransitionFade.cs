/*
 * Fades a full-screen sprite in, switches scene and fades it out again. Alpha rises from 0 to 1
 * over two seconds and then ActivateNextScene is called. The overlay stays opaque until
 * BeginFadeOut is called, then falls back to 0 over two seconds and destroys itself. Awake keeps
 * it alive across the scene load.
 */
using UnityEngine;

public class TransitionFade : MonoBehaviour
{

	private GlobalScripts globalScripts;
	private UISprite sprite;
	private float t;
	private float duration = 2.0f;

	private bool fadeOut;
	private bool isDone;
	private bool waitSceneSwitched;

	// Use this for initialization
	private void Start ()
	{
				globalScripts = GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts> ();

				sprite = GetComponent<UISprite> (); 
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0.0f);
		}

		private void SwitchScene ()
		{
				globalScripts.ActivateNextScene ();
		}

		// Update is called once per frame
		private void Update ()
		{
				if (fadeOut) {
						if (!waitSceneSwitched)
								FadeOut ();
				} else {
						FadeIn ();
				}
		}

		private void FadeIn ()
		{
				t += Time.deltaTime;
				
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, t / duration);
				
				// Swap the scene and start fading out
				if (t >= duration) {
						waitSceneSwitched = true;

						fadeOut = true;
						// Clamping t makes the fade-out start at alpha exactly 1 even when the
						// last frame pushed t past two seconds.
						t = duration;
						SwitchScene ();
				}
		}

		private void FadeOut ()
		{
				t -= Time.deltaTime;

				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, t / duration);
				
				// Destroy when fademout is done
				if (t <= 0) {
						Destroy (gameObject);
				}
		}

		public void BeginFadeOut(){
				waitSceneSwitched = false;
		}

		private void Awake ()
		{
				DontDestroyOnLoad (gameObject);
		}
}
