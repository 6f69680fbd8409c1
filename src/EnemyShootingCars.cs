/*
 * Fires bullets from a spawn point at a fixed interval once an object tagged Player exists. Update
 * calls Shoot every frame, and a shot sets hasBulletTime and starts WaitForShoot. That coroutine
 * clears the flag after bulletSpawnTime seconds, so one bullet leaves per interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShootingCars : MonoBehaviour
{
    public GameObject bullets;                                                        
    public Transform bulletSpawnPoint;                                                
    public float bulletSpawnTime;                                                     
    public float bulletSpeed;                                                         
    /// <summary>
    /// Built once in Awake, so changing bulletSpawnTime later does not alter the interval.
    /// </summary>
    WaitForSeconds wfsBullet;                                                         
    bool hasBulletTime;                                                               
    GameObject player;                                                                
    
    private void Awake()
    {
        wfsBullet = new WaitForSeconds(bulletSpawnTime);
    }

    private void Update()
    {
        Shoot();
    }

    private void Shoot()
    {
        if (!player) {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        if (!hasBulletTime && player) {
            GameObject bullet = Instantiate(bullets, bulletSpawnPoint.transform.position, bulletSpawnPoint.transform.rotation);
            // A single push along +Z scaled by fixedDeltaTime: bulletSpeed 1000 at a 0.02 step
            // gives 20.
            bullet.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, bulletSpeed * Time.fixedDeltaTime), ForceMode.Acceleration);
            hasBulletTime = true;
            StartCoroutine(WaitForShoot());
        }
    }

    private IEnumerator WaitForShoot()
    {
        yield return wfsBullet;
        hasBulletTime = false;
    }
}
