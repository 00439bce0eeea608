/*
 * Hands every collider entering the trigger to CrashUse, with no tag check.
 */
using UnityEngine;

public class EpRingTrigger : EpTrigger
{
	public enum FCEType
	{
		Cristal = 0,
		Energy,
		Fluid,
		None,
	};

    public FCEType fceType = FCEType.Energy;

	void OnTriggerEnter(Collider hit)
	{
		CrashUse(hit.gameObject);
	}
}
