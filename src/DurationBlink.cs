/*
 * Blinks a set of sprites between two alpha levels at a rate driven by an outside progress value.
 * Initialize must run first to set the levels, the hold range, the threshold and GameLogic. SetT
 * then feeds progress: blinking starts once it passes the threshold and ends at 1, where Finished
 * restores full alpha and stops updates.
 */
using UnityEngine;

public class DurationBlink : MonoBehaviour {

	bool isInitialized = false;

	public SpriteRenderer[] spriteList;

	float lowAlpha;
	float highAlpha = 0.75f;

	float minHoldDuration = 0.2f;
	float maxHoldDuration = 0.5f;

	float tThreshold;
	float holdDuration;
	float holdTimer = 0;
	float t = 0;

	bool isShowing = true;

	public GameObject particleObject;
	GameLogic gameLogic;

	public void Initialize( float _lowAlpha, float _highAlpha, float _minHoldDuration, float _maxHoldDuration, float _tThreshold, GameLogic _gameLogic )
	{
		holdTimer = 0;
		t = 0;
		lowAlpha = _lowAlpha;
		highAlpha = _highAlpha;
		minHoldDuration = _minHoldDuration;
		maxHoldDuration = _maxHoldDuration;
		tThreshold = _tThreshold;
		gameLogic = _gameLogic;


		isInitialized = true;
	}

	public void SetT( float _t )
	{
		t = _t;

		if ( t >= 1 )
		{
			Finished();
		}
		else if ( t > tThreshold )
		{
			// The hold shortens as t grows: max 0.5, min 0.2 and t 0.6 give 0.5 + (0.2 - 0.5) *
			// 0.6 = 0.32s between toggles.
			holdDuration = Mathf.Lerp(maxHoldDuration, minHoldDuration, t);
		}
	}

	void Update () {

		if (!isInitialized) { return; }
	
		if ( t < tThreshold)
		{
			return;
		}

		holdTimer += Time.deltaTime;

		if( holdTimer >= holdDuration )
		{
			ToggleShowing();
			holdTimer = 0;

			foreach( SpriteRenderer sr in spriteList )
			{
				if(isShowing)
				{
					SetAlphaColor(highAlpha, sr);

					// The particle object blinks along with the sprites only while enemies are
					// slowed.
					if(gameLogic.GetEnemiesSlowed())
					{
						particleObject.SetActive(true);
					}
				}
				else
				{
					SetAlphaColor(lowAlpha, sr);
					if(gameLogic.GetEnemiesSlowed())
					{
						particleObject.SetActive(false);
					}
				}
			}
		}
	}

	void Finished()
	{
		isInitialized = false;
		foreach( SpriteRenderer sr in spriteList )
		{
			SetAlphaColor(1.0f, sr);
		}

		if(gameLogic.GetEnemiesSlowed())
		{
			particleObject.SetActive(true);
		}
		else
		{
			particleObject.SetActive(false);
		}
	}

	void ToggleShowing()
	{
		if(isShowing)
		{
			isShowing = false;
		}
		else
		{
			isShowing = true;
		}
	}

	void SetAlphaColor( float _alpha, SpriteRenderer _sr )
	{
		if(_sr == null) { return; }
		
		// Null sprites and sprites on inactive objects are skipped.
		if (!_sr.gameObject.activeSelf) { return; }
		
		_sr.color = TFTools.SetAlpha( _alpha, _sr.color);
	}
}
