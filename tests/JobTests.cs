/*
 * xUnit tests that run the game's scenes through Program.Run and check what the scripts leave in
 * objects, materials, PlayerPrefs and RenderSettings. All of that state is static. For that reason
 * the assembly attribute turns off parallel runs, and the constructor, which xUnit calls before
 * each test, empties the saved values in memory and rebuilds and reloads Menu. Time.time and
 * material colours are not reset between tests. The helpers look objects up by exact name in the
 * loaded scene and read their Text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, each on the example's own scenes and driven by its commands.
/// </summary>
public class JobTests {
	/// <summary>
	/// These are the same Material instances the builders hand to the scripts, so their colours
	/// show what the scripts wrote.
	/// </summary>
	private static readonly Material ship = Scenes.materials [0];
	private static readonly Material terrain = Scenes.materials [1];

	public JobTests () {
		PlayerPrefs.DeleteAll ();
		Scenes.Start ();
	}

	/// <summary>
	/// Each command is one Run call. A malformed command prints usage instead of throwing, so only
	/// a later assertion notices it.
	/// </summary>
	private static void Play (params string[] commands) {
		foreach (string command in commands) {
			Program.Run (command);
		}
	}

	private static GameObject Find (string name) {
		// First throws when no object in the loaded scene has this exact name; clones carry
		// "(Clone)".
		return Host.objects.First (o => o.name == name);
	}

	private static string Shown (string name) {
		return Find (name).GetComponent<Text> ().text;
	}

	private static string Scene () {
		return Host.scenes [Application.loadedLevel].name;
	}

	[Fact]
	public void MenuShowsDefaultsThenStoredValues () {
		// These are the defaults shown when nothing is saved.
		Assert.Equal (new[] { "Score: 0", "Max speed: 80", "Upgrade cost: 1000", "Max health: 100", "Upgrade cost: 1000", "Score mult: x1", "Upgrade cost: 5000" },
			new[] { "ScoreText", "SpeedText", "SpeedCostText", "HealthText", "HealthCostText", "ScoreMultText", "ScoreCostText" }.Select (Shown));
		Assert.False (Find ("ResetButton").activeSelf);

		// 999.2 is expected to show as 1000, so the score is rounded up for display. The ship is
		// blackened before the load to show that the menu restores flyerColor.
		PlayerPrefs.SetFloat ("Score", 999.2f);
		PlayerPrefs.SetFloat ("speedMax", 120);
		PlayerPrefs.SetInt ("healthCost", 4000);
		ship.color = new Color (0, 0, 0);
		Play ("load Menu");
		Assert.Equal ("Score: 1000", Shown ("ScoreText"));
		Assert.Equal ("Max speed: 120", Shown ("SpeedText"));
		Assert.Equal ("Upgrade cost: 4000", Shown ("HealthCostText"));
		Assert.Equal ("Max health: 100", Shown ("HealthText"));
		Assert.True (Find ("ResetButton").activeSelf);
		Assert.Equal (Scenes.flyerColor, ship.color);
	}

	[Fact]
	public void UpgradesCostScoreDoubleTheirCostAndAreRefusedAtExactlyTheCost () {
		// A score equal to the 1000 cost is refused, and nothing is stored.
		PlayerPrefs.SetFloat ("Score", 1000);
		Play ("load Menu", "click upgradeSpeed", "click upgradeHealth");
		Assert.Equal ("Score: 1000", Shown ("ScoreText"));
		Assert.Equal ("Max speed: 80", Shown ("SpeedText"));
		Assert.False (PlayerPrefs.HasKey ("speedMax"));

		// 8001 pays 1000 for speed (7001 left), 1000 for health (6001) and 5000 for the score
		// multiplier (1001). Each cost doubles, and speed goes 80 to 100, health 100 to 140 and
		// the multiplier 1 to 1.2.
		PlayerPrefs.SetFloat ("Score", 8001);
		Play ("load Menu", "click upgradeSpeed", "click upgradeHealth", "click upgradeScore");
		Assert.Equal ("Score: 1001", Shown ("ScoreText"));
		Assert.Equal ("Max speed: 100", Shown ("SpeedText"));
		Assert.Equal ("Upgrade cost: 2000", Shown ("SpeedCostText"));
		Assert.Equal ("Max health: 140", Shown ("HealthText"));
		Assert.Equal ("Score mult: x1.2", Shown ("ScoreMultText"));
		Assert.Equal ("Upgrade cost: 10000", Shown ("ScoreCostText"));
		Assert.Equal (new object[] { 1001f, 100f, 2000, 140, 2000, 1.2f, 10000 }, new object[] {
			PlayerPrefs.GetFloat ("Score"), PlayerPrefs.GetFloat ("speedMax"), PlayerPrefs.GetInt ("speedCost"), PlayerPrefs.GetInt ("healthMax"),
			PlayerPrefs.GetInt ("healthCost"), PlayerPrefs.GetFloat ("scorePerSecMult"), PlayerPrefs.GetInt ("scoreCost") });
	}

	[Fact]
	public void StartLoadsLevel1 () {
		// Menu is already loaded, and the load happens at the end of the one frame that follows
		// the click.
		Play ("click gameStart");
		Assert.Equal ("Level1", Scene ());
	}

	[Fact]
	public void ResetClearsEveryValueAndReloadsTheMenu () {
		PlayerPrefs.SetFloat ("Score", 5000);
		PlayerPrefs.SetFloat ("speedMax", 140);
		PlayerPrefs.SetInt ("other", 1);
		Play ("load Menu", "click gameReset");
		Assert.Equal ("Menu", Scene ());
		Assert.False (PlayerPrefs.HasKey ("Score") || PlayerPrefs.HasKey ("speedMax") || PlayerPrefs.HasKey ("other"));
		Assert.Equal ("Score: 0", Shown ("ScoreText"));
		Assert.Equal ("Max speed: 80", Shown ("SpeedText"));
		Assert.False (Find ("ResetButton").activeSelf);
	}

	[Fact]
	public void MenuCraftPlaysTheMenuState () {
		Assert.Equal ("Menu", Find ("MenuFlyer").GetComponent<Animator> ().state);
	}

	[Fact]
	public void LevelGenerationLaysTilesAndHillsByProgressBands () {
		// "wait 0.02" is one frame. The test expects 112 near tiles every 270 (0 to 29970), 30 far
		// tiles every 1000 at height -15, and 749 hills every 40.
		Play ("click gameStart", "wait 0.02");
		float[] near = Host.objects.Where (o => o.name == "Terrain(Clone)").Select (o => o.transform.position.z).ToArray ();
		Assert.Equal (Enumerable.Range (0, 112).Select (i => i * 270f), near);
		Assert.Equal (Enumerable.Range (0, 30).Select (i => new Vector3 (0, -15, i * 1000f)),
			Host.objects.Where (o => o.name == "FarTerrain(Clone)").Select (o => o.transform.position));

		GameObject[] hills = Host.objects.Where (o => o.name.StartsWith ("Hill")).ToArray ();
		Assert.Equal (Enumerable.Range (1, 749).Select (i => i * 40f), hills.Select (h => h.transform.position.z));
		foreach (GameObject hill in hills) {
			// part is the hill's index over 750. A hill at z = 4000 gives part 0.133, which allows
			// kinds 1 to 3 and scales 5 to 9.
			float part = hill.transform.position.z / 40 / 750;
			int kinds = part > 0.95f ? 1 : part > 0.6f ? 5 : part > 0.3f ? 4 : part > 0.1f ? 3 : part > 0.05f ? 2 : 1;
			int largest = part > 0.95f ? 5 : part > 0.1f ? 9 : part > 0.05f ? 7 : 5;
			// Index 5 is the last digit of "Hill0N(Clone)".
			Assert.InRange (hill.name [5] - '0', 1, kinds);
			Assert.InRange (hill.transform.localScale.x, part > 0.95f ? 2 : 5, largest);
			Assert.Equal (Math.Floor (hill.transform.localScale.x), hill.transform.localScale.x);
			Assert.InRange (hill.transform.position.x, -120, 120);
			Assert.Equal (270, hill.transform.eulerAngles.x);
		}
		// Across 749 hills, all five kinds appear.
		Assert.Equal (5, hills.Select (h => h.name).Distinct ().Count ());
	}

	[Fact]
	public void FlyingBuildsSpeedToTheStoredMaxAndTiltsWithinLimits () {
		// A saved speedMax of 50 caps the speed, and 4 seconds is expected to reach 40.
		PlayerPrefs.SetFloat ("speedMax", 50);
		Play ("click gameStart", "wait 4");
		Assert.Equal ("Speed: 40", Shown ("SpeedText"));
		Play ("wait 2", "hold W,D 3");
		Transform flyer = Find ("Flyer").transform;
		Assert.Equal ("Speed: 50", Shown ("SpeedText"));
		Assert.InRange (flyer.position.y, 60, 60.5f);
		Assert.InRange (flyer.position.x, 59, 61);
		// Negative tilts read back wrapped into 0..360: -35 reads as 325, so the band is 322.5 to
		// 325.
		Assert.InRange (flyer.localEulerAngles.x, 360 - 35 - 2.5f, 360 - 35);
		Assert.InRange (flyer.localEulerAngles.z, 360 - 40 - 2.5f, 360 - 40);
		Assert.Equal (new Vector3 (20, 0, 50), flyer.GetComponent<Rigidbody> ().velocity);

		Play ("hold S,A 1");
		Assert.InRange (flyer.localEulerAngles.x, 35, 35 + 2.5f);
		Assert.InRange (flyer.localEulerAngles.z, 40, 40 + 2.5f);
		Assert.Equal (new Vector3 (-20, -20, 50), flyer.GetComponent<Rigidbody> ().velocity);
		Play ("wait 1");
		Assert.Equal (new Vector3 (0, 0, 0), flyer.localEulerAngles);
	}

	[Fact]
	public void CrashSlowsFlashesAndLevelsTheCraftAndHitsInsideTheCooldownAreFree () {
		Play ("click gameStart", "wait 4", "hold W 0.5", "crash");
		Transform flyer = Find ("Flyer").transform;
		Assert.Equal ("80/100", Shown ("HealthText"));
		Assert.Equal (80, Find ("HealthBar").GetComponent<Slider> ().value);
		float height = flyer.position.y;
		// The test expects the height to be frozen and the speed to be 55 while recovering from
		// the crash.
		Play ("hold W 1");
		Assert.Equal (height, flyer.position.y);
		Assert.Equal ("Speed: 55", Shown ("SpeedText"));
		// The expected blend uses the current Time.time, which holds because no frame runs between
		// the command and this check.
		Assert.Equal (Color.Lerp (Scenes.flyerColor, new Color (1, 0, 0), 0.5f + Mathf.Sin (Time.time * 10) / 2), ship.color);
		Play ("wait 1.3");
		Assert.InRange (flyer.localEulerAngles.x, 330, 350);
		Play ("wait 0.2");
		Assert.Equal (new Vector3 (0, 0, 0), flyer.localEulerAngles);
		Assert.Equal (Scenes.flyerColor, ship.color);
		Play ("hold W 0.3");
		Assert.True (flyer.position.y > height);

		// After the first hit, 1 + 1.3 + 0.2 + 0.3 = 2.8 seconds pass and the next hit is free,
		// while the hit at 3.1 seconds costs 20. The cooldown therefore ends between 2.8 and 3.1
		// seconds.
		Play ("crash");
		Assert.Equal ("80/100", Shown ("HealthText"));
		Play ("wait 0.3", "crash");
		Assert.Equal ("60/100", Shown ("HealthText"));
	}

	[Fact]
	public void DeathSavesTheScoreStopsTheCraftAndReturnsToTheMenu () {
		// With healthMax 40, two hits of 20 kill, and the 3.1-second wait clears the cooldown
		// between them.
		PlayerPrefs.SetInt ("healthMax", 40);
		Play ("click gameStart", "wait 4", "crash", "wait 3.1", "crash");
		Transform flyer = Find ("Flyer").transform;
		Assert.Equal ("0/40", Shown ("HealthText"));
		string score = Shown ("ScoreText");
		Assert.Equal ("Score: " + Mathf.CeilToInt (PlayerPrefs.GetFloat ("Score")), score);
		Vector3 where = flyer.position;
		// The scene is still Level1 with the craft frozen after 2.9 seconds but is Menu 0.2
		// seconds later, so the return comes between 2.9 and 3.1 seconds after death.
		Play ("hold W 2.9");
		Assert.Equal ("Level1", Scene ());
		Assert.Equal (where, flyer.position);
		Assert.Equal (new Color (0, 0, 0), ship.color);
		Play ("wait 0.2");
		Assert.Equal ("Menu", Scene ());
		Assert.Equal (score, Shown ("ScoreText"));
	}

	[Fact]
	public void ScoreGrowsByMultAltitudeAndRateAlongTheCourse () {
		// With mult 100 each one-second gain is at least 100 points, so rounding the shown score
		// to whole numbers stays inside the 3% band.
		PlayerPrefs.SetFloat ("scorePerSecMult", 100);
		Play ("click gameStart", "hold W 1");
		Transform flyer = Find ("Flyer").transform;
		void ScoresInASecond (float altitudeMultiplier) {
			float start = flyer.position.z;
			int before = int.Parse (Shown ("ScoreText").Split (' ') [1]);
			Play ("wait 1");
			// A midpoint z of 3000 gives Lerp(1, 100, 0.1) = 10.9, so the expected gain at
			// altitude x1 is 1090 points.
			float expected = 100 * altitudeMultiplier * Mathf.Lerp (1, 100, (start + flyer.position.z) / 2 / 30000);
			Assert.InRange (int.Parse (Shown ("ScoreText").Split (' ') [1]) - before, expected * 0.97f, expected * 1.03f);
		}
		Assert.Equal ("Altitude score multiplier: x1", Shown ("AltitudeText"));
		ScoresInASecond (1);
		Play ("hold S 3");
		Assert.Equal ("Altitude score multiplier: x5", Shown ("AltitudeText"));
		ScoresInASecond (5);

		float z = flyer.position.z;
		Assert.Equal (z, Find ("Progress").GetComponent<Slider> ().value);
		// The tree is expected to grow by 3 over the 30000 course: z = 3000 gives scale 1.3,
		// checked to 3 decimals.
		Assert.Equal (1 + 3 * z / 30000, Find ("Tree").transform.localScale.x, 3);
	}

	[Fact]
	public void EscapeSavesTheScoreAndShowsItInTheMenu () {
		Play ("click gameStart", "wait 2", "press Escape");
		Assert.Equal ("Menu", Scene ());
		Assert.True (PlayerPrefs.GetFloat ("Score") > 0);
		Assert.Equal ("Score: " + Mathf.CeilToInt (PlayerPrefs.GetFloat ("Score")), Shown ("ScoreText"));
	}

	[Fact]
	public void PassingTheEndRemovesControlSavesOnceAndLoadsTheFinal () {
		// 371 seconds is 18550 frames, and the test expects the craft to be just short of 30000
		// with no score saved yet.
		Play ("click gameStart", "wait 371");
		Transform flyer = Find ("Flyer").transform;
		Transform camera = Find ("Camera").transform;
		Assert.InRange (flyer.position.z, 29300, 29400);
		Assert.False (PlayerPrefs.HasKey ("Score"));
		// After 1.5 more seconds the score is saved. From then on, held keys move neither the
		// craft nor the camera, and the score isn't saved again.
		Play ("wait 1.5");
		float saved = PlayerPrefs.GetFloat ("Score");
		Vector3 held = camera.position;
		Play ("hold W 1");
		Assert.Equal (20, flyer.position.y);
		Assert.Equal (held, camera.position);
		Assert.Equal (saved, PlayerPrefs.GetFloat ("Score"));
		Assert.Equal ("Level1", Scene ());
		Play ("wait 0.6");
		Assert.Equal ("Final", Scene ());
	}

	[Fact]
	public void CameraFollowsBehindAndHoldsItsRollLevel () {
		Play ("click gameStart", "hold W,D 1");
		Transform camera = Find ("Camera").transform;
		Vector3 flyer = Find ("Flyer").transform.position;
		Assert.Equal (new Vector3 (flyer.x, flyer.y + 1.4f, flyer.z - 11f), camera.position);
		// The camera's roll is spoiled by hand. One frame later the roll is expected back at 0
		// with pitch and yaw kept.
		camera.eulerAngles = new Vector3 (5, 10, 30);
		Play ("wait 0.02");
		Assert.Equal (new Vector3 (5, 10, 0), camera.eulerAngles);
	}

	[Fact]
	public void FinaleBlendsColoursGrowsLeavesAndShowsTheEndInItsWindows () {
		// These are blackened first so that the check at 19.9 seconds shows the finale itself
		// wrote the old colours.
		terrain.color = new Color (0, 0, 0);
		RenderSettings.fogColor = new Color (0, 0, 0);
		Play ("load Final", "wait 19.9");
		Assert.Equal (Scenes.terrainOldColor, terrain.color);
		Assert.Equal (Scenes.fogOldColor, RenderSettings.fogColor);
		Assert.Equal (Scenes.skyOldColor, Scenes.materials [4].GetColor ("_Tint"));
		Assert.False (Find ("Leaves3").activeSelf);

		Play ("wait 10.1");
		// Comparing the ToString forms, which round to 3 places, avoids exact float equality on a
		// Lerp result.
		Assert.Equal (Color.Lerp (Scenes.terrainOldColor, new Color (0.2f, 0.7f, 0.2f), 0.5f).ToString (), terrain.color.ToString ());
		Assert.True (Find ("Leaves3").activeSelf);
		Assert.Equal (1, Find ("Leaves3").transform.localScale.x, 3);
		Assert.Equal (300, RenderSettings.fogEndDistance);

		Play ("wait 20");
		Assert.Equal (900, RenderSettings.fogEndDistance, 1);
		Assert.Equal (Color.Lerp (Scenes.fogOldColor, new Color (0.8f, 0.9f, 1), 0.5f).ToString (), RenderSettings.fogColor.ToString ());
		Assert.False (Find ("TheEndText").GetComponent<Text> ().enabled);
		// The ending text is expected to appear between 59.9 and 60.1 seconds.
		Play ("wait 9.9");
		Assert.False (Find ("TheEndText").GetComponent<Text> ().enabled);
		Play ("wait 0.2");
		Assert.True (Find ("TheEndText").GetComponent<Text> ().enabled);
	}

	[Fact]
	public void BombsSpinOppositeWaysAtSixtyDegreesASecond () {
		Play ("click gameStart", "wait 1");
		Assert.Equal (60, Find ("Bomb1").transform.eulerAngles.y, 2);
		// 300 is -60 wrapped, so Bomb2 turns the other way at the same rate.
		Assert.Equal (300, Find ("Bomb2").transform.eulerAngles.y, 2);
	}

	[Fact]
	public void RigFliesForwardTiltsInsideItsBoxAndLogsContacts () {
		Play ("load Rig", "hold UpArrow,RightArrow 1");
		Transform rig = Find ("Rig").transform;
		Transform flyer = Find ("RigFlyer").transform;
		Assert.Equal (80, rig.position.z, 2);
		Assert.InRange (flyer.localPosition.x, 10, 10.6f);
		Assert.InRange (flyer.localPosition.y, 3, 3.2f);
		Assert.Equal (19.8, rig.position.x, 1);
		Assert.Equal (27, rig.position.y, 1);
		Assert.InRange (flyer.localEulerAngles.x, 35, 35 + 2.5f);
		Assert.InRange (flyer.localEulerAngles.z, 40, 40 + 2.5f);
		Play ("wait 0.5");
		Assert.Equal (new Vector3 (0, 0, 0), flyer.localEulerAngles);

		// Debug.Log writes through Console, so output is redirected to capture it and restored
		// straight after the crash. The log must begin with two "!!!" lines and then the rock's
		// name.
		StringWriter log = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (log);
		Play ("crash");
		Console.SetOut (console);
		Assert.StartsWith ("!!!\n!!!\nRock\n", log.ToString ());
	}
}
