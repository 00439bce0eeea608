/*
 * Adds trap tuning values, attack interval and attack power, to a trigger.
 */
using UnityEngine;

public class EpTrapTrigger : EpTrigger {
	public float attackInterval;
	public float attackPower;
}
