/*
 * When a bottom block enters the trigger, the opposite stick is swapped for its animated version,
 * so a left block animates the right stick and a right block the left. Invoke swaps the static
 * stick back after 0.5 s.
 */
using UnityEngine;

public class Stick : MonoBehaviour {

	public GameObject leftStickAnim, rightStickAnim;
	public GameObject leftStick, rightStick;

	void Start () {
	
	}
	
	private void EnableLeftStickAnim() {
		leftStick.SetActive (false);
		leftStickAnim.SetActive (true);
		Invoke ("DisableLeftStickAnim", 0.5f);
	}

	private void EnableRightStickAnim() {
		rightStick.SetActive (false);
		rightStickAnim.SetActive (true);
		Invoke ("DisableRightStickAnim", 0.5f);
	}

	private void DisableLeftStickAnim() {
		leftStickAnim.SetActive (false);
		leftStick.SetActive (true);
	}

	private void DisableRightStickAnim() {
		rightStickAnim.SetActive (false);
		rightStick.SetActive (true);
	}
	
	void OnTriggerEnter2D(Collider2D collider) {
		string name = collider.gameObject.name;
		if (name.CompareTo("BottomBlockLeft") == 0) {
			EnableRightStickAnim();
		} else if (name.CompareTo("BottomBlockRight") == 0) {
			EnableLeftStickAnim();
		}
	}
	
}
