/*
 * Passes enter and exit trigger events from objects tagged Player to the inherited handlers; the
 * power and rotation settings are not read here.
 */
using UnityEngine;

public class EpLauncherTrigger : EpTrigger
{
	public float minPower = 5;
	public float maxPower = 10;
	
	public Vector3 initRotate;
	public Vector3 maxRotate;
	
	void OnTriggerEnter(Collider hit)
	{
        if (hit.gameObject.tag == "Player")
		{
			UseTriggerEnter(hit);
		}	
	}
	
	void OnTriggerExit(Collider hit)
	{
        if (hit.gameObject.tag == "Player")
		{
			UseTriggerExit(hit);
		}
	}
}
