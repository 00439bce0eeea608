/*
 * Passes the object of each collider entering the trigger to the inherited CrashUse.
 */
using UnityEngine;

public class EpJumppadTrigger : EpTrigger {
	public float addPower;

	void OnTriggerEnter(Collider hit)
	{
		CrashUse(hit.gameObject);
	}
}
