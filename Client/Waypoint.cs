/*
 * Waypoint node linked through prev and next whose point mirrors its local position.
 */
using UnityEngine;
using System;


[System.Serializable]
public class Waypoint : MonoBehaviour 
{
	public			Vector3 	point;
	
	public			Waypoint 	prev;
	public			Waypoint 	next;
		
	public void SetPosition(Vector3 kPt)
	{
		transform.localPosition	= kPt;
		point					= kPt;		
	}
}
