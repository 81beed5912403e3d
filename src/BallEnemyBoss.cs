using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The big Grumpy that GameLogic spawns every eleventh time. It behaves like any BallEnemy; only
/// the lists it leaves on destruction are GameLogic's boss lists.
/// </summary>
public class BallEnemyBoss : BallEnemy {

	protected override void RemoveFromEnemyList() {
		gameLogic.GetEnemyBossList().Remove(new KeyValuePair<GameObject, BallEnemyBoss>(gameObject, this));
	}

	protected override void AddToEnemyDestroyList() {
		gameLogic.GetEnemyBossDestroyList().Add(this);
	}
}
