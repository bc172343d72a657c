/*
 * Loads the game scene through Navigation as soon as it starts.
 */
using UnityEngine;

public class SwitchScene : MonoBehaviour {

	private string sceneName = GlobalData.LVL_GAME;
	
	void Start () {
		Navigation.Instance.LoadLevel (sceneName);
	}
}
