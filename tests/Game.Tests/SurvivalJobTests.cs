// The jobs of Survival mode, run through the player as a person does: opening and starting it, its waves, its
// checkpoints with Continue and the level end, and its scores and saves kept apart from Arcade's.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SurvivalJobTests
{
	// Survival opens once the Arcade missions are done. These keys are the ones the game writes then: VersionCode at
	// the first start, and at the end of Arcade's last mission (player_controller.SaveCheckpointStatic(true)) the
	// unlocked index past the last mission, the Arcade checkpoint wrapped to mission 1's level and its difficulty up by 3.
	const string ArcadeDone = "i\tVersionCode\t2\ni\tMissionUnlockedIx\t10\ni\tlevel_ix\t5\ni\tdifficulty\t3\n";

	// New Game in Survival (with a difficulty, or "" for Easy), the tutorial pages of the first start, the mission.
	static string Start(string difficulty, string then = "\nframes 20")
	{
		return PlayerRun.Boot + "\nclick New Game\nframes 20\nclick Survival" + difficulty + "\nclick Start" + PlayerRun.Page + PlayerRun.Page + then;
	}

	// Continue, the Survival slot, Continue: the mission at its checkpoint, paused in its shop.
	const string Continue = PlayerRun.Boot + "\nclick Continue\nclick Survival\nclick Continue\nframes 40";

	// An int or float key as the last run left it.
	static int Key(string key)
	{
		string value = PlayerRun.Pref(PlayerRun.Saved, key);
		Assert.True(value != "", key + " not kept");
		return (int)float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void SurvivalOpensOnceArcadeIsDoneAndStartsWithTheSurvivalCoins()
	{
		string output = PlayerRun.Run(Start("", new string('\n', 25)), seed: ArcadeDone);
		string[] f = PlayerRun.Frames(output);
		Assert.Matches("\"Start\"\n", f[4]);
		Assert.DoesNotContain("unlock", f[4]);
		Assert.Contains("\"Survival - Easy\"", f.Last(x => x.StartsWith("5 ")));
		Assert.StartsWith("6 ", f.Last());
		Assert.Contains("GUIText gui_coins \"1000\"", f.Last());
		Assert.Contains("Game_New Survival_Easy", PlayerRun.Log);
		Assert.DoesNotContain("  error ", output);
	}

	// On Hard the first checkpoint (13 s in) keeps at least four waves counted from 0, every template
	// used (the group's second one only through its first), and the planes' weapon stepped twice on their first use.
	[Fact]
	public void WavesComeFromTheTemplatesByTheirRules()
	{
		string output = PlayerRun.Run(Start("\nclick Hard") + "\nclick Resume\nframes 420", seed: ArcadeDone);
		Assert.Contains("\"Checkpoint\"", PlayerRun.Last(output));
		Assert.InRange(Key("swavescnt"), 4, 20);
		for (int i = 0; i < 3; i++)
			Assert.Equal(1, Key("sattwu" + i));
		Assert.Equal(2, Key("sattaswt1"));
		Assert.Equal(2, Key("sattaswt2"));
		Assert.DoesNotContain("  error ", output);
	}

	// A checkpoint keeps the wave count and the templates; Continue in Survival loads them, so the second checkpoint
	// counts on from the first (a fresh count would be back near 5). Continued from there with a life bought in the
	// shop, the level end shows "Mission Completed", drops the boss's coins, keeps the result under Survival's keys
	// (Arcade's kill percentage stays), completes the mission's Survival achievement and brings the victory scene.
	[Fact]
	public void CheckpointsKeepTheWavesContinueLoadsThemAndTheLevelEndBringsVictory()
	{
		string prefs = PlayerRun.NewPrefs(ArcadeDone + "i\tkill_percentage_0_0\t90\n");
		PlayerRun.Run(Start("") + "\nclick Resume\nframes 420", "", prefs);
		int waves = Key("swavescnt");
		Assert.Equal(6, Key("level_ix_survival"));
		PlayerRun.Run(Continue + "\nclick Resume\nframes 450", "", prefs);
		Assert.True(Key("swavescnt") >= waves + 4);
		Assert.Equal(420, Key("camera_pos_z_survival") / 10 * 10);
		string output = PlayerRun.Run(Continue + "\nclick Lifes   600\nclick Resume\nframes 850\nframes 250\nframes 150", "", prefs);
		string[] f = PlayerRun.Frames(output);
		int coins = int.Parse(Regex.Match(f[f.Length - 3], "gui_coins \"(\\d+)\"").Groups[1].Value);
		Assert.Contains("GUIText gui_info_text \"Mission Completed\"", f[f.Length - 3]);
		Assert.True(int.Parse(Regex.Match(f[f.Length - 2], "gui_coins \"(\\d+)\"").Groups[1].Value) > coins);
		Assert.StartsWith("26 ", f.Last());
		Assert.Contains("\"Mission Completed\"", f.Last());
		Assert.Equal(7, Key("level_ix_survival"));
		Assert.True(Key("kill_percentage_0_0_survival") > 0);
		Assert.Equal(90, Key("kill_percentage_0_0"));
		Assert.Equal(1, Key("ach_0_1_0"));
		File.Delete(prefs);
		Assert.DoesNotContain("  error ", output);
	}

	// On a desktop, with Arcade's result of mission 1 (globals.SaveHighScores) and a checkpoint of Arcade's mission 3
	// (player_controller.SaveCheckpointStatic(false)) kept as the game writes them: the mission select shows each mode's
	// own result, a Survival checkpoint is kept under its own keys, and Continue still loads Arcade's mission 3 with
	// Arcade's coins and score.
	[Fact]
	public void SurvivalResultsAndCheckpointsAreKeptApartFromArcades()
	{
		string seed = "i\tVersionCode\t2\ni\tMissionUnlockedIx\t10\ni\tscore_0_0\t500\ni\tkill_percentage_0_0\t90\ni\tlevel_ix\t10\ni\tdifficulty\t0\n"
			+ "f\tcamera_pos_z\t204\nf\tplayer_health\t100\ni\tplayer_lifes_cnt\t3\ni\tplayer_score\t2500\ni\tplayer_coins\t2000\n";
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick New Game\nframes 20\nclick Survival\nclick Arcade\nclick Survival\nclick Start\nframes 6"
			+ "\ntap 640 360\nframes 6\ntap 640 360\nframes 20\nclick Resume\nframes 420\nkey Escape\nframes 3\nclick Exit to menu\nframes 30"
			+ "\nclick Continue\nclick Arcade\nclick Continue\nframes 40", "--platform LinuxPlayer --screen 1280x720", seed: seed);
		string[] f = PlayerRun.Frames(output);
		Assert.DoesNotContain("Kill Percentage: 90%", f[4]);
		Assert.Contains("\"Score: 500       Kill Percentage: 90%\"\n", f[5]);
		Assert.Contains("Button (642,135 237x75) \"Survival\"\n", f[f.Length - 3]);
		Assert.StartsWith("10 ", f.Last());
		Assert.Contains("\"Mission 3 - Siberian Taiga\"", f.Last());
		Assert.Contains("GUIText gui_score \"2500\"\n  GUIText gui_coins \"2000\"", f.Last());
		Assert.Equal(10, Key("level_ix"));
		Assert.Equal(204, Key("camera_pos_z"));
		Assert.Equal(6, Key("level_ix_survival"));
		Assert.True(Key("camera_pos_z_survival") > 0);
		Assert.True(Key("stats_spawned_survival") > 0);
		Assert.DoesNotContain("  error ", output);
	}
}
