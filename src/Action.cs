using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that take a local position or scale to a target over a time, ending on it.
/// </summary>
public static class Action {

	public static IEnumerator Move(GameObject go, Vector3 position, float time) {
		return MoveTo(go, position, time);
	}

	public static IEnumerator MoveTo(GameObject go, Vector3 position, float time) {
		Vector3 from = go.transform.localPosition;
		for (float t = 0; t < time; t += Time.deltaTime) {
			go.transform.localPosition = Vector3.Lerp(from, position, t / time);
			yield return null;
		}
		go.transform.localPosition = position;
	}

	public static IEnumerator ZoomTo(GameObject go, Vector3 scale, float time) {
		Vector3 from = go.transform.localScale;
		for (float t = 0; t < time; t += Time.deltaTime) {
			go.transform.localScale = Vector3.Lerp(from, scale, t / time);
			yield return null;
		}
		go.transform.localScale = scale;
	}
}
