/*
 * Flies the player ship along Z, setting the Rigidbody velocity each frame from a rising forward
 * speed and fixed climb and strafe speeds. Arrow or WASD keys also pitch and roll the ship within
 * limits, and releasing them levels it. A collision reports damage to the game controller, removes
 * control and starts a recovery: two seconds of flashing and slowing, half a second of levelling,
 * then control returns. Death, sent by the game controller, halts the ship and blocks that
 * recovery.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyerMovement : MonoBehaviour {
	/// <summary>
	/// Forward speed along Z; it starts at 0 and grows by accelerate each second, so reaching the
	/// default cap of 80 takes 8 seconds.
	/// </summary>
	private float moveSpeed;
	private float moveSpeedMax = 80f;
	private float moveSpeedDamaged = 30f;
	private float accelerate = 10f;
	public Text speedText; 
	private float verticalLimit = 60f;
	private float speedVertical;
	private float speedVerticalMax = 20f;
	private float speedHorizontal;
	private float speedHorizontalMax = 20f;
	private bool canControl = true;
	private Rigidbody body;
	private float flyerHorizontalRotateSpeed = 120f;
	private float flyerHorizontalRotateMax = 40f;
	private float flyerHorizontalRotateMin = -40f;
	private float flyerVerticalRotateSpeed = 120f;
	private float flyerVerticalRotateMax = 35f;
	private float flyerVerticalRotateMin = -35f;
	private float newAngleX;
	private float newAngleZ;
	private float timerBeforeStabilization = 2f;
	private float timeForStabilization = .5f;
	public GameObject gameController;
	/// <summary>
	/// Time of the last collision; 0 means no recovery is running, which is why it is reset to 0
	/// when recovery ends.
	/// </summary>
	private float timeFromDestabilization;
	private bool alive = true;
	private Vector3 anglesBeforStabilization;

	public Material shipMaterial;
	public Color defaultColor ;
	public Color damagedColor;
	public Color deathColor;

	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody> ();
		shipMaterial.color = defaultColor;
		moveSpeed = 0;

		if (PlayerPrefs.HasKey ("speedMax")) {
			moveSpeedMax = PlayerPrefs.GetFloat ("speedMax");
		}	
	}

	/// <summary>
	/// Control is dropped on every collision, while GameController applies its own cooldown to the
	/// health loss.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		timeFromDestabilization = Time.time;
		gameController.SendMessage ("CollisionDamage");
		canControl = false;
		speedVertical = 0;
		speedHorizontal = 0;
	}

	/// <summary>
	/// Reached through GameController.SendMessage; with alive false the recovery block never runs,
	/// so control stays off.
	/// </summary>
	private void Death () {
		moveSpeed = 0;
		alive = false;
		shipMaterial.color = deathColor;
	}
	
	// Update is called once per frame
	void Update () {
		float xStab;
		float yStab;
		float zStab;

		if (canControl) {

			if (moveSpeed < moveSpeedMax) {
				moveSpeed += accelerate * Time.deltaTime;
				if (moveSpeed > moveSpeedMax) {
					moveSpeed = moveSpeedMax;
				}
			}

			if (Input.GetKey (KeyCode.UpArrow) || Input.GetKey (KeyCode.W)) {
				speedVertical = speedVerticalMax;
				// localEulerAngles reports 0 to 360, so values of 180 or more are read as negative
				// by subtracting 360; at x = 350 the test is -10 > -35 and pitch keeps decreasing.
				if (transform.localEulerAngles.x < 180) {
					if (transform.localEulerAngles.x > flyerVerticalRotateMin) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x - flyerVerticalRotateSpeed * Time.deltaTime,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z);
					}
				} else {
					if (transform.localEulerAngles.x - 360 > flyerVerticalRotateMin) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x - 360 - flyerVerticalRotateSpeed * Time.deltaTime,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z);
					}
				}
			}

			// Placed between the climb and dive checks, so above 60 units climbing is cancelled
			// while a held dive key still sets a downward speed.
			if (transform.position.y > verticalLimit) {
				speedVertical = 0;
			}

			if (Input.GetKey (KeyCode.DownArrow) || Input.GetKey (KeyCode.S)) {
				speedVertical = -speedVerticalMax;

				if (transform.localEulerAngles.x < 180) {
					if (transform.localEulerAngles.x < flyerVerticalRotateMax) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x + flyerVerticalRotateSpeed * Time.deltaTime,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z);
					}
				} else {
					if (transform.localEulerAngles.x - 360 < flyerVerticalRotateMax) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x - 360 + flyerVerticalRotateSpeed * Time.deltaTime,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z);
					}
				}
			}


			// Roll works like pitch but on Z, within -40 to 40 degrees; right lowers Z and left
			// raises it.
			if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey (KeyCode.D)) {
				speedHorizontal = speedHorizontalMax;
				if (transform.localEulerAngles.z < 180) {
					if (transform.localEulerAngles.z > flyerHorizontalRotateMin) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z - flyerHorizontalRotateSpeed * Time.deltaTime);
					}
				} else {
					if (transform.localEulerAngles.z - 360 > flyerHorizontalRotateMin) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z - 360 - flyerHorizontalRotateSpeed * Time.deltaTime);
					}
				}
			}

			if (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (KeyCode.A)) {
				speedHorizontal = -speedHorizontalMax;
				if (transform.localEulerAngles.z < 180) {
					if (transform.localEulerAngles.z < flyerHorizontalRotateMax) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z + flyerHorizontalRotateSpeed * Time.deltaTime);
					}
				} else {
					if (transform.localEulerAngles.z-360 < flyerHorizontalRotateMax) {
						transform.localEulerAngles = new Vector3 (
							transform.localEulerAngles.x,
							transform.localEulerAngles.y,
							transform.localEulerAngles.z - 360 + flyerHorizontalRotateSpeed * Time.deltaTime);
					}
				}
			}

			// With no vertical key held, pitch returns toward 0 at 120 degrees per second; past
			// the wrap point it snaps to 0, so x = 355 with a 0.1 s frame gives 367 and becomes 0.
			if (!Input.GetKey (KeyCode.UpArrow) && !Input.GetKey (KeyCode.W) && !Input.GetKey (KeyCode.DownArrow) && !Input.GetKey (KeyCode.S)) {
				speedVertical = 0;
				if (transform.localEulerAngles.x != 0) {
					if (transform.localEulerAngles.x < 180) {
						newAngleX = transform.localEulerAngles.x - flyerHorizontalRotateSpeed * Time.deltaTime;
						if (newAngleX < 0) {
							newAngleX = 0;
						}
					} else {
						newAngleX = transform.localEulerAngles.x + flyerHorizontalRotateSpeed * Time.deltaTime;
						if (newAngleX > 360) {
							newAngleX = 0;
						}
					}
					transform.localEulerAngles = new Vector3 (
						newAngleX,
						transform.localEulerAngles.y,
						transform.localEulerAngles.z
					);
				}

			} 
			if (!Input.GetKey (KeyCode.RightArrow) && !Input.GetKey (KeyCode.D) && !Input.GetKey (KeyCode.LeftArrow) && !Input.GetKey (KeyCode.A)) {
				speedHorizontal = 0;
				if (transform.localEulerAngles.z != 0) {
					if (transform.localEulerAngles.z < 180) {
						newAngleZ = transform.localEulerAngles.z - flyerHorizontalRotateSpeed * Time.deltaTime;
						if (newAngleZ < 0) {
							newAngleZ = 0;
						}
					} else {
						newAngleZ = transform.localEulerAngles.z + flyerHorizontalRotateSpeed * Time.deltaTime;
						if (newAngleZ > 360) {
							newAngleZ = 0;
						}
					}
					transform.localEulerAngles = new Vector3 (
						transform.localEulerAngles.x,
						transform.localEulerAngles.y,
						newAngleZ
					);
				}
			}
		}

		// Velocity is set outright each frame; after a collision the side speeds are 0, so the
		// ship keeps only forward motion until control returns.
		body.velocity = new Vector3 (speedHorizontal, speedVertical, moveSpeed);
		speedText.text = "Speed: " + (Mathf.RoundToInt(moveSpeed)).ToString ();

		if (timeFromDestabilization > 0 && alive) {
			if (Time.time - timeFromDestabilization < timerBeforeStabilization) {
				anglesBeforStabilization = transform.localEulerAngles;
				// Sin(Time.time * 10) / 2 + 0.5 swings between 0 and 1, flashing the colour
				// between default and damaged.
				shipMaterial.color = Color.Lerp (defaultColor, damagedColor, 0.5f + Mathf.Sin (Time.time * 10) / 2);
				// Speed falls linearly from the cap to 30 over the 2 seconds; one second in, it is
				// 55 with the default cap of 80.
				moveSpeed = Mathf.Lerp (
					moveSpeedMax,
					moveSpeedDamaged,
					(Time.time - timeFromDestabilization) / timerBeforeStabilization
				);
			}
			if (Time.time - timeFromDestabilization > timerBeforeStabilization) {
				body.angularVelocity = new Vector3 (0, 0, 0);
				// Each axis eases by the shortest arc from the last pose captured before 2 seconds
				// to 0 over 0.5 seconds; LerpAngle clamps its fraction.
				xStab = Mathf.LerpAngle (
					anglesBeforStabilization.x, 0, 
					(Time.time - timeFromDestabilization - timerBeforeStabilization) / timeForStabilization);
				yStab = Mathf.LerpAngle (
					anglesBeforStabilization.y, 0, 
					(Time.time - timeFromDestabilization - timerBeforeStabilization) / timeForStabilization);
				zStab = Mathf.LerpAngle (
					anglesBeforStabilization.z, 0, 
					(Time.time - timeFromDestabilization - timerBeforeStabilization) / timeForStabilization);
				transform.localEulerAngles = new Vector3 (xStab, yStab, zStab);
				shipMaterial.color = Color.Lerp (defaultColor, damagedColor, 0.5f + Mathf.Sin (Time.time * 10) / 2);
			}
			// After 2.5 seconds the ship is forced level and colour and control return, so forward
			// speed ramps up again from 30.
			if (Time.time > timeFromDestabilization + timerBeforeStabilization + timeForStabilization) {
				transform.localEulerAngles = new Vector3 (0, 0, 0);
				timeFromDestabilization = 0;
				canControl = true;
				shipMaterial.color = defaultColor;
			}
		}

		// Past 98 percent of the level, the point where GameController starts the ending, steering
		// is switched off.
		if (transform.position.z > GameController.fullLength * 0.98f) {
			canControl = false;
		}
	}
}
