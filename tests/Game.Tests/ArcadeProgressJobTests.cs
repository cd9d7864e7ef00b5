// The jobs of an Arcade mission after the start, run through the player: the pause menu and its shop, damage and game
// over, checkpoints, victory. Each starts from a saved game of mission 1 (the tutorial seen), loaded by the main
// menu's Continue and the saved game slot's Continue; the mission opens paused with the pause menu.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ArcadeProgressJobTests
{
	// The level's checkpoints are at z 200 and 420; a save made in portrait at the second one holds z 424.
	const string Load = PlayerRun.Boot + PlayerRun.Continue;

	// With 650 coins the shop sells the cannon for 300 and, with 350 left, refuses the turret at 400; Resume plays on.
	// On a phone a tap beside the HUD's top strip does nothing, a tap on it pauses, and so does Menu; on a desktop
	// Escape. The pause opens the menu as "Paused", and its Exit to menu returns to the main menu.
	[Theory]
	[InlineData("", "tap 240 50\ntap 40 50\nclick Resume\nkey Menu")]
	[InlineData("--platform WindowsPlayer --screen 1280x720", "key Escape")]
	public void PauseMenuShopSellsForCoinsResumesAndExits(string args, string pauses)
	{
		string output = PlayerRun.Run(Load + "\nclick Cannon   300\nclick Turret   400\nclick Resume\nframes 30\n" + pauses + "\nclick Exit to menu\nframes 40",
			args, seed: PlayerRun.Save(6, 200, "i\tplayer_coins\t650\n"));
		string[] f = PlayerRun.Frames(output);
		Assert.Contains("\"Coins: 650\"", f[4]);
		Assert.Contains("\"Coins: 350\"", f[5]);
		Assert.Matches("\"Turret   400\" disabled\n", f[5]);
		Assert.Contains("\"Coins: 350\"", f[6]);
		Assert.DoesNotContain("\"Resume\"", f[7] + f[8]);
		string[] steps = pauses.Split('\n');
		for (int i = 0; i < steps.Length; i++) {
			bool paused = steps[i].StartsWith("key") || steps[i] == "tap 40 50";
			Assert.True(paused == f[9 + i].Contains("\"Paused\""), steps[i] + ": " + f[9 + i]);
		}
		Assert.StartsWith("3 ", f.Last());
		Assert.Contains("\"New Game\"", f.Last());
		Assert.DoesNotContain("  error ", output);
	}

	static readonly Regex s_health_bar = new Regex("DrawTexture \\(\\d+,52 \\d+x16\\)");

	// On Hard at the second checkpoint with two lives and a score of 5000: enemy fire shows on the health bar (it
	// covers the missing health), a lost life fills it again, the second loss opens the game over scene; Retry goes
	// back to the checkpoint (paused, with the saved score); the next game over's Exit to menu opens the name entry.
	[Fact]
	public void EnemyFireCostsLivesUntilGameOverWhoseRetryAndExitWork()
	{
		string play = "\nclick Resume" + string.Concat(Enumerable.Repeat("\nframes 30", 30));
		string output = PlayerRun.Run(Load + play + "\nclick Retry\nframes 40" + play + "\nclick Exit to menu\nframes 40",
			seed: PlayerRun.Save(6, 424, "i\tdifficulty\t2\ni\tplayer_lifes_cnt\t2\ni\tplayer_score\t5000\n"));
		string[] f = PlayerRun.Frames(output);
		int hit = Array.FindIndex(f, x => s_health_bar.IsMatch(x)), over = Array.FindIndex(f, x => x.StartsWith("25 "));
		Assert.InRange(Array.FindIndex(f, hit, x => !s_health_bar.IsMatch(x)), hit + 1, over - 1);
		Assert.Contains("\"Game Over\"", f[over]);
		Assert.Contains("\"Retry\"", f[over]);
		int retry = Array.FindIndex(f, over, x => x.StartsWith("6 "));
		Assert.Contains("\"Mission 1 - Green Valley\"", f[retry]);
		Assert.Contains("GUIText gui_score \"5000\"", f[retry]);
		Assert.Contains(f.Skip(retry), x => x.StartsWith("25 "));
		Assert.StartsWith("3 ", f.Last());
		Assert.Contains("\"New High Score\"", f.Last());
		Assert.DoesNotContain("  error ", output);
	}

	// Cannon twice, a life and a shield bought, the second checkpoint passed, the player quit: a new start's Continue
	// brings the mission back there with the coins and score saved at the checkpoint, the cannon at its top level and
	// four lives (the shop has nothing more of either to sell).
	[Fact]
	public void ACheckpointPassedKeepsScoreCoinsLivesAndUpgradesForContinue()
	{
		string prefs = PlayerRun.NewPrefs(PlayerRun.Save(6, 200, "i\tplayer_coins\t2000\ni\tplayer_score\t5000\n"));
		string first = PlayerRun.Run(Load + "\nclick Cannon   300\nclick Cannon   300\nclick Lifes   600\nclick Shield   150\nclick Resume\nframes 460", "", prefs);
		string saved = PlayerRun.Saved;
		string again = PlayerRun.Last(PlayerRun.Run(Load, "", prefs));
		File.Delete(prefs);
		Assert.Contains("GUIText gui_info_text \"Checkpoint\"", PlayerRun.Last(first));
		Assert.Matches("\nf\tcamera_pos_z\t42\\d", saved);
		Assert.Contains("i\tsw_shield\t1\n", saved);
		string coins = PlayerRun.Pref(saved, "player_coins"), score = PlayerRun.Pref(saved, "player_score");
		Assert.True(int.Parse(coins) > 500, coins);
		Assert.StartsWith("scene 6 ", again);
		Assert.Contains("\"Coins: " + coins + "\"", again);
		Assert.Contains("GUIText gui_score \"" + score + "\"", again);
		Assert.Contains("\"Cannon   -\" disabled", again);
		Assert.Contains("\"Lifes   -\" disabled", again);
		Assert.DoesNotContain("  error ", first);
	}

	// Mission 1 won from its second checkpoint: the victory scene shows the mission's score (saved with the
	// checkpoint's statistics) and kill share; Continue opens mission 2, paused, with the score kept; mission select
	// then offers mission 2. The end of the game after the last mission and its harder replay:
	// ServicesJobTests.EndOfGameSceneCyclesItsArtworkAndItsButtonsDoWhatTheySay.
	[Fact]
	public void VictoryShowsTheResultAndContinueOpensTheNextMissionNowUnlocked()
	{
		string output = PlayerRun.Run(Load + "\nclick Resume\nframes 900\nclick Continue\nframes 40\nclick Exit to menu\nframes 40\nclick New Game\nframes 20"
			+ "\ndrag 240 500 240 300 10\nframes 20", seed: PlayerRun.Save(6, 424, "i\tplayer_score\t5000\ni\tstats_mission_score\t120\n"));
		string[] f = PlayerRun.Frames(output);
		Assert.StartsWith("26 ", f[6]);
		Assert.Contains("\"Mission Completed\"", f[6]);
		Assert.Contains("\"Score: 120\"", f[6]);
		Assert.Matches("\"Killed: \\d+ %\"", f[6]);
		Assert.StartsWith("8 ", f[8]);
		Assert.Contains("\"Mission 2 - River Crossing\"", f[8]);
		Assert.Contains("GUIText gui_score \"5000\"", f[8]);
		Assert.Contains("\"Mission 2 - River Crossing\"", f.Last());
		Assert.Matches("\"Start\"\n", f.Last());
		Assert.DoesNotContain("  error ", output);
	}

	// With keys only (the arrows turn key mode on and move the focus, Return presses): the pause menu's last button,
	// Resume, plays on from the second checkpoint, and the victory screen's Continue opens mission 2.
	[Fact]
	public void PauseMenuAndVictoryWorkWithKeys()
	{
		string output = PlayerRun.Run(Load + string.Concat(Enumerable.Repeat("\nkey DownArrow\nframes 3", 16)) + "\nkey Return\nframes 900\nkey Return\nframes 40",
			seed: PlayerRun.Save(6, 424));
		Assert.StartsWith("scene 8 ", PlayerRun.Last(output));
		Assert.DoesNotContain("  error ", output);
	}
}
