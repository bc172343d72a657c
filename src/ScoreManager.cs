/*
 * Keeps the round's counts in static fields, so they outlive any instance. While enabled, the
 * instance handles Manage's scoreIncreased and rubyScoreIncreased events, adding one per event and
 * writing the new count into GameController.Instance's texts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the round's score and stars, shows them in the game's texts and keeps the best score
/// under "key_hs".
/// </summary>
public class ScoreManager : MonoBehaviour {

	public static ScoreManager Instance;

	public static int score, highScore, cherryScore, lastScore;

	public Text tutorial;
	public GameObject hand;
	public GameObject inGameMenu;

	void Awake() {
		Instance = this;
	}

	void OnEnable() {
		Manage.scoreIncreased += ScoreIncreased;
		Manage.rubyScoreIncreased += RubyScoreIncreased;
	}

	void OnDisable() {
		Manage.scoreIncreased -= ScoreIncreased;
		Manage.rubyScoreIncreased -= RubyScoreIncreased;
	}

	void ScoreIncreased() {
		score++;
		GameController.Instance.score.text = score.ToString();
	}

	void RubyScoreIncreased() {
		cherryScore++;
		GameController.Instance.rubyScoreText.text = cherryScore.ToString();
	}

	public void SaveHighScore() {
		if (score > PlayerPrefs.GetInt("key_hs")) {
			PlayerPrefs.SetInt("key_hs", score);
		}
		// highScore is read back from key_hs, so it holds the stored best even after a lower
		// round.
		highScore = PlayerPrefs.GetInt("key_hs");
	}

	public static void SaveLastScore() {
		lastScore = score;
	}

	public void EnableInGameMenu() {
		inGameMenu.SetActive(true);
	}
}
