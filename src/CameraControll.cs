using UnityEngine;

public class CameraControll : MonoBehaviour {
	public GameObject flyer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Stops following once the flyer passes 98% of the course, the same threshold where
		// control is taken away, so the camera holds still for the finale.
		if (flyer.transform.position.z < GameController.fullLength * 0.98f) {
			// Follows 1.4 units above and 11 units behind the flyer, with no smoothing.
			transform.position = new Vector3 (
				flyer.transform.position.x, 
				flyer.transform.position.y + 1.4f, 
				flyer.transform.position.z - 11f
			);
		}
	}
}
