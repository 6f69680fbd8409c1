/*
 * Shows the result of a run from the GameOver value in PlayerPrefs. It uses Pannels 0 for
 * Completed, 1 for TimeUp and 2 for any other value. The menu, restart and next buttons show the
 * Loading overlay, then load a scene after a short wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;


public class GameOverScript : MonoBehaviour {

	public GameObject[] Pannels;
	public GameObject Loading;
	public Text earning;
	public Text time;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetString("GameOver")=="Completed")
		{
			// A completed run adds 500 plus CubeBonus, so a TotalEarning of 1000 with a bonus of
			// 50 becomes 1550.
			PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") +500+ PlayerPrefs.GetInt("CubeBonus"));
			earning.text = PlayerPrefs.GetInt ("TotalEarning").ToString ();
			time.text = PlayerPrefs.GetInt ("Time").ToString ()+" secs";

			// A level is unlocked only when the level just played is the highest one unlocked, so
			// replaying an earlier level unlocks nothing.
			if(PlayerPrefs.GetInt ("UnlockedLevel") == PlayerPrefs.GetInt ("Level"))
			{
				PlayerPrefs.SetInt ("UnlockedLevel" ,PlayerPrefs.GetInt ("UnlockedLevel") + 1 );
			}
			Pannels [0].SetActive(true);
		}
		else if(PlayerPrefs.GetString("GameOver")=="TimeUp")
		{
			Pannels [1].SetActive(true);
			// A time-up run shows zero earnings, and TotalEarning is left as it was.
			earning.text = "0";
			time.text = PlayerPrefs.GetInt ("Time").ToString ()+" secs";
		}
		else
		{
			Pannels [2].SetActive(true);

			earning.text = PlayerPrefs.GetInt ("TotalEarning").ToString ();
			time.text = PlayerPrefs.GetInt ("Time").ToString ()+" secs";
			Debug.Log (PlayerPrefs.GetInt ("Time"));
           
		}
	}


	public void Main_Menu()
	{
		Loading.SetActive(true);
		StartCoroutine(Menu());
	}
	public void Restart()
	{
		Loading.SetActive (true);
		StartCoroutine (RestartWait());
	}
	public void Next()
	{
		Loading.SetActive (true);
		StartCoroutine (Next_Btn());
	}
	IEnumerator Next_Btn()
	{
		yield return new WaitForSeconds (2f);
		// Level goes up by one before GamePlay reloads, so the next scene reads the new level.
		PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level") + 1);

		SceneManager.LoadScene("GamePlay");
	}
	IEnumerator Menu()
	{
		yield return new WaitForSeconds (1.5f);
		SceneManager.LoadScene ("Menu");
		StopCoroutine (Menu());
	}
	IEnumerator RestartWait()
	{
		yield return new WaitForSeconds(2f);
		SceneManager.LoadScene("GamePlay");
		StopCoroutine (RestartWait());
	}
	public void ButtonClick(AudioSource b_audio)
	{
		// Buttons pass in their own AudioSource to play a click sound.
		b_audio.Play ();
	}

}
