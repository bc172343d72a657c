using System;
using UnityEngine;

/// <summary>
/// Music and effects on the services object. Sound on/off is saved as "isSound" (1 on, 0 off,
/// missing means on) and mutes the music; effects play only while it is on.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	public AudioSource bgSound1;
	public AudioSource effects;

	public AudioClip buttonSound, bonusPoint, charUnlock, charFail;
	public AudioClip smashSound, explodeSound, keyCollectSound, scoreSound;

	void Awake() {
		// The first instance stays; a copy in a reloaded scene leaves it alone.
		if (Instance == null) {
			Instance = this;
		}
	}

	void Start() {
		bgSound1.mute = !IsSoundOn();
		bgSound1.Play();
	}

	static bool IsSoundOn() {
		return PlayerPrefs.GetInt("isSound", 1) != 0;
	}

	public void PlaySound(AudioClip clip) {
		if (IsSoundOn()) {
			effects.PlayOneShot(clip);
		}
	}

	public void PlaySmashSound() { PlaySound(smashSound); }

	public void PlayExplodeSound() { PlaySound(explodeSound); }

	public void PlayKeyCollectSound() { PlaySound(keyCollectSound); }

	public void PlayScoreSound() { PlaySound(scoreSound); }

	public void PlayButtonSound() { PlaySound(buttonSound); }

	public void StopFallSound() {
		effects.Stop();
	}

	/// <summary>
	/// Flips the saved state and returns it; the click plays only when sound was turned on.
	/// </summary>
	public bool ToggleSound(bool playClick) {
		bool isSoundOn = !IsSoundOn();
		PlayerPrefs.SetInt("isSound", isSoundOn ? 1 : 0);
		bgSound1.mute = !isSoundOn;
		if (isSoundOn && playClick) {
			PlaySound(buttonSound);
		}
		return isSoundOn;
	}

	public void ToggleSound(Action<bool> isSoundOn) {
		isSoundOn(ToggleSound(false));
	}
}
