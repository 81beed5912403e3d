/*
 * Plays a one-shot ring effect. PlayFx picks a duration and a colour pair, then Update fades the
 * sprite from the start colour to the target colour over the first half of the duration and back
 * over the second half, while a TweenScale runs over the whole duration. Reset ends a play by
 * hiding the sprite and rewinding the tween. PlayFx also calls it first, so a new call restarts
 * any effect in progress. DecoupleAndDestroy detaches the effect from its parent, shrinks the
 * scale of later plays and destroys the object after a delay.
 */
using UnityEngine;

public class CircleSFX : MonoBehaviour {

	bool isInitialized = false;
	public SpriteRenderer spriteRenderer;
	Color startColor;
	Color targetColor;
	float duration;
	float timer;
	bool fadeIn = true;
	bool isDecoupled = false;
	public TweenScale tweenScale;

	public void PlayFx( bool _isPoint, bool _fadeIn, bool _isOtherPointPickedFx)
	{
		Reset();
		
		if(!spriteRenderer.enabled)
		{
			spriteRenderer.enabled = true;
		}
		
		if(_isOtherPointPickedFx)
		{
			// The other-point effect is shorter (0.3s) and fainter; an own point plays green,
			// anything else red, both over 0.5s.
			duration = 0.3f;
			startColor = new Color(0.1f, 0.55f, 0.31f, 0.1f);
			targetColor = new Color(0.4f, 1f, 0.25f, 0.5f);
		}
		else
		{
			if(_isPoint)
			{
				duration = 0.5f;
				startColor = new Color(0.15f, 0.55f, 0.1f, 0.2f);
				targetColor = new Color(0.4f, 1f, 0.25f, 1f);
			}
			else
			{
				duration = 0.5f;
				startColor = new Color(0.55f, 0.15f, 0.15f, 0.2f);
				targetColor = new Color(1f, 0.05f, 0.05f, 1f);
			}
		}

		spriteRenderer.color = startColor;

		PlayTweenScale( _fadeIn );
		isInitialized = true;
	}

	void Update () {
	
		if (!isInitialized) { return; }

		timer += Time.deltaTime;

		if( fadeIn )
		{
			UpdateFadeIn();
		}
		else
		{
			UpdateFadeOut();
		}
	}

	void UpdateFadeIn()
	{
		// Color.Lerp clamps its factor, so the frame that overshoots the half-duration lands
		// exactly on targetColor; a duration of 0.5 gives 0.25s per half, and timer 0.125 is
		// halfway.
		spriteRenderer.color = Color.Lerp(startColor, targetColor, timer / (duration/2));
		
		if(timer >= duration / 2)
		{
			fadeIn = false;
			timer = 0;
		}
	}

	void UpdateFadeOut()
	{

		spriteRenderer.color = Color.Lerp (targetColor, startColor, timer / (duration/2));
		
		if(timer >= duration / 2)
		{
			Reset();
		}
	}

	void PlayTweenScale( bool _fadeIn ) 
	{
		tweenScale.duration = duration;
		tweenScale.ignoreTimeScale = true;
		tweenScale.style = UITweener.Style.Once;
		tweenScale.method = UITweener.Method.EaseInOut;

		// _fadeIn only picks the scale direction, shrinking from full size or growing to it; the
		// colour always fades in and then out.
		if(_fadeIn)
		{
			if(isDecoupled)
			{
				tweenScale.from = new Vector3(4.5f, 4.5f, 1);
				tweenScale.to = new Vector3(0, 0, 1);
			}
			else
			{
				tweenScale.from = new Vector3(6f, 6f, 1);
				tweenScale.to = new Vector3(0, 0, 1);
			}
		}
		else
		{
			if(isDecoupled)
			{
				tweenScale.from = new Vector3(0, 0, 1);
				tweenScale.to = new Vector3(4.5f, 4.5f, 1);
			}
			else
			{
				tweenScale.from = new Vector3(0, 0, 1);
				tweenScale.to = new Vector3(6f, 6f, 1);
			}
		}

		tweenScale.PlayForward();
	}

	void Reset()
	{
		isInitialized = false;
		timer = 0;
		fadeIn = true;
		spriteRenderer.enabled = false;
		tweenScale.ResetToBeginning();
	}

	public void DecoupleAndDestroy( float _destroyTime )
	{
		isDecoupled = true;
		this.gameObject.transform.parent = null;
		Invoke("InvokeDestroy", _destroyTime);
	}

	void InvokeDestroy()
	{
		Destroy(this.gameObject);
	}

	void Start () {
		
		spriteRenderer.enabled = false;

	}
}
