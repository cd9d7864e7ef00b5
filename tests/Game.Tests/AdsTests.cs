/*
 * Sets ad flags in PlayerPrefs and globals before LoadSettings and InitAds, then drives the
 * interstitial load-and-show cycle and checks the facade's and AdsUtils' counts. The two global
 * flags it set are turned off at the end.
 */
using UnityEngine;
using Xunit;

// AdsUtils on Android with the ad service stand-in: placements are bits of the stored flags and
// the stored count limits the interstitials shown.
public class AdsTests
{
	[Fact]
	public void InterstitialsFollowPlacementBitsAndCount()
	{
		TestEngine.Reset();
		globals.s_piracy_check = true;
		PlayerPrefs.SetInt("gl_ae", 666);
		PlayerPrefs.SetInt("gl_aif", 1 << (int)AdPlaceType.APT_GAME_OVER);
		PlayerPrefs.SetInt("gl_aic", 1);
		// The facade is cleared before InitAds, so the one read afterwards is whatever InitAds
		// stored.
		AdsUtils.s_ad_mob_facade = null;
		AdsUtils.LoadSettings();
		AdsUtils.InitAds();
		AdMobFacade facade = AdsUtils.s_ad_mob_facade;
		Assert.True(globals.s_ads_enabled);

		// Only the game-over bit is set in gl_aif, so loading for the main menu leaves nothing
		// ready, and the show below leaves the count at 1.
		AdsUtils.LoadAdsInterstitial(AdPlaceType.APT_MAIN_MENU);
		Assert.False(facade.IsAdsInterstitialReady());
		AdsUtils.ShowAdsInterstitial(AdPlaceType.APT_GAME_OVER);
		Assert.Equal(1, AdsUtils.s_ads_interstirial_count);

		AdsUtils.LoadAdsInterstitial(AdPlaceType.APT_GAME_OVER);
		AdsUtils.ShowAdsInterstitial(AdPlaceType.APT_GAME_OVER);
		Assert.Equal(1, facade.InterstitialsShown);
		Assert.Equal(0, AdsUtils.s_ads_interstirial_count);

		// With the count at 0, a further load and show adds nothing, so InterstitialsShown stays
		// at 1.
		AdsUtils.LoadAdsInterstitial(AdPlaceType.APT_GAME_OVER);
		AdsUtils.ShowAdsInterstitial(AdPlaceType.APT_GAME_OVER);
		Assert.Equal(1, facade.InterstitialsShown);
		globals.s_piracy_check = globals.s_ads_enabled = false;
	}
}
