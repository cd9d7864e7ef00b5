// The start: the boot from scene 0 to the main menu, and every scene of the table.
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
