// The mission level as the program builds it, played without a hand on the controls.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests
{
	// An Arcade mission on Easy. The plane stays on the camera's line, where the waves cross, the first turret
	// stands and the boss drives.
	[Fact]
	public void MissionPlaysThroughItsWavesCheckpointsAndBossToVictory()
	{
		TestEngine.Reset();
		globals.s_game_mode = (int)eGameMode.GM_ARCADE;
		globals.s_difficulty = 0;
		TestEngine.Mission();
		EngineHost.RegisterScene(globals.s_victory_level_ix, "victory", () => new GameObject("victory"));
		int spawned = globals.s_spawned_enemies_count, destroyed = globals.s_destroyed_enemies_count;
		TestEngine.Click("Resume");

		List<int> checkpoints = new List<int>();
		for (int i = 0; i < 2000 && Application.loadedLevel == 0; i++) {
			TestEngine.Frames(1);
			int z = (int)PlayerPrefs.GetFloat("camera_pos_z", 0);
			if (z != 0 && !checkpoints.Contains(z))
				checkpoints.Add(z);
		}
		Assert.Equal(globals.s_victory_level_ix, Application.loadedLevel);
		Assert.Equal(new[] { 200, 420 }, checkpoints.ConvertAll(z => z / 10 * 10));
		Assert.Equal(15, globals.s_spawned_enemies_count - spawned);
		Assert.True(globals.s_destroyed_enemies_count - destroyed >= 12);
		Assert.Equal(10, player_controller.s_player_score);
		Assert.Empty(EngineHost.Errors);
	}
}
