/*
 * Keeps a registry of spawned shiny objects keyed by ID, and handles requests to add, delete, look
 * up and range-query them. Awake stores the instance in a static field and fills a handler table
 * indexed by FuncType. ReceiveEvent then routes each cnEvent to a handler through its FuncNumber.
 * Add spawns the prefab at the converted server position, hands table data to its
 * cnShinyController and starts the model load. The near-list queries test every entry against
 * fShinyRadius plus the caller's radius.
 */
using UnityEngine;
using System.Collections;

public class cnShinyContainer : MonoBehaviour {

	public Transform pShinyPrefab;
	public static string OwnName = "ShinyManager";
	static cnShinyContainer	ms_shinyContainer;
	public float			fShinyRadius = 0.5f;

	Hashtable	member	= new Hashtable();

	public enum FuncType
	{
		Add			= 0,
		Delete,
		Search,
		RemoveAll,
		GetNearList,
		Max,
	}
	public delegate void ManagerFunc( cnEvent myevent );
	/// <summary>
	/// The array has FuncType.Max slots, one per handler; Awake fills slots Add through
	/// GetNearList.
	/// </summary>
	ManagerFunc[]	arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	//-----------------------------------------------------------------------------
	public Hashtable GetMember()
	{
		return member;
	}

	//-----------------------------------------------------------------------------
	void Awake()
	{
		// AddShiny and DeleteShiny dereference this field, so they need Awake to have run; if
		// several instances wake, the last one wins.
		ms_shinyContainer = this;
		gameObject.name = OwnName;

		arrayCallFunc[(int)FuncType.Add]			= ReceiveAdd;
		arrayCallFunc[(int)FuncType.Delete]			= ReceiveDelete;
		arrayCallFunc[(int)FuncType.Search]			= ReceiveSearch;
		arrayCallFunc[(int)FuncType.RemoveAll]		= RemoveAll;
		arrayCallFunc[(int)FuncType.GetNearList]	= ReceiveNearListAnyTeam;
	}

	//-----------------------------------------------------------------------------
	void Start(){


	}
	
	// 메세지 처리
	//-----------------------------------------------------------------------------
	public void	ReceiveEvent( cnEvent myevent )
	{
		// FuncNumber is used directly as the index, so a value of Max or above throws an index
		// error.
		arrayCallFunc[(int)myevent.FuncNumber]( myevent );
	}


	public void	ReceiveDelete( cnEvent myevent )
	{
		foreach ( int iNPCID in myevent.ValueList )
		{
			Delete( iNPCID );
		}
	}

	public void	ReceiveAdd( cnEvent myevent )
	{
		sShinyAppearanceData data	= (sShinyAppearanceData)myevent[0];
		Add( data );
	}

	public void	ReceiveSearch( cnEvent myevent )
	{
		int		iID = (int)myevent[0];
		// The found Transform, or null, replaces the ID in slot 0 so the caller reads the result
		// from the same event.
		myevent[0] = Search( iID );
	}

	public void	ReceiveNearListAnyTeam( cnEvent myevent )
	{
		Vector3	kPt		= (Vector3)myevent[0];
		float	fNear	= (float)myevent[1];

		// The inputs are already copied to locals, so clearing leaves ValueList holding only the
		// matches.
		myevent.Clear( );

		GetNearListAnyTeam( ref myevent.ValueList, kPt, fNear );
	}

	//-----------------------------------------------------------------------------
	public static void	AddShiny( sShinyAppearanceData data )
	{
		ms_shinyContainer.Add( data );
	}

	public static void	DeleteShiny( int ID )
	{
		ms_shinyContainer.Delete( ID );
	}


	// 캐릭터 삭제
	//-----------------------------------------------------------------------------
	public void	Delete( int ID )
	{
		// Unknown IDs are ignored, which lets Add call this unconditionally.
		if ( member.ContainsKey(	ID	) )
		{
			Transform	shny = (Transform)member[ID];
			member.Remove( ID );
			Destroy( shny.gameObject );
		}
	}
	public void	RemoveAll( cnEvent myevent )
	{
		// Destroy only takes effect at frame end, and the map is cleared after the loop because
		// removing entries while enumerating would throw.
		foreach( DictionaryEntry item in member )
		{
			Transform	shny = (Transform)item.Value;
			Destroy( shny.gameObject );
		}

		member.Clear();
	}

	// 캐릭터 찾기
	//-----------------------------------------------------------------------------
	public Transform Search( int iID )
	{
		if ( member.ContainsKey( iID ) )
		{
			Transform obj = (Transform)member[iID];
			return obj;
		}

		return null;
	}

	// 가장 가까운 놈 찾자
	//-----------------------------------------------------------------------------
	public void GetNearListAnyTeam( SearchList nearlist, Vector3 kPt, float fNear )
	{
		foreach ( DictionaryEntry item in member )
		{
			Transform	shny = (Transform)item.Value;

			Vector3 v;
			v.x = shny.position.x - kPt.x;
			v.y = shny.position.y - kPt.y;
			v.z = shny.position.z - kPt.z;
			// With fShinyRadius 0.5 and fNear 2, the limit is 2.5 and the squared distance is
			// compared to 6.25, avoiding a square root; a shiny exactly 2.5 away is excluded.
			float	fSearchRadius = fShinyRadius + fNear;
			if ( v.sqrMagnitude < ( fSearchRadius * fSearchRadius ) )
			{
				nearlist.Add( shny );
			}
		}
	}

	public void ShinyEffect( int iNum, Vector3 pos, Quaternion qR )
	{
		StartCoroutine( LoadEffect( iNum, pos, qR ) );
	}

	public IEnumerator LoadEffect( int iNum, Vector3 pos, Quaternion qR )
	{
		// The first yield defers the preload by a frame; the loop then polls once per frame until
		// the effect is ready.
		yield return null;

		EffectController.PreloadEffectById( iNum );
		while ( !EffectController.IsPreloadFinishedById( iNum ) )
			yield return null;

		GameObject obj = EffectController.InstantiateEffect( iNum, pos, qR );
	}

	// 가장 가까운 놈 찾자
	//-----------------------------------------------------------------------------
	public void	GetNearListAnyTeam( ref ArrayList nearlist, Vector3 kPt, float fNear )
	{
		foreach ( DictionaryEntry item in member )
		{
			Transform	shny = (Transform)item.Value;

			Vector3 v;
			v.x = shny.position.x - kPt.x;
			v.y = shny.position.y - kPt.y;
			v.z = shny.position.z - kPt.z;
			float	fSearchRadius = fShinyRadius + fNear;
			if ( v.sqrMagnitude < ( fSearchRadius * fSearchRadius ) )
			{
				nearlist.Add( shny );
			}
		}
	}

	// 캐릭터 추가
	//-----------------------------------------------------------------------------
	public void Add( sShinyAppearanceData data )
	{
		// Removing first replaces an existing shiny with the same ID, and keeps Hashtable.Add from
		// throwing on a duplicate key.
		Delete( data.iShiny_ID );

		// The shiny type selects a row, and that row's m_iMesh selects the mesh-name row passed to
		// the controller.
		ShinyElement p = (ShinyElement)TableContainer.GetTableData( 11, 0, data.iShinyType );
		MeshNameElement	kMeshTable	= (MeshNameElement)TableContainer.GetTableData( 11, 2, p.m_iMesh );


		Vector3 vPos = Vector3.zero;

		CoordUtil.ServerToClient( ref data.iX, ref data.iY, ref data.iZ, ref vPos );

		Transform obj = (Transform)Instantiate( pShinyPrefab, vPos, Quaternion.identity );

		cnShinyController	cntr = obj.GetComponent( typeof( cnShinyController ) ) as cnShinyController;
		// Without a controller the object is still registered, but no model is ever loaded for it.
		if ( cntr )
		{
			cntr.iD				=	data.iShiny_ID;
			cntr.pTableData		=	p;
			cntr.pMeshName		=	kMeshTable;
			cntr.StartCoroutine( cntr.SetupShiny( kMeshTable ) );
		}

		member.Add( data.iShiny_ID, obj );
	}

}
