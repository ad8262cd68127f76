/*
 * Plays a timed ending scene measured from when this component wakes. Awake resets the shared
 * terrain, bark, fog and sky colours, hides the text and the five leaf objects, and saves each
 * leaf's scale. Update blends by the fraction of time elapsed inside each window: terrain and bark
 * colour and leaf growth from 20 to 40 seconds, then fog distance, fog colour and sky tint from 40
 * to 60 seconds, and the end text appears after 60 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalController : MonoBehaviour {
	/// <summary>
	/// Time.time at Awake, subtracted every frame so the windows below count from this scene's
	/// start.
	/// </summary>
	private float timeStart;
	private float timeCurrent;
	private float timeFogBegin = 40f;
	private float timeFogEnd = 60f;
	private float timeColorBegin = 20f;
	private float timeColorEnd = 40f;
	private float theEndTextBegin = 60f;
	private float leavesBegin = 20f;
	private float leavesEnd = 40f;

	public Material terrainMaterial;
	public Material terrainFarMaterial;
	public Color terrainOldColor;
	public Color terrainNewColor;

	public Material barkMaterial;
	public Color barkOldColor;
	public Color barkNewColor;

	public Color fogOldColor;
	public Color fogNewColor;

	public Material skyBox;
	public Color skyOldColor;
	public Color skyNewColor;

	public Text theEndText;

	public GameObject Leaves1;
	public GameObject Leaves2;
	public GameObject Leaves3;
	public GameObject Leaves4;
	public GameObject Leaves5;
	private Vector3 leaves1Scale;
	private Vector3 leaves2Scale;
	private Vector3 leaves3Scale;
	private Vector3 leaves4Scale;
	private Vector3 leaves5Scale;

	void Awake () {
		timeStart = Time.time;
		terrainMaterial.color = terrainOldColor;
		terrainFarMaterial.color = terrainOldColor;
		barkMaterial.color = barkOldColor;
		RenderSettings.fogColor = fogOldColor;
		skyBox.SetColor("_Tint", skyOldColor);
		theEndText.enabled = false;
		Leaves1.SetActive (false);
		Leaves2.SetActive (false);
		Leaves3.SetActive (false);
		Leaves4.SetActive (false);
		Leaves5.SetActive (false);
		// Scales are read as set in the scene so growth can run from zero back to each leaf's own
		// size.
		leaves1Scale = Leaves1.transform.localScale;
		leaves2Scale = Leaves2.transform.localScale;
		leaves3Scale = Leaves3.transform.localScale;
		leaves4Scale = Leaves4.transform.localScale;
		leaves5Scale = Leaves5.transform.localScale;
	}
	
	void Update () {
		timeCurrent = Time.time - timeStart;
		// Progress is (t - 40) / 20; at t = 50 that is 0.5, putting fog end at 900 units, halfway
		// between 300 and 1500.
		if (timeCurrent > timeFogBegin && timeCurrent < timeFogEnd) {
			RenderSettings.fogEndDistance = Mathf.Lerp (
				300f, 
				1500f,
				(timeCurrent - timeFogBegin) / (timeFogEnd - timeFogBegin));
			RenderSettings.fogColor = Color.Lerp (fogOldColor, fogNewColor, (timeCurrent - timeFogBegin) / (timeFogEnd - timeFogBegin));
			skyBox.SetColor ("_Tint", Color.Lerp (skyOldColor, skyNewColor, (timeCurrent - timeFogBegin) / (timeFogEnd - timeFogBegin)));
		}
		if (timeCurrent > timeColorBegin && timeCurrent < timeColorEnd) {
			terrainMaterial.color = Color.Lerp (terrainOldColor, terrainNewColor, (timeCurrent - timeColorBegin) / (timeColorEnd - timeColorBegin));
			terrainFarMaterial.color = Color.Lerp (terrainOldColor, terrainNewColor, (timeCurrent - timeColorBegin) / (timeColorEnd - timeColorBegin));
			barkMaterial.color = Color.Lerp (barkOldColor, barkNewColor, (timeCurrent - timeColorBegin) / (timeColorEnd - timeColorBegin));
		}
		// Each leaf is activated and scaled from zero toward its saved scale; at t = 30 every leaf
		// is at half its saved size.
		if (timeCurrent > leavesBegin && timeCurrent < leavesEnd) {
			Leaves1.SetActive (true);
			Leaves1.transform.localScale = Vector3.Lerp (
				new Vector3 (0, 0, 0),
				leaves1Scale,
				(timeCurrent - leavesBegin) / (leavesEnd - leavesBegin)
			);
			Leaves2.SetActive (true);
			Leaves2.transform.localScale = Vector3.Lerp (
				new Vector3 (0, 0, 0),
				leaves2Scale,
				(timeCurrent - leavesBegin) / (leavesEnd - leavesBegin)
			);
			Leaves3.SetActive (true);
			Leaves3.transform.localScale = Vector3.Lerp (
				new Vector3 (0, 0, 0),
				leaves3Scale,
				(timeCurrent - leavesBegin) / (leavesEnd - leavesBegin)
			);
			Leaves4.SetActive (true);
			Leaves4.transform.localScale = Vector3.Lerp (
				new Vector3 (0, 0, 0),
				leaves4Scale,
				(timeCurrent - leavesBegin) / (leavesEnd - leavesBegin)
			);
			Leaves5.SetActive (true);
			Leaves5.transform.localScale = Vector3.Lerp (
				new Vector3 (0, 0, 0),
				leaves5Scale,
				(timeCurrent - leavesBegin) / (leavesEnd - leavesBegin)
			);
		}
		// Stays enabled from 60 seconds on; nothing here hides it again.
		if (timeCurrent > theEndTextBegin) {
			theEndText.enabled = true;
		}
	}
}
