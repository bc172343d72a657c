using Notification;
using UnityEngine;

/// <summary>
/// Asks for a rating every 5th game until the player has opened the store page ("reviewKey").
/// </summary>
public class RateApp {

	public static bool isNeedToShow;

	public static void CheckForReviewApp() {
		isNeedToShow = !PlayerPrefs.HasKey("reviewKey") && PlayerPrefs.GetInt(Stat.GAME_PLAYED) % 5 == 0;
		if (isNeedToShow) {
			Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.rate_us)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.rate_message)), TYPE.RATE);
		}
	}
}
