/*
 * Acts as the scene's game-flow hub: static events with static raise methods let other scripts
 * broadcast score, collision, speed, game-over and revive signals, and this instance reacts to its
 * own gameOver and to the Buttons play event while enabled. Pressing play hides the menu UI,
 * slides the bars off screen, calls DoPlay and loads the game scene. Pause and resume switch the
 * pause panel, status layer and Time.timeScale as a pair. DoGameOver saves scores and stats,
 * credits collected cherries and may show an ad, guarded by GlobalData.isGameOver so it runs once
 * until DoReset or DoRevive clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Manage : MonoBehaviour {

    [SerializeField]
    Text scoreText,highscoreText,cherryScoreText;
    /// <summary>
    /// Set in Awake to the most recently awoken Manage, so other scripts and PlayAnim reach the
    /// scene's instance through it only after that Awake has run.
    /// </summary>
    public static Manage Instance;

    public bool isGameOver;
    public GameObject statusLayer;
    public GameObject levelLayer;
    public GameObject ball;
    public GameObject bar1, bar2, playButton;

    public GameObject highscoreBadge;

    public GameObject incentiveService;
    public GameObject characterPanel;
    [SerializeField] GameObject _pause;
    public static Color bgColor;
    public static Color levelColor;
    public static Color barColor;

    public static Sprite currSpriteLeft,currSpriteLeftSmile, currSpriteLeftDull, currSpriteLeftHand1, currSpriteLeftHand2;
    public static Sprite currSpriteRight, currSpriteRightSmile,currSpriteRightDull , currSpriteRightHand1, currSpriteRightHand2;

    // Use this for initialization
    void Awake() {
        Instance = this;
        // Recording the loaded scene's name here is what lets OnRetry reload the same scene; the
        // "Circle" default below is replaced before any retry can happen.
        currentLevel = Application.loadedLevelName;
    }
    void Start () {
		MenuButtons.PlayButtonPressed = false;
		DoReset();
        if (PlayerPurchaseManager.Instance)
        {
            PlayerPurchaseManager.Instance.CheckToShowPlayer();
        }
	}

    /// <summary>
    /// These events are static, so they are shared by every instance and outlive the object;
    /// handlers must be removed, as OnEnable and OnDisable do for gameOver.
    /// </summary>
    public static event ScoreIncreased scoreIncreased;
    public delegate void ScoreIncreased();
    public static event DiamondCollided diamondCollided;
    public delegate void DiamondCollided();
    public static event BallCollidedWithLevel ballCollidedwithLevel;
    public delegate void BallCollidedWithLevel(string partName = "");
	public static event BallSpeedUpdate ballSpeedUpdate;
    public delegate void BallSpeedUpdate(float value);
	public static event SliderEnabled sliderEnabled;
    public delegate void SliderEnabled();
	public static event GameOver gameOver;
    public delegate void GameOver();
	public static event RubyScoreIncreased rubyScoreIncreased;
    public delegate void RubyScoreIncreased();
	public static string currentLevel = "Circle";
	public static string lastPlayedLevel = "Circle";

	public static bool timeStop;

	public static bool showInterstitial, wasInGameplay;

	public static bool gameStarted;

    void PlayButtonPressed()
    {
        if (scoreText)
            scoreText.gameObject.SetActive(false);
        if (highscoreText)
            highscoreText.gameObject.SetActive(false);
        if (incentiveService)
            incentiveService.SetActive(false);
        if (characterPanel)
            characterPanel.SetActive(false);
        if (highscoreBadge)
            highscoreBadge.SetActive(false);
        StartCoroutine(PlayAnim());
    }

    IEnumerator PlayAnim()
    {
        // The bars move 1200 units in opposite directions over 0.5 s while the play button shrinks
        // to zero over 0.3 s; only bar2's move is awaited, and since it has the longest duration
        // the level loads after all three finish.
        StartCoroutine(Action.Move(bar1, bar1.transform.localPosition + Vector3.right * 1200, 0.5f));
        StartCoroutine(Action.ZoomTo(playButton, new Vector3(0, 0, 0), 0.3f));
        yield return StartCoroutine(Action.Move(bar2, bar2.transform.localPosition - Vector3.right * 1200, 0.5f));
        // DoPlay runs before the load so the gameplay flags and the analytics report are in place
        // when the game scene starts.
        Manage.Instance.DoPlay();
        Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
    }

    void OnEnable() {
		gameOver += OnGameOver;
        Buttons.playButtonPressed += PlayButtonPressed;
	}

    void OnDisable() {
		gameOver -= OnGameOver;
        Buttons.playButtonPressed -= PlayButtonPressed;
	}
	
	public void DoIncentiveBonus() {
		BonusCurrency.Instance.ShowCelebration ();
	}
	
	/// <summary>
	/// Clearing isGameOver lets a later DoGameOver run its save path again; the revival flag set
	/// here is cleared at the end of that path or by PauseButtons.ExitPressed, and the game is left
	/// paused.
	/// </summary>
	public void DoRevive() {
        AdService.IS_IN_REVIVAL = true;
        GlobalData.isGameOver = false;
		OnPlayerReviveEvent ();
		StartCoroutine(DoingRevival());
		AnalyticsService.Report (AnalyticsService.REVIVIAL_SCENE);
		DoPause ();
	}

	public static event OnPlayerDead onPlayerDead;
    public static event OnPlayerRevive onPlayerRevive;
    
    public delegate void OnPlayerDead();
    public delegate void OnPlayerRevive();

    /// <summary>
    /// Apart from GameOverEvent and OnPlayerReviveEvent, these raise methods invoke their event
    /// without a null check, so they require at least one subscriber to be attached.
    /// </summary>
    public static void ScoreIncreaseEvent() {
		scoreIncreased ();
	}

	public static void BallCollidedWithLevelEvent(string partName = "") {
		ballCollidedwithLevel (partName);
	}

	public static void BallSpeedUpdateEvent(float value) {
		ballSpeedUpdate (value);
	}

	public static void SliderEnabledEvent() {
		sliderEnabled ();
	}

	/// <summary>
	/// The null check lets game over be raised even when no enabled Manage has subscribed.
	/// </summary>
	public static void GameOverEvent() {
		if (gameOver != null)
			gameOver ();
	}

    public static void DiamondCollidedEvent()
    {
        diamondCollided();
    }
    
    public static void RubyScoreIncreaseEvent() {
		rubyScoreIncreased ();
	}

	public static void OnPlayerDeadEvent() {
			onPlayerDead ();
	}

	public static void OnPlayerReviveEvent() {
		if (onPlayerRevive != null) {
			onPlayerRevive ();
		}
	}

	void OnGameOver() {
		DoGameOver();
	}


	public void DoExitPressed() {
		GlobalData.isInTutorial = false;
		Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
	}

    /// <summary>
    /// Guarded on the pause panel being inactive so repeated calls do not stack.
    /// </summary>
    public void DoPause() {
        if (!_pause || !_pause.activeSelf)
        {
            // isInGamePlay stays true while paused, so code reading it cannot tell pause from play
            // without also reading isInPause.
            GlobalData.isInPause = true;
            GlobalData.isInGamePlay = true;
            if (statusLayer)
            {
                statusLayer.SetActive(false);
            }
            if (_pause)
            {
                _pause.SetActive(true);
            }
            // A time scale of 0 stops time-scaled movement and WaitForSeconds coroutines until
            // DoResume sets it back to 1.
            Time.timeScale = 0;
        }
    }

    public void OnRetry()
    {
        Navigation.Instance.LoadLevel(currentLevel);
    }

	public void DoGameOver() {
		
		GlobalData.isInGamePlay = false;

        // A tutorial run zeroes the score and high score and reloads the game scene without saving
        // anything.
        if (GlobalData.isInTutorial)
        {
            ScoreManager.score = 0;
            ScoreManager.highScore = 0;
            Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
        }
        else
        {
            if (!GlobalData.isGameOver)
            {

                // This branch is reached only when isInTutorial is false, so wasInTutorial is
                // false here and the ad check below always runs.
                bool wasInTutorial = GlobalData.isInTutorial;
                // isInTutorial is set from backFromTutorial for the next run, which
                // MenuButtons.StartPlay sets on the very first game.
                if (GlobalData.backFromTutorial)
                {
                    GlobalData.isInTutorial = true;
                }
                else
                {
                    GlobalData.isInTutorial = false;
                }

                ScoreManager.Instance.SaveHighScore();
                wasInGameplay = true;
                Stat.SetGamePlayCounts();
                GlobalData.GamePassed++;
                ScoreManager.SaveLastScore();
                Stat.SetScore();
                Stat.SetRuby();
                MenuButtons.PlayButtonPressed = false;
                // Cherries collected this run are credited to the store's "vc" currency.
                IStore.Give("vc", ScoreManager.cherryScore);
                if (Stat.Instance != null)
                {
                    Stat.Instance.StopCountingSeconds();
                }
                GlobalData.isGameOver = true;
                RateApp.CheckForReviewApp();
                if (!wasInTutorial)
                {
                    // With a rating prompt pending or the remove-ads item bought, no ad is tried
                    // and the game scene is reloaded instead.
                    if (!RateApp.isNeedToShow && !IStore.IsPurchased(".removead"))
                    {
                        if (AdScheme.Instance)
                        {
                            AdScheme.Instance.ShowFullScreenAdIfAppropriate();
                        }

                    }
                    else
                    {
                        Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
                    }
                }

                AdService.IS_IN_REVIVAL = false;
            }
        }

	}

	public void DoResume() {
        GlobalData.isInPause = false;
        if (statusLayer)
        {
            statusLayer.SetActive(true);
        }
        Time.timeScale = 1;
        if (_pause)
        {
            _pause.SetActive(false);
        }
	}

	public void DoReset() {

        AnalyticsService.Report(AnalyticsService.MENU_SCENE);

		GlobalData.isGameOver = false;
        // The flag is cleared before the ad call, so one request shows at most one interstitial
        // however often DoReset runs.
        if (showInterstitial)
        {
            showInterstitial = false;
            AdService.ShowInterstitialAd();
        }

    }



	public void DoPlay() {
		if (!GlobalData.isInTutorial)
			Stat.Instance.CountSeconds();
		AnalyticsService.Report (AnalyticsService.GAME_PLAY_SCENE);
		// MenuButtons.Update stops handling menu taps once this is true; among the shown code only
		// PauseButtons.ExitPressed clears it.
		gameStarted = true;
		GlobalData.isInPause = false;
		GlobalData.isInGamePlay = true;
	}

	IEnumerator DoingRevival() {
		yield return null;
	}
}
