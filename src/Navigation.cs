using UnityEngine;

/// <summary>
/// Scene changes go through here, so every caller loads a scene by its name the same way.
/// </summary>
public class Navigation {

	public static Navigation Instance = new Navigation();

	public void LoadLevel(string name) {
		Application.LoadLevel(name);
	}
}
