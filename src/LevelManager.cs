using UnityEngine;

/// <summary>
/// Has no behaviour; it is an empty component.
/// </summary>
public class LevelManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
