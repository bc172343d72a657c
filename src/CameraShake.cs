/*
 * Shakes this object's transform by passing its arguments to TransformService.Shake.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public void ShakeCamera(float duration, float magnitude, float speed) {
		TransformService.Shake(transform, duration, magnitude, speed);
	}
}
