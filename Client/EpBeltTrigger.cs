/*
 * Holds belt settings on an EpTrigger: speed, waypoint count, head and tail waypoints.
 */
using UnityEngine;

public class EpBeltTrigger : EpTrigger {
	public float speed;
	public int waypointCount;
	public Waypoint head;
	public Waypoint tail;
}
