// The special weapons' shared rules and the planes' own weapons, run through the player in mission 1 on Easy: an
// exclusive weapon refuses another while it runs, the flamethrower stops the cannons and burns what it meets, and
// the shop sells the lightning only to the plane that carries it.
using System;
using System.Text.RegularExpressions;
using Xunit;

public class SpecialWeaponJobTests
{
	const string Start = PlayerRun.Boot + PlayerRun.NewGame;

	// Plane 3 flown hands off to checkpoint 2 with its flamethrower on: the PlayerPrefs saved there.
	static readonly Lazy<string> s_flames = new Lazy<string>(() => {
		PlayerRun.Run(Start + "\nclick selection_texture_3\nclick Resume\nkey Alpha3\nframes 860");
		return PlayerRun.Saved;
	});

	// The lightning's key while the time warp runs keeps its charge counter (the warp's own is spent); under the
	// flamethrower the cannons kill nothing.
	[Fact]
	public void ExclusiveWeaponsBlockEachOtherAndTheFlamethrowerStopsTheCannons()
	{
		string last = PlayerRun.Last(PlayerRun.Run(Start + "\nclick Timewarp   150\nclick Lightning   150\nclick Resume\nframes 30\nkey Alpha1\nframes 10\nkey Alpha3"));
		Assert.Single(Regex.Matches(last, " 25x25\\)"));
		Assert.Equal("0", PlayerRun.Pref(s_flames.Value, "stats_weapon_0"));
	}

	// With the cannons stopped, the flames kill what the plane flies into: by checkpoint 2 three or more of the ten
	// enemies spawned are destroyed (one without the flames).
	[Fact]
	public void TheFlamethrowerKillsWhatThePlaneFliesInto()
	{
		Assert.Equal("10", PlayerRun.Pref(s_flames.Value, "stats_spawned"));
		Assert.InRange(int.Parse(PlayerRun.Pref(s_flames.Value, "stats_destroyed")), 3, 10);
	}

	// With plane 3 the Lightning item is drawn disabled; plane 1 carries it, and it sells for 150 of the 300 coins.
	[Fact]
	public void TheShopSellsTheLightningOnlyToItsPlane()
	{
		string[] f = PlayerRun.Frames(PlayerRun.Run(Start + "\nclick selection_texture_3\nclick selection_texture_1\nclick Lightning   150"));
		Assert.Contains("\"Lightning   -\" disabled", f[f.Length - 3]);
		Assert.Contains("\"Coins: 150\"", f[f.Length - 1]);
	}
}
