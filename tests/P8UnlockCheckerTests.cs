/*
 * Checks that P8UnlockChecker reports the unlock only once every power-up type but NONE has been
 * picked. Each other type is picked twice and the check stays false until ADDLIFE, the one held
 * back, is added.
 */
using System;
using Xunit;

public class P8UnlockCheckerTests {

	/// <summary>
	/// Sets only the type; its effect methods do nothing.
	/// </summary>
	class Picked : PowerUpLogic.PowerUpBase {
		public Picked(PowerUpLogic.PowerUpType _type) { powerUpType = _type; }
		public override bool ApplyEffect() { return false; }
		public override void RemoveEffect() {}
		public override void Reset() {}
	}

	[Fact]
	public void UnlocksOnlyOnceEveryTypeWasPicked() {
		P8UnlockChecker checker = new P8UnlockChecker();
		foreach (PowerUpLogic.PowerUpType type in Enum.GetValues(typeof(PowerUpLogic.PowerUpType))) {
			if (type == PowerUpLogic.PowerUpType.NONE || type == PowerUpLogic.PowerUpType.ADDLIFE) {
				continue;
			}
			checker.PickedPowerUp(new Picked(type));
			checker.PickedPowerUp(new Picked(type));
		}
		Assert.False(checker.CheckPlayer8Unlocked());
		checker.PickedPowerUp(new Picked(PowerUpLogic.PowerUpType.ADDLIFE));
		Assert.True(checker.CheckPlayer8Unlocked());
	}
}
