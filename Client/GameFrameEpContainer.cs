/*
 * Keeps one scene instance that holds registered EpSynchronizer components and answers static
 * calls about triggers laid out per map tile. Awake stores that instance, so each static entry
 * point needs it to have run first. Positions become a tile key through JalvelorLoader, and the
 * key is matched against each synchronizer's parent name; that synchronizer's children are the
 * triggers. Ring work runs as coroutines that handle one child per frame, and the last server time
 * is kept so that late registrants catch up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameFrameEpContainer : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and used by every static method; a second container's Awake overwrites it.
	/// </summary>
	private static GameFrameEpContainer		ms_pEpContainer;
	private ArrayList						epSynchronizers = new ArrayList();
	private ulong							uiServerTime;	
	
	void Awake()
	{ms_pEpContainer = this;}
	void Start () {}
	void Update () {}
	
	#region Public Instance....
	public static void RegisterEpSynchronizer(EpSynchronizer et)
	{ms_pEpContainer.Register(et);}
	
	public static void UnregisterEpSynchronizer(EpSynchronizer et)
	{ms_pEpContainer.Unregister(et);}
	
	public static void SyncEpElement(ulong SvrTime)
	{ms_pEpContainer.StartCoroutine(ms_pEpContainer.Sync(SvrTime));}
	
	public static void InitRings(Rect area, int[] Switchs)
	{ms_pEpContainer.StartCoroutine(ms_pEpContainer.InitRingThread(area, Switchs));}
	
	public static void ResetRings(Vector3 vPos)
	{ms_pEpContainer.StartCoroutine(ms_pEpContainer.ResetRingsThread(vPos));}
		
	public static void ActivateRings(Vector3 vPos)
	{ms_pEpContainer.StartCoroutine(ms_pEpContainer.ActivateRingsThread(vPos));}
	
	public static void DeactivateRings(Vector3 vPos)
	{ms_pEpContainer.StartCoroutine(ms_pEpContainer.DeactivateRingsThread(vPos));}
	
	public static EpTrigger SearchEpElement(Vector3 vPos, EpTrigger.TriggerType type, int iObjID)
	{return ms_pEpContainer.Search(vPos, type, iObjID);}
	#endregion....
	
	
	#region Local Instance....
	private void Register(EpSynchronizer et)
	{
		epSynchronizers.Add(et);
		// A new synchronizer is synced at once with the last time passed to Sync, which is 0
		// before any Sync.
		et.SyncEpElements(uiServerTime);
	}
	
	private void Unregister(EpSynchronizer et)
	{epSynchronizers.Remove(et);}
	
	private IEnumerator Sync(ulong SvrTime)
	{
		// Stored before the loop so that synchronizers registered afterwards get this time in
		// Register.
		uiServerTime = SvrTime;
		for (int i=0, j=epSynchronizers.Count; i<j; i++)
		{((EpSynchronizer)epSynchronizers[i]).SyncEpElements(SvrTime);}
		yield return null;
	}
		
	/// <summary>
	/// Returns the synchronizer's own transform, not the named parent, because the triggers are its
	/// children. The first match in registration order wins, and null means no tile with that name
	/// is registered.
	/// </summary>
	private Transform SearchEpRoot(string name)
	{
		for (int i=0, j=epSynchronizers.Count; i<j; i++)
		{
			if (i < epSynchronizers.Count)
			if (((EpSynchronizer)epSynchronizers[i]).transform.parent)
			if (((EpSynchronizer)epSynchronizers[i]).transform.parent.name == name)
			{return ((EpSynchronizer)epSynchronizers[i]).transform;}			
		}		
		return null;	
	}
		
	private IEnumerator InitRingThread(Rect area, int[] Switchs)
	{
		while (!JalvelorLoader.IsReadyForPlay()) yield return new WaitForSeconds(0.1f);
		
		string key = null;
		// Uses area.x and area.y as the tile's world corner, divided by 512: an area at (1300,
		// 700) gives tile (2, 1).
		if(0 == (int)localized.local)
		{key = JalvelorLoader.GetPrefix((int)area.x / 512, (int)area.y / 512);}
		else
		{key = JalvelorLoader.GetPrefix("Map"+localized.attachFolderNameStr[(int)localized.local], (int)area.x / 512, (int)area.y / 512);}
		Transform epRoot = SearchEpRoot(key);
		if(null == epRoot)
		{
			// One retry after a tenth of a second gives a tile that is still registering a second
			// chance before giving up.
			yield return new WaitForSeconds(0.1f);
			epRoot = SearchEpRoot(key);
			if(null == epRoot)	yield break;
		}
		
		// Active rings are deactivated and numbered from 1 in child order, while rings not active
		// here get no number from this loop. The other ring coroutines act only on triggers with
		// serverId above 0.
		int serverId= 1;
				
		foreach(Transform child in epRoot)
		{	
			if(null == epRoot || null == child)	yield break;
													
			EpTrigger trigger = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			if (trigger && trigger.triggerType == EpTrigger.TriggerType.Ring && trigger.active) 
			{
				trigger.Deactive();
				trigger.serverId = serverId;
				serverId++;
			}			
			// Yielding per child spreads a large tile over many frames. The root can be destroyed
			// meanwhile, which Unity's null comparison reports, so the checks follow each yield.
			yield return 0;
			
			if(null == epRoot)	yield break;
		}				
	} 
	
	private IEnumerator ResetRingsThread(Vector3 vPos)
	{
		while (!JalvelorLoader.IsReadyForPlay()) yield return new WaitForSeconds(0.1f);
		
		
		string epName = null;
		if(0 == (int)localized.local)
		{epName = JalvelorLoader.GetPrefix((int)vPos.x / 512, (int)vPos.z / 512);}
		else
		{epName = JalvelorLoader.GetPrefix("Map"+localized.attachFolderNameStr[(int)localized.local], (int)vPos.x / 512, (int)vPos.z / 512);}
		Transform epRoot = SearchEpRoot(epName);
		if(null == epRoot)
		{
			yield return new WaitForSeconds(0.1f);
			epRoot = SearchEpRoot(epName);
			if(null == epRoot)	yield break;
		}
						
		foreach(Transform child in epRoot)
		{
			if(null == epRoot || null == child)	yield break;
			
			EpTrigger trigger = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			// Only rings with a positive serverId, such as those numbered by InitRings, are turned
			// off.
			if (trigger && trigger.triggerType == EpTrigger.TriggerType.Ring && trigger.serverId > 0) 
			{
				trigger.Deactive();
			}
			
			yield return 0;
			
			if(null == epRoot)	yield break;			
		}		
	}
	
	private IEnumerator ActivateRingsThread(Vector3 vPos)
	{
		// Unlike Reset and Init, this neither waits for the loader nor retries: a tile whose course is
		// not registered (or that has none) is left as it is.
		Transform epRoot = null;
		if(0 == (int)localized.local)
		{epRoot = SearchEpRoot(JalvelorLoader.GetPrefix((int)vPos.x / 512, (int)vPos.z / 512));}
		else
		{epRoot = SearchEpRoot(JalvelorLoader.GetPrefix("Map"+localized.attachFolderNameStr[(int)localized.local], (int)vPos.x / 512, (int)vPos.z / 512));}						
		if(null == epRoot)	yield break;
		foreach(Transform child in epRoot)
		{
			if(null == epRoot || null == child)	yield break;
			
			EpTrigger trigger = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			if (trigger && trigger.triggerType == EpTrigger.TriggerType.Ring && trigger.serverId > 0) 
			{
				// Uses the same filter as the reset, but switches the rings on.
				trigger.Active();
			}
			
			yield return 0;
			
			if(null == epRoot)	yield break;
		}
	}
	
	private IEnumerator DeactivateRingsThread(Vector3 vPos)
	{
		Transform epRoot = null;
		if(0 == (int)localized.local)
		{epRoot = SearchEpRoot(JalvelorLoader.GetPrefix((int)vPos.x / 512, (int)vPos.z / 512));}
		else
		{epRoot = SearchEpRoot(JalvelorLoader.GetPrefix("Map"+localized.attachFolderNameStr[(int)localized.local], (int)vPos.x / 512, (int)vPos.z / 512));}						
		if(null == epRoot)	yield break;
		foreach(Transform child in epRoot)
		{
			if(null == epRoot || null == child)	yield break;
			
			EpTrigger trigger = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			if (trigger && trigger.triggerType == EpTrigger.TriggerType.Ring && trigger.serverId > 0) 
			{
				trigger.Deactive();
			}
			
			yield return 0;
			
			if(null == epRoot)	yield break;		
		}
	}
		
	/// <summary>
	/// Runs synchronously and returns the first child trigger whose type and objectId both match,
	/// or null when the tile or the trigger is not found.
	/// </summary>
	private EpTrigger Search(Vector3 vPos, EpTrigger.TriggerType type, int iObjID)
	{
		Transform epRoot = null;
		if(0 == (int)localized.local)
		{epRoot = SearchEpRoot(JalvelorLoader.GetPrefix((int)vPos.x / 512, (int)vPos.z / 512));}
		else
		{epRoot = SearchEpRoot(JalvelorLoader.GetPrefix("Map"+localized.attachFolderNameStr[(int)localized.local], (int)vPos.x / 512, (int)vPos.z / 512));}										
		if(null == epRoot)	return null;
		foreach(Transform child in epRoot)
		{
			EpTrigger trigger = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			if (trigger && trigger.triggerType == type && trigger.objectId == iObjID) {return trigger;}			
		}
		
		return null;
	}
	#endregion....
}
