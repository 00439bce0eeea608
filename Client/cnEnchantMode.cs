/*
 * Runs the enchant screen: the player attaches a target item, materials and helper items to slots,
 * and the code fills the enchant panel from game tables and sends enchant, delete and disassemble
 * requests. Awake builds a handler table indexed by FuncType and caches the enchant panel, the
 * inventory and equipment tabs and the inventory manager, which every later method uses without
 * null checks. Slot changes arrive through ReceiveSetItemAttached, which records which slots are
 * filled and works out level, cost, chance and material needs. The enchant path runs
 * ReceiveEnchant, EnchantReady, a confirmation box, EnchantConfirmed, a four-second wait in
 * Update, then Enchant, which sends the packet; ReceivePacket passes the reply to EnchantSucc. The
 * shared bSend flag, copied to three panels by Send, is true while a request is pending, and
 * CloseDlg refuses to exit while it is set.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class cnEnchantMode : MonoBehaviour
{

	/// <summary>
	/// Each value indexes arrayCallFunc, and Max sizes that array, so a new handler needs an entry
	/// placed before Max plus a registration in Awake.
	/// </summary>
	public enum FuncType
	{
		InitEnchantMode,
		ReceivePacket,
		ReceiveEvent,
		SetItemAttached,
		GetWpnRawInfo,
		GetArmorRawInfo,
		GetEnchantItemAttached,
		GetHelpItemInfo,
		Enchant,
		Max,
	};
	/// <summary>
	/// Every handler in arrayCallFunc takes this shape; arguments travel in the cnEvent indexer
	/// slots, and the query handlers write their answers back into the same event for the sender to
	/// read.
	/// </summary>
	public delegate void ManagerFunc( cnEvent myevent );
	public delegate void delScroll( float fVal );
	/// <summary>
	/// Fills a handler slot for every FuncType except Max, so ReceiveEvent can dispatch only after
	/// Awake has run; the panel is taken from this GameObject and the inventory script from the
	/// globally registered inventory manager.
	/// </summary>
	void Awake()
	{
		arrayCallFunc[(int)FuncType.ReceivePacket] = new ManagerFunc( ReceivePacket );
		arrayCallFunc[(int)FuncType.InitEnchantMode] = new ManagerFunc( InitEnchantMode );
		arrayCallFunc[(int)FuncType.ReceiveEvent] = new ManagerFunc( ReceiveEvent );
		arrayCallFunc[(int)FuncType.SetItemAttached] = new ManagerFunc( ReceiveSetItemAttached );
		arrayCallFunc[(int)FuncType.GetWpnRawInfo] = new ManagerFunc( ReceiveGetWpnRawInfo );
		arrayCallFunc[(int)FuncType.GetArmorRawInfo] = new ManagerFunc( ReceiveGetArmorRawInfo );
		arrayCallFunc[(int)FuncType.GetEnchantItemAttached] = new ManagerFunc( ReceiveGetEnchantItemAttached );
		arrayCallFunc[(int)FuncType.GetHelpItemInfo] = new ManagerFunc( ReceiveGetHelpItemInfo );
		arrayCallFunc[(int)FuncType.Enchant] = new ManagerFunc( ReceiveEnchant );
		panelEnchant = GetComponent( typeof( cnGuiEnchant ) ) as cnGuiEnchant;
		inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
		equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
		mInventoryManager = GlobalManager.GetManager( (int)cnEvent.ManagerType.Inventory );
		mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent( typeof( InventoryManagerScript ) );
	}

	/// <summary>
	/// Entry point of the mode: resets the inventory tab, shows both windows, puts the inventory
	/// into the enchant GUI mode and clears any stale busy flag before the player can act.
	/// </summary>
	public void InitEnchantMode( cnEvent myevent )
	{
		SoundUtil.PlayUIModeSound();
		inventoryTab.ActiveInventoryTab = 0;
		// Removing before adding keeps CloseDlg subscribed exactly once even when the mode is
		// entered repeatedly.
		inventoryTab.closeDialog -= CloseDlg;
		inventoryTab.closeDialog += CloseDlg;
		inventoryTab.ShowWindow();
		equipmentTab.ShowWindow();
		myevent = new cnEvent( (int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode );
		cnEvent.SendEvent( myevent, (int)GUIMode.eGui_Enchant );
		// The previous cursor lock is kept so Exit can restore it after the mode frees the cursor.
		bOldLockCursor = Screen.lockCursor;
		Screen.lockCursor = false;
		Send( false );
		// The background texture is loaded on first entry only and reused on later entries.
		if ( backFillImage == null )
		{
			backFillImage = AssetLoader.Load( "UIAssets/UI_backgrounds/panelback.png", typeof( Texture ) ) as Texture;
		}
		// Both capture cameras receive the same NPC target as their avatar.
		NpcIconMode NIM = FindObjectOfType( typeof( NpcIconMode ) ) as NpcIconMode;
		cNPC.SendMessage( "SetAvatar", NIM.pTarget );
		cNPC2.SendMessage( "SetAvatar", NIM.pTarget );

	}

	/// <summary>
	/// While bEnchantWaiting is set, frame times add up; once the total passes 4.0 seconds the flag
	/// is cleared before Enchant runs, so the request goes out once. At a steady 60 fps that is
	/// roughly 240 frames after EnchantConfirmed.
	/// </summary>
	void Update()
	{
		if ( bEnchantWaiting )
		{
			fEnchantTimer += Time.deltaTime;
			if ( fEnchantTimer > 4.0f )
			{
				bEnchantWaiting = false;
				Enchant();
			}
		}

		// The tabs get their update and GUI calls from this component each frame, not from their
		// own loops.
		if ( inventoryTab )
		{
			inventoryTab.DoUpdate();
		}
		if ( equipmentTab )
		{
			equipmentTab.DoUpdate();
		}
	}

	/// <summary>
	/// Sole place that sets the busy flag; the enchant panel and both tabs get the same value.
	/// Callers pass true right after a request packet or confirmation and false on a reply, failure
	/// or exit.
	/// </summary>
	private void Send( bool send )
	{
		bSend = send;
		panelEnchant.bSend = send;
		equipmentTab.bSend = send;
		inventoryTab.bSend = send;
	}

	/// <summary>
	/// Dispatches on ElementFuncNumber; a number outside 0..Max-1 throws IndexOutOfRangeException,
	/// and Max itself has no handler.
	/// </summary>
	public void ReceiveEvent( cnEvent myevent )
	{
		arrayCallFunc[myevent.ElementFuncNumber].Invoke( myevent );
	}

	/// <summary>
	/// The socket payload sits in slot 0 and a null payload is ignored. Appearance and shape
	/// replies only clear the busy flag; the enchant SUCC packet carries both outcomes, and
	/// EnchantSucc tells them apart by its iSuccessFlag, while the separate FAIL packet only logs
	/// and clears the flag.
	/// </summary>
	public void ReceivePacket( cnEvent myevent )
	{
		csSocketData csdata = (csSocketData)myevent[( 0 )];

		if ( csdata != null )
		{
			uint PacketType = (uint)csdata.GetPacketType();
			switch ( PacketType )
			{
			case (uint)csDefines.P_FE2CL_REP_PC_APPEARANCE_CHANGE_FAIL:
			case (uint)csDefines.P_FE2CL_REP_PC_APPEARANCE_CHANGE_SUCC:
			case (uint)csDefines.P_FE2CL_REP_PC_SHAPE_CHANGE_FAIL:
				Send( false );
				break;
			case (uint)csDefines.P_FE2CL_REP_PC_ITEM_ENCHANT_SUCC:
				{
					sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC enchant_succ = csdata.GetStructT<sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC>( 0 );
					{
						Logger.Log( "sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC" );
						EnchantSucc( enchant_succ );
					}
				}
				break;
			case (uint)csDefines.P_FE2CL_REP_PC_ITEM_ENCHANT_FAIL:
				sP_FE2CL_REP_PC_ITEM_ENCHANT_FAIL enchant_fail = csdata.GetStructT<sP_FE2CL_REP_PC_ITEM_ENCHANT_FAIL>( 0 );
				Logger.Log( "sP_FE2CL_REP_PC_ITEM_ENCHANT_FAIL" );
				Send( false );
				break;
			}
		}
	}

	/// <summary>
	/// The tabs are drawn first, then the background in a fixed 1920x1440 rect centred on the
	/// screen. On 1280x720 the origin is (-320, -360), so the rect overhangs every edge; the
	/// integer division truncates, so a width of 1365 gives -555/2 = -277.
	/// </summary>
	void OnGUI()
	{
		if ( inventoryTab )
		{
			inventoryTab.DoGUI();
		}
		if ( equipmentTab )
		{
			equipmentTab.DoGUI();
		}
		GUI.depth = 11;
		Rect rect = new Rect( (float)( ( Screen.width - 1920 ) / 2 ), (float)( ( Screen.height - 1440 ) / 2 ), 1920, 1440 );
		GUI.DrawTexture( rect, backFillImage, ScaleMode.ScaleToFit );
	}

	/// <summary>
	/// While a request is pending the close is ignored. Otherwise the inventory is asked to leave
	/// its popup first, and the mode ends only when that handler reports it may.
	/// </summary>
	public void CloseDlg()
	{
		if ( !bSend )
		{
			cnEvent closemsg = new cnEvent( (int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit );
			cnEvent.SendEvent( closemsg );
			// The inventory handler writes its dialog-mode state into closemsg[0]. The screen
			// exits only when that value is 0, and only then is the close handler unsubscribed.
			if ( (int)closemsg[0] == 0 )
			{
				inventoryTab.closeDialog -= CloseDlg;
				Exit();
			}
		}
	}

	/// <summary>
	/// Undoes InitEnchantMode in order: inventory leaves GUI mode, the saved cursor lock returns,
	/// the main frame changes game mode, the busy flag clears and the sound stops. Only the
	/// attachment flags are reset here; no detach request is made.
	/// </summary>
	private void Exit()
	{
		cnEvent myevent = new cnEvent( (int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode );
		cnEvent.SendEvent( myevent, (int)GUIMode.eGui_Exit );
		Screen.lockCursor = bOldLockCursor;

		myevent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE );
		cnEvent.SendEvent( myevent );
		Send( false );

		SoundUtil.StopUIModeSound();
		bItemAttached = false;
		bWpnRawItemAttached = false;
		bArmorRawItemAttached = false;
		bHelpItem1Attached = false;
		bHelpItem2Attached = false;

	}

	public delScroll pDelScroll;
	cnGuiEnchant panelEnchant = null;
	Panel_PCStuffScript inventoryTab;
	Panel_Equip equipmentTab;
	public GameObject mInventoryManager;
	private InventoryManagerScript mInventoryManagerScript;
	/// <summary>
	/// True from sending a request or confirming an enchant until a reply, failure or exit clears
	/// it.
	/// </summary>
	private bool bSend;
	bool bOldLockCursor = false;
	/// <summary>
	/// Slot numbers held between opening a confirmation box and its reply method, DeleteItemOk or
	/// HammerItemOk.
	/// </summary>
	private int iDeleteItem;
	private int iHammerItem;
	public Texture backFillImage;
	public Camera cNPC;    /*npc camera use to capture /avatar picture for dressingroom*/
	public Camera cNPC2;   /*avatar camera use to capture /avatar picture for dressingroom*/

	public int iHelpItemID1 = 141; /*tiger system*/
	public int iHelpItemID2 = 142; /*star piece*/

	/// <summary>
	/// One flag per slot type, set from slot events in ReceiveSetItemAttached and reset by Exit,
	/// EnchantMoreItem and EnchantFailed.
	/// </summary>
	public bool bItemAttached;
	public bool bWpnRawItemAttached;
	public bool bArmorRawItemAttached;
	public bool bHelpItem1Attached;
	public bool bHelpItem2Attached;

	/// <summary>
	/// Set by EnchantConfirmed and read in Update to delay the enchant request while the NPC
	/// animation plays.
	/// </summary>
	public bool bEnchantWaiting;
	public float fEnchantTimer;

	/// <summary>
	/// Derived from the enchant table when a target is attached; an ID of 0 means that material is
	/// not needed, and ReceiveGetWpnRawInfo and ReceiveGetArmorRawInfo hand these values out.
	/// </summary>
	public int iWpnMaterialNeededID;
	public int iArmorMaterialNeededID;
	public int iWpnMaterialNeededNum;
	public int iArmorMaterialNeededNum;

	/// <summary>
	/// In the code shown, iEnchantItemError is only ever reset to 0, while the two raw-item errors
	/// become 1 when the attached stack is smaller than the needed count.
	/// </summary>
	public int iEnchantItemError;	/*0:没问题;　1:强化石不够 2:时间不够;*/
	public int iWpnRawItemError;	/*0:没问题;　1:强化石不够 2:时间不够;*/
	public int iArmorRawItemError;	/*0:没问题;　1:强化石不够 2:时间不够;*/

	/// <summary>
	/// Filled from the success reply; bEnchantSucc stays true until EnchantMoreItem or GoToMyStuff
	/// clears it.
	/// </summary>
	public cnItemDisplayInfo EnchantItemInfo = new cnItemDisplayInfo();
	public bool bEnchantSucc = false;

	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	/// <summary>
	/// recEvent[0] is the slot type and recEvent[1] whether that slot now holds an item. The switch
	/// stores the flag, and unknown slot types change nothing; the branches below then refresh what
	/// depends on that slot.
	/// </summary>
	private void ReceiveSetItemAttached( cnEvent recEvent )
	{
		switch ( (int)recEvent[( 0 )] )
		{
		case (int)eSlotType.eSlotType_Enchant:
			bItemAttached = (bool)recEvent[1];
			break;
		case (int)eSlotType.eSlotType_WpnRaw:
			bWpnRawItemAttached = (bool)recEvent[1];
			break;
		case (int)eSlotType.eSlotType_ArmorRaw:
			bArmorRawItemAttached = (bool)recEvent[1];
			break;
		case (int)eSlotType.eSlotType_EnchantHelp1:
			bHelpItem1Attached = (bool)recEvent[1];
			break;
		case (int)eSlotType.eSlotType_EnchantHelp2:
			bHelpItem2Attached = (bool)recEvent[1];
			break;
		}


		// A new or removed target detaches every material and helper item (code 1 keeps the target
		// itself), so their counts are checked against the new target's needs.
		if ( (int)recEvent[( 0 )] == (int)eSlotType.eSlotType_Enchant )
		{
			ClearAll( 1 );
			if ( bItemAttached )
			{
				// If the flag says attached but no inventory item carries the enchant slot type,
				// the error is logged and the panel keeps its old contents.
				InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_Enchant );
				if ( ItemFromTo == null )
				{
					Logger.LogError( "Inventory Item : Cannot find eSlotType_Enchant item, Debug!" );
					return;
				}

				// The item type picks the equipment table; a type other than hand, upper body,
				// lower body or foot leaves iSlotType at 0 and that value is sent as the table
				// index.
				cnEvent AvatarInfo = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable );
				int iSlotType = 0;
				switch ( (InventoryManagerScript.sItemType)ItemFromTo.ItemType )
				{
				case InventoryManagerScript.sItemType.eItemType_Hand:
					iSlotType = (int)TableContainer.TableObject.WeaponItemTable;
					break;
				case InventoryManagerScript.sItemType.eItemType_UpperBody:
					iSlotType = (int)TableContainer.TableObject.ShirtsItemTable;
					break;
				case InventoryManagerScript.sItemType.eItemType_LowerBody:
					iSlotType = (int)TableContainer.TableObject.PantsItemTable;
					break;
				case InventoryManagerScript.sItemType.eItemType_Foot:
					iSlotType = (int)TableContainer.TableObject.ShoesItemTable;
					break;
				}
				cnEvent.SendEvent( AvatarInfo, iSlotType );

				EquipmentItemTableScript pEI = (EquipmentItemTableScript)AvatarInfo[( 0 )];
				ItemElement itemElement = (ItemElement)pEI.GetAt( 0, ItemFromTo.iID );

				panelEnchant.texEnchantItem = ItemFromTo.icon;
				// Name and description come from the string table entry that the item's
				// m_iItemName points to.
				panelEnchant.strEnchantItemName = pEI.m_pItemStringData[pEI.m_pItemData[ItemFromTo.iID].m_iItemName].m_strName;
				panelEnchant.strEnchantItemDesc = pEI.m_pItemStringData[pEI.m_pItemData[ItemFromTo.iID].m_iItemName].m_strComment;

				// The low 16 bits of iOpt hold the level, shown as at least 1. For example, iOpt
				// 0x00020003 gives level 3, and 0x00050000 gives 0, shown as 1.
				if ( ( ItemFromTo.iOpt & 0xFFFF ) > 1 )
				{
					panelEnchant.iEnchantLevel = ItemFromTo.iOpt & 0xFFFF;
				}
				else
				{
					panelEnchant.iEnchantLevel = 1;
				}

				// Requests the enchant table row for the next level, level + 1, so a level-3 item
				// reads row 4; its class decides which materials are needed.
				AvatarInfo = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
				cnEvent.SendEvent( AvatarInfo, 38, 1, panelEnchant.iEnchantLevel + 1 );
				EnchantElement enchantItemElem = (EnchantElement)AvatarInfo[( 0 )];

				// A normal-class row needs weapon material for hand items and costume material for
				// all others, with the other side zeroed so its loader below is skipped; the
				// special class needs both.
				if ( enchantItemElem.m_iClass == (int)Panel_Inventory.ENCHANT_TYPE.ENCHANT_NORMAL )
				{
					if ( (InventoryManagerScript.sItemType)ItemFromTo.ItemType ==
						InventoryManagerScript.sItemType.eItemType_Hand )
					{
						iWpnMaterialNeededID = (int)Panel_Inventory.ENCHANT_MATERIAL.ENCHANT_MATERIAL_WPN;
						iWpnMaterialNeededNum = enchantItemElem.m_iWpnMatter;
						iArmorMaterialNeededID = 0;
						iArmorMaterialNeededNum = 0;
					}
					else
					{
						iWpnMaterialNeededID = 0;
						iWpnMaterialNeededNum = 0;
						iArmorMaterialNeededID = (int)Panel_Inventory.ENCHANT_MATERIAL.ENCHANT_MATERIAL_COSTUME;
						iArmorMaterialNeededNum = enchantItemElem.m_iCostumeMatter;
					}
				}
				/*special*/
				else
				{
					iWpnMaterialNeededID = (int)Panel_Inventory.ENCHANT_MATERIAL.ENCHANT_MATERIAL_WPN;
					iWpnMaterialNeededNum = enchantItemElem.m_iWpnMatter;
					iArmorMaterialNeededID = (int)Panel_Inventory.ENCHANT_MATERIAL.ENCHANT_MATERIAL_COSTUME;
					iArmorMaterialNeededNum = enchantItemElem.m_iCostumeMatter;
				}

				panelEnchant.iTaros = enchantItemElem.m_iCost;

				// The row's probability is banded against five thresholds, the first four with <
				// and the last with <=; a value above LEVEL5 leaves the previous chance level and
				// text unchanged.
				if ( enchantItemElem.m_iProbability <
					(int)Panel_Enchant.ENCHANT_PROBABILITY.ENCHANT_PROBABILITY_LEVEL1 )
				{
					panelEnchant.iChanceLevel = 1;
					panelEnchant.strChance = panelEnchant.iChanceLevel + "(Very Low)";
				}
				else if ( enchantItemElem.m_iProbability <
						 (int)Panel_Enchant.ENCHANT_PROBABILITY.ENCHANT_PROBABILITY_LEVEL2 )
				{
					panelEnchant.iChanceLevel = 2;
					panelEnchant.strChance = panelEnchant.iChanceLevel + "(Low)";
				}
				else if ( enchantItemElem.m_iProbability <
						 (int)Panel_Enchant.ENCHANT_PROBABILITY.ENCHANT_PROBABILITY_LEVEL3 )
				{
					panelEnchant.iChanceLevel = 3;
					panelEnchant.strChance = panelEnchant.iChanceLevel + "(Medium)";
				}
				else if ( enchantItemElem.m_iProbability <
						 (int)Panel_Enchant.ENCHANT_PROBABILITY.ENCHANT_PROBABILITY_LEVEL4 )
				{
					panelEnchant.iChanceLevel = 4;
					panelEnchant.strChance = panelEnchant.iChanceLevel + "(High)";
				}
				else if ( enchantItemElem.m_iProbability <=
						 (int)Panel_Enchant.ENCHANT_PROBABILITY.ENCHANT_PROBABILITY_LEVEL5 )
				{
					panelEnchant.iChanceLevel = 5;
					panelEnchant.strChance = panelEnchant.iChanceLevel + "(Very High)";
				}

				// Material icon, name and description come from the general item table only for a
				// needed material; otherwise the texts are blanked but the old texture is left in
				// place.
				if ( iWpnMaterialNeededID > 0 )
				{
					AvatarInfo = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable );
					{
						cnEvent.SendEvent( AvatarInfo, (int)TableContainer.TableObject.GeneralItemTable );
						GeneralItemTableScript pGI = (GeneralItemTableScript)AvatarInfo[( 0 )];
						GeneralItemElement itemElement1 = (GeneralItemElement)pGI.GetAt( 0, iWpnMaterialNeededID );
						IconElement iconElement = pGI.m_pItemIconData[itemElement1.m_iIcon];
						panelEnchant.texWpnRawItem = AvatarUtil.GetIconTexture( iconElement );
						panelEnchant.strWpnRawItemName = pGI.m_pItemStringData[pGI.m_pItemData[iWpnMaterialNeededID].m_iItemName].m_strName;
						panelEnchant.strWpnRawItemDesc = pGI.m_pItemStringData[pGI.m_pItemData[iWpnMaterialNeededID].m_iItemName].m_strComment;
					}
				}
				else
				{
					panelEnchant.strWpnRawItemName = "";
					panelEnchant.strWpnRawItemDesc = "";
				}

				if ( iArmorMaterialNeededID > 0 )
				{
					AvatarInfo = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable );
					{
						cnEvent.SendEvent( AvatarInfo, (int)TableContainer.TableObject.GeneralItemTable );
						GeneralItemTableScript pGI = (GeneralItemTableScript)AvatarInfo[( 0 )];
						GeneralItemElement itemElement2 = (GeneralItemElement)pGI.GetAt( 0, iArmorMaterialNeededID );
						IconElement iconElement = pGI.m_pItemIconData[itemElement2.m_iIcon];
						panelEnchant.texArmorRawItem = AvatarUtil.GetIconTexture( iconElement );
						panelEnchant.strArmorRawItemName = pGI.m_pItemStringData[pGI.m_pItemData[iArmorMaterialNeededID].m_iItemName].m_strName;
						panelEnchant.strArmorRawItemDesc = pGI.m_pItemStringData[pGI.m_pItemData[iArmorMaterialNeededID].m_iItemName].m_strComment;
					}
				}
				else
				{
					panelEnchant.strArmorRawItemName = "";
					panelEnchant.strArmorRawItemDesc = "";
				}

				// The two helper items are loaded every time a target is attached, whatever
				// materials the target needs.
				AvatarInfo = new cnEvent( (int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable );
				{
					cnEvent.SendEvent( AvatarInfo, (int)TableContainer.TableObject.GeneralItemTable );
					GeneralItemTableScript pGI = (GeneralItemTableScript)AvatarInfo[( 0 )];
					GeneralItemElement itemElement3 = (GeneralItemElement)pGI.GetAt( 0, iHelpItemID1 );
					IconElement iconElement = pGI.m_pItemIconData[itemElement3.m_iIcon];
					panelEnchant.texHelpItem1 = AvatarUtil.GetIconTexture( iconElement );
					panelEnchant.strHelpItemName1 = pGI.m_pItemStringData[pGI.m_pItemData[iHelpItemID1].m_iItemName].m_strName;
					panelEnchant.strHelpItemDesc1 = pGI.m_pItemStringData[pGI.m_pItemData[iHelpItemID1].m_iItemName].m_strComment;
					itemElement3 = (GeneralItemElement)pGI.GetAt( 0, iHelpItemID2 );
					iconElement = pGI.m_pItemIconData[itemElement3.m_iIcon];
					panelEnchant.texHelpItem2 = AvatarUtil.GetIconTexture( iconElement );
					panelEnchant.strHelpItemName2 = pGI.m_pItemStringData[pGI.m_pItemData[iHelpItemID2].m_iItemName].m_strName;
					panelEnchant.strHelpItemDesc2 = pGI.m_pItemStringData[pGI.m_pItemData[iHelpItemID2].m_iItemName].m_strComment;
				}
			}
			else
			{
				// Removing the target clears every displayed value and material need and forces
				// the other slot flags false, matching the detach done by ClearAll above.
				iEnchantItemError = 0;
				panelEnchant.texEnchantItem = null;
				panelEnchant.strEnchantItemName = "";
				panelEnchant.strEnchantItemDesc = "";

				iWpnMaterialNeededID = 0;
				iWpnMaterialNeededNum = 0;
				iArmorMaterialNeededID = 0;
				iArmorMaterialNeededNum = 0;
				panelEnchant.iTaros = 0;
				panelEnchant.iChanceLevel = 0;
				panelEnchant.strChance = "";
				panelEnchant.strWpnRawItemName = "";
				panelEnchant.strWpnRawItemDesc = "";
				panelEnchant.strArmorRawItemName = "";
				panelEnchant.strArmorRawItemDesc = "";
				panelEnchant.strHelpItemName1 = "";
				panelEnchant.strHelpItemDesc1 = "";
				panelEnchant.strHelpItemName2 = "";
				panelEnchant.strHelpItemDesc2 = "";

				bWpnRawItemAttached = false;
				bArmorRawItemAttached = false;
				bHelpItem1Attached = false;
				bHelpItem2Attached = false;
			}
		}
		else if ( (int)recEvent[( 0 )] == (int)eSlotType.eSlotType_WpnRaw )
		{
			// A material only counts with a target attached; without one the flag is forced back
			// to false. Otherwise iOpt is compared as the stack count, so a need of 5 with 3
			// attached sets the error to 1.
			if ( bWpnRawItemAttached )
			{
				if ( bItemAttached )
				{
					InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_WpnRaw );
					if ( ItemFromTo == null )
					{
						Logger.LogError( "Inventory Item : Cannot find eSlotType_WpnRaw item, Debug!" );
						return;
					}

					if ( ItemFromTo.iOpt < iWpnMaterialNeededNum )
						iWpnRawItemError = 1;
					else
						iWpnRawItemError = 0;
				}
				else
				{
					bWpnRawItemAttached = false;
					iWpnRawItemError = 0;
				}
			}
			else
			{
				iWpnRawItemError = 0;
			}
		}
		else if ( (int)recEvent[( 0 )] == (int)eSlotType.eSlotType_ArmorRaw )
		{
			// Same check as the weapon material, against the costume material count.
			if ( bArmorRawItemAttached )
			{
				if ( bItemAttached )
				{
					InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_ArmorRaw );
					if ( ItemFromTo == null )
					{
						Logger.LogError( "Inventory Item : Cannot find eSlotType_ArmorRaw item, Debug!" );
						return;
					}

					if ( ItemFromTo.iOpt < iArmorMaterialNeededNum )
						iArmorRawItemError = 1;
					else
						iArmorRawItemError = 0;
				}
				else
				{
					bArmorRawItemAttached = false;
					iArmorRawItemError = 0;
				}
			}
			else
			{
				iArmorRawItemError = 0;
			}

		}
		else if ( (int)recEvent[( 0 )] == (int)eSlotType.eSlotType_EnchantHelp1 )
		{
			// Helper items are only checked for presence; there is no count check, and without a
			// target the flag is dropped.
			if ( bHelpItem1Attached )
			{
				if ( bItemAttached )
				{
					InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_EnchantHelp1 );
					if ( ItemFromTo == null )
					{
						Logger.LogError( "Inventory Item : Cannot find eSlotType_EnchantHelp1 item, Debug!" );
						return;
					}
				}
				else
				{
					bHelpItem1Attached = false;
				}
			}
		}
		else if ( (int)recEvent[( 0 )] == (int)eSlotType.eSlotType_EnchantHelp2 )
		{
			if ( bHelpItem2Attached )
			{
				if ( bItemAttached )
				{
					InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_EnchantHelp2 );
					if ( ItemFromTo == null )
					{
						Logger.LogError( "Inventory Item : Cannot find eSlotType_EnchantHelp2 item, Debug!" );
						return;
					}
				}
				else
				{
					bHelpItem2Attached = false;
				}
			}
		}
	}

	/// <summary>
	/// Answers a query by writing the needed ID into slot 0 and the count into slot 1 of the
	/// caller's event.
	/// </summary>
	private void ReceiveGetWpnRawInfo( cnEvent myevent )
	{
		myevent[0] = iWpnMaterialNeededID;
		myevent[1] = iWpnMaterialNeededNum;
	}

	private void ReceiveGetArmorRawInfo( cnEvent myevent )
	{
		myevent[0] = iArmorMaterialNeededID;
		myevent[1] = iArmorMaterialNeededNum;
	}

	/// <summary>
	/// Code 0 also detaches the target; any other code detaches only materials and helpers. Each
	/// detach needs both the flag and a matching inventory item, and the flags themselves are not
	/// changed here.
	/// </summary>
	public void ClearAll( int iCode )
	{
		if ( iCode == 0 && bItemAttached )
		{
			InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( delegate( InventoryManagerScript.PlayerInventoryItem PII ) { return PII.iSlotType == (int)eSlotType.eSlotType_Enchant; } );
			if ( ItemFromTo != null )
			{
				mInventoryManagerScript.DetachEnchantItem( ItemFromTo, (int)eSlotType.eSlotType_Enchant );
			}
		}

		if ( bWpnRawItemAttached )
		{
			InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( delegate( InventoryManagerScript.PlayerInventoryItem PII ) { return PII.iSlotType == (int)eSlotType.eSlotType_WpnRaw; } );
			if ( ItemFromTo != null )
			{
				mInventoryManagerScript.DetachEnchantItem( ItemFromTo, (int)eSlotType.eSlotType_WpnRaw );
			}
		}

		if ( bArmorRawItemAttached )
		{
			InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( delegate( InventoryManagerScript.PlayerInventoryItem PII ) { return PII.iSlotType == (int)eSlotType.eSlotType_ArmorRaw; } );
			if ( ItemFromTo != null )
			{
				mInventoryManagerScript.DetachEnchantItem( ItemFromTo, (int)eSlotType.eSlotType_ArmorRaw );
			}
		}

		if ( bHelpItem1Attached )
		{
			InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( delegate( InventoryManagerScript.PlayerInventoryItem PII ) { return PII.iSlotType == (int)eSlotType.eSlotType_EnchantHelp1; } );
			if ( ItemFromTo != null )
			{
				mInventoryManagerScript.DetachEnchantItem( ItemFromTo, (int)eSlotType.eSlotType_EnchantHelp1 );
			}
		}

		if ( bHelpItem2Attached )
		{
			InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( delegate( InventoryManagerScript.PlayerInventoryItem PII ) { return PII.iSlotType == (int)eSlotType.eSlotType_EnchantHelp2; } );
			if ( ItemFromTo != null )
			{
				mInventoryManagerScript.DetachEnchantItem( ItemFromTo, (int)eSlotType.eSlotType_EnchantHelp2 );
			}
		}

	}

	/// <summary>
	/// Query handler: writes the target flag into slot 0 for the sender to read.
	/// </summary>
	private void ReceiveGetEnchantItemAttached( cnEvent myevent )
	{
		myevent[0] = bItemAttached;
	}

	private void ReceiveGetHelpItemInfo( cnEvent myevent )
	{
		myevent[0] = iHelpItemID1;
		myevent[1] = iHelpItemID2;
	}

	/// <summary>
	/// recEvent[1] carries the item; its slot is saved for DeleteItemOk, which message box 153
	/// names as its reply, and general items show their stack count from iOpt.
	/// </summary>
	public void DeleteItem( cnEvent myevent )
	{
		InventoryManagerScript.PlayerInventoryItem ItemFromTo = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

		iDeleteItem = ItemFromTo.SlotID;

		cnSystemMessageElement messageElement = cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 153, "DeleteItemOk", "", null );
		messageElement.IconTexture = ItemFromTo.icon;

		if ( ItemFromTo.ItemType == InventoryManagerScript.sItemType.eItemType_General )
		{
			messageElement.iDeleteNums = ItemFromTo.iOpt;
		}

	}

	/// <summary>
	/// Sends the delete request for the saved inventory slot and marks the screen busy until a
	/// reply clears it.
	/// </summary>
	void DeleteItemOk()
	{
		sP_CL2FE_REQ_PC_ITEM_DELETE data;
		data.iSlotNum = iDeleteItem;
		data.eIL = eItemLocation.eIL_Inven;
		cnEvent.SendPacket( Marshal.SizeOf( typeof( sP_CL2FE_REQ_PC_ITEM_DELETE ) ), (uint)csDefines.P_CL2FE_REQ_PC_ITEM_DELETE, data );

		Send( true );
	}

	/// <summary>
	/// Like DeleteItem: the slot is saved for HammerItemOk, the reply method named to message box
	/// 257.
	/// </summary>
	public void HammerItem( cnEvent myevent )
	{
		InventoryManagerScript.PlayerInventoryItem ItemFromTo = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

		iHammerItem = ItemFromTo.SlotID;

		cnSystemMessageElement messageElement = cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 257, "HammerItemOk", "", null );
		messageElement.IconTexture = ItemFromTo.icon;
	}

	/// <summary>
	/// Sends the disassemble request for the saved slot and sets the busy flag.
	/// </summary>
	void HammerItemOk()
	{
		sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM data;
		data.iItemSlot = iHammerItem;
		cnEvent.SendPacket( Marshal.SizeOf( typeof( sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM ) ), (uint)csDefines.P_CL2FE_REQ_PC_DISASSEMBLE_ITEM, data );

		Send( true );
	}

	/// <summary>
	/// Builds the request only when a target and at least one material are in their slots; each
	/// empty material or helper slot is sent as -1.
	/// </summary>
	public void Enchant()
	{
		InventoryManagerScript.PlayerInventoryItem EnchantItem = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_Enchant );
		InventoryManagerScript.PlayerInventoryItem WpnRawItem = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_WpnRaw );
		InventoryManagerScript.PlayerInventoryItem ArmorRawItem = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_ArmorRaw );

		if ( EnchantItem != null )
		{
			if ( WpnRawItem != null || ArmorRawItem != null )
			{
				sP_CL2FE_REQ_PC_ITEM_ENCHANT EnchantReq = new sP_CL2FE_REQ_PC_ITEM_ENCHANT();

				EnchantReq.iEnchantItemSlot = EnchantItem.SlotID;

				if ( WpnRawItem != null )
				{
					EnchantReq.iWeaponMaterialItemSlot = WpnRawItem.SlotID;
				}
				else
				{
					EnchantReq.iWeaponMaterialItemSlot = -1;
				}

				/*Armor enchant item*/
				if ( ArmorRawItem != null )
				{
					EnchantReq.iDefenceMaterialItemSlot = ArmorRawItem.SlotID;
				}
				else
				{
					EnchantReq.iDefenceMaterialItemSlot = -1;
				}

				InventoryManagerScript.PlayerInventoryItem Tiger = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_EnchantHelp1 );
				InventoryManagerScript.PlayerInventoryItem StarPiece = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_EnchantHelp2 );

				if ( Tiger != null )
				{
					EnchantReq.iCashItemSlot1 = Tiger.SlotID;
				}
				else
				{
					EnchantReq.iCashItemSlot1 = -1;
				}

				if ( StarPiece != null )
				{
					EnchantReq.iCashItemSlot2 = StarPiece.SlotID;
				}
				else
				{
					EnchantReq.iCashItemSlot2 = -1;
				}

				cnEvent.SendPacket( Marshal.SizeOf( typeof( sP_CL2FE_REQ_PC_ITEM_ENCHANT ) ), (uint)csDefines.P_CL2FE_REQ_PC_ITEM_ENCHANT, EnchantReq );
				Send( true );
			}
		}
		// The NPC is returned to its stand motion whether or not a packet was sent.
		NpcIconMode NIM = FindObjectOfType( typeof( NpcIconMode ) ) as NpcIconMode;
		NpcAnimation NA = NIM.pTarget.GetComponent( typeof( NpcAnimation ) ) as NpcAnimation;
		NA.StandMotion();
	}

	/// <summary>
	/// Opens the enchant preview popup with the copied item, the player's avatar status and the
	/// inventory script as its arguments.
	/// </summary>
	public void Preview()
	{
		InventoryManagerScript.PlayerInventoryItem EnchantItem = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_Enchant );

		Transform player = UserContainer.GetPlayer();
		cnOwnAvatarStatus avatar = player.GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;

		// The preview popup gets a copy of the attached item one level up; the item itself keeps
		// its level.
		InventoryManagerScript.PlayerInventoryItem PreviewItem = new InventoryManagerScript.PlayerInventoryItem( EnchantItem.iSlotType, EnchantItem.SlotID, EnchantItem.Name, EnchantItem.iTimeLimit, EnchantItem.serialNumber.Bits, EnchantItem.icon, EnchantItem.ItemType, EnchantItem.iID, EnchantItem.iOpt + 1, EnchantItem.IsEquipped );
		int popupID = (int)GUIMode.eGui_EnchantPreview;
		int nOpt = 21;
		Rect dummyRect = new Rect( -1, -1, 0, 0 );
		PopupControll.Popup( popupID, nOpt, dummyRect, 7, new object[] { PreviewItem, avatar, mInventoryManagerScript } );
	}

	/// <summary>
	/// The event's payload is ignored; it only starts the cost check and confirmation.
	/// </summary>
	public void ReceiveEnchant(cnEvent myevent)
	{
		EnchantReady();
	}

	/// <summary>
	/// Reply method of message box 254: marks the screen busy, starts the timer Update watches and
	/// plays the NPC animation; the packet itself is sent from Update about four seconds later.
	/// </summary>
	public void EnchantConfirmed()
	{
		Send( true );
		bEnchantWaiting = true;
		fEnchantTimer = 0;
		NpcIconMode NIM = FindObjectOfType( typeof( NpcIconMode ) ) as NpcIconMode;
		NpcAnimation NA = NIM.pTarget.GetComponent( typeof( NpcAnimation ) ) as NpcAnimation;
		NA.SetEventAni2( "in_make_out" );
	}

	/// <summary>
	/// Compares the player's taros with the cost shown on the panel. With a cost of 500, 500 taros
	/// opens box 254, whose reply is EnchantConfirmed, while 499 opens box 256, which has no reply
	/// method.
	/// </summary>
	public void EnchantReady()
	{
		Transform player = UserContainer.GetPlayer();
		cnOwnAvatarStatus avatar = player.GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
		if ( avatar.iTaros >= panelEnchant.iTaros )
		{
			cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 254, "EnchantConfirmed", "", null );
		}
		else
		{
			cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 256, "", "", null );
		}
	}

	/// <summary>
	/// On success, taros are replaced by the reply's iCandy, the target slot is reloaded, and each
	/// material slot is reloaded only when the reply does not give -1. The inventory is then
	/// rebuilt and the busy flag stays set until EnchantMoreItem or GoToMyStuff.
	/// </summary>
	private void EnchantSucc( sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC succ )
	{

		if ( succ.iSuccessFlag == (int)Panel_Enchant.ENCHANT_RETURN.ENCHANT_RETURN_SUCC )
		{
			SoundUtil.Playsound( "CrocPot_success" );
			bEnchantSucc = true;
			mInventoryManagerScript.ownstatus.iTaros = succ.iCandy;

			cnEvent AddItemSlot = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2 );
			AddItemSlot[0] = 1;	/*1:Load 0: Save*/
			AddItemSlot[1] = 0;	/*0:Inven 1:Garden   */
			AddItemSlot[2] = succ.iEnchantItemSlot;
			AddItemSlot[3] = succ.sEnchantItem;
			Logger.Log( "sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC " + succ.iEnchantItemSlot + " " + succ.sEnchantItem.iID + " " + succ.sEnchantItem.iOpt );
			cnEvent.SendEvent( AddItemSlot );

			if ( succ.iWeaponMaterialItemSlot != -1 )
			{
				AddItemSlot = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2 );
				AddItemSlot[0] = 1;	/*1:Load 0: Save*/
				AddItemSlot[1] = 0;	/*0:Inven 1:Garden   */
				AddItemSlot[2] = succ.iWeaponMaterialItemSlot;
				AddItemSlot[3] = succ.sWeaponMaterialItem;
				cnEvent.SendEvent( AddItemSlot );
			}

			if ( succ.iDefenceMaterialItemSlot != -1 )
			{
				AddItemSlot = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2 );
				AddItemSlot[0] = 1;	/*1:Load 0: Save*/
				AddItemSlot[1] = 0;	/*0:Inven 1:Garden   */
				AddItemSlot[2] = succ.iDefenceMaterialItemSlot;
				AddItemSlot[3] = succ.sDefenceMaterialItem;
				cnEvent.SendEvent( AddItemSlot );
			}

			cnEvent UpdateInven = new cnEvent( (int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot );
			cnEvent.SendEvent( UpdateInven );

			EnchantItemInfo.SetData( succ.sEnchantItem.iType, succ.sEnchantItem.iID, succ.sEnchantItem.iOpt );
			// The panel level is one below the reply's low 16 bits, so a new iOpt ending in 4 sets
			// iEnchantLevel 3.
			panelEnchant.iEnchantLevel = ( succ.sEnchantItem.iOpt & 0xFFFF ) - 1;

			// Both branches set the three stat colours back to clrDefault.
			InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == 0 && (int)PII.ItemType == succ.sEnchantItem.iType );
			if ( ItemFromTo != null )
			{
				panelEnchant.clrStatMulti = panelEnchant.clrDefault;
				panelEnchant.clrStatSingle = panelEnchant.clrDefault;
				panelEnchant.clrStatDefense = panelEnchant.clrDefault;
			}
			else
			{
				panelEnchant.clrStatMulti = panelEnchant.clrDefault;
				panelEnchant.clrStatSingle = panelEnchant.clrDefault;
				panelEnchant.clrStatDefense = panelEnchant.clrDefault;
			}

		}
		else if ( succ.iSuccessFlag == (int)Panel_Enchant.ENCHANT_RETURN.ENCHANT_RETURN_FAIL )
		{
			// On failure, the busy flag clears, taros are updated, and the old level is read
			// before the slot reloads replace the inventory item.
			SoundUtil.Playsound( "CrocPot_fail" );

			Send( false );
			mInventoryManagerScript.ownstatus.iTaros = succ.iCandy;

			InventoryManagerScript.PlayerInventoryItem ItemFromTo = mInventoryManagerScript.PlayerInventoryList.Find( PII => PII.iSlotType == (int)eSlotType.eSlotType_Enchant );
			int oldEnchantLevel = 0;
			if ( ItemFromTo != null )
			{
				oldEnchantLevel = ( ItemFromTo.iOpt & 0xFFFF );
			}

			cnEvent AddItemSlot = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2 );
			AddItemSlot[0] = 1;	/*1:Load 0: Save*/
			AddItemSlot[1] = 0;	/*0:Inven 1:Garden   */
			AddItemSlot[2] = succ.iEnchantItemSlot;
			AddItemSlot[3] = succ.sEnchantItem;
			Logger.Log( "sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC " + succ.iEnchantItemSlot + " " + succ.sEnchantItem.iID + " " + succ.sEnchantItem.iOpt );
			cnEvent.SendEvent( AddItemSlot );

			// Here both material slots are reloaded with whatever slot numbers the reply gives,
			// without the -1 test used on success.
			AddItemSlot = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2 );
			AddItemSlot[0] = 1;	/*1:Load 0: Save*/
			AddItemSlot[1] = 0;	/*0:Inven 1:Garden   */
			AddItemSlot[2] = succ.iWeaponMaterialItemSlot;
			AddItemSlot[3] = succ.sWeaponMaterialItem;
			cnEvent.SendEvent( AddItemSlot );

			AddItemSlot = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2 );
			AddItemSlot[0] = 1;	/*1:Load 0: Save*/
			AddItemSlot[1] = 0;	/*0:Inven 1:Garden   */
			AddItemSlot[2] = succ.iDefenceMaterialItemSlot;
			AddItemSlot[3] = succ.sDefenceMaterialItem;
			cnEvent.SendEvent( AddItemSlot );

			cnEvent UpdateInven = new cnEvent( (int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot );
			cnEvent.SendEvent( UpdateInven );

			// The level drop is the old level minus the new one, so 5 falling to 3 passes "2" to
			// message box 259, whose reply is EnchantFailed.
			int downgradeLevel = oldEnchantLevel - ( succ.sEnchantItem.iOpt & 0xFFFF );
			cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 259, "EnchantFailed", "", new string[] { downgradeLevel.ToString() } );
		}
	}

	/// <summary>
	/// Readies the screen for another try by clearing the success flag, the busy flag and every
	/// slot flag; no item is detached here.
	/// </summary>
	public void EnchantMoreItem()
	{
		bEnchantSucc = false;
		Send( false );
		bItemAttached = false;
		bWpnRawItemAttached = false;
		bArmorRawItemAttached = false;
		bHelpItem1Attached = false;
		bHelpItem2Attached = false;
	}

	/// <summary>
	/// Leaves the mode through Exit, then asks the main frame to create the UserEquip mode and
	/// switch its equip view to the item inventory, then requests the vehicle first-use check from
	/// the inventory.
	/// </summary>
	public void GoToMyStuff()
	{
		bEnchantSucc = false;
		Send( false );
		Exit();
		cnEvent evt = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE );
		cnEvent.SendEvent( evt, (int)eGameMode.UserEquip );
		evt = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.SetEquipMode );
		cnEvent.SendEvent( evt, (int)eInvenMode.eInvenMode_Item );
		cnFirstUseSysManager.CheckCondition( 3 );

		evt = new cnEvent( (int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.CheckVehicleFirstuse );
		cnEvent.SendEvent( evt );
	}

	/// <summary>
	/// Reply method of message box 259: clears the busy flag, detaches every attached item
	/// including the target (code 0) and resets all slot flags.
	/// </summary>
	void EnchantFailed()
	{
		Send( false );
		ClearAll( 0 );

		bItemAttached = false;
		bWpnRawItemAttached = false;
		bArmorRawItemAttached = false;
		bHelpItem1Attached = false;
		bHelpItem2Attached = false;
	}
};
