// Stand-in for the Google Mobile Ads (AdMob) plug-in, GoogleMobileAds.Api: an ad network that fills
// every request. LoadAd makes the ad loaded and raises OnAdLoaded; Show (only when loaded) raises
// OnAdOpening, for a rewarded video OnAdRewarded, then OnAdClosed, and the ad is no longer loaded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class Reward : EventArgs { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class BannerView
	{
		public string UnitId { get; }
		/// <summary>Whether the banner is on screen.</summary>
		public bool IsShown { get; private set; }

		bool loaded;

		public BannerView(string unitId, AdSize size, AdPosition position) { UnitId = unitId; }

		public void LoadAd(AdRequest request) { loaded = true; }

		/// <summary>A banner shows once it is loaded.</summary>
		public void Show()
		{
			if (!loaded) return;
			if (!IsShown) Debug.Log("AdMob banner shown: " + UnitId);
			IsShown = true;
		}

		public void Hide() { IsShown = false; }
	}

#pragma warning disable 0067 // OnAdFailedToLoad: this network never fails
	public class InterstitialAd
	{
		readonly string unitId;
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string unitId) { this.unitId = unitId; }

		public void LoadAd(AdRequest request)
		{
			if (destroyed) return;
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded || destroyed) return;
			loaded = false; // before the events, so a handler may load the next one
			Debug.Log("AdMob interstitial shown: " + unitId);
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Ends this ad object: it loads and shows no more.</summary>
		public void Destroy() { destroyed = true; loaded = false; }
	}
#pragma warning restore 0067

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		public static RewardBasedVideoAd Instance { get { return instance ??= new RewardBasedVideoAd(); } }

		/// <summary>When set, the next Show is closed by the viewer before its end: no reward. Cleared by that Show.</summary>
		public bool viewerClosesEarly;

		bool loaded;
		string unitId;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;

		RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string unitId)
		{
			this.unitId = unitId;
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false; // before the events, so a handler may load the next one
			bool closedEarly = viewerClosesEarly;
			viewerClosesEarly = false;
			Debug.Log("AdMob rewarded video shown: " + unitId + (closedEarly ? " (closed early by the viewer)" : ""));
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			if (!closedEarly) OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
