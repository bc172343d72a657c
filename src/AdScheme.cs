/*
 * Decides after each game whether to show nothing, an interstitial or a rewarded revival offer,
 * then either reloads the game level or opens the revival popup. Static counters track games
 * played and active play time since the last reset. Update adds time only during unpaused,
 * non-tutorial play, and ResetCounter or ShowVideoAd set both counters back to zero.
 * ShowFullScreenAdIfAppropriate is the entry point: it counts the game, asks DetermineAdTypeToShow
 * for a type and acts on the answer.
 */
using UnityEngine;

public class AdScheme : MonoBehaviour
{
    /// <summary>
    /// Singleton: Awake keeps the first instance and destroys the object of any later one.
    /// </summary>
    public static AdScheme Instance;

    static int LAST_AD_GAME_COUNTER;

    static float LAST_AD_TIME_COUNTER;

    static int CONST_REVIVAL_MIN_SCORE = 10;
    static float CONST_REVIVAL_MIN_DISTANCE = 0.6f;

    static bool IN_REVIVAL = false;

    /// <summary>
    /// An instance field, unlike the static counters; after a REWARDED result, the score-based
    /// branch in DetermineAdTypeToShow is skipped and the call falls through to an interstitial.
    /// </summary>
    FullScreenAdType LAST_AD_TYPE = FullScreenAdType.NONE;

    public void Init()
    {
        ResetCounter();
        AdService.Instance.Init();
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    static int CONST_FIRST_AD_WAIT = 70;

    void Start()
    {
        Init();
    }

    void Update()
    {
        if (GlobalData.isInGamePlay && !GlobalData.isInPause && !GlobalData.isInTutorial)
        {
            LAST_AD_TIME_COUNTER += Time.deltaTime;
        }
    }

    static int CONST_MIN_TIME_WAIT = 30;

    static int CONST_MAX_TIME_WAIT = 60;

    static int CONST_MIN_GAME_WAIT = 3;

    public static void CheckToRemoveAd()
    {
        AdService.CheckToRemoveAd();
    }

    public bool IsVideoAvailable()
    {
        return AdService.IsVideoAvailable();
    }

    public void PrintDebug()
    {
        Debug.Log("Game " + LAST_AD_GAME_COUNTER);
        Debug.Log("Time " + LAST_AD_TIME_COUNTER);
    }

    void LoadLevel()
    {
        Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
    }

    public void ShowFullScreenAdIfAppropriate()
    {

        LAST_AD_GAME_COUNTER += 1;

        int score = ScoreManager.score;

        Debug.Log(" ");

        PrintDebug();

        FullScreenAdType type = DetermineAdTypeToShow(score);

        Debug.Log("#seesaw AD Type " + type);

        // if no ad return
        if (type.Equals(FullScreenAdType.NONE))
        {
            Debug.Log("#seesaw no ad found");
            Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
            return;
        }

        // Counters survive only when a revival offer is shown for a score near the best; every
        // other ad restarts the wait.
        if (!IsToShowRevivalExpert(score) || !type.Equals(FullScreenAdType.REWARDED))
        {
            ResetCounter();
        }

        if (type.Equals(FullScreenAdType.INTERSTITIAL))
        {
            AdService.ShowInterstitialAd();
            // The level reload runs 1.5 s after the interstitial call. In the rewarded branch
            // below, nothing here reloads the level.
            Invoke("LoadLevel", 1.5f);
        }
        else
        {
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.resume)), Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.resume_game)), Notification.TYPE.REVIVAL);
        }

        LAST_AD_TYPE = type;
    }

    public FullScreenAdType DetermineAdTypeToShow(int score)
    {
        // Until "FirstAdServed" is stored, no ad of any kind comes before 70 s of play. Once past
        // that gate the key is saved, even if this call still returns NONE.
        if (!PlayerPrefs.HasKey("FirstAdServed"))
        {
            if (LAST_AD_TIME_COUNTER < CONST_FIRST_AD_WAIT)
            {
                return FullScreenAdType.NONE;
            }

            PlayerPrefs.SetInt("FirstAdServed", 1);
        }

        // The revival check runs before the time gate, so a near-best score can get an offer at
        // any time.
        if (IsToShowRevivalExpert(score) && IsVideoAvailable())
        {
            return RevivalIfNotInRevivalAlready();
        }

        if (!IsAdTime())
        {
            Debug.Log("#seesaw not time for ad");
            return FullScreenAdType.NONE;
        }

        if (!IsVideoAvailable())
        {
            Debug.Log("#seesaw interstitial found");
            return FullScreenAdType.INTERSTITIAL;
        }

        // Revival is offered only when the previous result was NONE or an interstitial and the
        // score is positive; otherwise an interstitial is shown.
        if (LAST_AD_TYPE.Equals(FullScreenAdType.NONE) || LAST_AD_TYPE.Equals(FullScreenAdType.INTERSTITIAL))
        {
            if (score> 0)
            {
                return RevivalIfNotInRevivalAlready();
            }
        }

        Debug.Log("#seesaw interstitial found");
        return FullScreenAdType.INTERSTITIAL;
    }

    public FullScreenAdType RevivalIfNotInRevivalAlready()
    {
        // ShowVideoAd sets IN_REVIVAL for a revival offer. The next call here clears it and yields
        // NONE, so two revivals don't follow each other.
        if (IN_REVIVAL)
        {
            Debug.Log("#seesaw revival found");
            IN_REVIVAL = false;
            return FullScreenAdType.NONE;
        }

        return FullScreenAdType.REWARDED;
    }

    public bool IsAdTime()
    {
        // Example: 45 s and 2 games gives false; 45 s and 3 games gives true; 60 s with 1 game
        // gives true.
        return ((LAST_AD_TIME_COUNTER > CONST_MIN_TIME_WAIT) 
            && (LAST_AD_GAME_COUNTER >= CONST_MIN_GAME_WAIT)) 
            || (LAST_AD_TIME_COUNTER >= CONST_MAX_TIME_WAIT);
    }

    public void ResetCounter()
    {
        LAST_AD_TIME_COUNTER = 0;
        LAST_AD_GAME_COUNTER = 0;
    }

    public bool IsToShowRevivalExpert(int score)
    {
        Debug.Log("Revival Min Score " + CONST_REVIVAL_MIN_SCORE+" current score "+ score + " > " +(int)(PlayerPrefs.GetInt("key_hs") * CONST_REVIVAL_MIN_DISTANCE) +" = 60% - "+ PlayerPrefs.GetInt("key_hs"));

        // Example: a stored "key_hs" of 50 gives a threshold of 30, so a score of 31 qualifies and
        // 30 doesn't; the score must also exceed 10.
        return ((score > CONST_REVIVAL_MIN_SCORE)
        && (score > (PlayerPrefs.GetInt("key_hs") * CONST_REVIVAL_MIN_DISTANCE)))
        ;
    }

    public void ShowVideoAd(VideoType TYPE)
    {
        // Starting any video restarts both counters.
        ResetCounter();

        if (TYPE.Equals(VideoType.REVIVAL_OFFER))
        {
            IN_REVIVAL = true;
        }

        AdService.ShowVideoAd(TYPE);
    }
}
