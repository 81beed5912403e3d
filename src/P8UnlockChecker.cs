/*
 * Tracks which of eleven power-up types have been picked and reports when all of them have been.
 * PickedPowerUp sets one flag per type, and nothing clears them, so picking a type again changes
 * nothing. CheckPlayer8Unlocked returns true only once all eleven are set, and ToString lists
 * every flag for logging.
 */
using UnityEngine;
using static PowerUpLogic;


public class P8UnlockChecker
{
	private bool ADDLIFE = false;
	private bool ENEMIESPICK = false;
	private bool EXTRASCORE= false;
	private bool NEWDIRECTION= false;
	private bool PICKENEMIES = false;
	private bool REMOVEENEMIES= false;
	private bool SIZEDECREASE = false;
	private bool SLOWERENEMIES= false;
	private bool SPAWNPOINTS= false;
	private bool SPAWNRATE = false;
	private bool SPEEDBOOST = false;

    public bool CheckPlayer8Unlocked()
    {    
       // All eleven flags must be true; a single missing type keeps this false.
       if ( ADDLIFE &&  ENEMIESPICK && EXTRASCORE && NEWDIRECTION && PICKENEMIES && REMOVEENEMIES && SIZEDECREASE 
		 && SLOWERENEMIES && SPAWNPOINTS && SPAWNRATE && SPEEDBOOST )
        {
            return true;
        }

        return false;
    }

    public void PickedPowerUp(PowerUpBase _powerUpBase)
    {
        switch (_powerUpBase.powerUpType)
        {
            case PowerUpType.ADDLIFE: ADDLIFE = true; break;
			case PowerUpType.ENEMIESPICK: ENEMIESPICK = true; break;
			case PowerUpType.EXTRASCORE: EXTRASCORE = true; break;
		    case PowerUpType.NEWDIRECTION: NEWDIRECTION = true; break;
			case PowerUpType.PICKENEMIES: PICKENEMIES = true; break;
			case PowerUpType.REMOVEENEMIES: REMOVEENEMIES = true; break;
			case PowerUpType.SIZEDECREASE: SIZEDECREASE = true; break;
			case PowerUpType.SLOWERENEMIES: SLOWERENEMIES = true; break;
			case PowerUpType.SPAWNPOINTS: SPAWNPOINTS = true; break;
			case PowerUpType.SPAWNRATE: SPAWNRATE = true; break;
			case PowerUpType.SPEEDBOOST: SPEEDBOOST = true; break;
            // Types outside the eleven are logged and leave every flag unchanged.
            default: Debug.Log("[P8UnlockChecker.PickedPowerUp] ERROR: Unknown type."); break;
        }
    }

    public string ToString()
    {
        // Each flag appears as NAME[True] or NAME[False], in declaration order.
        return "[P8UnlockChecker.ToString]" 
		+ " ADDLIFE[" + ADDLIFE + "]"
		+ " ENEMIESPICK[" + ENEMIESPICK + "]"
		+ " EXTRASCORE[" + EXTRASCORE + "]"
		+ " NEWDIRECTION[" + NEWDIRECTION + "]"
		+ " PICKENEMIES[" + PICKENEMIES + "]"
		+ " REMOVEENEMIES[" + REMOVEENEMIES + "]"
		+ " SIZEDECREASE[" + SIZEDECREASE + "]"
		+ " SLOWERENEMIES[" + SLOWERENEMIES + "]"
		+ " SPAWNPOINTS[" + SPAWNPOINTS + "]"
		+ " SPAWNRATE[" + SPAWNRATE + "]"
		+ " SPEEDBOOST[" + SPEEDBOOST + "]";
    }
}
