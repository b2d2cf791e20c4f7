// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): the banner and the
// interstitial AdEngine.cs uses. Loading always succeeds at once (OnAdLoaded; OnAdFailedToLoad is
// never raised); Show, Hide and Destroy keep state and log; an interstitial is closed the frame after Show.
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
		AdRequest() { }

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
			loaded = true;
			shown = true;
			destroyed = false;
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
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public bool IsLoaded() { return loaded; }

		public void LoadAd(AdRequest request)
		{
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
			Debug.Log("Ads: interstitial " + adUnitId + " destroyed");
		}
	}
}
