/*
 * Removes short-lived objects on a timer and applies the game's hit rules, with this object's own
 * tag deciding which rules apply. Objects tagged Explosion, Flare or HurdleGB destroy themselves
 * after 3, 1 or 8 seconds. A Player hitting an Enemy or Tanker loses power and destroys what it
 * hit, and the run ends once power falls to zero or below. Trigger volumes tagged Forward,
 * Backward or Hurdle each remove a fixed set of tagged objects that enter them.
 */
using UnityEngine;
using System.Collections;

public class Destroy : MonoBehaviour {
	public GameObject explosionParticle;
	public GameObject tankerExplosion;
	AudioSource blastSound;
	GameObject reSpawn;

	// Use this for initialization
	void Start () {
		
		// Start needs an active object tagged Blast with an AudioSource in the scene, because
		// FindGameObjectWithTag returns null when none exists and the GetComponent call would then
		// throw.
		blastSound = GameObject.FindGameObjectWithTag ("Blast").GetComponent<AudioSource> ();
		StartCoroutine (DestroyOthers ());
	}
	IEnumerator DestroyOthers()
	{
		// Any other tag ends the coroutine at once, so those objects stay until some other rule
		// destroys them.
		if (gameObject.tag == "Explosion")
		{
			yield return new WaitForSeconds (3f);
			Destroy (gameObject);
		}
		else if (gameObject.tag == "Flare")
		{
			yield return new WaitForSeconds (1f);
			Destroy (gameObject);
		}
		else if (gameObject.tag == "HurdleGB")
		{
			yield return new WaitForSeconds (8f);
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter (Collision coll)
	{
		if (coll.gameObject.tag=="Enemy" && gameObject.tag=="Player")
		{
			// Power and the slider value are lowered by the same amount so the bar keeps matching
			// the number, and SliderColorLerp then runs on the updated slider.
			gameObject.GetComponent<PlayerCar> ().playerPower = gameObject.GetComponent<PlayerCar> ().playerPower - 10;
			gameObject.GetComponent<PlayerCar> ().playerPowerSlider.value = gameObject.GetComponent<PlayerCar> ().playerPowerSlider.value - 10;
			gameObject.GetComponent<PlayerCar> ().SliderColorLerp ();
			Instantiate (explosionParticle, coll.gameObject.transform.position, Quaternion.identity);
			Destroy (coll.gameObject);

			// Using <= rather than == catches overshoot: with 5 power left, a hit of 10 leaves -5
			// and still ends the run.
			if (gameObject.GetComponent<PlayerCar> ().playerPower <= 0)
			{
				blastSound.Play();
				Instantiate(explosionParticle, gameObject.transform.position, Quaternion.identity);
				GameManager.instance.ResumeOrGameOver ();
				gameObject.SetActive (false);
			}
		}
		if (coll.gameObject.tag=="Tanker" && gameObject.tag=="Player")
		{
			// A Tanker costs 20 instead of 10, so 25 power drops to 5 here.
			gameObject.GetComponent<PlayerCar> ().playerPower = gameObject.GetComponent<PlayerCar> ().playerPower - 20;
			gameObject.GetComponent<PlayerCar> ().playerPowerSlider.value = gameObject.GetComponent<PlayerCar> ().playerPowerSlider.value - 20;
			gameObject.GetComponent<PlayerCar> ().SliderColorLerp ();
			Instantiate (explosionParticle, coll.gameObject.transform.position, Quaternion.identity);
			Destroy (coll.gameObject);

			if (gameObject.GetComponent<PlayerCar> ().playerPower <= 0)
			{
				blastSound.Play();
				Instantiate(explosionParticle, gameObject.transform.position, Quaternion.identity);
				GameManager.instance.ResumeOrGameOver ();
				gameObject.SetActive (false);
			}
		}
	}

	void OnTriggerEnter (Collider coll)
	{
		// The else-if chain means each entering collider matches at most one rule.
		if (coll.gameObject.tag=="Bullet" && gameObject.tag=="Forward")
		{
			Destroy (coll.gameObject);
		}
		else if (coll.gameObject.tag=="CarMissle" && gameObject.tag=="Forward")
		{
			Destroy (coll.gameObject);
		}

		else if (coll.gameObject.tag == "Enemy" && gameObject.tag == "Backward") {
			// The trigger hits a child collider of the vehicle, so its parent is destroyed to
			// remove the whole vehicle.
			Destroy (coll.gameObject.transform.parent.gameObject);
		}

		else if (coll.gameObject.tag=="Enemy" && gameObject.tag=="Hurdle")
		{
			Instantiate(explosionParticle, gameObject.transform.position, Quaternion.identity);
			blastSound.Play ();
			Destroy (coll.gameObject.transform.parent.gameObject);
		}
		else if (coll.gameObject.tag=="Tanker" && gameObject.tag=="Hurdle")
		{
			Instantiate(tankerExplosion, gameObject.transform.position, Quaternion.identity);
			blastSound.Play ();
			Destroy (coll.gameObject.transform.parent.gameObject);
		}
		else if (coll.gameObject.tag == "Tanker" && gameObject.tag == "Backward") {
			Destroy (coll.gameObject.transform.parent.gameObject);
		}

		else if (coll.gameObject.tag == "Rocket" && gameObject.tag == "Backward") {
			// Rockets are removed through the root, which takes the entire hierarchy and not just
			// one level up.
			Destroy (coll.gameObject.transform.root.gameObject);
		}

		else if (coll.gameObject.tag=="Player" && gameObject.tag=="Hurdle")
		{
			// Unlike the collision branches, this one calls ResumeOrGameOver and deactivates the
			// player whatever power remains after the 10-point loss.
			coll.gameObject.GetComponent<PlayerCar> ().playerPower = coll.gameObject.GetComponent<PlayerCar> ().playerPower - 10;
			coll.gameObject.GetComponent<PlayerCar> ().playerPowerSlider.value = coll.gameObject.GetComponent<PlayerCar> ().playerPowerSlider.value - 10;
			coll.gameObject.GetComponent<PlayerCar> ().SliderColorLerp ();
			Instantiate(explosionParticle, coll.gameObject.transform.position, Quaternion.identity);
			blastSound.Play ();
			GameManager.instance.ResumeOrGameOver ();
			coll.gameObject.SetActive(false);
		}

		else if (coll.gameObject.tag == "Card" && gameObject.tag == "Backward") {
			Destroy (coll.gameObject);
		}

		else if (coll.gameObject.tag == "Cash" && gameObject.tag == "Backward") {
			Destroy (coll.gameObject);
		}

		else if (coll.gameObject.tag == "Health" && gameObject.tag == "Backward") {
			Destroy (coll.gameObject);
		}

		else if (coll.gameObject.tag == "Ship1" && gameObject.tag == "Backward") {
			Destroy (coll.gameObject);
		}

		else if (coll.gameObject.tag == "Ship2" && gameObject.tag == "Backward") {
			Destroy (coll.gameObject);
		}

	}
}
