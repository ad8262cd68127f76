/*
 * Plays the Animator's Menu state on load; nothing runs per frame.
 */
using UnityEngine;

public class FlyerMainMenu : MonoBehaviour {
	private Animator animator;

	void Awake () {
		animator = GetComponent<Animator>();
		animator.Play("Menu");
	}

	void Update () {
	}
}
