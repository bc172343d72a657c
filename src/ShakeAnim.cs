/*
 * Plays the attached Animation each time PlayerInfo raises onNotEnoughMoney while enabled.
 */
using UnityEngine;

public class ShakeAnim : MonoBehaviour {

	private Animation anim;

	void Start () {
		anim = GetComponent<Animation> ();
	}

	void OnEnable() {
		PlayerInfo.onNotEnoughMoney += NotEnoughMoney;
	}
	
	void OnDisable() {
		PlayerInfo.onNotEnoughMoney -= NotEnoughMoney;
	}

	void NotEnoughMoney() {
		anim.Play ();
	}
}
