/*
 * Runs the player car: it follows the pointer along x within fixed bounds, fires a bullet and a
 * muzzle flash on their own timers every frame, and while a helper is chosen fires missiles or
 * extra bullets on a shared timer. The helper comes from the Missle and Shooter preference keys
 * set by LevelScript, or from Ship1 and Ship2 pickups, and is held in the AirCraft string key that
 * Update checks each frame. Without the Purchase key the helper switches off after eight counted
 * seconds. Projectile hits lower playerPower from outside and call SliderColorLerp; pickups
 * restore health or report cash and cards to GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerCar : MonoBehaviour {

	/// <summary>
	/// Health points; ParticleSpawnerBulletHit subtracts rocket damage from this and from the
	/// slider in step.
	/// </summary>
	public int playerPower;

	public Slider playerPowerSlider;	

	public Image sliderFillColor;

	public Rigidbody rgb;

	public AudioSource bulletSound;
	public AudioSource moneySound;
	public AudioSource healthSound;
	public AudioSource shipSound;

	public GameObject bullets;
	public Image muzzleFlash;
	public GameObject bulletSpawnPoint;

	public GameObject missles;
	public GameObject[] misslesHelper;
	public GameObject[] misslesSpawnPoint;
	public GameObject[] misslesBulletSpawnPoint;
	
	public GameObject bulletPoolSpawnPoint;

	public int noOfBulletsToBePooled;
	public float bulletSpeed;
	public float missleBulletSpeed;
	public float timeForNextBullet;
	public float timeForMuzzleFlash;
	public float timeForMissleShoot;
	public float tilt;

	private Vector3 offSet;
	private WaitForSeconds wfsBullet;
	private WaitForSeconds wfsMuzzleFlash;
	private WaitForSeconds wfsMissleShoot;

	/// <summary>
	/// Each flag is true while its cooldown coroutine runs and blocks a new shot until the
	/// coroutine clears it.
	/// </summary>
	private bool hasBulletTime;
	private bool hasMuzzleFlash;
	private bool hasMissleTime;
	private float oldX;
	private float newX;

	private RaycastHit hit;

	private List<GameObject> bulletPooling;
	private int bulletIndex;

	/// <summary>
	/// Seconds the current helper has been active, counted only while AirCraft is not Null;
	/// helperSeconds holds its whole part.
	/// </summary>
	private float helperTime;
	private int helperSeconds;

	// setting player over things initially
	void OnEnable () {
		// Unity stops a GameObject's coroutines when it is deactivated, as happens when the car
		// dies, so a flag left true would block firing for good; resetting it here lets the car
		// shoot again when re-enabled.
		playerPower = 100;
		playerPowerSlider.value = 100;
		sliderFillColor.color = Color.green;
		hasBulletTime = false;
		hasMissleTime = false;
		hasMuzzleFlash = false;
	}

	// setting up things
	void Start () {

		// setting up the health power
		playerPowerSlider.maxValue =  playerPower;
		playerPowerSlider.value =  playerPower;
		sliderFillColor.color = Color.green;

		//intializing ienumerators
		wfsBullet = new WaitForSeconds (timeForNextBullet);
		// The waits are built once and reused on every yield, so changing the timing fields after
		// Start has no effect.
		wfsMuzzleFlash = new WaitForSeconds (timeForMuzzleFlash);
		wfsMissleShoot = new WaitForSeconds (timeForMissleShoot);

		//addingdata into lists
		bulletPooling = new List<GameObject>();
	
		//intializing playerprefs data
		PlayerPrefs.SetString("AirCraft", "Null");

		Invoke ("PlayBulletSound", 0f);
		bulletSound.pitch = 0.6f;

		// initalizng airCraft
		if (PlayerPrefs.GetInt("Missle") == 1) {
			// The AirCraft key, not the helper objects, decides which helper fires in Update; it
			// was set to Null just above, so a run without a chosen helper fires none.
			PlayerPrefs.SetString("AirCraft", "Missle");		
			misslesHelper[0].SetActive(true);		

		} else if (PlayerPrefs.GetInt("Shooter") == 1) {		
			PlayerPrefs.SetString("AirCraft", "Shooter");
			misslesHelper[1].SetActive(true);
		}

	}

	// playing raining sound for ever once
	void PlayBulletSound()
	{
		bulletSound.Play();
	}

	// primary function 
	void Update () {

		// Touches are read every frame, so no press or release is missed.
		TouchController ();

		// play raining sound when mouse is clicked
		if (Input.GetMouseButton (0)) {
			bulletSound.pitch = 1f;
		} else if (Input.GetMouseButtonUp (0)) {
			bulletSound.pitch = 0.0f;
		}

		BulletShoot ();
		MuzzleFlashShoot ();
		
		// Initalizing missle fire func
		if (PlayerPrefs.GetString("AirCraft") == "Missle") {
			CarMissleHelperShoot ();
		} 

		// Initalizing machineGun fire func
		if (PlayerPrefs.GetString("AirCraft") == "Shooter") {
			CarBulletHelperShoot ();
		} 

		if (PlayerPrefs.GetInt ("Purchase") == 0) {
						// The cast drops the fraction, so the test first passes at 8 whole
						// seconds, not 7.5; with Purchase set to 1 this block never runs and a
						// helper stays on.
						if ((int)helperTime >= 7.5f) {
								PlayerPrefs.SetString ("AirCraft", "Null");
								// The counter is carried over instead of zeroed: with helperTime
								// 7.9 and helperSeconds 7, helperSeconds becomes 0 and helperTime
								// restarts at 0.
								helperSeconds = ((int)helperTime) - helperSeconds;
								helperTime = helperSeconds;
								misslesHelper [0].SetActive (false);
								misslesHelper [1].SetActive (false);		
						}
				
		}

		if (PlayerPrefs.GetString ("AirCraft") != "Null") {
			helperTime += Time.deltaTime;
			helperSeconds = (int)helperTime;
		}
	}

	// function to handle touches
	void TouchController () {

		if(Input.GetMouseButtonDown(0)) {	
			// Pressing casts a ray from the pointer along the camera's view and stores the car's
			// offset from the hit point, so dragging keeps that offset instead of snapping the car
			// to the pointer.
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if(Physics.Raycast(mousePosition, Camera.main.transform.forward,out hit)) {
				offSet = transform.position - hit.point;
			}
		} else if(Input.GetMouseButton(0))
		{
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3 (mousePosition.x + offSet.x, transform.position.y, transform.position.z);
		}

		// Runs every frame, held or not, so x always ends within -3.17 to 14.06.
		transform.position = new Vector3 (Mathf.Clamp (transform.position.x, -3.17f, 14.06f), transform.position.y, transform.position.z);

		oldX = hit.point.x;	

		if (Input.GetMouseButtonUp (0)) {	
			// On release the car turns part of the way back toward 180 degrees of yaw; this only
			// runs on the release frame.
			transform.rotation = Quaternion.Euler (0, Mathf.Lerp (transform.localEulerAngles.y, 180, tilt * Time.fixedDeltaTime), 0);	
		}
	}

	void CarRotation () {	

		if (Input.GetMouseButton (0)) {
			newX = hit.point.x;

			if (newX < oldX) {				
				transform.rotation = Quaternion.Euler (0, Mathf.Lerp (transform.localEulerAngles.y, 175, tilt * Time.deltaTime), 0);
			}	 
			
			if (newX > oldX) {
				transform.rotation = Quaternion.Euler (0, Mathf.Lerp (transform.localEulerAngles.y, 185, tilt * Time.deltaTime), 0);
			}
		} 
	}

	// for fire in bullets
	void BulletShoot ()
	{
		if (hasBulletTime == false) {

			GameObject bullet;
				
				// Firing needs no input: a bullet leaves along world z every timeForNextBullet
				// seconds for as long as the car is active.
				bullet = Instantiate (bullets, bulletSpawnPoint.transform.position, Quaternion.identity);
				bullet.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 0, bulletSpeed * Time.fixedDeltaTime), ForceMode.Acceleration);
				
				
			hasBulletTime = true;	

			StartCoroutine (WaitForShoot ());
		}
	}

	// wait for bullet timeout
	IEnumerator WaitForShoot ()
	{
		yield return wfsBullet;		
		bulletIndex++;

		// bulletIndex wraps to 0 after noOfBulletsToBePooled - 1; with 4 it runs 0, 1, 2, 3, 0.
		if (bulletIndex > noOfBulletsToBePooled - 1) {
			bulletIndex = 0;		
		}
		hasBulletTime = false;
	}

	// for fire ins missles
	void CarMissleHelperShoot ()
	{
		if (hasMissleTime == false) {
			GameObject missleBullet;

			for (int i = 0;i < misslesSpawnPoint.Length;i++) {			
				missleBullet = Instantiate (missles, misslesSpawnPoint[i].transform.position,  Quaternion.Euler(0, 180, 0));
				missleBullet.GetComponent<Rigidbody>().AddForce(new Vector3(0,0, missleBulletSpeed * Time.fixedDeltaTime),ForceMode.Acceleration);
			}
			// Both helper weapons share this flag and WaitForMissleShoot, so each volley, one shot
			// per spawn point, waits timeForMissleShoot seconds.
			hasMissleTime = true;	

			StartCoroutine (WaitForMissleShoot ());
		}
	}

	// for fire ins bullets
	void CarBulletHelperShoot ()
	{
		if (hasMissleTime == false) {
			GameObject bullet;			
			
			for (int i = 0;i < misslesBulletSpawnPoint.Length;i++) {			
				bullet = Instantiate (bullets, misslesBulletSpawnPoint[i].transform.position,  Quaternion.Euler(0, 180, 0));
				// Each helper bullet is pushed along the negative forward axis of its own spawn
				// point rather than world z.
				bullet.GetComponent<Rigidbody>().AddForce(-misslesBulletSpawnPoint[i].transform.forward  * bulletSpeed * Time.fixedDeltaTime,ForceMode.Acceleration);				
			}
			hasMissleTime = true;	
			
			StartCoroutine (WaitForMissleShoot ());
		}
	}

	// wait for timeout between shots
	IEnumerator WaitForMissleShoot ()
	{
		yield return wfsMissleShoot;		
		hasMissleTime = false;
	}

	// for fire efect
	void MuzzleFlashShoot ()
	{
		if(hasMuzzleFlash == false)
		{
			muzzleFlash.gameObject.SetActive(true);		

			hasMuzzleFlash = true;
			StartCoroutine(MuzzleFlash());
		}
	}

	// wait tll timeout of fire
	IEnumerator MuzzleFlash () {
		yield return wfsMuzzleFlash;
		muzzleFlash.gameObject.SetActive (false);
		hasMuzzleFlash = false;
	}

	// initailizaing bullets at each time for bullet
	void BulletPooling()
	{
		// Places each pooled bullet at its own offset from the pool point, then hides all of them
		// and parents them under it.
		int offsetX = 5;
		int offsetZ = -5;
		
		GameObject bullet;
		for (int i = 0; i < noOfBulletsToBePooled; i++) {			
			
			bullet = Instantiate (bullets, bulletPoolSpawnPoint.transform.position + new Vector3 (offsetX, 0, offsetZ), Quaternion.identity);		
			bulletPooling.Add (bullet);			
			offsetZ -= 5;
			// offsetX doubles each pass, giving 5, 10, 20, 40 along x while z steps by -5.
			offsetX += offsetX;
		}

		foreach (GameObject bullet1 in bulletPooling) {			
			bullet1.SetActive (false);			
			bullet1.transform.parent = bulletPoolSpawnPoint.transform;			
		}
	}

	// changing color based on power	
	public void SliderColorLerp()
	{
		// The lerp factor is the share of power lost, so the bar reddens as power falls.
		sliderFillColor.color = Color.Lerp (sliderFillColor.color, Color.red, 1 - playerPower / playerPowerSlider.maxValue);
	}

	// collecting pickups
	void OnTriggerEnter(Collider coll)
	{
		// Initalizing missle ship
		if (coll.gameObject.tag == "Ship1") {

			shipSound.Play();


			// A Ship pickup turns one helper on and the other off; helperTime is not reset, so
			// without the purchase the new helper runs only for what is left of the count.
			Destroy(coll.gameObject);				
			misslesHelper[0].SetActive(true);
			misslesHelper[1].SetActive(false);
			PlayerPrefs.SetString("AirCraft", "Missle");

		} else if (coll.gameObject.tag == "Ship2") {

			shipSound.Play();

			Destroy(coll.gameObject);
			misslesHelper[1].SetActive(true);
			misslesHelper[0].SetActive(false);
			PlayerPrefs.SetString("AirCraft", "Shooter");
		}

		if (coll.gameObject.tag == "Health") {

			healthSound.Play(); 

			playerPower = 100;

			// Health restores to a full 100 and the bar's maximum is reset to match.
			playerPowerSlider.maxValue =  playerPower;
			playerPowerSlider.value =  playerPower;
			
			sliderFillColor.color = Color.green;

			Destroy(coll.gameObject);
		}

		if (coll.gameObject.tag == "Cash") {

			moneySound.Play();

			GameManager.instance.PlayerMoney();

			Destroy(coll.gameObject);
		}

		if (coll.gameObject.tag == "Card") {

			moneySound.Play();

			GameManager.instance.AceCollected();

			Destroy(coll.gameObject);
		}
	}

	// diabling missle ships on its timeout
	IEnumerator DisableShips () {
		// Clears only the AirCraft key; the helper objects stay active, unlike the timeout in
		// Update.
		yield return new WaitForSeconds (7.5f);	
		PlayerPrefs.SetString("AirCraft", "Null");
	}	
}
