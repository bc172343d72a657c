/*
 * Drives the main menu by hand: each frame until the game starts, the pointer is raycast against
 * the UI layer, a press tints the hit object, and the release dispatches on that object's name to
 * Buttons or PauseButtons. Play scatters the menu objects with physics, fades the play button and,
 * 1.5 s later, StartPlay swaps the scene objects to gameplay and calls Manage.DoPlay. When
 * returning from the tutorial, InitStuff skips the menu and starts play almost at once.
 * playPressed blocks further releases once play has begun.
 */
using Notification;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuButtons : MonoBehaviour {

    [SerializeField]
    Buttons buttons;
    [SerializeField]
    PauseButtons pauseButtons;
    public static MenuButtons Instance = null;
	public GameObject play, stick, bottom, menuStick, ingameStick;
	public GameObject gameBlock, circle;
	public GameObject char1, char2;
	public GameObject spike1, spike2;
	public GameObject bg, title, incentive, charPanel, menuCanvas;
	public GameObject fb;
	public GameObject tutorial, rate, plus, store, share, stat, achievment, leaderboard, language, music,fbLike,fbshare;
	public GameObject backdrop;
	private GameObject tappedObject;
	public List<Rigidbody2D> uiObjects;
	/// <summary>
	/// Static flag shared with Manage, which clears it in Start and at game over.
	/// </summary>
	public static bool PlayButtonPressed;
	private bool playPressed = false;


	void Awake() {
		Instance = this;
	}
	
	void Start()
	{
		StartCoroutine (InitStuff ());
	}
	
	private IEnumerator InitStuff()
	{
		// Waiting for the end of the first frame lets every Start of that frame run before this
		// path uses the sound manager and UI objects.
		yield return new WaitForEndOfFrame ();
		if (GlobalData.backFromTutorial) {
            menuCanvas.gameObject.SetActive(false);
			// backFromTutorial is cleared so the skip-menu path runs only once per return.
			GlobalData.backFromTutorial = false;
			PlayButtonPressed = true;
			GlobalData.isInGamePlay = true;
			backdrop.SetActive (false);
			for(int i=0; i<uiObjects.Count; ++i) {
				uiObjects[i].gameObject.SetActive(false);
			}
            SoundManager.Instance.bgSound1.volume = 0;
            // Music volume restarts at 0 and rises by 0.02 every 0.02 s for 25 repeats, reaching
            // 0.5 after about half a second.
            LeanTween.delayedCall(0.02f, () => { SoundManager.Instance.bgSound1.volume += 0.02f; }).setRepeat(25);
            Invoke ("StartPlay", 0.01f);
			tappedObject = null;
			playPressed = true;		
		}
	}
	
	private void PlayPressAction() {
		circle.SetActive (true);
		// Disabling the colliders keeps repeat taps from hitting the play objects; StartPlay
		// re-enables the circle and stick colliders.
		circle.GetComponent<CircleCollider2D> ().enabled = false;
		play.GetComponent<CircleCollider2D> ().enabled = false;
		stick.GetComponent<BoxCollider2D> ().enabled = false;
		// The spinner turns -1200 degrees over 1.5 s, and both children fade to zero alpha over 1
		// s after a 0.4 s delay, ending at 1.4 s, just before StartPlay at 1.5 s.
		LeanTween.rotateAroundLocal(play.transform.GetChild(0).gameObject, Vector3.forward, -1200, 1.5f).setEase(LeanTweenType.linear);
		LeanTween.alpha (play.transform.GetChild (1).gameObject, 0, 1).setDelay (0.4f);
		LeanTween.alpha (play.transform.GetChild (0).gameObject, 0, 1).setDelay (0.4f);
		bottom.SetActive (false);
		for(int i=0; i<uiObjects.Count; ++i) {
			uiObjects[i].constraints = RigidbodyConstraints2D.None;
			// Upward force scales with mass so objects rise alike: a body of mass 2 gets 120 to
			// 140 upward and -200 to 199 sideways.
			uiObjects[i].AddForce(new Vector2(Random.Range(-200,200), Random.Range(60*uiObjects[i].mass,70*uiObjects[i].mass)));
			uiObjects[i].angularVelocity = Random.Range(-80,80);
			uiObjects[i].gravityScale = 1.5f;
		}
		Invoke ("StartPlay", 1.5f);
		tappedObject = null;
		playPressed = true;		
	}
	
	void Update()
	{
		if (Manage.gameStarted)
			return;
        // A zero-direction raycast returns the UI-layer collider under the pointer, if any.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 100, (1 << LayerMask.NameToLayer("UI")));
		if(Input.GetMouseButtonDown(0)) {
            // Taps are ignored while a notification or pause is showing.
            if (Notify.canvas.gameObject.activeSelf || GlobalData.isInPause)
            {
                return;                
            }
			if (hit.collider != null) {
				
				if(!hit.collider.enabled)
					return;
				// The sound preference flips between 0 and 1 on press, before the release handling
				// below.
				if(hit.collider.gameObject.name == "Sound") {
					if (PlayerPrefs.GetInt ("Sound") == 0) {
						PlayerPrefs.SetInt ("Sound", 1);
					} else {
						PlayerPrefs.SetInt ("Sound", 0);
					}
				}
				// The pressed object is greyed here and restored to white on release.
				hit.collider.gameObject.GetComponent<SpriteRenderer> ().color = Colors.RGB (200, 200, 200, 255);
				tappedObject = hit.collider.gameObject;
			}
		}
		// Release acts on the object pressed, not on what is under the pointer at release, and is
		// ignored once play has started.
		if (Input.GetMouseButtonUp (0) && playPressed == false) {

			if(tappedObject == null)
				return;
			tappedObject.GetComponent<SpriteRenderer>().color = Colors.RGB(255,255,255,255);
			if(tappedObject.name=="Play")
			{
                PlayButtonPressed =true;
                GlobalData.isInGamePlay = true;
                GlobalData.isInTutorial = false;
                menuCanvas.SetActive(false);
                ScoreHandler.Instance.highScoreParty.SetActive (false);
				PlayPressAction();
                SoundManager.Instance.bgSound1.volume = 0;
                LeanTween.delayedCall(0.02f, () => { SoundManager.Instance.bgSound1.volume += 0.02f; }).setRepeat(25);
                SoundManager.Instance.PlayButtonSound ();
			}
			else if(tappedObject.name=="FB") {
				// The FB button hides itself before showing the Facebook options.
				tappedObject.SetActive(false);
				buttons.FaceBookOptions();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Tutorial") {
				GlobalData.tutoButtonPressed=true;
				GlobalData.isInTutorial=true;
				ScoreManager.Instance.EnableInGameMenu();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Rate") {
				buttons.Rate ();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Plus") {
				buttons.More ();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Store") {
				buttons.Purchase ();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Share") {
				buttons.Share ();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Stat") {
				buttons.StatPressed();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Achievement") {
				buttons.Achievement ();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Leaderboard") {
				buttons.LeaderBoard();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="Language") {
				buttons.Language();
                SoundManager.Instance.PlayButtonSound ();
            }
			else if(tappedObject.name=="MusicOn") {
				// No button sound is played here; ToggleAudio plays one itself when sound ends up
				// on.
				pauseButtons.ToggleAudio();
			}
			else if(tappedObject.name=="FBLike") {
				buttons.Like();
                SoundManager.Instance.PlayButtonSound ();
			}
			else if(tappedObject.name=="FBShare") {
				buttons.ShareOnFB();
                SoundManager.Instance.PlayButtonSound ();
			}
			else if(tappedObject.name=="FBInvite") {
				buttons.InviteOnFB();
                SoundManager.Instance.PlayButtonSound ();
            }
			tappedObject = null;
		}
	}

	/// <summary>
	/// Switches the scene from menu to gameplay objects and resets the run's score and cherry
	/// count.
	/// </summary>
	private void StartPlay() {
		play.SetActive (false);
		menuStick.SetActive (false);
		ingameStick.SetActive (true);
		incentive.SetActive (false);
		charPanel.SetActive (false);
		stick.GetComponent<BoxCollider2D> ().enabled = true;
		
		gameBlock.SetActive (true);
		circle.SetActive (true);
		circle.GetComponent<CircleCollider2D> ().enabled = true;
		if (GlobalData.tutoButtonPressed) {

			GlobalData.isInTutorial = true;
		} else {
			GlobalData.isInTutorial = false;
		}
		ScoreManager.score = 0;
		ScoreManager.cherryScore = 0;
		// GetInt returns 0 when the key is missing, so the first game ever is forced into tutorial
		// mode and backFromTutorial is set, which DoGameOver and InitStuff later read.
		if (PlayerPrefs.GetInt (GlobalData.First_Tutorial) == 0) {
			PlayerPrefs.SetInt (GlobalData.First_Tutorial, 1);
			GlobalData.isInTutorial = true;
			GlobalData.backFromTutorial = true;
		}
		Manage.Instance.DoPlay ();
		ScoreManager.Instance.EnableInGameMenu ();
		char1.SetActive (true);
		char2.SetActive (true);
		title.SetActive (false);
		for(int i=0; i<uiObjects.Count; ++i) {
			uiObjects[i].gameObject.SetActive(false);
		}
		// Spikes appear 0.5 s after play starts.
		Invoke ("EnableSpike", 0.5f);
	}

	private void EnableSpike() {
		spike1.SetActive (true);
		spike2.SetActive (true);
	}
}
