// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): the banner and the
// interstitial AdEngine.cs uses. Loading succeeds at once (OnAdLoaded) unless a test made the next load
// fail (AdRequest.FailNextLoadForTest: OnAdFailedToLoad); Show, Hide and Destroy keep state and log; a
// destroyed ad loads no more, as on a phone; an interstitial is closed the frame after Show.
using System;
using Debug = UnityEngine.Debug;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class AdRequest
	{
		static bool failNext;

		AdRequest() { }

		/// <summary>Test-facing: the next ad load fails, as with no network for a moment. Nothing in the game
		/// or the host calls this.</summary>
		public static void FailNextLoadForTest() { failNext = true; }

		/// <summary>Whether this load is the one a test made fail.</summary>
		internal static bool Fails() { bool f = failNext; failNext = false; return f; }

		public class Builder
		{
			public Builder AddKeyword(string keyword) { return this; }
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		bool loaded, shown, destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		/// <summary>Loads and shows the banner, as the plugin does.</summary>
		public void LoadAd(AdRequest request)
		{
			if (destroyed || AdRequest.Fails())
			{
				Debug.Log("Ads: banner " + adUnitId + " failed to load" + (destroyed ? " (destroyed)" : ""));
				if (!destroyed && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
				return;
			}
			loaded = true;
			shown = true;
			Debug.Log("Ads: banner " + adUnitId + " loaded");
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public void Show()
		{
			shown = loaded && !destroyed;
			Debug.Log("Ads: banner " + adUnitId + (shown ? " shown" : " not shown (not loaded)"));
		}

		public void Hide()
		{
			shown = false;
			Debug.Log("Ads: banner " + adUnitId + " hidden");
		}

		public void Destroy()
		{
			loaded = shown = false;
			destroyed = true;
			Debug.Log("Ads: banner " + adUnitId + " destroyed");
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public bool IsLoaded() { return loaded; }

		public void LoadAd(AdRequest request)
		{
			if (destroyed || AdRequest.Fails())
			{
				Debug.Log("Ads: interstitial " + adUnitId + " failed to load" + (destroyed ? " (destroyed)" : ""));
				if (!destroyed && OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
				return;
			}
			loaded = true;
			Debug.Log("Ads: interstitial " + adUnitId + " loaded");
		}

		/// <summary>Shows the loaded ad, which the player closes at once.</summary>
		public void Show()
		{
			if (!loaded)
			{
				Debug.Log("Ads: interstitial " + adUnitId + " not shown (not loaded)");
				return;
			}
			loaded = false;
			Debug.Log("Ads: interstitial " + adUnitId + " shown");
			// the player closes it: the next frame
			UnityEngine.Engine.NextFrame(() =>
			{
				Debug.Log("Ads: interstitial " + adUnitId + " closed");
				if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
			});
		}

		public void Destroy()
		{
			loaded = false;
			destroyed = true;
			Debug.Log("Ads: interstitial " + adUnitId + " destroyed");
		}
	}
}
