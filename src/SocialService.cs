using System;
using Services.API;
using UnityEngine;

/// <summary>
/// Achievements, leaderboard and sharing. Facebook sharing and inviting open Facebook's share
/// dialog for the store page and report it done, as Buttons.Like does for the page.
/// </summary>
public class SocialService : MonoBehaviour {

	const string STORE_PAGE = "https://play.google.com/store/apps/details?id=com.thecyravan.seesaw";
	const string FACEBOOK_SHARE_DIALOG = "https://www.facebook.com/sharer/sharer.php?u=";

	public static SocialService Instance;

	public Texture2D shareImage;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
	}

	public static void ShowAchievement() {
		Social.ShowAchievementsUI();
	}

	public static void ShowLeaderBoard() {
		Social.ShowLeaderboardUI();
	}

	public static void ShareOnFacebook(Action<bool> isDone) {
		Application.OpenURL(FACEBOOK_SHARE_DIALOG + Uri.EscapeDataString(STORE_PAGE));
		isDone(true);
	}

	public static void InviteOnFacebook(Action<bool> isDone) {
		ShareOnFacebook(isDone);
	}

	public void Share(string title, string message) {
		ShareAPI.ShareImage(title, message, shareImage);
	}
}
