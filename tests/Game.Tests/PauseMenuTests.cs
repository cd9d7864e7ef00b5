// The mission's pause menu and the HUD strip that opens it.
using UnityEngine;
using Xunit;

public class PauseMenuTests
{
	[Fact]
	public void ShopSellsAnUpgradeForItsPriceAndRefusesItWithoutEnoughCoins()
	{
		TestEngine.Reset();
		player_controller player = TestEngine.Mission();
		player_controller.s_player_coins = 500;
		TestEngine.Frames(1);

		TestEngine.Click("Cannon   300");
		Assert.Equal(200, player_controller.s_player_coins);
		Assert.Equal(1, player.weapon_upgrade);

		TestEngine.Click("Cannon   300");
		Assert.Equal(200, player_controller.s_player_coins);
		Assert.Equal(1, player.weapon_upgrade);
		Assert.Empty(EngineHost.Errors);
	}

	// The strip's quad is hit-tested in the GUI camera's space, with the touch's x taken 1.5 times.
	[Theory]
	[InlineData(40, 50, true)]
	[InlineData(240, 50, false)]
	[InlineData(40, 300, false)]
	public void TapOnThePauseStripPausesTheMission(float x, float y, bool paused)
	{
		TestEngine.Reset();
		player_controller player = TestEngine.Mission();
		TestEngine.Click("Resume");
		Assert.False(player_controller.s_paused);

		EngineHost.QueueTap(new Vector2(x, y));
		TestEngine.Frames(2);
		Assert.Equal(paused, player_controller.s_paused);
		Assert.Equal(paused, player.gui_pause_menu.active);
		Assert.Empty(EngineHost.Errors);
	}
}
