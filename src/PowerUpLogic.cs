/*
 * Keeps a pool of power-up effects, picks one at random, applies it to the game and undoes it when
 * its time runs out. Initialize fills the inactive pool; GetRandomPowerUp draws from it, taking
 * timed types out, and ActivatePowerUp moves the chosen one into the active list, calls
 * ApplyEffect and shows a UI buff. Update advances each active timer and, once it passes the
 * duration, DeactivatePowerUp puts the power-up back in the pool, calls RemoveEffect and then
 * Reset. FixedUpdate watches whether any power-up is active and fades a music layer when that
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;


public class PowerUpLogic : MonoBehaviour {
	
	/// <summary>
	/// Shared state of one pooled power-up: timer counts seconds while it sits in the active list
	/// and Reset zeroes it, and the duration default of 5 is replaced by every constructor shown.
	/// The return value of ApplyEffect decides whether ActivatePowerUp shows a UI buff, and every
	/// override here returns true.
	/// </summary>
	public abstract class PowerUpBase
	{
		public GameLogic 	gameLogic;
		public float 	duration = 5;
		public float 	timer;
		public bool 	active;
		public PowerUpType powerUpType;

		public abstract bool ApplyEffect();
		public abstract void RemoveEffect();
		public abstract void Reset();
	}

	public class ppPlayerSpeedBoost : PowerUpBase
	{
		//ctor
		public ppPlayerSpeedBoost(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.SPEEDBOOST;
			gameLogic = _gameLogic;
		}

		//overrides
		public override bool ApplyEffect()
		{
			//change player speed
			gameLogic.GetPlayer().SetSpeed(gameLogic.GetPlayer().GetSpeed() + 600.0f);
			gameLogic.GetPlayer().GetRigidBody().drag = 10.0f; //slow the player so they can still control it
			return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{
			// Takes back the 600 added in ApplyEffect, but sets drag to a fixed 6 rather than
			// restoring whatever drag was set before.
			gameLogic.GetPlayer().SetSpeed(gameLogic.GetPlayer().GetSpeed()-600.0f);
			gameLogic.GetPlayer().GetRigidBody().drag = 6.0f;
		}

		public override void Reset()
		{
			timer = 0;
			active = false;
		}


		public override string ToString()
		{
			return "ppPlayerSpeedBoost";
		}
	}

	private class ppPlayerSizeDecrease : PowerUpBase
	{
		//ctor
		public ppPlayerSizeDecrease(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.SIZEDECREASE;
			gameLogic = _gameLogic;
		}
		
		
		//overrides
		public override bool ApplyEffect()
		{
			// Divides the current scale by 1.5, so 1.2 becomes 0.8; RemoveEffect multiplies the
			// then-current scale by 1.5 again.
			gameLogic.GetPlayer().SetPPScale(gameLogic.GetPlayer().GetScale()/1.5f);
			return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{
			
			gameLogic.GetPlayer().SetPPScale(gameLogic.GetPlayer().GetScale()*1.5f);
		}
		
		public override void Reset()
		{
			timer = 0;
			active = false;
		}
		
		
		public override string ToString()
		{
			return "ppPlayerSizeDecrease";
		}
	}

    private class ppRemoveEnemies : PowerUpBase
    {
        //ctor
        public ppRemoveEnemies(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.REMOVEENEMIES;
			gameLogic = _gameLogic;
		}
		//overrides
		public override bool ApplyEffect()
		{
            // Changes nothing itself; returning true still makes ActivatePowerUp show its instant
            // buff.
            return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{
		}
		
		public override void Reset()
		{
			timer = 0;
			active = false;
		}
		
		
		public override string ToString()
		{
			return "ppRemoveEnemies";
		}
    }

    public class ppSpawnPoints : PowerUpBase
    {
        //ctor
        public ppSpawnPoints(float _duration, GameLogic _gameLogic)
        {
            duration = _duration;
            powerUpType = PowerUpType.SPAWNPOINTS;
            gameLogic = _gameLogic;
        }
        //overrides
        public override bool ApplyEffect()
        {
			// Runs for i = 0..6 inclusive, so SpawnPoint is called seven times.
			for(int i = 0 ; i <= 6 ; i ++) 
				gameLogic.SpawnPoint(true ,false, true);

            return true; //make the buff appear
        }

        public override void RemoveEffect()
        {
        }

        public override void Reset()
        {
            timer = 0;
            active = false;
        }


        public override string ToString()
        {
            return "ppSpawnPoints";
        }
    }


    public class ppSpawnRate : PowerUpBase
	{
		//ctor
		public ppSpawnRate(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.SPAWNRATE;
			gameLogic = _gameLogic;
		}
		
		
		//overrides
		public override bool ApplyEffect()
		{
		
			// Sets the GameLogic flag and the flag on each point in the current list; RemoveEffect
			// clears both in the same way.
			gameLogic.SetPPSpawnPowerUp(true);
		  
		    foreach(KeyValuePair<GameObject, BallPoint> pair in gameLogic.GetPointList()) 
			   pair.Value.SetPPSpawnBoost(true);

			
			return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{
			gameLogic.SetPPSpawnPowerUp(false);

			foreach(KeyValuePair<GameObject, BallPoint> pair in gameLogic.GetPointList()) 
				pair.Value.SetPPSpawnBoost(false);
		}
		
		public override void Reset()
		{
			timer = 0;
			active = false;
		}
		
		
		public override string ToString()
		{
			return "ppSpawnRate";
		}
	}

    public class ppRandomDirection : PowerUpBase
    {
        //ctor
        public ppRandomDirection(float _duration, GameLogic _gameLogic)
        {
            duration = _duration;
            powerUpType = PowerUpType.NEWDIRECTION;
            gameLogic = _gameLogic;
        }


        //overrides
        public override bool ApplyEffect()
        {


            // Every enemy and boss in the current lists gets a new direction once; RemoveEffect is
            // empty, so the new directions stay after the power-up ends.
            foreach (KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList())
                pair.Value.SetRandomDirection();
			foreach (KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList())
				pair.Value.SetRandomDirection();

            return true; //make the buff appear
        }

        public override void RemoveEffect()
        {

        }

        public override void Reset()
        {
            timer = 0;
            active = false;
        }


        public override string ToString()
        {
            return "ppRandomDirection";
        }
    }

	public class ppExtraScorePerPoint : PowerUpBase
	{
		//ctor
		public ppExtraScorePerPoint(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.EXTRASCORE;
			gameLogic = _gameLogic;
		}
		
		
		//overrides
		public override bool ApplyEffect()
		{
            // Character ID 4 gets 2 per point instead of 7; RemoveEffect sets fixed values (0 for
            // ID 4, otherwise 5) rather than restoring the previous value, and reads the ID again
            // at that time.
            if (gameLogic.GetPlayer().GetCharacterID() == 4)
                gameLogic.SetScorePerPoint(2);
            else
                gameLogic.SetScorePerPoint(7);
			
			gameLogic.SetPPExtraScore(true);
			
			foreach(KeyValuePair<GameObject, BallPoint> pair in gameLogic.GetPointList()) 
				pair.Value.SetPPExtraScore(true);
			
			return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{
            if (gameLogic.GetPlayer().GetCharacterID() == 4) 
                gameLogic.SetScorePerPoint(0);
            else
                gameLogic.SetScorePerPoint(5);
            gameLogic.SetPPExtraScore(false);
			
			foreach(KeyValuePair<GameObject, BallPoint> pair in gameLogic.GetPointList()) 
				pair.Value.SetPPExtraScore(false);
		}
		
		public override void Reset()
		{
			timer = 0;
			active = false;
		}
		
		
		public override string ToString()
		{
			return "ppExtraScorePerPoint";
		}
	}

	public class ppSlowerEnemies : PowerUpBase
	{
		//ctor
		public ppSlowerEnemies(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.SLOWERENEMIES;
			gameLogic = _gameLogic;
		}
		
		
		//overrides
		public override bool ApplyEffect()
		{
			// Flags the game and each current enemy and boss for the slow effect, then lowers the
			// shared enemy speed by 30; RemoveEffect reverses each step, adding the 30 back.
			gameLogic.SetEnemiesSlowed(true);

			foreach(KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList()) 
				pair.Value.SetPPSlowFx(true);

			foreach(KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList()) 
				pair.Value.SetPPSlowFx(true);
			
			gameLogic.SetEnemySpeed(gameLogic.GetEnemySpeed()-30);
			return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{
			gameLogic.SetEnemiesSlowed(false);

			foreach(KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList()) 
				pair.Value.SetPPSlowFx(false);
			foreach(KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList()) 
				pair.Value.SetPPSlowFx(false);

			gameLogic.SetEnemySpeed(gameLogic.GetEnemySpeed()+30);
		}
		
		public override void Reset()
		{
			timer = 0;
			active = false;
		}
		
		
		public override string ToString()
		{
			return "ppSlowerEnemies";
		}
	}

    public class ppAddLife : PowerUpBase
    {
        //ctor
        public ppAddLife(float _duration, GameLogic _gameLogic)
        {
            duration = _duration;
            powerUpType = PowerUpType.ADDLIFE;
            gameLogic = _gameLogic;
        }


        //overrides
        public override bool ApplyEffect()
        {
            //max 5 lives
            if (gameLogic.GetLife() >= 5)
                return true;

            // Reached only below 5 lives; at 5 or more the method still returns true, so the buff
            // appears without a life being added.
            gameLogic.AddLife(1);
            return true; //make the buff appear
        }

        public override void RemoveEffect()
        {
        }

        public override void Reset()
        {
            timer = 0;
            active = false;
        }


        public override string ToString()
        {
            return "ppAddLife";
        }
    }


	public class ppCanPickEnemies : PowerUpBase
	{
		//ctor
		public ppCanPickEnemies(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.PICKENEMIES;
			gameLogic = _gameLogic;
		}
		
		
		//overrides
		public override bool ApplyEffect()
        {
            // Anything within 1.6 units of the player (enemies, bosses, points, power-ups) is
            // pushed 2 units straight away from it, so an enemy 1.0 unit to the right ends 3.0
            // units to the right; one at exactly the player's position gets a zero direction and
            // stays put.
            foreach (KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList()) //move out of the way
            {
				if(Vector3.Distance(gameLogic.GetPlayer().transform.position, pair.Key.transform.position) < 1.6f)
				{
					Vector3 dir = (pair.Key.transform.position - gameLogic.GetPlayerObject().transform.position).normalized;
					pair.Key.transform.position = pair.Key.transform.position + dir*2.0f;
				}
            }

			foreach (KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList()) //move out of the way
			{
				if(Vector3.Distance(gameLogic.GetPlayer().transform.position, pair.Key.transform.position) < 1.6f)
				{
					Vector3 dir = (pair.Key.transform.position - gameLogic.GetPlayerObject().transform.position).normalized;
					pair.Key.transform.position = pair.Key.transform.position + dir*2.0f;
				}
			}

			foreach (KeyValuePair<GameObject, BallPoint> pair in gameLogic.GetPointList()) //move out of the way
			{
				if(Vector3.Distance(gameLogic.GetPlayer().transform.position, pair.Key.transform.position) < 1.6f)
				{
					Vector3 dir = (pair.Key.transform.position - gameLogic.GetPlayerObject().transform.position).normalized;
					pair.Key.transform.position = pair.Key.transform.position + dir*2.0f;
				}
			}

			foreach (KeyValuePair<GameObject, BallPowerUp> pair in gameLogic.GetPowerUpList()) //move out of the way
			{
				if(Vector3.Distance(gameLogic.GetPlayer().transform.position, pair.Key.transform.position) < 1.6f)
				{
					Vector3 dir = (pair.Key.transform.position - gameLogic.GetPlayerObject().transform.position).normalized;
					pair.Key.transform.position = pair.Key.transform.position + dir*2.0f;
				}
			}
		
			// Grows the player by 1.5 after the push and raises enemy speed by 120 below;
			// RemoveEffect undoes each with the inverse factor or offset.
			gameLogic.GetPlayer().SetPPScale(gameLogic.GetPlayer().GetScale()*1.5f);

			gameLogic.SetCanPickEnemies(true);
			foreach(KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList()) 
				pair.Value.SetPPOverLay(true);
			foreach(KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList()) 
				pair.Value.SetPPOverLay(true);

			//increase the enemy speed by making it faster
			gameLogic.SetEnemySpeed(gameLogic.GetEnemySpeed()+120);
			
			return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{
			gameLogic.GetPlayer().SetPPScale(gameLogic.GetPlayer().GetScale()/1.5f);
			gameLogic.SetCanPickEnemies(false);
			
			foreach(KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList()) 
				pair.Value.SetPPOverLay(false);
			foreach(KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList()) 
				pair.Value.SetPPOverLay(false);

			gameLogic.SetEnemySpeed(gameLogic.GetEnemySpeed()-120);
		}
		
		public override void Reset()
		{
			timer = 0;
			active = false;
		}

		public override string ToString()
		{
			return "ppCanPickEnemies";
		}
	}
	
	public class ppEnemiesCanPick : PowerUpBase
	{
		//ctor
		public ppEnemiesCanPick(float _duration, GameLogic _gameLogic)
		{
			duration 	= _duration;
			powerUpType = PowerUpType.ENEMIESPICK;
			gameLogic = _gameLogic;
		}
		
		
		//overrides
		public override bool ApplyEffect()
		{
	
			// Sets the GameLogic flag and the flag of each current enemy and boss; RemoveEffect
			// clears them in the same way.
			gameLogic.SetEnemiesCanPick(true);

			foreach(KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList()) 
				pair.Value.SetPPEnemiesCanPick(true);

			foreach(KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList()) 
				pair.Value.SetPPEnemiesCanPick(true);

			return true; //make the buff appear
		}
		
		public override void RemoveEffect()
		{

			gameLogic.SetEnemiesCanPick(false);
			
			foreach(KeyValuePair<GameObject, BallEnemy> pair in gameLogic.GetEnemyList()) 
				pair.Value.SetPPEnemiesCanPick(false);

			foreach(KeyValuePair<GameObject, BallEnemyBoss> pair in gameLogic.GetEnemyBossList()) 
				pair.Value.SetPPEnemiesCanPick(false);
		}
		
		public override void Reset()
		{
			timer = 0;
			active = false;
		}

		public override string ToString()
		{
			return "ppEnemiesCanPick";
		}
	}

	/// <summary>
	/// Values follow declaration order from NONE = 0, so inserting a member changes the numbers of
	/// all members after it.
	/// </summary>
	public enum PowerUpType
	{
		NONE = 0,
		SPEEDBOOST,
		SIZEDECREASE,
		SPAWNRATE,
		EXTRASCORE,
		SLOWERENEMIES,
		PICKENEMIES,
		ENEMIESPICK,
        REMOVEENEMIES,
        SPAWNPOINTS,
		NEWDIRECTION,
        ADDLIFE
	}

	/// <summary>
	/// Pool that GetRandomPowerUp draws from; timed types leave it while running, while
	/// REMOVEENEMIES, SPAWNPOINTS, NEWDIRECTION and ADDLIFE never leave it.
	/// </summary>
	private List<PowerUpBase> inactivePowerupList = new List<PowerUpBase>();
	/// <summary>
	/// Power-ups whose timers Update advances; the zero-duration types pass through for a single
	/// unpaused frame.
	/// </summary>
	private List<PowerUpBase> activePowerupList = new List<PowerUpBase>();

	private UIBuffManager buffManager;
	public GameLogic gameLogic;

	/// <summary>
	/// Power-up state seen by the previous FixedUpdate, used to react only to changes.
	/// </summary>
	public bool oldStatePPEnabled;

	public void ActivatePowerUp(PowerUpBase _powerUpBase, Vector3 _position)
	{
		// Added before ApplyEffect, so GetIsPowerUpEnabled already returns true while the effect
		// is applied.
		activePowerupList.Add(_powerUpBase);
				
		bool show = _powerUpBase.ApplyEffect();
		
		if(show)
			CreateUIBuff(_powerUpBase, _position);
		
	}


	public PowerUpBase GetRandomPowerUp()
	{
		// Returns null only before Initialize, since the four instant types always stay in the
		// pool.
		if(inactivePowerupList.Count < 1)
			return null;
		
		int index = Random.Range(0, inactivePowerupList.Count);

		PowerUpBase powerUpBase = inactivePowerupList[index];

        // A drawn ADDLIFE is redrawn half the time, and the redraw can land on it again; with 11
        // in the pool its chance drops from 1/11 (9.1%) to 1/22 + 1/242, about 5.0%.
        if (powerUpBase.powerUpType == PowerUpType.ADDLIFE)
        {
            if (Random.Range(0, 2) == 0)
            {
                index = Random.Range(0, inactivePowerupList.Count);
                powerUpBase = inactivePowerupList[index];
            }
        }

        // Timed types leave the pool until DeactivatePowerUp returns them, so the same timed
        // power-up cannot be drawn while it runs; instant types stay.
        if (powerUpBase.powerUpType != PowerUpType.REMOVEENEMIES &&
            powerUpBase.powerUpType != PowerUpType.SPAWNPOINTS &&
			powerUpBase.powerUpType != PowerUpType.NEWDIRECTION &&
            powerUpBase.powerUpType != PowerUpType.ADDLIFE)
        {
            inactivePowerupList.Remove(powerUpBase);
        }

		 
		return powerUpBase;
	}


	private void DeactivatePowerUp(PowerUpBase _powerUp)
	{
		// Goes back to the pool before RemoveEffect (an instant one never left it). Reset clears the
		// timer so the next use runs for its full duration.
		if(!inactivePowerupList.Contains(_powerUp))
			inactivePowerupList.Add(_powerUp);
		activePowerupList.Remove(_powerUp);
		_powerUp.RemoveEffect();
		_powerUp.Reset();
	}

	public void Initialize()
	{
		// Must run before the other methods: Update does nothing while gameLogic is null and the
		// pool starts empty. Durations are in seconds, and the zero-duration types end on the
		// first unpaused Update.
		gameLogic = GetComponent<GameLogic>();
		buffManager = GetComponent<UIBuffManager>();
        inactivePowerupList.Add(new ppPlayerSpeedBoost(9.0f, gameLogic));
        inactivePowerupList.Add(new ppPlayerSizeDecrease(6.0f, gameLogic));
        inactivePowerupList.Add(new ppSpawnRate(8.0f, gameLogic));
        inactivePowerupList.Add(new ppExtraScorePerPoint(13.0f, gameLogic));
        inactivePowerupList.Add(new ppSlowerEnemies(7.0f, gameLogic));
        inactivePowerupList.Add(new ppCanPickEnemies(7.0f, gameLogic));
        inactivePowerupList.Add(new ppEnemiesCanPick(4.0f, gameLogic));
        inactivePowerupList.Add(new ppRemoveEnemies(0.0f, gameLogic));
        inactivePowerupList.Add(new ppSpawnPoints(0.0f, gameLogic));
		inactivePowerupList.Add(new ppRandomDirection(0.0f, gameLogic));
        inactivePowerupList.Add(new ppAddLife(0.0f, gameLogic));
	}
	
	private void Update()
	{
		if(gameLogic == null)
			return;
		// Pausing freezes all timers, so paused time does not count towards any duration.
		if(gameLogic.IsPaused())
			return;

		
		if(activePowerupList.Count > 0)
		{
			for(int i = 0 ; i < activePowerupList.Count ; i ++)
			{
				PowerUpBase activePowerup = activePowerupList[i];
				activePowerup.timer += Time.deltaTime;
				
				
				if(activePowerup.timer > activePowerup.duration)
				{
					DeactivatePowerUp(activePowerup);
					// DeactivatePowerUp removes the entry at i and shifts the next one into its
					// place, so i is stepped back to visit it.
					i--;
				}
			}
		}
	}

	private void FixedUpdate()
	{
		// Acts only on a change between no active power-up and at least one, calling
		// CreateFadeEffect on the powerUp music layer with (0.5, 1.5) on the way in and (0.15,
		// 2.0) on the way out.
		bool isPowerUpState = GetIsPowerUpEnabled();
		if(isPowerUpState != oldStatePPEnabled)
		{
			if(isPowerUpState == true)
				gameLogic.GetMusicManager().CreateFadeEffect(MusicManager.MusicLayer.powerUp, 0.5f, 1.5f);
			else
				gameLogic.GetMusicManager().CreateFadeEffect(MusicManager.MusicLayer.powerUp, 0.15f, 2.0f);

			oldStatePPEnabled = isPowerUpState;
		}
	}

	public bool GetIsPowerUpEnabled()
	{
		// True from the moment ActivatePowerUp adds a power-up until the last active one is
		// deactivated.
		if(activePowerupList.Count > 0)
			return true;
		
		return false;
	}

	private void CreateUIBuff(PowerUpBase _powerUp, Vector3 _powerUpPosition)
	{
		
		// PICKENEMIES, ENEMIESPICK and the default case all pass the duration to AddBuff; the four
		// zero-duration types use AddInstantBuff, which takes no duration.
		switch(_powerUp.powerUpType)
		{
		case PowerUpType.PICKENEMIES:
			buffManager.AddBuff(_powerUp.powerUpType, _powerUp.duration, _powerUpPosition);
			break;
			
		case PowerUpType.ENEMIESPICK:
			buffManager.AddBuff(_powerUp.powerUpType, _powerUp.duration, _powerUpPosition);
			break;

        case PowerUpType.REMOVEENEMIES:
            buffManager.AddInstantBuff(_powerUp.powerUpType, _powerUpPosition);
            break;

        case PowerUpType.SPAWNPOINTS:
            buffManager.AddInstantBuff(_powerUp.powerUpType, _powerUpPosition);
            break;
		case PowerUpType.NEWDIRECTION:
			buffManager.AddInstantBuff(_powerUp.powerUpType, _powerUpPosition);
			break;

        case PowerUpType.ADDLIFE:
            buffManager.AddInstantBuff(_powerUp.powerUpType, _powerUpPosition);
            break;

		default:
			buffManager.AddBuff(_powerUp.powerUpType, _powerUp.duration, _powerUpPosition);
			break;
		}
	}
}
