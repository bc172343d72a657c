/*
 * Handles pause-menu buttons: the on and off sound buttons mirror the saved sound setting, exit
 * resets gameplay flags and returns to the game scene, and resume hands back to Manage.
 */
using UnityEngine;

public class PauseButtons : MonoBehaviour {

	public GameObject soundOnButton, soundOffButton;	

	void Start () {

		bool isSoundOn = true;
		// A missing key counts as sound on and is saved as 1.
		if (PlayerPrefs.HasKey ("isSound")) {
			isSoundOn = PlayerPrefs.GetInt("isSound") == 0 ? false : true;
		} else {
			PlayerPrefs.SetInt ("isSound", 1);
		}

		soundOnButton.gameObject.SetActive(isSoundOn);
		soundOffButton.gameObject.SetActive(!isSoundOn);
	}
		
	public void ExitPressed() {
        // Time scale is restored because pausing set it to 0; the music then drops by 0.02 every
        // 0.01 s for 25 repeats, 0.5 in all.
        Time.timeScale = 1;
        AdService.IS_IN_REVIVAL = false;
		GlobalData.isInTutorial = false;
		GlobalData.isInPause = false;
		Manage.gameStarted = false;
        LeanTween.delayedCall(0.01f, () => {SoundManager.Instance.bgSound1.volume -= 0.02f;}).setRepeat(25);
        Navigation.Instance.LoadLevel(GlobalData.LVL_GAME);
	}

	public void DoResume() {
		Manage.Instance.DoResume();
	}
	
	public void SoundOn() {
	}

	public void SoundOff() {
	}

	public void ToggleAudio()
    {
        // The returned state picks which of the two buttons is shown.
        bool audio = SoundManager.Instance.ToggleSound(false);
        
        soundOnButton.gameObject.SetActive(audio);
        soundOffButton.gameObject.SetActive(!audio);
        if (audio)
            PlaySound();
    }

    public void PlaySound() {
		SoundManager.Instance.PlaySound (SoundManager.Instance.buttonSound);
	}
}
