/*
 * Shows the how-to-play screen and, when it is dismissed, fades it away and hands control to the
 * in-game screen. Initialize must run first: it stores the GameLogic that TweenFinished later uses
 * and anchors baseLabel to the UI root. Button_RemoveScreen removes the two help panels at once
 * and fades the tap-to-start label and the background. When the background fade finishes it calls
 * TweenFinished, which switches screens, starts the game logic and destroys this object.
 */
using UnityEngine;

public class UIHowToPlay : MonoBehaviour {

    private GameLogic gameLogic;

    public UILabel baseLabel ;
    public UIButton button;
	public GameObject htpHTP;
	public GameObject htpPowerUp  ;
    public UILabel htpTapToStart;

    public UISprite bgFade;

    public void Initialize(GameLogic _gameLogic)
    {
        gameLogic = _gameLogic;
        // Each side is anchored to the UI root with an absolute pixel offset (-350, 350, -10, 70).
        // The relative part of each anchor stays as the prefab set it.
        baseLabel.leftAnchor.target = gameLogic.GetGlobalScripts().GetUIRoot().transform;
        baseLabel.leftAnchor.absolute = -350;

        baseLabel.rightAnchor.target = gameLogic.GetGlobalScripts().GetUIRoot().transform;
        baseLabel.rightAnchor.absolute = 350;

        baseLabel.bottomAnchor.target = gameLogic.GetGlobalScripts().GetUIRoot().transform;
        baseLabel.bottomAnchor.absolute = -10;

        baseLabel.topAnchor.target = gameLogic.GetGlobalScripts().GetUIRoot().transform;
        baseLabel.topAnchor.absolute = 70;
    }

    public void Button_RemoveScreen()
    {
        // Disabled first so a second tap cannot start the fades again.
        button.enabled = false;

		Destroy(htpHTP);
		Destroy(htpPowerUp);

        // Reuses the label's existing TweenAlpha and starts from its current alpha, so the fade
        // has no jump.
        TweenAlpha tweenAlpha = htpTapToStart.gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.duration = 0.35f;
        tweenAlpha.ignoreTimeScale = true;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.method = UITweener.Method.EaseInOut;
        tweenAlpha.from = htpTapToStart.color.a;
        tweenAlpha.to = 0;

        // The background fade (0.85 s) outlasts the label fade (0.35 s), so its finish marks the
        // end of the transition.
        TweenAlpha tweenAlpha2 = bgFade.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha2.duration = 0.85f;
        tweenAlpha2.ignoreTimeScale = true;
        tweenAlpha2.style = UITweener.Style.Once;
        tweenAlpha2.method = UITweener.Method.EaseInOut;
        tweenAlpha2.from = bgFade.color.a;
        tweenAlpha2.to = 0;
        
        EventDelegate.Add(tweenAlpha2.onFinished, TweenFinished);
    }

    private void TweenFinished()
    {
        gameLogic.GetGlobalScripts().GetScreenManager().SetScreenState(UIScreenManager.UIScreenEnum.INGAME, true, true);
        gameLogic.GetGlobalScripts().GetScreenManager().SetButtonState(UIScreenManager.UIScreenEnum.INGAME, true, true);
        gameLogic.GetGlobalScripts().GetScreenManager().ingameScreen.OverrideTweenButtonEnable(true);
        gameLogic.GetGlobalScripts().GetScreenManager().ingameScreen.SetButtonEnabledState(false);
        // Game logic starts only after the in-game screen and its buttons are switched on.
        gameLogic.InitializeGameLogic();
        
        Destroy(gameObject);
    }

}
