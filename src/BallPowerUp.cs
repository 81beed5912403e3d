/*
 * A power-up that sways and hovers in place, bounces when bumped, and, on trigger contact with the
 * player, activates its PowerUpBase through GameLogic and removes itself. InitializePowerUp must
 * set powerUpBase before any pickup, because both the pickup and the sound choice read it. Awake
 * gives the object a random larger scale and caches references. Start adds to the tracker's
 * power-up count, which PickedUp decrements, and randomizes the sway phases. PickedUp applies the
 * game effects at once, and InvokeFx, 0.05 s later, spawns the effects, removes the list entry and
 * destroys the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Placed in the arena and can be picked up by player if they make contact.

public class BallPowerUp : MonoBehaviour {
    private GameObject playerObject;
    private GameLogic gameLogic;
    private Rigidbody2D rigidBody;
    public GameObject spriteObject;
    public ParticleSystem particleSystem;

    private bool isTweening;
    private bool isTweeingOut = true;
    private TweenScale tweenScale;
    private float tweenBumpIncrease = 0.1f;
    private bool isTweenOnCooldown = true;
    private float cooldownTimer;
    /// <summary>
    /// The bump cooldown here is 1 s, longer than the point ball's 0.2 s.
    /// </summary>
    private float cooldownDuration = 1.0f;

    private PowerUpLogic.PowerUpBase powerUpBase;

    private Vector3 defaultSpriteScale;

    /// <summary>
    /// Starting at the cap makes the first FixedUpdate set z right away.
    /// </summary>
    private int zDepthCount = 20;
    private int zDepthCountCap = 20;

    private float rotation;
    private float hoverX;
    private float hoverY;

    private Vector3 pauseVelocity;
    private float pauseAngularVelocity;

    public bool IsTweenOnCooldown() {
        return isTweenOnCooldown;
    }
	
	/// <summary>
	/// The sway angle is sin(rotation) * 8 degrees, and rotation advances 0.26 rad/s, so one full
	/// swing takes about 2π / 0.26 ≈ 24 s.
	/// </summary>
	void Update () {
        if (isTweenOnCooldown) {
            cooldownTimer += Time.deltaTime;
            if (cooldownTimer > cooldownDuration) {
                cooldownTimer = 0;
                isTweenOnCooldown = false;
            }
        }

        rotation += 0.26f * Time.deltaTime;
        spriteObject.transform.rotation = Quaternion.Euler(spriteObject.transform.eulerAngles.x, spriteObject.transform.eulerAngles.y, (Mathf.Sin(rotation)*8));

        //hover effect
        hoverX += 0.2f * Time.deltaTime;
        // The x and y offsets each stay within ±0.1, with periods of about 31 s and 12.6 s, so the
        // sprite traces a slow, looping drift.
        hoverY += 0.5f * Time.deltaTime;

        float x = Mathf.Sin(hoverX) * 0.1f;
        float y = Mathf.Sin(hoverY) * 0.1f;

        // The child's local position is overwritten every frame, so any other local movement of
        // spriteObject is lost.
        spriteObject.transform.localPosition = new Vector3(x, y, 0);
    }

    /// <summary>
    /// Same two-stage logic as the point ball: during an out stage repeat calls grow the sprite
    /// from its current scale, during a back stage they return it to defaultSpriteScale, and a
    /// leftover component with no bounce running forces an out stage.
    /// </summary>
    public void CreateBounceTween() {
        isTweenOnCooldown = true;

        TweenScale t = spriteObject.GetComponent<TweenScale>();
        Vector3 from, to;

        if (isTweeingOut) {
            from = spriteObject.transform.localScale;
            to = new Vector3(spriteObject.transform.localScale.x + tweenBumpIncrease, spriteObject.transform.localScale.y + tweenBumpIncrease, 1);
        }
        else {
            from = spriteObject.transform.localScale;
            to = defaultSpriteScale;
        }

        if (t != null) {
            if (!isTweening) {
                if (!isTweeingOut) { isTweeingOut = true; }
                to = new Vector3(spriteObject.transform.localScale.x + tweenBumpIncrease, spriteObject.transform.localScale.y + tweenBumpIncrease, 1);
            }

            Destroy(t);
        }

        tweenScale = spriteObject.AddComponent<TweenScale>();
        tweenScale.duration = 0.15f;
        tweenScale.ignoreTimeScale = true;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.BounceIn;
        tweenScale.from = from;
        tweenScale.to = to;

        isTweening = true;
        EventDelegate.Add(tweenScale.onFinished, RemoveTween);
    }

    /// <summary>
    /// Chains the back stage after the out stage, then returns to idle so the next bump starts a
    /// fresh out stage.
    /// </summary>
    private void RemoveTween() {
        Destroy(tweenScale);

        if (isTweeingOut) {
            isTweeingOut = false;
            CreateBounceTween();
        }
        else {
            isTweeingOut = true;
            isTweening = false;
        }
    }

    /// <summary>
    /// Removes the root object's intro TweenScale, the one Awake aims at the randomized scale, and
    /// ends the cooldown early.
    /// </summary>
    public void RemoveInitialTween() {
        isTweenOnCooldown = false;
        Destroy(gameObject.GetComponent<TweenScale>());
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Only the object found by the name "Player" triggers a pickup; other colliders are
        // ignored.
        if (other.gameObject == playerObject) {
            PickedUp();
        }
    }

    /// <summary>
    /// The power-up activates at this object's local position, not its world position. The combo
    /// timer is refreshed without raising the combo level.
    /// </summary>
    public void PickedUp () {
        gameLogic.CheckTriggerBGM();
        gameLogic.CreatePPTitle(powerUpBase);
        gameLogic.GetP8UnlockChecker().PickedPowerUp(powerUpBase);
        gameLogic.GetPowerUpLogic().ActivatePowerUp(powerUpBase, gameObject.transform.localPosition);
        PlayPickUpSound();

        gameLogic.GetGameTracker().TrackerAddPowerUps(-1);
        gameLogic.CreatePowerUpFlashFx();
        gameLogic.GetCombo().RefreshCombo();

        // Destruction is deferred so the effects and the list removal run from InvokeFx 0.05 s
        // later.
        Invoke("InvokeFx", 0.05f);

        //characterID == 1 - Spawn extra points on PP pickup
        if (gameLogic.GetPlayer().GetCharacterID() == 1) {
            gameLogic.SpawnPoint(true, false, true);
            gameLogic.SpawnPoint(true, false, true);
        }

        if(powerUpBase.powerUpType == PowerUpLogic.PowerUpType.REMOVEENEMIES) {
            GameObject removeSpriteClone = Instantiate(Resources.Load("Effects/ppRemoveEnemies"), transform.position, Quaternion.identity) as GameObject;
            // Enemies are cleared within a radius of 6.5 around this object's world position.
            gameLogic.ClearEnemiesAroundPoint(transform.position, 6.5f);
        }

        // Removing the colliders stops further trigger contacts, so the pickup cannot repeat
        // during the 0.05 s before destruction.
        foreach (CircleCollider2D c in gameObject.GetComponents<CircleCollider2D>()) {
            Destroy(c);
        }
    }

    private void InvokeFx() {
        gameLogic.NewComboBackground();

        GameObject FxClone = Instantiate(Resources.Load("Effects/PowerUpFx"), transform.position, Quaternion.identity) as GameObject;
        GameObject destroySpriteClone = Instantiate(Resources.Load("Effects/BallPowerUp_DeathParticles"), transform.position, Quaternion.identity) as GameObject;

        // Struct equality matches the entry holding this same GameObject and component.
        gameLogic.GetPowerUpList().Remove(new KeyValuePair<GameObject, BallPowerUp>(this.gameObject, this));

        Destroy(gameObject);                
    }

    private void PlayPickUpSound() {
        // Each type has its own sound; a type without a case here plays nothing.
        switch (powerUpBase.powerUpType) {
            case PowerUpLogic.PowerUpType.ADDLIFE:                      gameLogic.PlaySound(SoundManager.SoundEffect.ppPurple, transform.position);     break;
            case PowerUpLogic.PowerUpType.ENEMIESPICK:                  gameLogic.PlaySound(SoundManager.SoundEffect.ppFlare, transform.position);      break;
            case PowerUpLogic.PowerUpType.EXTRASCORE:                   gameLogic.PlaySound(SoundManager.SoundEffect.ppTentacle, transform.position);   break;
            case PowerUpLogic.PowerUpType.NEWDIRECTION:                 gameLogic.PlaySound(SoundManager.SoundEffect.ppStrawberry, transform.position); break;
            case PowerUpLogic.PowerUpType.PICKENEMIES:                  gameLogic.PlaySound(SoundManager.SoundEffect.ppAggressive, transform.position); break;
            case PowerUpLogic.PowerUpType.REMOVEENEMIES:                gameLogic.PlaySound(SoundManager.SoundEffect.ppDrill, transform.position);      break;
            case PowerUpLogic.PowerUpType.SIZEDECREASE:                 gameLogic.PlaySound(SoundManager.SoundEffect.ppBlue, transform.position);       break;
            case PowerUpLogic.PowerUpType.SLOWERENEMIES:                gameLogic.PlaySound(SoundManager.SoundEffect.ppSquidward, transform.position);  break;
            case PowerUpLogic.PowerUpType.SPAWNPOINTS:                  gameLogic.PlaySound(SoundManager.SoundEffect.ppNipple, transform.position);     break;
            case PowerUpLogic.PowerUpType.SPAWNRATE:                    gameLogic.PlaySound(SoundManager.SoundEffect.ppPimple, transform.position);     break;
            case PowerUpLogic.PowerUpType.SPEEDBOOST:                   gameLogic.PlaySound(SoundManager.SoundEffect.ppCherry, transform.position);     break;
        }
    }

    void FixedUpdate() {
        UpdateZDepth();        
    }

    private void UpdateZDepth() {
        zDepthCount++;
        if(zDepthCount >= zDepthCountCap) {
            zDepthCount = 0;
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.y * 0.01f);
        }
    }

    void Awake() {
        // The scale multiplier is a float from 1.2 to 1.5 applied to all three axes. For example,
        // 1.2 + 0.15 gives 1.35× the prefab scale.
        gameObject.transform.localScale *= 1.2f + UnityEngine.Random.Range(0, 0.3f);
        // The sprite child's own local scale is the back-stage target, and it is unaffected by
        // scaling the root.
        defaultSpriteScale = spriteObject.transform.localScale;
        // The intro tween on the root must end at the randomized scale, so its target is set only
        // after the multiply.
        gameObject.GetComponent<TweenScale>().to = gameObject.transform.localScale;
        rigidBody = GetComponent<Rigidbody2D>();
        playerObject = GameObject.Find("Player");
        gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
    }

    void Start() {
        gameLogic.GetGameTracker().TrackerAddPowerUps(1);

        //To prevent level-spawning with the same values each time
        gameLogic.GenerateRandomSeed();
        // The rotation phase falls anywhere in a full cycle, and each hover phase falls within
        // half a cycle.
        rotation = UnityEngine.Random.Range(0, (Mathf.PI*2));
        hoverX = UnityEngine.Random.Range(0, Mathf.PI);
        hoverY = UnityEngine.Random.Range(0, Mathf.PI);
        gameLogic.GenerateRandomSeed();
        SetParticleColor(gameLogic.GetCombo().GetBackgroundColor());
    }

    /// <summary>
    /// Softens the given color: saturation is kept at 45%, brightness at 90%, and alpha is set to
    /// 0.8. A color with s = 1 and b = 1 becomes s = 0.45 and b = 0.9.
    /// </summary>
    public void SetParticleColor(Color _color) {
        HSBColor hsb = HSBColor.FromColor(_color);
        hsb.s = hsb.s * 0.45f;
            hsb.b = hsb.b * 0.9f;
        hsb.a = 0.8f;         
        particleSystem.startColor = HSBColor.ToColor(hsb);
    }

    public void InitializePowerUp(PowerUpLogic.PowerUpBase _powerUpBase) {
        powerUpBase = _powerUpBase;
    }

    //
    //Game state pausing
    //
    public void GameState_Pause() {
        // Velocity is captured before Sleep and written back only after WakeUp.
        pauseVelocity = rigidBody.velocity;
        pauseAngularVelocity = rigidBody.angularVelocity;
        rigidBody.Sleep();
    }

    public void GameState_Resume() {
        rigidBody.WakeUp();
        rigidBody.velocity = pauseVelocity;
        rigidBody.angularVelocity = pauseAngularVelocity;
    }
}
