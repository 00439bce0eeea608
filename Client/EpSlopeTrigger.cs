/*
 * Passes trigger entry from objects tagged Player to UseTriggerEnter; exits are not handled here.
 */
using UnityEngine;

public class EpSlopeTrigger : EpTrigger
{
	public float speed = 30;
	public int waypointCount = 0;

	public Waypoint head;
	public Waypoint tail;

	void OnTriggerEnter(Collider hit)
	{
        if (hit.gameObject.tag == "Player")
		{
			UseTriggerEnter(hit);
		}	
	}
}
