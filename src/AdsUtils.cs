/*
 * Shows banner and interstitial ads through an AdMobFacade, acting only on Android and only while
 * globals.s_ads_enabled is true. LoadSettings reads the enable switch and the interstitial limits
 * from PlayerPrefs, using the keys in s_ads_params. InitAds creates the facade once. The other
 * methods do nothing until the facade exists. s_ad_visible records whether the banner is showing,
 * so ShowAds and HideAds only act when that state changes.
 */
using UnityEngine;

public class AdsUtils : MonoBehaviour {
  [System.NonSerialized]
  public static bool s_ad_visible;

	[System.NonSerialized]
	public static string[] s_ads_params = new string [] {"gl_ae","gl_aif","gl_aic"};
	[System.NonSerialized]
	public static int s_ads_interstirial_places_flags;
	[System.NonSerialized]
	public static int s_ads_interstirial_count;

  [System.NonSerialized]
  public static AdMobFacade s_ad_mob_facade;
	[System.NonSerialized]
	public static bool s_ads_server_settings_loaded;

	public static void InitAds(){
    if(!globals.s_ads_enabled) return;

    if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade == null) {
      s_ad_mob_facade = new AdMobFacade();

      s_ad_mob_facade.InitAdMob(globals.s_demo);
    }
  }

  public static void InitBannerAds(){
    
    if(!globals.s_ads_enabled) return;

    if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null) {
      s_ad_mob_facade.InitBannerAds(globals.s_demo);
    }
  }

  public static void LoadSettings(){
		// Index 1 holds the per-place bit flags and index 2 the remaining interstitial count.
		// Index 0 is read only for the enable switch below.
		s_ads_interstirial_places_flags = PlayerPrefs.GetInt(s_ads_params[1], 0);
		s_ads_interstirial_count = PlayerPrefs.GetInt(s_ads_params[2], 0);

		// Demo builds always enable ads. Otherwise, with the piracy check on, ads are enabled only
		// if the stored value equals 666. If neither flag is set, s_ads_enabled keeps its current
		// value.
		if (globals.s_demo)
			globals.s_ads_enabled = true;
		else if (globals.s_piracy_check)
			globals.s_ads_enabled = PlayerPrefs.GetInt(s_ads_params[0], 0) == 666;
  }

  public static void ShowAds(){
    if(!globals.s_ads_enabled || s_ad_visible) return;

    if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null) {
      s_ad_mob_facade.ShowAds();
      s_ad_mob_facade.RequestFreshAd();
      // Set only after the facade call runs, so on other platforms the flag stays false.
      s_ad_visible = true;
    }
  }

  public static void RequestFreshAd(){
  }

  public static void HideAds(){
    if(!globals.s_ads_enabled || !s_ad_visible) return;

    if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null) {
      s_ad_mob_facade.HideAds();
      s_ad_visible = false;
    }
  }

  public static void LoadAdsInterstitial(AdPlaceType _ad_place_type){
    if(!globals.s_ads_enabled) return;

		int place_ix = (int)_ad_place_type;
		// Each place owns one bit. For example, flags 5 (binary 101) allows places 0 and 2 and
		// rejects place 1.
		if( (s_ads_interstirial_places_flags & (1<<place_ix)) == 0 )	 
			return;

		// A count of zero or less means the interstitial budget is used up.
		if( s_ads_interstirial_count <= 0 )
			return;

    if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null) {
      s_ad_mob_facade.LoadAdsInterstitial();
    }
  }


  public static void ShowAdsInterstitial(AdPlaceType _ad_place_type){
    if(!globals.s_ads_enabled) return;
		
		int place_ix = (int)_ad_place_type;
		if( (s_ads_interstirial_places_flags & (1<<place_ix)) == 0 )	 
			return;
		
		if( s_ads_interstirial_count <= 0 )
			return;
    if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null && s_ad_mob_facade.IsAdsInterstitialReady()) {
    	// Decremented only once an ad is ready, so a check that fails does not use up the budget.
    	-- s_ads_interstirial_count;
      s_ad_mob_facade.ShowAdsInterstitial();
    }
  }

  public static void OrientationChangedMy(){
    if(!globals.s_ads_enabled) return;

    if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null) {
      s_ad_mob_facade.OrientationChangedMy();
    }
  }

}
