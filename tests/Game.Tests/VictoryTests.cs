// The victory scene's way on.
using UnityEngine;
using Xunit;

public class VictoryTests
{
	// The level saved at the win is the next mission's loading screen; after the last mission it is the first again.
	[Theory]
	[InlineData(9, 9)]
	[InlineData(5, 27)]
	public void ContinueGoesToTheNextMissionOrAfterTheLastToTheEndOfTheGame(int saved_level_ix, int next_scene)
	{
		TestEngine.Reset();
		for (int i = 0; i < 28; i++)
			EngineHost.RegisterScene(i, "scene " + i, () => { });
		EngineHost.RegisterScene(4, "empty", () => new GameObject("empty").AddComponent<gui_empty_scene>());
		EngineHost.RegisterScene(26, "victory", () => new GameObject("victory").AddComponent<gui_victory_level>());
		PlayerPrefs.SetInt("level_ix" + globals.GetGMSufix(), saved_level_ix);
		EngineHost.Start(26);
		TestEngine.Frames(1);

		TestEngine.Click("Continue");
		TestEngine.Frames(10);
		Assert.Equal(next_scene, Application.loadedLevel);
		Assert.Empty(EngineHost.Errors);
	}
}
