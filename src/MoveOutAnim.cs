/*
 * Slides its object 700 units left or right, as moveLeft picks, over 0.6 s whenever Buttons raises
 * playButtonPressed while this component is enabled.
 */
using UnityEngine;
using System.Collections;

public class MoveOutAnim : MonoBehaviour {

	public bool moveLeft;

	void Start () {
	
	}

	void OnEnable() {
		Buttons.playButtonPressed += PlayButtonPressed;
	}

	void OnDisable() {
		Buttons.playButtonPressed -= PlayButtonPressed;
	}

	void PlayButtonPressed() {
		StartCoroutine(PlayAnim());
	}

	IEnumerator PlayAnim() {
		if (moveLeft) {
			yield return StartCoroutine(Action.Move(gameObject, transform.localPosition - Vector3.right * 700, 0.6f));
		} else {
			yield return StartCoroutine(Action.Move(gameObject, transform.localPosition + Vector3.right * 700, 0.6f));				
		}
	}
}
