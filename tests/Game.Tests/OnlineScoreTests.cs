// The main menu's online high scores against the score server stand-in: posting the saved totals, the list with
// the player's rank, a new name; runs on several devices posting to one table; and the view when requests fail.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class OnlineScoreTests
{
	// The rank, name and score labels of one row: in the list, and in the footer that shows my place.
	static int Rows(string frame, string name)
	{
		return Regex.Matches(frame, "Label \\(8,(\\d+) \\S+\\) \"1\\.\"\n  Label \\(113,\\1 \\S+\\) \"" + name + "\"\n  Label \\(345,\\1 \\S+\\) \"12345\"").Count;
	}

	[Fact]
	public void OnlineRunPostsTheTotalsListsThemAndRenames()
	{
		// A mission score saved by an earlier run: 12345 points in mission 1, Arcade, Easy.
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick High Scores\nclick  Online\ntype Ace Pilot?\nclick OK\nframes 20"
			+ "\nclick Change name\ntype Red Baron\nclick OK\nframes 20", "--online", seed: "i\tscore_0_0\t12345\n");
		string[] frames = PlayerRun.Frames(output);
		Assert.Equal(11, frames.Length);
		// The posted total is the table's only row: first in the list and in the footer.
		Assert.Equal(2, Rows(frames[6], "Ace_Pilot-"));
		Assert.Contains("\"All players: 1 ", frames[6]);
		// The new name replaces the device's row on the server.
		Assert.Equal(2, Rows(frames[10], "Red_Baron"));
		Assert.DoesNotContain("Ace_Pilot-", frames[10]);
		Assert.Contains("\"All players: 1 ", frames[10]);
		Assert.DoesNotContain("  error ", output);
	}

	// Three devices (prefs files) post to one table, kept in the scores file; a fourth run on the third device lists the
	// three best first, then its own rank and the count.
	[Fact]
	public void RunsOnOtherDevicesPostToOneTable()
	{
		const string online = PlayerRun.Boot + "\nclick High Scores\nclick  Online";
		string scores = Path.Combine(Path.GetTempPath(), "scores-" + Guid.NewGuid().ToString("N")), prefs = PlayerRun.NewPrefs("i\tscore_0_0\t200\n");
		PlayerRun.Run(online + "\ntype One\nclick OK", "--online", seed: "i\tscore_0_0\t100\n", scores: scores);
		PlayerRun.Run(online + "\ntype Two\nclick OK", "--online", seed: "i\tscore_0_0\t300\n", scores: scores);
		PlayerRun.Run(online + "\ntype Three\nclick OK", "--online", prefs, scores: scores);
		string table = PlayerRun.Last(PlayerRun.Run(online + "\nframes 20", "--online", prefs, scores: scores));
		File.Delete(prefs);
		File.Delete(scores);
		string labels = string.Join(" ", Regex.Matches(table, "  Label \\S+ \\S+ \"(.*)\"").Select(m => m.Groups[1].Value));
		Assert.Contains(" 1. Two 300 2. Three 200 3. One 100 2. Three 200 All players: 3 ", labels);
	}

	[Fact]
	public void OfflineTheOnlineViewShowsNoRowsAndNoError()
	{
		// Without --online the network is not reachable: the High Scores screen offers no Online view.
		Assert.DoesNotContain("\" Online\"", PlayerRun.Last(PlayerRun.Run(PlayerRun.Boot + "\nclick High Scores")));

		// A network that looks reachable but where the score host does not answer.
		TestEngine.Reset();
		EngineHost.InternetReachable = true;
		TestEngine.Boot();
		TestEngine.Click("High Scores");
		TestEngine.Click(" Online");
		TestEngine.Click("OK");
		TestEngine.Frames(20);
		string[] texts = EngineHost.LastGUI.Select(g => g.text).ToArray();
		Assert.Contains("Online High Scores", texts);
		Assert.Contains("Problem with Connection...", texts);
		Assert.DoesNotContain("1.", texts);
		Assert.Empty(EngineHost.Errors);
	}
}
