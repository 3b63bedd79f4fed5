/*
 * Pools obstacles built from the prefabs in turn and, during play with a living player, places one
 * idle obstacle near this spawner at random intervals. Each spawn draws the next interval from a
 * range that shortens as the score rises, and countSpawned tallies spawns since the tutorial state
 * last cleared it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpawnMod : MonoBehaviour {
	
	private float currentRateSpawn;
	public float rateSpawn = 1.1f;

	public GameObject[] ObstaclePrefabList;
	public int maxSpawnObstacle;

	public List<GameObject> Obstacle;
	private GameController gameController;
	private PlayerBehaviour playerBehaviour;
	/// <summary>
	/// Wraps to zero so prefabs repeat in order; with three prefabs and five slots the pool gets 0,
	/// 1, 2, 0, 1.
	/// </summary>
	private int nextPrefab;

	public float randomPositionMin = -1.2f;
	public float randomPositionMax = 1.5f;



	public int countSpawned;

	// Use this for initialization
	void Start () {
		gameController = FindObjectOfType (typeof(GameController)) as GameController;
		playerBehaviour = FindObjectOfType (typeof(PlayerBehaviour)) as PlayerBehaviour;
		
		for (int i = 0; i < maxSpawnObstacle; i ++){
			GameObject spawnedObstacle = Instantiate(ObstaclePrefabList[nextPrefab]) as GameObject;
			nextPrefab++;
			if(nextPrefab > ObstaclePrefabList.Length-1){
				nextPrefab = 0;
			}
			Obstacle.Add (spawnedObstacle);
			spawnedObstacle.SetActive(false);
		}

		currentRateSpawn = rateSpawn;
	}
	
	// Update is called once per frame
	void Update () {
		// Reset the spawned count at the start of the game
		if(gameController.GetCurrentState() == GameStates.TUTORIAL){
			// This runs on every frame the tutorial state lasts.
			countSpawned = 0;
		}
		//Make spawn coin only when in-game
		if (gameController.GetCurrentState() != GameStates.INGAME){
			return;
		}
		if (playerBehaviour.isDead){
			return;
		}
		currentRateSpawn += Time.deltaTime;
		if (currentRateSpawn > rateSpawn){
			currentRateSpawn = 0;
			Spawn();
		}
	}
	
	void Spawn(){
		GameObject spawnedObstacle = null;
		// With no break, the last inactive entry in the list is the one chosen.
		for (int i = 0; i < maxSpawnObstacle; i ++){
			if (!Obstacle[i].activeSelf){
				spawnedObstacle = Obstacle[i];
			}
		}
		if (spawnedObstacle != null){
			// x lands up to 1.5 units either side of the spawner.
			spawnedObstacle.transform.position = new Vector3(UnityEngine.Random.Range(transform.position.x - 1.5f , transform.position.x + 1.5f), UnityEngine.Random.Range (randomPositionMin, randomPositionMax), transform.position.z);
			countSpawned ++; // Count number obstacle have been spawned
			// A score of 30 or less waits 1.1 to 2.5 s, up to 200 waits 0.7 to 1.8 s, and above
			// 200 waits 0.3 to 1.2 s. Update has already reset the timer, so the new rate governs
			// the next wait.
			if(gameController.Score <= 30){
				rateSpawn = UnityEngine.Random.Range(1.1f, 2.5f);
			}else if(gameController.Score <= 200){
				rateSpawn = UnityEngine.Random.Range(.7f, 1.8f);
			}else if(gameController.Score > 200){
				rateSpawn = UnityEngine.Random.Range(.3f, 1.2f);
			}
			spawnedObstacle.SetActive(true);
		}
	}
}
