/*
 * An enemy ball drifts along a stored direction that it reflects off other balls, pickups,
 * power-ups and walls, while its body sways and its eyes follow the player. It registers with
 * GameLogic in Start and is harmless until an activation timer runs out. When it touches the
 * player it either costs a life or is collected, depending on GameLogic's flags. Destruction has
 * two stages: BeginDestroy hides the visuals and sets isFlaggedDestroy, which makes most callbacks
 * return early, and DestroyObject later awards score and removes the GameObject. GameLogic
 * switches power-up visuals on and off through SetPPOverLay, SetPPEnemiesCanPick and SetPPSlowFx.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallEnemy : MonoBehaviour
{
    /// <summary>
    /// Found by name in Awake and compared by reference in OnTriggerEnter2D to recognise player
    /// contact.
    /// </summary>
    private GameObject playerObject;
    /// <summary>
    /// Protected so that overrides of RemoveFromEnemyList and AddToEnemyDestroyList can reach the
    /// game's lists.
    /// </summary>
    protected GameLogic gameLogic;
	private Rigidbody2D rigidBody;
    public CircleSFX circleSFX;
    public SpriteRenderer ppOverLay;
    private List<SpriteRenderer> spriteList = new List<SpriteRenderer>();
    public SpriteRenderer rBody;
    public SpriteRenderer rEyes;
    /// <summary>
    /// BeginDestroy disables entries 0 and 1, so the array needs at least two colliders.
    /// </summary>
    public CircleCollider2D[] colliderList;
    public ParticleSystem ppSlowFx;
    public DurationBlink durationBlink;
    /// <summary>
    /// A component added at runtime to the overlay object; TweenIn and TweenOut destroy the
    /// previous one first, so at most one is attached at a time.
    /// </summary>
    private TweenScale tweenScale;
    private Vector3 ppTargetScale = new Vector3(2f, 2f, 1f);
    public TweenScale eyeTS;
    private Vector3 baseEyeScale;
    /// <summary>
    /// True while the eyes shrink and false while they grow back; PPEnemiesFleeAnimFinished reads
    /// it to choose the next leg.
    /// </summary>
    private bool ppEnemiesFleeAnimState = true;
    /// <summary>
    /// Phase of the sine sway in radians; Start gives it a random value so enemies sway out of step
    /// with each other.
    /// </summary>
    private float rotation;
    /// <summary>
    /// Phase advance in radians per second; at 1.3, one full sway takes 2π/1.3 ≈ 4.8 seconds.
    /// </summary>
    private float swayPower = 1.3f;
	//varibales
	private Vector3 velocityOld;
	private Vector3 direction;
    /// <summary>
    /// Overwritten every physics step from GameLogic.GetEnemySpeed, so a value set in the Inspector
    /// does not last.
    /// </summary>
    public float speed;
    /// <summary>
    /// True during the window started by SetPPOverLay(true); while it is set, player contact counts
    /// and the blink timer runs.
    /// </summary>
    private bool ecpActive;
    private bool activated;
    private float activateTimer;
    /// <summary>
    /// Spawn grace period in seconds; SetPPOverLay(true) replaces it with 7, and nothing in this
    /// class sets it back.
    /// </summary>
    private float activateDuration = 2f;
    private int scorePerEnemy = 5;
    private Vector3 eyeBasePosition;
    private Color baseEyeColor;
    private float lookAtPlayerTime;
    /// <summary>
    /// Throttles eye tracking so the eyes retarget at most every 0.1 seconds.
    /// </summary>
    private float lookAtPlayerDuration = 0.1f;
    /// <summary>
    /// Starts equal to the cap, so the first physics step already sets the depth.
    /// </summary>
    private int zDepthCount = 20;
    private int zDepthCountCap = 20;
    private bool isFlaggedDestroy;
    

    /// <summary>
    /// Runs after Awake, so gameLogic is already assigned here.
    /// </summary>
    void Start() 
    {
        EventDelegate.Add(eyeTS.onFinished, PPEnemiesFleeAnimFinished);
        baseEyeScale = rEyes.transform.localScale;
        eyeBasePosition = rEyes.transform.localPosition;
        // Raises the tracked enemy count; BeginDestroy lowers it again, and both update the music
        // pitch.
        gameLogic.GetGameTracker().TrackerAddEnemies(1);
        gameLogic.UpdateMusicPitch();
        direction = gameLogic.GetRandomDirection().normalized;
        spriteList.Add(rEyes);
        InitPPStatus();
        SetSpriteColor(rEyes, Random.Range(0.55f, 1f), Random.Range(0.55f, 1f), Random.Range(0.55f, 1f));
        // Saves the random eye tint with full alpha so SetPPEnemiesCanPick(false) can restore it
        // after the red tint.
        baseEyeColor = new Color(rEyes.color.r, rEyes.color.g, rEyes.color.b, 1f);
        gameLogic.GenerateRandomSeed();
        rotation = Random.Range(0f, Mathf.PI * 2);
        float sizeMod = Random.Range(1f, 1.1f);
        // Grows the enemy by a random 0–10% on top of its prefab scale.
        transform.localScale *= sizeMod;
        SetSpriteColor(rBody, Random.Range(0.8f, 1f), Random.Range(0.8f, 1f), Random.Range(0.8f, 1f));
        // Sets up the blink that ActivationCheck drives with the grace-period progress.
        durationBlink.Initialize(0.3f, 0.75f, 0.05f, 0.3f, 0f, gameLogic);
    }

    /// <summary>
    /// Brings a newly spawned enemy in line with any power-up state that is already active.
    /// </summary>
    private void InitPPStatus()
    {
        // When the player can currently eat enemies, the overlay and its 7-second window start at
        // once.
        if (gameLogic.GetCanPickEnemies() == true) SetPPOverLay(true);
        ppSlowFx.gameObject.SetActive(gameLogic.GetEnemiesSlowed());
        if (gameLogic.GetCanEnemiesPick() == true)
        {
            SetMouth(1);
            rEyes.sprite = Resources.Load<Sprite>("EnemyGameSprites/pEyesPupil_5");
            SetSpriteColor(rEyes, 1f, 0.5f, 0.5f);
        }
    }

    // Use this for initialization
    void Awake() 
    {
        playerObject = GameObject.Find("Player");
        // GameObject.Find returns null when no object has that name, so GetComponent would then
        // throw.
        gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
        rigidBody = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update() 
    {
        if (isFlaggedDestroy == true) return;
        UpdateBodyExpressions();
    }

    private void UpdateBodyExpressions()
    {
        rotation += (swayPower) * Time.deltaTime;
        // Keeps the x and y angles and tilts around z between −5 and +5 degrees.
        gameObject.transform.rotation = Quaternion.Euler(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, Mathf.Sin(rotation) * 5.0f);
    }

    /// <summary>
    /// Any ID other than 1 or 2 falls to the default sprite; ID 1 is used while harmless or while
    /// enemies can pick, and ID 2 once activated.
    /// </summary>
    public void SetMouth(int _mouthID)
    {
        switch (_mouthID) 
        {
            default:
                rBody.sprite = Resources.Load<Sprite>("EnemyGameSprites/enemy1");
                break;
            case 1:
                rBody.sprite = Resources.Load<Sprite>("EnemyGameSprites/enemy2");
                break;
            case 2:
                rBody.sprite = Resources.Load<Sprite>("EnemyGameSprites/enemy3");
                break;
        }
    }

    private void UpdateMotion() 
    {
        // Velocity is set outright each physics step, so collision impulses from the physics
        // engine never last. In FixedUpdate, Time.deltaTime equals the fixed step, so for example
        // speed 100 with a 0.02 s step gives a velocity of 2 units per second.
        rigidBody.velocity = (speed * direction * Time.deltaTime);
    }
	
	void OnCollisionEnter2D(Collision2D other)
	{
        // Colliders are already disabled at this point, but this keeps any contact that is still
        // queued from changing the direction.
        if (isFlaggedDestroy == true) return;
        if (other.gameObject.tag == "BallEnemy")
        {
		    // Mirrors the direction about the contact normal; for example, moving (1,0) into a
		    // normal of (−1,0) gives (−1,0). Passing through Vector2 sets z to 0.
		    Vector3 collisionDirection = other.contacts[0].normal;
		    Vector3 incomingDirection = direction.normalized;
		    Vector3 outgoingDirection = Vector3.Reflect(incomingDirection, collisionDirection).normalized;
		    direction = new Vector2(outgoingDirection.x, outgoingDirection.y);
        }
        else if (other.gameObject.tag == "BallPickup")
        {
            Vector3 collisionDirection = other.contacts[0].normal;
            Vector3 incomingDirection = direction.normalized;
            Vector3 outgoingDirection = Vector3.Reflect(incomingDirection, collisionDirection).normalized;
            direction = new Vector2(outgoingDirection.x, outgoingDirection.y);
            BallPoint pointRef = other.gameObject.GetComponent<BallPoint>();
            // A bounce tween plays only when enemies cannot pick items (in that mode
            // OnTriggerEnter2D handles pickups) and the item's tween is not cooling down.
            if (gameLogic.GetCanEnemiesPick() == false && pointRef.IsTweenOnCooldown() == false) pointRef.CreateBounceTween();
        }
        else if (other.gameObject.tag == "BallPowerUp")
        {
            Vector3 collisionDirection = other.contacts[0].normal;
            Vector3 incomingDirection = direction.normalized;
            Vector3 outgoingDirection = Vector3.Reflect(incomingDirection, collisionDirection).normalized;
            direction = new Vector2(outgoingDirection.x, outgoingDirection.y);
            BallPowerUp pwrRef = other.gameObject.GetComponent<BallPowerUp>();
            if (gameLogic.GetCanEnemiesPick() == false && pwrRef.IsTweenOnCooldown() == false) pwrRef.CreateBounceTween();
        }
		else if (other.gameObject.tag == "Wall")
		{
            // The four named walls flip a single axis, so (0.6,0.8) hitting ColliderRight becomes
            // (−0.6,0.8). cornerCase then skips the normal-based reflection, which any other
            // object tagged Wall still uses.
            bool cornerCase = false;
            if (other.gameObject.name == "ColliderRight")
            {
                direction = new Vector3(direction.x * -1, direction.y, direction.z);
                cornerCase = true;
            } else if (other.gameObject.name == "ColliderLeft")
            {
                direction = new Vector3(direction.x * -1, direction.y, direction.z);
                cornerCase = true;
            }
            if (other.gameObject.name == "ColliderTop")
            {
                direction = new Vector3(direction.x, direction.y * -1, direction.z);
                cornerCase = true;
            } else if (other.gameObject.name == "ColliderBottom")
            {
                direction = new Vector3(direction.x, direction.y * -1, direction.z);
                cornerCase = true;
            }
            if (cornerCase == false)
            {
		        Vector3 collisionDirection = other.contacts[0].normal;
		        Vector3 incomingDirection = direction.normalized;
		        Vector3 outgoingDirection = Vector3.Reflect(incomingDirection, collisionDirection).normalized;
		        direction = new Vector2(outgoingDirection.x, outgoingDirection.y);
            }
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
        if (isFlaggedDestroy == true) return;
        if (other.gameObject == playerObject)
        { 
            // Before activation, and outside the overlay window, the player passes through without
            // effect.
            if (activated == true || ecpActive == true)
            {
                if (gameLogic.GetCanPickEnemies() == false)
                {
                    // When the player cannot eat enemies, contact resets the combo and costs one
                    // life; otherwise the enemy is collected with a sound and a point.
                    gameLogic.GetCombo().Reset();
					gameLogic.AddLife(-1);
                }
                else
                {
                    gameLogic.PlaySound(SoundManager.SoundEffect.pMellon, transform.position);
                    gameLogic.PointPickedUp(transform.position, gameLogic.GetRandomColor(0.8f, 1f), null, false, false, false);
                }
                // When lives reach zero, the destroy path runs that gives no score and no effects.
                BeginDestroy(gameLogic.GetLife() <= 0);
                return;
            }
        }
        // When enemies can pick, touching a pickup queues a delayed pickup in which only
        // spawnPoint is set.
        if (gameLogic.GetCanEnemiesPick() == true)
        {
            if (other.tag == "BallPickup")
            {
                DelayedPointPickup delayed = new DelayedPointPickup();
                delayed.ballPoint = other.GetComponent<BallPoint>();
                delayed.spawnPP = false;
                delayed.spawnPoint = true;
                delayed.spawnEnemy = false;
                delayed.playFx = false;
                gameLogic.AddDelayedPointPickup(delayed);
            }
        }
	}

    public void BeginDestroy(bool _playerDeath)
    {
        // The guard makes repeated calls do nothing, so the tracker count drops only once per
        // enemy.
        if (isFlaggedDestroy == true) return;
        gameLogic.GetGameTracker().TrackerAddEnemies(-1);
        gameLogic.UpdateMusicPitch();
        isFlaggedDestroy = true;

        // Disabling the colliders and hiding the visuals stops any further contact while the
        // GameObject still exists.
        colliderList[0].enabled = false;
        colliderList[1].enabled = false;
        rBody.gameObject.SetActive(false);
        rEyes.gameObject.SetActive(false);
        ppOverLay.gameObject.SetActive(false);
        ppSlowFx.gameObject.SetActive(false);

        // On player death the object is removed at once and gives no score; otherwise it goes onto
        // the destroy list, and DestroyObject, which accepts only flagged enemies, finishes it
        // later.
        if (_playerDeath == true)
        {
            RemoveFromEnemyList();
            Destroy(gameObject);
        }
        else
        {
            RemoveFromEnemyList();
            AddToEnemyDestroyList();
            if (gameLogic.GetCanPickEnemies() == true)
            {
                // The detached circle effect plays with a different flag depending on whether the
                // player was eating enemies.
                circleSFX.DecoupleAndDestroy(0.5f);
                circleSFX.PlayFx(true, false, false);
            }
            else
            {
                circleSFX.DecoupleAndDestroy(0.5f);
                circleSFX.PlayFx(false, true, false);
            }
            // Invoke calls DeathParticleFx by name after 0.05 seconds.
            Invoke("DeathParticleFx", 0.05f);
        }
    }

    // BallEnemyBoss overrides these two to use the boss lists.
    protected virtual void RemoveFromEnemyList()
    {
        // A new pair finds the stored entry because KeyValuePair equality compares the GameObject
        // and the component.
        gameLogic.GetEnemyList().Remove(new KeyValuePair<GameObject, BallEnemy>(gameObject, this));
    }

    protected virtual void AddToEnemyDestroyList()
    {
        gameLogic.GetEnemyDestroyList().Add(this);
    }

    private void DeathParticleFx()
    {
        GameObject particleObject = (GameObject)Instantiate(Resources.Load("Effects/BallEnemy_DeathParticles"), transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Awards score and removes the GameObject; character 4 earns 25 points marked "!", and every
    /// other character earns 5.
    /// </summary>
    public void DestroyObject()
    {
        if (isFlaggedDestroy == false) return;
        if (gameLogic.GetPlayer().GetCharacterID() == 4)
        {
            gameLogic.AddScoreNumber(scorePerEnemy * 5, "!", gameObject.transform.position, TFTools.ConvertToColor(120, 225, 225), false);
        }
        else
        {
            gameLogic.AddScoreNumber(scorePerEnemy, string.Empty, gameObject.transform.position, TFTools.ConvertToColor(120, 225, 225), false);
        }
        Destroy(gameObject);
    }

    void FixedUpdate()
    {
        if (isFlaggedDestroy == true) return;
        // ActivationCheck runs before the pause check, so the activation and blink timer keeps
        // counting while the game is paused.
        ActivationCheck();
        if (gameLogic.IsPaused() == true)
        {
            return;
        }

        UpdateZDepth();
        speed = gameLogic.GetEnemySpeed();
        UpdateMotion();
        // While the player can eat enemies the eyes are hidden under the overlay, so eye updates
        // are skipped. If enemies can pick, the eyes re-centre; otherwise they track the player at
        // the throttled rate.
        if (gameLogic.GetCanPickEnemies() == false)
        {
            if (gameLogic.GetCanEnemiesPick() == true) UpdateLookTarget(false);
            else if (Time.time - lookAtPlayerTime > lookAtPlayerDuration) UpdateLookTarget(true);
        }
    }

    /// <summary>
    /// Every 20 physics steps, z is set to y × 0.01, so a lower enemy gets a smaller z; for
    /// example, y = −3 gives z = −0.03.
    /// </summary>
    private void UpdateZDepth()
    {
        zDepthCount++;
        if (zDepthCount >= zDepthCountCap)
        {
            zDepthCount = 0;
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.y * 0.01f);
        }
    }

    /// <summary>
    /// Shifts the eyes at most ±0.04 in x and ±0.035 in y from their base position, since
    /// Mathf.Lerp clamps t to 0–1. For example, with the player 1.5 units right and 3 up, pctX =
    /// 0.5 gives eyeX = 0.02 and pctY = 1 gives eyeY = 0.035. With false, both offsets stay 0 and
    /// the eyes return to base.
    /// </summary>
    private void UpdateLookTarget(bool _lookAtPlayer)
    {
        if (playerObject == null) return;
        // Stamps the time even when centring, which restarts the throttle in FixedUpdate.
        lookAtPlayerTime = Time.time;
        float maxDistance = 3f;
        float lookX = 0f;
        float lookY = 0f;
        if (_lookAtPlayer == true)
        {
            lookX = playerObject.transform.position.x - rEyes.transform.position.x;
            lookY = playerObject.transform.position.y - rEyes.transform.position.y;
        }
        float pctX = Mathf.Abs(lookX / maxDistance);
        float pctY = Mathf.Abs(lookY / maxDistance);
        float eyeX = 0f;
        float eyeY = 0f;
        if (lookX > 0)
        {
            eyeX = Mathf.Lerp(0f, 0.04f, pctX);
        }
        else if (lookX < 0)
        {
            eyeX = Mathf.Lerp(0f, -0.04f, pctX);
        }

        if (lookY > 0)
        {
            eyeY = Mathf.Lerp(0f, 0.035f, pctY);
        }
        else if (lookY < 0)
        {
            eyeY = Mathf.Lerp(0f, -0.035f, pctY);
        }
        rEyes.transform.localPosition = new Vector3(eyeBasePosition.x + eyeX, eyeBasePosition.y + eyeY, eyeBasePosition.z);       
    }

    private void ActivationCheck()
    {
        if (isFlaggedDestroy == true) return;
        // Runs during the first grace period and during any overlay window. t rises from 0 to 1
        // over activateDuration and drives the blink.
        if (activated == false || ecpActive == true)
        {
            activateTimer += Time.deltaTime;
            float t = activateTimer / activateDuration;
            durationBlink.SetT(t);
            if (activateTimer > activateDuration)
            {
                activateTimer = 0;
                // Only the first expiry moves the enemy to layer 9 and sets mouth 2; a later
                // overlay expiry just clears ecpActive.
                if (activated == false)
                {
                    gameObject.layer = 9;
                    SetMouth(2);
                }
                ecpActive = false;

                activated = true;
            }
        }
    }

    public void SetRandomDirection()
    {
        if (isFlaggedDestroy == true) return;
		// Despite the name, points straight away from the player; Vector3.normalized returns zero
		// when both positions coincide, and the enemy then stops.
		direction = (gameObject.transform.position - playerObject.transform.position).normalized;
        if (gameLogic.GetCanPickEnemies() == false)
        {
            PPEnemiesFleeAnim();
        }
    }

    private void SetSpriteColor(SpriteRenderer _spriteRenderer, float _r, float _g, float _b)
    {
        if (isFlaggedDestroy == true) return;
        // Alpha is always forced to 1.
        _spriteRenderer.color = new Color(_r, _g, _b, 1f);
    }

    public void GameState_Pause()
    {
        if (isFlaggedDestroy == true) return;
        // Resume restores these saved values, so Pause must come first or the enemy resumes with
        // zero velocity.
        pauseVelocity = rigidBody.velocity;
        pauseAngularVelocity = rigidBody.angularVelocity;
        rigidBody.Sleep();
    }

    public void GameState_Resume()
    {
        if (isFlaggedDestroy == true) return;
        rigidBody.WakeUp();
        rigidBody.velocity = pauseVelocity;
        rigidBody.angularVelocity = pauseAngularVelocity;
    }

    private Vector3 pauseVelocity;
    private float pauseAngularVelocity;

    /// <summary>
    /// Each true call lowers the eye base by 0.03 and each false call raises it, so the calls must
    /// alternate or the eyes drift.
    /// </summary>
    public void SetPPEnemiesCanPick(bool _value)
    {
        if (isFlaggedDestroy == true) return;
        if (_value == true)
        {
            SetMouth(1);
            rEyes.sprite = Resources.Load<Sprite>("EnemyGameSprites/pEyesPupil_5");
            SetSpriteColor(rEyes, 1f, 0.5f, 0.5f);
            eyeBasePosition = new Vector3(eyeBasePosition.x, eyeBasePosition.y - 0.03f, eyeBasePosition.z); 
        }
        else
        {
            if (activated == true)
            {
                SetMouth(2);
            }
            else
            {
                SetMouth(1);
            }
            rEyes.sprite = Resources.Load<Sprite>("EnemyGameSprites/pEyesPupil_6");
            rEyes.color = baseEyeColor;
            eyeBasePosition = new Vector3(eyeBasePosition.x, eyeBasePosition.y + 0.03f, eyeBasePosition.z);
            // Snaps the eyes toward the player at once instead of waiting for the throttle.
            UpdateLookTarget(true);
        }
    }

    public void SetPPOverLay(bool _value)
    {
        if (isFlaggedDestroy == true) return;
        if (_value == true)
        {
            // Restarts the timer with a 7-second window and moves the enemy to layer 9 right away.
            // The body and eyes are hidden while the overlay scales up.
            activateTimer = 0;
            activateDuration = 7;
            ecpActive = true;
            gameObject.layer = 9;
            durationBlink.Initialize(0.5f, 0.75f, 0.05f, 0.25f, 0.67f, gameLogic);
            ppOverLay.color = TFTools.SetAlpha(1f, ppOverLay.color);
            ppOverLay.gameObject.SetActive(true);
            rBody.gameObject.SetActive(false);
            rEyes.gameObject.SetActive(false);
            TweenOut();
        }
        else
        {
            // Shows the body and eyes again and shrinks the overlay; TweenInFinished hides it once
            // the shrink ends.
            rBody.gameObject.SetActive(true);
            rBody.color = TFTools.SetAlpha(1f, rBody.color);
            rEyes.gameObject.SetActive(true);
            rEyes.color = TFTools.SetAlpha(1f, rEyes.color);
            TweenIn();
        }
    }

    public void SetPPSlowFx(bool _value)
    {
        if (isFlaggedDestroy == true) return;
        if (_value == true)
        {
            ppSlowFx.gameObject.SetActive(_value);
            // Clearing first removes old particles before emission starts again.
            ppSlowFx.Clear();
            ppSlowFx.enableEmission = true;
        }
        else
        {
            ppSlowFx.enableEmission = false;
            ppSlowFx.gameObject.SetActive(_value);
        }
    }

    public void PPEnemiesFleeAnim()
    {
        eyeTS.enabled = true;
        eyeTS.from = baseEyeScale;
        // Shrinks the eyes to two thirds of their base size; PPEnemiesFleeAnimFinished then plays
        // them back to full size.
        eyeTS.to = new Vector3(baseEyeScale.x / 1.5f, baseEyeScale.y / 1.5f, baseEyeScale.z);
        // ResetToBeginning is needed so the tween starts from the new from value and not from
        // where the last run stopped.
        eyeTS.ResetToBeginning();
        eyeTS.PlayForward();
        ppEnemiesFleeAnimState = true;
    }

    public void PPEnemiesFleeAnimFinished()
    {
        if (ppEnemiesFleeAnimState == true)
        {
            ppEnemiesFleeAnimState = false;
            eyeTS.enabled = true;
            // Starts the return leg from the current scale, so the eyes do not jump.
            eyeTS.from = eyeTS.transform.localScale;
            eyeTS.to = baseEyeScale;
            eyeTS.ResetToBeginning();
            eyeTS.PlayForward();
        }
        else
        {
            eyeTS.enabled = false;
        }
    }

    #region TweenIn/Out

    private void TweenOut()
    {
        if (tweenScale != null) Destroy(tweenScale);
        tweenScale = ppOverLay.gameObject.AddComponent<TweenScale>();
        tweenScale.duration = 0.1f;
        // Runs on unscaled time, so the tween still plays when the time scale is changed. Starting
        // from the current scale lets it take over smoothly from an interrupted TweenIn.
        tweenScale.ignoreTimeScale = true;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.BounceOut;
        tweenScale.from = ppOverLay.transform.localScale;
        tweenScale.to = ppTargetScale;
        EventDelegate.Add(tweenScale.onFinished, TweenOutFinished);
    }

    private void TweenOutFinished()
    {
        if (tweenScale != null) Destroy(tweenScale);
    }

    private void TweenIn()
    {
        if (tweenScale != null) Destroy(tweenScale);
        tweenScale = ppOverLay.gameObject.AddComponent<TweenScale>();
        tweenScale.duration = 0.05f;
        tweenScale.ignoreTimeScale = true;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.method = UITweener.Method.BounceIn;
        tweenScale.from = ppOverLay.transform.localScale;
        tweenScale.to = Vector3.zero;
        EventDelegate.Add(tweenScale.onFinished, TweenInFinished);
    }

    private void TweenInFinished()
    {
        // Hides the overlay only once it has shrunk to zero, then removes the finished tween
        // component.
        ppOverLay.gameObject.SetActive(false);
        if(tweenScale != null) Destroy(tweenScale);
    }
    #endregion
}
