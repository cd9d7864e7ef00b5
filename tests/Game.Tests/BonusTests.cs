// Bonuses: a pickup that the player flies over changes the player's state.
using UnityEngine;
using Xunit;

public class BonusTests
{
	static int State(string what)
	{
		player_controller p = player_controller.s_instance;
		switch (what) {
		case "health": return (int)p.health;
		case "lives": return p.lifes_cnt;
		case "coins": return player_controller.s_player_coins;
		case "cannon": return p.weapon_upgrade;
		}
		return p.special_weapons[(int)eSpecialWeaponType.SW_SHIELD].upgrade;
	}

	[Theory]
	[InlineData(eBonusType.BONUS_HEALTH, "health", 80, 100)]
	[InlineData(eBonusType.BONUS_LIFE, "lives", 4, 4)]
	[InlineData(eBonusType.BONUS_COIN_50, "coins", 100, 150)]
	[InlineData(eBonusType.BONUS_WEAPON, "cannon", 0, 1)]
	[InlineData(eBonusType.BONUS_SW_SHIELD, "shield", 1, 2)]
	public void BonusAheadIsPickedUpWhenThePlayerReachesIt(eBonusType type, string what, int before, int after)
	{
		TestEngine.Reset();
		player_controller p = TestEngine.Mission();
		p.health = before;
		p.lifes_cnt = before;
		player_controller.s_player_coins = before;
		p.weapon_upgrade = before;
		p.special_weapons[(int)eSpecialWeaponType.SW_SHIELD].upgrade = before;
		TestEngine.Click("Resume");

		BonusManager.s_instance.SpawnBonus(type, p.transform.position + new Vector3(0, 10, 30), false, false);
		TestEngine.Frames(1);
		Assert.Equal(before, State(what));
		TestEngine.Frames(90);
		Assert.Equal(after, State(what));
		Assert.Empty(EngineHost.Errors);
	}
}
