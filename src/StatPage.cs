/*
 * Fills the statistics screen once on Start. It reports the scene to analytics, then copies each
 * formatted value from Stat into its Text field. Values are not refreshed while the screen stays
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatPage : MonoBehaviour {

	public Text UIBestScore;
	public Text UIGamePlayed;
	public Text UITotalScore;
	public Text UIAvg;
	public Text UITimeSpent;
	
	void Start () {
		AnalyticsService.Report (AnalyticsService.STAT_SCENE);
		UIBestScore.text = Stat.GetBestScore ();
		UIGamePlayed.text = Stat.GetTotalGamePlayed ();
		UITotalScore.text = Stat.GetTotalScore ();
		UIAvg.text = Stat.GetAVG ();
		UITimeSpent.text = Stat.GetTimeSpent ();
	}

}
