/*
 * Keeps EP map elements on the client in step with server state. Each instance registers with
 * GameFrameEpContainer on Awake and unregisters on disable. It holds a list of platform and door
 * triggers, and each SyncEpElements call replays the latest accumulated time into every one of
 * them. The static helpers find a map tile's root object from a world position, look up its
 * _EpElements child, and then number, reset, show, hide or search the rings, switches and other
 * triggers under it. InitRings hands out ring and switch serverIds starting at 1, and
 * Activate/DeactivateRings only touch rings with a positive id, so InitRings has to run first.
 */
using UnityEngine;
using System.Collections;

public class EpSynchronizer : MonoBehaviour{
	/// <summary>
	/// Last accumulated time received by SyncEpElements; newly added triggers are initialised with
	/// it, and it is zero before the first sync.
	/// </summary>
	private ulong uiTime;
	
	private ArrayList epTriggers = new ArrayList();
	
	void Awake(){
		GameFrameEpContainer.RegisterEpSynchronizer(this);
	}
	
	void OnDisable(){
		GameFrameEpContainer.UnregisterEpSynchronizer(this);
	}
	
	/// <summary>
	/// Only platforms and doors are kept, because InitTime only changes those two types.
	/// </summary>
	public void AddEpTrigger(EpTrigger et){
		if( et.triggerType == EpTrigger.TriggerType.Platform || et.triggerType == EpTrigger.TriggerType.Door )
			Add(et);
	}
	
	/// <summary>
	/// Linear search by reference; true only when this exact trigger instance was added.
	/// </summary>
	public bool CheckEpTrigger(EpTrigger et){
		foreach( EpTrigger e in epTriggers ){
			if( e == et )
				return true;
		}
		
		return false;
	}
	
	void Add(EpTrigger et){
		Logger.Log("Add Ep Trigger");
		epTriggers.Add(et);
		// Brings a late-added trigger to the current shared time at once instead of waiting for
		// the next sync.
		et.InitTime(uiTime);
	}
	
	public void SyncEpElements(ulong time){
		this.uiTime = time;
		// The count is taken up front but checked against the live list on each pass, so the loop
		// stops early if the list is cut short while it runs.
		int iCount = epTriggers.Count;
		for( int i=0 ; i<iCount ; ++i ){
			if( i < epTriggers.Count )
				((EpTrigger)epTriggers[i]).InitTime(uiTime);
			else
				break; // with game room exit, reset sync info..
		}
	}
	
	/// <summary>
	/// Runs as a coroutine on the given behaviour, so the work can wait for loading and finish on
	/// later frames.
	/// </summary>
	public static void InitRings(MonoBehaviour gf, Rect area, int[] Switchs){
		gf.StartCoroutine( InitRingThread(area, Switchs) );
	}
	
	static IEnumerator InitRingThread(Rect area, int[] Switchs){
		int iTriggerCount = 1;
		int iSwitchCount = 1;
		// Polls every 0.1 seconds until the loader reports it is ready for play.
		while(!JalvelorLoader.IsReadyForPlay())
			yield return new WaitForSeconds(0.1f);
		
		GameObject babo = null;
		// Tile indices come from the area centre divided by 512: xMin 512 and xMax 1024 give
		// 1536/1024 = 1.5, truncated to tile 1. The non-US branch adds the locale folder prefix.
		if( localized.local == eLocal.US )
			babo =GameObject.Find( JalvelorLoader.GetPrefix((int)((area.xMin+area.xMax)/1024f), (int)((area.yMin+area.yMax)/1024f)) );
		else
			babo =GameObject.Find( JalvelorLoader.GetPrefix( "Map" + localized.attachFolderNameStr[(int)localized.local], (int)((area.xMin+area.xMax)/1024f), (int)((area.yMin+area.yMax)/1024f)) );
		
		// One retry after a further 0.1 seconds; if the tile is still missing, nothing under it is
		// numbered.
		if(babo == null){
			yield return new WaitForSeconds(0.1f);
			if( localized.local == eLocal.US )
				babo =GameObject.Find( JalvelorLoader.GetPrefix((int)((area.xMin+area.xMax)/1024f), (int)((area.yMin+area.yMax)/1024f)) );
			else
				babo =GameObject.Find( JalvelorLoader.GetPrefix( "Map" + localized.attachFolderNameStr[(int)localized.local], (int)((area.xMin+area.xMax)/1024f), (int)((area.yMin+area.yMax)/1024f)) );
			
			if(babo == null)
				yield break;
		}
		
		Transform tGimmick = babo.transform.Find("_EpElements");
		
		// Rings and switches inside the area are numbered in child order with separate counters
		// that both start at 1, so the first ring and the first switch each get id 1.
		foreach( Transform child in tGimmick ){
			EpTrigger et = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			if( et && et.triggerType == EpTrigger.TriggerType.Ring && area.Contains( new Vector2(et.transform.position.x, et.transform.position.z)) ){
				// Rings start hidden until the server activates them.
				et.Deactive();
				et.serverId = iTriggerCount++;
				continue;
			}
			
			if( et && et.triggerType == EpTrigger.TriggerType.Switch && area.Contains( new Vector2(et.transform.position.x, et.transform.position.z)) ){
				et.SwitchOff();
				et.serverId = iSwitchCount;
				++iSwitchCount;
				// 초기에 스위치 상태 확인해서 On상태 만들어주기..
				if(Switchs != null){
						int iSwitchLength = Switchs.Length;
					for(int i=0;i<iSwitchLength;++i){
						int iSwitchID = Switchs[i];
						
						if( iSwitchID == et.serverId ){
							et.SwitchOn();
							break;
						}
					}// for
				}// sWitchCount
			}// switch
		}//foreach
		
		yield return 0;
	}
	
	/// <summary>
	/// The cast binds before the division, so x = 1300.7 becomes 1300, and 1300/512 gives tile 2.
	/// </summary>
	public static void ResetRings(Vector3 vPos){
		GameObject babo = null;
		if( localized.local == eLocal.US )
			babo =GameObject.Find( JalvelorLoader.GetPrefix( (int)vPos.x/512, (int)vPos.z/512) );
		else
			babo =GameObject.Find( JalvelorLoader.GetPrefix( "Map" + localized.attachFolderNameStr[(int)localized.local], (int)vPos.x/512, (int)vPos.z/512) );
		
		if( babo == null)
			return;
		
		Transform tGimmick = babo.transform.Find("_EpElements");
		foreach( Transform child in tGimmick ){
			EpTrigger et = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			// Active rings and switches get id -1 and go back to hidden or off, which also keeps
			// them out of ActivateRings and DeactivateRings.
			if( et && et.triggerType == EpTrigger.TriggerType.Ring && et.active ){
				et.serverId = -1;
				et.Deactive();
			}
			
			if( et && et.triggerType == EpTrigger.TriggerType.Switch && et.active ){
				et.serverId = -1;
				et.SwitchOff();
			}
		}
	}
	
	public static void ActivateRings(Vector3 vPos){
		GameObject babo = null;
		if( localized.local == eLocal.US )
			babo =GameObject.Find( JalvelorLoader.GetPrefix( (int)vPos.x/512, (int)vPos.z/512) );
		else
			babo =GameObject.Find( JalvelorLoader.GetPrefix( "Map" + localized.attachFolderNameStr[(int)localized.local], (int)vPos.x/512, (int)vPos.z/512) );
		
		if( babo == null)
			return;
		
		Transform tGimmick = babo.transform.Find("_EpElements");
		foreach( Transform child in tGimmick ){
			EpTrigger et = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			// Only rings that received a positive id from InitRings are shown.
			if( et && et.triggerType == EpTrigger.TriggerType.Ring && et.serverId > 0 ){
				et.Active();
			}
		}
	}
	
	public static void DeactivateRings(Vector3 vPos){
		GameObject babo = null;
		if( localized.local == eLocal.US )
			babo =GameObject.Find( JalvelorLoader.GetPrefix( (int)vPos.x/512, (int)vPos.z/512) );
		else
			babo =GameObject.Find( JalvelorLoader.GetPrefix( "Map" + localized.attachFolderNameStr[(int)localized.local], (int)vPos.x/512, (int)vPos.z/512) );
		
		if( babo == null)
			return;
		
		Transform tGimmick = babo.transform.Find("_EpElements");
		foreach( Transform child in tGimmick ){
			EpTrigger et = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			// Same id filter as ActivateRings, but hides the rings instead.
			if( et && et.triggerType == EpTrigger.TriggerType.Ring && et.serverId > 0 ){
				et.Deactive();
			}
		}
	}
	
	/// <summary>
	/// Returns the first trigger on the tile with a matching type and objectId, or null when the
	/// tile or a match is missing.
	/// </summary>
	public static EpTrigger SearchEpElement(Vector3 vPos, EpTrigger.TriggerType type, int iObjID){
		GameObject babo = null;
		if( localized.local == eLocal.US )
			babo =GameObject.Find( JalvelorLoader.GetPrefix( (int)vPos.x/512, (int)vPos.z/512) );
		else
			babo =GameObject.Find( JalvelorLoader.GetPrefix( "Map" + localized.attachFolderNameStr[(int)localized.local], (int)vPos.x/512, (int)vPos.z/512) );
		
		if( babo == null)
			return null;
		
		Transform tGimmick = babo.transform.Find("_EpElements");
		foreach( Transform child in tGimmick ){
			EpTrigger et = child.GetComponent(typeof(EpTrigger)) as EpTrigger;
			if( et && et.triggerType == type && et.objectId == iObjID ){
				return et;
			}
		}
		
		return null;
	}
}
