/*
 * Enables the linked behaviour only while this object's renderer is visible to a camera.
 */
using UnityEngine;

public class VisibleSwitch : MonoBehaviour {
	public MonoBehaviour switchable;

	void OnBecameVisible(){
		if (switchable){
			switchable.enabled = true;
		}		
	}
	
	void OnBecameInvisible(){
		if (switchable){
			switchable.enabled = false;
		}		
	}
}
