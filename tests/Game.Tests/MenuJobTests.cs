// The jobs of the menus, run through the player as a person does: boot, the main menu's screens, mission select,
// Continue, settings, high scores with the name entry, achievements, help and the tutorial, the orientation.
using System.IO;
using System.Linq;
using Xunit;

public class MenuJobTests
{
	// Taps through the tutorial pages that the first start of a mission shows.
	const string TutorialTaps = "\nframes 6\ntap 240 400\nframes 6\ntap 240 400", Tutorial = TutorialTaps + "\nframes 20";

	static string[] Frames(string output)
	{
		return output.Split("\nscene ");
	}

	static string Prefs(string file)
	{
		return File.ReadAllText(file);
	}

	[Fact]
	public void BootShowsTheFirstSceneTheSplashesTheLoadingScreenAndTheMenu()
	{
		string[] f = Frames(PlayerRun.Run("frames 10\nframes 55\nframes 5\nframes 20"));
		Assert.Matches("^scene 0 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"loading_texture\"", f[0]);
		Assert.Matches("^1 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"splash_texture_0\"", f[1]);
		Assert.Matches("^1 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"splash_texture_1\"", f[2]);
		Assert.Matches("^2 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"loading_texture\"", f[3]);
		Assert.Matches("^3 [^\n]*\n(.*\n)*  Button \\S+ \\S+ \"New Game\"", f[4]);
	}

	// Each button opens its screen and Back returns; Exit game ends the player, so nothing after it runs.
	[Theory]
	[InlineData("")]
	[InlineData("--platform WindowsPlayer --screen 1280x720")]
	public void MainMenuButtonsOpenTheirScreensAndBackReturns(string args)
	{
		string[] screens = { "New Game", "High Scores", "Achievements", "Settings" };
		string script = PlayerRun.Boot + string.Concat(screens.Select(s => "\nclick " + s + "\nframes 3\nclick Back"));
		string[] f = Frames(PlayerRun.Run(script + "\nclick Exit game\nframes 5", args));
		Assert.Equal(3 + 3 * screens.Length, f.Length);
		Assert.Contains("\"Continue\" disabled", f[1]);
		string[] titles = { "\"Difficulty\"", "Label \\S+ \\S+ \"High Scores\"", "Label \\S+ \\S+ \"Achievements\"", "\"Music volume\"" };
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
			+ "\ndrag 240 300 240 500 10\nframes 20\nclick Hard\nclick Start" + TutorialTaps + new string('\n', 25));
		string[] f = Frames(output);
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
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick New Game\nframes 20\nclick Start" + Tutorial + "\nclick Resume\nframes 450"
			+ "\nkey Escape\nframes 3\nclick Exit to menu\nframes 30\nclick Continue\nframes 3\nclick Continue\nframes 30");
		string[] f = Frames(output);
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
}
