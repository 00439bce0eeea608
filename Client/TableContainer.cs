/*
 * Loads localized table assets and a GUI language table, then answers lookups on them. Lookups
 * arrive either as cnEvent objects routed through an array of handlers indexed by FuncType, or
 * through static wrappers around the instance that Awake stores. Awake registers the handlers and
 * loads the GUI language table. LoadAssets must run before any table lookup, because GetObject and
 * GetObjectData return null while m_pDefaultTables is null. Each handler writes its result back
 * into slot 0 of the event it received.
 */
using UnityEngine;

public class TableContainer : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this string as the GameObject's name.
	/// </summary>
	public static string OwnName = "TableManager";
	/// <summary>
	/// Loaded only when the locale is not KOREA, using attachStr[0] as the suffix;
	/// ReceiveEngNanoNameData reads nano names from it in that case.
	/// </summary>
	private XdtTableScript               m_pUsTabless;
	/// <summary>
	/// Loaded with the current locale's suffix; whether it is null decides if GetObject and
	/// GetObjectData return anything.
	/// </summary>
	private XdtTableScript               m_pDefaultTables;
	/// <summary>
	/// Set in Awake; the static GetTable and GetTableData dereference it, so calling them before
	/// Awake throws a NullReferenceException.
	/// </summary>
	private static TableContainer        ms_tableContainer;
	public GUILanguageXdtTableScript	m_pGUITable = new GUILanguageXdtTableScript();
	
	public delegate void ManagerFunc(cnEvent myevent);
	/// <summary>
	/// Five slots, one per FuncType value below Max; ReceiveEvent indexes it with the event's
	/// FuncNumber.
	/// </summary>
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[5];

	/// <summary>
	/// One slot per TableObject value (41 in all). SetTableObjects fills every slot with a
	/// reference from m_pDefaultTables, at the index equal to that table's enum value.
	/// </summary>
	private BaseTableObject[] m_pTableObjects = new BaseTableObject[(int)TableObject.Max];
	
//=================================================================

	public void LoadAssets()
	{
		Logger.Log("Load xdt files....");
		// The null checks let repeated calls reuse assets already loaded, while SetTableObjects
		// still runs every time.
		if( localized.local != eLocal.KOREA)
		{
			if(m_pUsTabless == null )
			{
				m_pUsTabless = (XdtTableScript)AssetLoader.Load("xdtdatas" + localized.attachStr[0]  + ".asset", typeof(XdtTableScript));
			}
		}

		if( m_pDefaultTables == null )
		{
			// The locale enum value is the index into attachStr that picks the suffix of the asset
			// name.
			m_pDefaultTables = (XdtTableScript)AssetLoader.Load( "xdtdatas" + localized.attachStr[(int)localized.local] + ".asset", typeof(XdtTableScript));
		}
		
		// Must run after the default load, because it reads the fields of m_pDefaultTables.
		SetTableObjects();
	}
	
	public void LoadGUILanguageAssets()
	{
		Logger.Log("Load guixdt files....");
		// Replaces the instance made by the field initializer. Makedictionary then builds the
		// lookup that GetStr uses in ReceiveText.
		m_pGUITable = (GUILanguageXdtTableScript)Resources.Load("guixdtdatas");
		m_pGUITable.m_pGUILanguageTable.Makedictionary();
	}
	
	public GUILanguageXdtTableScript GetGUILanguageTableScript()
	{
		return m_pGUITable;
	}

//=================================================================
	void Awake()
	{
		// The singleton is stored first, so the static accessors have an instance to call.
		ms_tableContainer = this;
		transform.name = OwnName;

		// Each handler sits at the index of its FuncType value, so FuncNumber 0 to 4 reaches the
		// matching Receive method.
		arrayCallFunc[(int)FuncType.GetTable                ] = new ManagerFunc( ReceiveTable            );
		arrayCallFunc[(int)FuncType.GetTableData            ] = new ManagerFunc( ReceiveTableData        );
		arrayCallFunc[(int)FuncType.GetEngNanoNameData      ] = new ManagerFunc( ReceiveEngNanoNameData  );
		arrayCallFunc[(int)FuncType.GetGUITable             ] = new ManagerFunc( ReceiveGUITable         );
		arrayCallFunc[(int)FuncType.GetText                 ] = new ManagerFunc( ReceiveText             );

		// Loading here lets ReceiveText and ReceiveGUITable work even before LoadAssets has run.
		LoadGUILanguageAssets();
	}

	public void ReceiveEvent( cnEvent myevent )	
	{
		// A FuncNumber outside 0 to 4 throws IndexOutOfRangeException, since no bounds check is
		// made.
		arrayCallFunc[myevent.FuncNumber]( myevent );
	}

	public void ReceiveTable( cnEvent myevent )	
	{
		// Slot 0 must hold a boxed int on entry. On return it holds the table object, or null.
		int nIndex = (int)myevent[0];

		myevent[0] = GetObject(nIndex);
	}

	public void ReceiveTableData( cnEvent myevent )	
	{
		// Slots 0, 1 and 2 give the object, table and element indices. The element found replaces
		// slot 0.
		int n0 = (int)myevent[0];
		int n1 = (int)myevent[1];
		int n2 = (int)myevent[2];

		myevent[0] = GetObjectData(n0, n1, n2);
	}

	public static BaseTableElement GetTableData(int ojectidx, int tableidx, int elementidx)
	{
		return ms_tableContainer.GetObjectData(ojectidx, tableidx, elementidx);
	}

	public static BaseTableObject GetTable(int index)
	{
		return ms_tableContainer.GetObject(index);
	}

	public void ReceiveEngNanoNameData( cnEvent myevent )
	{
		int nIndex = (int)myevent[0];
	
		// In KOREA the name comes from the default tables. Any other locale reads from
		// m_pUsTabless, which LoadAssets loads only for those locales.
		if( localized.local == eLocal.KOREA )
		{
			myevent[0] = m_pDefaultTables.m_pNanoTable.m_pNanoStringData[nIndex].m_strName;
		}
		else
		{
			myevent[0] = m_pUsTabless.m_pNanoTable.m_pNanoStringData[nIndex].m_strName;
		}
	}

	public void ReceiveGUITable( cnEvent myevent )
	{
		myevent[0] = m_pGUITable.m_pGUILanguageTable;
	}

	public void ReceiveText(cnEvent myevent)
	{
		// Outside KOREA, slot 0 is treated as a key and replaced by its GUI-table string. In KOREA
		// the text passes through unchanged.
		if(localized.local != eLocal.KOREA)
		{
			myevent[0] = m_pGUITable.m_pGUILanguageTable.GetStr((string)myevent[0]);			
		}
		// Slot 1 is an optional string[] of arguments. When it is present, the text, translated or
		// not, is formatted by AvatarUtil.PrintF and the result goes back into slot 0.
		if(myevent[1] != null)
		{
			myevent[0] = AvatarUtil.PrintF((string)myevent[0], (string[])myevent[1]);
		}
	}

	BaseTableObject GetObject(int index )
	{
		// Returns null until LoadAssets has loaded the default tables.
		if( m_pDefaultTables == null ) 
			return null;

		// An index of -1, or 41 (Max), returns null rather than throwing.
		if( (index<0) || (index>=(int)TableObject.Max) )
			return null;

		return m_pTableObjects[index];
	}

	BaseTableElement GetObjectData(int ojectidx, int tableidx, int elementidx )
	{
		if( m_pDefaultTables == null ) 
			return null;
		
		if( (ojectidx<0) || (ojectidx>=(int)TableObject.Max) )
			return null;
		

		// tableidx and elementidx go to the table's GetAt without any checks here.
		return m_pTableObjects[ojectidx].GetAt(tableidx, elementidx);
	}

	void SetTableObjects()
	{
		// Every TableObject value below Max has one line here. A new table needs an enum value
		// below Max, a larger Max, and a line here, or its slot stays null.
		m_pTableObjects[(int)TableObject.AnimationTable     ] = m_pDefaultTables.m_pAnimationTable     ;
		m_pTableObjects[(int)TableObject.AvatarTable        ] = m_pDefaultTables.m_pAvatarTable        ;
		m_pTableObjects[(int)TableObject.BackItemTable      ] = m_pDefaultTables.m_pBackItemTable      ;
		m_pTableObjects[(int)TableObject.ChatTable          ] = m_pDefaultTables.m_pChatTable          ;
		m_pTableObjects[(int)TableObject.ChestItemTable     ] = m_pDefaultTables.m_pChestItemTable     ;
		m_pTableObjects[(int)TableObject.ConditionTable     ] = m_pDefaultTables.m_pConditionTable     ;
		m_pTableObjects[(int)TableObject.EmoteTable         ] = m_pDefaultTables.m_pEmoteTable         ;
		m_pTableObjects[(int)TableObject.FaceItemTable      ] = m_pDefaultTables.m_pFaceItemTable      ;
		m_pTableObjects[(int)TableObject.GeneralItemTable   ] = m_pDefaultTables.m_pGeneralItemTable   ;
		m_pTableObjects[(int)TableObject.GlassItemTable     ] = m_pDefaultTables.m_pGlassItemTable     ;
		m_pTableObjects[(int)TableObject.GuideTable         ] = m_pDefaultTables.m_pGuideTable         ;  
		m_pTableObjects[(int)TableObject.HatItemTable       ] = m_pDefaultTables.m_pHatItemTable       ;
		m_pTableObjects[(int)TableObject.HeadItemTable      ] = m_pDefaultTables.m_pHeadItemTable      ;
		m_pTableObjects[(int)TableObject.InstanceTable      ] = m_pDefaultTables.m_pInstanceTable      ;
		m_pTableObjects[(int)TableObject.MessageTable       ] = m_pDefaultTables.m_pMessageTable       ;		
		m_pTableObjects[(int)TableObject.MissionTable       ] = m_pDefaultTables.m_pMissionTable       ;
		m_pTableObjects[(int)TableObject.NameTable          ] = m_pDefaultTables.m_pNameTable          ;
		m_pTableObjects[(int)TableObject.NanoTable          ] = m_pDefaultTables.m_pNanoTable          ;
		m_pTableObjects[(int)TableObject.NpcTable           ] = m_pDefaultTables.m_pNpcTable           ;
		m_pTableObjects[(int)TableObject.PantsItemTable     ] = m_pDefaultTables.m_pPantsItemTable     ;		
		m_pTableObjects[(int)TableObject.QuestItemTable     ] = m_pDefaultTables.m_pQuestItemTable     ;
		m_pTableObjects[(int)TableObject.ShinyTable         ] = m_pDefaultTables.m_pShinyTable         ;
		m_pTableObjects[(int)TableObject.ShirtsItemTable    ] = m_pDefaultTables.m_pShirtsItemTable    ;
		m_pTableObjects[(int)TableObject.ShoesItemTable     ] = m_pDefaultTables.m_pShoesItemTable     ;
		m_pTableObjects[(int)TableObject.SkillTable         ] = m_pDefaultTables.m_pSkillTable         ;
		m_pTableObjects[(int)TableObject.TransportationTable] = m_pDefaultTables.m_pTransportationTable;
		m_pTableObjects[(int)TableObject.VendorTable        ] = m_pDefaultTables.m_pVendorTable        ;
		m_pTableObjects[(int)TableObject.WeaponItemTable    ] = m_pDefaultTables.m_pWeaponItemTable    ;
		m_pTableObjects[(int)TableObject.VehicleItemTable   ] = m_pDefaultTables.m_pVehicleItemTable   ;
		m_pTableObjects[(int)TableObject.XComTable          ] = m_pDefaultTables.m_pXComTable          ;
		m_pTableObjects[(int)TableObject.CreationItemTable  ] = m_pDefaultTables.m_pCreationItemTable  ;
		m_pTableObjects[(int)TableObject.FirstUseTable      ] = m_pDefaultTables.m_pFirstUseTable      ;
		m_pTableObjects[(int)TableObject.RulesTable         ] = m_pDefaultTables.m_pRulesTable         ;
		m_pTableObjects[(int)TableObject.HelpTable          ] = m_pDefaultTables.m_pHelpTable          ;
		m_pTableObjects[(int)TableObject.CutSceneTable      ] = m_pDefaultTables.m_pCutSceneTable      ;
		m_pTableObjects[(int)TableObject.CombiningTable     ] = m_pDefaultTables.m_pCombiningTable     ;
		m_pTableObjects[(int)TableObject.FilterTable        ] = m_pDefaultTables.m_pFilterTable        ;
		m_pTableObjects[(int)TableObject.ClassTable         ] = m_pDefaultTables.m_pClassTable         ;
		m_pTableObjects[(int)TableObject.EnchantTable       ] = m_pDefaultTables.m_pEnchantTable		   ;
		m_pTableObjects[(int)TableObject.ClassSkillTable	] = m_pDefaultTables.m_pClassSkillTable	   ;
		m_pTableObjects[(int)TableObject.SkillBookTable		] = m_pDefaultTables.m_pSkillBookTable	   ;
	}
	
	/// <summary>
	/// These values are the indices into arrayCallFunc, and Max equals that array's length.
	/// </summary>
	public enum FuncType
	{
		GetTable                = 0,
		GetTableData            = 1,
		GetEngNanoNameData      = 2,
		GetGUITable             = 3,
		GetText					= 4,
		
		Max						= 5,
	}
	
	/// <summary>
	/// These values index m_pTableObjects. Max (41) sizes that array and bounds the checks in
	/// GetObject and GetObjectData.
	/// </summary>
	public enum TableObject
	{
		 AnimationTable		 =  0
		,AvatarTable		 =  1
		
		,ChatTable			 =  2
		,EmoteTable			 =  3
		,GuideTable			 =  4
		,InstanceTable		 =  5
		,MessageTable		 =  6
		,MissionTable		 =  7
		,NameTable			 =  8
		,NanoTable			 =  9
		,NpcTable			 = 10
		,ShinyTable			 = 11
		,SkillTable			 = 12
		, ConditionTable = 13
		,TransportationTable = 14
		,VendorTable         = 15
		,XComTable			 = 16

		, BackItemTable = 17
		, FaceItemTable = 18
		, GlassItemTable = 19
		, HatItemTable = 20
		, HeadItemTable = 21
		, PantsItemTable = 22
		, ShirtsItemTable = 23
		, ShoesItemTable = 24
		, WeaponItemTable = 25
		, VehicleItemTable = 26
		, GeneralItemTable = 27
		, ChestItemTable = 28
		, QuestItemTable = 29
		, CreationItemTable = 30
		,FirstUseTable		= 31
		, RulesTable = 32
		, HelpTable = 33
		, CutSceneTable = 34
		, CombiningTable = 35
		, FilterTable = 36
		, ClassTable = 37
		, EnchantTable = 38
		, ClassSkillTable = 39
		, SkillBookTable = 40
		, Max = 41
	}
	
	//================================================================	
	void Update()
	{
		
	}
}
