/*
 * Loads localized world-name and client-NPC assets and answers lookup events by scanning NPC types
 * or area rectangles. It also polls the player's position once per fTimeInterval to drive music
 * and to announce district changes. Awake fills arrayCallFunc, indexed by FuncType. LoadAssets
 * must load WorldNameData and MiniMapNpcData before any lookup. ReceiveSetAvatar must supply the
 * player Transform before Update does positional work. pCurJalvelor, myuser, bLobbyMusic and bSkip
 * are the state shared between the handlers and Update. The static lookups go through
 * ms_worldDataContainer, which Awake sets.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Holds region names and client NPC positions, and tracks which district (jalvelor) the player is in
/// to set the minimap label and music.
/// </summary>
public class WorldDataContainer : MonoBehaviour {

	/// <summary>
	/// Awake assigns this string as the GameObject's name.
	/// </summary>
	public static string OwnName = "WorldDataManager";

	public MiniMapNpc				MiniMapNpcData;	
	public WorldNameScript			WorldNameData;

// 다국어에 따른 지역이름 매칭..
	public Dictionary<string, string> localZoneName = new Dictionary<string, string>();

	private static WorldDataContainer	ms_worldDataContainer;

	public delegate void ManagerFunc(cnEvent myevent);
	/// <summary>
	/// Sized by FuncType.Max (10), with one handler slot per FuncType value.
	/// </summary>
	private ManagerFunc[]	arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	/// <summary>
	/// District record the player was last found in. It is null until the first match and keeps its
	/// old value while the player is outside every area.
	/// </summary>
	private JalvelorNameData			pCurJalvelor;
	/// <summary>
	/// Time.time of the last poll. Start sets it, so the first poll waits one interval.
	/// </summary>
	private float					fSearchTime;
	public  float					fTimeInterval = 1f;
	/// <summary>
	/// Set by PlayLobbyMusic and cleared by ResetMusic. Update reads it only when no avatar is set.
	/// </summary>
	private bool					bLobbyMusic;
	/// <summary>
	/// Set through SkipUpdate; while true, Update skips the whole poll.
	/// </summary>
	private bool					bSkip;
	/// <summary>
	/// Player transform supplied by the SetAvatar event; null disables positional polling.
	/// </summary>
	private Transform				myuser;	

	/// <summary>
	/// Values count up from 0 and index arrayCallFunc, so Max is the handler count.
	/// </summary>
	public enum FuncType
	{
		ClientNpcData			= 0,
		ClientNpcPos,
		ClientNpcJalvelorName		,
		GetJalvelorName				,
		GetPtJalvelorName			,
		GetWarpJalvelorName			,
		ResetMusic				,
		PlayLobbyMusic			,
		SetAvatar				,
		GetPtJalvelor				,
		Max							,
	}

	public MusicController musicController;	

	//=================================================================
	public void LoadAssets()
	{
		if( WorldNameData == null)
		{
			// The locale suffix picks the asset. Outside KOREA a zone-name map is also built, so
			// that GetLocalZoneName can translate.
			WorldNameData = (WorldNameScript)AssetLoader.Load("worldname" + localized.attachStr[(int)localized.local]  + ".asset", typeof(WorldNameScript));
			if( localized.local != eLocal.KOREA )
			{
				MakeLocalZoneName();
			}
		}
		
		if( MiniMapNpcData == null)
		{
			MiniMapNpcData = (MiniMapNpc)AssetLoader.Load("clientnpc" + localized.attachStr[(int)localized.local]  + ".asset", typeof(MiniMapNpc));
		}
	}

	public void MakeLocalZoneName()
	{
		// Loads the unsuffixed asset and pairs its entry i with entry i of WorldNameData. If
		// WorldNameData is shorter, the indexing throws.
		WorldNameScript worldnamedatascript = (WorldNameScript)AssetLoader.Load("worldname.asset", typeof(WorldNameScript));

		for ( int i = 0; i < worldnamedatascript.m_pWorldNameData.Length; ++i )
		{
			// For duplicate zone names, the first mapping is kept.
			if ( !localZoneName.ContainsKey(worldnamedatascript.m_pWorldNameData[i].ZoneName) )
			{
				localZoneName.Add(worldnamedatascript.m_pWorldNameData[i].ZoneName, WorldNameData.m_pWorldNameData[i].ZoneName);
			}
		}
	}

	//=================================================================
	void Awake()
	{
		ms_worldDataContainer = this;
		transform.name = OwnName;

		// Each slot is set at the index of its FuncType value; the order of these lines does not
		// matter.
		arrayCallFunc[(int)FuncType.ClientNpcData			] = new ManagerFunc( ReceiveClientNpcData		);
		arrayCallFunc[(int)FuncType.GetJalvelorName				] = new ManagerFunc( ReceiveJalvelorName			);
		arrayCallFunc[(int)FuncType.ClientNpcPos			] = new ManagerFunc( ReceiveClientNpcPos		);
		arrayCallFunc[(int)FuncType.ClientNpcJalvelorName		] = new ManagerFunc( ReceiveClientNpcJalvelorName	);
		arrayCallFunc[(int)FuncType.GetPtJalvelorName			] = new ManagerFunc( ReceivePtJalvelorName			);
		arrayCallFunc[(int)FuncType.GetWarpJalvelorName			] = new ManagerFunc( ReceiveWarpJalvelorName		);
		arrayCallFunc[(int)FuncType.ResetMusic				] = new ManagerFunc( ReceiveResetMusic			);
		arrayCallFunc[(int)FuncType.PlayLobbyMusic			] = new ManagerFunc( ReceiveLobbyMusic			);
		arrayCallFunc[(int)FuncType.SetAvatar				] = new ManagerFunc( ReceiveSetAvatar			);
		arrayCallFunc[(int)FuncType.GetPtJalvelor				] = new ManagerFunc( ReceivePtJalvelor				);
	}
	//-----------------------------------------------------------------
	private void ReceiveResetMusic( cnEvent myevent )
	{
		// Unity's bool conversion is false for a null or destroyed controller, so music calls are
		// skipped without one.
		if(musicController)
			musicController.ResetAmbientSound();

		bLobbyMusic = false;
	}
	//-----------------------------------------------------------------
	private void ReceiveLobbyMusic( cnEvent myevent )
	{
		if(musicController)
		{
			// Uses the same fixed (1, 1) coordinate that Update uses before play is ready and
			// while lobby music is active.
			musicController.LoadSoundByCoordinate( new Vector2( 1f, 1f ), false );
		}

		bLobbyMusic = true;
	}
	//-----------------------------------------------------------------
	private void ReceiveClientNpcPos( cnEvent myevent )
	{
		int nType = (int)myevent[0];
		
		// The first element with a matching type wins. With no match the result is Vector3.zero,
		// which looks the same as a real position at the origin.
		for ( int i = 0; i < MiniMapNpcData.m_pElements.Length; ++i )
		{
			if ( nType == MiniMapNpcData.m_pElements[i].m_iType )
			{
				myevent[0] = MiniMapNpcData.m_pElements[i].kPos;
				return;
			}
		}

		myevent[0] = Vector3.zero;
	}
	//=================================================================
	public static Vector3 GetClientNpcPos( int iType )
	{
		// Static version of ReceiveClientNpcPos; it needs Awake to have run and MiniMapNpcData to
		// be loaded.
		for ( int i = 0; i < ms_worldDataContainer.MiniMapNpcData.m_pElements.Length; ++i )
		{
			if ( iType == ms_worldDataContainer.MiniMapNpcData.m_pElements[i].m_iType )
			{
				return ms_worldDataContainer.MiniMapNpcData.m_pElements[i].kPos;
			}
		}
		
		return Vector3.zero;
	}
	//-----------------------------------------------------------------
	public static void SkipUpdate( bool bskip )
	{
		ms_worldDataContainer.bSkip = bskip;
	}	
	//-----------------------------------------------------------------
	private void ReceiveClientNpcJalvelorName( cnEvent myevent )
	{
		int nType = (int)myevent[0];
	
		// Returned when no NPC has the type, or when no area contains the NPC.
		string[]	sJalvelorName = { "unknown", "unknown" }; 

		for ( int i = 0; i < MiniMapNpcData.m_pElements.Length; ++i )
		{
			if ( nType == MiniMapNpcData.m_pElements[i].m_iType )
			{
				Vector2 vec;
				// The areas are tested in the x/z plane, so the world z goes into vec.y.
				vec.x = MiniMapNpcData.m_pElements[i].kPos.x;
				vec.y = MiniMapNpcData.m_pElements[i].kPos.z;
				
				for ( int j = 0; j < WorldNameData.m_pWorldNameData.Length; ++j )
				{	
					if ( WorldNameData.m_pWorldNameData[j].Area.Contains(vec) )
					{
						myevent[0] = WorldNameData.m_pWorldNameData[j].JalvelorName;
						myevent[1] = WorldNameData.m_pWorldNameData[j].ZoneName;
						return;
					}
				}

				myevent[0] = sJalvelorName[0];
				myevent[1] = sJalvelorName[1];
				return;
			}
		}

		myevent[0] = sJalvelorName[0];
		myevent[1] = sJalvelorName[1];
	}
	//-----------------------------------------------------------------
	public static Vector2 GetPlayerZoneAddress()
	{
		Vector2 vec;		
		
		Vector3 pos = ms_worldDataContainer.myuser.position;
				
		 // Divides into 512-unit cells and rounds down. For example, x = 1300 and z = -10 give (2,
		 // -1). This throws when myuser is null, so check HasPlayerZoneAddress first.
		 vec = new Vector2 ( Mathf.Floor( pos.x / 512 ) , Mathf.Floor( ms_worldDataContainer.myuser.position.z / 512 ) ); 
		
		return vec;
	}
	//-----------------------------------------------------------------
	public bool HasPlayersZoneAddress()
	{
		// Unity's bool conversion treats a destroyed Transform as absent.
		if( myuser ) return true;
		
		return false;
	}
	//-----------------------------------------------------------------
	public static bool HasPlayerZoneAddress()
	{
		return ms_worldDataContainer.HasPlayersZoneAddress();
	}
	//-----------------------------------------------------------------
	private void ReceivePtJalvelorName( cnEvent myevent )
	{
		// Slot 0 must hold a boxed Vector2 of world x and z. The first area containing it wins.
		Vector2 vec = (Vector2)myevent[0];
		
		for ( int j = 0; j < WorldNameData.m_pWorldNameData.Length; ++j )
		{	
			if ( WorldNameData.m_pWorldNameData[j].Area.Contains(vec) )
			{
				myevent[0] = WorldNameData.m_pWorldNameData[j].JalvelorName;
				myevent[1] = WorldNameData.m_pWorldNameData[j].ZoneName;
				return;
			}
		}
		
		myevent[0] = "unknown";
		myevent[1] = "unknown";
	}
	//-----------------------------------------------------------------
	private void ReceivePtJalvelor( cnEvent myevent )
	{
		Vector2 vec = (Vector2)myevent[0];
		
		for ( int j = 0; j < WorldNameData.m_pWorldNameData.Length; ++j )
		{	
			if ( WorldNameData.m_pWorldNameData[j].Area.Contains(vec) )
			{
				// Returns the whole district record, or null when no area contains the point.
				myevent[0] = WorldNameData.m_pWorldNameData[j];
				return;
			}
		}
		
		myevent[0] = null;
	}
	//-----------------------------------------------------------------
	private void ReceiveWarpJalvelorName( cnEvent myevent )
	{
		Vector2 vec = (Vector2)myevent[0];

		for ( int j = 0; j < WorldNameData.m_pWorldNameData.Length; ++j )
		{
			// Matches the area whose minimum corner falls in the given 512 cell. The casts
			// truncate toward zero, so an xMin of -100 gives cell 0.
			if ( (int)( WorldNameData.m_pWorldNameData[j].Area.xMin / 512 ) == (int)vec.x &&
				 (int)( WorldNameData.m_pWorldNameData[j].Area.yMin / 512 ) == (int)vec.y )
			{
				myevent[0] = WorldNameData.m_pWorldNameData[j].JalvelorName;
				myevent[1] = WorldNameData.m_pWorldNameData[j].ZoneName;
				return;
			}
		}
		
		myevent[0] = "unknown";
		myevent[1] = "unknown";
	}
	//-----------------------------------------------------------------
	private void ReceiveClientNpcData( cnEvent myevent )
	{
		myevent[0] = MiniMapNpcData;
	}
	//-----------------------------------------------------------------
	public static string GetJalvelorName()
	{
		// Reflects the district found by the last Update poll.
		if ( ms_worldDataContainer.pCurJalvelor != null )
		{
			return ms_worldDataContainer.pCurJalvelor.JalvelorName;
		}

		return "unknown";
	}

	public static string GetZoneName()
	{
		if ( ms_worldDataContainer.pCurJalvelor != null )
		{
			return ms_worldDataContainer.pCurJalvelor.ZoneName;
		}

		return "unknown";
	}

	//-----------------------------------------------------------------
	public static string GetLocalZoneName(string zoneName)
	{
		// In KOREA names pass through unchanged. Elsewhere, a name with no mapping, or a mapping
		// that is null or empty, also comes back as given.
		if ( localized.local == eLocal.KOREA )
		{
			return zoneName;
		}
		
		if ( ms_worldDataContainer.localZoneName.ContainsKey( zoneName) )
		{
			string localzonename = ms_worldDataContainer.localZoneName[zoneName];
			
			if ( localzonename == null || localzonename == "" )
				return zoneName;
			
			return localzonename;
		}
		
		return zoneName;
	}

	//-----------------------------------------------------------------
	private void ReceiveJalvelorName( cnEvent myevent )
	{
		if( pCurJalvelor != null)
		{
			myevent[0] = pCurJalvelor.JalvelorName;
			myevent[1] = pCurJalvelor.ZoneName;
		}
		else
		{
			myevent[0] = "unknown";
			myevent[1] = "unknown";
		}
	}	
	//=================================================================
	public void ReceiveEvent( cnEvent myevent )	
	{
		// FuncNumber must lie in 0 to 9, or indexing throws.
		arrayCallFunc[myevent.FuncNumber]( myevent );
	}
	//=================================================================
	void Start()
	{
		fSearchTime = Time.time;
	}
	//-----------------------------------------------------------------
	public void ReceiveSetAvatar( cnEvent mevent ) // 어디로 가든 자기가 뭘 가지고 있어야 한다.
	{
		// Slot 0 must hold a Transform or null. Null stops positional polling and lets the
		// lobby-music branch run.
		myuser = (Transform)mevent[0];
	}
	//-----------------------------------------------------------------
	void Update()
	{
		// Polls only after more than fTimeInterval seconds since the last poll, and only while not
		// skipped.
		if ( Time.time - fSearchTime > fTimeInterval && bSkip == false)
		{
			fSearchTime = Time.time;
			
			if ( myuser )
			{
				// Until play is ready, the fixed (1, 1) sound is requested and district tracking
				// waits.
				if ( GameFrame.IsReadyForPlay() == false )
				{
					if(musicController)
					{
						musicController.LoadSoundByCoordinate( new Vector2( 1f, 1f ), false );
					}

					return;
				}
				
				Vector2 vec = Vector2.zero;
				vec.x = myuser.position.x;
				vec.y = myuser.position.z;
				
				if(musicController)
				{
					// The second argument to the music controller is the avatar's
					// cnOwnAvatarStatus.bInsMap.
					cnOwnAvatarStatus controlled = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;	
					musicController.LoadSoundByCoordinate( vec, controlled.bInsMap );
				}
				
				if ( pCurJalvelor != null )
				{
					// Searches again only when the player leaves the current area. If no area
					// holds the position, pCurJalvelor keeps the old district and no label event is
					// sent.
					if ( pCurJalvelor.Area.Contains( vec ) == false )
					{
						int idx;
						
						for ( idx = 0; idx < WorldNameData.m_pWorldNameData.Length; ++idx )
						{
							if ( WorldNameData.m_pWorldNameData[idx].Area.Contains( vec ) ) // 동 이름은 존 이름이랑 다름..
							{
								pCurJalvelor = WorldNameData.m_pWorldNameData[idx];
								
								cnEvent newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
									(int)cnGameModeEvent.SEND_TO_MODE,
									(int)cnMainGame.FuncType.NewMapName);
								// Slot 0 carries the main game's mode (6) for its map-name handler, with
								// district and zone names in slots 1 and 2.
								newevent[0] = 6;
								newevent[1] = pCurJalvelor.JalvelorName;
								newevent[2] = pCurJalvelor.ZoneName;
								cnEvent.SendEvent(newevent);
								break;
							}
						}
					}
				}
				else
				{
					// No district is known yet, so the first area containing the player becomes
					// current and the same map-name event is sent.
					int idx;
					
					for ( idx = 0; idx < WorldNameData.m_pWorldNameData.Length; ++idx )
					{
						if ( WorldNameData.m_pWorldNameData[idx].Area.Contains( vec ) )
						{
							pCurJalvelor = WorldNameData.m_pWorldNameData[idx];
							
							cnEvent newevent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
								(int)cnGameModeEvent.SEND_TO_MODE,
								(int)cnMainGame.FuncType.NewMapName);
							newevent[0] = 6;
							newevent[1] = pCurJalvelor.JalvelorName;
							newevent[2] = pCurJalvelor.ZoneName;
							cnEvent.SendEvent(newevent);
							break;
						}
					}
				}
			}
			else if( bLobbyMusic == true)
			{
				// With no avatar set, lobby music is requested again on each poll while
				// bLobbyMusic holds.
				if(musicController)
				{			
					musicController.LoadSoundByCoordinate( new Vector2( 1f, 1f ), false );
				}
			}
		}
		
	}
}
