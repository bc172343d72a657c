// Stand-in for the Google Analytics V3 plug-in component: the first one awake becomes `instance`;
// LogScreen only logs the screen name.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	void Awake()
	{
		if (instance == null) instance = this;
	}

	public void LogScreen(string name) { Debug.Log("screen: " + name); }
}
