using UnityEngine;

public class Billboard : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		// The up hint -Vector3.up leaves the object upside down while it faces the camera.
		transform.LookAt(Camera.main.transform.position, -Vector3.up);
	}
}
