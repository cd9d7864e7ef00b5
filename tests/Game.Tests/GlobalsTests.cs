using UnityEngine;
using Xunit;

// Scores and statistics as globals keeps them.
public class GlobalsTests
{
	// Destroyed over spawned enemies in whole percent; none spawned reads 0. A mission's end keeps
	// the best percentage.
	[Theory]
	[InlineData(0, 0, 0)]
	[InlineData(3, 1, 33)]
	public void KillPercentage(int spawned, int destroyed, int expected)
	{
		TestEngine.Reset();
		TestEngine.Scene(() => new GameObject("globals").AddComponent<globals>());
		globals.s_game_mode = (int)eGameMode.GM_ARCADE;
		globals.s_difficulty = globals.s_mission_ix = 0;
		globals.s_spawned_enemies_count = spawned;
		globals.s_destroyed_enemies_count = destroyed;
		Assert.Equal(expected, globals.GetKillPercentage());
		PlayerPrefs.SetInt(globals.GetKillPercentageID(0, 0, 0), 50);
		globals.SaveHighScores();
		Assert.Equal(Mathf.Max(50, expected), globals.s_game_mode_save_data.kill_percentage_high);
		Assert.Empty(EngineHost.Errors);
	}
}
