/*
 * Zipline trigger storing endpoints and speed; passes player enter and exit to the base
 * interaction hooks.
 */
using UnityEngine;

public class EpZiplineTrigger : EpTrigger {
	public Vector3 from;
	public Vector3 to;
	public float velocity;
	
	void OnTriggerEnter(Collider hit) {
		if (hit.gameObject.tag == "Player") {
			UseTriggerEnter(hit);
		}
	}
	
	void OnTriggerExit(Collider hit) {
		if (hit.gameObject.tag == "Player"){
			UseTriggerExit(hit);
		}
	}
}
