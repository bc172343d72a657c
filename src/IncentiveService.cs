using UnityEngine;

/// <summary>
/// Pays the offer the player just completed: a watched video, or a Facebook like, share or invite
/// that pays only once.
/// </summary>
public class IncentiveService : MonoBehaviour {

	public enum OFFERS {
		VIDEO,
		FACEBOOK_LIKE,
		FACEBOOK_SHARE,
		FACEBOOK_INVITE
	}

	public static IncentiveService Instance;

	public GameObject success;

	public OFFERS CURRENT_OFFER = OFFERS.VIDEO;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Shows the incentive icons now and on each menu after, until a celebration pays.
	/// </summary>
	public void CheckToShowOffer() {
		BonusCurrency.isNeedToShow = true;
		BonusCurrency.Instance.ShowIncentiveIcons();
	}

	public void DoCelebration() {
		if (CURRENT_OFFER == OFFERS.VIDEO) {
			BonusCurrency.Instance.ShowCelebration();
		} else {
			string key = CURRENT_OFFER == OFFERS.FACEBOOK_LIKE ? BonusCurrency.FB_LIKED : CURRENT_OFFER == OFFERS.FACEBOOK_SHARE ? BonusCurrency.FB_SHARED : BonusCurrency.FB_INVITED;
			if (!BonusCurrency.IsAlreadyDone(key)) {
				BonusCurrency.Instance.ShowCelebration(25);
				BonusCurrency.Instance.SetStatus(true, key);
				BonusCurrency.Instance.CheckFBStatus();
			}
		}
		CURRENT_OFFER = OFFERS.VIDEO;
	}
}
