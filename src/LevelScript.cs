using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelScript : MonoBehaviour {

	// main objects
	public GameObject Vehicle;
	public GameObject Vehicle_Script;
	public GameObject Level;
	public GameObject Loading;

	private string carHelperName;

	public GameObject[] shipsButtons;

	// if purchase object not done before show the car helpers
	public GameObject unlockAllCarHelpers;
	public GameObject purchaseDone;
	public GameObject purchasefail;

	// on object enabled set up the buttons based on the purchase
	void OnEnable () {
		// Without the purchase the helper buttons are locked and the unlock offer is shown.
		if (PlayerPrefs.GetInt ("Purchase") == 0) {
						unlockAllCarHelpers.SetActive (true);
						for (int i = 0; i < shipsButtons.Length; i++) {
								shipsButtons [i].GetComponent<Button> ().interactable = false;
				}
		}

		if (PlayerPrefs.GetInt ("Purchase") == 1) {
						unlockAllCarHelpers.SetActive (false);
						for (int i = 0; i < shipsButtons.Length; i++) {
								shipsButtons [i].GetComponent<Button> ().interactable = true;
				}
		}
	}
	
	// Unlockipng main car helpers
	public void UnLockCarHelpers (string helper) {
		
		AdmobScript.instance.ShowInterstital ();

		carHelperName = helper;
		
		// Only one helper flag is set at a time, which decides the helper the player car starts
		// with.
		if (carHelperName == "Missle") {
			PlayerPrefs.SetInt ("Missle", 1);	
			PlayerPrefs.SetInt ("Shooter", 0);
		} else if (carHelperName == "Shooter") {			
			PlayerPrefs.SetInt ("Missle", 0);	
			PlayerPrefs.SetInt ("Shooter", 1);
		}
		
		StartCoroutine (GamePlay ());
	}

	// Chose player to begin game
	public void Next () {
		
		AdmobScript.instance.ShowInterstital ();
		StartCoroutine (GamePlay ());
	}

	// initing game play
	IEnumerator GamePlay () {		

		Loading.SetActive (true);

		// The loading screen stays up for three seconds before the gameplay scene loads.
		yield return new WaitForSeconds (3);

		// load game play scene
		SceneManager.LoadScene ("GamePlay");
	}

	// initing purchase done
	public void PurchaseSuccessful () {
		// The stored flag turns off the helper time limit and the rare drops in play.
		PlayerPrefs.SetInt ("Purchase", 1);

		for (int i = 0; i < shipsButtons.Length; i++) {
						shipsButtons [i].GetComponent<Button> ().interactable = true;
				}
		purchaseDone.SetActive (true);
		unlockAllCarHelpers.SetActive (false);
	}

	// initing purchase failed
	public void PurchaseUnSuccessful () {		
		purchasefail.SetActive (true);
	}

	// go back to primary menu
	public void Back () {
	
		Loading.SetActive (true);		
		StartCoroutine (WaitForBack ());			
	}

	// wait for transation 
	IEnumerator WaitForBack () {
		
		yield return new WaitForSeconds (1.5f);

		Vehicle.SetActive (true);
		Vehicle_Script.SetActive (true);
		Level.SetActive (false);
		
		Loading.SetActive (false);

		StopCoroutine (WaitForBack ());
	}

	// disbale dialogues 
	public void DisablePurchaseDialogue () {

		// One handler closes whichever purchase result dialog is showing.
		if (purchaseDone.activeInHierarchy) {
						purchaseDone.SetActive (false);
				} else {
			purchasefail.SetActive (false);
		}		
	}
}
