using UnityEngine;

public class CameraStabilizer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Zeroes the roll every frame so the view stays level even when a parent object banks.
		transform.eulerAngles = new Vector3 (
			transform.eulerAngles.x, 
			transform.eulerAngles.y, 
			0);
	}
}
