// The jobs of the outside services and the end-of-game screen, run as a player does: analytics reaching the analytics
// service stand-in, ads reaching the ad service stand-in as the stored settings allow, the end-of-game scene, and the main menu's
// notification banner with no server.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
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

	// In process, since the ads come on only after the main menu's package check has flagged the build, when the
	// studio's settings page answers and its settings are stored and read (the first scene reads them before the
	// check). The statics that an earlier run in this process left are set as a new process has them, so the check
	// runs; ads are left off after.
	[Theory]
	[InlineData("666;2;1")]
	[InlineData(null)]
	public void AdsReachTheFacadeOnlyWhenTheStoredSettingsAllow(string settings)
	{
		TestEngine.Reset();
		typeof(gui_main_menu).GetField("s_piracy_check_done", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		globals.s_piracy_check = globals.s_ads_enabled = AdsUtils.s_ad_visible = AdsUtils.s_ads_server_settings_loaded = gui_main_menu.s_game_over = false;
		AdsUtils.s_ad_mob_facade = null;
		EngineHost.InternetReachable = true;
		if (settings != null)
			EngineHost.RegisterWebHost("*", url => url.EndsWith("/notification_a.txt") ? settings : throw new Exception("404"));
		try {
			TestEngine.Boot();
			TestEngine.Click("New Game");
			TestEngine.Click("Start");
			for (int i = 0; i < 2; i++) {
				TestEngine.Frames(6);
				EngineHost.QueueTap(new Vector2(240, 400));
				TestEngine.Frames(2);
			}
			TestEngine.Frames(40);
			Assert.Equal(6, Application.loadedLevel);
			if (settings == null) {
				Assert.Null(AdsUtils.s_ad_mob_facade);
				return;
			}
			Assert.Equal(666, PlayerPrefs.GetInt("gl_ae"));
			Assert.Equal(new[] { "InitAdMob False", "InitBannerAds False", "ShowAds", "RequestFreshAd", "HideAds", "ShowAds", "RequestFreshAd", "LoadAdsInterstitial", "ShowAdsInterstitial" },
				AdsUtils.s_ad_mob_facade.Requests);
			Assert.Equal(1, AdsUtils.s_ad_mob_facade.InterstitialsShown);
			Assert.Equal(0, AdsUtils.s_ads_interstirial_count);
		}
		finally {
			globals.s_piracy_check = globals.s_ads_enabled = AdsUtils.s_ad_visible = false;
			AdsUtils.s_ad_mob_facade = null;
		}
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

	// Online with no notification server: the main menu asks for a banner, gets none, shows none and goes on.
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
	}
}
