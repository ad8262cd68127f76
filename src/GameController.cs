/*
 * Runs the level's health, score, progress and scene changes. Awake loads saved score, score
 * multiplier and maximum health from PlayerPrefs and resets shared materials and fog. Collisions
 * reported by the ship cost health; at zero the score is saved, the ship is told to die and the
 * menu loads three seconds later. Reaching 98 percent of fullLength saves the score and loads
 * Final 2.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public static int health;
	private int healthMax = 100;
	public Slider healthBar;
	public Text healthValue;
	private float damageTime;
	private float damageCooldown = 3f;
	public GameObject playerObj;
	public Slider progressSlider;
	/// <summary>
	/// Shared level length read by the ship, the camera and level generation, with 98 percent as
	/// the finish point.
	/// </summary>
	public static float fullLength = 30000f;
	private float score;
	public Text scoreText;
	private float scorePerSec = 1f;
	private float scorePerSecMult = 1f;
	public Text altitudeMultiplierText;
	private float altitudeMultiplier = 1f;
	private float altitudeMin = 5f;
	private float altitudeMax = 30f;
	private float deathTime;
	private float finalTime;
	public GameObject treeObj;
	private float scaleStart;
	private float scaleMult = 4f;

	public Material terrainMaterial;
	public Material terrainFarMaterial;
	public Color terrainOldColor;
	public Material barkMaterial;
	public Color fogOldColor;
	public Color barkOldColor;

	public Material skyBox;
	public Color skyOldColor;


	void Awake () {
		progressSlider.maxValue = fullLength;

		if (PlayerPrefs.HasKey ("Score")) {
			score = PlayerPrefs.GetFloat ("Score");
		}
		if (PlayerPrefs.HasKey ("scorePerSecMult")) {
			scorePerSecMult = PlayerPrefs.GetFloat ("scorePerSecMult");
		}
		if (PlayerPrefs.HasKey ("healthMax")) {
			healthMax = PlayerPrefs.GetInt ("healthMax");
		}

		health = healthMax;
		healthBarUpdate ();

		scaleStart = treeObj.transform.localScale.z;

		terrainMaterial.color = terrainOldColor;
		terrainFarMaterial.color = terrainOldColor;
		barkMaterial.color = barkOldColor;
		RenderSettings.fogColor = fogOldColor;
		skyBox.SetColor("_Tint", skyOldColor);

	}

	private void healthBarUpdate () {
		healthBar.maxValue = healthMax;
		healthBar.value = health;
		healthValue.text = health.ToString () + "/" + healthMax.ToString ();
	}

	public void CollisionDamage(){
		// Hits within 3 seconds of the last counted one are ignored; with the default 100 health,
		// five counted hits kill.
		if (Time.time > damageTime + damageCooldown) {
			damageTime = Time.time;
			health -= 20;
			healthBarUpdate ();
			if (health <= 0) {
				Death ();
			}
		}
	}
	private void Death () {
				PlayerPrefs.SetFloat ("Score", score);
				PlayerPrefs.Save ();
		playerObj.SendMessage ("Death");
		deathTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		progressSlider.value = playerObj.transform.position.z;

		if (health > 0) {
			// Lerp clamps, so y at or below 5 gives x5 and y at or above 30 gives x1; y = 17.5
			// gives x3.
			altitudeMultiplier = Mathf.Lerp (
				5f, 
				1f, 
				(playerObj.transform.position.y - altitudeMin) / (altitudeMax - altitudeMin)
			);
			altitudeMultiplierText.text = "Altitude score multiplier: x" + altitudeMultiplier.ToString ();
			score += scorePerSecMult * altitudeMultiplier * scorePerSec * Time.deltaTime;
			// Points per second grow from 1 to 100 along Z (50.5 halfway) and take effect from the
			// next frame.
			scorePerSec = Mathf.Lerp (1, 100, playerObj.transform.position.z / fullLength);
			scoreText.text = "Score: " + Mathf.CeilToInt (score).ToString ();
		}
			

		// deathTime stays 0 until Death runs, so this waits three seconds after death.
		if ((deathTime > 0) && (Time.time > deathTime + 3f)) {
			Application.LoadLevel ("Menu");
		}

		if (finalTime > 0) {
			if (Time.time > finalTime + 2.5f) {
				Application.LoadLevel ("Final");
			}
		} else {
			// Setting finalTime moves later frames to the other branch, so the score is saved here
			// once.
			if ((playerObj.transform.position.z / fullLength) > 0.98f) {
						PlayerPrefs.SetFloat ("Score", score);
						PlayerPrefs.Save ();
				finalTime = Time.time;
			}	
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
				PlayerPrefs.SetFloat ("Score", score);
				PlayerPrefs.Save ();
			Application.LoadLevel ("Menu");
		}
		if ((playerObj.transform.position.z / fullLength) < 0.98f) {
		// The tree grows from its start size to four times that as the ship advances, then holds
		// after 98 percent.
		treeObj.transform.localScale = Vector3.Lerp (
				new Vector3 (scaleStart, scaleStart, scaleStart),
				new Vector3 (scaleStart * scaleMult, scaleStart * scaleMult, scaleStart * scaleMult),
				playerObj.transform.position.z / fullLength);
		}
	}
}
