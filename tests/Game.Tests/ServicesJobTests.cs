// The jobs of the outside services and the end-of-game screen, run as a player does: analytics reaching the Flurry
// stand-in, ads reaching the AdMob stand-in as the stored settings allow, the end-of-game scene, and the main menu's
// notification banner with no server.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServicesJobTests
{
	const string c_help = "frames 6\ntap 240 400\nframes 6\ntap 240 400\nframes 6\ntap 240 400\n";

	static string Run(string script, string args, string prefs_text)
	{
		string prefs = PlayerRun.NewPrefs();
		File.WriteAllText(prefs, prefs_text);
		try { return PlayerRun.Run(script, args, prefs); }
		finally { File.Delete(prefs); }
	}

	[Fact]
	public void EventsReachFlurryWithTheModeAndDifficultyLabelWhileTheirWebRequestsFailHarmlessly()
	{
		string output = Run(PlayerRun.Boot + "\nclick Help\n" + c_help + "frames 5\nclick New Game\nclick Start\n" + c_help + "frames 40", "",
			"i\tMissionUnlockedIx\t10\ni\tMissionSelectGameMode\t1\ni\tMissionSelectDifficulty\t2\n");
		Assert.StartsWith("scene 6 ", PlayerRun.Last(output));
		Assert.Contains("FlurryAndroid event Others Help Survival_Hard 1\n", PlayerRun.Log);
		Assert.Contains("FlurryAndroid event Mission_1 Game_New Survival_Hard 1\n", PlayerRun.Log);
		Assert.Contains("FlurryAndroid event Mission_1 StartCoins Survival_Hard ", PlayerRun.Log);
		Assert.DoesNotContain("  error ", output);
	}

	static void Click(string text)
	{
		GUIRecord r = EngineHost.LastGUI.First(g => g.text == text && g.kind != "Label");
		EngineHost.QueueTap(new Vector2(r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2));
		TestEngine.Frames(2);
	}

	// In process, since the ads come on only after the main menu's package check, when the studio's settings page
	// answers: the stored settings are read at the first scene, before that check has flagged the build.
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
			EngineHost.RegisterWebHost("www.talroren.example", url => url.EndsWith("/notification_a.txt") ? settings : throw new Exception("404"));
		try {
			Scenes.Register();
			EngineHost.Start(0);
			TestEngine.Frames(90);
			Click("New Game");
			Click("Start");
			for (int i = 0; i < 3; i++) {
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
}
