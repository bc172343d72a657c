using UnityEngine;

/// <summary>
/// Holds a sprite list filled in the Inspector; this class does nothing else with it.
/// </summary>
public class LoadSprites : MonoBehaviour {

	public Sprite[] sprites;


	// Use this for initialization
	void Start () {

	}

}
