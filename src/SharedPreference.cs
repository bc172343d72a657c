/*
 * Static wrappers over PlayerPrefs, so no instance is needed to use them. Booleans are stored as
 * the int 1 or 0.
 */
using UnityEngine;

public class SharedPreference : MonoBehaviour {

	public static void SetValue(string key, string value) {
		PlayerPrefs.SetString (key, value);
	}

	public static void SetValue(string key, int value) {
		PlayerPrefs.SetInt (key, value);
	}

	public static void SetValue(string key, float value) {
		PlayerPrefs.SetFloat (key, value);
	}

	public static void SetBool(string key, bool isTrue) {
		if (isTrue) {
			PlayerPrefs.SetInt (key, 1);
		} else {
			PlayerPrefs.SetInt (key, 0);
		}
	}

	public static bool GetBool(string key) {
		// Only a stored 1 reads as true. A missing key returns PlayerPrefs' default of 0, so it
		// reads as false.
		return PlayerPrefs.GetInt (key)==1 ? true : false;
	}

	public static int GetValue(string key) {
		return PlayerPrefs.GetInt (key);
	}
}
