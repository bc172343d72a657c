/*
 * Runs each of the start's jobs as an end-to-end xUnit test. Every test first resets the engine,
 * the game's static fields and PlayerPrefs through GameSession.Start or Reset, seeding prefs from
 * key and value pairs. It then drives the built scenes with text commands (tap, click, touch,
 * hold, wait, skip) and checks the objects shown, texts, prefs, coins and the host log. Because
 * the tests share static engine state, GameSession turns off parallel runs. Every test ends with
 * AssertNoException, so an exception logged anywhere in the run fails it even when the other
 * checks pass.
 */
using System.IO;
using System.Linq;
using Notification;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// One test a job of the start, driven by its commands through the scenes it builds.
/// </summary>
public class JobTests
{
	[Fact]
	public void Start_GoesFromTheLoaderToTheMenuWithSavedCharactersSoundAndBonusIcons()
	{
		// A saved isSound of 0 is expected to bring up SoundOff. A daily offer time seven hours
		// back is expected to show the Free icon. keyPlayerLeft sets only the left sprite, so the
		// right one stays char1.
		Start(("keyPlayerLeft", "char3"), ("isSound", 0), (BonusCurrency.DAILY_OFFER_TIME, HoursAgo(7)));
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Assert.Equal("char3", Manage.currSpriteLeft.name);
		Assert.Equal("char1", Manage.currSpriteRight.name);
		Assert.True(Shown("SoundOff"));
		Assert.False(Shown("SoundOn"));
		Assert.True(Shown("Free"));
		AssertNoException();
	}

	[Fact]
	public void Round_GemsScoreStarsCountTheGameOverSavesAndShowsScoresAndAFallEndsIt()
	{
		// FirstTutorial set to 1 keeps the round out of the tutorial; in the Tutorial test, a
		// start without it pauses on TutoRight.
		Start(("FirstTutorial", 1));
		PlayToFirstGem();
		Assert.Equal("1", Text("GameScore"));
		// Touching the stick to BottomBlockLeft swaps RightStick for RightStickAnim, and the next
		// gem swaps them back.
		Run("touch Stick BottomBlockLeft");
		Assert.True(Shown("RightStickAnim") && !Shown("RightStick"));
		Run("wait 1", "touch Char2 BottomBlockRight", "wait 0.2", "touch Char1 GemLeft");
		Assert.Equal("2", Text("GameScore"));
		Assert.True(Shown("RightStick") && !Shown("RightStickAnim"));
		// The star score is raised by calling the event directly, not through a touch.
		Manage.RubyScoreIncreaseEvent();
		Assert.Equal("1", Text("StarScore"));
		DieOnSpike("Char1", "SpikeLeft");
		// With a score of 2 and no earlier best, the game over saves 2 as key_hs, counts one game
		// and pays one coin, and the new-best badge stays hidden.
		Assert.Equal("SCORE   2", Text("MenuScore"));
		Assert.False(Shown("BestScoreBadge"));
		Assert.Equal("BEST SCORE   2", Text("BestScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("key_hs"));
		Assert.Equal(1, PlayerPrefs.GetInt(Stat.GAME_PLAYED));
		Assert.Equal(1, Coins);

		// Only Char1 lands, and Char2 is expected dead once the two seconds pass: a fall ends the
		// round.
		Run("tap Play", "wait 2", "touch Char1 BottomBlockLeft", "wait 2");
		Assert.True(Find("Char2").GetComponent<Character>().isDead);
		AssertNoException();
	}

	[Fact]
	public void Tutorial_FirstLaunchAndTheTutorialTapPauseACharacterUntilATapScoreAndSaveNothing()
	{
		// No FirstTutorial pref, so the first round runs as the tutorial.
		Start();
		Run("tap Play", "wait 2", "touch Char1 BottomBlockLeft", "touch Char2 TutoRight");
		Rigidbody2D flyer = Find("Char2").GetComponent<Rigidbody2D>();
		Assert.True(GlobalData.isInTutorial);
		// The tutorial holds the flyer still until a tap; the 0.05 s hold is what gives it a
		// velocity.
		Assert.Equal(Vector2.zero, flyer.velocity);
		Assert.True(Shown("TutorialText"));
		Run("hold 0.05");
		Assert.NotEqual(Vector2.zero, flyer.velocity);
		Run("touch Char2 GemRight");
		// Tutorial gems score nothing. The first tutorial death ends the tutorial but leaves the
		// play screen up, and it saves no best score, counts no game and pays no coin.
		Assert.Equal("0", Text("GameScore"));
		DieOnSpike();
		Assert.False(GlobalData.isInTutorial);
		Assert.True(Shown("GameScore"));
		Assert.False(PlayerPrefs.HasKey("key_hs"));
		Assert.Equal(0, PlayerPrefs.GetInt(Stat.GAME_PLAYED));
		Assert.Equal(0, Coins);

		// Replaying the tutorial from the menu: this time the death returns to the Play menu
		// instead of the play screen.
		Run("click PauseButton", "click Exit", "wait 0.1", "tap Tutorial", "tap Play", "wait 2", "touch Char1 BottomBlockLeft", "touch Char2 TutoRight");
		Assert.True(GlobalData.isInTutorial);
		Assert.True(Shown("TutorialText"));
		Run("hold 0.05", "touch Char2 GemRight");
		Assert.Equal("0", Text("GameScore"));
		DieOnSpike();
		Assert.True(Shown("Play"));
		Assert.False(PlayerPrefs.HasKey("key_hs"));
		PlayToFirstGem();
		Assert.False(GlobalData.isInTutorial);
		Assert.Equal("1", Text("GameScore"));

		Run("click PauseButton", "click Exit", "wait 0.1", "tap Tutorial", "click ExitTutorial", "wait 0.1");
		Assert.False(GlobalData.isInTutorial);
		Assert.False(Shown("InGameMenu"));
		AssertNoException();
	}

	[Fact]
	public void Pause_StopsTimeResumeGoesOnAndExitReturnsToTheMenu()
	{
		Start(("FirstTutorial", 1));
		PlayToFirstGem();
		Run("click PauseButton");
		Assert.True(Shown("Paused"));
		// A time scale of 0 freezes the round while paused. Exit restores it to 1 even without
		// Resume.
		Assert.Equal(0, Time.timeScale);
		Run("click Resume");
		Assert.False(Shown("Paused"));
		Assert.Equal(1, Time.timeScale);
		Run("click PauseButton", "click Exit", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("Play"));
		Assert.False(Manage.gameStarted);
		AssertNoException();
	}

	[Fact]
	public void Sound_TurnsOffFromTheMenuOnFromThePauseScreenAndIsSaved()
	{
		string prefs = Path.GetTempFileName();
		// The temp file is deleted so that the first save has to create it afresh and there is
		// nothing to load at start.
		File.Delete(prefs);
		Reset(("FirstTutorial", 1));
		Program.Start(prefs);
		Run("tap MusicOn", "tap Achievement");
		Assert.True(Shown("SoundOff"));
		Assert.True(SoundManager.Instance.bgSound1.mute);
		// Muting from the menu plays no button sound. Unmuting from the pause screen plays
		// buttonSound.
		Assert.Null(SoundManager.Instance.effects.lastOneShot);
		Host.Quit();
		// Host.Quit is expected to save the prefs. The int is written as the line "i", tab,
		// "isSound", tab, "0", hence the tab between key and value in the search.
		Assert.Contains("isSound\t0", File.ReadAllText(prefs));

		PlayToFirstGem();
		Run("click PauseButton", "click PauseSoundOff");
		Assert.True(Shown("PauseSoundOn"));
		Assert.False(SoundManager.Instance.bgSound1.mute);
		Assert.Equal(SoundManager.Instance.buttonSound, SoundManager.Instance.effects.lastOneShot);
		Host.Quit();
		Assert.Contains("isSound\t1", File.ReadAllText(prefs));
		File.Delete(prefs);
		AssertNoException();
	}

	/// <summary>A round past the first ad's 70 s of play, ended on a spike.</summary>
	static void LongRound()
	{
		PlayToFirstGem();
		// 75 s puts the round past the 70 s after which the first ad may come.
		Run("wait 75");
		DieOnSpike();
	}

	[Fact]
	public void AdDecision_RevivalOfferTimesOutIsStoppedOrRevivesWithInterstitialsBetween()
	{
		// reviewKey 1 marks the game as rated, so the every-fifth-game rating prompt cannot come
		// up between these rounds.
		Start(("FirstTutorial", 1), ("reviewKey", 1));
		LongRound();
		Assert.True(Shown("RevivalPanel"));
		// The revival offer times out after about 6 s, hides the notice canvas and falls through
		// to the game over.
		Run("wait 6");
		Assert.False(Notify.canvas.activeSelf);
		Assert.True(Shown("MenuScore"));

		// The next long round offers no revival; an interstitial is logged instead and the menu
		// returns after 2 s.
		LongRound();
		Assert.False(Notify.canvas.activeSelf);
		Assert.Contains(Host.Log, l => l.Contains("interstitial shown"));
		Run("wait 2");
		Assert.True(Shown("Play"));

		LongRound();
		// After a skipped video, Revive gives an "Oops" notice instead of a revival, and Close
		// goes back to the menu.
		Run("skip", "click Revive", "wait 1.1");
		Assert.Equal("Oops", Text("Title"));
		Assert.False(Shown("RevivalPanel"));
		Run("click Close", "wait 0.1");
		Assert.True(Shown("Play"));

		// An interstitial, then no second revival offer after that video: no ad at all.
		LongRound();
		Run("wait 2");
		LongRound();
		Assert.False(Notify.canvas.activeSelf);
		Assert.True(Shown("Play"));
		LongRound();
		Run("click Revive");
		// A watched video revives both characters, keeps the score of 1 and resumes on the pause
		// screen.
		Assert.False(Find("Char1").GetComponent<Character>().isDead);
		Assert.False(Find("Char2").GetComponent<Character>().isDead);
		Assert.Equal("1", Text("GameScore"));
		Assert.True(Shown("Paused"));
		AssertNoException();
	}

	[Fact]
	public void CoinsBonus_FreeOfferPays80OnceAndAfterAClosedVideoTheWatchAdButtonPays25()
	{
		Start(("FirstTutorial", 1), ("reviewKey", 1), (BonusCurrency.DAILY_OFFER_TIME, HoursAgo(7)));
		Run("click Free");
		Assert.Equal(80, Coins);
		// The free offer pays only once: a second click is expected to throw.
		Assert.Throws<System.ArgumentException>(() => Run("click Free"));
		Assert.False(Shown("WatchAd"));
		LongRound();
		Run("skip", "click Revive", "wait 1.1", "click Close", "wait 0.1", "click WatchAd");
		// After the closed video, WatchAd appears and pays 25: 80 + 25 = 105. It then hides again.
		Assert.Equal(105, Coins);
		Assert.False(Shown("WatchAd"));
		AssertNoException();
	}

	[Fact]
	public void RandomUnlock_Costs100CoinsAndGivesAnUnownedCharacter()
	{
		Start(("store_vc", 100));
		Assert.True(Shown("UnlockCharacter"));
		Run("click UnlockCharacter");
		// 100 coins is exactly the price: 100 − 100 = 0, so a second unlock is expected to throw.
		Assert.Equal(0, Coins);
		Assert.True(Shown("CharacterUnlocked"));
		Assert.Throws<System.ArgumentException>(() => Run("click UnlockCharacter"));
		// Range(1, CHARACTERS − 1) covers char1 to char(CHARACTERS − 1). Exactly one of these must
		// be owned after the unlock.
		Assert.Single(Enumerable.Range(1, Scenes.CHARACTERS - 1), i => IStore.IsPurchased("char" + i));
		AssertNoException();
	}

	[Fact]
	public void Shop_ScrollsPicksASideSelectsBuysShakesAndGoesBackToPlay()
	{
		Start(("FirstTutorial", 1), ("store_vc", 150));
		Run("tap Store", "wait 0.1");
		Assert.Equal("Purchase", Application.loadedLevelName);
		Transform items = Find("Items").transform;
		// char1 shows neither a price nor a lock, being owned from the start.
		Assert.False(Shown("char1/Price") || Shown("char1/Locked"));
		// Two arrow clicks 0.2 s apart are expected to scroll Items to a negative x.
		Run("click ArrowRight", "wait 0.2", "click ArrowRight");
		Assert.True(items.localPosition.x < 0);
		// CharSelect2 picks the right side, so char0 is stored under KEY_PLAYER_RIGHT.
		Run("click CharSelect2", "click char0");
		Assert.Equal("char0", PlayerPrefs.GetString(PlayerPurchaseManager.KEY_PLAYER_RIGHT));
		// char3 costs 100 of the 150 coins, leaving 50. char4 then fails for lack of coins and
		// shakes the balance, which shows as its Animation playing.
		Run("click char3");
		Assert.True(IStore.IsPurchased("char3"));
		Assert.Equal(50, Coins);
		Assert.Equal("50", Text("StarBalance"));
		Run("click char4");
		Assert.False(IStore.IsPurchased("char4"));
		Assert.True(Find("StarBalance").GetComponent<Animation>().isPlaying);
		Run("click Play", "wait 0.2");
		Assert.Equal("Gameplay", Application.loadedLevelName);
		Assert.True(Shown("Char1"));
		// The bought char3 replaces char0 on the right side.
		Assert.Equal("char3", Manage.currSpriteRight.name);
		AssertNoException();
	}

	[Fact]
	public void Stats_ShowBestScoreGamesTotalAverageAndTimeSpent()
	{
		Start(("key_hs", 12), (Stat.GAME_PLAYED, 3), (Stat.TOTAL_SCORE, 250), (Stat.TIME_SPENT, 3725));
		Run("tap Stat", "wait 0.1");
		Assert.Equal("12", Text("BestScore"));
		Assert.Equal("3", Text("GamesPlayed"));
		Assert.Equal("250", Text("TotalScore"));
		// 250 / 3 is 83.3, shown as "83". 3725 s is 3600 + 120 + 5, shown as "1h 2m 5s".
		Assert.Equal("83", Text("Average"));
		Assert.Equal("1h 2m 5s", Text("TimeSpent"));
		AssertNoException();
	}

	[Fact]
	public void RemoveAdsAndRestore_ChangeNothingWhileBillingIsUnpaid()
	{
		Start(("FirstTutorial", 1));
		// With billing unpaid, neither button is expected to record a purchase, and RemoveAD stays
		// on screen.
		Run("tap Store", "wait 0.1", "click RemoveAD", "click Restore");
		Assert.False(IStore.IsPurchased(".removead"));
		Assert.True(Shown("RemoveAD"));
		AssertNoException();
	}

	[Fact]
	public void SocialButtons_ShareLikeShareInviteAchievementsLeaderboardRateMoreAndLanguage()
	{
		Start();
		Run("tap Share", "tap Achievement", "tap Leaderboard");
		Assert.Contains(Host.Log, l => l.Contains("NativeShare.shareImage"));
		Assert.Contains(Host.Log, l => l.Contains("ShowAchievementsUI"));
		Assert.Contains(Host.Log, l => l.Contains("ShowLeaderboardUI"));
		// Like, Share and Invite are each tapped twice, and the coin total expected afterwards is
		// 75.
		Run("tap FB", "tap FBLike", "tap FBLike", "tap FBShare", "tap FBShare", "tap FBInvite", "tap FBInvite");
		Assert.Equal(75, Coins);
		Run("tap Rate");
		Assert.Equal(1, PlayerPrefs.GetInt("reviewKey"));
		Run("tap Plus", "wait 0.1");
		Assert.Equal("MoreGames", Application.loadedLevelName);
		Run("click Back", "wait 0.1", "tap Language", "wait 0.1");
		Assert.Equal("Language", Application.loadedLevelName);
		AssertNoException();
	}

	[Fact]
	public void RatingPrompt_OpensAfterEveryFifthGameUntilRated()
	{
		// With 4 games saved, this round is the fifth, which opens the rating buttons. Rating
		// hides the canvas and sets reviewKey to 1.
		Start(("FirstTutorial", 1), (Stat.GAME_PLAYED, 4));
		PlayToFirstGem();
		DieOnSpike();
		Assert.True(Shown("RateButtons"));
		Run("click RateButton");
		Assert.False(Notify.canvas.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("reviewKey"));
		AssertNoException();
	}

	[Fact]
	public void LevelScreen_EachLockFollowsOwnership()
	{
		// store_char2 set to 1 owns char2, so its lock hides while Lock3 stays.
		Start(("store_char2", 1));
		Run("click Level", "wait 0.1");
		Assert.False(Shown("Lock2"));
		Assert.True(Shown("Lock3"));
		AssertNoException();
	}

	[Fact]
	public void Retry_ReloadsTheLiveLevel()
	{
		Start();
		Manage before = Manage.Instance;
		Run("click Retry", "wait 0.1");
		Assert.Equal("Gameplay", Application.loadedLevelName);
		// Retry reloads Gameplay, so a new Manage instance must replace the old one.
		Assert.NotSame(before, Manage.Instance);
		AssertNoException();
	}
}
