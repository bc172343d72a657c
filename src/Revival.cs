/*
 * Counts a revival popup down over five seconds: the fill starts at 1, drops by deltaTime/5 each
 * frame, and closes the popup once when it falls below zero. Disabling resets the fill to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class Revival : MonoBehaviour 
{
	public Image full;

	bool isOpened;

	float fillAmount = 1;

	void OnEnable()
	{
		isOpened = true;
	}

	void Update()
	{
		if(isOpened)
		{
			fillAmount -= (Time.deltaTime/5);
		}

		full.fillAmount = fillAmount;

		if(fillAmount < 0 && isOpened)
		{
			isOpened = false;
			Notification.Notify.ClosePopUp();
		}
	}

	void OnDisable()
	{
		isOpened = false;
		full.fillAmount = 1;
		fillAmount = 1;
	}
}
