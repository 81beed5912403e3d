/*
 * Pops a score background label. UpdateText shows it, scales it out to (1.3, 1.4, 1) over 0.1s,
 * back to baseScale over 0.15s, then hides it. Each step destroys the previous TweenScale before
 * adding the next, and the tweens ignore Time.timeScale.
 */
using UnityEngine;

public class UIScoreLabelBG : MonoBehaviour {

	public UILabel scoreLabelBG;
	private TweenScale tweenScale;
	
	private Vector3 baseScale;
	private Vector3 targetScale = new Vector3(1.3f, 1.4f, 1f);

	// Use this for initialization
	void Start () {
		
		// Captured before hiding, so a SetBaseScale call made before Start is overwritten here.
		baseScale = gameObject.transform.localScale;

		gameObject.SetActive(false);
	}
	
	public void SetBaseScale(Vector3 _baseScale)
	{
		baseScale = _baseScale;
	}
	
	public void UpdateText(string _text)
	{
		gameObject.SetActive(true);
		scoreLabelBG.text = _text;
		// Calling again mid-animation discards the running tween and restarts from baseScale.
		TweenOut();		
	}
	
	void TweenOut()
	{
		if(tweenScale != null)
		{
			Destroy(tweenScale);
		}
		
		//Set tween settings
		tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.duration = 0.1f;
		tweenScale.ignoreTimeScale = true;
		tweenScale.style = UITweener.Style.Once;
		tweenScale.method = UITweener.Method.EaseIn;
		
		tweenScale.from = baseScale;
		tweenScale.to = targetScale;
		
		//Delegate for callback
		EventDelegate.Add(tweenScale.onFinished, TweenIn);
	}
	
	void TweenIn()
	{
		//Destroy old tween
		if(tweenScale != null)
		{
			Destroy(tweenScale);
		}
		
		tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.duration = 0.15f;
		tweenScale.ignoreTimeScale = true;
		tweenScale.style = UITweener.Style.Once;
		tweenScale.method = UITweener.Method.EaseOut;
		
		tweenScale.from = gameObject.transform.localScale;
		tweenScale.to = baseScale;
		
		EventDelegate.Add(tweenScale.onFinished, RemoveTween);
	}
	
	void RemoveTween()
	{
		gameObject.SetActive(false); //Deaktiviert sich nach der Animation

		if(tweenScale != null)
		{
			Destroy(tweenScale);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}



}
