/*
 * Registers the four scene builders with Host in build order. Host.Load calls a builder after it
 * has replaced the object list; the builder creates that scene's objects and wires the references
 * the scripts are given, with the positions and colours the tests compare against. An object joins
 * a scene just by being constructed, so anything built outside a load sits outside every scene.
 * Materials, colours and RenderSettings are static and shared, so a value written in one scene is
 * still there after the next load.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes as the scene files would: each object with its components, and every field the
/// scripts read. Blank placeholders stand for art.
/// </summary>
public static class Scenes {
	/// <summary>
	/// These colours are public so tests can compare material colours against the same values the
	/// builders hand to the scripts.
	/// </summary>
	public static readonly Color flyerColor = new Color (0, 0.5f, 1);
	public static readonly Color terrainOldColor = new Color (0.5f, 0.4f, 0.3f);
	public static readonly Color barkOldColor = new Color (0.3f, 0.3f, 0.3f);
	public static readonly Color fogOldColor = new Color (0.5f, 0.5f, 0.5f);
	public static readonly Color skyOldColor = new Color (0.4f, 0.4f, 0.4f);

	// Shared assets, made once for every scene as in the engine. The templates are made before the
	// first load, so no scene holds them.
	public static readonly Material[] materials = {
		new Material { name = "Ship" }, new Material { name = "Terrain" }, new Material { name = "TerrainFar" },
		new Material { name = "Bark" }, new Material { name = "Sky" }
	};
	private static GameObject[] templates;

	/// <summary>
	/// Can be called again. Each call makes a fresh set of seven templates, replaces the scene
	/// table and loads Menu at index 0 with a new object list; each test starts over this way.
	/// </summary>
	public static void Start () {
		templates = new GameObject[7];
		string[] names = { "Terrain", "FarTerrain", "Hill01", "Hill02", "Hill03", "Hill04", "Hill05" };
		for (int i = 0; i < templates.Length; i++) {
			templates [i] = new GameObject (names [i]);
			templates [i].transform.eulerAngles = new Vector3 (270, 0, 0);
		}
		// The position in this array is the build index. Application.LoadLevel(int) and
		// Application.loadedLevel use it, and LoadLevel(string) looks a scene up by the name given
		// here.
		Host.scenes = new (string, Action)[] { ("Menu", Menu), ("Level1", Level1), ("Final", Final), ("Rig", Rig) };
		Host.Load (0);
	}

	/// <summary>
	/// Each call makes its own object, named and placed as given. The object joins whatever list
	/// Host.objects is at that moment, so Make belongs only in builders run by Host.Load.
	/// </summary>
	private static T Make<T> (string name, float x = 0, float y = 0, float z = 0) where T : Component, new() {
		GameObject gameObject = new GameObject (name);
		gameObject.transform.position = new Vector3 (x, y, z);
		return gameObject.AddComponent<T> ();
	}

	private static void Menu () {
		MenuController menu = Make<MenuController> ("Menu");
		menu.scoreText = Make<Text> ("ScoreText");
		menu.speedText = Make<Text> ("SpeedText");
		menu.speedCostText = Make<Text> ("SpeedCostText");
		menu.healthText = Make<Text> ("HealthText");
		menu.healthCostText = Make<Text> ("HealthCostText");
		menu.scoreMultText = Make<Text> ("ScoreMultText");
		menu.scoreCostText = Make<Text> ("ScoreCostText");
		// The reset control is a Text on an object named ResetButton. The menu gets the object
		// rather than the Text, and the tests read whether that object is active.
		Text reset = Make<Text> ("ResetButton");
		reset.text = "Reset progress";
		menu.resetButton = reset.gameObject;
		menu.flyerMaterial = materials [0];
		menu.flyerColor = flyerColor;
		// The Animator and FlyerMainMenu share the object named MenuFlyer, which the tests look up
		// to read the Animator's state.
		Make<Animator> ("MenuFlyer").gameObject.AddComponent<FlyerMainMenu> ();
	}

	private static void Level1 () {
		// RenderSettings outlives a load, so the fog end is set here instead of being kept from
		// the previous scene; the finale test expects 300 at its start.
		RenderSettings.fogEndDistance = 300;
		// The craft starts at height 20. Its Rigidbody makes Host.Frame move it by its velocity
		// every frame.
		Rigidbody flyer = Make<Rigidbody> ("Flyer", 0, 20, 0);
		FlyerMovement movement = flyer.gameObject.AddComponent<FlyerMovement> ();
		// GameController and LevelGeneration share one object, and that object is what the
		// movement script receives as gameController.
		GameController game = Make<GameController> ("GameController");
		LevelGeneration generation = game.gameObject.AddComponent<LevelGeneration> ();

		movement.speedText = Make<Text> ("SpeedText");
		movement.gameController = game.gameObject;
		movement.shipMaterial = materials [0];
		movement.defaultColor = flyerColor;
		movement.damagedColor = new Color (1, 0, 0);
		movement.deathColor = new Color (0, 0, 0);

		game.healthBar = Make<Slider> ("HealthBar");
		game.healthValue = Make<Text> ("HealthText");
		game.playerObj = flyer.gameObject;
		game.progressSlider = Make<Slider> ("Progress");
		game.scoreText = Make<Text> ("ScoreText");
		game.altitudeMultiplierText = Make<Text> ("AltitudeText");
		// A plain object with no components; the score test reads its scale.
		game.treeObj = new GameObject ("Tree");
		game.terrainMaterial = materials [1];
		game.terrainFarMaterial = materials [2];
		game.barkMaterial = materials [3];
		game.skyBox = materials [4];
		game.terrainOldColor = terrainOldColor;
		game.barkOldColor = barkOldColor;
		game.fogOldColor = fogOldColor;
		game.skyOldColor = skyOldColor;

		// The templates keep the order of their names in Start: Terrain, FarTerrain, Hill01 to
		// Hill05. Their clones get "(Clone)" added to the name, which is how the tests find them.
		generation.objTerrain = templates [0];
		generation.objTerrainFar = templates [1];
		generation.Hill01 = templates [2];
		generation.Hill02 = templates [3];
		generation.Hill03 = templates [4];
		generation.Hill04 = templates [5];
		generation.Hill05 = templates [6];

		// (0, 21.4, -11) is the craft's start (0, 20, 0) plus (0, 1.4, -11), the offset the camera
		// test expects the camera to keep.
		CameraControll camera = Make<CameraControll> ("Camera", 0, 21.4f, -11);
		camera.flyer = flyer.gameObject;
		camera.gameObject.AddComponent<CameraStabilizer> ();
		// Only Bomb1 has rotateRight set. After one second the test expects yaw 60 for Bomb1 and
		// 300 for Bomb2.
		Make<BombRotate> ("Bomb1", -20, 10, 300).rotateRight = true;
		Make<BombRotate> ("Bomb2", 20, 10, 600);
	}

	private static void Final () {
		RenderSettings.fogEndDistance = 300;
		FinalController final = Make<FinalController> ("FinalController");
		final.terrainMaterial = materials [1];
		final.terrainFarMaterial = materials [2];
		final.barkMaterial = materials [3];
		final.skyBox = materials [4];
		final.terrainOldColor = terrainOldColor;
		// Only Final gets the new colours; Level1 is given only the old ones.
		final.terrainNewColor = new Color (0.2f, 0.7f, 0.2f);
		final.barkOldColor = barkOldColor;
		final.barkNewColor = new Color (0.5f, 0.3f, 0.1f);
		final.fogOldColor = fogOldColor;
		final.fogNewColor = new Color (0.8f, 0.9f, 1);
		final.skyOldColor = skyOldColor;
		final.skyNewColor = new Color (0.5f, 0.8f, 1);
		final.theEndText = Make<Text> ("TheEndText");
		final.theEndText.text = "The End";
		GameObject[] leaves = new GameObject[5];
		for (int i = 0; i < leaves.Length; i++) {
			leaves [i] = new GameObject ("Leaves" + (i + 1));
			// i * 2 - 4 puts the five leaves at x = -4, -2, 0, 2 and 4, all at height 8 and scale
			// 2.
			leaves [i].transform.position = new Vector3 (i * 2 - 4, 8, 0);
			leaves [i].transform.localScale = new Vector3 (2, 2, 2);
		}
		final.Leaves1 = leaves [0];
		final.Leaves2 = leaves [1];
		final.Leaves3 = leaves [2];
		final.Leaves4 = leaves [3];
		final.Leaves5 = leaves [4];
	}

	/// <summary>PlayerMovement's rig: the craft and its camera inside the rig, and a rock ahead.</summary>
	private static void Rig () {
		// The craft and camera are children of the rig, so their world position and angles are the
		// rig's plus their own; the camera sits 1.4 above and 11 behind.
		PlayerMovement rig = Make<PlayerMovement> ("Rig", 0, 20, 0);
		rig.flyer = new GameObject ("RigFlyer");
		rig.flyer.transform.parent = rig.transform;
		GameObject camera = new GameObject ("RigCamera");
		camera.transform.parent = rig.transform;
		camera.transform.localPosition = new Vector3 (0, 1.4f, -11);
		// The rock, 100 ahead on z, is the only Collider in this scene, so "crash" passes it to
		// OnTriggerEnter.
		Make<Collider> ("Rock", 0, 20, 100);
	}
}
