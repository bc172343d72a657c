/*
 * Tests seed PlayerPrefs through GameSession.Start or Reset, advance simulated time with Host.Wait
 * and Host.Frame, and drive screens with text commands. They then assert on saved preferences,
 * popups, coins and the ad type chosen. AdScheme's private static ad counters are written and read
 * through reflection, so a test can set ad timing without playing for minutes.
 */
using System;
using System.Linq;
using System.Reflection;
using Notification;
using UnityEngine;
using Xunit;

/// <summary>The game's rules on ads, bonuses, the shop, the game over and the stats.</summary>
public class RuleTests
{
	/// <summary>
	/// Passed to Start by the tests that play a round or open the store.
	/// </summary>
	static readonly (string, object) PLAYED = ("FirstTutorial", 1);

	static void SetStatic(Type type, string field, object value)
	{
		// Targets non-public static fields; a null target is how reflection writes a static field.
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	static object GetStatic(Type type, string field)
	{
		return type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	/// <summary>
	/// Sets the seconds and the games counted since the last ad, which IsAdTime checks.
	/// </summary>
	static void AdCounters(float seconds, int games)
	{
		SetStatic(typeof(AdScheme), "LAST_AD_TIME_COUNTER", seconds);
		SetStatic(typeof(AdScheme), "LAST_AD_GAME_COUNTER", games);
	}

	static AdScheme Scheme()
	{
		// A best score of 50 puts the strong-run threshold at 60% of 50, which is 30.
		GameSession.Reset(("key_hs", 50));
		return new GameObject("Ads", typeof(AdScheme)).GetComponent<AdScheme>();
	}

	[Fact]
	public void FirstAdWaitsFor70SecondsOfUnpausedPlay()
	{
		GameSession.Start(PLAYED);
		GlobalData.isInGamePlay = true;
		// 68 s of counted play is short of the 70 s needed.
		Host.Wait(68);
		Assert.Equal(FullScreenAdType.NONE, AdScheme.Instance.DetermineAdTypeToShow(0));
		Assert.False(PlayerPrefs.HasKey("FirstAdServed"));
		// Paused or tutorial time does not count.
		GlobalData.isInPause = true;
		Host.Wait(5);
		GlobalData.isInPause = false;
		GlobalData.isInTutorial = true;
		Host.Wait(5);
		GlobalData.isInTutorial = false;
		// Counted play is still 68 s, because the 10 s spent paused or in the tutorial added
		// nothing.
		Assert.Equal(FullScreenAdType.NONE, AdScheme.Instance.DetermineAdTypeToShow(0));
		// Three more seconds passes 70, so an ad is chosen and FirstAdServed is saved as 1.
		Host.Wait(3);
		Assert.NotEqual(FullScreenAdType.NONE, AdScheme.Instance.DetermineAdTypeToShow(0));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstAdServed"));
		GameSession.AssertNoException();
	}

	[Theory]
	[InlineData(31, true)]
	[InlineData(30, false)]
	public void StrongRunIsAbove60PercentOfBest(int score, bool expected)
	{
		// 31 is above 30 and qualifies; 30 does not.
		Assert.Equal(expected, Scheme().IsToShowRevivalExpert(score));
	}

	[Fact]
	public void StrongRunNeedsAScoreAbove10()
	{
		AdScheme scheme = Scheme();
		// With a best score of 0, the 60% threshold is 0, so only the above-10 rule decides.
		PlayerPrefs.SetInt("key_hs", 0);
		Assert.False(scheme.IsToShowRevivalExpert(10));
		Assert.True(scheme.IsToShowRevivalExpert(11));
	}

	[Theory]
	[InlineData(31f, 3, true)]
	[InlineData(31f, 2, false)]
	[InlineData(30f, 3, false)]
	[InlineData(60f, 0, true)]
	[InlineData(59.9f, 2, false)]
	public void AdTimeIs30SecondsWith3GamesOr60Seconds(float seconds, int games, bool expected)
	{
		AdScheme scheme = Scheme();
		AdCounters(seconds, games);
		// 31 s with 3 games qualifies, but 2 games or exactly 30 s does not. 60 s qualifies with
		// no games, and 59.9 s with 2 games does not.
		Assert.Equal(expected, scheme.IsAdTime());
	}

	[Fact]
	public void InterstitialWhenNoVideoIsAvailable()
	{
		GameSession.Start(PLAYED, ("FirstAdServed", 1));
		// At 39 s no video is ready yet. Counters of 61 s and 1 game make it ad time.
		Host.Wait(39);
		AdCounters(61, 1);
		Assert.Equal(FullScreenAdType.INTERSTITIAL, AdScheme.Instance.DetermineAdTypeToShow(5));
		// The video loads 40 s after the services start: the same game now gets the offer.
		Host.Wait(2);
		Assert.Equal(FullScreenAdType.REWARDED, AdScheme.Instance.DetermineAdTypeToShow(5));
	}

	[Fact]
	public void NoSecondRevivalInARow()
	{
		GameSession.Start(PLAYED, ("FirstAdServed", 1));
		// After 41 s a video is ready, so a score of 20 gets the rewarded revival offer.
		Host.Wait(41);
		Assert.Equal(FullScreenAdType.REWARDED, AdScheme.Instance.DetermineAdTypeToShow(20));
		AdScheme.Instance.ShowVideoAd(VideoType.REVIVAL_OFFER);
		Host.Frame();
		// The call right after the revival video returns NONE and the next returns REWARDED, so
		// only the immediate repeat is blocked.
		Assert.Equal(FullScreenAdType.NONE, AdScheme.Instance.RevivalIfNotInRevivalAlready());
		Assert.Equal(FullScreenAdType.REWARDED, AdScheme.Instance.RevivalIfNotInRevivalAlready());
	}

	[Theory]
	[InlineData("USERCLOSEDEARLY")]
	[InlineData("REWARDREJECTED")]
	public void VideoStoppedEarlyOpensTheErrorPopup(string ev)
	{
		GameSession.Start(PLAYED);
		Host.Wait(41);
		// Marks a revival video as started, so the event counts as an early stop.
		AdService.CURRENT_TYPE = VideoType.REVIVAL_OFFER;
		AdService.hasVideoStarted = true;
		Assert.False(Notify.canvas.activeSelf);
		AdService.Instance.onAppLovinEventReceived(ev);
		Assert.True(Notify.canvas.activeSelf);
		Assert.Equal("Oops", GameSession.Text("Title"));
		// The popup title reads Oops, and the pause screen stays hidden.
		Assert.False(GameSession.Shown("Pause"));
		GameSession.AssertNoException();
	}

	[Fact]
	public void DailyOfferComesEvery6Hours()
	{
		GameSession.Reset();
		// The time is taken before the call. The saved value must match it or a time taken
		// afterwards, which covers a second boundary crossed in between.
		string before = GameSession.HoursAgo(0);
		// With no saved time, the first check returns false and saves the current time.
		Assert.False(BonusCurrency.CheckToShowDailyOffer());
		// Saved now, as unpadded local year_month_day_hour_minute_second.
		Assert.Contains(PlayerPrefs.GetString(BonusCurrency.DAILY_OFFER_TIME), new[] { before, GameSession.HoursAgo(0) });
		// Five hours ago is too soon; six hours ago shows the offer.
		PlayerPrefs.SetString(BonusCurrency.DAILY_OFFER_TIME, GameSession.HoursAgo(5));
		Assert.False(BonusCurrency.CheckToShowDailyOffer());
		PlayerPrefs.SetString(BonusCurrency.DAILY_OFFER_TIME, GameSession.HoursAgo(6));
		Assert.True(BonusCurrency.CheckToShowDailyOffer());
	}

	static void OpenStore(params (string, object)[] prefs)
	{
		GameSession.Start(prefs.Append(PLAYED).ToArray());
		// Tapping Store must load the Purchase scene within 0.2 s.
		GameSession.Run("tap Store", "wait 0.2");
		Assert.Equal("Purchase", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(100, true)]
	[InlineData(99, false)]
	public void CharacterCosts100Coins(int coins, bool bought)
	{
		OpenStore(("store_vc", coins));
		GameSession.Run("click char3");
		Assert.Equal(bought, IStore.IsPurchased("char3"));
		// A purchase spends exactly 100 coins. A failed one keeps the coins and plays the
		// StarBalance animation.
		Assert.Equal(bought ? 0 : coins, GameSession.Coins);
		Assert.Equal(!bought, GameSession.Find("StarBalance").GetComponent<Animation>().isPlaying);
		GameSession.AssertNoException();
	}

	[Theory]
	[InlineData("CharSelect1", PlayerPurchaseManager.KEY_PLAYER_LEFT, PlayerPurchaseManager.KEY_PLAYER_RIGHT, "char1")]
	[InlineData("CharSelect2", PlayerPurchaseManager.KEY_PLAYER_RIGHT, PlayerPurchaseManager.KEY_PLAYER_LEFT, "char0")]
	public void OwnedCharacterIsSelectedForTheChosenSide(string side, string key, string otherKey, string other)
	{
		// char4 is already owned, so selecting it for a side charges nothing.
		OpenStore(("store_vc", 100), ("store_char4", 1));
		GameSession.Run("click " + side, "click char4");
		Assert.Equal("char4", PlayerPrefs.GetString(key));
		// The other side keeps its default: char1 on the right, char0 on the left.
		Assert.Equal(other, PlayerPrefs.GetString(otherKey));
		Assert.Equal(100, GameSession.Coins);
		GameSession.AssertNoException();
	}

	[Fact]
	public void RemoveAdsIsBoughtOnlyWhenPaid()
	{
		OpenStore();
		// Billing reports the payment as made, so the purchase completes and the RemoveAD button
		// hides.
		Billing.Paid = true;
		GameSession.Run("click RemoveAD");
		Assert.True(IStore.IsPurchased(".removead"));
		Assert.False(GameSession.Shown("RemoveAD"));
	}

	static void InRound(int score, int stars)
	{
		// Starts a round, then overwrites the score and star count that game over reads.
		GameSession.Run("tap Play", "wait 2");
		ScoreManager.score = score;
		ScoreManager.cherryScore = stars;
	}

	[Fact]
	public void GameOverSavesOnceAndCreditsStars()
	{
		GameSession.Start(PLAYED);
		InRound(4, 3);
		Manage.Instance.DoGameOver();
		// The second call must change nothing. The totals show 1 game, 4 points and a best of 4,
		// and the 3 stars are credited as coins.
		Manage.Instance.DoGameOver();
		Assert.Equal(1, PlayerPrefs.GetInt(Stat.GAME_PLAYED));
		Assert.Equal(4, PlayerPrefs.GetInt(Stat.TOTAL_SCORE));
		Assert.Equal(4, PlayerPrefs.GetInt("key_hs"));
		Assert.Equal(3, GameSession.Coins);
		GameSession.AssertNoException();
	}

	[Fact]
	public void FifthGameAsksForARatingInsteadOfAnAd()
	{
		// Four games already played makes this round the fifth.
		GameSession.Start(PLAYED, ("FirstAdServed", 1), (Stat.GAME_PLAYED, 4));
		Host.Wait(21);
		InRound(4, 0);
		// These counters would make it ad time. Yet the rating popup shows and the game counter
		// stays at 3, so no ad ran.
		AdCounters(61, 3);
		Manage.Instance.DoGameOver();
		Host.Frame();
		Assert.True(Notify.canvas.activeSelf);
		Assert.Equal("Rate us", GameSession.Text("Title"));
		Assert.True(GameSession.Shown("RateButtons"));
		Assert.Equal(3, GetStatic(typeof(AdScheme), "LAST_AD_GAME_COUNTER"));
		Assert.DoesNotContain(Host.Log, line => line.Contains("interstitial shown"));
		GameSession.AssertNoException();
	}

	[Fact]
	public void AverageWithNoGamePlayedIsZero()
	{
		GameSession.Reset((Stat.TOTAL_SCORE, 7));
		// A total score of 7 with no games played gives an average of "0".
		Assert.Equal("0", Stat.GetAVG());
	}

	[Theory]
	[InlineData(5, "5s")]
	[InlineData(125, "2m 5s")]
	[InlineData(3725, "1h 2m 5s")]
	public void TimeSpentShowsHoursMinutesSeconds(int seconds, string shown)
	{
		// 3725 s is 1 h 2 m 5 s. Units above the largest nonzero one are left out, so 125 s shows
		// as 2m 5s.
		GameSession.Reset((Stat.TIME_SPENT, seconds));
		Assert.Equal(shown, Stat.GetTimeSpent());
	}
}
