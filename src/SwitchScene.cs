using UnityEngine;

public class SwitchScene : MonoBehaviour {

	/// <summary>
	/// Loads "Gameplay" at once on Start.
	/// </summary>
	private string sceneName = "Gameplay";
	
	void Start () {
		Navigation.Instance.LoadLevel (sceneName);
	}
}
