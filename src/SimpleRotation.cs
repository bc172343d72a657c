using UnityEngine;

public class SimpleRotation : MonoBehaviour {
	public float rotationSpeed = 20;
	// Update is called once per frame
	void Update () 
	{
        // Degrees per second about local z, independent of frame rate.
        this.gameObject.transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
	}
}
