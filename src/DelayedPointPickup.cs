using UnityEngine;

/**
 * Class holding the setting for a delayed point pickup
 */
public class DelayedPointPickup {
	/// <summary>
	/// Unset flags stay false and ballPoint stays null until a caller fills them in.
	/// </summary>
	public BallPoint ballPoint; // the point pickup to spawn
	public bool spawnPP; // spawn a powerup
	public bool spawnEnemy = false; // spawn an enemy (pimple/nipple)
	public bool spawnPoint; // spawn a point
	public bool playFx; // spawn particles
}
