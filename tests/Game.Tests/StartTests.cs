// The start: the boot from scene 0 to the main menu, and every scene of the table.
using UnityEngine;
using Xunit;

public class StartTests
{
	// Scene 0, the two splashes and the loading screen each in turn, then the main menu with its buttons.
	[Fact]
	public void BootShowsEachScreenInTurnAndReachesTheMainMenu()
	{
		string output = PlayerRun.Run("frames 10\nframes 55\nframes 5\nframes 20");
		string[] f = PlayerRun.Frames(output);
		Assert.Matches("^scene 0 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"loading_texture\"", f[0]);
		Assert.Matches("^1 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"splash_texture_0\"", f[1]);
		Assert.Matches("^1 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"splash_texture_1\"", f[2]);
		Assert.Matches("^2 [^\n]*\n(.*\n)*  DrawTexture \\S+ \\S+ \"loading_texture\"", f[3]);
		Assert.StartsWith("3 ", f[4]);
		foreach (string button in new[] { "Continue\" disabled", "New Game\"", "High Scores\"", "Achievements\"", "Settings\"", "Help\"", "Exit game\"" })
			Assert.Matches("\n  Button \\(.*\\) \"" + button + "\n", f[4]);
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
