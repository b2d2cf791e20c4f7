/*
 * Wraps the Google Mobile Ads banner and interstitial for the game-over screen in static calls.
 * Initialize fills an array indexed by AdType, with one AdStruct per type holding its view, and
 * builds one AdRequest that every load shares. The SDK callbacks write each AdStruct's flags, and
 * callers poll those flags through the Check methods. Load, show, hide and destroy calls do
 * nothing until Initialize has run, and loads and shows also need SocialPlatform.CheckInternet to
 * pass.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdEngine
{
	private static string adUnitID_Banner_GameOver = "YOUR_BANNER_AD_UNIT_ID";
	private static string adUnitID_Interstitial_GameOver = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	
	public enum AdType
	{
		BANNER_GAME_OVER,
		INTERSTITIAL_GAME_OVER,
		/// <summary>
		/// Last member, used only as the array length; it is not an ad.
		/// </summary>
		AD_TYPE_COUNT
	}
	
	/// <summary>
	/// Only the interstitial entry gets an interstitial and only the banner entry gets a banner
	/// view, so each method must be given the type that matches it.
	/// </summary>
	private class AdStruct
	{
		public BannerView bannerView;
		public InterstitialAd interstitial;
		
		public bool isLoaded;
		public bool requestOk;
		/// <summary>
		/// False while an interstitial is on screen; set true when it closes or fails to load, or
		/// at once when Show finds nothing loaded.
		/// </summary>
		public bool isClosed;
		
		public void HandleInterstitialClosed(object sender, System.EventArgs args)
		{
			isLoaded = false;
			requestOk = false;
			interstitial.Destroy();
			isClosed = true;
			Debug.Log("+++++HandleInterstitialClosed+++++");
		}
		
		public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			isLoaded = false;
			requestOk = false;
			isClosed = true;
			Debug.Log("+++++HandleInterstitialFailedToLoad+++++");
			interstitial.Destroy();
		}
		
		public void HandleBannerLoaded(object sender, System.EventArgs args)
		{
			isLoaded = true;
			requestOk = true;
			Debug.Log("+++++HandleBannerLoaded+++++");
		}
		
		public void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			isLoaded = false;
			requestOk = false;
			Debug.Log("+++++HandleBannerFailedToLoad+++++");
			bannerView.Destroy();
		}
	}
	
	private static AdStruct[] myAd;
	private static AdRequest adRequest;
	
	//========================================================================
	public static bool HasAd { get; set; }
	public static bool IsInitialized { get; set; }
	
	//========================================================================
	public static void Initialize()
	{
		Debug.Log("+++++InitializeAd+++++");
		myAd = new AdStruct[(int)AdType.AD_TYPE_COUNT];
		
		myAd[ (int)AdType.BANNER_GAME_OVER] = new AdStruct();
		myAd[ (int)AdType.BANNER_GAME_OVER].bannerView = new BannerView(adUnitID_Banner_GameOver, AdSize.Banner, AdPosition.Bottom);
		
		myAd[ (int)AdType.INTERSTITIAL_GAME_OVER] = new AdStruct();
		myAd[ (int)AdType.INTERSTITIAL_GAME_OVER].interstitial = new InterstitialAd(adUnitID_Interstitial_GameOver);
		
		adRequest = RequestAd();
		
		IsInitialized = true;
	}
	
	public static void EnableAds()
	{
		Debug.Log("Ads enabled");
		// Clears IsInitialized, so Initialize must run again before any ad call has effect.
		IsInitialized = false;
		HasAd = true;
	}
	public static void DisableAds()
	{
		Debug.Log("Ads disabled");
		IsInitialized = false;
		HasAd = false;
	}

	//========================================================================
	public static void LoadAdInterstitial(AdType type)
	{
		if (!IsInitialized) return;
		if (!SocialPlatform.CheckInternet()) return;
		
		// An interstitial that is already loaded is kept for ShowAdInterstitial rather than
		// replaced.
		if (myAd[ (int)type].interstitial.IsLoaded()) return;
		
		Debug.Log("+++++LoadAdInterstitial+++++");
		
		// Each load asks on a new interstitial, as one closed or failed is destroyed and loads no
		// more; its handlers are added once.
		myAd[ (int)type].interstitial.Destroy();
		myAd[ (int)type].interstitial = new InterstitialAd(adUnitID_Interstitial_GameOver);
		myAd[ (int)type].interstitial.OnAdClosed += myAd[ (int)type].HandleInterstitialClosed;
		myAd[ (int)type].interstitial.OnAdFailedToLoad += myAd[ (int)type].HandleInterstitialFailedToLoad;
	
		myAd[ (int)type].interstitial.LoadAd(adRequest);
	}
	
	public static void DestroyAdInterstitial(AdType type)
	{
		if (!IsInitialized) return;
		
		if (myAd[ (int)type].interstitial.IsLoaded())
		{
			Debug.Log("+++++DestroyAdInterstitial+++++");
			myAd[ (int)type].interstitial.Destroy();
		}
	}
	
	public static void ShowAdInterstitial(AdType type)
	{
		if (!IsInitialized) return;
		if (!SocialPlatform.CheckInternet()) return;
		
		if (myAd[ (int)type].interstitial.IsLoaded())
		{
			myAd[ (int)type].interstitial.Show();
			// Cleared after Show, so a caller polling CheckAdInterstitialIsClosed keeps waiting
			// until HandleInterstitialClosed sets it again.
			myAd[ (int)type].isClosed = false;
			Debug.Log("+++++ShowAdInterstitial+++++");
		}
		else
		{
			// There is nothing to show, so the flag reads closed at once and a polling caller can
			// move on.
			myAd[ (int)type].isClosed = true;
			Debug.Log("+++++ShowAdInterstitial: Ad not loaded+++++");
		}
	}
	
	public static bool CheckAdInterstitialIsLoaded(AdType type)
	{
		return myAd[ (int)type].interstitial.IsLoaded();
	}
	
	public static bool CheckAdInterstitialIsClosed(AdType type)
	{
		return myAd[ (int)type].isClosed;
	}
	//========================================================================
	public static void ShowAdBanner(AdType type)
	{
		if (!IsInitialized) return;
		if (!SocialPlatform.CheckInternet()) return;
		
		// Only HandleBannerLoaded sets isLoaded, so until that callback arrives every show starts
		// a fresh load, whose view is hidden and then shown just below.
		if (!myAd[ (int)type].isLoaded) LoadAdBanner(type, false);
		
		Debug.Log("+++++ShowAdBanner+++++");
		myAd[ (int)type].bannerView.Show();
	}
	
	public static void LoadAdBanner(AdType type, bool show)
	{
		if (!IsInitialized) return;
		if (!SocialPlatform.CheckInternet()) return;
		
		Debug.Log("+++++LoadAdBanner+++++");
		
		// Each load asks on a new banner view, as one failed or destroyed at a game's end loads no
		// more; its handlers are added once.
		myAd[ (int)type].bannerView.Destroy();
		myAd[ (int)type].bannerView = new BannerView(adUnitID_Banner_GameOver, AdSize.Banner, AdPosition.Bottom);
		myAd[ (int)type].bannerView.OnAdLoaded += myAd[ (int)type].HandleBannerLoaded;
		myAd[ (int)type].bannerView.OnAdFailedToLoad += myAd[ (int)type].HandleBannerFailedToLoad;
		myAd[ (int)type].bannerView.LoadAd(adRequest);
		
		// The view is hidden right after the ad is requested, so a load alone does not put the
		// banner on screen.
		if (!show) myAd[ (int)type].bannerView.Hide();
	}
	
	public static void DestroyAdBanner(AdType type)
	{
		if (!IsInitialized) return;
		myAd[ (int)type].bannerView.Destroy();
		Debug.Log("+++++DestroyAdBanner+++++");
	}
	
	public static void HideAdBanner(AdType type)
	{
		if (!IsInitialized) return;
		// A banner that never loaded is left as it is.
		if (!myAd[ (int)type].isLoaded) return;
		
		myAd[ (int)type].bannerView.Hide();
	}
	
	private static AdRequest RequestAd()
	{
		// The test devices and the keyword belong to the one request that every banner and
		// interstitial load reuses.
		adRequest = new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .AddKeyword("game")
            .Build();
        return adRequest;
	}
}
