/*
 * Handlers for UI buttons, where most public methods pass a press on to another singleton.
 * Navigation loads scenes, SocialService handles sharing, invites and leaderboards,
 * IncentiveService gives rewards, IStore handles purchases and SoundManager plays sound. The play
 * and Facebook presses are raised as static events instead, so listeners react without holding a
 * reference to this object. Facebook invite and share set the current offer and celebrate only
 * when their callback reports success. Tutorial entry and exit set GlobalData flags before
 * reloading the game level, so the reloaded scene starts in the chosen mode.
 */
using UnityEngine;

public class Buttons : MonoBehaviour
{
	public delegate void FbButtonPressed();
	/// <summary>
	/// Raised by FbButtonPressedEvent, and Play raises the other event below. Being static,
	/// subscribers attach without needing a Buttons instance.
	/// </summary>
	public static event FbButtonPressed fbButtonPressed;
	
	public delegate void PlayButtonPressed();
	public static event PlayButtonPressed playButtonPressed;

	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awoken Buttons; each new one overwrites
	/// it.
	/// </summary>
	public static Buttons Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void Achievement ()
	{
		SocialService.ShowAchievement ();
	}

	public static void FbButtonPressedEvent ()
	{
		// The event is null when nobody has subscribed, and invoking a null delegate would throw.
		if (fbButtonPressed != null) {
			fbButtonPressed ();
		}
	}

	public void Back ()
	{
		Navigation.Instance.LoadLevel (GlobalData.LVL_GAME);
	}

	public void PlayCharUnlockSound ()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.charUnlock);
	}

	public void FaceBookOptions ()
	{
		StartCoroutine(BonusCurrency.Instance.ToggleFBOption());
	}

	public void SettingsOptions ()
	{
		StartCoroutine(BonusCurrency.Instance.ToggleSettingsOption());
	}

	public void FreeOffer ()
	{
		Manage.Instance.DoIncentiveBonus ();
		BonusCurrency.SaveCurrentTime (BonusCurrency.DAILY_OFFER_TIME);
	}

	public void InviteOnFB ()
	{
		// The reward runs only inside the callback and only on success. The popup is closed right
		// after this call returns, whether or not the callback has run yet.
		SocialService.InviteOnFacebook (delegate(bool success) {
			if (success) {
				IncentiveService.Instance.CURRENT_OFFER = IncentiveService.OFFERS.FACEBOOK_INVITE;
				IncentiveService.Instance.DoCelebration ();
			}
		});
		
		Notification.Notify.ClosePopUp ();
	}

	public void LeaderBoard ()
	{
		SocialService.ShowLeaderBoard ();
	}

	public void UnlockRandomCharacter ()
	{
		PlayerPurchaseManager.Instance.UnlockRandomCharacter ();
	}

	public void Play ()
	{
		if (playButtonPressed != null) {
			playButtonPressed ();
		}
	}

	public void Level ()
	{
		Navigation.Instance.LoadLevel (GlobalData.LVL_LEVEL);
	}

	public void Retry ()
	{
		Manage.Instance.OnRetry ();
	}

	public void PlaySound ()
	{
		// Uses Unity's object truth test, so the click sound is skipped when no SoundManager
		// exists or it has been destroyed.
		if (SoundManager.Instance) {
			SoundManager.Instance.PlaySound (SoundManager.Instance.buttonSound);
		}
	}

	public void Purchase ()
	{
		Navigation.Instance.LoadLevel ("Purchase");
	}

	public void Rate ()
	{
		// Records under "reviewKey" that the rate button was used, before the app hands off to the
		// store page.
		PlayerPrefs.SetInt ("reviewKey", 1);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.thecyravan.seesaw");
	}

	public void PauseGame ()
	{
		// SendMessage finds DoPause by name at run time, so renaming that method shows up as a
		// Unity error rather than a compile error.
		Manage.Instance.SendMessage ("DoPause");
	}
	
	public void StatPressed()
	{
		Navigation.Instance.LoadLevel ("Stat");
	}

	public void Share ()
	{
		// Both the title and the body text are looked up through Localize, using member names of
		// Messages as keys.
		SocialService.Instance.Share (Localize.Instance.GetTextValue (Localize.GetMemberName ((() => Messages.shared_title))), Localize.Instance.GetTextValue (Localize.GetMemberName (() => Messages.download_this_amazing_game)));
	}

	public void ShareOnFB ()
	{
		SocialService.ShareOnFacebook (delegate(bool success) {
			if (success) {
				IncentiveService.Instance.CURRENT_OFFER = IncentiveService.OFFERS.FACEBOOK_SHARE;
				IncentiveService.Instance.DoCelebration ();
			}
		});
		
		Notification.Notify.ClosePopUp ();
	}

	public void Tutorial ()
	{
		// Order matters here. The tutorial flag is set before DoPlay runs, and tutoButtonPressed
		// is set before the game level reloads.
		GlobalData.isInTutorial = true;
		Manage.Instance.DoPlay ();
		GlobalData.tutoButtonPressed = true;
		Navigation.Instance.LoadLevel (GlobalData.LVL_GAME);
	}

	public void ExitTutorial ()
	{
		// All three play flags are cleared before reloading, so the game level starts outside both
		// tutorial and gameplay.
		GlobalData.isInTutorial = false;
		GlobalData.isInGamePlay = false;
		Manage.gameStarted = false;
		Navigation.Instance.LoadLevel (GlobalData.LVL_GAME);
	}
	
	public void ToggleSound(){
		// The callback gets the new sound state, and the click sound plays only when sound has
		// just been switched on.
		SoundManager.Instance.ToggleSound (delegate(bool isSoundOn) {
			if (isSoundOn) {
				PlaySound ();
			}
		});
	}

	public void Language ()
	{
		Navigation.Instance.LoadLevel ("Language");
	}

	public void Like ()
	{
		// Unlike invite and share, the like reward is granted with no confirmation, right after
		// the page is opened.
		IncentiveService.Instance.CURRENT_OFFER = IncentiveService.OFFERS.FACEBOOK_LIKE;
		Application.OpenURL ("https://www.facebook.com/TheCyravan");
		IncentiveService.Instance.DoCelebration ();
		Notification.Notify.ClosePopUp ();
	}

	public void More ()
	{
		Navigation.Instance.LoadLevel ("MoreGames");
	}

	public void RemoveAD ()
	{
		// Buys the product id ".removead" exactly as written.
		IStore.Buy (".removead");
	}

	public void RestorePurchase ()
	{
		IStore.Restore ();
	}

	public void WatchAd ()
	{
		AdScheme.Instance.ShowVideoAd (VideoType.BONUS_INCENTIVIZE);
	}

}
