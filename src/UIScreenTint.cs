/*
 * Controls a full-screen tint sprite's alpha: Initialize sets it at once to 0.6 or 0, FadeIn and
 * FadeOut add a linear TweenAlpha between those values, and the tween field holds the fade tween
 * most recently added by this class.
 */
using UnityEngine;

public class UIScreenTint : MonoBehaviour
{
	public UISprite sprite;
	private TweenAlpha tweenAlpha;

	public UIScreenTint()
	{
	}

	private void Start()
	{
		sprite = GetComponent<UISprite>();
		gameObject.transform.localScale = new Vector3(100.0f, 100.0f, 1.0f);		
	}

	public void Initialize(bool _faded)
	{
		if(_faded)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.6f);
		}
		else
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.0f);
		}		
	}

	public void FadeIn(float _duration)
	{
		// Removes any tween left from an earlier fade so two tweens don't fight over the alpha.
		FadeInFinished();

		tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.delay = 0.0f;
		tweenAlpha.duration = _duration;
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 0.6f;
		tweenAlpha.method = UITweener.Method.Linear;

		EventDelegate.Add(tweenAlpha.onFinished, FadeInFinished);
	}
    void FadeInFinished()
    {        
        if (tweenAlpha != null)
        {            
            Destroy(tweenAlpha);
        }
        tweenAlpha = null;       
    }

	public void FadeOut(float _duration)
	{	
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.6f);
		FadeInFinished();

		tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.delay = 0.0f;
		tweenAlpha.duration = _duration;
		tweenAlpha.from = 0.6f;
		tweenAlpha.to = 0.0f;
		tweenAlpha.method = UITweener.Method.Linear;

		EventDelegate.Add(tweenAlpha.onFinished, FadeOutFinished);
	}

    /// <summary>
    /// A fade-out ends the tint for good: the whole GameObject is destroyed when the tween
    /// finishes.
    /// </summary>
    void FadeOutFinished()
    {		
        Destroy(this.gameObject);
    }
}
