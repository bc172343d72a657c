// Stand-in for the AppLovin ad SDK plug-in: an SDK with nothing to serve. Every call is logged;
// no interstitial or rewarded video is ever ready.
using UnityEngine;

public static class AppLovin
{
	static void Log(string call) { Debug.Log("AppLovin." + call); }

	public static void SetSdkKey(string key) { Log("SetSdkKey(" + key + ")"); }
	public static void InitializeSdk() { Log("InitializeSdk()"); }
	public static void PreloadInterstitial() { Log("PreloadInterstitial()"); }
	public static void LoadRewardedInterstitial() { Log("LoadRewardedInterstitial()"); }
	public static void SetUnityAdListener(string gameObjectName) { Log("SetUnityAdListener(" + gameObjectName + ")"); }
	public static void ShowRewardedInterstitial() { Log("ShowRewardedInterstitial()"); }
	public static void ShowInterstitial() { Log("ShowInterstitial()"); }
	public static bool IsIncentInterstitialReady() { return false; }
	public static bool HasPreloadedInterstitial() { return false; }
}
