/*
 * Builds the whole level once in Start: near terrain tiles every 270 units and far tiles every
 * 1000 units along Z, then one hill every 40 units with random X, shape, size and spin. The set of
 * hill shapes widens with progress and narrows to one shape for the last 5 percent.
 */
using UnityEngine;

public class LevelGeneration : MonoBehaviour {

	public GameObject objTerrain;
	public GameObject objTerrainFar;
	public GameObject Hill01;
	public GameObject Hill02;
	public GameObject Hill03;
	public GameObject Hill04;
	public GameObject Hill05;
	private GameObject[] objHill;
	private float levelLength = GameController.fullLength;
	private float objectFrequency = 40f;
	private float objHillScale;
	private float objHillRotate;
	private float terrainLength = 270;
	private float terrainLengthFar = 1000;
	private float hillRange = 120;


	// Use this for initialization
	void Start () {
		// Sized 750 for the default length; filling starts at index 1, so slot 0 is never filled.
		objHill = new GameObject[Mathf.RoundToInt (levelLength / objectFrequency)];
		// 30000 / 270 is about 111.1, so tiles go at i = 0 to 111, 112 in all; the far layer gets
		// 30 tiles set 15 units lower.
		for (int i = 0; i < levelLength / terrainLength; i++) {
			Instantiate (objTerrain, new Vector3 (0, 0, i * terrainLength), objTerrain.transform.rotation);	
		}
		for (int i = 0; i < levelLength / terrainLengthFar; i++) {
			Instantiate (objTerrainFar, new Vector3 (0, -15, i * terrainLengthFar), objTerrainFar.transform.rotation);	
		}

		for (int i = 1; i < levelLength / objectFrequency; i++) {
			//Начало трансформы
			int rand1;  //Random.Range минимум
			int rand2=2;  //Random.Range максимум
			int multMax = 50;
			// Fraction of the level reached, tested in rising order so the last passing test wins;
			// past 0.05 means i of 38 or more at the default length.
			if (i / (levelLength / objectFrequency) > 0.05f) {
				rand2 = 3;
				multMax = 75;
			}
			if (i / (levelLength / objectFrequency) > 0.1f) {
				rand2 = 4;
				multMax = 100;
			}
			if (i / (levelLength / objectFrequency) > 0.3f) {
				rand2 = 5;
				multMax = 100;
			}
			if (i / (levelLength / objectFrequency) > 0.6f) {
				rand2 = 6;
				multMax = 100;
			}
			if (i / (levelLength / objectFrequency) > 0.95f) {
				rand2 = 2;
				multMax = 25;
			}

			rand1 = 1;
			// Integer Range excludes its maximum and the division is integer, so with multMax 100
			// the scale is a whole number from 5 to 9.
			objHillScale = Random.Range (50, multMax) / 10;
			objHillRotate = Random.Range (0, 360);
			//Конец трансформы
			switch (Random.Range (rand1, rand2)) {
			case 1:
				objHill [i] = Instantiate (Hill01, new Vector3 (Random.Range (-hillRange, hillRange), 0, i * objectFrequency), 
				                               Hill01.transform.rotation);
					break;
			case 2:
				objHill [i] = Instantiate (Hill02, new Vector3 (Random.Range (-hillRange, hillRange), 0, i * objectFrequency), 
				                               Hill02.transform.rotation);
					break;
			case 3:
				objHill [i] = Instantiate (Hill03, new Vector3 (Random.Range (-hillRange, hillRange), 0, i * objectFrequency), 
				                               Hill03.transform.rotation);
					break;
			case 4:
				objHill [i] = Instantiate (Hill04, new Vector3 (Random.Range (-hillRange, hillRange), 0, i * objectFrequency), 
				                               Hill04.transform.rotation);
					break;
			case 5:
				objHill [i] = Instantiate (Hill05, new Vector3 (Random.Range (-hillRange, hillRange), 0, i * objectFrequency), 
				                               Hill05.transform.rotation);
					break;
			}

			objHill [i].transform.localScale = new Vector3 (objHillScale, objHillScale, objHillScale);
			// X is fixed at 270 with a random Y from 0 to 359, replacing the prefab's rotation.
			objHill [i].transform.eulerAngles = new Vector3 (270, objHillRotate, 0);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
