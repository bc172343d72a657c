/// <summary>
/// The kinds of full-screen ad, with NONE meaning no ad.
/// </summary>
public enum FullScreenAdType {
	NONE,
	INTERSTITIAL,
	REWARDED
}
