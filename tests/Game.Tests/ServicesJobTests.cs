// The jobs of the outside services and the end-of-game screen, run as a player does: analytics reaching the analytics
// service stand-in, the studio's pages turning the ads on and showing the main menu's notification banner, the
// end-of-game scene, and the main menu with no studio server.
using System;
using System.IO;
using System.Linq;
using Xunit;

public class ServicesJobTests
{
	// Survival on Hard, stored as the mission select leaves it: Help, then a new game to the first mission, offline.
	[Fact]
	public void EventsReachFlurryWithTheModeAndDifficultyLabelWhileTheirWebRequestsFailHarmlessly()
	{
		string output = PlayerRun.Run(PlayerRun.Boot + "\nclick Help" + PlayerRun.Page + PlayerRun.Page + PlayerRun.Page + "\nframes 5" + PlayerRun.NewGame + "\nframes 40",
			"", seed: "i\tMissionUnlockedIx\t10\ni\tMissionSelectGameMode\t1\ni\tMissionSelectDifficulty\t2\n");
		Assert.StartsWith("scene 6 ", PlayerRun.Last(output));
		Assert.Contains("FlurryAndroid event Others Help Survival_Hard 1\n", PlayerRun.Log);
		Assert.Contains("FlurryAndroid event Mission_1 Game_New Survival_Hard 1\n", PlayerRun.Log);
		Assert.Contains("FlurryAndroid event Mission_1 StartCoins Survival_Hard ", PlayerRun.Log);
		Assert.DoesNotContain("  error ", output);
	}

	// The studio's pages from a folder (--site): on Android the ad settings turn the ads on (interstitials in every
	// place, five of them), the facade gets its banner and the pause menu's interstitial; the notification banner shows
	// at the top of the main menu, and a tap on it opens its link and hides it.
	[Fact]
	public void StudioPagesTurnTheAdsOnAndShowTheNotificationBannerThatOpensItsLink()
	{
		string site = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N")), pages = Path.Combine(site, "www.talroren.example", "notifications", "android_p_1_5_1");
		Directory.CreateDirectory(pages);
		File.WriteAllText(Path.Combine(pages, "notification_a.txt"), "666;15;5");
		File.WriteAllText(Path.Combine(pages, "notification.txt"), "1");
		File.WriteAllText(Path.Combine(pages, "notification_1.jpg"), new string('x', 10001));
		File.WriteAllText(Path.Combine(pages, "notification_1.txt"), "http://news.example/1");
		string[] f = PlayerRun.Frames(PlayerRun.Run(PlayerRun.Boot + "\nframes 30\ntap 240 50" + PlayerRun.NewGame, "--site " + site));
		Directory.Delete(site, true);
		Assert.Contains("DrawTexture (0,0 480x130) \"notification_1.jpg\"", f[2]);
		Assert.Contains("\n  opened http://news.example/1", f[3]);
		Assert.DoesNotContain("notification_1.jpg", f[3]);
		Assert.StartsWith("6 ", f.Last());
		Assert.Contains("AdMobFacade InitAdMob False\nAdMobFacade InitBannerAds False\n", PlayerRun.Log);
		Assert.Contains("AdMobFacade LoadAdsInterstitial\n", PlayerRun.Log);
		Assert.EndsWith("AdMobFacade ShowAdsInterstitial\n", PlayerRun.Log);
	}

	// After the last mission's victory (a saved game near its end) on a phone, online: the unlock notice, rating,
	// the artwork's change, the harder replay; from the main menu's About in landscape: the credits view, a store
	// link and Back.
	[Fact]
	public void EndOfGameSceneCyclesItsArtworkAndItsButtonsDoWhatTheySay()
	{
		string output = PlayerRun.Run(PlayerRun.Boot + PlayerRun.Continue + "\nclick Resume\nframes 200\nclick Continue\nframes 5\n"
			+ "click OK\nclick Rate this app\nframes 130\nclick Continue on higher difficulty\nframes 10", "--online", seed: PlayerRun.Save(24, 760, "i\tMissionUnlockedIx\t9\n"));
		string[] frames = PlayerRun.Frames(output);
		Assert.Contains(frames, f => f.StartsWith("27 ") && f.Contains("\"screen_textures_0\"") && f.Contains("\"Survival mode\\nunlocked\""));
		Assert.Contains(frames, f => f.StartsWith("27 ") && f.Contains("\n  opened market://details?id="));
		Assert.Contains(frames, f => f.StartsWith("27 ") && f.Contains("\"screen_textures_1\"") && f.Contains("\"Return to Main Menu\""));
		Assert.StartsWith("5 ", frames.Last());
		Assert.Contains("\"Arcade - Easy 2\"", frames.Last());

		output = PlayerRun.Run(PlayerRun.Boot + "\nclick About\nframes 3\ntap 658 434\nclick Back\nframes 3", "--screen 800x480");
		frames = PlayerRun.Frames(output);
		Assert.Contains(frames, f => f.StartsWith("27 ") && f.Contains("\"_GuiWide/_ENG/screen_textures_1\"") && f.Contains("\"iphone_texture_selected\"")
			&& f.Contains("\n  opened http://itunes.apple.com/us/app/"));
		Assert.StartsWith("1 ", frames.Last());
		Assert.DoesNotContain("  error ", output);
	}

	// Online with no studio server: the main menu asks for a banner and the ad settings, gets neither, shows no banner,
	// leaves the ads off and goes on.
	[Fact]
	public void MainMenuShowsNoNotificationBannerWithoutItsServer()
	{
		string output = PlayerRun.Run(PlayerRun.Boot + "\nframes 30", "--online"), menu = PlayerRun.Last(output);
		Assert.StartsWith("scene 3 ", menu);
		Assert.Contains(" \"New Game\"", menu);
		Assert.DoesNotContain("notification_badge_icon", menu);
		Assert.DoesNotContain("  error ", output);
		Assert.DoesNotContain("push_notification_index", PlayerRun.Saved);
		Assert.DoesNotContain("Notifications", PlayerRun.Log);
		Assert.DoesNotContain("AdMobFacade", PlayerRun.Log);
	}
}
