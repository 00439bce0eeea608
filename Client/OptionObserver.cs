using System.Collections;
using UnityEngine;
// everyone who needs to be notified that a significant change in an option
// has occurred (like terrain detail, shadows, lighting) should add itself as an
// observer here using RegisterForNotifications which notifies the object if
// NotifySettingChange() is called.
public class OptionObserver
{
	/// <summary>
	/// Holds GameObjects; destroyed ones compare equal to null through Unity's overloaded operator
	/// and are pruned lazily.
	/// </summary>
	static ArrayList interestedInChanges = new ArrayList();
	
	static int notifyCount = 0;
	/// <summary>
	/// Registering also applies the current render options at once, so a late joiner starts in
	/// sync.
	/// </summary>
	public static void RegisterForNotifications(GameObject addGO)
	{
		interestedInChanges.Add(addGO);
		
		// TerrainDetailManager takes precedence, then ActorShadowCaster, then any
		// SetupRenderOptions receiver by message.
		TerrainDetailManager tdm = addGO.GetComponent(typeof(TerrainDetailManager)) as TerrainDetailManager;
		if (tdm)
		{
			tdm.SetupRenderOptions();
		}
		else
		{
			ActorShadowCaster asc = addGO.GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster;
			if (asc)
			{
				asc.SetupRenderOptions();
			}
			else
			{
				addGO.SendMessage("SetupRenderOptions",SendMessageOptions.DontRequireReceiver);	
			}
		}
		
		// to avoid memleaks from un-removed gameobjects
		notifyCount++;
		// Dead entries are swept every 1000th registration; the loop runs backward so RemoveAt
		// does not skip items.
		if (notifyCount%1000 == 0)
		{
			Logger.Log("OptionObserver Garbage Collect");
			for(int i=interestedInChanges.Count-1;i>=0;i--)
			{
				GameObject g = (GameObject) interestedInChanges[i];
				if (g==null)
				{
					interestedInChanges.RemoveAt(i);
				}
			}
		}
	}
	
	// tells everyone who's registered
	// that their should reset themselves--this
	// is used for things that are very CPU intensive to initialize, such as
	// terrain detail.
	public static void NotifySettingChange()
	{
		ArrayList removeList = new ArrayList();
		
		// The count is taken once; a callback that shrinks the list makes the index check below
		// break early, and entries added during the pass are not notified.
		int count = interestedInChanges.Count;
		for(int i=0;i<count;i++)
		{
			if (i>=interestedInChanges.Count)
			{
				break; // don't continue if the collection was modified by actions below
			}
			
			GameObject go = (GameObject)interestedInChanges[i];
			if (go == null)
			{
				// Destroyed objects are gathered and removed after the loop so indices stay valid
				// during iteration.
				removeList.Add(go);
				continue;
			}
			
			TerrainDetailManager tdm = go.GetComponent(typeof(TerrainDetailManager)) as TerrainDetailManager;
			if (tdm)
			{
				tdm.SetupRenderOptions();
			}
			else
			{
				ActorShadowCaster asc = go.GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster;
				if (asc)
				{
					asc.SetupRenderOptions();
				}
				else
				{
					go.SendMessage("SetupRenderOptions",SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		foreach(GameObject go2 in removeList)
		{
			interestedInChanges.Remove(go2);	
		}
	}
}
