using System;
using UnityEngine;

// Contains all values related to environment collision such as:
// 		platforms
// 		slopes
// 		belts
[Serializable]
public class EnvironmentCollision
{
	public 		bool			sliding						= false;				// used to prevent spamming of the collision

	public	 Vector3			contactPointNormal			= Vector3.zero;
	public 		float			lastPriorityHitFrame		= 0;						// used to compare collision priorities

	public 		bool			nonPriorityCollision		= false;				// if the objects do not have equal priority, this will be set for later comparison

	public 	 	Vector3			terrainCorrection			= Vector3.zero;

	public 	 	Transform		currentSurface			= null;						// current surfaces' transform

	public 	 	Transform		currentBusSurface			= null;						// current prefab surfaces' transform
	public 	 	Transform		currentRopeSurface			= null;						// current prefab surfaces' transform
	public 	 	Transform		currentBeltSurface			= null;						// current prefab surfaces' transform

	public 	 	EpPlatformTrigger	currentPlatform			= null;						// scriptable object of current platform
	public 		Vector3				platformMoveDelta		= Vector3.zero;				// amount of platform movement during one frame
	public 		Vector3				rotatingPlatformOffset	= Vector3.zero;				// extra offset for rotational/bounce platforms
	public 		Vector3				platformPosition		= Vector3.zero;				// last position of the platform for reference
	public 		EpPlatformTrigger.MoveType	platformMoveType;							// bounce platforms require special treatment


	public 	 	EpBeltTrigger		currentBelt				= null;						// scriptable object of current belt
	public 		Vector3				beltMoveDelta			= Vector3.zero;				// amount of belt movement during one frame
	
	public 	 	EpRopeTrigger		currentRope				= null;						// scriptable object of current rope

	public 	 	cnBusMoveController	currentBus				= null;						// scriptable object of current bus
	public 		Vector3				busPosition				= Vector3.zero;				// last position of the bus for reference
	public 		Vector3				busMoveDelta			= Vector3.zero;				// amount of bus movement during one frame
	
	public 	 	EpSlopeTrigger		currentSlope			= null;						// scriptable object of current slope

	private static int	terrainLayer	= -1;


    // calculate the various vectors for platforms
    public void CalculatePlatformVectors ( Transform avatar )
    {
		// All deltas are cleared each call, so a surface that is no longer held contributes no
		// movement this frame.
		platformMoveDelta		= Vector3.zero;
		rotatingPlatformOffset	= Vector3.zero;
		busMoveDelta 			= Vector3.zero;
		beltMoveDelta			= Vector3.zero;

		// figure out the movement vectors
		Vector3		contactDelta;
		
		// if currentplatform exists
		if(currentPlatform != null)
		{
			// Tilting (x and z rotate) platforms skip position tracking, so platformPosition goes stale
			// while one is held.
			if(platformMoveType == EpPlatformTrigger.MoveType.xRotate || platformMoveType == EpPlatformTrigger.MoveType.zRotate)
			{
				// flatten normal and offset rotation platform normal towards up a bit to create a meize
				contactPointNormal.y = 0;
				// With a horizontal normal of length 1 this pushes the character 0.25 outward and
				// keeps 0.9 of the normal, e.g. (1,0,0) gives offset (0.25,0,0).
				rotatingPlatformOffset = contactPointNormal * 0.25f;
				contactPointNormal *= 0.9f;
			}
			else
			{
				// investigate whether the platform has moved since last time
				contactDelta = currentPlatform.transform.position - platformPosition;
				
				// Only follow the platform if the character stood above its last position or the
				// platform moved toward the character; otherwise a platform sliding away
				// underneath would drag it along.
				if(platformPosition.y < avatar.position.y || Vector3.Dot(contactDelta, avatar.position - currentPlatform.transform.position) > 0)
				{
					platformMoveDelta = currentPlatform.transform.position - platformPosition;
				}
				
				platformPosition = currentPlatform.transform.position;
			}
		}
		
		// calculate bus vectors
		Vector3		busContactDelta;
		
		// if currentbus exists
		if(currentBus != null)
		{
			busContactDelta = currentBus.transform.position - busPosition;
			
			if(busPosition.y < avatar.position.y || Vector3.Dot(busContactDelta, avatar.position - currentBus.transform.position) > 0)
			{
				busMoveDelta = currentBus.transform.position - busPosition;
			}
			
			busPosition = currentBus.transform.position;
		}
		
		// Belts behaves a bit differently, hopefully this will improve the problem with the player being significantly faster than the belt speed.
		if(currentBelt != null)
		{
			Waypoint	head	= currentBelt.head;
			Vector3		closestP	= Vector3.zero;
			Vector3		closestN	= Vector3.zero;
			float		distance	= float.MaxValue;
			
			while(head != null)
			{
				Vector3 v2Head = head.transform.position - avatar.position;
				float temp = v2Head.magnitude;
				
				if( distance > temp && head.next != null )
				{
					Vector3 V_P = head.transform.position; 
					Vector3 V_N = head.next.transform.position;
					
					Vector3 V_P2N = V_N-V_P;
					
					v2Head.Normalize();
					V_P2N.Normalize();
					
					// A segment is chosen only when the character lies ahead of its start waypoint
					// along the belt direction; the nearest such start wins, and the last waypoint
					// never starts a segment.
					if( Vector3.Dot(v2Head, V_P2N) < 0f )
					{
						distance = temp;
						
						closestP = V_P;
						closestN = V_N;
					}
				}
				
				head = head.next;
			}
			// If no waypoint segment qualified, closestN and closestP stay zero and the belt delta
			// is zero, so the character is not pushed.
			beltMoveDelta = (closestN-closestP).normalized*currentBelt.speed*Time.deltaTime;
		}
    }

	/// <summary>
	/// Only the terrain correction is cleared; surface, platform, belt, rope and bus references
	/// persist across frames.
	/// </summary>
	public void ResetVariables()
	{
		terrainCorrection = Vector3.zero;
	}

	/// <summary>
	/// While the controller stands on ground steeper than its slope limit (the last contact
	/// normal), the move is pushed down the slope, scaled by slideSpeedModifier, and sliding is set
	/// so that landing is not counted; true while it slides.
	/// </summary>
	public bool HandleSurfaceSliding ( CharacterController controller, float slopeLimit, float slideSpeedModifier, ref Vector3 moveDirection )
	{
		Vector3 n = contactPointNormal.normalized;
		sliding = ((int)controller.collisionFlags & (int)CollisionFlags.CollidedBelow) != 0
			&& n != Vector3.zero && Vector3.Dot(n, Vector3.up) < Mathf.Cos(slopeLimit * Mathf.Deg2Rad);
		if(sliding)
		{
			moveDirection.x += (1f - n.y) * n.x * slideSpeedModifier;
			moveDirection.z += (1f - n.y) * n.z * slideSpeedModifier;
		}
		return sliding;
	}

	public void GetTerrainCorrection ( Vector3 transformPosition, ControllerColliderHit hit )
	{
		if(terrainLayer < 0)
			terrainLayer = LayerMask.NameToLayer("Terrain");
	 	if(hit.gameObject.layer == terrainLayer)
		{
			Vector3 p = hit.point;
			
			// Corrections smaller than 0.1 above the feet are ignored so small terrain bumps do
			// not lift the character every frame.
			if(p.y > (transformPosition.y+0.1f))
			{
				terrainCorrection = Vector3.up * (hit.point.y - transformPosition.y);
			}
		}
	}
	
	// handle platform collision
	public void HandlePlatformCollision ( Transform t )
	{
		nonPriorityCollision  = false;

		
		// figure out if the surface is a new one or
		// if the new one has greater priority
		
		if(currentSurface != null && currentSurface.position.y < t.position.y ||
			!(!(lastPriorityHitFrame < Time.time && currentSurface != t)
			&& currentPlatform))
		{
			// if so, update the current surface transform
			
			lastPriorityHitFrame = Time.time;
			currentSurface = t;
			
			// find the outermost parent (used for awake islands)
			Transform currentParent = t;
			// Climb through parents tagged like the trigger so every child collider resolves to
			// the same root object and its component.
			while(currentParent.parent != null 
				&& currentParent.parent.tag == "EpPlatformTrigger")
			{
				currentParent = currentParent.parent;
			}
			
			// store old position data
			platformPosition			= currentParent.position;
			
			// get scriptable object of the platform
			currentPlatform			= currentParent.GetComponent(typeof(EpPlatformTrigger)) as EpPlatformTrigger;
			platformMoveType		= currentPlatform.moveType;
		}
		else
		{
			// Touching the same surface again in a later frame renews its priority time so a lower
			// surface cannot take over.
			if(lastPriorityHitFrame< Time.time && currentSurface == t)
			{
				lastPriorityHitFrame	= Time.time;
			}
		}
	}
	
	// handle slope collisions
	public bool HandleSlopeCollision ( Transform t )
	{
		nonPriorityCollision = false;


		if( currentSurface != t )
		{
			currentSurface = t;
			
			// find the outermost parent
			Transform currentParent = t;
			while(currentParent.parent != null 
				&& currentParent.parent.tag == "EpSlopeTrigger")
			{
				currentParent = currentParent.parent;
			}
			
			// Returns true only when the resolved root differs from the held slope, so callers
			// react once per new slope rather than per child collider.
			if(currentSlope == null || currentSlope.transform != currentParent)
			{
				currentSlope = currentParent.GetComponent(typeof(EpSlopeTrigger)) as EpSlopeTrigger;
				return true;
			}
		}
		
		return false;
	}

	// handle belt collision
	public bool HandleBeltCollision ( Transform t )
	{
		nonPriorityCollision = false;


		if(currentBeltSurface != t)
		{
			lastPriorityHitFrame = Time.time;
			currentBeltSurface = t;
			
			// find the outermost parent
			Transform currentParent = t;
			while(currentParent.parent != null 
				&& currentParent.parent.tag == "EpBeltTrigger")
			{
				currentParent = currentParent.parent;
			}
						
			if(currentBelt == null || currentBelt.transform != currentParent)
			{
				currentBelt	= currentParent.GetComponent(typeof(EpBeltTrigger)) as EpBeltTrigger;
				return true;
			}
		}
		
		return false;
	}
	
	public bool HandleRopeCollision ( Transform t )
	{
		nonPriorityCollision = false;

		// Unlike the belt, the rope refreshes its priority time on every hit, even from the same
		// surface.
		lastPriorityHitFrame = Time.time;
		
		if( currentRopeSurface != t )
		{
			currentRopeSurface = t;
			
			// find the outermost parent
			Transform currentParent = t;
			while(currentParent.parent != null 
				&& currentParent.parent.tag == "EpRopeTrigger")
			{
				currentParent = currentParent.parent;
			}
			
			if(currentRope == null || currentRope.transform != currentParent)
			{
				currentRope = currentParent.GetComponent(typeof(EpRopeTrigger)) as EpRopeTrigger;
				return true;
			}
		}
		
		return false;
	}

	public void HandleBusCollision ( Transform t )
	{
		nonPriorityCollision  = false;

		
		// figure out if the surface is a new one or
		// if the new one has greater priority
		
		if(currentBusSurface != null && currentBusSurface.position.y < t.position.y ||
			!(!(lastPriorityHitFrame < Time.time && currentBusSurface != t)
			&& currentBus))
		{
			// if so, update the current surface transform
			
			lastPriorityHitFrame = Time.time;
			currentBusSurface = t;
			
			// find the outermost parent (used for awake islands)
			Transform currentParent = t;
			while(currentParent.parent != null 
				&& currentParent.parent.tag == "Bus")
			{
				currentParent = currentParent.parent;
			}
			
			// store old position data
			busPosition			= currentParent.position;
			
			// get scriptable object of the bus
			currentBus			= currentParent.GetComponent(typeof(cnBusMoveController)) as cnBusMoveController;
			
			// currentBus can be null after this when the root has no cnBusMoveController;
			// CalculatePlatformVectors then skips bus movement.
			if(currentBus == null)
				Logger.Log("bus is null");
		}
		else
		{
			if(lastPriorityHitFrame< Time.time && currentBusSurface == t)
			{
				lastPriorityHitFrame	= Time.time;
			}
		}
	}

}
