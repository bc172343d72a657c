/*
 * Shows the score and best score after a game and updates the stored best. Start copies
 * ScoreManager.lastScore into the live score and saves a new best through SetHighScore. It then
 * shows localized score lines only after at least one finished game outside the tutorial;
 * otherwise, and when tutoButtonPressed is set, it hides them. Update hides them once
 * Manage.gameStarted is true. Handlers for Manage and Buttons events are added on enable and
 * removed on disable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreHandler : MonoBehaviour
{
	public static ScoreHandler Instance;

	public Text score;

	public Text ruby;

	public Text scoreTop;

	public Text scoreBottom;

	public Text highScore;

	public GameObject highScoreParty;

	public GameObject bestScoreBadge;

	private Vector3 initScale;

	private void Awake ()
	{
		// Each Awake overwrites Instance, so the latest instance wins.
		Instance = this;
	}

	private void Start ()
    {
        ScoreManager.score = ScoreManager.lastScore;

        SetHighScore();
        initScale = transform.localScale;
        if (GlobalData.GamePassed > 0 && !GlobalData.isInTutorial)
        {
            if (score != null)
            {
                score.text = Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.score)).ToUpper() +"   "+  ScoreManager.score;
            }

            if (highScore != null)
            {
                // Read after SetHighScore has run, so a new best already shows here.
                highScore.text = Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.best_score)).ToUpper() + "   "+ PlayerPrefs.GetInt("HighScore");
            }

            if (Manage.Instance.isGameOver && highScoreParty != null)
            {
                SetHighScore();
            }
        }
        else
        {
            score.gameObject.SetActive(false);
            highScore.gameObject.SetActive(false);
            bestScoreBadge.SetActive(false);
            highScoreParty.SetActive(false);
        }

        if(GlobalData.tutoButtonPressed)
        {
            // A one-shot flag, cleared here after it is used.
            GlobalData.tutoButtonPressed = false;
            score.gameObject.SetActive(false);
            highScore.gameObject.SetActive(false);
            bestScoreBadge.SetActive(false);
            highScoreParty.SetActive(false);
        }
    }

	private void OnEnable ()
    {
		Manage.scoreIncreased += this.ScoreIncreased;

		Manage.rubyScoreIncreased += this.RubyScoreIncreased;

		Buttons.fbButtonPressed += this.FbButtonPressed;
	}

	private void OnDisable ()
    {
		Manage.scoreIncreased -= this.ScoreIncreased;

		Manage.rubyScoreIncreased -= this.RubyScoreIncreased;

		Buttons.fbButtonPressed -= this.FbButtonPressed;
	}

	private void FbButtonPressed ()
    {
		if (bestScoreBadge)
        {
			bestScoreBadge.SetActive (false);
		}
	}

	private void RubyScoreIncreased ()
    { 
	}
	
	private IEnumerator PingPongAnimation (GameObject go, float offset = 0.2f, float delay = 0.1f)
    {
		// Waits for the zoom out to finish, then starts the zoom back without waiting; both sizes
		// come from initScale.
		yield return StartCoroutine (Action.ZoomTo (go, new Vector3 (initScale.x + offset, initScale.y + offset, 1), delay));

		StartCoroutine (Action.ZoomTo (go, new Vector3 (initScale.x, initScale.y, 1), delay));
	}

	private void ScoreIncreased ()
    {
	}

	private void Update ()
    {
		if (Manage.gameStarted) 
		{
			score.gameObject.SetActive (false);
			highScore.gameObject.SetActive (false);
			bestScoreBadge.SetActive (false);
			highScoreParty.SetActive (false);
		}
	}

	public void SetHighScore ()
	{
		int hs = PlayerPrefs.GetInt("HighScore");
        // Example: saved 20, score 25, Stat.GAME_PLAYED at 3 shows the party and badge and saves
        // 25; with a count of 1 the best is saved silently. An equal score changes nothing.
        if(hs < ScoreManager.score)
        {
            if (PlayerPrefs.GetInt(Stat.GAME_PLAYED) > 1)
            {
                highScoreParty.SetActive(true);
                bestScoreBadge.SetActive(true);
            }
            PlayerPrefs.SetInt("HighScore", ScoreManager.score);
        }
    }
}
