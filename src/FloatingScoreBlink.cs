/*
 * Blinks a set of score labels between two alpha levels, at a rate driven by an outside progress
 * value t. Initialize stores the levels and timings and enables Update, and callers then feed t
 * through SetT. Once t reaches the threshold, Update toggles the labels after each hold period,
 * and that period shrinks as t rises. When t reaches 1 the blinking ends with every label fully
 * opaque.
 */
using UnityEngine;

public class FloatingScoreBlink : MonoBehaviour 
{

	public UILabel[] uiLabels;
	public GameObject particleObject;

	private bool isInitialized = false;

	private bool isShowing = true;
	private float lowAlpha;
	private float highAlpha = 0.75f;
	private float tThreshold;
	
	private float minHoldDuration = 0.2f;
	private float maxHoldDuration = 0.5f;
	private float holdDuration;
	private float holdTimer;

	private float t;

	private GameLogic gameLogic;

	public void Initialize(float _lowAlpha, float _highAlpha, float _minHoldDuration, float _maxHoldDuration, float _tThreshold, GameLogic _gameLogic)
	{
		holdTimer = 0.0f;
		t = 0.0f;

		lowAlpha = _lowAlpha;
		highAlpha = _highAlpha;
		minHoldDuration = _minHoldDuration;
		maxHoldDuration = _maxHoldDuration;
		tThreshold = _tThreshold;
		gameLogic = _gameLogic;

		isInitialized = true;
	}

	public void SetT(float _t)
	{
		t = _t;

		if (t >= 1.0f)
		{
			Finished();
		}
		else if (t > tThreshold)
		{
			// Hold time falls from max to min as t grows. For example, max 0.5, min 0.2 and t 0.8
			// give 0.5 + (0.2 − 0.5) × 0.8 = 0.26 s.
			holdDuration = Mathf.Lerp(maxHoldDuration, minHoldDuration, t);
		}
	}

	void Update()
	{
		if (!isInitialized)
			return;

		if (t < tThreshold)
			return;

		holdTimer += Time.deltaTime;

		if (holdTimer >= holdDuration)
		{
			ToggleShowing();
			holdTimer = 0.0f;

			foreach ( UILabel uiLabel in uiLabels ) 
			{
				if ( isShowing )
				{
					SetAlphaColor(highAlpha, uiLabel);

	                // The particle object follows the blink only while enemies are slowed.
	                // Otherwise it is left as it is until Finished.
	                if ( gameLogic.GetEnemiesSlowed() )
	                {
	                   	particleObject.SetActive(true);
	                }
				}
				else
				{
					SetAlphaColor(lowAlpha, uiLabel);

	                if ( gameLogic.GetEnemiesSlowed() )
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

		foreach ( UILabel uiLabel in uiLabels ) 
		{
			SetAlphaColor(1.0f, uiLabel);
		}

		if ( gameLogic.GetEnemiesSlowed() )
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
		if ( isShowing )
		{
			isShowing = false;
		}
		else
		{
			isShowing = true;
		}
	}

	void SetAlphaColor(float _alpha, UILabel _uiLabel)
	{
		if ( _uiLabel == null )
		{
			return;
		}

		if ( !_uiLabel.gameObject.activeSelf )
		{
			return;
		}
              
        _uiLabel.color = TFTools.SetAlpha(_alpha, _uiLabel.color);
	}
}
