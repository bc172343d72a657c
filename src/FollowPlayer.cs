using UnityEngine;

public class FollowPlayer : MonoBehaviour {
	
	public Transform player;

	public Vector3 offset;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // The camera keeps its own x position.
        Vector3 playerTransform = player.transform.position;
        playerTransform.x = transform.position.x;
        // The camera follows only once the player is above y = 0.
        if (playerTransform.y > 0f) {            
            transform.position = playerTransform + offset;
        }
    }
}
