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
		return Lerp(go.transform.localPosition, position, time, value => go.transform.localPosition = value);
	}

	public static IEnumerator ZoomTo(GameObject go, Vector3 scale, float time) {
		return Lerp(go.transform.localScale, scale, time, value => go.transform.localScale = value);
	}

	static IEnumerator Lerp(Vector3 from, Vector3 to, float time, System.Action<Vector3> set) {
		for (float t = 0; t < time; t += Time.deltaTime) {
			set(Vector3.Lerp(from, to, t / time));
			yield return null;
		}
		set(to);
	}
}
