// The main menu's online high scores against the score server stand-in: posting the saved totals, the list with
// the player's rank, the next page, a new name; and the view when requests fail.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OnlineScoreTests
{
	// The rank, name and score labels of one row: in the list, and in the footer (at y 677) that shows my place.
	static int Rows(string frame, string name)
	{
		return Regex.Matches(frame, "Label \\(8,(\\d+) \\S+\\) \"29\\.\"\n  Label \\(113,\\1 \\S+\\) \"" + name + "\"\n  Label \\(345,\\1 \\S+\\) \"12345\"").Count;
	}

	[Fact]
	public void OnlineRunPostsTheTotalsListsPagesOnAndRenames()
	{
		// A mission score saved by an earlier run: 12345 points in mission 1, Arcade, Easy.
		string prefs = PlayerRun.NewPrefs();
		File.WriteAllText(prefs, "i\tscore_0_0\t12345\n");
		string page = "frames 20\ndrag 240 600 240 300 10\nframes 10";
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick High Scores\nclick  Online\ntype Ace Pilot?\nclick OK\n" + page
			+ "\nclick Change name\ntype Red Baron\nclick OK\n" + page, "--online", prefs);
		File.Delete(prefs);
		string[] frames = output.Split("\nscene ");
		Assert.Equal(15, frames.Length);
		// 28 of the 40 other players score higher: the player is 29th of 41, below the first page.
		Assert.Equal(1, Rows(frames[6], "Ace_Pilot-"));
		Assert.Contains("\"All players: 41    Me: Bottom 50 %\"", frames[6]);
		Assert.Contains("\"Pilot_20\"", frames[6]);
		Assert.DoesNotContain("\"Pilot_21\"", frames[6]);
		// Dragging the list up past its end loads the next page, which holds the player's row.
		Assert.Equal(2, Rows(frames[8], "Ace_Pilot-"));
		Assert.Contains("\"Pilot_29\"", frames[8]);
		// The new name replaces the device's row on the server.
		Assert.Equal(2, Rows(frames[14], "Red_Baron"));
		Assert.DoesNotContain("Ace_Pilot-", frames[14]);
		Assert.Contains("\"All players: 41    Me: Bottom 50 %\"", frames[14]);
		Assert.DoesNotContain("  error ", output);
	}

	static void Click(string text)
	{
		Rect r = EngineHost.LastGUI.First(g => g.text == text && g.kind == "Button").rect;
		EngineHost.QueueTap(new Vector2(r.x + r.width / 2, r.y + r.height / 2));
		TestEngine.Frames(2);
	}

	[Fact]
	public void OfflineTheOnlineViewShowsNoRowsAndNoError()
	{
		// Without --online the network is not reachable: the High Scores screen offers no Online view.
		Assert.DoesNotContain("\" Online\"", PlayerRun.Last(PlayerRun.Run(PlayerRun.Boot + "\nclick High Scores")));

		// A network that looks reachable but where the score host does not answer.
		TestEngine.Reset();
		EngineHost.InternetReachable = true;
		Scenes.Register();
		EngineHost.Start(0);
		TestEngine.Frames(90);
		Click("High Scores");
		Click(" Online");
		Click("OK");
		TestEngine.Frames(20);
		string[] texts = EngineHost.LastGUI.Select(g => g.text).ToArray();
		Assert.Contains("Online High Scores", texts);
		Assert.Contains("Problem with Connection...", texts);
		Assert.DoesNotContain("1.", texts);
		Assert.Empty(EngineHost.Errors);
	}
}
