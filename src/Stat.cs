/*
 * Keeps lifetime player statistics in PlayerPrefs and formats them as strings for display. It
 * tracks games played, summed score, rubies collected and seconds of play. The first Stat to start
 * becomes Instance and survives scene loads. Time counting starts with CountSeconds and stops with
 * StopCountingSeconds, and tutorial time is never counted. Each total grows by reading the stored
 * int, adding to it and writing it back.
 */
using System;
using UnityEngine;

public class Stat : MonoBehaviour {

	public const string TOTAL_SCORE = "stat_TotalScore";
	public const string GAME_PLAYED = "stat_GamePlayed";
	public const string TIME_SPENT = "stat_TimeSpent";
	public const string TOTAL_RUBY_COLLECTED = "stat_RubyCollected";

	public static Stat Instance = null;

	public bool countingSeconds = false;
	
	private bool startCounting = false;
	private float timer;
	
	void Awake() {
		
	}

	void Start () {
        if (Instance == null) {
            Instance = this;
            // Survives scene loads, so the time counter keeps running between scenes.
            DontDestroyOnLoad(this.gameObject);
        } else {
            StopCountingSeconds();
        }
        
	}

	private void GiveFreeRuby() {
		// When the "vc" balance is 0, this gives 2000 and also overwrites the collected ruby total
		// with 2000.
		if(IStore.GetBalance("vc") == 0)
		{
				
			PlayerPrefs.SetInt(TOTAL_RUBY_COLLECTED, 2000);
			
			IStore.Give("vc", 2000);	
		}

	}

	public static void SetGamePlayCounts() {
		int gamesPlayed = PlayerPrefs.GetInt (GAME_PLAYED);
		gamesPlayed++;
		PlayerPrefs.SetInt (GAME_PLAYED, gamesPlayed);
	}

	public static void SetScore() {
		int totalScore = PlayerPrefs.GetInt (TOTAL_SCORE);
		// Adds the current game's score to the running total, so calling it twice for one game
		// counts that game twice.
		PlayerPrefs.SetInt (TOTAL_SCORE, totalScore + ScoreManager.score);
	}

	public static void SetRuby() {
		int totalRuby = PlayerPrefs.GetInt (TOTAL_RUBY_COLLECTED);
		PlayerPrefs.SetInt (TOTAL_RUBY_COLLECTED, totalRuby + ScoreManager.cherryScore);
	}
	
	public static int GetRubyScore() {
		return PlayerPrefs.GetInt(TOTAL_RUBY_COLLECTED);
	}
	
	void Update() {
		if (!startCounting) {
			return;
		}
		
		if(GlobalData.isInTutorial)
			return;
		
		// Adds whole seconds one at a time. Resetting to 0 drops any excess, so a frame that ends
		// the timer at 1.03 loses 0.03 s.
		timer += Time.deltaTime;
		if (timer >= 1.0f) {
			int seconds = PlayerPrefs.GetInt (TIME_SPENT);
			seconds++;
			PlayerPrefs.SetInt (TIME_SPENT, seconds);
			timer = 0.0f;
		}
		
	}
	
	public void CountSeconds() {
		
		if(GlobalData.isInTutorial)
			return;
		
		// Counts one second as soon as counting begins; Update adds the rest.
		startCounting = true;
		int seconds = PlayerPrefs.GetInt (TIME_SPENT);
		seconds++;
		PlayerPrefs.SetInt (TIME_SPENT, seconds);
	}
	
	public void StopCountingSeconds() {
		startCounting = false;
		CancelInvoke();
	}

	public static TimeSpan GetTotalTime() {
		return TimeSpan.FromSeconds (PlayerPrefs.GetInt (TIME_SPENT));
	}

	public static string GetTotalGamePlayed() {
		return PlayerPrefs.GetInt (GAME_PLAYED).ToString();
	}

	public static string GetBestScore() {
		return PlayerPrefs.GetInt ("key_hs").ToString();
	}

	public static string GetTotalScore() {
		return PlayerPrefs.GetInt (TOTAL_SCORE).ToString();
	}

	public static string GetAVG() {
		try {
			int totalScore = PlayerPrefs.GetInt (TOTAL_SCORE);
			int totalGamePlayed = PlayerPrefs.GetInt (GAME_PLAYED);
			// Uses integer division, so 250 points over 3 games gives "83". With no games played
			// the division throws and "0" is returned.
			int avg = totalScore / totalGamePlayed;
			return avg.ToString();
		} catch (System.DivideByZeroException) {
			return 0+string.Empty;
		}

	}

	public static string GetTimeSpent() {

		if (GetTotalTime ().TotalHours >= 1) { // hr + mm + ss
			// TotalHours is cast to int, so days fold into hours: 90061 s gives "25h 1m 1s".
			return (int)GetTotalTime().TotalHours + "h " + GetTotalTime ().Minutes + "m " + GetTotalTime ().Seconds + "s";
		}

		// Covers times under an hour that have at least a minute, such as 125 s giving "2m 5s".
		// Anything shorter falls through, so 42 s gives "42s".
		if (GetTotalTime ().Minutes >= 1) { //mm + ss
			if(GetTotalTime ().Hours < 1)
				return GetTotalTime().Minutes + "m " + GetTotalTime ().Seconds + "s";
		}

		//only seconds
		{
			return GetTotalTime().Seconds + "s";
		}

	}

	internal class Ins {
	}

}
