/*
 * Drives ads from two networks, AdMob through GoogleMobileAds and AppLovin, for a bottom banner,
 * interstitials and rewarded videos, and turns video outcomes into game rewards or error pop-ups.
 * Init starts the AppLovin SDK, then uses delayed Invoke calls to set up interstitials after 20
 * seconds, video after 40 and the banner after 60; it skips the banner and interstitials once the
 * ".removead" purchase exists. Showing a video prefers AppLovin and falls back to AdMob, and every
 * outcome, from either network or from having no ad, ends in VideoFinishedFully. Most state is
 * static and shared, so the static methods depend on Awake having set Instance and on the delayed
 * setup having run.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using GoogleMobileAds.Api;

using Notification;
using Debug = UnityEngine.Debug;

public class AdService : MonoBehaviour
{
	private const string ADMOB_BANNER_UID 		= "ca-app-pub-0000000000000000/0000000000";
	private const string ADMOB_INTERSTITIAL_UID = "ca-app-pub-0000000000000000/0000000001";
	private const string ADMOB_INCENTIVIZE_UID 	= "ca-app-pub-0000000000000000/0000000002";

	private const string APPLOVIN_ID		= "YOUR_APPLOVIN_SDK_KEY";

	/// <summary>
	/// Set by the first Awake only; a later AdService does not replace it.
	/// </summary>
	public static AdService Instance;
	public static int MAX_FREQUENCY_PER_INTERSTITIAL_AD = 3;
	public static int MAX_REGULAR_FREQUENCY_PER_INTERSTITIAL_AD = 6;
	public static int MAX_FREQUENCY_PER_INCENTIVIZE_AD = 3;

	public static int INTERSTITIAL_INTERVAL_COUNT;
	public static int INCENTIVIZE_INTERVAL_COUNT;

	public enum BANNER_NETWORKS {
		HEYZAP,
		ADMOB
	}

	private static bool isInitializedBannerAd = false;

	private static GameObject removeAdPanel;

	private static BannerView adMobBanner;
	private static InterstitialAd interstitial;
	private static RewardBasedVideoAd rewardBasedVideo;

	private static Dictionary<string, object> vungleOptions = new Dictionary<string, object> ();

	public delegate void onIncentivizeAdFinished (bool success);
	public static onIncentivizeAdFinished OnIncentivizeAdFinished;

	private static int FULLSCREEN_AD_COUNTER 	= 0;
	public static bool IS_IN_REVIVAL 			= false;
	
	private static int lastInterstitialTime;
	
	/// <summary>
	/// True from ShowVideoAd until a result is handled in VideoFinishedFully or a scene loads;
	/// while it is true, further ShowVideoAd calls are ignored.
	/// </summary>
	public static bool hasVideoStarted;
	public static VideoType CURRENT_TYPE;

	/// <summary>
	/// Set by ShowInterstitialAd and cleared by ShowVideoAd, so an AppLovin VIDEOSTOPPED event
	/// after an interstitial is not taken as a finished rewarded video.
	/// </summary>
	private static bool isIninterstitial;

	/// <summary>
	/// Set only when a reward was granted; NoRevival reads it to tell a completed revival video
	/// from one closed early.
	/// </summary>
	private static bool videoFinishedCalled = false;
	/// <summary>
	/// Set when the AdMob video closes, so the next ShowVideoAd clears hasVideoStarted before
	/// checking it.
	/// </summary>
	private static bool videoIsClosed = false;

	void Awake () {
		if (Instance == null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Looks only at AppLovin, while IsVideoAvailable also counts a loaded AdMob video.
	/// </summary>
	public static bool HasVideoAdAvailable(){
		if (AppLovin.IsIncentInterstitialReady())
			return true;

		return false;
	}

	public void Init ()
	{
		InitSDK ();

		if (!IStore.IsPurchased (".removead")) {
			// Invoke finds methods by name, so renaming InitBannerAds, InitInterstitialAds or
			// InitVideoAds breaks these delays without a compile error. Until they fire,
			// adMobBanner, interstitial and rewardBasedVideo are unset.
			Invoke ("InitBannerAds", 60);
			Invoke ("InitInterstitialAds", 20);
		}
		
		Invoke ("InitVideoAds", 40);

		if (BonusCurrency.CheckToShowDailyOffer ()) {
			BonusCurrency.Instance.ShowFreeIcon ();
		}
	}

	private void InitSDK ()
	{
		AppLovin.SetSdkKey (APPLOVIN_ID);
		AppLovin.InitializeSdk ();
	}

	private void InitBannerAds ()
	{
		// The banner is loaded hidden, then ShowBanner decides whether it appears based on the
		// purchase state at that moment.
		adMobBanner = new BannerView (ADMOB_BANNER_UID, AdSize.SmartBanner, AdPosition.Bottom);
		adMobBanner.LoadAd (new AdRequest.Builder ().Build ());
		adMobBanner.Hide ();
		ShowBanner ();
	}

	private void InitInterstitialAds ()
	{
		// Handlers go onto the new InterstitialAd created here; because FetchInterstitalAds
		// destroys and recreates that object, they are attached again on each rebuild.
		FetchAdMobInterstitalAd ();

		if (!IStore.IsPurchased (".removead")) {
			interstitial.OnAdClosed += OnInterstitalAdClosed;
			interstitial.OnAdOpening += OnAdOpening;
			interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
			interstitial.OnAdLoaded += OnAdLoaded;
		}  
	}

	private void FetchAdMobIncentivizeAd ()
	{
		AdRequest request = new AdRequest.Builder ().Build ();
		rewardBasedVideo.LoadAd (request, ADMOB_INCENTIVIZE_UID);
	}

	/// <summary>
	/// Runs after each interstitial closes, fails to load or is shown. It drops the old AdMob
	/// object, builds and loads a new one with fresh handlers, and asks AppLovin to preload its
	/// own.
	/// </summary>
	private void FetchInterstitalAds ()
	{
		interstitial.Destroy ();
		InitInterstitialAds ();
		AppLovin.PreloadInterstitial ();
	}

	private void InitVideoAds ()
	{
		// RewardBasedVideoAd.Instance is one shared object, so these handlers are added once here
		// and later reloads reuse it.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		FetchAdMobIncentivizeAd ();
		AppLovin.LoadRewardedInterstitial ();

		rewardBasedVideo.OnAdClosed += OnAdClosed;
		rewardBasedVideo.OnAdLoaded += OnVideoAdLoaded;
		rewardBasedVideo.OnAdRewarded += OnAdRewarded;

		// Lets AppLovin send its events to this GameObject by name, where onAppLovinEventReceived
		// handles them.
		AppLovin.SetUnityAdListener (gameObject.name);
	}

	private static void ResetRevivalCounter ()
	{
		FULLSCREEN_AD_COUNTER = 0;
	}

	/// <summary>
	/// Repeats the subscriptions made in InitInterstitialAds and InitVideoAds; each += adds another
	/// handler, so calling this after them makes each event run its handler twice.
	/// </summary>
	private void RegisterEvents ()
	{
		if (!IStore.IsPurchased (".removead")) {
			interstitial.OnAdClosed += OnInterstitalAdClosed;
			interstitial.OnAdOpening += OnAdOpening;
			interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
			interstitial.OnAdLoaded += OnAdLoaded;
		}

		rewardBasedVideo.OnAdClosed += OnAdClosed;
		rewardBasedVideo.OnAdLoaded += OnVideoAdLoaded;
		rewardBasedVideo.OnAdRewarded += OnAdRewarded;

		AppLovin.SetUnityAdListener (gameObject.name);
	}

	private void OnAdClosed (object sender, EventArgs args)
	{
		Debug.Log ("video ad closed");
		videoIsClosed = true;
		// The incentive offer is shown again only when the success panel is not active.
		if (!IncentiveService.Instance.success.activeSelf) {
			IncentiveService.Instance.CheckToShowOffer();
		} 

		Instance.FetchAdMobIncentivizeAd ();
		// One second later, NoRevival reports failure for a revival video unless a reward has been
		// recorded by then.
		Invoke("NoRevival", 1);
		Debug.Log ("#seesaw ad closed");
	}

	void NoRevival(){
		if (!videoFinishedCalled && VideoType.REVIVAL_OFFER == CURRENT_TYPE) {
			VideoFinishedFully (false);
		}
	}

	private void OnVideoAdLoaded (object sender, EventArgs args)
	{

	}

	private void FetchAdMobInterstitalAd ()
	{
		interstitial = new InterstitialAd (ADMOB_INTERSTITIAL_UID); 
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public static void ShowVideoAd (VideoType TYPE)
	{
		// After an AdMob close, the start flag is cleared here so a new video can begin even if no
		// result reset it.
		if (videoIsClosed) {
			hasVideoStarted = false;
			videoIsClosed = false;
		}
		
		if (hasVideoStarted == true) {
			return;
		}
		videoFinishedCalled = false;
		CURRENT_TYPE = TYPE;
		isIninterstitial = false;
		hasVideoStarted = true;

		// AppLovin is tried first. With neither network ready, VideoFinishedFully(false) runs at
		// once, passes its guard because hasVideoStarted was just set, and shows the error pop-up
		// for CURRENT_TYPE.
		if (AppLovin.IsIncentInterstitialReady ()) {
			Debug.Log ("#seesaw show applovin video ad");
			AppLovin.ShowRewardedInterstitial ();
		} else if (rewardBasedVideo.IsLoaded ()) {
			Debug.Log ("#seesaw show admob video ad");
			rewardBasedVideo.Show ();
		} else {
			Instance.VideoFinishedFully (false);
		}
	}

	public static bool IsVideoAvailable ()
	{
		if (AppLovin.IsIncentInterstitialReady ()) {
			Debug.Log ("#seesaw applovin video available");
		}

		if (AppLovin.IsIncentInterstitialReady ()) {
			return true;
		} else {
			// rewardBasedVideo stays null until InitVideoAds runs about 40 seconds after Init, so
			// before then only AppLovin can count.
			if (rewardBasedVideo != null) {
				if (rewardBasedVideo.IsLoaded ()) {
					Debug.Log ("#seesaw admob video available");
				}

				if (rewardBasedVideo.IsLoaded ()) {
					return true;
				}
			}
		}


		Debug.Log ("#seesaw no video ad available");
		return false;
	}

	public static void HideBanner ()
	{
		if (adMobBanner != null) {
			adMobBanner.Hide ();
		}
	}

	public static void ShowBanner ()
	{
		if (!IStore.IsPurchased (".removead")) {
			// adMobBanner is null until InitBannerAds runs, so an earlier call shows nothing.
			if (adMobBanner != null)
				adMobBanner.Show ();
		} else
			HideBanner ();
	}

	private void OnAdRewarded (object sender, Reward args)
	{
		videoIsClosed = false;
		Debug.Log ("video rewarded");
		VideoFinishedFully (true);
	}

	void OnAdStarted (object sender, EventArgs args)
	{
		VideoFinishedFully (true);
	}

	void OnAdFinishedEvent (AdFinishedEventArgs args)
	{
		// The reward depends on IsCompletedView, so a view not marked complete takes the failure
		// path.
		VideoFinishedFully (args.IsCompletedView);
	}

	void OnInterstitalAdClosed (object sender, EventArgs args)
	{
		// Every closed interstitial is replaced by a freshly loaded one.
		FetchInterstitalAds ();
	}

	void OnAdOpening (object sender, EventArgs args)
	{
		// An AdMob interstitial that opens while GlobalData.isInGamePlay is set is destroyed and
		// replaced.
		if (GlobalData.isInGamePlay) {
			interstitial.Destroy ();
			FetchInterstitalAds ();
		}
	}

	private void OnAdLoaded (object sender, EventArgs args)
	{

	}

	private void OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		// A failed load retries straight away through a full rebuild.
		FetchInterstitalAds ();
	}

	public static void InitInterstitialAd ()
	{
		// Reuses the current interstitial object and requests a new ad only if none is loaded;
		// interstitial must already exist.
		if (!interstitial.IsLoaded ()) {
			AdRequest request = new AdRequest.Builder ().Build ();
			interstitial.LoadAd (request);
		}
	}

	public static void ShowInterstitialAd ()
	{
		isIninterstitial = true;
		if (!IStore.IsPurchased (".removead")) {
			// AppLovin is preferred. Whichever network shows, or if neither has an ad, the
			// interstitials are rebuilt and reloaded right afterwards.
			if (AppLovin.HasPreloadedInterstitial ()) {
				Debug.Log ("#seesaw show Applovin interstitial");
				AppLovin.ShowInterstitial ();
			} else if (interstitial.IsLoaded ()) {
				Debug.Log ("#seesaw show admob interstitial");
				interstitial.Show ();
			} else {
				Debug.Log ("no intersitital ad loaded");
			}
			Instance.FetchInterstitalAds ();
		}
	}

	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	private static int GetSecond (int lastTime)
	{
		return lastTime;
	}

	public static void CheckToRemoveAd ()
	{
		if (IStore.IsPurchased (".removead")) {
			HideBanner ();
			// PurchasePage may be absent in the current scene, hence the null check before hiding
			// its remove-ads button.
			if(PurchasePage.Instance != null)
				PurchasePage.Instance.removeADButton.SetActive(false);
		}
	}
	void OnLevelWasLoaded ()
	{
		// A scene load clears the start flag so a video left unresolved does not block the next
		// one.
		hasVideoStarted = false;
	}
	private void VideoFinishedFully (bool isFinished)
	{
		// Only the first result after ShowVideoAd counts, because it clears hasVideoStarted and
		// later calls for the same video return here. For example, an AppLovin USERCLOSEDEARLY
		// event calls this twice, and the second call does nothing.
		if (hasVideoStarted == false)
			return;
		if (hasVideoStarted == true) {
			hasVideoStarted = false;
		}
		if (isFinished) {
			// A completed BONUS_INCENTIVIZE video plays the celebration; any other completed type,
			// REVIVAL_OFFER included, revives the player.
			if (VideoType.BONUS_INCENTIVIZE == CURRENT_TYPE) {
				videoFinishedCalled = true;
				IncentiveService.Instance.DoCelebration ();
			} else {
				videoFinishedCalled = true;
				Manage.Instance.DoRevive ();
			}
		} else {
			// Failure shows one of two messages depending on type, both using the ERROR_REVIVAL
			// pop-up kind.
			if (VideoType.REVIVAL_OFFER == CURRENT_TYPE) {
				Notify.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.oops)), Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.video_stopped_by_user)), TYPE.ERROR_REVIVAL);
			} else {
				Notify.OpenPopUp (Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.oops)), Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.video_stopped_by_user_in_incentive_bonus)), TYPE.ERROR_REVIVAL);
			}
		}
	}

	private void LoadApplovinRewardedInterstital(){
		AppLovin.LoadRewardedInterstitial ();
	}

	public void onAppLovinEventReceived (string ev)
	{
		// Events are matched by substring. A rejected reward or an early close counts as failure;
		// a failed rewarded load or a hidden rewarded ad reloads the AppLovin video after 10
		// seconds.
		if (ev.Contains ("REWARDREJECTED")) {
			VideoFinishedFully (false);
		} else if (ev.Contains ("USERCLOSEDEARLY")) {
			VideoFinishedFully (false);
		} else if (ev.Contains ("LOADREWARDEDFAILED")) {
			Invoke("LoadApplovinRewardedInterstital",10);
		} else if (ev.Contains ("HIDDENREWARDED")) {
			Invoke("LoadApplovinRewardedInterstital",10);
		}

		if (ev.Contains ("USERCLOSEDEARLY")) {
			VideoFinishedFully (false);
		} else if (ev.Contains ("VIDEOSTOPPED")) {
			// VIDEOSTOPPED counts as a completed video only when an interstitial was not the last
			// ad shown.
			if (!isIninterstitial)
				VideoFinishedFully (true);
		}

		if (ev.Equals ("LOADEDINTER")) {
			
		}
	}

	void OnApplicationPause ()
	{
	}
}
