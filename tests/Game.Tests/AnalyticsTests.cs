using System.Linq;
using UnityEngine;
using Xunit;

// Analytics sends each event to the analytics service stand-in, which keeps them.
public class AnalyticsTests
{
	// A grouped event also goes out under the next multiple of the group size above its value;
	// zero has a group of its own when asked for.
	[Theory]
	[InlineData(30, true, "BombsCount_Group_40")]
	[InlineData(0, true, "BombsCount_Group_0")]
	[InlineData(0, false, "BombsCount_Group_10")]
	public void GroupedEvents(int value, bool zero_group, string group_action)
	{
		TestEngine.Reset();
		globals.s_game_mode = (int)eGameMode.GM_SURVIVE;
		globals.s_difficulty = 4;
		globals.s_mission_ix = 2;
		FlurryAndroid.Instance.Events.Clear();
		Analytics.PostMissionEventGroupBy("BombsCount", value, 10, zero_group, true);
		string[][] events = FlurryAndroid.Instance.Events.ToArray();
		Assert.Equal(new[] { "BombsCount", group_action }, events.Select(e => e[1]).ToArray());
		Assert.All(events, e => Assert.Equal(new[] { "Mission_3", "Survival_Medium_1", value.ToString() }, new[] { e[0], e[2], e[3] }));
	}
}
