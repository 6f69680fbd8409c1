/*
 * Spawns obstacles from the race clock in GameManager.instance. After 10 seconds, each cycle of
 * hurdleTime seconds picks either a rocket wave or a hurdle. A rocket wave lights warning lanes at
 * once and fires rockets from the matching spawn points 0.25 s later. The lanes are hidden again
 * about half a second into each cycle, and the cycle timer keeps its fractional remainder between
 * cycles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaneRocketSpawning : MonoBehaviour
{
    public GameObject[] lanes;                                                      
    public GameObject[] rocketSpawning;                                             
    public GameObject[] hurdleSpawning;                                             
    public GameObject rocket;                                                       
    public float rocketSpeed;                                                       
    public float waitRocketLaneTime;                                                
    public float waitHurdleTime;                                                    
    float laneRocketTime;                                                           
    float laneHurdleTime;                                                           
    float hurdleStartingTime;                                                       
    float rocketOrHurdle;                                                           
    int time;                                                                       
    int hurdleTime;                                                                 
    public Transform[] hurdleTransform;                                             
    int laneLimit;                                                                  
    
    private void Start()
    {
        // Starts at 6 s per cycle and hides any lanes left active in the scene.
        hurdleTime = 6;
        for (int i = 0; i < lanes.Length; i++) {
            if (lanes[i].activeInHierarchy) {
                lanes[i].SetActive(false);
            }
        }
    }

    private void Update()
    {
        time = (int)GameManager.instance.time;
        // Cycle length is 6 s from 10 to 60 s of race time and 4 s after 60; at exactly 60 the
        // previous value stays.
        if (GameManager.instance.time > 10 && GameManager.instance.time < 60) {
            hurdleTime = 6;
        } else if (GameManager.instance.time > 60) {
            hurdleTime = 4;
        }

        if (GameManager.instance.time > 10f) {
            hurdleStartingTime += Time.deltaTime;
            // Fires when the whole seconds of the accumulator equal the cycle length, e.g. 6.02
            // with hurdleTime 6.
            if ((int)hurdleStartingTime == hurdleTime) {

                // The integer Range excludes its maximum, so this yields 1 or 2 with equal odds.
                rocketOrHurdle = Random.Range(1, 3);
                if (rocketOrHurdle == 1) {
                    LanesAndRocketSpawning();
                } else if (rocketOrHurdle == 2) {
                    HurdlesSpawning();
                }
                // Keeps only the fraction, so 6.02 becomes 0.02 and frame overshoot carries into
                // the next cycle.
                hurdleStartingTime -= (int)hurdleStartingTime;
            }

            LaneAndRocketDisabel();
        }
    }

    void LanesAndRocketSpawning()
    {
        laneRocketTime += Time.deltaTime;

        // Picks 0 to 4; lanes 1 to laneLimit-1 activate, so 0 or 1 gives no lanes and lane 0 is
        // never used.
        laneLimit = Random.Range(0, 5);
        for (int j = 1; j < laneLimit; j++) {
            lanes[j].SetActive(true);
        }
        // Rockets follow 0.25 s after the lane warnings; the coroutine reads the field laneLimit,
        // so a newer wave before then would change its count.
        StartCoroutine(Wait());
        laneRocketTime -= (int)laneRocketTime;
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.25f);
        // Uses the same indexes as the lanes, so rocketSpawning needs at least four entries when
        // laneLimit is 4.
        for (int k = 1; k < laneLimit; k++) {
            GameObject rocketObj = Instantiate(rocket, rocketSpawning[k].transform.position, Quaternion.identity);
            // A single push along +Z scaled by fixedDeltaTime, like the enemy bullets.
            rocketObj.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, rocketSpeed * Time.fixedDeltaTime), ForceMode.Acceleration);
        }
    }

    void LaneAndRocketDisabel()
    {
        // The accumulator was just trimmed to near zero, so the warning lanes stay visible until
        // it passes 0.5 s of scaled time; then every lane is hidden.
        if (hurdleStartingTime > 0.5f) {
            for (int i = 0; i < lanes.Length; i++) {
                if (lanes[i].activeInHierarchy) {
                    lanes[i].SetActive(false);
                }
            }
        }

    }

    void HurdlesSpawning()
    {
        // hurdleTransform is indexed in step with hurdleSpawning, so each prefab has its own spawn
        // point and hurdleTransform must be at least as long.
        int index = Random.Range(0, hurdleSpawning.Length);
        Instantiate(hurdleSpawning[index], hurdleTransform[index].transform.position, Quaternion.identity);              
    }

}
