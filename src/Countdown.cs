/*
 * Shows a text label that pops in and then vanishes. Initialize sets the text and scales it up
 * from zero over 0.4 s. It holds for 0.2 s, fades out over 0.07 s and then destroys the whole
 * object. Start hides the label, places it 200 units up and removes its AudioSource when the
 * SoundManager reports muted.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {

	private TweenScale tweenScale;
	private TweenAlpha tweenAlpha;
	
	private void Start () {
		gameObject.transform.localScale = Vector3.zero;
		gameObject.transform.localPosition = new Vector3(0,200,0);

		if(GameObject.Find("SoundManager").GetComponent<SoundManager>().GetIsMuted())
				Destroy(GetComponent<AudioSource>());
	}

	public void Initialize(string _text){
		gameObject.GetComponent<UILabel>().text = _text;
		FadeIn();
	}

	private void FadeIn(){
		tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.delay = 0.0f;
		tweenScale.duration = 0.4f;
		tweenScale.from = Vector3.zero;
		tweenScale.to = Vector3.one;
		tweenScale.method = UITweener.Method.EaseInOut;
		EventDelegate.Add(tweenScale.onFinished, new EventDelegate.Callback(FadeInFinished));
	}
	private void FadeInFinished(){
		Destroy(tweenScale);
		tweenScale = null;
		// Invoke finds the method by its string name, so renaming FadeOut breaks this delayed call
		// without a compile error.
		Invoke("FadeOut", 0.2f);
	}

	private void FadeOut(){
		tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.delay = 0.0f;
		tweenAlpha.duration = 0.07f;
		tweenAlpha.from = 1.0f;
		tweenAlpha.to = 0.0f;
		tweenAlpha.method = UITweener.Method.EaseInOut;
		EventDelegate.Add(tweenAlpha.onFinished, new EventDelegate.Callback(FadeOutFinished));
	}
	private void FadeOutFinished(){
		Destroy(gameObject);
	}
}
