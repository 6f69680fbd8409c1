/*
 * Runs a race session: it tracks elapsed time and distance, awards five persistent jobs, and
 * handles pause, respawn, restart and scene changes. Update calls GamePlay each frame. GamePlay
 * refreshes the distance readout, re-marks completed jobs through the serializable Jobs object,
 * switches the job panel and time scale from pointer input, and tests each job goal. Progress,
 * cash and diamonds live in PlayerPrefs keys, so they carry over between races and scenes. Start
 * runs StartInitializer, which sets selectedcar, bulletSound and the job texts that GamePlay
 * relies on; other scripts reach the manager through the static instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Serializable so its fields are edited inside the GameManager inspector. The arrays are parallel
/// by job slot: 0 Alive (time), 1 Kill, 2 Distance, 3 Ace and 4 Dodge, matching the PlayerPrefs
/// keys of the same names.
/// </summary>
[System.Serializable]
public class Jobs {          
    public AudioSource jobCompleteSound;                                          
    public Image jobDescriptionBackground;                                        
    /// <summary>
    /// Each entry shows the jobNames text at the same index, so this array must not be longer than
    /// jobNames.
    /// </summary>
    public Text[] jobDiscription;                                                 
    public GameObject[] checkImage;                                               
    public string[] jobNames;                                                     
    public int timeJob;                                                           
    public int enemiesToBeKill;                                                   
    /// <summary>
    /// The hidden counters below are compared with their targets every frame in
    /// GameManager.GamePlay, and a job fires when a counter equals its target.
    /// </summary>
    [HideInInspector]
    public int totalEnemiesKilled;                                                
    public int distanceToBeCovered;                                               
    public int aceToBeCollected;                                                  
    public int dodgeMissles;                                                      
    [HideInInspector]
    public int misslesDodged;                                                     
    public Text jobCompletedTime;                                                 
    public Text jobCompletedKill;                                                 
    public Text jobCompletedDistance;                                             
    public Text jobCompletedAce;                                                  
    public Text jobCompletedDodge;                                                
    public GameObject jobCompletedTimeAnimation;                                  
    public GameObject jobCompletedKillAnimation;                                  
    public GameObject jobCompletedDistanceAnimation;                              
    public GameObject jobCompletedAceAnimation;                                   
    public GameObject jobCompletedDodgeAnimation;                                 
    
    
    /// <summary>
    /// Hides every checkmark and writes the five job texts, then re-shows the checks for jobs that
    /// PlayerPrefs already marks Completed, so completions from earlier races stay visible.
    /// jobNames needs at least five slots. DisableAnimations then hides all completion popups at
    /// race start.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < checkImage.Length; i++) {
            checkImage[i].SetActive(false);
        }

        // Targets are built into the text, e.g. timeJob 30 gives "Stay Alive For 30 Seconds In One
        // race".
        jobNames[0] = "Stay Alive For " + timeJob + " Seconds In One race";
        jobNames[1] = "Kill " + enemiesToBeKill + " Enemies";
        jobNames[2] = "Cover " + distanceToBeCovered + " Meters";
        jobNames[3] = "Collect " + aceToBeCollected + " Ace In One Race";
        jobNames[4] = "Dodge " + dodgeMissles + " Missles From Near In One Race";
        
        for (int i = 0; i < jobDiscription.Length; i++) {
            jobDiscription[i].text = jobNames[i];
        }

        CheckJobCompleted();

        DisableAnimations();
    }

    /// <summary>
    /// Each ReSet method runs at the end of a 2.5 s delay coroutine in GameManager. It calls
    /// Play(0) on the popup's Animator and then hides the popup until the next completion turns it
    /// on.
    /// </summary>
    public void ReSetTimeJobCompletedAnimation()
    {
        jobCompletedTimeAnimation.GetComponent<Animator>().Play(0);
        jobCompletedTimeAnimation.SetActive(false);
    }

    public void ReSetKillJobCompletedAnimation()
    {
        jobCompletedKillAnimation.GetComponent<Animator>().Play(0);
        jobCompletedKillAnimation.SetActive(false);
    }

    public void ReSetDistanceJobCompletedAnimation()
    {
        jobCompletedDistanceAnimation.GetComponent<Animator>().Play(0);
        jobCompletedDistanceAnimation.SetActive(false);
    }

    public void ReSetAceJobCompletedAnimation()
    {
        jobCompletedAceAnimation.GetComponent<Animator>().Play(0);
        jobCompletedAceAnimation.SetActive(false);
    }

    public void ReSetDodgeJobCompletedAnimation()
    {
        jobCompletedDodgeAnimation.GetComponent<Animator>().Play(0);
        jobCompletedDodgeAnimation.SetActive(false);
    }

    /// <summary>
    /// The completion methods only fill the popup text and write the PlayerPrefs key. GameManager
    /// has already set the key and handles the sound, reward and popup.
    /// </summary>
    public void TimeJobCompletion()
    {
        jobCompletedTime.text = "Successfully Stayed Alive For " + timeJob;
        PlayerPrefs.SetString("Alive", "Completed");
    }

    public void EnemiesKilledJob()
    {
        jobCompletedKill.text = "Killed " + enemiesToBeKill + " Successfully";
        PlayerPrefs.SetString("Kill", "Completed");
    }

    public void DistanceCoveredJob()
    {
        jobCompletedDistance.text = "Covered " + distanceToBeCovered + " Meters Successfully";
        PlayerPrefs.SetString("Distance", "Completed");
    }

    public void AceCollected()
    {
        jobCompletedAce.text = "Successfully Collected " + aceToBeCollected + " In One race";
        PlayerPrefs.SetString("Ace", "Completed");
    }

    public void DodgedMissles()
    {
        jobCompletedDodge.text = "Successfully Dodged " + dodgeMissles + " From Near In One race";
        PlayerPrefs.SetString("Dodge", "Completed");
    }

    /// <summary>
    /// Called every frame from GamePlay as well as from Initialize. It only turns checks on, so a
    /// job finished mid-race shows its check in the same frame.
    /// </summary>
    public void CheckJobCompleted()
    {
        if (PlayerPrefs.GetString("Alive") == "Completed") {
            checkImage[0].SetActive(true);
        }

        if (PlayerPrefs.GetString("Kill") == "Completed") {
            checkImage[1].SetActive(true);
        }

        if (PlayerPrefs.GetString("Distance") == "Completed") {
            checkImage[2].SetActive(true);
        }

        if (PlayerPrefs.GetString("Ace") == "Completed") {
            checkImage[3].SetActive(true);
        }

        if (PlayerPrefs.GetString("Dodge") == "Completed") {
            checkImage[4].SetActive(true);
        }
    }

    void DisableAnimations()
    {
        jobCompletedTimeAnimation.SetActive(false);
        jobCompletedKillAnimation.SetActive(false);
        jobCompletedDistanceAnimation.SetActive(false);
        jobCompletedAceAnimation.SetActive(false);
        jobCompletedDodgeAnimation.SetActive(false);
    }
}

public class GameManager : MonoBehaviour
{
    public Jobs jobs;
    public Text timeText;                                                               
    public Text playerMoney;                                                            
    public Text aceCollected;                                                           
    public Text playerDistance;                                                         
    public Text diamondTextForReSapwn;                                                  
    public Text diamondText;                                                            
    public Text resumeText;                                                             
    public AudioSource gamePlaySound;                                                   
    public AudioSource buttonSound;                                                     
    /// <summary>
    /// The number of diamonds a respawn costs, set in StartInitializer.
    /// </summary>
    private int respawnDiamond;                                                         
    /// <summary>
    /// The selected car's first child, found lazily by PlayerDistance. Its distance from its parent
    /// drives both the readout and the distance job.
    /// </summary>
    private GameObject playerObjectForDistancce;                                        
    [HideInInspector]
    public float time;                                                                  
    /// <summary>
    /// Read each frame by ObjectsMovements for Road and HurdleGB objects. GamePlay raises it to 30
    /// after 60 s and to 60 after 180 s.
    /// </summary>
    public int speedOfGame;                                                             
    public GameObject[] car;                                                            
    public GameObject[] roads;                                                          
    [HideInInspector]
    public bool hasResume = true;                                                       
    float resumeTime = 5f;                                                              
    public bool isPressed;                                                              
    /// <summary>
    /// Set by Pause_Fun and cleared by Resume_Fun.
    /// </summary>
    public bool GamePause;                                                              
    /// <summary>
    /// Set true by LevelComplete; once true, the race timer stops.
    /// </summary>
    public bool GameOver;                                                               
    public GameObject pausepannel;                                                      
    public GameObject Loading;                                                          
    public static GameManager instance;                                                 
    public GameObject selectedcar;                                                      
    public bool destroyAllCars;                                                         
    [HideInInspector]
    public bool isResume;                                                               
    /// <summary>
    /// Recorded in SelectedCar; HasResume puts the car back here on respawn.
    /// </summary>
    Vector3 carStartPosition;                                                           
    Vector3[] roadStartPositions;                                                       
    AudioSource bulletSound;                                                            
    
    private void Awake()
    {
        AdmobScript.instance.HideBannerView();

        // Assigned in Awake so that other components can use GameManager.instance from their Start
        // or Update. A second GameManager would replace it.
        instance = this;
    }

    private void Start()
    {
        StartInitializer();
    }

    private void Update()
    {
        GamePlay();
    }

    public void GamePlay()
    {
        PlayerDistance();

        // Runs every frame, so a goal reached this frame shows its check right away.
        jobs.CheckJobCompleted();

        // While hasResume is true, releasing the pointer shows the job panel and slows time to
        // 0.1; holding it down (when not in a respawn prompt) hides it and restores normal speed.
        // Neither happens while the game is paused.
        if (!GamePause && hasResume && Input.GetMouseButtonUp(0)) {
            jobs.jobDescriptionBackground.gameObject.SetActive(true);
            Time.timeScale = 0.1f;
        }
        
        if (!GameOver) {
            // Uses scaled deltaTime, so the timer runs at a tenth of real speed while the job
            // panel holds the scale at 0.1. The (int) cast truncates, so 12.9 shows "12 sec".
            time += Time.deltaTime;
            timeText.text = ((int)time).ToString() + " sec";
        }

        // Holding the pointer anywhere restores full speed. This also ends the slowed start that
        // StartInitializer leaves in place.
        if (!GamePause && !isResume && Input.GetMouseButton(0)) {
            jobs.jobDescriptionBackground.gameObject.SetActive(false);
            Time.timeScale = 1f;
        }

        //Time Completion
        if ((int)time == jobs.timeJob && PlayerPrefs.GetString("Alive") != "Completed") {
            PlayerPrefs.SetString("Alive", "Completed");
            jobs.TimeJobCompletion();
            jobs.jobCompletedTimeAnimation.SetActive(true);
            jobs.jobCompleteSound.Play();
            // Each job pays 100 cash and 5 diamonds.
            GiveCashAndDiamond();
            // The popup is hidden after 2.5 s of scaled time, which is 25 real seconds if the time
            // scale is 0.1.
            StartCoroutine(TimeJobsCompletion());
        }

        //Kill Completion
        if (jobs.totalEnemiesKilled == jobs.enemiesToBeKill && PlayerPrefs.GetString("Kill") != "Completed") {
            PlayerPrefs.SetString("Kill", "Completed");
            jobs.EnemiesKilledJob();
            jobs.jobCompletedKillAnimation.SetActive(true);
            jobs.jobCompleteSound.Play();
            GiveCashAndDiamond();
            StartCoroutine(KillJobsCompletion());
        }

        // Distance completion
        if (playerObjectForDistancce && PlayerPrefs.GetString("Distance") != "Completed" && ((int)Vector3.Distance(playerObjectForDistancce.transform.parent.transform.position, playerObjectForDistancce.transform.position) >= jobs.distanceToBeCovered)) {
            PlayerPrefs.SetString("Distance", "Completed");
            jobs.DistanceCoveredJob();
            jobs.jobCompletedDistanceAnimation.SetActive(true);
            jobs.jobCompleteSound.Play();
            GiveCashAndDiamond();
            StartCoroutine(DistanceJobsCompletion());
        }

        //Ace Collection Completion
        if (PlayerPrefs.GetInt("Card") == jobs.aceToBeCollected && PlayerPrefs.GetString("Ace") != "Completed") {
            PlayerPrefs.SetString("Ace", "Completed");
            jobs.AceCollected();
            jobs.jobCompletedAceAnimation.SetActive(true);
            jobs.jobCompleteSound.Play();
            GiveCashAndDiamond();
            StartCoroutine(AceJobsCompletion());
        }

        //Dodge Mmissle Completion
        if (jobs.misslesDodged == jobs.dodgeMissles && PlayerPrefs.GetString("Dodge") != "Completed") {
            PlayerPrefs.SetString("Dodge", "Completed");
            jobs.DodgedMissles();
            jobs.jobCompletedDodgeAnimation.SetActive(true);
            jobs.jobCompleteSound.Play();
            GiveCashAndDiamond();
            StartCoroutine(DodgeJobsCompletion());
        }

        // The thresholds use whole seconds: 61 to 180 gives 30, and 181 onward gives 60. Up to 60
        // the inspector value stays.
        if ((int)time > 180) {
            speedOfGame = 60;
        } else if ((int)time > 60) {
            speedOfGame = 30;
        }
    }

    private IEnumerator TimeJobsCompletion()
    {
        yield return new WaitForSeconds(2.5f);
        jobs.ReSetTimeJobCompletedAnimation();
    }

    private IEnumerator KillJobsCompletion()
    {
        yield return new WaitForSeconds(2.5f);
        jobs.ReSetKillJobCompletedAnimation();
    }

    private IEnumerator DistanceJobsCompletion()
    {
        yield return new WaitForSeconds(2.5f);
        jobs.ReSetDistanceJobCompletedAnimation();
    }

    private IEnumerator AceJobsCompletion()
    {
        yield return new WaitForSeconds(2.5f);
        jobs.ReSetAceJobCompletedAnimation();
    }

    private IEnumerator DodgeJobsCompletion()
    {
        yield return new WaitForSeconds(2.5f);
        jobs.ReSetDodgeJobCompletedAnimation();
    }

    /// <summary>
    /// Slows time to 0.5 and saves the outcome and the whole seconds for the GameOver scene. That
    /// scene loads after 3 scaled seconds, which is 6 real seconds at this scale. Setting GameOver
    /// here stops the timer.
    /// </summary>
    public void LevelComplete()
    {
        GameOver = true;
        Time.timeScale = 0.5f;
        PlayerPrefs.SetString("GameOver", "Completed");
        PlayerPrefs.SetInt("Time", (int)time);
        StartCoroutine(Complete());
    }

    /// <summary>
    /// Saves "TimeUp" as the outcome and leaves GameOver as it is, so the timer keeps counting
    /// during the 3 s delay.
    /// </summary>
    public void LevelFailed()
    {
        Time.timeScale = 0.5f;
        PlayerPrefs.SetString("GameOver", "TimeUp");
        PlayerPrefs.SetInt("Time", (int)time);
        StartCoroutine(Complete());
    }

    IEnumerator Complete()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("GameOver");
    }

    public void Pause_Fun()
    {
        // Uses a tiny non-zero scale rather than 0, so WaitForSeconds coroutines started before
        // the pause still advance, only very slowly.
        Time.timeScale = 0.0003f;
        GamePause = true;
        pausepannel.SetActive(true);
    }

    /// <summary>
    /// The time scale is reset to 1 first, so the 1.5 s wait in MenuWait passes in real time while
    /// the loading panel shows.
    /// </summary>
    public void Menu_Fun()
    {
        UnityAdsHelper.ShowAd();
        buttonSound.Play();
        Time.timeScale = 1;
        Loading.SetActive(true);
        StartCoroutine(MenuWait());
    }

    IEnumerator MenuWait()
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("Menu");
    }

    public void Resume_Fun()
    {
        GamePause = false;
        Time.timeScale = 1;
        pausepannel.SetActive(false);
    }

    /// <summary>
    /// Reloads GamePlay after a 2 s wait at full speed. The reloaded scene's StartInitializer then
    /// resets the per-race state.
    /// </summary>
    public void Restart_Fun()
    {
        AdmobScript.instance.ShowInterstital();
        buttonSound.Play();
        Time.timeScale = 1;
        Loading.SetActive(true);
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("GamePlay");
    }

    /// <summary>
    /// The last time scale set here is 0.1, which overrides the earlier 1, so the race opens slowed
    /// until the player holds the pointer. bulletSound needs an object tagged BulletSound in the
    /// scene. Card is reset before jobs.Initialize, so the checks and goals see a count of 0.
    /// </summary>
    void StartInitializer()
    {
        if (!gamePlaySound.isPlaying) {
            gamePlaySound.Play();
        }

        bulletSound = GameObject.FindGameObjectWithTag("BulletSound").GetComponent<AudioSource>();
        Time.timeScale = 1;
        // Fixed respawn cost, which HasResume checks and subtracts.
        respawnDiamond = 5;
        diamondTextForReSapwn.text = respawnDiamond.ToString();
        diamondText.text = PlayerPrefs.GetInt("Diamond").ToString();
        // Stores each road's starting position, one slot per entry in roads.
        roadStartPositions = new Vector3[roads.Length];
        for (int i = 0; i < roads.Length; i++) {
            roadStartPositions[i] = roads[i].transform.position;
        }
        hasResume = true;
        PlayerPrefs.SetInt("Card", 0);
        jobs.Initialize();
        Time.timeScale = 0.1f;
        SelectedCar();
        // LevelCash is zeroed for the new race.
        PlayerPrefs.SetInt("LevelCash", 0);
    }

    /// <summary>
    /// SlectedVehicle is stored one-based: 1 picks car[0] and 3 picks car[2], so the value must be
    /// between 1 and car.Length.
    /// </summary>
    void SelectedCar()
    {
        int index = PlayerPrefs.GetInt("SlectedVehicle");
        selectedcar = car[index - 1];
        selectedcar.SetActive(true); 
        carStartPosition = selectedcar.transform.position;
    }

    /// <summary>
    /// Adds one to the persistent Cash on each call and shows the new total.
    /// </summary>
    public void PlayerMoney()
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 1);
        playerMoney.text = PlayerPrefs.GetInt("Cash").ToString();
    }

    /// <summary>
    /// Increments the per-race Card count that the ace job compares against, and shows the new
    /// count.
    /// </summary>
    public void AceCollected()
    {
        PlayerPrefs.SetInt("Card", PlayerPrefs.GetInt("Card") + 1);
        aceCollected.text = PlayerPrefs.GetInt("Card").ToString();
    }

    /// <summary>
    /// Finds the selected car's first child once, then shows its distance from its parent in whole
    /// meters every frame. It needs selectedcar, which StartInitializer sets before the first
    /// Update.
    /// </summary>
    void PlayerDistance()
    {
        if (!playerObjectForDistancce) {
            playerObjectForDistancce = selectedcar.transform.GetChild(0).gameObject;
        }

        if (playerObjectForDistancce) {
            int distance = (int)Vector3.Distance(playerObjectForDistancce.transform.parent.transform.position, playerObjectForDistancce.transform.position);
            playerDistance.text = distance.ToString();
        }
    }

    /// <summary>
    /// A flat reward per completed job: 100 cash and 5 diamonds, which equals the respawn cost.
    /// </summary>
    void GiveCashAndDiamond()
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
        PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") + 5);
        diamondText.text = PlayerPrefs.GetInt("Diamond").ToString();
    }

    /// <summary>
    /// Opens the respawn prompt and stops the bullet sound. It clears hasResume so pointer-up
    /// cannot reopen the job panel, sets isResume so holding the pointer cannot restore speed, and
    /// slows time to 0.01 until HasResume succeeds.
    /// </summary>
    public void ResumeOrGameOver()
    {
        AdmobScript.instance.ShowInterstital();
        buttonSound.Play();
        bulletSound.Stop();
        hasResume = false;
        isResume = true;
        Time.timeScale = 0.01f;
        jobs.jobDescriptionBackground.gameObject.SetActive(false);
        diamondTextForReSapwn.transform.parent.gameObject.SetActive(true);
        diamondText.text = PlayerPrefs.GetInt("Diamond").ToString();
    }

    /// <summary>
    /// Charges respawnDiamond only when the balance covers it: 12 diamonds become 7 and 5 become 0,
    /// while 4 stay 4 and the prompt stays open. On success it clears the respawn flags, removes a
    /// HurdleGB object, returns the car to its start and resumes full speed. The diamond readout
    /// refreshes either way.
    /// </summary>
    public void HasResume()
    {
        if (PlayerPrefs.GetInt("Diamond") > respawnDiamond || PlayerPrefs.GetInt("Diamond") == respawnDiamond) {
            PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") - respawnDiamond);
            hasResume = true;
            isResume = false;            
            diamondTextForReSapwn.transform.parent.gameObject.SetActive(false);
            // Removes one HurdleGB object per respawn: the one that the tag search returns.
            if (GameObject.FindGameObjectWithTag("HurdleGB")) {
                Destroy(GameObject.FindGameObjectWithTag("HurdleGB"));
            }

            selectedcar.SetActive(true);
            selectedcar.transform.position = carStartPosition;

            bulletSound.Play();
            Time.timeScale = 1f;

        }

        diamondText.text = PlayerPrefs.GetInt("Diamond").ToString();
    }

    /// <summary>
    /// Lets UI buttons play whichever AudioSource is passed in.
    /// </summary>
    public void ButtonClick(AudioSource b_audio)
    {
        b_audio.Play();
    }
}
