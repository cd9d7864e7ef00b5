// The start: the boot from scene 0 to the main menu, the way to the first mission, and every scene of the table.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootReachesTheMainMenu()
	{
		string output = PlayerRun.Run(PlayerRun.Boot);
		string menu = PlayerRun.Last(output);
		Assert.StartsWith("scene 3 ", menu);
		foreach (string button in new[] { "Continue\" disabled", "New Game\"", "High Scores\"", "Achievements\"", "Settings\"", "Help\"", "Exit game\"" })
			Assert.Matches("\n  Button \\(.*\\) \"" + button + "\n", menu);
		Assert.DoesNotContain("  error ", output);
	}

	[Fact]
	public void NewGameGoesThroughTheHelpAndTheLoadingScreenToMissionOnePaused()
	{
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick New Game\nclick Start" + PlayerRun.Page + PlayerRun.Page + PlayerRun.Page + "\nframes 6" + new string('\n', 12));
		string[] frames = PlayerRun.Frames(output);
		Assert.Contains(frames, f => f.StartsWith("5 ") && f.Contains("\"Mission 1\\nGreen Valley\""));
		Assert.StartsWith("6 ", frames.Last());
		Assert.Contains(" \"Resume\"", frames.Last());
		Assert.DoesNotContain("  error ", output);
	}

	// Each scene opened after the first scene, as the game opens it, in portrait on a phone and in landscape on a desktop.
	[Theory]
	[InlineData(RuntimePlatform.Android, 480, 800)]
	[InlineData(RuntimePlatform.WindowsPlayer, 1280, 720)]
	public void EverySceneOpensWithoutAnError(RuntimePlatform platform, int width, int height)
	{
		for (int i = 0; i < 28; i++) {
			TestEngine.Reset(width, height, platform);
			TestEngine.Boot(0);
			Application.LoadLevel(i);
			TestEngine.Frames(4);
			Assert.True(EngineHost.Errors.Count == 0, "scene " + i + ": " + string.Join("\n", EngineHost.Errors));
			Assert.True(Application.loadedLevel >= i, "scene " + i + " did not open");
		}
	}
}
