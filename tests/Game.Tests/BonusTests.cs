// Bonuses: a pickup that the player flies over changes the player's state.
using UnityEngine;
using Xunit;

public class BonusTests
{
	// Two lives ahead of a player with three: the first is picked up, the second is capped at four.
	[Fact]
	public void LifeBonusesAheadArePickedUpUpToTheCap()
	{
		TestEngine.Reset();
		player_controller p = TestEngine.Mission();
		p.lifes_cnt = 3;
		TestEngine.Click("Resume");

		BonusManager.s_instance.SpawnBonus(eBonusType.BONUS_LIFE, p.transform.position + new Vector3(0, 10, 30), false, false);
		BonusManager.s_instance.SpawnBonus(eBonusType.BONUS_LIFE, p.transform.position + new Vector3(0, 10, 40), false, false);
		TestEngine.Frames(1);
		Assert.Equal(3, p.lifes_cnt);
		TestEngine.Frames(90);
		Assert.Equal(player_controller.s_max_lifes_cnt, p.lifes_cnt);
		Assert.Empty(EngineHost.Errors);
	}
}
