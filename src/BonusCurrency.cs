/*
 * Drives the bonus-coin and character-unlock parts of a menu, keeping all progress in PlayerPrefs.
 * On Start it dims social buttons already used and, when isNeedToShow is set, picks a reward icon:
 * the free icon once the daily-offer timer has run six hours or no bonus has been taken yet,
 * otherwise a watch-ad icon if a video is ready. ShowCelebration pays the reward through IStore
 * and swaps in a success icon. Coroutines slide the social and settings panels, and
 * UnlockCharacter spends 100 coins on a given character and installs its sprites on one side of
 * Manage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;
public class BonusCurrency : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs keys; the first three hold 1 once that social action is done, and
    /// DAILY_OFFER_TIME holds the timestamp string written by SaveCurrentTime.
    /// </summary>
    public const  string FB_LIKED = "FB_LIKED", 
                  FB_INVITED = "FB_INVITED" ,
                  FB_SHARED = "FB_SHARED" , 
                  DAILY_OFFER_TIME = "DAILY_OFFER_TIME";
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it pointing at the first.
    /// </summary>
    public static BonusCurrency Instance;
    /// <summary>
    /// Static, so it outlives this object; read in Start and cleared after any reward is paid.
    /// </summary>
    public static bool isNeedToShow = false;
    public GameObject watchAdButton,successButton,successButton80,freeButton;
    public GameObject likeButton, shareButton;
    public GameObject characterUnlockSuccess;
    public GameObject unlockCharacterButton;
    public Image characterImage;
    public ParticleSystem characterUnclockSuccesParticle;
    public GameObject language;
    public GameObject music;
    public ParticleSystem successParticle;
    public ParticleSystem successParticle80;
    public Transform fbOption;
    public Transform settingsOption;
    /// <summary>
    /// Track whether each panel is open; the toggle and hide coroutines read and flip them.
    /// </summary>
    private bool isOpenedFBOptions = false;
    private bool isOpenedSettingsOptions = false;

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

	void Start () {
        likeButton.SetActive(false);
        shareButton.SetActive(false);
        CheckFBStatus();
        if (isNeedToShow)
        {
            ShowIncentiveIcons();
        }
        else
        {
            HideIncentiveIcons();
        }
    }

    /*
     *  Show Free 25 Coin Icon
     *
     **/

    public void ShowFreeIcon()
    {
        freeButton.SetActive(true);
        watchAdButton.SetActive(false);
        successButton.SetActive(false);
        successButton80.SetActive(false);
    }



    /*
     *  Show/Hide Incentive Icons
     *
     **/

    public void ShowIncentiveIcons()
    {
        // The order sets priority: the daily offer beats the first-time bonus, which beats an ad.
        // When none applies, every icon keeps its current state. CheckToShowDailyOffer also saves
        // the current time on its first ever call, which starts the six-hour clock.
        if (CheckToShowDailyOffer())
        {
            ShowFreeIcon();
        }
        else if (IsBonusFirstTime())
        {
            ShowFreeIcon();
        }
        else if (AdService.IsVideoAvailable())
        {
            watchAdButton.SetActive(true);
            successButton.SetActive(false);
            freeButton.SetActive(false);
            successButton80.SetActive(false);

        }
    }

    public void HideIncentiveIcons()
    {
        successButton.SetActive(false);
        watchAdButton.SetActive(false);
        freeButton.SetActive(false);
        successButton80.SetActive(false);
    }



    /*
     *  Show success popup when user watched ad 
     *
     **/

    public void ShowCelebration()
    {
        // GetInt returns 0 for a missing key, so the first payout is 80 coins with its own icon
        // and particle; writing 1 here makes every later payout 25.
        if (IsBonusFirstTime())
        {
            PlayerPrefs.SetInt("IsBonusFirstTime", 1);
            successButton80.SetActive(true);
            successButton.SetActive(false);
          
            // Stop before Play restarts the effect from the beginning even if it is still running.
            successParticle80.Stop();
            successParticle80.Play();
            IStore.Give("vc", 80);
        }
        else
        {
            IStore.Give("vc", 25);
            successButton.SetActive(true);
            successButton80.SetActive(false);
        }
        watchAdButton.SetActive(false);
        freeButton.SetActive(false);
        successParticle.Stop();
        successParticle.Play();
        SoundManager.Instance.PlaySound(SoundManager.Instance.bonusPoint);
        isNeedToShow = false;
    }

    public void ShowCelebration(int amount)
    {
        IStore.Give("vc", amount);
        successButton.SetActive(true);
        successButton80.SetActive(false);
        watchAdButton.SetActive(false);
        freeButton.SetActive(false);
        successParticle.Stop();
        successParticle.Play();
        SoundManager.Instance.PlaySound(SoundManager.Instance.bonusPoint);
        isNeedToShow = false;
    }

    /*
     *  Set Status for FB Intergation option award
     *
     **/

    public void SetStatus(bool done,string key)
    {
        PlayerPrefs.SetInt(key, done ? 1 : 0);
    }  

     /*
     *  Check status for FB Intergation option award
     *
     **/

    public void CheckFBStatus()
    {
        // A missing key reads as 0, so nothing is dimmed until SetStatus marks the action done.
        if (BonusCurrency.IsAlreadyDone(BonusCurrency.FB_LIKED))
        {
            DisableButton(likeButton);
        }
        if (BonusCurrency.IsAlreadyDone(BonusCurrency.FB_INVITED))
        {
        }
        if (BonusCurrency.IsAlreadyDone(BonusCurrency.FB_SHARED))
        {
            DisableButton(shareButton);
        }
    }

    public static bool IsAlreadyDone(string key)
    {
        return PlayerPrefs.GetInt(key) == 1 ? true : false;
    }

    void DisableButton(GameObject button)
    {
        if (button)
        {
            Transform image = button.transform.Find("Image");
            if (image)
            {
                // Passes the child image's current colour and 100 to Colors.Alpha and writes the
                // result back; a button without an "Image" child is left alone.
                image.gameObject.GetComponent<Image>().color = Colors.Alpha(button.transform.Find("Image").gameObject.GetComponent<Image>().color, 100);
            }
        }
    }

    /*
     *
     * FB Options Functions
     *
     **/

    public IEnumerator HideFBOption()
    {
        if (isOpenedFBOptions)
        {
            // Cleared before the slide starts, so a second call during the move does nothing.
            isOpenedFBOptions = false;
            // Slides the panel to local x = -400, keeping its y and z.
            yield return StartCoroutine(Action.MoveTo(fbOption.gameObject, new Vector3(-400, fbOption.localPosition.y, fbOption.localPosition.z), 1f));
        }
    }

    public IEnumerator ToggleFBOption()
    {
        if (!isOpenedFBOptions)
        {
            // Opening only activates the two buttons; no slide is started here.
            isOpenedFBOptions = true;
            likeButton.SetActive(true);
            shareButton.SetActive(true);
        }
        else
        {
            yield return StartCoroutine(HideFBOption());
        }
        yield return null;
    }


    /*
     *
     * Settings functions
     * 
     **/

    public IEnumerator HideSettingsOption()
    {
        if (isOpenedSettingsOptions)
        {
            yield return StartCoroutine(Action.MoveTo(settingsOption.gameObject, new Vector3(200, settingsOption.localPosition.y, settingsOption.localPosition.z), 1f));
            // Cleared only after the slide ends, so a toggle during it still sees the panel as
            // open.
            isOpenedSettingsOptions = false;
        }
    }

    public IEnumerator ToggleSettingsOption()
    {
        // Started without waiting, so the social panel can slide away while the settings panel
        // moves.
        StartCoroutine(HideFBOption());
        if (!isOpenedSettingsOptions)
        {
            isOpenedSettingsOptions = true;
            music.SetActive(true);
            language.SetActive(true);
            // Opens by sliding to x = 0 over 0.6; closing slides back to x = 200 over 1, the same
            // target HideSettingsOption uses.
            StartCoroutine(Action.MoveTo(settingsOption.gameObject, new Vector3(0, settingsOption.localPosition.y, settingsOption.localPosition.z), 0.6f));
        }
        else
        {
            isOpenedSettingsOptions = false;
            yield return StartCoroutine(Action.MoveTo(settingsOption.gameObject, new Vector3(200, settingsOption.localPosition.y, settingsOption.localPosition.z), 1f));
        }
    }


    /*
     *  Daily device Time Check/Save Functions
     * 
     **/
    public static bool CheckToShowDailyOffer()
    {
        // With nothing saved yet, the current time is stored and false returned, so the first
        // offer comes six hours later. Example: saved at 09:00 and checked at 15:00 gives 6.0
        // hours and true; checked at 14:59 it gives false. The stored time is not refreshed here.
        string tempTime = PlayerPrefs.GetString(DAILY_OFFER_TIME);
        if (tempTime == string.Empty)
        {
            SaveCurrentTime(DAILY_OFFER_TIME);
        }
        else
        {
            var oldTime = GetTime(tempTime);
            var currentTime = System.DateTime.Now;
            var ticksDifference = currentTime - oldTime;

            // Difference in hours.
            if (ticksDifference.TotalHours >= 6)
            {
                return true;
            }
        }
        return false;
    }

    static DateTime GetTime(string timeString)
    {
        // Reverses SaveCurrentTime: six underscore-separated integers in year, month, day, hour,
        // minute, second order.
        string[] splitTime = timeString.Split('_');

        var year = int.Parse(splitTime[0]);
        var month = int.Parse(splitTime[1]);
        var day = int.Parse(splitTime[2]);
        var hour = int.Parse(splitTime[3]);
        var minute = int.Parse(splitTime[4]);
        var second = int.Parse(splitTime[5]);
        return new DateTime(year, month, day, hour, minute, second);
    }

    public static void SaveCurrentTime(string key)
    {
        // Fields are not zero-padded, so a minute of 5 is written as "5"; int.Parse in GetTime
        // reads it back either way.
        string systemdatetime = System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second;
        PlayerPrefs.SetString(key, systemdatetime);
    }

    public void UnlockCharacter(GameObject character)
    {
        // Shows the success panel with the character's image, then grants one of the character and
        // takes 100 coins through IStore.
        unlockCharacterButton.SetActive(false);
        characterUnlockSuccess.SetActive(true);
        characterUnclockSuccesParticle.Stop();
        characterUnclockSuccesParticle.Play();
        characterImage.sprite = character.GetComponent<PlayerInfo>().itemImage.GetComponent<Image>().sprite;
        IStore.Give(character.name, 1);
        IStore.Take("vc",100);
        SoundManager.Instance.PlaySound(SoundManager.Instance.bonusPoint);
        PlayerPrefs.SetString(PlayerPurchaseManager.KEY_PLAYER_LEFT,character.name);
        // Integer Random.Range excludes its upper bound, so this yields 1 or 2 and picks the left
        // or right slot with equal odds.
        if (UnityEngine.Random.Range(1, 3) == 1)
        {
            Manage.currSpriteLeft = character.GetComponent<PlayerInfo>().itemImage.GetComponent<Image>().sprite;
            Manage.currSpriteLeftDull = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charDull;
            Manage.currSpriteLeftSmile = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charSmile;
            Manage.currSpriteLeftHand1 = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand1;
            Manage.currSpriteLeftHand2 = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand2;
        }
        else
        {
            Manage.currSpriteRight = character.GetComponent<PlayerInfo>().itemImage.GetComponent<Image>().sprite;
            Manage.currSpriteRightSmile = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charSmile;
            Manage.currSpriteRightDull = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().charDull;
            Manage.currSpriteRightHand1 = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand1;
            Manage.currSpriteRightHand2 = character.GetComponent<PlayerInfo>().itemImage.GetComponent<CharHands>().hand2;
        }
        // Records the character and asks GameController to redraw with the new Manage sprites.
        GlobalData.lastUnlockedPlayerInfo = character.GetComponent<PlayerInfo>();
        GameController.Instance.UpdateCharSprites();
    }

    public static bool IsBonusFirstTime()
    {

        // True until ShowCelebration writes 1, since a missing key reads as 0.
        if (PlayerPrefs.GetInt("IsBonusFirstTime") == 0)
        {
            return true;
        }
        return false;
    }
}
