/*
 * Tracks the player's pickup combo and the background tint that follows it. AddCombo raises the
 * level up to maxCombo and restarts the timer. Update resets the combo once the timer passes
 * duration + bonusDuration, and Reset records the longest-combo stats in the game tracker. Each
 * level adds pitch, player bonus speed, trail time and combo music volume. Each new combo picks a
 * palette color, and every level darkens its green and blue channels, blended in frame by frame.
 * GameLogic's background renderer must exist when the constructor runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Combo {
    private GameLogic gameLogic;

    private int combo;

    private float bonusDuration;
    private float duration = 2.75f;

    private float timer;
    /// <summary>
    /// Sums the time between pickups within one combo, while totalComboTracker counts every pickup
    /// in it, including those made at max level.
    /// </summary>
    private float totalComboDuration;
    private int totalComboTracker;

    private int bonusScorePerCombo = 1;
    private int maxCombo = 6;

    /// <summary>
    /// The pitch is 1 plus 0.05 per level, so 6 levels give 1.3.
    /// </summary>
    private float pitch = 1;

    private float bonusSpeedPerCombo = 15.0f;

    //Background color
    private UnityEngine.Color defaultBgColor;
    private float bgColorSwitchDuration = 4;
    private float t;
    private bool bgWaitNewColor = true;
    private float bgColorDecreasePerCombo = 0.01f; // Difference between rng color and white
    /// <summary>
    /// Index 0 is the default white used with no combo active; random picks only ever choose 1–15.
    /// </summary>
    private UnityEngine.Color[] bgColorList = new Color[16];
    int lastBGColorID = 0;

    public Combo (GameLogic _gameLogic) {
        gameLogic = _gameLogic;
        defaultBgColor = gameLogic.GetBgSpriteRenderer().color;

        bgColorList[0] = new UnityEngine.Color(1, 1, 1);
        bgColorList[1] = TFTools.ConvertToColor(255, 000, 000);
        bgColorList[2] = TFTools.ConvertToColor(255, 0, 155);
        bgColorList[3] = TFTools.ConvertToColor(255, 0, 255);
        bgColorList[4] = TFTools.ConvertToColor(205, 60, 255);
        bgColorList[5] = TFTools.ConvertToColor(150, 60, 255);
        bgColorList[6] = TFTools.ConvertToColor(120, 80, 255);
        bgColorList[7] = TFTools.ConvertToColor(55, 125, 255);
        bgColorList[8] = TFTools.ConvertToColor(000, 180, 255);
        bgColorList[9] = TFTools.ConvertToColor(000, 200, 200);
        bgColorList[10] = TFTools.ConvertToColor(000, 200, 120);
        bgColorList[11] = TFTools.ConvertToColor(000, 220, 000);
        bgColorList[12] = TFTools.ConvertToColor(180, 220, 000);
        bgColorList[13] = TFTools.ConvertToColor(255, 220, 000);
        bgColorList[14] = TFTools.ConvertToColor(255, 165, 000);
        bgColorList[15] = TFTools.ConvertToColor(255, 100, 000);

        
        // The 15 per level set above is replaced by the global setting here.
        bonusSpeedPerCombo = gameLogic.GetGlobalScripts().comboBonusSpeed;
    }

    public void Update(bool _paused) {
        // The combo timer runs only while unpaused and a combo is active, but the background blend
        // keeps running during a pause.
        if (_paused == false) {
            if (combo > 0) {
                timer += Time.deltaTime;
                if (timer > duration + bonusDuration)
                    Reset();
            }
        }
        

        UpdateBackground();
    }

    private void UpdateBackground() {
        if(bgWaitNewColor == false) {
            t += Time.deltaTime;
            float lerpFactor = t / bgColorSwitchDuration;            
            // lerpFactor climbs over 4 s, but the transition stops once t reaches 1, so the lerp never
            // gets past a quarter. Its pull from the current colour makes the blend ease in.
            UnityEngine.Color bgColor = new UnityEngine.Color(defaultBgColor.r, defaultBgColor.g - (bgColorDecreasePerCombo * combo), defaultBgColor.b - (bgColorDecreasePerCombo * combo), defaultBgColor.a);

            //background
            gameLogic.GetBgSpriteRenderer().color = UnityEngine.Color.Lerp(gameLogic.GetBgSpriteRenderer().color, bgColor, lerpFactor);

            //outer background
            UnityEngine.Color outerBg = new UnityEngine.Color(defaultBgColor.r, defaultBgColor.g - (bgColorDecreasePerCombo * combo), defaultBgColor.b - (bgColorDecreasePerCombo * combo), TFTools.ConvertFrom255(80));
            gameLogic.GetBgSpriteRendererOuter().color = UnityEngine.Color.Lerp(gameLogic.GetBgSpriteRendererOuter().color, outerBg, lerpFactor);

            if (t >= 1) {
                bgWaitNewColor = true;
                t = 0;
            }
        }
    }

    /// <summary>
    /// Random.Range with ints excludes 16, so picks fall in 1–15. The loop rerolls until the pick
    /// differs from the previous one, so the same color never comes up twice in a row.
    /// </summary>
    public void SetRandomBGColor() {
        t = 0;
        bgWaitNewColor = false;

        int rng = lastBGColorID;
        while(rng == lastBGColorID) {
            rng = UnityEngine.Random.Range(1, 16);
        }
        lastBGColorID = rng;

        defaultBgColor = bgColorList[rng];
        gameLogic.ComboSetRandomBGColorInvoker(defaultBgColor);
    }

    /// <summary>
    /// Pushes the white directly to the player trail, the clouds and each power-up's particles.
    /// </summary>
    public void SetDefaultBGColor() {
        lastBGColorID = 0;
        defaultBgColor = bgColorList[0];
        t = 0;
        bgWaitNewColor = false;

        gameLogic.GetPlayer().SetTrailColor(defaultBgColor);
        gameLogic.GetCloudGen().SetColor(defaultBgColor);

        foreach (KeyValuePair<GameObject, BallPowerUp> pp in gameLogic.GetPowerUpList()) {
            pp.Value.SetParticleColor(defaultBgColor);
        }
    }

    /// <summary>
    /// Measured against duration alone, so while a bonus duration is set the value can drop below
    /// zero before Reset.
    /// </summary>
    public float GetTimeRemaining() {
        return duration - timer;
    }

    public int BonusScore() {
        return combo * bonusScorePerCombo;
    }

    public float GetPitch() {
        return pitch;
    }

    public float GetTotalCombo() {
        return totalComboDuration;
    }

    /// <summary>
    /// Extends the combo window without raising the level; the time elapsed so far still counts
    /// toward the total.
    /// </summary>
    public void RefreshCombo() {
        totalComboDuration += timer;
        timer = 0;
        gameLogic.GetPlayer().playerComboFx.RefreshCombo(true, new Color());
    }

    /// <summary>
    /// The first pickup starts a new background color. Below max, each pickup raises the level; at
    /// max, the timer is only refreshed. The music volume is combo / maxCombo × 0.4 over 2 s, so at
    /// 3 of 6 it fades to 0.2.
    /// </summary>
    public void AddCombo(Color _mellonColor) {
        totalComboDuration += timer;
        timer = 0;
        totalComboTracker += 1;
        if(combo == 0) {
            SetRandomBGColor();
        }
        if (combo < maxCombo) {
            combo += 1;
            pitch += 0.05f;
            bgWaitNewColor = false;
            t = 0;
            gameLogic.GetPlayer().playerComboFx.AddCombo(GetTrueDuration(), _mellonColor);
            gameLogic.GetPlayer().UpdateTrailTime(combo);
        }
        else {
            gameLogic.GetPlayer().playerComboFx.RefreshCombo(false, _mellonColor);
        }
        UpdatePlayerBonusSpeed();

        gameLogic.GetMusicManager().CreateFadeEffect(MusicManager.MusicLayer.combo, ((float)combo / (float)maxCombo) * 0.4f, 2.0f);
    }

    public int GetCombo() {
        return combo;
    }

    public int GetMaxCombo() {
        return maxCombo;
    }

    public void Reset() {
        // The whole window is added, so the total counts until expiry after the last pickup, however
        // the combo ended.
        totalComboDuration += duration + bonusDuration;
        // The stats are compared before the counters are zeroed below.
        if (totalComboDuration > gameLogic.GetGameTracker().TrackerGetLongestComboTime())
            gameLogic.GetGameTracker().TrackerSetLongestComboTime(totalComboDuration);
        if (totalComboTracker > gameLogic.GetGameTracker().TrackerGetLongestCombo())
            gameLogic.GetGameTracker().TrackerSetLongestCombo(totalComboTracker);

        combo = 0;
        timer = 0;
        pitch = 1;
        totalComboDuration = 0;
        totalComboTracker = 0;

        //background
        SetDefaultBGColor();
        t = 0;
        bgWaitNewColor = false;
        gameLogic.GetPlayer().playerComboFx.ClearCombo();
        gameLogic.GetPlayer().UpdateTrailTime(combo);
        UpdatePlayerBonusSpeed();

        gameLogic.GetMusicManager().CreateFadeEffect(MusicManager.MusicLayer.combo, 0.0f, 2.0f);
    }

    /// <summary>
    /// Lowering the cap does not reduce a combo that is already higher; GetIsAtMaxCombo uses &gt;=
    /// for that case.
    /// </summary>
    public void SetMaxCombo(int _maxCombo) {
        maxCombo = _maxCombo;
    }

    public void SetBonusDuration(float _bonusDuration) {
        bonusDuration = _bonusDuration;
    }

    public void UpdatePlayerBonusSpeed() {
        // With a per-level bonus of 15, combo 4 gives the player a bonus speed of 60.
        gameLogic.GetPlayer().SetBonusSpeed(combo * bonusSpeedPerCombo);
    }

    public float GetTrueDuration() {
        return duration + bonusDuration;
    }

    public bool GetIsAtMaxCombo() {
        if (combo >= maxCombo) {
            return true;
        }
        return false;
    }

    public Color GetBackgroundColor() {
        return defaultBgColor;
    }
}
