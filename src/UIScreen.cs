/*
 * Shows and hides one screen and its buttonList, either at once or with 0.35s scale tweens to or
 * from zero that ignore Time.timeScale. Objects stay active while tweening out, and the finish
 * callbacks deactivate them and destroy the tween. While forceButtonState is true, set by
 * OverrideTweenButtonEnable, these methods leave each button's isEnabled untouched.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour {

	public UIButton[] buttonList;

	/// <summary>
	/// Captured in Start. It is zero until then, so calling ResetScreenSize earlier collapses the
	/// screen.
	/// </summary>
	private Vector3 defaultScreenSize;

	private bool screenIsFadingIn, buttonIsFadingIn;

	private bool forceButtonState;

	public void ResetScreenSize()
	{
		gameObject.transform.localScale = defaultScreenSize;
	}

	void Start()
	{
		defaultScreenSize = gameObject.transform.localScale;
	}

	public void OverrideScreenState(bool _value)
	{
		gameObject.SetActive(_value);
	}

	public void OverrideTweenButtonEnable(bool _value)
	{
		forceButtonState = _value;
	}

	public void SetButtonEnabledState(bool _enabled)
	{
		foreach (UIButton _button in buttonList)
		{
			_button.isEnabled = _enabled;
		}
	}

	public void SetScreenState(bool _showScreen, bool _tween)
	{
		if(forceButtonState == false)
		{
			foreach (UIButton _button in buttonList)
			{
				_button.isEnabled = _showScreen;
			}
		}

		if(_tween == false)
		{
			gameObject.SetActive(_showScreen);
		}
		else
		{
			if(_showScreen == true)
			{
				gameObject.SetActive(true);
			}

			TweenScale _ts = CreateTween(this.gameObject, _showScreen);
			// RemoveScreenTween reads this to decide whether to deactivate the screen.
			screenIsFadingIn = _showScreen;
			EventDelegate.Add(_ts.onFinished, RemoveScreenTween);
		}
	}

	/// <summary>
	/// Toggles active state, unlike SetButtonEnabledState, which toggles isEnabled and ignores
	/// forceButtonState.
	/// </summary>
	public void EnableButtons(bool _enabled)
	{
		foreach (UIButton _button in buttonList)
		{
			_button.gameObject.SetActive(_enabled);
		}
	}

	public void SetButtonState(bool _showButtons, bool _tween)
	{
		if(_tween == false)
		{
			foreach (UIButton _button in buttonList)
			{
				if(_button.gameObject.activeSelf == false)
				{
					_button.gameObject.SetActive(true);
				}

				if(forceButtonState == false)
				{
					_button.isEnabled = _showButtons;
				}
				_button.gameObject.SetActive(_showButtons);
			}
		}
		else //Tween
		{
			TweenScale _ts = null;

			foreach (UIButton _button in buttonList)
			{
				_ts = _button.GetComponent<TweenScale>();

				//Destroy tween if existing
				if(_ts != null)
				{
					Destroy(_ts);
				}

				if(_showButtons == true)
				{					
					_button.gameObject.SetActive(true);
					if(forceButtonState == false)
					{
						// Buttons stay disabled while scaling. RemoveButtonTween re-enables them
						// when fading in.
						_button.isEnabled = false;
					}
					_ts = CreateTween(_button.gameObject, true);
					buttonIsFadingIn = true;
				}
				else
				{
					if(forceButtonState == false)
					{
						_button.isEnabled = false;
					}
					_ts = CreateTween(_button.gameObject, false);
					buttonIsFadingIn = false;
				}
			}

			// Only the last button's tween gets the callback, which then handles every button.
			// buttonList needs at least one entry, since _ts is used after the loop.
			EventDelegate.Add(_ts.onFinished, RemoveButtonTween);
		}

	}

	TweenScale CreateTween(GameObject _gameObject, bool _fadeIn)
	{
		TweenScale _tt = _gameObject.AddComponent<TweenScale>();
		_tt.duration = 0.35f;
		_tt.ignoreTimeScale = true;
		_tt.style = UITweener.Style.Once;
		_tt.method = UITweener.Method.EaseInOut;

		//Setting tween directions
		if(_fadeIn == true)
		{
			_tt.from = new Vector3(0f, 0f, 0f);
			_tt.to = new Vector3(1f, 1f, 1f);
		}
		else
		{
			_tt.from = new Vector3(1f, 1f, 1f);
			_tt.to = new Vector3(0f, 0f, 0f);
		}

		return _tt;
	}

	void RemoveButtonTween()
	{
		foreach (UIButton _button in buttonList)
		{
			Destroy(_button.GetComponent<TweenScale>());

			if(buttonIsFadingIn == true)
			{
				if(forceButtonState == false)
				{
					_button.isEnabled = true;
				}
			}
			else
			{
				// Hidden buttons are deactivated only after the shrink finishes.
				_button.gameObject.SetActive(false);
			}
		}
	}
	
	void RemoveScreenTween()
	{		
		Destroy(GetComponent<TweenScale>());

		if(screenIsFadingIn == false)
		{
			gameObject.SetActive(false);
		}
	}
}
