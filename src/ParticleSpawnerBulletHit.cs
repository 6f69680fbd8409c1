/*
 * Gives a projectile its hit behaviour, chosen by the pair of tags on the projectile and on what
 * it touches. Bullets and car missiles wear down the PowerScript on the parent of an Enemy or
 * Tanker collider, by 1 and 3 per hit, and blow the target up once that count is already at or
 * below zero. Rocket and LaneRocket hits take 10 and 100 from PlayerCar power and end the run when
 * it reaches zero. A tanker kill raises GameManager.destroyAllCars, which every PowerScript polls
 * in Update. A projectile that hits nothing removes itself after ten seconds.
 */
using UnityEngine;
using System.Collections;

public class ParticleSpawnerBulletHit : MonoBehaviour {

	public GameObject explosionParticle;
	public GameObject tankerExplosion;
	public GameObject flareParticle;

	[HideInInspector]
	private AudioSource blastSound;

	private GameObject reSpawn;

	// Use this for initialization
	void Start () {

		// Needs an object tagged Blast with an AudioSource in the scene when the projectile
		// starts; without one FindGameObjectWithTag returns null and this line throws.
		blastSound = GameObject.FindGameObjectWithTag ("Blast").GetComponent<AudioSource> ();

		StartCoroutine (Wait ());
	}

	// wait a few seconds then destroy bullets
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(10f);

		if (gameObject.activeInHierarchy) {
			Destroy (gameObject);
		}
	}

	// instantiating explosion at hit positions
	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.tag == "Enemy" && gameObject.tag == "Bullet") {

			// The collider's parent must carry a PowerScript. A hit only lowers the count, and the
			// kill comes on a later hit that finds it at zero or below: with powerHit 2, bullets
			// leave 1, then 0, and only the third bullet explodes the enemy.
			if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>() && coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit > 0) {
				
				Instantiate (flareParticle, coll.gameObject.transform.position, Quaternion.identity);
				
				// Count and slider are lowered by the same step so the bar keeps matching the
				// remaining hits.
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit -= 1;
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerSlider.value -= 1;
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().SliderColorLerp();
				
			} else if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit <= 0) {
				
				blastSound.Play();

				Instantiate (explosionParticle, coll.transform.position, Quaternion.identity);
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().PowerCheck();
			}
			// The projectile is spent on every enemy hit, whether it damaged or exploded the
			// target.
			Destroy (gameObject);
			
		} else if (coll.gameObject.tag == "Enemy" && gameObject.tag == "CarMissle") {
			
			if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>() && coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit > 0) {
				
				Instantiate (flareParticle, coll.gameObject.transform.position, Quaternion.identity);
				
				// A missile takes three at once: powerHit 4 drops to 1, then to -2, and the third
				// missile triggers the explosion.
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit -= 3;
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerSlider.value -= 3;
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().SliderColorLerp();
				
			} else if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit <= 0) {
				
				blastSound.Play();

				Instantiate (explosionParticle, coll.transform.position, Quaternion.identity);
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().PowerCheck();
			}
			Destroy (gameObject);
			
		} else if (coll.gameObject.tag == "Player" && gameObject.tag == "Rocket") {
			
			Instantiate (flareParticle, coll.gameObject.transform.position, Quaternion.identity);
			
			// Destroy waits until the end of the frame, so the damage lines below still run after
			// this call.
			Destroy (gameObject);
			
			coll.gameObject.GetComponent<PlayerCar>().playerPower -= 10;
			coll.gameObject.GetComponent<PlayerCar>().playerPowerSlider.value -= 10;
			
			coll.gameObject.GetComponent<PlayerCar>().SliderColorLerp();
			
			// The car is hidden rather than destroyed, so PlayerCar.OnEnable restores power to 100
			// if the car is enabled again.
			if (coll.gameObject.GetComponent<PlayerCar>().playerPower <= 0) {

				Instantiate (explosionParticle, coll.transform.position, Quaternion.identity);
				blastSound.Play();				
				GameManager.instance.ResumeOrGameOver();
				coll.gameObject.SetActive(false);
				Destroy(gameObject);
			}
		}else if (coll.gameObject.tag == "Tanker" && gameObject.tag == "CarMissle") {

			if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>() && coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit > 0) {
				
				Instantiate (flareParticle, coll.gameObject.transform.position, Quaternion.identity);
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit -= 3;
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerSlider.value -= 3;
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().SliderColorLerp();
				
			} else if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit <= 0) {

				blastSound.Play();

				Instantiate (tankerExplosion, coll.gameObject.transform.position, Quaternion.identity);
				// Every PowerScript sees this flag in its next Update and destroys itself with an
				// explosion and a bonus; a newly created PowerScript clears it again in Awake.
				GameManager.instance.destroyAllCars = true;
			}
			Destroy (gameObject);

		} else if (coll.gameObject.tag == "Tanker" && gameObject.tag == "Bullet") {

			if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>() && coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit > 0) {
				
				Instantiate (flareParticle, coll.gameObject.transform.position, Quaternion.identity);
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit -= 1;
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerSlider.value -= 1;
				
				coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().SliderColorLerp();
				
			} else if (coll.gameObject.transform.parent.gameObject.GetComponent<PowerScript>().powerHit <= 0) {
				
				blastSound.Play();

				Instantiate (tankerExplosion, coll.gameObject.transform.position, Quaternion.identity);
				GameManager.instance.destroyAllCars = true;
			}
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Unlike the trigger branches, this needs a non-trigger collision. A LaneRocket takes 100, the
	/// whole starting power, so one hit from full health ends the run; the rocket is destroyed only
	/// when power falls to zero or below.
	/// </summary>
	void OnCollisionEnter(Collision coll)
	{

		if (coll.gameObject.tag == "Player" && gameObject.tag == "LaneRocket") {
			
			Instantiate (flareParticle, coll.gameObject.transform.position, Quaternion.identity);

			coll.gameObject.GetComponent<PlayerCar>().playerPower -= 100;
			coll.gameObject.GetComponent<PlayerCar>().playerPowerSlider.value -= 100;

			coll.gameObject.GetComponent<PlayerCar>().SliderColorLerp();

			if (coll.gameObject.GetComponent<PlayerCar>().playerPower <= 0) {
				

					Instantiate (explosionParticle, coll.transform.position, Quaternion.identity);

				GameManager.instance.ResumeOrGameOver();	
				// The player car is hidden, as in the rocket branch.
				coll.gameObject.SetActive(false);

				blastSound.Play();	

				Destroy(gameObject);
			}
		}
	}
}
