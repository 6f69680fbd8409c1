/*
 * Spawns random enemy vehicles ahead of the player, polling every 0.1 seconds. A flag blocks
 * further spawns until the Spawn coroutine clears it carSpawnTime seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyCarsSpawning : MonoBehaviour {

	public GameObject[] enemyCar;
	public Transform spawnPoint;
	public Transform enemyCarSpawnPointPooling;
	[HideInInspector] public GameObject bullets;
	[HideInInspector] public Transform bulletSpawnPoint;
	public static EnemyCarsSpawning instance;
	public float carSpawnTime;
	WaitForSeconds wfsCar;
	[HideInInspector]
	public List<GameObject> enemyCarsStore;
	bool hasSpawnedTime;

	void Awake ()
	{
		enemyCarsStore = new List<GameObject> ();
		// Other scripts reach this spawner through the static instance, so only one should exist
		// in a scene.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// The 0.1-second poll is only a check, while carSpawnTime sets the real spawn rate.
		InvokeRepeating ("EnemyCarSpawning", 1f, 0.1f);
	}

	void EnemyCarSpawning ()
	{
		if (!hasSpawnedTime)
		{
			int carNum = Random.Range (0, enemyCar.Length);
			// The car gets an x offset between -8.16 and 8.16 and is turned 180 degrees to face
			// the player.
			GameObject eCar = Instantiate (enemyCar [carNum], spawnPoint.position + new Vector3 (Random.Range (8.16f, -8.16f), 0f, 0f), Quaternion.Euler (0f, 180f, 0f));

			if (eCar.tag == "Enemy") {
				// With speedOfGame at 20, the car moves at 15.
				eCar.GetComponent<ObjectsMovements> ().moveSpeed = GameManager.instance.speedOfGame - 5;
			} 
			else if (eCar.tag == "Tanker") {
				eCar.GetComponent<ObjectsMovements> ().moveSpeed = GameManager.instance.speedOfGame - 5;
			}
			hasSpawnedTime = true;
				
			// After more than 60 seconds of game time, the gap between spawns becomes 0.45
			// seconds.
			if(((int)(GameManager.instance.time)) > 60)
			{
				carSpawnTime = 0.45f;
			}
			StartCoroutine (Spawn(carSpawnTime));
		}
	}
	IEnumerator Spawn (float time)
	{
		yield return new WaitForSeconds (time);
		hasSpawnedTime = false;
	}

	void EnemyCarPoolingAtStartOfScene ()
	{
		// Makes enemyCar.Length copies of each prefab, so 3 prefabs give 9 cars, spaced 5 units
		// apart along z from -5.
		int zVal = -5;
		for(int j = 0; j < enemyCar.Length; j++)
		{
			for(int i = 0; i < enemyCar.Length; i++)
			{
				enemyCarsStore.Add(Instantiate(enemyCar[j], enemyCarSpawnPointPooling.transform.position + new Vector3(0f, 0f, zVal), Quaternion.Euler(0f, 180f, 0f)));
				zVal -= 5;

			}
		} 
		foreach (GameObject eCP in enemyCarsStore) 
		{
			eCP.SetActive (false);
			eCP.transform.parent = enemyCarSpawnPointPooling.transform;
		}
	}
}
