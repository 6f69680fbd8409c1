/*
 * Runs the main menu: it requests a banner on Awake, starts the menu music on Start, and handles
 * the store, sound, control and exit buttons. Play shows the loading object, then after 1.5
 * seconds enables Vehicle and Vehicle_Script and hides the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuScript : MonoBehaviour
{
    public GameObject Menu;
    public GameObject Vehicle_Script;
    public GameObject Vehicle;
    public GameObject Loading;
    public GameObject Sett;
    public GameObject Soundon;
    public GameObject Soundoff;
    public GameObject bmove;
    public GameObject Steer;
    public AudioSource menuSound;
    public GameObject exitDialogue;

    private void Awake()
    {
        AdsController.instance.ShowBannerBC();
    }
    void Start()
    {
        // WaitForSeconds in LetsPlay uses scaled time, so a zero time scale here would stall Play.
        Time.timeScale = 1;
        // The check keeps an already playing track from restarting.
        if (!menuSound.isPlaying)
        {
            menuSound.Play();
        }
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.seltetra.policecar.racer3D.black.racing");
    }
    public void Setting()
    {
        Sett.SetActive(true);
    }
    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/search?q=seltetra&hl=en");
    }
    public void TurnSoundon()
    {
        // "Sound" is stored as 1 for on and 0 for off, and AudioListener.volume applies it to all
        // audio at once.
        PlayerPrefs.SetInt("Sound", 1);
        AudioListener.volume = 1;
        Soundoff.SetActive(true);
        Soundon.SetActive(false);
    }
    public void TurnSoundOff()
    {
        PlayerPrefs.SetInt("Sound", 0);
        AudioListener.volume = 0;
        Soundoff.SetActive(false);
        Soundon.SetActive(true);
    }
    public void ButtonMove()
    {
        // "Control" is stored as 2 for buttons and 1 for steering, and only one of the two option
        // objects is visible at a time.
        PlayerPrefs.SetInt("Control", 2);
        bmove.SetActive(true);
        Steer.SetActive(false);
    }

    public void Steering()
    {
        PlayerPrefs.SetInt("Control", 1);
        Steer.SetActive(true);
        bmove.SetActive(false);
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void NotExit()
    {
        exitDialogue.SetActive(false);
    }
    public void Play()
    {
        Loading.SetActive(true);
        StartCoroutine(LetsPlay());
    }
    private void Update()
    {
        // Escape only opens the dialogue. Exit quits, and NotExit closes the dialogue again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitDialogue.SetActive(true);
        }
    }
    IEnumerator LetsPlay()
    {
        AdmobScript.instance.ShowInterstital();
        yield return new WaitForSeconds(1.5f);
        Vehicle.SetActive(true);
        Vehicle_Script.SetActive(true);
        Menu.SetActive(false);
        Loading.SetActive(false);
        StopCoroutine(LetsPlay());
    }

    /// <summary>
    /// UI buttons pass in their own AudioSource.
    /// </summary>
    public void ButtonClick(AudioSource b_audio)
    {
        b_audio.Play();
    }
}
