/*
 * Counts a missile dodge when the player enters a Dodge-tagged trigger.
 */
using UnityEngine;

public class DodgeMissle : MonoBehaviour {

	void OnTriggerEnter (Collider coll)
	{
		if (gameObject.tag == "Dodge" && coll.gameObject.tag=="Player")
		{
			GameManager.instance.jobs.misslesDodged++;
		}
	}

}
