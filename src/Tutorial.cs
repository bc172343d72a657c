/*
 * Shows the tutorial text and OK button at Start only while the tutorial flag is set.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public GameObject text, ok;
	
	void Start () {
		if (GlobalData.isInTutorial) {
			text.SetActive(true);
			ok.SetActive(true);
		} else {
			text.SetActive(false);
			ok.SetActive(false);
		}
	}
	
	void Update () {
	
	}
}
