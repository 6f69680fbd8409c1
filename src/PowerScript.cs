/*
 * Tracks an enemy's remaining hits in powerHit, mirrored by a slider that projectiles lower in
 * step. PowerCheck destroys the object, counts the kill and may drop a bonus once the count is at
 * or below zero. Setting the shared GameManager.destroyAllCars makes every instance destroy itself
 * in Update, leaving an explosion and bonuses[0].
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerScript : MonoBehaviour {

	public static PowerScript instance;

	public int powerHit;

	public GameObject explosion;
	public GameObject[] bonuses;

	public Slider powerSlider;

	public Image sliderFillColor;

	private GameObject reSpawn;

	// setting up the power bar
	void Awake () {
		// Clears the shared flag on creation so a new enemy is not destroyed at once by an earlier
		// tanker kill.
		GameManager.instance.destroyAllCars  = false;
		powerSlider.maxValue = powerHit;
		powerSlider.value = powerHit;		
		sliderFillColor.color = Color.green;
	}

	// changing color of the power bar
	public void SliderColorLerp()
	{
		// Color.Lerp clamps its factor to 0..1, so any powerHit of 1 or more turns the bar fully
		// red and 0 leaves the color unchanged.
		sliderFillColor.color = Color.Lerp (sliderFillColor.color, Color.red, powerHit);
	}

	// if power is less than zero produce bonus
	public void PowerCheck()
	{
		if (powerHit <= 0) {
			
			GameManager.instance.jobs.totalEnemiesKilled++;

			SpawnBonuses ();

			Destroy (gameObject);
		}
	}

	// destory all enemies when requested
	void Update()
	{
		if (GameManager.instance.destroyAllCars) {			
			DestroyCars();
		}
	}

	// destory all cars
	public void DestroyCars()
	{
		Instantiate (explosion, transform.position, Quaternion.identity);
		
		Instantiate (bonuses[0], transform.position, Quaternion.Euler(-90, 0, 0));
		
		Destroy (gameObject);
	}

	// bonus func
	void SpawnBonuses () {
	
		int rareRoll;
		int oneInTwoRoll;
		int oneInThreeRoll;

		// One slot is drawn from all bonuses, then that slot's own roll decides: slot 0 drops on 7
		// of 10, slot 1 on even numbers (25 of 50), slot 2 on multiples of 3 (17 of 50), and slots
		// 3 and 4 on multiples of 7 (8 of 50) only without the purchase; any other slot drops
		// nothing.
		int bonusSlot = Random.Range (0, bonuses.Length);

		if (bonusSlot == 0) {		
		
			int roll = Random.Range (0, 10);
			if (roll == 0 || roll == 1 || roll == 2 || roll == 3 || roll == 4 || roll == 5 || roll == 6) {
				Instantiate (bonuses [0], transform.position, Quaternion.Euler (-90, 0, 0));
			}		
		}

		if (bonusSlot == 1) {
			
			oneInTwoRoll = Random.Range(0 , 50);
					
			if(oneInTwoRoll % 2 == 0)
			{
				Instantiate (bonuses [1], transform.position,  Quaternion.Euler(-90, 0, 0));
			}
		}
		
		if (bonusSlot == 2) {
			
			oneInThreeRoll = Random.Range(0 , 50);
			
			if(oneInThreeRoll % 3 == 0)
			{
				Instantiate (bonuses [2], transform.position,  Quaternion.Euler(-90, 0, 0));
			}						
		}

		if(PlayerPrefs.GetInt("Purchase") == 0)
		{						
			if (bonusSlot == 3) {

				rareRoll = Random.Range (0, 50);

				if (rareRoll % 7 == 0) {
					Instantiate (bonuses [3], transform.position, Quaternion.Euler (-90, 0, 0));
				}
			}
			
			if (bonusSlot == 4) {
				
				rareRoll = Random.Range (0, 50);
				
				if (rareRoll % 7 == 0) {
					Instantiate (bonuses [4], transform.position, Quaternion.Euler (-90, 0, 0));
				}
			}
		}
	}
}
