/*
 * Keeps a fixed pool of randomly chosen prefabs. While the game is in play and the player is
 * alive, it moves one idle pooled object to this spawner's x and z at a random height every
 * rateSpawn seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpawnCoin : MonoBehaviour {
	
	private float currentRateSpawn;
	public float rateSpawn = 1.1f;

	public GameObject[] ObstaclePrefabList;
	public int maxSpawnObstacle;

	public List<GameObject> Obstacle;
	private GameController gameController;
	private PlayerBehaviour playerBehaviour;

	public float randomPositionMin = -1.2f;
	public float randomPositionMax = 1.5f;

	private float randomPositionY;

	// Use this for initialization
	void Start () {
		gameController = FindObjectOfType (typeof(GameController)) as GameController;
		playerBehaviour = FindObjectOfType (typeof(PlayerBehaviour)) as PlayerBehaviour;
		
		// All pooled objects are created here, inactive, so no more than maxSpawnObstacle are ever
		// shown. The prefab list must not be empty when the count is above zero.
		for (int i = 0; i < maxSpawnObstacle; i ++){
			int index = UnityEngine.Random.Range(0, ObstaclePrefabList.Length);
			GameObject spawnedObstacle = Instantiate(ObstaclePrefabList[index]) as GameObject;
			Obstacle.Add (spawnedObstacle);
			spawnedObstacle.SetActive(false);
		}

		// Starting the timer full makes the first in-game frame spawn at once.
		currentRateSpawn = rateSpawn;
	}
	
	// Update is called once per frame
	void Update () {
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
		for (int i = 0; i < maxSpawnObstacle; i ++){
			// The first inactive entry is reused. If all entries are active, this tick spawns
			// nothing, but the timer has still reset.
			if (!Obstacle[i].activeSelf){
				spawnedObstacle = Obstacle[i];
				break;
			}
		}
		if (spawnedObstacle != null){
			spawnedObstacle.transform.position = new Vector3(transform.position.x , UnityEngine.Random.Range (randomPositionMin, randomPositionMax), transform.position.z);
			spawnedObstacle.SetActive(true);
		}
	}
}
