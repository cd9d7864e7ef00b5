// The jobs of the menus, run through the player as a person does: boot, the main menu's screens, mission select,
// Continue, settings, high scores with the name entry, achievements, help and the tutorial, the orientation.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuJobTests
{
	// Each button opens its screen and Back returns; Exit game ends the player, so nothing after it runs.
	[Theory]
	[InlineData("")]
	[InlineData("--platform WindowsPlayer --screen 1280x720")]
	public void MainMenuButtonsOpenTheirScreensAndBackReturns(string args)
	{
		string[] screens = { "New Game", "High Scores", "Achievements", "Settings" };
		string script = PlayerRun.Boot + string.Concat(screens.Select(s => "\nclick " + s + "\nframes 3\nclick Back"));
		string[] f = PlayerRun.Frames(PlayerRun.Run(script + "\nclick Exit game\nframes 5", args));
		Assert.Equal(3 + 3 * screens.Length, f.Length);
		Assert.Contains("\"Continue\" disabled", f[1]);
		string[] titles = { "\"Difficulty\"", "Label \\S+ \\S+ \"High Scores\"", "Label \\S+ \\S+ \"Achievements\"(.*\n)*  Label \\S+ \\S+ \"Victor 1\"", "\"Music volume\"" };
		for (int i = 0; i < screens.Length; i++) {
			Assert.DoesNotContain("\"New Game\"", f[3 + 3 * i]);
			Assert.Matches(titles[i], f[3 + 3 * i]);
			Assert.Contains("\"New Game\"", f[4 + 3 * i]);
		}
	}

	// Only mission 1 is open on a fresh start and Survival is locked; the loading screen names mission, mode and difficulty.
	[Fact]
	public void MissionSelectStartsTheChosenMissionThroughItsLoadingScreen()
	{
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick New Game\nframes 20\nclick Survival\nclick Arcade\ndrag 240 500 240 300 10\nframes 20"
			+ "\ndrag 240 300 240 500 10\nframes 20\nclick Hard\nclick Start" + PlayerRun.Page + PlayerRun.Page + new string('\n', 25));
		string[] f = PlayerRun.Frames(output);
		Assert.Contains("\"Mission 1 - Green Valley\"", f[3]);
		Assert.Matches("\"Start\"\n", f[3]);
		Assert.Contains("\"Complete all missions in Arcade mode to unlock\"", f[4]);
		Assert.Contains("\"Start\" disabled", f[4]);
		Assert.Contains("\"Mission 2 - River Crossing\"", f[7]);
		Assert.Contains("\"Start\" disabled", f[7]);
		Assert.Matches("\"Start\"\n", f[9]);
		string loading = f.First(x => x.StartsWith("5 ") && x.Contains("loading_mission_1"));
		Assert.Contains("\"Mission 1\\nGreen Valley\"", loading);
		Assert.Contains("\"Arcade - Hard\"", loading);
		Assert.StartsWith("6 ", f.Last());
		Assert.DoesNotContain("  error ", output);
	}

	// Leaving at the first checkpoint enables Continue; it offers the Arcade slot (no Survival save) and loads the
	// checkpoint, whose load gives at least 500 coins where a new start has 300.
	[Fact]
	public void ContinueLoadsTheMissionLeftAtACheckpoint()
	{
		string output = PlayerRun.Run(PlayerRun.Boot + PlayerRun.NewGame + "\nclick Resume\nframes 450"
			+ "\nkey Escape\nframes 3\nclick Exit to menu\nframes 30\nclick Continue\nframes 3\nclick Continue\nframes 30");
		string[] f = PlayerRun.Frames(output);
		Assert.Contains("\"Coins: 300\"", f[f.Length - 11]);
		Assert.Contains("\"Checkpoint\"", f[f.Length - 9]);
		Assert.Matches("\"Continue\"\n", f[f.Length - 5]);
		string slots = f[f.Length - 3];
		Assert.Contains("\"Saved Game Slot\"", slots);
		Assert.Contains("\"Mission 1 - Green Valley\"", slots);
		Assert.Matches("\"Arcade\"\n", slots);
		Assert.Contains("\"Survival\" disabled", slots);
		Assert.StartsWith("6 ", f.Last());
		Assert.Contains("\"Coins: 500\"", f.Last());
		Assert.DoesNotContain("  error ", output);
	}

	// Every control of the phone's settings screen, kept in PlayerPrefs and read again by the next start: the next
	// run shows the values, and its Back buttons write back what it read.
	[Fact]
	public void SettingsAreKeptAndReadAgainAfterARestart()
	{
		string prefs = PlayerRun.NewPrefs();
		PlayerRun.Run(PlayerRun.Boot + "\nclick Settings\nclick Relative Touch\ntap 300 296\nclick Joypad\ntap 300 296\nclick Touch\ntap 300 296"
			+ "\nclick Tilt\ntap 300 346\nclick Calibrate Tilt\ntilt 0 -0.5 -0.8 20\nclick Done\ntap 300 560\ntap 300 643"
			+ "\nclick Buttons\\nLayout\nclick buttons_layout_list_3\nclick Off\nclick Back\nclick Performance /\\nBattery\ntap 395 321\nclick Back\nclick Back", "", prefs);
		string saved = PlayerRun.Saved;
		string[] keys = { "f\trelative_sensitivity\t1.375", "f\tjoypad_sensitivity\t0.625", "f\ttouch_offset_ratio\t0.125",
			"i\tcontrolls_type\t1", "f\tcontrolls_sensitivity\t0.1625", "f\tmusic_volume\t0.125", "f\tsound_volume\t0.125",
			"i\tbuttons_layout\t3", "i\tgraphic_quality_new\t0", "i\tbomb_btn_visible\t0" };
		foreach (string key in keys)
			Assert.Contains(key + "\n", saved);
		string zero = saved.Split('\n').Single(l => l.StartsWith("f\tcontrolls_zero_pos\t"));
		Assert.NotEqual("f\tcontrolls_zero_pos\t-0.5", zero);

		string[] f = PlayerRun.Frames(PlayerRun.Run(PlayerRun.Boot + "\nclick Settings\nclick Buttons\\nLayout\nclick On\nclick Back"
			+ "\nclick Performance /\\nBattery\nclick Back\nclick Back", "", prefs));
		Assert.Contains("\"Tilt sensitivity\"", f[2]);
		Assert.Contains("\"0.163\"", f[2]);
		Assert.Equal(2, f[2].Split("(278,").Count(x => x.StartsWith("542 180x37) \"0.125\"") || x.StartsWith("625 180x37) \"0.125\"")));
		// The check mark of layout 3; On differs from the Off that was read, so it is written.
		Assert.Contains("DrawTexture (375,450 42x47) \"check_mark\"", f[3]);
		saved = PlayerRun.Saved;
		File.Delete(prefs);
		Assert.Contains("i\tbomb_btn_visible\t1\n", saved);
		foreach (string key in keys.SkipLast(1).Append(zero))
			Assert.Contains(key + "\n", saved);
	}

	// The desktop's own settings screen: mouse, game pad, keyboard and volumes, kept and read again after a restart.
	[Fact]
	public void DesktopSettingsAreKeptAndReadAgainAfterARestart()
	{
		string prefs = PlayerRun.NewPrefs(), args = "--platform LinuxPlayer --screen 1280x720";
		PlayerRun.Run(PlayerRun.Boot + "\nclick Settings\ntap 700 82\ntap 840 162\ntap 700 285\ntap 700 361\ntap 700 474\ntap 700 549\nclick Back", args, prefs);
		string[] f = PlayerRun.Frames(PlayerRun.Run(PlayerRun.Boot + "\nclick Settings\nclick Back", args, prefs));
		string saved = PlayerRun.Saved;
		File.Delete(prefs);
		Assert.Contains("HorizontalSlider (678,146 180x33) \"3.635\"\n", f[2]);
		Assert.Contains("HorizontalSlider (678,345 180x33) \"1.125\"\n", f[2]);
		Assert.Contains("HorizontalSlider (678,458 180x33) \"0.125\"\n", f[2]);
		Assert.Contains("HorizontalSlider (678,533 180x33) \"0.125\"\n", f[2]);
		foreach (string key in new[] { "i\tmouse_use_system\t0", "i\tmac_use_default_gamepad_controlls\t0", "f\tmouse_sensitivity\t3.6354167" })
			Assert.Contains(key + "\n", saved);
	}

	// Moving the effects volume slider sets the listener's volume at once, the device's ratio (0.7) times the setting,
	// on the phone's settings screen and on the desktop's.
	[Theory]
	[InlineData(480, 800, RuntimePlatform.Android, 300, 643)]
	[InlineData(1280, 720, RuntimePlatform.LinuxPlayer, 700, 549)]
	public void TheEffectsVolumeSliderSetsTheListenerVolume(int width, int height, RuntimePlatform platform, float x, float y)
	{
		TestEngine.Reset(width, height, platform);
		TestEngine.Boot();
		TestEngine.Click("Settings");
		EngineHost.QueueTap(new Vector2(x, y));
		TestEngine.Frames(2);
		Assert.Equal(0.7f * 0.125f, AudioListener.volume, 3);
	}

	// Finishing mission 1 in Arcade marks its two Arcade achievements done, drawn with their icons; the rest of the list
	// stays locked.
	[Fact]
	public void AchievementsShowEachOneLockedOrDone()
	{
		string output = PlayerRun.Run(PlayerRun.Boot + PlayerRun.NewGame + "\nclick Resume\nframes 1700"
			+ "\nclick Continue\nframes 40\nclick Exit to menu\nframes 30\nclick Achievements\nframes 3");
		string list = PlayerRun.Last(output);
		Assert.StartsWith("scene 3 ", list);
		Assert.Contains("\"Mission completed in Arcade mode, mission 1\"\n  DrawTexture (8,83 84x93) \"Achievements/ach_0_0_0\"", list);
		Assert.Contains("\"75% of the enemies killed in Arcade mode, mission 1\"\n  DrawTexture (8,183 84x93) \"Achievements/ach_0_0_75\"", list);
		Assert.Contains("\"Complete the mission in Survival mode, mission 1\"\n  DrawTexture (8,283 84x93) \"achievement_locked_icon\"", list);
		Assert.Contains("\"Complete the mission in Arcade mode, mission 2\"\n  DrawTexture (8,483 84x93) \"achievement_locked_icon\"", list);
		Assert.DoesNotContain("  error ", output);
	}

	// Help steps through its pages back to the menu; the first start of a mission shows the tutorial pages, a later
	// start goes straight to the loading screen.
	[Fact]
	public void HelpStepsThroughItsPagesAndTheFirstStartShowsTheTutorial()
	{
		string page = PlayerRun.Page;
		string[] f = PlayerRun.Frames(PlayerRun.Run(PlayerRun.Boot + "\nclick Help" + page + page + page + "\nframes 5" + PlayerRun.NewGame
			+ "\nclick Exit to menu\nframes 30\nclick New Game\nframes 20\nclick Start\nframes 3"));
		for (int i = 0; i < 3; i++)
			Assert.Contains("\"help_screen_textures_" + i + "\"", f[2 + 2 * i]);
		Assert.Contains("\"Tap to continue\"", f[2]);
		Assert.Contains("\"New Game\"", f[9]);
		Assert.Contains("\"help_screen_textures_1\"", f[12]);
		Assert.Contains("\"help_screen_textures_2\"", f[14]);
		Assert.StartsWith("6 ", f[17]);
		Assert.DoesNotContain("help_screen", f[f.Length - 1] + f[f.Length - 2]);
		Assert.Matches("^[45] ", f[f.Length - 1]);
	}

	// On Android the Landscape button turns the screen to 800x480: the main menu draws in the 854x480 wide layout, the
	// other screens in the middle column; Portrait turns it back.
	[Fact]
	public void LandscapeButtonSwitchesTheOrientationAndTheWideLayout()
	{
		string[] f = PlayerRun.Frames(PlayerRun.Run(PlayerRun.Boot + "\nclick Landscape\nframes 40\nclick Settings\nclick Back\nclick New Game\nframes 20\nclick Back"
			+ "\nclick Portrait\nframes 40"));
		Assert.Contains("Button (30,510 420x65) \"  Landscape\"", f[1]);
		Assert.Contains("DrawTexture (0,15 800x450) \"_GuiWide/_ENG/background_texture\"", f[3]);
		Assert.Contains("Button (269,132 262x37) \"New Game\"", f[3]);
		Assert.Contains("Button (269,298 262x37) \"  Portrait\"", f[3]);
		Assert.Contains("Button (280,425 240x50) \"Back\"", f[4]);
		// The mission list inside its scroll view, in the middle column.
		Assert.Contains("ScrollView (240,165 325x260) \"\"\n  Box (241,342 318x36) \"Mission 1 - Green Valley\"\n  DrawTexture (244,205 312x145) \"green_textures_0\"", f[7]);
		Assert.Contains("Button (30,219 420x65) \"New Game\"", f[10]);
		Assert.Contains("Button (30,510 420x65) \"  Landscape\"", f[10]);
	}

	// The other end of a game that sets the game-over flag (ArcadeProgressJobTests loses the lives): a saved game near
	// the end of the last mission (its checkpoint kept a total score of 2500) is won, and the end-of-game screen returns
	// to the menu. The name entry puts the name into the table of placeholders (10000 down to 1000), which shows it
	// after a restart.
	[Fact]
	public void AGameOverWithAHighScoreOpensTheNameEntryAndTheTableKeepsTheName()
	{
		string prefs = PlayerRun.NewPrefs(PlayerRun.Save(24, 760, "i\tMissionUnlockedIx\t9\ni\tplayer_score\t2500\n"));
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick High Scores\nclick Back" + PlayerRun.Continue + "\nclick Resume\nframes 200"
			+ "\nclick Continue\nframes 5\nclick OK\nclick Return to Main Menu\nframes 100\ntype Ace\nclick OK", "", prefs);
		string again = PlayerRun.Last(PlayerRun.Run(PlayerRun.Boot + "\nclick High Scores\nclick =Old=", "", prefs));
		File.Delete(prefs);
		string[] f = PlayerRun.Frames(output);
		Assert.DoesNotContain("=Old=", f[2]);
		Assert.Contains("\"New High Score\"", f[f.Length - 2]);
		Assert.Contains("\"Score: 2500\"", f[f.Length - 2]);
		Assert.Contains("TextField (75,467 330x83) \"Ace\"", f[f.Length - 2]);
		// The first row holds a placeholder; the ninth the name typed, the last the placeholder of 2000.
		string placeholder = Regex.Match(again, "\"1\\.\"\n  Label \\(75,150 300x42\\) (\"[^\"]+\")\n  Label \\(345,150 120x42\\) \"10000\"\n").Groups[1].Value;
		Assert.NotEqual("", placeholder);
		string last_rows = "\"9.\"\n  Label (75,510 300x42) \"Ace\"\n  Label (345,510 120x42) \"2500\"\n  Label (15,555 45x42) \"10.\"\n"
			+ "  Label (75,555 300x42) " + placeholder + "\n  Label (345,555 120x42) \"2000\"\n";
		Assert.Contains(last_rows, again);
		Assert.DoesNotContain("  error ", output);
	}
}
