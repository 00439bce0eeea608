/*
 * Hides every renderer except its own at start and shows or hides them on request. Each frame it
 * eases the first child's scale toward 0.5 while the pay-zone flag is set, and toward 1 otherwise.
 */
using UnityEngine;

public class FusionStar : MonoBehaviour 
{
	bool	bPayZone = false;

	Vector3 axis = Vector3.up + Vector3.right * 0.5f;
	float speed = 0.2f;
	
	void Start()
	{
		foreach(Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			if(r != renderer)
			{
				r.enabled = false;
				r.transform.localPosition = new Vector3(0f, 8f, 12f);
			}
		}
	}

	void TurnOn()
	{
		foreach(Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			if(r != renderer)
			{
				r.enabled = true;
			}
		}
	}
	
	void TurnOff()
	{
		foreach(Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			if(r != renderer)
			{
				r.enabled = false;
			}
		}
		
	}
	
	void SetPayZoneFlag(bool bFlag)
	{
		bPayZone = bFlag;
	}


	void LateUpdate () 
	{
		// An angle of zero gives the identity, so any rotation is cleared every frame.
		transform.rotation = Quaternion.AngleAxis(0.0f, axis);
		
		if (bPayZone)
		{
			Vector3 v = transform.GetChild(0).localScale;
			// Each frame moves the scale a fraction deltaTime toward its target. For example, 1
			// with deltaTime 0.1 and target 0.5 becomes 0.95.
			float v1 = v.x*(1.0f - Time.deltaTime) + 0.5f*Time.deltaTime;
			transform.GetChild(0).localScale = Vector3.one*v1;
		}
		else
		{
			Vector3 v = transform.GetChild(0).localScale;
			float v1 = v.x*(1.0f - Time.deltaTime) + 1.0f*Time.deltaTime;
			transform.GetChild(0).localScale = Vector3.one*v1;
		}
	}	
}
