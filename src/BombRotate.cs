/*
 * Spins the object about its world Y axis at 60 degrees per second, scaled by frame time;
 * rotateRight makes Y increase, otherwise Y decreases.
 */
using UnityEngine;

public class BombRotate : MonoBehaviour {
	public bool rotateRight;

	private float rotateSpeed = 60f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (rotateRight) {
			transform.eulerAngles = new Vector3 (
				transform.eulerAngles.x,
				transform.eulerAngles.y + rotateSpeed * Time.deltaTime,
				transform.eulerAngles.z
			);
		}else{
			transform.eulerAngles = new Vector3 (
				transform.eulerAngles.x,
				transform.eulerAngles.y - rotateSpeed * Time.deltaTime,
				transform.eulerAngles.z
			);
		}
	}
}
