/*
 * Routes show, hide, button and size requests to one of three assigned UIScreen components, picked
 * by a UIScreenEnum value; each public wrapper looks up the screen and forwards its arguments
 * unchanged.
 */
using UnityEngine;

public class UIScreenManager : MonoBehaviour
{
	public UIScreen mainMenuScreen;
	public UIScreen gameMenuScreen;
	public UIScreen ingameScreen;

	public enum UIScreenEnum
	{
		MAINMENU,
		GAMEMENU,
		INGAME
	};

	public UIScreenManager()
	{
		
	}

	public void SetEnabledMainMenuIconButtons(bool _enabled)
	{
		// Looks both buttons up by name on every call, so they must exist and be active in the
		// scene, since GameObject.Find skips inactive objects.
		GameObject.Find("Button_Sound").GetComponent<UIButton>().enabled = _enabled;
		GameObject.Find("Button_EasterEgg").GetComponent<UIButton>().enabled = _enabled;
	}

	public void ResetScreenSize(UIScreenEnum _screen)
	{
		UIScreen screen = GetUIScreenFromEnum(_screen);
		screen.ResetScreenSize();
	}

	public void SetScreenState(UIScreenEnum _screen, bool _showScreen, bool _tween)
	{
		UIScreen screen = GetUIScreenFromEnum(_screen);
		screen.SetScreenState(_showScreen, _tween);
	}

	public void SetButtonState(UIScreenEnum _screen, bool _showButtons, bool _tween)
	{
		UIScreen screen = GetUIScreenFromEnum(_screen);
		screen.SetButtonState(_showButtons, _tween);
	}

	public void EnableButtons(UIScreenEnum _screen, bool _enabled)
	{
		UIScreen screen = GetUIScreenFromEnum(_screen);
		screen.EnableButtons(_enabled);
	}

	public UIScreen GetUIScreenFromEnum(UIScreenEnum _screenEnum)
	{
		UIScreen screen = null;

		switch(_screenEnum)
		{
		case UIScreenEnum.MAINMENU:
			screen = mainMenuScreen;
			break;

		case UIScreenEnum.GAMEMENU:
			screen = gameMenuScreen;
			break;

		case UIScreenEnum.INGAME:
			screen = ingameScreen;
			break;
		}

		// Stays null for any value outside the three cases.
		return screen;
	}
}
