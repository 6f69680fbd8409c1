using UnityEngine;

public class RoadTrigger : MonoBehaviour {

	// reuse the road when a trigger is passed
	void OnTriggerEnter(Collider coll)
	{
		// Only objects tagged "NoPlayer" recycle the road, so the player's own car never triggers
		// it.
		if (coll.gameObject.tag == "NoPlayer") {			
			ObjectPooling.Instance.Reuse();		
		}
	}
}
