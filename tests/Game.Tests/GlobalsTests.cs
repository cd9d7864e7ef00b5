using UnityEngine;
using Xunit;

// Level loading, checkpoints, scores and statistics as globals keeps them.
public class GlobalsTests
{
	static void Reset()
	{
		TestEngine.Reset();
		globals.s_game_mode = (int)eGameMode.GM_ARCADE;
		globals.s_difficulty = 0;
		globals.s_load_check_point = false;
		for (int level = 0; level <= 26; level++)
		{
			int ix = level;
			EngineHost.RegisterScene(ix, "scene " + ix, () => {
				if (ix == 4)
					new GameObject("empty").AddComponent<gui_empty_scene>();
			});
		}
		EngineHost.Start(3);
	}

	// Through the empty scene, which shows "Loading..." and then loads the level; or straight.
	[Fact]
	public void LoadLevelMyGoesThroughTheEmptySceneOrStraight()
	{
		Reset();
		globals.LoadLevelMy(globals.s_gameover_level_ix);
		TestEngine.Frames(1);
		Assert.Equal(4, Application.loadedLevel);
		TestEngine.Frames(10);
		Assert.Equal(25, Application.loadedLevel);

		globals.LoadLevelMy(3, false);
		TestEngine.Frames(1);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Empty(EngineHost.Errors);
	}

	// Each mode keeps its own checkpoint, scores and totals; the mode last played is remembered,
	// and a checkpoint load goes to the loading screen of the checkpoint's mission.
	[Fact]
	public void GameModesKeepTheirOwnKeys()
	{
		Reset();
		foreach (eGameMode mode in new[] { eGameMode.GM_ARCADE, eGameMode.GM_SURVIVE })
		{
			globals.s_game_mode = (int)mode;
			globals.LoadLevelMy(mode == eGameMode.GM_ARCADE ? 7 : 11, false);
			PlayerPrefs.SetInt("level_ix" + globals.GetGMSufix(), mode == eGameMode.GM_ARCADE ? 8 : 12);
			globals.s_mission_score = mode == eGameMode.GM_ARCADE ? 1000 : 300;
			globals.SaveHighScores();
		}
		Assert.Equal(1, globals.LoadLastPlayedGameMode());
		Assert.Equal(8, globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE));
		Assert.Equal(12, globals.LoadCheckpointLevelIndex(eGameMode.GM_SURVIVE));
		Assert.Equal(1000, PlayerPrefs.GetInt(globals.GetScoreID(1, 0, 0)));
		Assert.Equal(0, PlayerPrefs.GetInt(globals.GetScoreID(1, 1, 0)));
		Assert.Equal(300, PlayerPrefs.GetInt(globals.GetTotalScoreID(1, 0)));
		Assert.Equal(1000, PlayerPrefs.GetInt(globals.GetTotalScoreID(0, 0)));

		globals.ClearCheckpoint(eGameMode.GM_ARCADE);
		Assert.Equal(-1, globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE));
		Assert.Equal(12, globals.LoadCheckpointLevelIndex(eGameMode.GM_SURVIVE));

		globals.LoadCheckpointAndLevel();
		TestEngine.Frames(10);
		Assert.True(globals.s_load_check_point);
		Assert.Equal(11, Application.loadedLevel);
		Assert.Equal(3, globals.s_mission_ix);
	}

	// Destroyed over spawned enemies in whole percent; none spawned reads 0. A mission's end keeps
	// the best percentage.
	[Theory]
	[InlineData(0, 0, 0)]
	[InlineData(3, 1, 33)]
	[InlineData(8, 6, 75)]
	public void KillPercentage(int spawned, int destroyed, int expected)
	{
		Reset();
		globals.LoadLevelMy(5, false);
		globals.s_spawned_enemies_count = spawned;
		globals.s_destroyed_enemies_count = destroyed;
		Assert.Equal(expected, globals.GetKillPercentage());
		PlayerPrefs.SetInt(globals.GetKillPercentageID(0, 0, 0), 50);
		globals.SaveHighScores();
		Assert.Equal(Mathf.Max(50, expected), globals.s_game_mode_save_data.kill_percentage_high);
	}
}
