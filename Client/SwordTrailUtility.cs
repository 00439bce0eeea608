/*
 * Finds marker transforms under a root by name and adds a SwordTrailController for each top and
 * bottom pair. The search also destroys any existing trail objects it meets, so a later call
 * replaces old trails. Markers pair by the number in the last two characters of their names: an
 * odd number is a top, and the next number is its bottom.
 */
using UnityEngine;
using System;

public class SwordTrailUtility {
	/// <summary>
	/// Shared results buffer; FindTransfomrByNameInChildren resets it on each call.
	/// </summary>
	static Transform[] hits = new Transform[0];
	public static Transform[] FindTransfomrByNameInChildren(string name, Transform t)
	{
		hits = new Transform[0];
		FindTransformsByNameRecursively(name, t);
		return hits;
	}
	
	static void FindTransformsByNameRecursively(string name, Transform t)
	{
		SwordTrailController swordTrail = t.GetComponent(typeof(SwordTrailController)) as SwordTrailController;
		// Destroy is deferred to the end of the frame. The object's children are not searched, so
		// trail objects never count as markers.
		if(swordTrail)
		{
			UnityEngine.Object.Destroy(swordTrail.gameObject);

			return;
		}
		
		if (t.name.Contains(name))
			AddTransformTohits(t);
			
		foreach (Transform a in t)
		{
			FindTransformsByNameRecursively(name, a);
		}
		
		return;	
	}
	
	static void AddTransformTohits(Transform t)
	{
		// Grows the array by one, copying the old entries, each time a match is added.
		Transform[] newhits = new Transform[hits.Length +1];
		
		for(int i=0; i < hits.Length; i++) {
			newhits[i] = hits[i];
		}
		newhits[hits.Length] = t;
		
		hits = newhits;
	}	
	
	/*
	 * 
	 * emitFromStart : 시작과 함께 emit 할 것인지.. true로 설정하면 칼에서 sword가 분리되어 보일 수 있음
	 * 
	 * */
	public static void SetSwordTrails(Transform rootObjectToSearch, string hitCriteria, bool emitFromStart)
	{
		cnAvatarAnimation AvatarAnimation = rootObjectToSearch.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
 
		Transform[] swordSlashTransforms = FindTransfomrByNameInChildren(hitCriteria, rootObjectToSearch);

		if (swordSlashTransforms.Length > 0) {
			
			for(int Trash_Index = 0; Trash_Index < swordSlashTransforms.Length; Trash_Index++)
			{
				Transform topObj = null;
				Transform bottomObj = null;
				int slashNumber = -1;

				// Every matched name must end in two digits. A shorter name makes Substring throw,
				// and non-digits make Convert.ToInt32 throw. For example, "Slash01" is a top and
				// pairs with "Slash02".
				slashNumber = System.Convert.ToInt32(swordSlashTransforms[Trash_Index].name.Substring(swordSlashTransforms[Trash_Index].name.Length-2,2));

				if (slashNumber % 2 != 1)
					continue;

				topObj = swordSlashTransforms[Trash_Index];

				foreach(Transform a in swordSlashTransforms)
				{
					int nextObjectSlashNumber = System.Convert.ToInt32(a.name.Substring(a.name.Length-2,2));
					
					// If several names carry the next number, the last one in the search order
					// becomes the bottom.
					if(nextObjectSlashNumber == slashNumber+1)
					{
						bottomObj = a;
					}
				}

				if(bottomObj == null)
				{
					Logger.LogError("No Sequential Stag found to Top Stag "+slashNumber);
				}
				else
				{
					// Create a new gameobject
					// rename it
					// set it's parent to the same parent as the Slash_Mesh it will be trailing
					// add SwordTrail component to it
					// set it's points
					GameObject t = new GameObject("SwordTrail " + ((float)(Trash_Index / 2.0f + 1)));
					SwordTrailController stc = t.AddComponent(typeof(SwordTrailController)) as SwordTrailController;

					if(AvatarAnimation != null)
					{
						// The avatar keeps only the most recently created trail.
						AvatarAnimation.swordTrail = stc;
					}

					t.transform.parent = rootObjectToSearch;
					stc.topPoint = topObj;
					stc.bottomPoint = bottomObj;
					stc.Init(emitFromStart);
				
				}
			}

		}
					
	}
}
