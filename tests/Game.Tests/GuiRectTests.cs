using System.Linq;
using UnityEngine;
using Xunit;

// The 320x480 design space on the screen, as the first commit's screens draw through it.
public class GuiRectTests
{
	static Rect LastRect(string kind, string text)
	{
		return EngineHost.LastGUI.Last(g => g.kind == kind && g.text == text).rect;
	}

	static void AssertRect(Rect expected, Rect actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.width, actual.width, 2);
		Assert.Equal(expected.height, actual.height, 2);
	}

	// gui_empty_scene writes "Loading..." at GuiRect(0, 50, 320, 50): stretched over a portrait
	// screen, a column of the screen's height in the middle of a landscape one.
	[Theory]
	[InlineData(480, 800, 0, 83.333f, 480, 83.333f)]
	[InlineData(1024, 768, 256, 80, 512, 80)]
	public void GuiRectScalesTheDesignSpace(int w, int h, float x, float y, float rw, float rh)
	{
		TestEngine.Reset(w, h);
		PlatformUtils.SetWideGui(false);
		PlatformUtils.GuiAdsOffsetReset();
		TestEngine.Scene(() => new GameObject("empty").AddComponent<gui_empty_scene>());
		TestEngine.Frames(1);
		AssertRect(new Rect(x, y, rw, rh), LastRect("Label", "Loading..."));
	}

	// A mission's loading screen in landscape uses the wide GUI: the 854x480 space fitted into a
	// 4:3 screen, and the design column in its middle.
	[Fact]
	public void WideGuiFitsTheWideSpaceIntoTheScreen()
	{
		TestEngine.Reset(1024, 768);
		PlatformUtils.SetWideGui(false);
		EngineHost.RegisterScene(5, "mission 1 loading", () => {
			gui_loading_screen screen = new GameObject("loading").AddComponent<gui_loading_screen>();
			screen.loading_texture = new Texture2D(854, 480) { name = "loading" };
		});
		EngineHost.Start(5);
		TestEngine.Frames(1);
		float s = 1024 / 854f;
		AssertRect(new Rect(0, (768 - 480 * s) / 2, 1024, 480 * s), LastRect("DrawTexture", "_GuiWide/_ENG/loading"));
		AssertRect(new Rect((1024 - 320 * s) / 2, (768 - 480 * s) / 2 + 50 * s, 320 * s, 50 * s), LastRect("Label", "Loading..."));
	}
}
