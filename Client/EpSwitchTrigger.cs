/*
 * On start, finds the target trigger by objectId when targetElementId is nonzero, then applies
 * switchedOn through SwitchOn or SwitchOff. Enter and exit events from objects tagged Player go to
 * the inherited handlers.
 */
using UnityEngine;

public class EpSwitchTrigger : EpTrigger
{
	public EpTrigger targetElementTrigger;
	public int targetElementId = 0;
	
	void Start()
	{
		if (targetElementId != 0)
		{
			Object[] trArray = Object.FindObjectsOfType(typeof(EpTrigger));
			foreach (EpTrigger tr in trArray)
			{
				if (tr.objectId == targetElementId)
				{
					targetElementTrigger = tr;
					break;
				}
			}
		}

		CheckSwitch();
	}

	public void CheckSwitch()
	{
		if (switchedOn)
			SwitchOn();
		else
			SwitchOff();		
	}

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
