// The jobs of an Arcade mission's play, run through the player as a person does: the start, flying and firing with
// each control type, the enemies, the bonuses and the special weapons. Mission 1 on Easy: checkpoint 1 comes 420
// frames into play, the two ground turrets (the first on the camera's line, the second 25 to its right) spawn at
// about 480 and are passed at 720, checkpoint 2 comes at 840, then the boss, and victory at about 1710.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ArcadePlayJobTests
{
	const string Start = PlayerRun.Boot + PlayerRun.NewGame;
	const string Desktop = "--platform LinuxPlayer --screen 1280x720";

	static string Printed(string frame, string name)
	{
		return Regex.Match(frame, "GUIText " + name + " \"(\\d+)\"").Groups[1].Value;
	}

	static int Frame(string frame)
	{
		return int.Parse(Regex.Match(frame, "frame (\\d+)").Groups[1].Value);
	}

	// The HUD's quads drawn in a frame, as (x, y, w, h).
	static int[][] Quads(string frame)
	{
		return Regex.Matches(frame, "DrawTexture \\((\\d+),(\\d+) (\\d+)x(\\d+)\\) \"texture\"")
			.Select(m => Enumerable.Range(1, 4).Select(i => int.Parse(m.Groups[i].Value)).ToArray()).ToArray();
	}

	// The health bar (in its row of the HUD, 52 on the phone and 75 on the desktop): it covers the health lost.
	static int HealthBar(string frame, int row = 52)
	{
		return Quads(frame).Where(q => q[1] == row && q[3] < 20).Select(q => q[2]).FirstOrDefault();
	}

	// The bomb's reload bar, drawn over its dark bar in one row.
	static bool ReloadBar(string frame)
	{
		return Quads(frame).Where(q => q[3] < 20).GroupBy(q => q[1]).Any(g => g.Count() > 1);
	}

	// The special weapons' charge counters drawn.
	static int Counters(string frame)
	{
		return Quads(frame).Count(q => q[2] == q[3] && q[2] > 20 && q[2] < 26);
	}

	// The mission flown on a phone without a hand on the controls, from the paused start to victory: the output,
	// and the PlayerPrefs the run left.
	static readonly Lazy<Tuple<string, string>> s_hands_off = new Lazy<Tuple<string, string>>(() => {
		string output = PlayerRun.Run(Start + "\nframes 300\nclick Resume" + string.Concat(Enumerable.Repeat("\nframes 30", 60)));
		return Tuple.Create(output, PlayerRun.Saved);
	});

	// The mission opens paused with its pause menu; nothing moves until Resume, then the camera reaches checkpoint 1
	// after its 420 frames of play.
	[Fact]
	public void TheMissionStartsPausedAndResumeStartsPlay()
	{
		string[] f = PlayerRun.Frames(s_hands_off.Value.Item1);
		int menu = Array.FindIndex(f, x => x.StartsWith("6 "));
		Assert.Contains("\"Mission 1 - Green Valley\"", f[menu]);
		Assert.Contains("\"Resume\"", f[menu + 1]);
		Assert.DoesNotContain("Checkpoint", f[menu + 1]);
		Assert.DoesNotContain("\"Resume\"", f[menu + 2]);
		int checkpoint = Frame(f.First(x => x.Contains("GUIText gui_info_text \"Checkpoint\"")));
		Assert.InRange(checkpoint - Frame(f[menu + 2]), 400, 450);
		Assert.DoesNotContain("  error ", s_hands_off.Value.Item1);
	}

	static readonly ConcurrentDictionary<string, string> s_flights = new ConcurrentDictionary<string, string>();

	// Mission 1 flown with one control type chosen in the settings (or a desktop's mouse and keys): on the camera's
	// line until the turrets come, then steered right to the second one; then a bomb. `hold` runs frames (holding
	// the phone level for tilt).
	static string Fly(string type, string args, string hold, string first, string steer, string bomb)
	{
		string settings = type == "" ? "" : "\nclick Settings\nclick " + type + "\nclick Back";
		return s_flights.GetOrAdd(type + args, _ => PlayerRun.Run(PlayerRun.Boot + settings + PlayerRun.NewGame + "\nclick Resume\n" + first + "\n" + hold + " 480\n" + steer
			+ "\n" + hold + " 150\n" + bomb + "\n" + hold + " 5\n" + hold + " 100", args));
	}

	// The cannons take the first turret on the camera's line; steering right takes the second too (turrets score 10
	// each, nothing else scores less than 100). A bomb shows the reload bar, which is gone once it has reloaded.
	[Theory]
	[InlineData("Touch", "", "frames", "", "drag 240 700 300 600 10", "tap 43 757")]
	[InlineData("Relative Touch", "", "frames", "", "drag 240 600 300 600 10", "tap 43 757")]
	[InlineData("Tilt", "", "tilt 0 -0.5 -0.8", "", "tilt 0.1 -0.5 -0.8 10", "tap 43 757")]
	[InlineData("Joypad", "", "frames", "", "drag 240 600 280 600 10", "tap 43 757")]
	[InlineData("", Desktop, "frames", "tap 640 600", "key RightArrow 4", "key Space")]
	public void ThePlaneFliesWhereItsControlsSteerAndFiresCannonsAndBombs(string type, string args, string hold, string first, string steer, string bomb)
	{
		string output = Fly(type, args, hold, first, steer, bomb);
		string[] f = PlayerRun.Frames(output);
		Assert.StartsWith("6 ", f[f.Length - 6]);
		Assert.InRange(int.Parse(Printed(f[f.Length - 6], "gui_score")) % 100, 0, 10);
		Assert.Equal(20, int.Parse(Printed(f[f.Length - 4], "gui_score")) % 100);
		Assert.False(ReloadBar(f[f.Length - 4]));
		Assert.True(ReloadBar(f[f.Length - 3]));
		Assert.True(ReloadBar(f[f.Length - 2]));
		Assert.False(ReloadBar(f[f.Length - 1]));
		Assert.DoesNotContain("  error ", output);
	}

	// Hands off: the waves and the turrets come as the camera reaches them and fire (the health bar grows after the
	// first checkpoint, and again in the boss's fight after the second), the cannons destroy what crosses their line:
	// the turret adds its 10 to the score, the kills are counted with the checkpoint, and the first wave's last plane
	// leaves its cannon upgrade.
	[Fact]
	public void EnemiesComeFireAndFallAndTheirLastLeavesItsBonus()
	{
		string[] f = PlayerRun.Frames(s_hands_off.Value.Item1);
		string prefs = s_hands_off.Value.Item2;
		int cp1 = Array.FindIndex(f, x => x.Contains("\"Checkpoint\"")), cp2 = Array.FindIndex(f, cp1 + 5, x => x.Contains("\"Checkpoint\""));
		Assert.Equal("0", Printed(f[cp1], "gui_score"));
		Assert.Equal(0, HealthBar(f[cp1]));
		Assert.Equal("10", Printed(f[cp2], "gui_score"));
		Assert.InRange(HealthBar(f[cp2]), 1, 40);
		Assert.Contains(f.Skip(cp2), x => HealthBar(x) > HealthBar(f[cp2]) + 20);
		Assert.Equal("10", PlayerRun.Pref(prefs, "stats_spawned"));
		Assert.InRange(int.Parse(PlayerRun.Pref(prefs, "stats_destroyed")), 5, 10);
		Assert.Equal("1", PlayerRun.Pref(prefs, "stats_killed_ET_TURRET"));
		Assert.NotEqual("0", PlayerRun.Pref(prefs, "stats_killed_ET_FORMATION"));
		Assert.Equal("1", PlayerRun.Pref(prefs, "wu"));
	}

	// Picked up: the turret's charge of rockets shows its counter and is kept, the health pack shortens the health
	// bar, the boss's life is kept at the level end, coins add to the coins; the turrets' attack, all destroyed,
	// leaves a coin that scores 100.
	[Fact]
	public void BonusesPickedUpDoWhatTheyAreForAndTheHudShowsIt()
	{
		string[] f = PlayerRun.Frames(s_hands_off.Value.Item1);
		string prefs = s_hands_off.Value.Item2;
		int cp1 = Array.FindIndex(f, x => x.Contains("\"Checkpoint\"")), cp2 = Array.FindIndex(f, cp1 + 5, x => x.Contains("\"Checkpoint\""));
		Assert.Equal(0, Counters(f[cp1]));
		Assert.Equal(1, Counters(f[cp2]));
		Assert.Equal("1", PlayerRun.Pref(prefs, "sw_rockets"));
		Assert.Contains(Enumerable.Range(cp2, f.Length - cp2 - 1), i => HealthBar(f[i]) > 0 && HealthBar(f[i + 1]) > 0 && HealthBar(f[i + 1]) < HealthBar(f[i]) - 20);
		Assert.Equal("4", PlayerRun.Pref(prefs, "player_lifes_cnt"));
		Assert.InRange(int.Parse(Printed(f.Last(x => x.StartsWith("6 ")), "gui_coins")), 400, 2000);
		string[] steered = PlayerRun.Frames(Fly("Touch", "", "frames", "", "drag 240 700 300 600 10", "tap 43 757"));
		Assert.Equal("120", Printed(steered[steered.Length - 4], "gui_score"));
	}

	// Bought in the shop each shows its charge; a tap on its icon fires it and spends the charge: the rockets' fan
	// downs more of the second wave than the cannons alone, the time warp slows the world so that checkpoint 2 comes
	// later than hands off. On a desktop the mouse held down opens the weapons around it, and sliding onto the
	// shield fires it: it keeps the turrets' fire off; once it is over, the lightning fires by its key.
	[Fact]
	public void SpecialWeaponsChargedInTheShopFireByTapOrKeyAndDoTheirWork()
	{
		string[] f = PlayerRun.Frames(PlayerRun.Run(Start + "\nclick Timewarp   150\nclick SuperRockets   150\nclick Resume\nframes 640\ntap 437 757\nframes 80\ntap 437 671"
			+ string.Concat(Enumerable.Repeat("\nframes 10", 25))));
		string saved = PlayerRun.Saved;
		int menu = Array.FindIndex(f, x => x.StartsWith("6 "));
		Assert.Equal(0, Counters(f[menu]));
		Assert.Equal(2, Counters(f[menu + 3]));
		Assert.Equal(1, Counters(f[menu + 5]));
		Assert.Equal(1, Counters(f[menu + 7]));
		Assert.True(int.Parse(PlayerRun.Pref(saved, "stats_destroyed")) > int.Parse(PlayerRun.Pref(s_hands_off.Value.Item2, "stats_destroyed")));
		string[] h = PlayerRun.Frames(s_hands_off.Value.Item1);
		int resume = Frame(h.First(x => x.StartsWith("6 ") && !x.Contains("\"Resume\""))), r = Frame(f[menu + 3]);
		int cp2 = Frame(h.First(x => x.Contains("\"Checkpoint\"") && Frame(x) - resume > 600)) - resume;
		Assert.DoesNotContain("Checkpoint", f.First(x => Frame(x) >= r + cp2));
		Assert.Contains(f, x => x.Contains("\"Checkpoint\"") && Frame(x) > r + cp2);

		f = PlayerRun.Frames(PlayerRun.Run(Start + "\nclick Shield   150\nclick Lightning   150\nclick Resume\ntap 640 600\nframes 400\ndrag 640 360 740 360 30\nframes 170\nframes 60\nkey Alpha3\nframes 180", Desktop));
		Assert.Equal(2, Counters(f[f.Length - 6]));
		Assert.Equal(1, Counters(f[f.Length - 5]));
		Assert.Equal(0, HealthBar(f[f.Length - 4], 75));
		Assert.Equal(0, Counters(f[f.Length - 2]));
	}
}
