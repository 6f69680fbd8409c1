/*
 * Recycles road pieces in a fixed rotation, with the list holding the roads in inspector order.
 * Each Reuse call takes the front piece and waits timeForNextSpawn. It then places that piece 50
 * units along -Z from the piece now last and appends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooling : MonoBehaviour
{
    public GameObject[] roads;                                                          
    public float timeForNextSpawn;                                                      
    static ObjectPooling instance;                                                      
    WaitForSeconds wfs;                                                                 
    List<GameObject> list = new List<GameObject>();                                     
    public static ObjectPooling Instance
    {
        get
        {
            // Found lazily on first access, since Awake does not assign it.
            if (instance == null) {
                instance = FindObjectOfType<ObjectPooling>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        wfs = new WaitForSeconds(timeForNextSpawn);
    }

    private void Start()
    {
        for (int i = 0; i < roads.Length; i++) {
            list.Add(roads[i]);
        }
    }

    public void Reuse()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        GameObject road = list[0];
        // Removed before the wait, so a second Reuse during the delay takes the next road.
        list.RemoveAt(0);
        yield return wfs;
        // Needs at least one other road in the list; the recycled piece goes 50 units behind the
        // last one.
        road.transform.position = list[list.Count - 1].transform.position + new Vector3(0, 0, -50f);
        list.Add(road);
    }
}
