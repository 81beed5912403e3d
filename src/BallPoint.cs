/*
 * A pickup ball. While it is alive it counts toward the game's pickups, and once PickedUp runs it
 * scores, plays its effects and shrinks away. Awake must run before Initialize, because Initialize
 * uses the cached sprite renderer and GameLogic to set the base color, record the sprite's default
 * scale and add one to the tracker's pickup count; PickedUp takes that one back. Update runs three
 * timer-driven effects: the destroy shrink, which stops the other two, the bounce cooldown, and
 * the color flash started by ApplyColorFx. The pause methods store the rigidbody's motion and
 * restore it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallPoint : MonoBehaviour {
    private GameLogic gameLogic;
    private SpriteRenderer spriteRenderer;
    private Rigidbody2D rigidBody;
    public ParticleSystem particleSystem;
    public P3_BallCollision p3ExtraCollision;
    public ParticleSystem ppParticleSystem;
    public CircleSFX circleSFX;

    public CircleCollider2D[] colliderList;
    public GameObject spriteObject;

    /// <summary>
    /// Two-stage bounce state: the out stage grows the sprite by tweenBumpIncrease, then
    /// RemoveTween starts the back stage toward defaultSpriteScale.
    /// </summary>
    private bool isTweening;
    private bool isTweeingOut = true;
    private TweenScale tweenScale;
    private float tweenBumpIncrease = 0.1f;
    /// <summary>
    /// Starts true, so a new ball reports a cooldown until cooldownDuration has passed or
    /// RemoveInitialTween clears it.
    /// </summary>
    private bool isTweenOnCooldown = true;
    private float cooldownTimer;
    private float cooldownDuration = 0.2f;

    private Vector3 defaultSpriteScale;

    private Color baseColor;
    private Color rngColor;
    private bool applyColorFx;
    private float colorFxTimer;
    private bool colorFxIn = true;
    private float colorFxDuration = 0.15f;

    private bool isDestroying;
    private float destroyTimer;
    private float destroyDuration = 1f;

    /// <summary>
    /// Counts FixedUpdate steps so the z re-sort runs only every zDepthCountCap steps.
    /// </summary>
    private int zDepthCount = 0;
    private int zDepthCountCap = 10;

    private Vector3 pauseVelocity;
    private float pauseAngularVelocity;

    /// <summary>
    /// Restarts the flash from the in-phase with a zeroed timer, even if a flash is already
    /// running.
    /// </summary>
    public void ApplyColorFx() {
        circleSFX.PlayFx(true, true, true);

        applyColorFx = true;
        colorFxIn = true;
        colorFxTimer = 0;
    }

    /// <summary>
    /// Two phases, each colorFxDuration long, with the timer advanced by Update. Each frame lerps
    /// from the current color with a factor that rises from 0 to 1, so the color eases toward its
    /// target and reaches it once the factor hits 1. For example, at 0.075 s into a 0.15 s phase,
    /// each frame closes half of the remaining gap. The back phase ends on baseColor and then
    /// resyncs the particle color.
    /// </summary>
    private void ColorFx() {
        if(colorFxIn) {
            spriteRenderer.color = Color.Lerp(spriteRenderer.color, TFTools.ConvertToColor(000, 220, 40), colorFxTimer/colorFxDuration);
            if (colorFxTimer >= colorFxDuration) {
                colorFxTimer = 0;
                colorFxIn = false;
            }
        }
        else {
            spriteRenderer.color = Color.Lerp(spriteRenderer.color, baseColor, colorFxTimer/colorFxDuration);
            if (colorFxTimer >= colorFxDuration) {
                colorFxTimer = 0;
                applyColorFx = false;
                UpdateParticleColor();
            }
        }
    }

    /// <summary>
    /// While destroying, the early return stops the cooldown and flash timers. The shrink also
    /// lerps from the current scale: with destroyDuration 1 s it reaches zero at t &gt;= 1, and the
    /// object is destroyed on that frame.
    /// </summary>
    void Update () {
        if (isDestroying) {
            destroyTimer += Time.deltaTime;
            float t = destroyTimer / destroyDuration;
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, Vector3.zero, t);

            if (t >= 1)
                Destroy(gameObject);

            return;
        }

        if (isTweenOnCooldown) {
            cooldownTimer += Time.deltaTime;
            if (cooldownTimer > cooldownDuration) {
                cooldownTimer = 0;
                isTweenOnCooldown = false;
            }
        }

        if (applyColorFx) {
            colorFxTimer += Time.deltaTime;
            ColorFx();
        }
    }

    /// <summary>
    /// While the extra-score power-up is active, the particles keep the color set by
    /// ActivateParticleSystem or SetPPExtraScore.
    /// </summary>
    public void UpdateParticleColor() {
        if (!gameLogic.GetPPExtraScore()) {
            particleSystem.startColor = spriteRenderer.color;
        }
    }

    public void ActivateParticleSystem() {
        particleSystem.gameObject.SetActive(true);
        if (gameLogic.GetPPExtraScore()) {
            particleSystem.startColor = TFTools.ConvertToColor(255, 255, 0);
            particleSystem.emissionRate = 3;
        }
        if (gameLogic.GetPPSpawnPowerUp()) {
            ppParticleSystem.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces any TweenScale already on the sprite child. During an out stage each new call grows
    /// the sprite again from its current scale, so rapid hits stack; during a back stage it tweens
    /// to the default scale. If a component remains but no bounce is in progress, the stage is
    /// forced to out and the target becomes the current scale plus the bump. Example: scale 1 goes
    /// to 1.1 over 0.15 s, and RemoveTween then tweens it back.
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
        // The finish callback chains the back stage, so one call produces two tweens.
        EventDelegate.Add(tweenScale.onFinished, RemoveTween);
    }

    /// <summary>
    /// After the out stage it flips to the back stage and starts a second tween; after the back
    /// stage it returns to idle, ready for the next bump.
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
    /// Removes the TweenScale on the root object, not on the sprite child, and lifts the cooldown
    /// right away.
    /// </summary>
    public void RemoveInitialTween() {
        isTweenOnCooldown = false;
        Destroy(gameObject.GetComponent<TweenScale>());
    }

    /// <summary>
    /// Every tenth physics step the z position follows y: y = 5 gives z = 0.05, and y = -3 gives z
    /// = -0.03.
    /// </summary>
    void FixedUpdate() {
        zDepthCount++;
        if (zDepthCount >= zDepthCountCap) {
            zDepthCount = 0;
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.y * 0.01f);
        } 
    }

    /// <summary>
    /// An initial spawn is white and starts no particles; a later spawn takes a random color,
    /// passing 0.8 and 1.0 to GetRandomColor, and activates its particles.
    /// </summary>
    public void Initialize(bool _initialSpawn) {

        if (_initialSpawn) {
            spriteRenderer.color = new Color(1, 1, 1);
        }
        else {
            spriteRenderer.color = gameLogic.GetRandomColor(0.8f, 1.0f);
        }

        // ColorFx returns to baseColor, and SetBaseColor can replace it later.
        baseColor = spriteRenderer.color;
        defaultSpriteScale = spriteObject.transform.localScale;

        gameLogic.GetGameTracker().TrackerAddCurrentPickups(1);

        if(!_initialSpawn) {
            UpdateParticleColor();
            ActivateParticleSystem();
        }
    }

    /// <summary>
    /// GameLogic is looked up on the object named "GameScripts", and spriteObject must be assigned
    /// before Awake runs.
    /// </summary>
    void Awake() {
        spriteRenderer = spriteObject.GetComponent<SpriteRenderer>();
        rigidBody = GetComponent<Rigidbody2D>();
        gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
    }

	void Start () {
	    // For character ID 6, the body is made lighter and given a set drag.
	    if (gameLogic.GetPlayer().GetCharacterID() == 6) {
	        rigidBody.mass = 0.1f;
	        rigidBody.drag = 0.2f;
	    }

		circleSFX.PlayFx(true, false, false);
	}

    /// <summary>
    /// The isDestroying guard makes repeat calls do nothing, so the score, the tracker decrement
    /// and the list removal each happen once. Setting it first also starts the shrink in Update.
    /// The effects are staggered by name-based Invoke at 0.01, 0.05 and 0.1 s, and the colliders
    /// are removed so no further contacts occur.
    /// </summary>
    public void PickedUp (bool _spawnPowerUp, bool _spawnEnemy, bool _spawnPoint, bool _playFx) {
        if (isDestroying)
            return;
        
        isDestroying = true;


        gameLogic.CheckTriggerBGM();
        gameLogic.PointPickedUp(transform.position, spriteRenderer.color, this, _spawnPowerUp, _spawnEnemy, _spawnPoint);
        gameLogic.AddScore(transform.position, _playFx);
        gameLogic.GetGameTracker().TrackerAddCurrentPickups(-1);
        gameLogic.PlaySound(SoundManager.SoundEffect.pMellon, transform.position);

        particleSystem.Stop();       

        // KeyValuePair is a struct, so Remove matches the entry holding this same GameObject and
        // component.
        gameLogic.GetPointList().Remove(new KeyValuePair<GameObject, BallPoint>(gameObject, this));               

        // Invoke looks methods up by string, so renaming these methods stops them from being
        // called without any error.
        Invoke("InvokeCircleFx", 0.01f);
        Invoke("InvokeDestroyFx", 0.05f);
        if(_playFx)
            Invoke("InvokeApplyColorFx", 0.1f);

        foreach (CircleCollider2D c in colliderList) {
            Destroy(c);
        }
    }

    private void InvokeCircleFx() {
        circleSFX.DecoupleAndDestroy(0.5f);
        circleSFX.PlayFx(true, false, false);
    }

    private void InvokeDestroyFx() {
        // Both prefabs load from a Resources folder at run time, so the paths must match the asset
        // locations.
        GameObject FxClone = Instantiate(Resources.Load("Effects/SlimeSplatFx"), transform.position, Quaternion.identity) as GameObject;
        GameObject destroySpriteClone = Instantiate(Resources.Load("Effects/BallPoint_DeathParticles"), transform.position, Quaternion.identity) as GameObject;
    }

    private void InvokeApplyColorFx() {
        gameLogic.BallPoint_ApplyColorFx();
    }

    public bool IsTweenOnCooldown() {
        return isTweenOnCooldown;
    }

    public void SetBaseColor(Color _color) {
        baseColor = _color;
    }

    public Color GetColor() {
        return spriteRenderer.color;
    }

    /// <summary>
    /// Turning this off restores the sprite color only if GameLogic's extra-score flag is already
    /// false, because UpdateParticleColor checks that flag.
    /// </summary>
    public void SetPPExtraScore(bool _value) {
        if(_value) {
            particleSystem.startColor = TFTools.ConvertToColor(255, 255, 0);
            particleSystem.Emit(5);
            particleSystem.Play();
            particleSystem.emissionRate = 3;
        }
        else {
            UpdateParticleColor();
            particleSystem.emissionRate = 2;
        }
    }

    /// <summary>
    /// When enabling, the object is activated before Clear and emission are set; when disabling,
    /// emission stops before the object is deactivated.
    /// </summary>
    public void SetPPSpawnBoost(bool _value) {
        if(_value) {
            ppParticleSystem.gameObject.SetActive(_value);
            ppParticleSystem.Clear();
            ppParticleSystem.enableEmission = true;
        }
        else {
            ppParticleSystem.enableEmission = false;
            ppParticleSystem.gameObject.SetActive(_value);
        }
    }

    public Rigidbody2D GetRigidBody() {
        return rigidBody;
    }

    public bool GetIsDestroying() {
        return isDestroying;
    }

    public void ActivateExtraCollision() {
        p3ExtraCollision.gameObject.SetActive(true);
    }

    //
    //Game state pausing
    //
    public void GameState_Pause() {
        // Velocity is captured before Sleep. Resume wakes the body first and then writes the
        // velocity back; calling Resume without a prior Pause restores zero.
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
