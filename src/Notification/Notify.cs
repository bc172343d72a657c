using UnityEngine;
using UnityEngine.UI;

namespace Notification
{
	public enum TYPE
	{
		REVIVAL,
		ERROR_REVIVAL,
		RATE
	}

	/// <summary>
	/// The popup on the services object, kept across loads. A REVIVAL popup shows the revival panel
	/// with its countdown, a RATE popup the rate buttons.
	/// </summary>
	public class Notify : MonoBehaviour
	{
		public static GameObject canvas;

		static Notify Instance;

		static TYPE currentType;

		public GameObject popUp;
		public Text title, message;
		public GameObject revivalPanel, rateButtons;

		void Awake ()
		{
			if (Instance == null) {
				Instance = this;
				canvas = popUp;
			}
		}

		public static void OpenPopUp (string title, string message, TYPE type)
		{
			currentType = type;
			Instance.title.text = title;
			Instance.message.text = message;
			Instance.revivalPanel.SetActive (type == TYPE.REVIVAL);
			Instance.rateButtons.SetActive (type == TYPE.RATE);
			canvas.SetActive (true);
		}

		/// <summary>
		/// Closing an open revival or error popup ends the finished game: it goes on to the menu.
		/// </summary>
		public static void ClosePopUp ()
		{
			bool gameFinished = canvas.activeSelf && currentType != TYPE.RATE;
			canvas.SetActive (false);
			if (gameFinished) {
				Navigation.Instance.LoadLevel (GlobalData.LVL_GAME);
			}
		}

		public void Revive ()
		{
			canvas.SetActive (false);
			AdScheme.Instance.ShowVideoAd (VideoType.REVIVAL_OFFER);
		}

		public void Rate ()
		{
			canvas.SetActive (false);
			Buttons.Instance.Rate ();
		}
	}
}
