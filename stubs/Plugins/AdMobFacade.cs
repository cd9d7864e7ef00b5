using System.Collections.Generic;

// Stands in for the AdMob plug-in's facade (Android banners and interstitials). No ad is fetched or
// drawn: the facade keeps each request it gets, whether the banner is shown, and an interstitial
// is ready once one was loaded, until it is shown.
public class AdMobFacade
{
	public readonly List<string> Requests = new List<string>();
	public bool BannerVisible { get; private set; }
	public int InterstitialsShown { get; private set; }
	bool m_interstitial_loaded;

	public void InitAdMob(bool demo) { Requests.Add("InitAdMob " + demo); }

	public void InitBannerAds(bool demo) { Requests.Add("InitBannerAds " + demo); }

	public void ShowAds()
	{
		Requests.Add("ShowAds");
		BannerVisible = true;
	}

	public void HideAds()
	{
		Requests.Add("HideAds");
		BannerVisible = false;
	}

	public void RequestFreshAd() { Requests.Add("RequestFreshAd"); }

	public void OrientationChangedMy() { Requests.Add("OrientationChangedMy"); }

	public void LoadAdsInterstitial()
	{
		Requests.Add("LoadAdsInterstitial");
		m_interstitial_loaded = true;
	}

	public bool IsAdsInterstitialReady() { return m_interstitial_loaded; }

	public void ShowAdsInterstitial()
	{
		Requests.Add("ShowAdsInterstitial");
		if (m_interstitial_loaded)
			InterstitialsShown++;
		m_interstitial_loaded = false;
	}
}
