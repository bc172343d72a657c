using UnityEngine;

/// <summary>
/// Follows the flying character; the handover switches between the two targets.
/// </summary>
public class CameraFollow : FollowPlayer {

	public Transform target1, target2;

	public void SetTarget(Transform target) {
		player = target;
	}
}
