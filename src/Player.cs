/*
 * Drives a physics-moved player body in a 2D Unity scene. Touch or key input becomes rigidbody
 * forces, the camera follows with smoothing, shake and speed-based zoom, and the face sprites
 * (mouth, eyes, ears) react to combo, velocity, life loss and nearby power-ups. Start caches scene
 * objects found by name and applies per-character setup through GameLogic. FixedUpdate runs depth
 * sorting, shake, eye-sprite choice, look-target search and distance tracking, while Update runs
 * expressions, camera, trail and input. Other scripts steer it through public calls such as
 * LostLife, Death, SetPPScale, SetTrailColor, ShakeCamera and the pause/resume pair, and while
 * paused the expressions read the velocity saved by GameState_Pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour 
{
	/// <summary>
	/// Gates UpdateCamera: until SetInitialized is called, the camera is neither moved nor zoomed.
	/// </summary>
	private bool isInitialized = false;

	//
	// Body
	//
	public Color colorTheme;
	public SpriteRenderer rBody;
	public SpriteRenderer rEarLeft;
	public SpriteRenderer rEarRight;
	public SpriteRenderer rEyeLeft;
	public SpriteRenderer rEyeRight;
	public SpriteRenderer rEyeWhite;
	public SpriteRenderer rMouth;
	private GameObject playerObject;
	private Rigidbody2D rigidBody;

	//
	// Trail
	//
	public TrailRenderer trailRenderer;	
	private Color trailColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	/// <summary>
	/// True means the trail colour fade is idle; SetTrailColor clears it to start a new fade.
	/// </summary>
	private bool trailWaitNewColor = true;
	private float trailLerp = 0.0f;
	private float trailColorSwitchDuration = 12.0f;
	/// <summary>
	/// Trail lifetime is trailBaseTime plus trailTimePerCombo per combo step (see UpdateTrailTime).
	/// </summary>
	private float trailBaseTime = 0.6f;
	private float trailTimePerCombo = 0.2f;

	//
	// Camera
	//
	private GameObject cameraObject;
	private Camera cameraScript;
	private float cameraBaseSize;
	private bool shakeCamera;
	/// <summary>
	/// Holds the previous step's shakeCamera so the step where shaking stops can be detected and
	/// the offset cleared once.
	/// </summary>
	private bool shakeCameraOld;
	private float shakeCameraDuration = 0.35f;
	/// <summary>
	/// Fixed steps since the last random offset; a new offset is drawn when this exceeds
	/// shakeCameraCap, so each offset is held for cap + 1 steps (4 or 5, since integer Random.Range
	/// excludes its maximum).
	/// </summary>
	private int shakeCameraCount = 0;
	private int shakeCameraCap = 0;
	private float shakeCameraTimer = 0.0f;
	private Vector3 cameraShakeOffset = Vector3.zero;
	/// <summary>
	/// SmoothDamp state; it must persist between calls or the camera motion restarts from rest
	/// every frame.
	/// </summary>
	private Vector3 cameraSmoothVelocity = Vector3.zero;
	private float cameraSmoothTime = 0.125f;

	//
	// Movement
	//
	private GameLogic gameLogic;
	public PlayerComboFx playerComboFx;
	private float speed;
	public float bonusSpeed;
	private float maxSpeed = 10.0f;
	private float cameraHeight;
	private Vector3 lastPosition;
	/// <summary>
	/// Velocity from the last unpaused fixed step; the wall checks use it so they see the speed
	/// from before the physics step that produced the contact.
	/// </summary>
	private Vector2 oldVelocity = new Vector2();
	/// <summary>
	/// ppScaleNew, ppScaleTimer and ppScaleTargetScale drive the short scale change started by
	/// SetPPScale and finished in UpdatePowerUpEffects.
	/// </summary>
	private bool ppScaleNew = false;
	private float ppScaleTimer = 0.0f;
	private Vector3 ppScaleTargetScale = new Vector3();

	private int characterID = 0;

	//
	// Eyes
	//
	private GameObject lookTarget;
	private GameObject lastLookTarget;	
	private float newLookTargetTimer = 0.0f;
	public float eyeGoodieDistance;
	public float newLookTargetDuration;	
	private bool isBlinking = false;
	private float blinkTimer = 0.0f;
	private float blinkDuration = 3.0f;
	private float blinkHoldTimer = 0.0f;
	private float blinkHoldDuration = 0.2f;
	/// <summary>
	/// Eye base positions are captured in Start and each frame's look offset is added to them;
	/// eyeWhiteBasePosition is also overwritten during the life-loss expression.
	/// </summary>
	private Vector3 eyeLeftBasePosition;
	private Vector3 eyeRightBasePosition;
	private Vector3 eyeWhiteBasePosition;
	/// <summary>
	/// Name of the character's own pupil sprite, used to reload it from Resources after an emote
	/// swapped the eye sprites.
	/// </summary>
	private string characterEyeName = string.Empty;

	//
	// Misc
	//
	private bool lostLife = false;
	private float lostLifeTimer = 0.0f;
	private float lostLifeDuration = 0.3f;
	private bool lostLifeDoOnce = false;
	private float earLeftRotation = 0.0f;
	private float earRightRotation = 0.0f;
	private float earAngleLimit = 20.0f;
	/// <summary>
	/// Starting at the cap makes the first FixedUpdate set the depth immediately.
	/// </summary>
	private int zDepthCount = 20;
	private int zDepthCountCap = 20;

	/// <summary>
	/// Starts at -1 so the first UpdateMouth loads a sprite unless the combo itself is -1.
	/// </summary>
	private int lastFrameCombo = -1;
	private bool dead = false;

	// lerping
	private float tLookLerpTimer = 0.0f;
	public float loseLookTargetDistance;
	/// <summary>
	/// Divisor turning look values into eye offsets: 10 when following velocity, eased toward 1.5
	/// when a look target exists.
	/// </summary>
	private float lookVelocityLimiter = 10.0f;
	public float tLookLerpDuration;    
	/// <summary>
	/// Velocity divided by this is added to the position to get the predicted position used for
	/// goodie search and for losing the look target.
	/// </summary>
	public float velocityDivider;   // used for calculating eyelook distance

	private bool isDoingEmote = false;

	private Vector3 pauseVelocity;
	private float pauseAngularVelocity = 0.0f;

	//
	// Character related
	//
	private int cp6_tickCount = 0;
	/// <summary>
	/// With character 6, CharacterPower_ApplyMelonSlide acts on every 25th unpaused fixed step.
	/// </summary>
	private int cp6_tickLimit = 25;

	public void SetInitialized()
	{
		isInitialized = true;
	}
	
	/// <summary>
	/// gameLogic must be assigned before InitializeCharacterPower and before reading GlobalScripts
	/// values; the eye base positions are read here so every later offset is relative to the prefab
	/// layout.
	/// </summary>
	void Start () 
	{
		cameraObject = GameObject.Find ("Main Camera");
		cameraScript = cameraObject.GetComponent<Camera>();
		cameraBaseSize = cameraScript.orthographicSize;

		// Awake renames this object to "Player", which is the name looked up here to get the
		// rigidbody.
		playerObject = GameObject.Find("Player");
		rigidBody = playerObject.GetComponent<Rigidbody2D>();
		gameLogic = GameObject.Find ("GameScripts").GetComponent<GameLogic>();
		playerComboFx = GetComponent<PlayerComboFx>();
	
		cameraHeight = cameraObject.GetComponent<Camera>().orthographicSize;  
		lastPosition = this.transform.position;
		ppScaleTargetScale = this.transform.localScale;

		characterID = GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts>().characterID;

		InitializeCharacterPower();

		//
		// Setup eye sprites
		//
		eyeLeftBasePosition = rEyeLeft.transform.localPosition;
		eyeRightBasePosition = rEyeRight.transform.localPosition;
		eyeWhiteBasePosition = rEyeWhite.transform.localPosition;

		characterEyeName = rEyeRight.sprite.name;

		//
		// Setup body expression sprites
		//
		gameLogic.GenerateRandomSeed();
		// Ears start at random sine phases in [0, π) so their wobble is not in step.
		earLeftRotation = UnityEngine.Random.Range(0.0f, Mathf.PI);
		gameLogic.GenerateRandomSeed();
		earRightRotation = UnityEngine.Random.Range(0.0f, Mathf.PI);

		// Speed, mass and drag come from GlobalScripts rather than the inspector.
		speed = gameLogic.GetGlobalScripts().playerSpeed;
		GetRigidBody().mass = gameLogic.GetGlobalScripts().playerMass;
		GetRigidBody().drag = gameLogic.GetGlobalScripts().playerDrag;
	}

	void FixedUpdate()
	{
		UpdateZDepth();		

		//
		// Camera shake
		//
		if(shakeCameraTimer >= shakeCameraDuration)
		{
			shakeCamera = false;
		}

		if(shakeCamera == true)
		{
			shakeCameraTimer += Time.deltaTime;
			shakeCameraCount++;
			if(shakeCameraCount > shakeCameraCap)
			{
				shakeCameraCount = 0;
				shakeCameraCap = UnityEngine.Random.Range(3, 5);
				float x = UnityEngine.Random.Range(-1.0f, 1.0f);
				float y = UnityEngine.Random.Range(-1.0f, 1.0f);
				cameraShakeOffset = new Vector3(x, y, 0.0f);
			}
		}

		if(shakeCamera == false && shakeCameraOld == true)
		{
			cameraShakeOffset = Vector3.zero;
		}

		shakeCameraOld = shakeCamera;

		UpdateEyeSprite();

		// While paused, look-target search, the character 6 power, distance tracking and the
		// oldVelocity snapshot are all frozen.
		if (!gameLogic.IsPaused())
		{			
			FindClosestLookTarget();

			//
			// Update character powers
			//
			if(characterID == 6)
			{
				CharacterPower_ApplyMelonSlide();
			}
			
			// track distance travelled
			{
				// Distance is Manhattan, not Euclidean: a move of (3, -4) adds 7, not 5.
				float totalDistance = 0.0f;
				float dx = Mathf.Abs(transform.position.x - lastPosition.x);
				float dy = Mathf.Abs(transform.position.y - lastPosition.y);				
				totalDistance += dx + dy;
				gameLogic.GetGameTracker().TrackerAddDistanceTravelled(totalDistance);
				lastPosition = transform.position;
			}
						
			oldVelocity = new Vector2(rigidBody.velocity.x, rigidBody.velocity.y);
		}
	}

	/// <summary>
	/// Expressions, camera and trail keep running while paused; input and power-up scaling stop.
	/// Key input is read only when touch input applied no force.
	/// </summary>
	void Update()
	{
		UpdateBodyExpressions();
		
		if(dead)
		{		
			// 1080 degrees per second, three full turns, while the death tween shrinks the body.
			gameObject.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 360.0f * 3.0f * Time.deltaTime);
		}
		
		UpdateCamera();
		UpdateTrail();

		if (gameLogic.IsPaused())
		{
			return;
		}
		
		bool touched = GetTouchInput();		
		if(!touched)
		{
			GetKeyInput();
		}

		UpdatePowerUpEffects();
	}

	/// <summary>
	/// Every 20th fixed step sets z to y * 0.01, so z follows height: y = 5 gives z = 0.05.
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
	/// The camera eases toward the player plus any shake offset, and its original z is restored
	/// because SmoothDamp would otherwise pull it to the player's depth.
	/// </summary>
	private void UpdateCamera()
	{
		if (!isInitialized)
		{
			return;
		}

		float originalZ = cameraObject.transform.position.z;
		cameraObject.transform.position = Vector3.SmoothDamp(cameraObject.transform.position, this.transform.position + cameraShakeOffset, ref cameraSmoothVelocity, cameraSmoothTime);
		cameraObject.transform.position = new Vector3(cameraObject.transform.position.x, cameraObject.transform.position.y, originalZ);

		//
		// Adjust the camera zoom depending on the players velocity
		//
		float t = 5.0f;
		float zoomConstant = 0.2f;
		// Zoom grows with the larger absolute velocity component: velocity (10, -4) targets base
		// size + 2; SmoothStep uses 5 * deltaTime as its interpolant, about 0.083 at 60 fps.
		float velocity = Mathf.Max(Mathf.Abs(rigidBody.velocity.x), Mathf.Abs(rigidBody.velocity.y)) * zoomConstant;		

		cameraScript.orthographicSize = Mathf.SmoothStep(cameraScript.orthographicSize, 
										cameraBaseSize + velocity, 
										t * Time.deltaTime);
	}

	/// <summary>
	/// W wins over S and A wins over D; pressing one vertical and one horizontal key applies full
	/// force on both axes, so diagonal force is √2 times larger.
	/// </summary>
	private void GetKeyInput()
	{
		Vector2 direction = Vector2.zero;
		
		//
		// Movement
		//
		if(Input.GetKey(KeyCode.W))       
		{
			direction = new Vector2(direction.x, (speed + bonusSpeed)*Time.deltaTime);
		}
		
		else if(Input.GetKey(KeyCode.S))  
		{
			direction = new Vector2(direction.x, (-speed + -bonusSpeed)*Time.deltaTime);
		}
		
		if(Input.GetKey(KeyCode.A))       
		{
			direction = new Vector2((-speed + -bonusSpeed)*Time.deltaTime, direction.y);
		}
		
		else if(Input.GetKey(KeyCode.D))  
		{         
			direction = new Vector2((speed + bonusSpeed)*Time.deltaTime, direction.y);
		}
		
		if(direction.x != 0.0f || direction.y != 0.0f)
		{
			rigidBody.AddForce(direction);
		}	
	}

	/// <summary>
	/// Pushes the player toward the held pointer position and returns true only when a force was
	/// applied, which makes Update skip key input.
	/// </summary>
	private bool GetTouchInput()
	{
		Vector2 direction = Vector2.zero;
		
		if(Input.GetMouseButton(0))
		{
			// The world point's z enters the distance GetDirection divides by, so it affects the
			// length of the x and y it returns.
			Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, cameraHeight));

			//
			// Get the direction the player should be going
			//			
			direction = GetDirection(this.transform.position, position);
			
			//
			// Constrain x and y to the speed for some reason
			//
			direction *= 1.5f;
			
			float x = 0.0f;
			float y = 0.0f;
			
			//
			// Lerp the direction for a smoother movement
			//
			if(direction.x > 0.0f)
			{
				x = Mathf.Lerp(0.0f, 1.0f, direction.x);
			}
			else if(direction.x < 0.0f)
			{
				x = Mathf.Lerp(0.0f, -1.0f, -direction.x);
			}
			
			if(direction.y > 0.0f)
			{
				y = Mathf.Lerp(0.0f, 1.0f, direction.y);
			}
			else if(direction.y < 0.0f)
			{
				y = Mathf.Lerp(0.0f, -1.0f, -direction.y);
			}

			if(Mathf.Abs(direction.x) > 0.0f || Mathf.Abs(direction.y) > 0.0f)
			{
				AddForce(new Vector2(x, y));
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Scales the given direction by (speed + bonusSpeed) × deltaTime before adding it as force, so
	/// callers pass values roughly in [-1, 1] per axis.
	/// </summary>
	public void AddForce(Vector2 _direction)
	{
		Vector2 baseForce = new Vector2(_direction.x * (speed + bonusSpeed) * Time.deltaTime,
		                                _direction.y * (speed + bonusSpeed) * Time.deltaTime);
		rigidBody.AddForce(baseForce); 
	}

	/// <summary>
	/// Normalises the full 3D offset and returns only its x and y.
	/// </summary>
	private Vector2 GetDirection(Vector3 _origin, Vector3 _touchPosition)
	{	
		Vector3 relative = (_touchPosition - _origin);        
		float distance = relative.magnitude;
		Vector3 direction = relative / distance;        
		return new Vector2(direction.x, direction.y);	
	}

	private void UpdateBodyExpressions() 
	{
		UpdateMouth();
		UpdateEyes();
		UpdateEars();
	}

	/// <summary>
	/// Skipping when the combo is unchanged avoids reloading the sprite from Resources every frame;
	/// combo 5, for example, selects the surprised mouth.
	/// </summary>
	private void UpdateMouth() 
	{
		int combo = gameLogic.GetCombo().GetCombo();
		if(combo == lastFrameCombo)
		{
			return;
		}

		// combo is 0 or below 2
		if(combo < 2)
		{
			rMouth.sprite = Resources.Load<Sprite>("PlayerGameSprites/pMouthIndifferent");
		}

		// 2 or above, below 4
		else if(combo >= 2 && combo < 4)
		{
			rMouth.sprite = Resources.Load<Sprite>("PlayerGameSprites/pMouthHappy");
		}

		// 4+
		else if(combo >= 4 && combo < 6)
		{
			rMouth.sprite = Resources.Load<Sprite>("PlayerGameSprites/pMouthSurprised");
		}
		else if(combo >= 6 && combo < 7)
		{
			rMouth.sprite = Resources.Load<Sprite>("PlayerGameSprites/pMouthEcstatic");
		}
		else
		{
			rMouth.sprite = Resources.Load<Sprite>("PlayerGameSprites/pMouthEcstatic_2");
		}

		lastFrameCombo = combo;
	}

	/// <summary>
	/// Called from FixedUpdate. The blink cycle keeps the eyes open for blinkDuration (3 s at
	/// first, then 3 to 7 s) and closed for 0.1 to 0.2 s. Sprite priority is life loss, then active
	/// power-up, then blink, then normal eyes.
	/// </summary>
	private void UpdateEyeSprite()
	{		
		//
		// Blinking
		//
		if(isBlinking == false)
		{
			blinkTimer += Time.deltaTime;
			if(blinkTimer > blinkDuration)
			{
				isBlinking = true;
				blinkTimer = 0.0f;
				blinkDuration = UnityEngine.Random.Range(3.0f, 7.0f);
			}
		}
		else
		{
			blinkHoldTimer += Time.deltaTime;
			if(blinkHoldTimer > blinkHoldDuration)
			{
				isBlinking = false;
				blinkHoldTimer = 0.0f;
				blinkHoldDuration = UnityEngine.Random.Range(0.1f, 0.2f);
			}
		}

		//
		// Losing life
		//
		if(lostLife == true)
		{		
			// On the first step of a life loss the eye white is raised to y 0.25; after
			// lostLifeDuration it is set to y 0.15.
			if(!lostLifeDoOnce)
			{
				eyeWhiteBasePosition = new Vector3(0.0f, 0.25f, -0.2f);
				lostLifeDoOnce = true;
			}

			lostLifeTimer += Time.deltaTime;
			if(lostLifeTimer > lostLifeDuration)
			{
				lostLifeTimer = 0.0f;
				lostLife = false;
				lostLifeDoOnce = false;
				eyeWhiteBasePosition = new Vector3(0.0f, 0.15f, -0.2f);
			}
		}

		// Checked after the timer may have cleared lostLife, so the final step already shows
		// normal eyes.
		if(lostLife)
		{		
			DoingEmote(true);
			rEyeWhite.sprite = Resources.Load<Sprite>("PlayerGameSprites/pEyesSatisfied");
		}

		//
		// Powerup
		//
		else if(gameLogic.GetPowerUpLogic().GetIsPowerUpEnabled())
		{			
			DoingEmote(true);
			rEyeWhite.sprite = Resources.Load<Sprite>("PlayerGameSprites/pEyesHappy");
		}
		
		else if(isBlinking)
		{	
			DoingEmote(true);
			rEyeWhite.sprite = Resources.Load<Sprite>("PlayerGameSprites/pEyesBlink");
		}
		else
		{		
			DoingEmote(false);
			rEyeWhite.sprite = Resources.Load<Sprite>("PlayerGameSprites/pEyesWhite");
			rEyeLeft.sprite = Resources.Load<Sprite>("PlayerGameSprites/Eyes/" + characterEyeName);
			rEyeRight.sprite = Resources.Load<Sprite>("PlayerGameSprites/Eyes/" + characterEyeName);
		}
	}

	/// <summary>
	/// Every newLookTargetDuration seconds this restarts the look blend, remembers the current
	/// target as the last one and picks the nearest power-up within eyeGoodieDistance of the
	/// predicted position. With no power-ups listed, it returns before reassigning, so lookTarget
	/// keeps its value and equals lastLookTarget.
	/// </summary>
	private void FindClosestLookTarget()
	{
		newLookTargetTimer += Time.deltaTime;

		if(newLookTargetTimer >= newLookTargetDuration)
		{
			newLookTargetTimer = 0.0f;
			tLookLerpTimer = 0.0f;

			lastLookTarget = lookTarget;


			//
			// Goodies (power ups)
			//
			if(gameLogic.GetPowerUpList().Count <= 0)
			{
				return;
			}
			
			Player.DistanceObject distanceObject = GetClosestGoodie();
			
			if(distanceObject.distance < eyeGoodieDistance && distanceObject.go != null)
			{	
				lookTarget = distanceObject.go;				
			}
			else
			{			
				lookTarget = null;	
			}
		}
	}
	
	/// <summary>
	/// While emoting, the look values stay 0 (unless paused), so the eye-white shift below is zero.
	/// </summary>
	private void UpdateEyes()
	{	
		float lookUnitX = 0.0f;
		float lookUnitY = 0.0f;
		
		if(!isDoingEmote)
		{
			//
			// Calculate the direction for the eyes to look at
			//

			//
			// Lose lookTarget
			//
			Vector3 newPosition = new Vector3(this.gameObject.transform.position.x + rigidBody.velocity.x / velocityDivider,
			                                    this.gameObject.transform.position.y + rigidBody.velocity.y / velocityDivider,
			                                    this.gameObject.transform.position.z);

			if(lookTarget != null)
			{					
				// The target is dropped once the predicted position is farther than
				// loseLookTargetDistance from it; the search timer restarts so a new target is not
				// picked immediately.
				if(Vector3.Distance(newPosition, lookTarget.transform.position) > loseLookTargetDistance)
				{
					tLookLerpTimer = 0.0f;
					newLookTargetTimer = 0.0f;
					
					lastLookTarget = lookTarget;				
					lookTarget = null;
				}			
			}
			
			if(lookTarget != null || lastLookTarget != null)
			{
				// The timer is capped at 1, so t tops out at 1 / tLookLerpDuration; with a
				// duration of 0.5 that is 2, which Lerp clamps to 1.
				if(tLookLerpTimer < 1.0f)
				{
					tLookLerpTimer += Time.deltaTime;
				}
				
				if(tLookLerpTimer > 1.0f)
				{
					tLookLerpTimer = 1.0f;
				}    
			}
			
			float t = tLookLerpTimer / tLookLerpDuration;
						
			if(lookTarget != null)
			{
				lookVelocityLimiter = Mathf.Lerp(lookVelocityLimiter, 1.5f, t);
				
				Vector2 direction = GetDirection(this.gameObject.transform.position, lookTarget.transform.position);

				if(lookTarget != lastLookTarget)
				{
					if(lastLookTarget != null)
					{					
						Vector2 lastDirection = GetDirection(this.gameObject.transform.position, lastLookTarget.transform.position);
						lookUnitX = Mathf.Lerp(lastDirection.x, direction.x, t);
						lookUnitY = Mathf.Lerp(lastDirection.y, direction.y, t);
					}
					else
					{	
						// lookUnitX and lookUnitY are 0 here, so this yields direction × t.
						lookUnitX = Mathf.Lerp(lookUnitX, direction.x, t);
						lookUnitY = Mathf.Lerp(lookUnitY, direction.y, t);	
					}
				}
				else
				{					
					lookUnitX = direction.x;
					lookUnitY = direction.y;
				}
			}
			else
			{    
				lookVelocityLimiter = Mathf.Lerp(lookVelocityLimiter, 10.0f, t);
				
				if(lastLookTarget != null)				
				{		
					Vector2 lastDirection = GetDirection(this.gameObject.transform.position, lastLookTarget.transform.position);

					// Blends from the last target's direction toward raw velocity as t grows.
					lookUnitX = Mathf.Lerp(lastDirection.x, rigidBody.velocity.x, t);
					lookUnitY = Mathf.Lerp(lastDirection.y, rigidBody.velocity.y, t);
				}
				else
				{				
					lookUnitX = rigidBody.velocity.x;
					lookUnitY = rigidBody.velocity.y;
				}	
			}
		}
		
		if(gameLogic.IsPaused())
		{	
			lookUnitX = pauseVelocity.x;
			lookUnitY = pauseVelocity.y;
		}
		
		
		//
		// True value of eye look position
		//
		
		float direX = Mathf.Abs(lookUnitX / lookVelocityLimiter);
		float direY = Mathf.Abs(lookUnitY / lookVelocityLimiter);
		
		float newPosX;
		if(lookUnitX > 0.0f)
		{	
			newPosX = Mathf.Lerp(0, 0.05f, direX);	// right
		}
		else
		{		
			newPosX = Mathf.Lerp(0, -0.055f, direX);  // left
		}
		
		float newPosY;
		if(lookUnitY > 0.0f)
		{		
			newPosY = Mathf.Lerp(0, 0.08f, direY);	// up
		}
		else
		{	
			newPosY = Mathf.Lerp(0, -0.03f, direY);	// down
		}
		
		
		// Pupils visible: move the pupils and keep the eye white at its base. Pupils hidden
		// (emote): shift only the eye white by half the offset.
		if(rEyeLeft.enabled == true)
		{
			rEyeLeft.transform.localPosition = new Vector3(eyeLeftBasePosition.x + newPosX, 
			                                               eyeLeftBasePosition.y + newPosY, 
			                                               eyeLeftBasePosition.z);
			
			rEyeRight.transform.localPosition = new Vector3(eyeRightBasePosition.x + newPosX, 
			                                                eyeRightBasePosition.y + newPosY, 
			                                                eyeRightBasePosition.z);
			
			rEyeWhite.transform.localPosition = new Vector3(eyeWhiteBasePosition.x, 
			                                                eyeWhiteBasePosition.y, 
			                                                eyeWhiteBasePosition.z);
		}
		else
		{
			rEyeWhite.transform.localPosition = new Vector3(eyeWhiteBasePosition.x + newPosX / 2.0f, 
			                                                eyeWhiteBasePosition.y + newPosY / 2.0f, 
			                                                eyeWhiteBasePosition.z);
		}
		
	}

	/// <summary>
	/// Each velocity axis tilts the ears up to ±earAngleLimit degrees, reached at speed 12. The x
	/// tilt is shared by both ears and the y tilt is mirrored on the right ear, plus a ±6 degree
	/// sine wobble advancing 0.7 rad per second. Velocity (6, 0) gives a 10 degree tilt.
	/// </summary>
	private void UpdateEars()
	{		
		float unitX = rigidBody.velocity.x;
		float unitY = rigidBody.velocity.y;
		
		if(gameLogic.IsPaused())
		{
			unitX = pauseVelocity.x;
			unitY = pauseVelocity.y;
		}
		
		float dirX = Mathf.Abs(unitX / 12.0f);
		float newRotationX;
		if(unitX > 0.0f)
		{
			newRotationX = Mathf.Lerp(0.0f, earAngleLimit, dirX);
		}
		else
		{			
			newRotationX = Mathf.Lerp(0.0f, -earAngleLimit, dirX);
		}
		
		
		float dirY = Mathf.Abs(unitY / 12.0f);
		float newRotationY;	
		if(unitY > 0.0f)
		{			
			newRotationY = Mathf.Lerp(0.0f, earAngleLimit, dirY);
		}
		else
		{	
			newRotationY = Mathf.Lerp(0.0f, -earAngleLimit, dirY);
		}

		earLeftRotation += 0.7f * Time.deltaTime;
		earRightRotation += 0.7f * Time.deltaTime;

		rEarLeft.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(rEarLeft.gameObject.transform.localRotation.x, 
		                                                                        rEarLeft.gameObject.transform.localRotation.y, 
		                                                                        newRotationX + newRotationY + Mathf.Sin(earLeftRotation) * 6.0f));
		
		rEarRight.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(rEarRight.gameObject.transform.localRotation.x, 
		                                                                        rEarRight.gameObject.transform.localRotation.y, 
			                                                                    newRotationX + newRotationY * -1.0f + Mathf.Sin(earRightRotation) * 6.0f));		
	}

	/// <summary>
	/// Over about 0.05 s the scale snaps to the target and is reapplied, then interpolation returns
	/// to Interpolate, undoing the Extrapolate set by SetPPScale.
	/// </summary>
	private void UpdatePowerUpEffects()
	{
		if(ppScaleNew == true)
		{
			float ppScaleDuration = 0.05f;
			ppScaleTimer += Time.deltaTime;
			
			// While ppScaleTimer is at most ppScaleDuration, ppScaleDuration / ppScaleTimer is at least
			// 1, so Lerp reaches the target scale on the first frame.
			transform.localScale = Vector3.Lerp(transform.localScale, ppScaleTargetScale, ppScaleDuration / ppScaleTimer);
			
			if(ppScaleTimer > ppScaleDuration)
			{
				ppScaleTimer = 0.0f;
				ppScaleNew = false;
				
				// return rigidbody to interpolate mode
				rigidBody.interpolation = RigidbodyInterpolation2D.Interpolate;
			}
		}
	}

	public void LostLife()
	{
		lostLife = true;
	}

	/// <summary>
	/// The tween ignores time scale, so the shrink to zero over _duration runs even if time is
	/// stopped; the dead flag makes Update spin the body meanwhile.
	/// </summary>
	public void Death(float _duration)
	{
		dead = true;
		
		TweenScale ts = gameObject.AddComponent<TweenScale>();
		ts.ignoreTimeScale = true;
		ts.method = UITweener.Method.EaseInOut;
		ts.delay = 0.0f;
		ts.duration = _duration;
		ts.from = gameObject.transform.localScale;
		ts.to = Vector3.zero;
	}

	public void SetPPScale(Vector3 _scale)
	{
		//
		// Switch to extrapolate mode for player scaling
		//
		rigidBody.interpolation = RigidbodyInterpolation2D.Extrapolate;

		ppScaleTargetScale = _scale;
		ppScaleNew = true;
	}

	/// <summary>
	/// Each frame the material's _TintColor moves toward trailColor by trailLerp /
	/// trailColorSwitchDuration and its alpha is forced to 0.2. Each step starts from the current
	/// colour, so the approach compounds: at trailLerp 0.5 a step covers about 4% of the remaining
	/// gap. The fade stops once trailLerp reaches 1 second.
	/// </summary>
	public void UpdateTrail()
	{
		if(trailWaitNewColor == false)
		{
			trailLerp += Time.deltaTime;
			float x = trailLerp / trailColorSwitchDuration;
			Color tintColor = trailRenderer.material.GetColor("_TintColor");
			trailRenderer.material.SetColor("_TintColor", Color.Lerp(tintColor, trailColor, x));
			
			tintColor = trailRenderer.material.GetColor("_TintColor");
			trailRenderer.material.SetColor("_TintColor", new Color(tintColor.r, tintColor.g, tintColor.b, 0.2f));
			
			if(trailLerp >= 1.0f)
			{
				trailWaitNewColor = true;
				trailLerp = 0.0f;
			}
		}	
	}

	public void SetTrailColor(Color _color)
	{
		trailColor = _color;
		trailLerp = 0.0f;
		trailWaitNewColor = false;
	}

	/// <summary>
	/// Combo 3 gives 0.6 + 0.2 × 3 = 1.2 seconds of trail.
	/// </summary>
	public void UpdateTrailTime(int _combo)
	{

		trailRenderer.time = trailBaseTime + trailTimePerCombo * _combo;
	}

	/// <summary>
	/// Restarting the timer means repeated calls extend an ongoing shake instead of stacking.
	/// </summary>
	public void ShakeCamera()
	{
		shakeCamera = true;
		shakeCameraTimer = 0.0f;
	}

	public Vector3 GetScale()
	{
		return transform.localScale;
	}

	public void SetMaxSpeed(float _maxSpeed)
	{
		maxSpeed = _maxSpeed;
	}

	public float GetMaxSpeed()
	{
		return maxSpeed;
	}

	public void SetSpeed(float _speed)
	{
		speed = _speed;
	}

	public float GetSpeed()
	{
		return speed;
	}
	
	public void SetBonusSpeed(float _bonusSpeed)
	{
		bonusSpeed = _bonusSpeed;
	}

	public float GetBonusSpeed()
	{
		return bonusSpeed;
	}

	public int GetCharacterID()
	{
		return characterID;
	}
	
	public Rigidbody2D GetRigidBody()
	{
		return rigidBody;
	}

	public TrailRenderer GetTrailrenderer()
	{
		return trailRenderer;
	}

	public Camera GetMainCamera()
	{
		return cameraScript;
	}

	public Color GetColorTheme()
	{
		return colorTheme;
	}

	void Awake() 
	{
		gameObject.name = "Player"; 
	}

	/// <summary>
	/// Called every fixed step by UpdateEyeSprite. Emotes hide the pupil sprites; leaving an emote
	/// sets the look limiter straight to its target or no-target value instead of easing it.
	/// </summary>
	private void DoingEmote(bool _enabled)
	{
		isDoingEmote = _enabled;
		
		//
		// Eyes on off
		//
		if(_enabled)
		{
			rEyeLeft.enabled = rEyeRight.enabled = false;
		}
		else
		{
			rEyeLeft.enabled = rEyeRight.enabled = true;
		}
		
		if(!_enabled)
		{
			if(lookTarget == null)
			{
				lookVelocityLimiter = 10.0f;
			}
			else
			{
				lookVelocityLimiter = 1.5f;
			}
		}
	}

	/// <summary>
	/// Velocities are stored before Sleep so GameState_Resume can restore them; the eyes and ears
	/// read pauseVelocity while paused.
	/// </summary>
	public void GameState_Pause()
	{
		pauseVelocity = rigidBody.velocity;

		pauseAngularVelocity = rigidBody.angularVelocity;

		rigidBody.Sleep();
	}

	public void GameState_Resume()
	{
		rigidBody.WakeUp();
		
		rigidBody.velocity = pauseVelocity;

		rigidBody.angularVelocity = pauseAngularVelocity;
	}

	/// <summary>
	/// Lets callers move the player without the jump being counted as distance travelled in
	/// FixedUpdate.
	/// </summary>
	public void ResetLastPosition()
	{
		lastPosition = this.transform.position;
	}

	/// <summary>
	/// Walls are recognised by the "Wall" tag plus the collider's name, and a life is lost only
	/// when the pre-impact velocity toward that wall exceeds 6: hitting ColliderRight at x velocity
	/// 7 costs a life, at 5 it does not.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag == "Wall")
		{
			if(other.gameObject.name == "ColliderRight")
			{
				if(oldVelocity.x > 6.0f)
				{
					LostLife();
				}
			}
			else if(other.gameObject.name == "ColliderLeft")
			{
				if(oldVelocity.x < -6.0f)
				{
					LostLife();
				}
			}
			
			if(other.gameObject.name == "ColliderTop")
			{
				if(oldVelocity.y > 6.0f)
				{
					LostLife();
				}
			}
			else if(other.gameObject.name == "ColliderBottom")
			{
				if(oldVelocity.y < -6.0f)
				{			
					LostLife();
				}
			}

		}		
	}
	
	/// <summary>
	/// Pairs a power-up object with its distance from the predicted player position.
	/// </summary>
	class DistanceObject		
	{
		public float distance;
		public GameObject go;
	}

	/// <summary>
	/// Linear scan over the power-up list. An empty list yields a null object with distance 0,
	/// which FindClosestLookTarget rejects through its null check.
	/// </summary>
	private DistanceObject GetClosestGoodie()
	{
		//
		// Get the estimate of where the player will be in the next couple frames
		//
		Vector3 newPosition = new Vector3(this.gameObject.transform.position.x + rigidBody.velocity.x / velocityDivider,
		                                    this.gameObject.transform.position.y + rigidBody.velocity.y / velocityDivider,
		                                    this.gameObject.transform.position.z);
		
		//
		// Find closest object in list
		//
		GameObject closestObject = null;
		float closestDistance = 0.0f;
		foreach(KeyValuePair<GameObject, BallPowerUp> powerUp in gameLogic.GetPowerUpList())
		{	
			if(closestObject == null)
			{				
				closestObject = powerUp.Key; 
				closestDistance = Vector3.Distance(closestObject.transform.position, newPosition);
			}
			else
			{				
				float newDistance = Vector3.Distance(powerUp.Key.transform.position, newPosition);
				if(newDistance < closestDistance)
				{					
					closestObject = powerUp.Key; 
					closestDistance = newDistance;
				}
			}
		}
		
		return new DistanceObject { go = closestObject, distance = closestDistance };
	}	

	/// <summary>
	/// On every 25th unpaused fixed step, one random point ball gets a random force in [-15, 15] on
	/// each axis. A ball already being destroyed is skipped, and the counter is still reset, so the
	/// next attempt waits another 25 steps.
	/// </summary>
	private void CharacterPower_ApplyMelonSlide()
	{
		//
		// Force random balls away from the player from time to time
		//
		cp6_tickCount++;
		if(cp6_tickCount >= cp6_tickLimit)
		{
			cp6_tickCount = 0;
			
			int randomIndex = UnityEngine.Random.Range(0, gameLogic.GetPointList().Count);
			BallPoint pointObject = gameLogic.GetPointList()[randomIndex].Value;
			
			if(pointObject.GetIsDestroying() == true)
			{
				return;
			}

			float x = UnityEngine.Random.Range(-15.0f, 15.0f);
			float y = UnityEngine.Random.Range(-15.0f, 15.0f);

			Vector2 forceVector = new Vector2(x, y);
			pointObject.GetRigidBody().AddForce(forceVector);
		}
	}

	/// <summary>
	/// Applies one-time setup by character ID: 0 sets the combo bonus duration to 1, 2 raises max
	/// combo by 2, 3 sets the bonus duration to -1, 4 sets score per point to 0, 7 sets life to 1
	/// and raises max combo by 5. Character 6 acts each fixed step instead.
	/// </summary>
	private void InitializeCharacterPower()
	{
		//
		// Initialize character power
		//
		if(GetCharacterID() == 0)
		{						
			gameLogic.GetCombo().SetBonusDuration(1.0f);
		}
		
		if(GetCharacterID() == 2)
		{			
			gameLogic.GetCombo().SetMaxCombo(gameLogic.GetCombo().GetMaxCombo() + 2);
		}
		
		if(GetCharacterID() == 3)
		{
			gameLogic.GetCombo().SetBonusDuration(-1.0f);
		}
		
		if(GetCharacterID() == 4)
		{
			gameLogic.SetScorePerPoint(0);
		}	

		if(GetCharacterID() == 7)
		{
			gameLogic.SetLife(1);
			gameLogic.GetCombo().SetMaxCombo(gameLogic.GetCombo().GetMaxCombo() + 5);
		}	
	}
}
