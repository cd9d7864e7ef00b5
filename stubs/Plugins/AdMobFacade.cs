// Stands in for the ad plug-in's facade that the game calls AdMobFacade (banners and interstitials on
// phones). No ad is fetched or drawn: the facade writes each request it gets to stderr as a line, and an
// interstitial is ready once one was loaded, until it is shown.
public class AdMobFacade
{
	public int InterstitialsShown { get; private set; }
	bool m_interstitial_loaded;

	void Request(string request)
	{
		System.Console.Error.WriteLine("AdMobFacade " + request);
	}

	public void InitAdMob(bool demo) { Request("InitAdMob " + demo); }

	public void InitBannerAds(bool demo) { Request("InitBannerAds " + demo); }

	public void ShowAds() { Request("ShowAds"); }

	public void HideAds() { Request("HideAds"); }

	public void RequestFreshAd() { Request("RequestFreshAd"); }

	public void OrientationChangedMy() { Request("OrientationChangedMy"); }

	public void LoadAdsInterstitial()
	{
		Request("LoadAdsInterstitial");
		m_interstitial_loaded = true;
	}

	public bool IsAdsInterstitialReady() { return m_interstitial_loaded; }

	public void ShowAdsInterstitial()
	{
		Request("ShowAdsInterstitial");
		if (m_interstitial_loaded)
			InterstitialsShown++;
		m_interstitial_loaded = false;
	}
}
