/*
 * Runs the inventory screens of a Unity client around one flat list, PlayerInventoryList, where
 * each entry's iSlotType names its grid (inventory, equip, bank, nano, quick, vendor, trade, mail,
 * store, combine, enchant) and SlotID its place. ReceiveEvent dispatches a FuncType number through
 * the table built in Awake; the handlers rebuild the list from the user container's slot arrays
 * for the current InvenMode, or edit it in place. Panel code draws slots through DragButton, which
 * turns presses into clicks (OneClickItem) or drops (DropItem, then a PutItemIn method). Most
 * clicks and drops send move, use or sell events, and the list is rebuilt when ReceiveItemMove or
 * ReceiveDeleteItem arrives; mail, store, combine and enchant placement edit the list locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Inventory Manager Script
///
/// This class renders the inventory
/// and handles drag and drop.
/// </summary>
public partial class InventoryManagerScript : MonoBehaviour
{
	/// <summary>
	/// The order sets each handler's index in arrayCallFunc. Inserting a value shifts every later
	/// index.
	/// </summary>
	public enum FuncType : int
	{
		StartGUIMode	= 0,		// set the gui mode
		ReceiveItemMove,
		DeleteItem,
		SellItem,
		ResBuyItem,
		DelRecent,
		InitSlot,
		RegisterItem,
        UnRegisterItem,
        DelTrade,
        DoCalculator,
        SetNpc,
        SetEmailItem,
        PopupExit,
        NanoPacket,
        SetAvatarClothes,
        SetNanoClothes,
        UseQuick,
        SlotClear,	
        CheckVehicleFirstuse,
        GetGuideChangeFM,
		/// <summary>
		/// Max must stay last. Its value is the handler count, and Awake uses it to size
		/// arrayCallFunc.
		/// </summary>
		Max
	};

    /// <summary>
    /// Chooses what OnGUI draws while ShowPopupWindow is set. Only Use, UseConfirm, UseGen and Cacu
    /// have a case there. Update also copies the value to nanoMachine every frame, and OneClickItem
    /// sets Nano or NextNano for nano clicks.
    /// </summary>
    public enum sWindowType : int
    {
        eWindowType_Help = 0,
        eWindowType_Trash,
        eWindowType_Use,
        eWindowType_UseConfirm,
        eWindowType_UseGen,
        eWindowType_Cacu,
        eWindowType_Nano,
        eWindowType_NextNano,
        eWindowType_Max
    };
	
	/// <summary>
	/// Signature of every handler in arrayCallFunc. Each handler gets the whole cnEvent and reads
	/// its arguments by index, so caller and handler must agree on the argument order.
	/// </summary>
	public delegate void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Action that DoUseConfirm runs when OK is pressed. OneClickItem sets it together with
    /// ConfirmDialogText before it opens the UseConfirm popup.
    /// </summary>
    public delegate void ConfirmCallbackFunction();

    public int  count = 0;
    public GUISkin FFGuiSkin;
    public Texture2D[] ItemIcons;
    public GUIStyle FFInvBack;
    public GUIStyle FFBankBack;
    public GUIStyle FFSlot;
    public GUIStyle FFSlotEmpty;
    public GUIStyle redItemBox;
    public GUIStyle goldItemBox;
    public GUIStyle silverItemBox;
    public GUIStyle lbbiglabel;
    /// <summary>
    /// Drag animation state. DoDragControls sets DoDragZoom and DragZoomAnimating when a press
    /// becomes a drag. The DragZoom and DropZoom coroutines write ZoomMultiplier and AlphaValue,
    /// and DoDragControls reads them when it draws the floating icon.
    /// </summary>
    private bool DoDragZoom = false;
    private bool DragZoomAnimating = false;
    private bool DoDropZoom = false;
    /// <summary>
    /// Static, so it is shared by every instance. While it is true, DragButton ignores new presses
    /// and DoDragControls keeps drawing the dropped icon at DropTargetPositon.
    /// </summary>
    public static bool DropZoomAnimating = false;
    private float ZoomMultiplier = 1f;
    private float AlphaValue = 1f;
    /// <summary>
    /// GUI-space point where the press happened. DoDragControls measures the mouse's distance from
    /// it to decide when the press becomes a drag.
    /// </summary>
    private Vector2 DragScalePivot;
    /// <summary>
    /// bDragPressed means a list item was pressed and not yet released, and bDragMovable is the
    /// bDrag flag of the slot that was pressed. bMouseHeld follows the left button, so
    /// DoDragControls can end a press whose release no slot saw.
    /// </summary>
    private bool bDragPressed = false;
    private bool bDragMovable = false;
    private bool bMouseHeld = false;
    /// <summary>
    /// Top-left corner of the slot an item was dropped on. The PutItemIn methods set it, and the
    /// DropZoom animation draws the icon there.
    /// </summary>
    private Vector2 DropTargetPositon;
    /// <summary>
    /// Attachments from the last SetEmailItem call, kept so ReEmailItem can add the received-mail
    /// entries again after the list is rebuilt.
    /// </summary>
    private sItemBase[] mailArr;
    /// <summary>
    /// ShowPopupWindow turns on popup drawing in OnGUI. PopupWindowIsModal tells ReceivePopupExit
    /// whether closing used up the exit request. PopupWindow sets both, and the popup buttons clear
    /// them.
    /// </summary>
    public bool ShowPopupWindow = false;
    public bool PopupWindowIsModal = false;
    public static int iWidth = 1020;
    public static int iHeight = 638;

    public static string OwnName = "MissionManager";
    private int iAddSlot = 0;
    public Transform tOwnUser;
    /// <summary>
    /// Player components taken from the player transform by SlotInit and ReceiveSetAvatarClothes.
    /// The equip checks read level from baseStatus, gender from status and guide from ownstatus, so
    /// one of those two methods must have run before any check.
    /// </summary>
    public cnAvatarStatus status;
    public cnOwnAvatarStatus ownstatus;
    public Status baseStatus;
    public sWindowType PopupWindowType;  
    public Transform userPref;
    public Transform nanoPref;
    public Texture PotionText;
    public Texture BoostText;
    public Texture FusionMatterBack;
    public Texture TarosBack;
    public Texture cnpointsBack;
    public Texture TarosIcon;
    public Texture TarosIconW;
    public Texture FreeChatIcon;
    public Texture rtTryOn;
    public Camera cmOwnAvatar;
    public Camera cmTryOn;
    public Camera cmInfo;
    public Camera[] cmNano;
    public Camera cmNpc;
    public GameObject OwnAvatar;
    public GameObject[] Nano;
    /// <summary>
    /// Capacity of the recently-sold list, the eSlotType_RecVendor entries kept by ReceiveSellItem
    /// and ReceiveRecentItem.
    /// </summary>
    private int RECENT_MAX = 5;

    /// <summary>
    /// Total price text shown in the sell window. AddCacuNum recomputes it after each keypad press.
    /// </summary>
    public string Money;
    /// <summary>
    /// Count being typed on the calculator. iMaxOptCount caps it, and iItemPrice is the unit price
    /// that turns it into Money. SendBuy, SendSell and the trade Add button send iOptCount as the
    /// quantity.
    /// </summary>
    public long iOptCount = 0;
    public int iItemPrice = 0;
    public long iMaxOptCount = 0;

    private static int dragButtonHash = "Button".GetHashCode();
    /// <summary>
    /// uiID is the current player's unique ID, and uiOldID is the ID seen by the previous SlotInit.
    /// SlotInit compares them to decide whether trade, recent and vendor entries survive a reload.
    /// </summary>
    public long uiID;
    public long uiOldID = -1;

    /// <summary>
    /// Whether the comparison windows for equip slots 0 and 7 are shown beside a vendor hand item.
    /// PopupWindow sets both, and each window's x button clears only its own flag.
    /// </summary>
    private bool bShowInfo1 = false;
    private bool bShowInfo2 = false;
    private bool bTryOn = false;
    /// <summary>
    /// Window ID counter for the comparison windows. The main popup window uses ID 0, so these
    /// start at 1.
    /// </summary>
    private int iInfoIndex = 0;

    /// <summary>
    /// Receiver of the calculator result. OK and Cancel pass strCacuOk or strCacuCancel to it with
    /// SendMessage, so these must be method names on that object.
    /// </summary>
    public GameObject calcCallObj;
    public string strCacuOk;
    public string strCacuCancel;

    /// <summary>
    /// Item shown in the UseConfirm dialog. The boost confirm callback reads it when OK is pressed.
    /// </summary>
    public PlayerInventoryItem mConfirmItem;
    public string ConfirmDialogText;

    public ConfirmCallbackFunction ConfirmCallback;

    /// <summary>
    /// Layout rects in GUI pixels. rectCacu, rectDoUse and PopupSize are placed relative to the
    /// screen centre, using Screen.width and Screen.height read when the field initializers run.
    /// </summary>
    public Rect rectCaculVal = new Rect(27f, 55f, 64f, 48f);
    public Rect rectCacuAction = new Rect(30f, 410f, 340f, 40f);
    public Rect DoCacu = new Rect(225f, 25f, 128f, 128f);
    public Rect rectCacu = new Rect((Screen.width / 2) - 125f, (Screen.height / 2) - 50f, 350f, 200f);
    public Rect rectDoUse = new Rect((Screen.width / 2) - 220f, (Screen.height / 2) - 220f, 230f, 300f);

    /// <summary>
    /// Current screen mode, set by ReceiveStartGUIMode. It decides which lists ReceiveInitSlot
    /// reloads and which actions DoButton, OneClickItem and the drop handlers allow.
    /// </summary>
    public GUIMode InvenMode = GUIMode.eGui_Exit;
    public int InvenSecondeMode = 0;

    public Rect PopupSize = new Rect((Screen.width / 2) - 220f, (Screen.height / 2) - 220f, 435f, 205f);
    public Rect CloseRect = new Rect(412, 1, 22, 22);
    public Rect DoBuyRect00 = new Rect(258f, 25f, 128f, 128f);
    public Rect DoBuyRect01 = new Rect(8f, 18f, 125f, 50f);
    public Rect DoBuyRect02 = new Rect(20f, 88f, 390f, 110f);
    public Rect DoBuyGen00 = new Rect(15f, 25f, 128f, 128f);
    public Rect DoBuyGen01 = new Rect(260f, 28f, 128f, 32f);
    public Rect DoBuyGen02 = new Rect(15f, 128f, 300f, 65f);
    public Rect DoBuyGen03 = new Rect(15f, 200f, 128f, 128f);
    public Rect DoGelCacu = new Rect(160f, 140f, 128f, 128f);
    public Rect DoBuyGen05 = new Rect(15f, 400f, 390f, 40f);
    public Rect DoBuyGen06 = new Rect(15f, 415f, 200f, 40f);

    /// <summary>
    /// Handler table indexed by FuncType value, filled once in Awake.
    /// </summary>
    private ManagerFunc[] arrayCallFunc;

    /// <summary>
    /// Every visible item of every grid. iSlotType picks the grid and SlotID the position in it.
    /// Most lookups use Find on that pair, which returns the first matching entry.
    /// </summary>
    public List<PlayerInventoryItem> PlayerInventoryList = new List<PlayerInventoryItem>();
    /// <summary>
    /// mActiveDragItem is the pressed or dragged item. It is cleared on release, when a drop
    /// animation ends, and after list rebuilds. mClickItem is the last clicked item, and the Send
    /// methods and DoButton act on it.
    /// </summary>
    public PlayerInventoryItem mActiveDragItem = null;
    public PlayerInventoryItem mClickItem = null;

    /// <summary>
    /// Item table IDs in the eight quick slots, indexed by slot; only values above 0 count as set.
    /// QuickInfo holds the matching icon and bEmpty flag. GetEquipSlot, SetQuickitem and
    /// CheckUseQuickitem keep both arrays in step.
    /// </summary>
    public static int[] QuickItem = { -1, -1, -1, -1 ,-1,-1,-1,-1};
    public static qItemInfo [] QuickInfo = new qItemInfo[8];

    /// <summary>
    /// Items shown in the comparison windows. DoInfo draws mInfo1 and DoInfo2 draws mInfo2.
    /// </summary>
    private PlayerInventoryItem[] mInfo = new PlayerInventoryItem[5];
    private PlayerInventoryItem mInfo1 = null;
    private PlayerInventoryItem mInfo2 = null;
    /// <summary>
    /// -1 while nothing is pressed, 0 after a press on a list item, and 1 once that press has
    /// become a drag. DoDragControls draws the floating icon only above 0, or while a drop
    /// animates.
    /// </summary>
    public int mDraggedControlID = -1;
    public Rect mDraggedControlRect = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Occupant of the drop target, recorded by the PutItemIn methods so ToMove and ToEquipMove can
    /// swap with it. It is null when the target slot is empty.
    /// </summary>
    private PlayerInventoryItem ToSlotItem = null;

    /// <summary>
    /// Nano screen component. Update copies the popup state into it, ReceiveNanoPacket re-enables
    /// its GUI, and OneClickItem passes nano clicks to it.
    /// </summary>
    public NanoMachineScript nanoMachine;
    /// <summary>
    /// Vehicle model that LoadVehicle attaches to the preview avatar. SetAnimation destroys it when
    /// the player has no vehicle, and ReturnGameAni destroys it on exit.
    /// </summary>
    private GameObject VehicleObj;

    void Awake()
    {
        // Every FuncType value from StartGUIMode up to Max gets exactly one handler here, so a new
        // FuncType also needs a line in this list.
        arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
        arrayCallFunc[(int)FuncType.StartGUIMode] = ReceiveStartGUIMode;
        arrayCallFunc[(int)FuncType.ReceiveItemMove] = ReceiveItemMove;
        arrayCallFunc[(int)FuncType.DeleteItem] = ReceiveDeleteItem;
        arrayCallFunc[(int)FuncType.SellItem] = ReceiveSellItem;
        arrayCallFunc[(int)FuncType.ResBuyItem] = ReceiveRecentItem;
        arrayCallFunc[(int)FuncType.DelRecent] = ReceiveDelRecent;
        arrayCallFunc[(int)FuncType.InitSlot] = ReceiveInitSlot;
        arrayCallFunc[(int)FuncType.RegisterItem] = ReceiveRegisterItem;
        arrayCallFunc[(int)FuncType.UnRegisterItem] = ReceiveUnRegisterItem;
        arrayCallFunc[(int)FuncType.DelTrade] = ReceiveDelTrade;
        arrayCallFunc[(int)FuncType.DoCalculator] = ReceiveDoCalculator;
        arrayCallFunc[(int)FuncType.SetNpc] = SetNpc;
        arrayCallFunc[(int)FuncType.SetEmailItem] = SetEmailItem;
        arrayCallFunc[(int)FuncType.PopupExit] = ReceivePopupExit;
        arrayCallFunc[(int)FuncType.NanoPacket] = ReceiveNanoPacket;
        arrayCallFunc[(int)FuncType.SetAvatarClothes] = ReceiveSetAvatarClothes;
        arrayCallFunc[(int)FuncType.SetNanoClothes] = ReceiveSetNanoClothes;
        arrayCallFunc[(int)FuncType.UseQuick] = ReceiveUseQuick;
        arrayCallFunc[(int)FuncType.SlotClear] = RecevieSlotClear;
        arrayCallFunc[(int)FuncType.CheckVehicleFirstuse] = ReceiveCheckVehicleFirstuse;
        arrayCallFunc[(int)FuncType.GetGuideChangeFM] = ReceiveGetGuideChangeFM;
    }

	/// <summary>
	/// Dispatches by FuncNumber into arrayCallFunc. The index must match a FuncType value and a
	/// populated entry.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent)
	{
        arrayCallFunc[myevent.FuncNumber](myevent);
    }

    void Update()
    {
        // PopupControll popups advance once per frame while one is shown.
        if (PopupControll.IsShowPopup())
        {
            PopupControll.Update();
        }

        // The nano screen gets this script's popup state every frame. Once ownstatus is set, the
        // panel's Taros and fusion matter totals follow it. The Unity object test also fails for a
        // destroyed component.
        if (nanoMachine)
        {
            nanoMachine.bShowPopupWindow = ShowPopupWindow;
            nanoMachine.PopupWindowType = PopupWindowType;
            if (ownstatus != null)
            {
                Panel_PCStuffScript.iTaros = ownstatus.iTaros;
                Panel_PCStuffScript.iFusionMatter = ownstatus.iFusionMatter;
            }
        }
    }

    /// <summary>
    /// Opens a popup of the given type as modal. It also turns both comparison windows back on, so
    /// one closed for an earlier vendor item shows again for the next.
    /// </summary>
    public void PopupWindow(sWindowType type)
    {
        PopupWindowType = type;
        PopupWindowIsModal = true;
        ShowPopupWindow = true;
        bShowInfo2 = true;
        bShowInfo1 = true;
    }

	/// <summary>
	/// One displayed item. Which fields matter depends on iSlotType. For general items iOpt is the
	/// stack count; for equipment it is the option word, with a combine ID in the high 16 bits;
	/// nano placeholders use -1. BankSlotID holds the mail or store position, and iQuickSlot is set
	/// only on quick-slot entries.
	/// </summary>
	[Serializable]
	public class PlayerInventoryItem
	{
		public 		int 		        iSlotType;             // inventory or bank type
		public 		int 		        SlotID;
        public		int 		        BankSlotID;
        public      int                 iQuickSlot;
        public      int                 iQuickItemTableID;
        public		string 		        Name;       // the name of the item
        public		int 		        IconID;              // a unique integer to identify what icon this is
        public      int                 iID;
		public 		sItemType           ItemType;   // the item slot which this item fits into
		public 		bool 		        IsEquipped;    // whether the item is currently equipped
        public      int                 iTaros;
        public      int                 iTimeLimit;
        public      Texture2D           icon;          // icon of item
        /// <summary>
        /// Both constructors rebuild it from the raw serial. Copies made elsewhere pass
        /// serialNumber.Bits to carry it over.
        /// </summary>
        public      sSerialNumber       serialNumber = new sSerialNumber(0);
        public      int                 iOpt;
        public      int                 iExtraDataType; // 3 marks a combined item


        /// <summary>
        /// Constructor keyed by icon ID. It sets iID to 0 and leaves icon and iOpt at their
        /// defaults.
        /// </summary>
        public PlayerInventoryItem(int mSlotType, int mSlotID, string mName, int mTimeLimit, int iSerial, int mIconID, sItemType mType, bool mIsEquipped)
        {
            iSlotType = mSlotType;
            SlotID = mSlotID;
            BankSlotID = 0;
            Name = mName;
            IconID = mIconID;
            ItemType = mType;
            IsEquipped = mIsEquipped;
            iTimeLimit = mTimeLimit;
            iID = 0;
            serialNumber = new sSerialNumber(iSerial);
        }

        /// <summary>
        /// Constructor used throughout this script. The texture is passed in directly, and IconID
        /// is set to 0.
        /// </summary>
        public PlayerInventoryItem(int mSlotType, int mSlotID, string mName, int mTimeLimit, int iSerial, Texture2D icon2, sItemType mType, int iItemID, int iopt, bool mIsEquipped)
        {
            iSlotType = mSlotType;
            SlotID = mSlotID;
            BankSlotID = 0;
            Name = mName;
            IconID = 0;
            ItemType = mType;
            IsEquipped = mIsEquipped;
            icon = icon2;
            iID = iItemID;
            iTimeLimit = mTimeLimit;
            iOpt = iopt;
            serialNumber = new sSerialNumber(iSerial);
        }
	};

	/// <summary>
	/// Values up to SkinFace are consecutive. Many checks depend on equipment types being below
	/// General, so the order of the first entries matters.
	/// </summary>
	public enum sItemType : int
	{
		eItemType_Hand = 0,
        eItemType_UpperBody,
        eItemType_LowerBody,
		eItemType_Foot,
        eItemType_Head,
		eItemType_Face,
		eItemType_Back,
		eItemType_General,
		/// <summary>
		/// BackupWeapon shares General's value, so the next entry, Quest, is General + 1.
		/// </summary>
		eItemType_BackupWeapon = eItemType_General,
		eItemType_Quest,
		eItemType_Chest,
		eItemType_Vehicle,
        eItemType_GMKey ,
        eItemType_FMatter,
        eItemType_Hair,
        eItemType_SkinFace,
		/// <summary>
		/// From Nano on the values are explicit and not consecutive. SkinFace is 14 and Nano is 19,
		/// so 15 to 18 are unused.
		/// </summary>
		eItemType_Nano = 19,
        eItemType_NanoTune=24,
        eItemType_Skill = 27,
        eItemType_Npc = 30,
        /// <summary>
        /// Values from 138 on name drop areas and special slots rather than item kinds. DragButton
        /// takes them as eDropType, and DropItem acts on Trash, Hammer, Bank and the two combine
        /// areas.
        /// </summary>
        eItemType_SkillBuffEffect = 138,
        eItemType_MissionItem = 139,
        eItemType_Cash = 140,
        eItemType_Trash = 141,
        eItemType_Help = 142,
        eItemType_Bank = 143,
        eItemType_Quick = 144,
        eItemType_CombiLookArea = 145,
        eItemType_CombiStatArea = 146,
        eItemType_Hammer = 147
	}

	/// <summary>
	/// Decides whether the player may wear an item. The type picks the equipment table; then level,
	/// sex, mentor, premium and training-ground rules are checked against the table row, and the
	/// first rule that fails returns false.
	/// </summary>
	public bool EnableEquip(int iItemType ,int iID, int iOpt, sSerialNumber serial)
	{
        // Every type that passes the gate below has a case in the switch, so this is always set
        // before the table lookup.
        int iTableType = 0;

		// Only equipment types below General can be worn, plus Vehicle, which sits above General
		// in the enum. Every other type fails before any table lookup.
		if (iItemType>=(int)sItemType.eItemType_General && iItemType!=(int)sItemType.eItemType_Vehicle)
			return false;

        switch (iItemType)
        {
            case (int)sItemType.eItemType_Head:
                iTableType = (int)TableContainer.TableObject.HatItemTable;
                break;
            case (int)sItemType.eItemType_Face:
                iTableType = (int)TableContainer.TableObject.GlassItemTable;
                break;
            case (int)sItemType.eItemType_Foot:
                iTableType = (int)TableContainer.TableObject.ShoesItemTable;
                break;
            case (int)sItemType.eItemType_Back:
                iTableType = (int)TableContainer.TableObject.BackItemTable;
                break;
            case (int)sItemType.eItemType_UpperBody:
                iTableType = (int)TableContainer.TableObject.ShirtsItemTable;
                break;
            case (int)sItemType.eItemType_LowerBody:
                iTableType = (int)TableContainer.TableObject.PantsItemTable;
                break;
            case (int)sItemType.eItemType_Hand:
                iTableType = (int)TableContainer.TableObject.WeaponItemTable;
                break;
            case (int)sItemType.eItemType_Vehicle:
                iTableType = (int)TableContainer.TableObject.VehicleItemTable;
                break;
        }		

        // The high 16 bits of the option word hold the table ID of a combined item; the low 16
        // bits are left alone. For example, 0x00050003 gives iComp = 5.
        int iComp=iOpt >> 16 & 0xffff;

		// With combining on and a combined ID present, the level and starter-zone rules come from
		// the base item, but sex and mentor rules come from the combined item.
		if (localized.combine == eCombine.eUse && iComp >0 )
        {		

            // The table event returns the equipment table for the chosen slot type in myevent[0].
            // Both lookups use row set 0.
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            // GetTable fills myevent[0] with the whole equipment table for iTableType; GetAt then
            // reads rows by item ID.
            cnEvent.SendEvent(myevent,iTableType);
			EquipmentItemTableScript table=(EquipmentItemTableScript)(myevent[0]);
            ItemElement _element = (ItemElement)(object)table.GetAt(0, iID);
            ItemElement element = (ItemElement)(object)table.GetAt(0, iComp);
            if (baseStatus.iLevel < _element.m_iMinReqLev)
                return false;
            // An m_iReqSex of 0 means any sex. Any other value must equal status.iGender.
            if (element.m_iReqSex > 0 &&
                element.m_iReqSex != status.iGender)
                return false;
            // An m_iMentor of 0 means any guide. Any other value must equal ownstatus.iGuide.
            if (element.m_iMentor >0 &&
                element.m_iMentor != ownstatus.iGuide)
                return false;
            // check premium
            if (serial.IsPremiumMemberItem())
            {
                if (UserContainer.GetPlayerContainer().IsFreePlayer())
                {

                    return false;
                }

            }
            // check starter enable
            if (UserContainer.IsInTrainingGrounds())
            {

                if (_element.m_iStarterZoneEnabled == 0)
                {

                    return false;
                }
            }
            return true;
		}
		else
        {
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            cnEvent.SendEvent(myevent,iTableType);
			EquipmentItemTableScript table=(EquipmentItemTableScript)(myevent[0]);
            // Without combining, or with a zero high half, every rule comes from the base row. For
            // example, iOpt 0x00000003 gives iComp 0, so this branch runs.
            ItemElement element = (ItemElement)(object)table.GetAt(0, iID);

            // check level
            if (baseStatus.iLevel < element.m_iMinReqLev)
                return false;

            // check sex
            if (element.m_iReqSex > 0 &&
                element.m_iReqSex != status.iGender)
                return false;
                // check mentor
            if (element.m_iMentor > 0 &&
                element.m_iMentor != ownstatus.iGuide)
                return false;

            // check premium
            if (serial.IsPremiumMemberItem())
            {
                if (UserContainer.GetPlayerContainer().IsFreePlayer())
                {
                    
                    return false;
                }

            }
            // check starter enable
            if (UserContainer.IsInTrainingGrounds())
            {

                if (element.m_iStarterZoneEnabled == 0)
                {

                    return false;
                }
            }    
          return true;
		}
	}
    /// <summary>
    /// Decides whether a chest or general item may be used from a quick slot. In the training
    /// grounds the starter-zone flag must allow it, and the player's level must reach
    /// m_iLevelRequirement. Every other type returns false.
    /// </summary>
    public bool EnableQuickUse(int iItemType, int iID)
    {
       switch(iItemType)
       {
           case (int)sItemType.eItemType_Chest:
               {
                   // The row is read from row set 0 of the chest table by item ID.
                   ChestItemElement _element = (ChestItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChestItemTable, 0, iID);
                    // check starter enable
                    if (UserContainer.IsInTrainingGrounds())
                    {

                        if (_element.m_iStarterZoneEnabled == 0)
                        {

                            return false;
                        }
                    }
                    // A level below the requirement leaves the switch through break and reaches
                    // the final false.
                    if (baseStatus.iLevel >= _element.m_iLevelRequirement)
                        return true;
               }
               break;

           case (int)sItemType.eItemType_General:
               {
                   GeneralItemElement _element = (GeneralItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.GeneralItemTable, 0, iID);
                    // check starter enable
                   if (UserContainer.IsInTrainingGrounds())
                   {

                       if (_element.m_iStarterZoneEnabled == 0)
                       {

                           return false;
                       }
                   }

                   if (baseStatus.iLevel >= _element.m_iLevelRequirement)
                       return true;
               }
               break;
       }
       return false;
    }
	/// <summary>
	/// Try-on version of EnableEquip. DoButton uses it to decide whether a vendor item gets a Try
	/// On button.
	/// </summary>
	public bool EnableTryEquip(int iItemType ,int iID, int iOpt,sSerialNumber serial)
	{
        int iTableType = 0;

		// Same type gate as EnableEquip: slots below General, plus Vehicle.
		if (iItemType>=(int)sItemType.eItemType_General && iItemType!=(int)sItemType.eItemType_Vehicle)
			return false;

        switch (iItemType)
        {
            case (int)sItemType.eItemType_Head:
                iTableType = (int)TableContainer.TableObject.HatItemTable;
                break;
            case (int)sItemType.eItemType_Face:
                iTableType = (int)TableContainer.TableObject.GlassItemTable;
                break;
            case (int)sItemType.eItemType_Foot:
                iTableType = (int)TableContainer.TableObject.ShoesItemTable;
                break;
            case (int)sItemType.eItemType_Back:
                iTableType = (int)TableContainer.TableObject.BackItemTable;
                break;
            case (int)sItemType.eItemType_UpperBody:
                iTableType = (int)TableContainer.TableObject.ShirtsItemTable;
                break;
            case (int)sItemType.eItemType_LowerBody:
                iTableType = (int)TableContainer.TableObject.PantsItemTable;
                break;
            case (int)sItemType.eItemType_Hand:
                iTableType = (int)TableContainer.TableObject.WeaponItemTable;
                break;
            case (int)sItemType.eItemType_Vehicle:
                iTableType = (int)TableContainer.TableObject.VehicleItemTable;
                break;
        }		

        // Same option-word split as in EnableEquip. The try-on check skips the level requirement,
        // so a player can preview gear above their level.
        int iComp = iOpt >> 16 & 0xffff;

        if (localized.combine == eCombine.eUse && iComp > 0)
        {

            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            cnEvent.SendEvent(myevent, iTableType);
            EquipmentItemTableScript table = (EquipmentItemTableScript)(myevent[0]);
            ItemElement _element = (ItemElement)(object)table.GetAt(0, iID);
            ItemElement element = (ItemElement)(object)table.GetAt(0, iComp);
            // In this branch, sex and mentor come from the combined row and the starter-zone flag
            // from the base row.
            if (element.m_iReqSex > 0 &&
                element.m_iReqSex != status.iGender)
                return false;
            if (element.m_iMentor > 0 &&
                  element.m_iMentor != ownstatus.iGuide)
                return false;
            // check premium
            if (serial.IsPremiumMemberItem())
            {
                if (UserContainer.GetPlayerContainer().IsFreePlayer())
                {

                    return false;
                }

            }
            // check starter enable
            if (UserContainer.IsInTrainingGrounds())
            {

                if (_element.m_iStarterZoneEnabled == 0)
                {

                    return false;
                }
            }
        }
        else
        {

            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            cnEvent.SendEvent(myevent, iTableType);
            EquipmentItemTableScript table = (EquipmentItemTableScript)(myevent[0]);
            ItemElement element = (ItemElement)(object)table.GetAt(0, iID);
            if (element.m_iReqSex > 0 &&
                element.m_iReqSex != status.iGender)
                return false;

            if (element.m_iMentor > 0 &&
               element.m_iMentor != ownstatus.iGuide)
                return false;
            // check premium
            if (serial.IsPremiumMemberItem())
            {
                if (UserContainer.GetPlayerContainer().IsFreePlayer())
                {

                    return  false;
                }

            }
            // check starter enable
            if (UserContainer.IsInTrainingGrounds())
            {

                  if (element.m_iStarterZoneEnabled == 0)
                    {

                        return false;
                    }
            }
        }
		// Both branches fall through to true when no rule fails.
		return true;
	}
	
	/// <summary>
	/// Appends one entry for each filled inventory slot and never clears the list first. Callers
	/// run SlotInit beforehand, which either clears the list or keeps only trade, recent and vendor
	/// entries.
	/// </summary>
	public void GetInventorySlot()
	{	
        OCSlotEntity[] slots = null;
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 1);

        // The slot array comes back in myevent[0] and is read right after SendEvent returns.
        cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Inven, 0);
        slots = (OCSlotEntity[])myevent[0];
                sItemType type;
                // The inventory grid is read as 50 slots. Slots without an icon element are
                // skipped.
                for (int i = 0; i < 50; i++)
                {
                    // Empty slots and slots with no icon element add nothing, so the grid shows a
                    // gap there.
                    if (slots[i] != null && !slots[i].Empty && slots[i].pIconElement != null)
                    {                        
                        sItemHead head = slots[i].Item;

                        type = (sItemType)head.iItemType;

                        if (slots[i].pIconImage == null)
                        {
                            // The image is loaded on demand so it exists before it is copied into
                            // the entry.
                            slots[i].LoadIconImage();
                        }

                        // SlotID is the slot's Colum. The name is empty, and the entry is not
                        // flagged as equipped.
                        PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, slots[i].Colum, "", slots[i].Item.iItemTimeLimit, slots[i].Item.iSerial, (Texture2D)(object)slots[i].pIconImage, type,slots[i].Item.iItemTableID,slots[i].Item.iItemOpt, false));
                    }
                }

	}

	/// <summary>
	/// Adds the equip entries, all flagged as equipped. When quick slots are on, it also adds
	/// quick-slot entries and refreshes the static QuickItem and QuickInfo arrays.
	/// </summary>
	private void GetEquipSlot()
	{
		sItemType type;
        OCSlotEntity[] slots = null;
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 1);

        cnEvent.SendEvent(myevent, 0, 0);
        slots = (OCSlotEntity[])myevent[0];		
		// The first 12 equip slots are read, and all of them are flagged as equipped.
		for(int i=0; i < 12; i++)
		{

            if (slots[i] != null && !slots[i].Empty)
            {      
                sItemHead head = slots[i].Item;

				type = (sItemType)head.iItemType;
                if (slots[i].pIconImage == null )
                {
                    slots[i].LoadIconImage();
                }
                // Equip entries take their icon from the slot's icon element through AvatarUtil,
                // not from pIconImage.
                PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_Equip, slots[i].Colum, "", slots[i].Item.iItemTimeLimit, slots[i].Item.iSerial, (Texture2D)(object)AvatarUtil.GetIconTexture(slots[i].pIconElement), type, slots[i].Item.iItemTableID, slots[i].Item.iItemOpt, true));
            }
		}

        // There are eight quick slots. The quick-slot ID is set on the new entry because the
        // constructor does not set it.
        if (localized.quickSlot==eQuickSlot.eQuick)
        {
            // Quick slots are rebuilt from ownstatus.quickSlot on every call, so the static arrays
            // follow the player's current assignment.
            for (int i = 0; i < 8; i++)
            {
                if (ownstatus.quickSlot[i].iID > 0)
                {
                    // The quick-slot icon comes from the general item table with option 1.
                    QuickInfo[i].t = AvatarUtil.GetIconTexture(AvatarUtil.GetEquipIconElement((int)sItemType.eItemType_General, ownstatus.quickSlot[i].iID, 1));
                    PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_Quick, i, "", 0, 0, (Texture2D)(object)QuickInfo[i].t, sItemType.eItemType_General, (int)ownstatus.quickSlot[i].iID, 0, true));
                    // Find returns the first quick entry with this SlotID, which is the one just
                    // added unless an earlier quick entry already used it.
                    PlayerInventoryItem quick = PlayerInventoryList.Find(x => (x.iSlotType == (int)eSlotType.eSlotType_Quick && x.SlotID == i));
                    if (quick != null)
                    {
                        quick.iQuickSlot = i;
                    }
                    QuickItem[i] = ownstatus.quickSlot[i].iID;

                    // ReceiveSlot function 7 searches the inventory by item ID and type and
                    // returns a slot index in myevent1[0].
                    cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 7);
                    cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0, (int)ownstatus.quickSlot[i].iID, (int)sItemType.eItemType_General);
                    int islot = (int)myevent1[0];
                    // bEmpty marks a quick slot whose item is no longer in the inventory. -1 from
                    // the search means it was not found.
                    if (islot == -1)
                        QuickInfo[i].bEmpty = true;
                    else
                        QuickInfo[i].bEmpty = false;
                }
                else
                {
                    // An unused quick slot stores 0 here, while the static initializer uses -1.
                    // Both are treated as empty because only values above 0 count as set.
                    QuickItem[i] = 0;
                    // An unused slot keeps no icon and is not shown as empty.
                    QuickInfo[i].t = null;
                    QuickInfo[i].bEmpty = false;
                }
            }
        }
    }


	/// <summary>
	/// Fills the nano grid. Owned nanos become real entries, and each bank position without a nano
	/// gets a placeholder for nano number i+1, so unowned nanos still show.
	/// Panel_PCStuffScript.LastNanoSlot is raised to the highest nano number seen.
	/// </summary>
	private void GetNanoSlot()
    {
        int i;

        OCSlotEntity[] slots;
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 1);

        cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Nano, 0);
        slots = (OCSlotEntity[])myevent[0];

        // Nano list entries use the nano number minus one as their SlotID, not the bank index.
        for (i = 0; i < csDefines.SIZEOF_NANO_BANK_SLOT; i++)
        {
            // The bank array is walked for SIZEOF_NANO_BANK_SLOT positions. Only filled slots with
            // an icon element take this branch.
            if (slots[i] != null && !slots[i].Empty && slots[i].pIconElement != null)
            {                               
                sItemType type;

                sItemHead head = slots[i].Item;
                type = (sItemType)head.iItemType;

                bool bEquip = false;
                // A nano counts as equipped when its table ID appears in one of the current nano
                // slots.
                for (int k = 0; k < (int)csDefines.SIZEOF_NANO_CARRY_SLOT; k++)
                {
                    if (ownstatus.iNanoSlot[k] == slots[i].Item.iItemTableID)
                    {
                        bEquip = true;
                        break;
                    }
                }
                if (slots[i].pIconImage == null)
                {
                    slots[i].LoadIconImage();
                }
                myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                cnEvent.SendEvent(myevent, (int)TableContainer.TableObject.NanoTable, 0, slots[i].Item.iItemTableID);
                NanoElement nano = (NanoElement)myevent[0];
                // Mathf.Max only raises LastNanoSlot and never lowers it here.
                Panel_PCStuffScript.LastNanoSlot = Mathf.Max(Panel_PCStuffScript.LastNanoSlot, nano.m_iNanoNumber);

                // For example, nano number 3 lands at SlotID 2, whatever bank index it came from.
                PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_NanoInven, nano.m_iNanoNumber-1, "", slots[i].Item.iItemTimeLimit, slots[i].Item.iSerial, (Texture2D)(object)slots[i].pIconImage, type, slots[i].Item.iItemTableID, slots[i].Item.iItemOpt, bEquip));
            }
            else
            {
                // Empty bank positions are shown as placeholder icons for nano i+1. The last index
                // is skipped.
                if (i + 1 >= csDefines.SIZEOF_NANO_BANK_SLOT)
                    continue;
                // This is the same table-data lookup as above, written by filling the event's
                // slots before sending instead of passing arguments.
                myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                myevent[0] = (int)TableContainer.TableObject.NanoTable;
                myevent[1] = 0;
                myevent[2] = i+1;
                cnEvent.SendEvent(myevent);
                NanoElement nano = (NanoElement)myevent[0];


                myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                myevent[0] = (int)TableContainer.TableObject.NanoTable;
                // Row set 3 of the nano table is read with the nano's m_iIcon1 to get its icon
                // number.
                myevent[1] = 3;
                myevent[2] = nano.m_iIcon1;
                cnEvent.SendEvent(myevent);
                // A fresh IconElement copies only the icon number, so the icon type can be changed
                // below without touching the table row.
                IconElement _element = new IconElement();
                _element.m_iIconNumber = ((IconElement)myevent[0]).m_iIconNumber;

                // The icon type is overridden so the nano bank icon set is used.
                _element.m_iIconType = (int)eSlotType.eSlotType_NanoInven;

                Texture icon =AvatarUtil.GetIconTexture(_element);
                Panel_PCStuffScript.LastNanoSlot = Mathf.Max(Panel_PCStuffScript.LastNanoSlot, nano.m_iNanoNumber);

                {
                    // A placeholder is added only if its icon loaded. It uses option -1 and no
                    // serial.
                    if (icon)
                    {
                        // The nano number from the table sets the position, and i + 1 becomes iID,
                        // so the placeholder points at the nano it stands for.
                        PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_NanoInven, nano.m_iNanoNumber-1, "", 0, 0, (Texture2D)(object)icon, sItemType.eItemType_Nano, i + 1, -1, false));
                    }
                }
            }
        }
    }
	/// <summary>
	/// Adds one entry for each filled bank slot. There is no fixed count: the whole returned array
	/// is walked.
	/// </summary>
	private void GetBankSlot()
	{
		sItemType type;
        OCSlotEntity[] slots = null;
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 1);

        cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Bank, 0);
        slots = (OCSlotEntity[])myevent[0];
		foreach(OCSlotEntity slot in slots)
        {
            if (slot != null && !slot.Empty)
            {
	            sItemHead head = slot.Item;
						
		        type = (sItemType)head.iItemType;

                if (slot.pIconImage == null)
                {
                    slot.LoadIconImage();
                }

                PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_Bank, slot.Colum, "", slot.Item.iItemTimeLimit, slot.Item.iSerial, (Texture2D)(object)AvatarUtil.GetIconTexture(slot.pIconElement), type, slot.Item.iItemTableID, slot.Item.iItemOpt, false));

            }
		}
	}
    /// <summary>
    /// Rebuilds the vendor grid from a vendor table packet. GUIMode.eGui_Vendor passes the packet
    /// in through ReceiveStartGUIMode.
    /// </summary>
    private void SetVendorSlot(sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC succ)
    {
        // Vendor entries are rebuilt from scratch. Entries with ID 0 are skipped, so the positions
        // stay packed.
        int slot = 0;
        // Removal takes two passes because a List cannot be changed while foreach is enumerating
        // it.
        System.Collections.ArrayList removelist = new System.Collections.ArrayList();
        foreach (PlayerInventoryItem i in PlayerInventoryList)
        {
            if (i.iSlotType == (int)eSlotType.eSlotType_Vendor)
            {
                removelist.Add(i);
            }
        }

        foreach (PlayerInventoryItem i in removelist)
        {
            PlayerInventoryList.Remove(i);
        }

        foreach (sItemVendor item in succ.item)
        {
            if (item.item.iID > 0)
            {
                // The icon element is chosen by type, ID and option, so combined items can show a
                // different icon.
                IconElement _element = AvatarUtil.GetEquipIconElement(item.item.iType, item.item.iID,item.item.iOpt);
                PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_Vendor, slot, "", item.item.iTimeLimit, item.item.iSerial, (Texture2D)(object)AvatarUtil.GetIconTexture(_element), (sItemType)(int)item.item.iType, (int)item.item.iID, item.item.iOpt, false));
                Logger.Log("vendor item type "+item.item.iType + " id "+item.item.iID+" opt "+item.item.iOpt+ " timelimit "+item.item.iTimeLimit);
                slot = slot + 1;
            }
        }
    }

	/// <summary>
	/// Builds the preview avatar on first use, then copies the player's equipment onto it and
	/// applies the player's style.
	/// </summary>
	private void AvatarClothes()
	{
        Logger.Log("AvatarClothes");
		sPCStyle style = status.GetStyle();

		if(OwnAvatar==null)
		{
			// The preview avatar is created once and placed far below the scene, where only its
			// own camera renders it.
			OwnAvatar = new GameObject("OwnUserAvatar");
			OwnAvatar.AddComponent(typeof(cnAvatarStatus));
			OwnAvatar.layer = LayerMask.NameToLayer("OwnUser");
			OwnAvatar.transform.position=new Vector3(0,-1000,0);

			// The camera is aimed once, when the preview avatar is created. It is disabled so it
			// does not render on its own; RenderCharactor draws it through AvatarUtil.DrawCamera.
			cnSimpleCharRenderCamera cam=(cnSimpleCharRenderCamera)cmOwnAvatar.GetComponent(typeof(cnSimpleCharRenderCamera));

			cam.Distance=2.65f;
			cam.fHeight=1f;
			cam.SetAvatar(OwnAvatar.transform);
			cmOwnAvatar.enabled=false;
		}

    	cnAvatarStatus m_AvatarStatus =(cnAvatarStatus)OwnAvatar.GetComponent(typeof(cnAvatarStatus));
    	// Copies equip slots 0 to 6 onto the preview avatar before styling it.
    	m_AvatarStatus.iEquipSlot[2]=status.iEquipSlot[2];
		m_AvatarStatus.iEquipSlot[1]=status.iEquipSlot[1];	
		m_AvatarStatus.iEquipSlot[3]=status.iEquipSlot[3];	
		m_AvatarStatus.iEquipSlot[0]=status.iEquipSlot[0];	
		m_AvatarStatus.iEquipSlot[6]=status.iEquipSlot[6];	
		m_AvatarStatus.iEquipSlot[5]=status.iEquipSlot[5];	
		m_AvatarStatus.iEquipSlot[4]=status.iEquipSlot[4];	

		// Runs after the slot copies, so SetLook sees the copied equipment.
		m_AvatarStatus.SetLook(style);
		
	}

	/// <summary>
	/// Sets up a preview model and camera for each of the three carried nano slots, then sends a
	/// mode event to the main frame.
	/// </summary>
	private void NanoClothes()
	{
		for (int i=0;i<3;i++)
		{
			if (ownstatus.iNanoSlot[i] > 0)
			{
				sNanoInfo	nano_info=new sNanoInfo();
				nano_info.iNanoID = ownstatus.iNanoSlot[i];

                // Each slot's preview object is created once and reused on later calls.
                if (Nano[i] == null)
                {
                    Nano[i] = new GameObject("ownNano" + i);
                    Nano[i].AddComponent(typeof(NanoAnimation));
                    Nano[i].AddComponent(typeof(NanoMoveControllerClone));
                }
                NanoAnimation nanoAni = (NanoAnimation)Nano[i].GetComponent(typeof(NanoAnimation));

                NanoMoveControllerClone nanoMove = (NanoMoveControllerClone)Nano[i].GetComponent(typeof(NanoMoveControllerClone));

                nanoMove.SetType(nano_info);

                // Each nano preview sits at its own offset, 100 units apart, so their cameras do
                // not overlap.
                Nano[i].transform.position = new Vector3(0, 0, -2000 + i * -100);

                nanoAni.SetStandMotion();

                cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera)cmNano[i].GetComponent(typeof(cnSimpleCharRenderCamera));

                // Activating the camera's object is what lets RenderClothes and RenderNanoMachine
                // draw it. The camera component itself stays disabled.
                cmNano[i].gameObject.active = true;
                cam.Distance = 1.1f;
                cam.fHeight = 0.3f;

                cam.SetAvatar(Nano[i].transform);
                cmNano[i].enabled = false;
			}
            else
            {
                cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera)cmNano[i].GetComponent(typeof(cnSimpleCharRenderCamera));

                // A camera for an empty nano slot is turned off. The Render methods check this
                // flag before drawing.
                cmNano[i].gameObject.active = false;
            }
		}

        // After all three slots are set, SEND_TO_MODE function 3 is sent to the main frame with
        // argument 7.
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 3);
        ev[0] = 7;
        cnEvent.SendEvent(ev);
	}
    /// <summary>
    /// AvatarClothes must run first, because SetAnimation reads the OwnAvatar it creates.
    /// </summary>
    private void SetAvatarClothes()
    {
        AvatarClothes();
        SetAnimation();
    }

    /// <summary>
    /// Coroutine that loads the model and texture of the vehicle in equip slot 8 and attaches a
    /// copy to the "vehicle" point of the given model.
    /// </summary>
    IEnumerator LoadVehicle(Transform user)
    {  
        cnAvatarAnimation tani = (cnAvatarAnimation)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarAnimation));
        ItemElement item_element = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, status.iEquipSlot[8]);
        // Row set 3 of the vehicle table maps the item's mesh number to the model and texture
        // names used in the asset paths.
        MeshNameElement element = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 3, item_element.m_iMesh);
        // Waits briefly before loading, probably so the avatar model can settle. The load is
        // abandoned if the player has left the vehicle by then.
        yield return new WaitForSeconds(0.2f);

        AssetLoader.ResultHolder vehicle = new AssetLoader.ResultHolder();
        // The coroutine waits here until the asset loader has finished with this request.
        yield return AssetLoader.RequestLoad("wear/" + element.m_pstrMMeshModelString + ".nif", typeof(GameObject), vehicle);
        if (vehicle.result == null || tani.iVehicle==0)
            yield break;
        AssetLoader.ResultHolder tex = new AssetLoader.ResultHolder();

        // A texture name of "null" means the vehicle has no texture.
        if (!element.m_pstrMTextureString.Equals("null"))
            yield return AssetLoader.RequestLoad("texture/" + element.m_pstrMTextureString + ".dds", typeof(Texture), tex);

        GameObject obj = (GameObject)vehicle.result;

        Texture item_tex = (Texture)tex.result;

        Transform to = AvatarUtil.FindObjectByName(user, "vehicle");
        if (to)
        {
            if (VehicleObj)
            {
                Destroy(VehicleObj);
            }

            // Turned 90° around X to line it up with the attach point.
            VehicleObj = (GameObject)UnityEngine.Object.Instantiate(obj, to.position, to.rotation * Quaternion.Euler(90, 0, 0));
            // Parenting to the attach point makes the vehicle follow the avatar.
            VehicleObj.transform.parent = to;

            Component[] renders = VehicleObj.GetComponentsInChildren(typeof(Renderer));
            Texture main_spec = UserContainer.GetMainSpec();
            Texture sub_spec = UserContainer.GetSubSpec();


            foreach (Renderer ren in renders)
            {
                // Materials whose name contains "main" or "sub" get the vehicle texture and the
                // matching spec map. A material that matches neither, or whose spec map is null,
                // is left as loaded.
                if (ren.material.name.Contains("main") && main_spec != null)
                {
                    ren.material.SetTexture("_MainTex", item_tex);
                    ren.material.SetTexture("_SpecMap", main_spec);
                }
                else if (ren.material.name.Contains("sub")  && sub_spec != null)
                {
                    ren.material.SetTexture("_MainTex", item_tex);
                    ren.material.SetTexture("_SpecMap", sub_spec);
                }
            }
        }
        // Expects VehicleObj to be set. If no "vehicle" attach point was found, this can touch a
        // destroyed or null object.
        IEnumerator ie = VehicleObj.animation.GetEnumerator();
        // Every animation state on the vehicle is set to loop.
        while (ie.MoveNext())
        {
            AnimationState state = (AnimationState)ie.Current;
            state.wrapMode = WrapMode.Loop;
        }

    }
    /// <summary>
    /// Used when the screen exits; it only removes the preview vehicle.
    /// </summary>
    private void ReturnGameAni()
    {
        Transform to = UserContainer.GetPlayer();
        cnAvatarAnimation tani = (cnAvatarAnimation)to.GetComponent(typeof(cnAvatarAnimation));

        if (VehicleObj)
        {
            Destroy(VehicleObj);
        }
    }
    /// <summary>
    /// Chooses the preview's stand pose. The board and scooter vehicles use riding poses; otherwise
    /// the avatar's iAniStyle decides, with stand1 as the fallback.
    /// </summary>
    private void SetAnimation()
    {
        cnAvatarStatus m_AvatarStatus = (cnAvatarStatus)OwnAvatar.GetComponent(typeof(cnAvatarStatus));
        cnAvatarAnimation tani = (cnAvatarAnimation)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarAnimation));

        // The board and scooter vehicles hide the back attachment and play a riding stand pose.
        if (tani.iVehicle == (int)sVehicle.eBT_LAPPUI)
        {
            m_AvatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Back, false);
            m_AvatarStatus.Model.animation.Play("board_stand1");
            // The pose starts at once, and the vehicle model arrives later from the coroutine.
            StartCoroutine(LoadVehicle(m_AvatarStatus.Model));

        }
        else if (tani.iVehicle == (int)sVehicle.eBT_REXPEDER)
        {
            m_AvatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Back, false);
            m_AvatarStatus.Model.animation.Play("scooter_stand1");
            StartCoroutine(LoadVehicle(m_AvatarStatus.Model));
        }
        else if (m_AvatarStatus.iAniStyle == (int)eUserAniSta.eAniSta_hand)
        {
            m_AvatarStatus.Model.animation.Play("stand1");
        }
        else if (m_AvatarStatus.iAniStyle == (int)eUserAniSta.eAniSta_Stick)
        {
            m_AvatarStatus.Model.animation.Play("stand1");
        }
        else if (m_AvatarStatus.iAniStyle == (int)eUserAniSta.eAniSta_pistol)
        {
            m_AvatarStatus.Model.animation.Play("pistolstand1");
        }
        else if (m_AvatarStatus.iAniStyle == (int)eUserAniSta.eAniSta_rifle)
        {
            m_AvatarStatus.Model.animation.Play("riflestand1");
        }
        else if (m_AvatarStatus.iAniStyle == (int)eUserAniSta.eAniSta_rocket)
        {
            m_AvatarStatus.Model.animation.Play("rocketstand1");
        }
        else
        {
            m_AvatarStatus.Model.animation.Play("stand1");
        }

        // With no vehicle, the back attachment is restored and any vehicle model is removed. If
        // none exists yet, a pending load is stopped.
        if (tani.iVehicle == (int)sVehicle.eBT_NONE)
        {
            m_AvatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Back, true);
            if (VehicleObj)
            {
                Destroy(VehicleObj);
                VehicleObj = null;
            }
            else
                StopCoroutine("LoadVehicle");
        }

    }

	/// <summary>
	/// Fetches the player components again before restyling, so this works even when SlotInit has
	/// not run yet.
	/// </summary>
	private void ReceiveSetAvatarClothes(cnEvent myevent)
	{
        tOwnUser = UserContainer.GetPlayer();

        ownstatus =(cnOwnAvatarStatus)tOwnUser.GetComponent(typeof(cnOwnAvatarStatus));
        status = (cnAvatarStatus)tOwnUser.GetComponent(typeof(cnAvatarStatus));
        baseStatus = (Status)tOwnUser.GetComponent(typeof(Status));

		SetAvatarClothes();
		NanoClothes();
	}
    private void ReceiveSetNanoClothes(cnEvent myevent)
    {
		NanoClothes();
    }
    /// <summary>
    /// Uses the item in quick slot myevent[0]. The item is found in the inventory by ID and type
    /// and its slot is read; for a general item, the item-use packet is sent unless its linked
    /// skill is cooling down.
    /// </summary>
    private void ReceiveUseQuick(cnEvent myevent)
    {
        int islot = (int)myevent[0];

        // Valid quick slots are 0 to 8.
        if (islot >= 0 && islot < 9)
        {
            // An empty quick slot does nothing.
            if (ownstatus.quickSlot[islot].iID > 0)
            {
            
                OCSlotEntity iteminslot = null;

                cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 7);

                cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0, (int)ownstatus.quickSlot[islot].iID , (int)ownstatus.quickSlot[islot].iType);
                int iSlot = (int)myevent1[0];
                // The quick item is used from the inventory slot holding it. -1 means none was
                // found.
                if (iSlot > -1) // find in inventory
                {
                    // ReceiveSlot function 0 returns the slot entity at the given location and
                    // index in myevent1[0].
                    myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);

                    myevent1[0] = (int)eItemLocation.eIL_Inven;
                    myevent1[1] = 0;
                    myevent1[2] = iSlot;

                    cnEvent.SendEvent(myevent1);
                    iteminslot = (OCSlotEntity)(myevent1[0]);

                    if (iteminslot != null)
                    {

                        sItemHead Qhead = iteminslot.Item;

                        if (Qhead.iItemType == (int)sItemType.eItemType_General)
                        {
                            cnEvent _myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                            cnEvent.SendEvent(_myevent, (int)TableContainer.TableObject.GeneralItemTable, 0, iteminslot.Item.iItemTableID);
                            GeneralItemElement useitem = (GeneralItemElement)_myevent[0];

                            if (useitem != null)
                            {
                                // Using an item during its cooldown shows message 239 instead of
                                // sending a request.
                                if (!GameCondition.IsItemCoolTime(useitem.m_iLinkSkill))
                                {
                                    // The request names the inventory slot that holds the item,
                                    // not the item ID. iNanoSlot is 0.
                                    sP_CL2FE_REQ_ITEM_USE item;
                                    item.eIL = eItemLocation.eIL_Inven;
                                    item.iSlotNum = iSlot;
                                    item.iNanoSlot = 0;
                                    //send packet
                                    cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_USE)), 318767219, item);
                                }
                                else
                                {
                                    _myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                                    cnEvent.SendEvent(_myevent, TableContainer.TableObject.MessageTable);
                                    MessageTableScript table = (MessageTableScript)_myevent[0];
                                    CnGuiChat.AddEventString(4, ((MessageElement)(object)table.GetAt(0, 239)).m_szString);
                                }
                            }
                        }
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Empties the whole list, including the trade, recent and vendor entries that SlotInit would
    /// keep.
    /// </summary>
    private void RecevieSlotClear(cnEvent myevent)
    {      
        PlayerInventoryList.Clear();
    }
	private void SlotInit()
	{
        tOwnUser = UserContainer.GetPlayer();

        ownstatus = (cnOwnAvatarStatus)tOwnUser.GetComponent(typeof(cnOwnAvatarStatus));
        status = (cnAvatarStatus)tOwnUser.GetComponent(typeof(cnAvatarStatus));
        baseStatus = (Status)tOwnUser.GetComponent(typeof(Status));
        // uiID drives the keep-or-clear choice below.
        uiID = baseStatus.iUniqueID;


        // The same player reopening the screen keeps trade, recent and vendor entries and drops
        // everything else. A different player starts from an empty list.
        if (PlayerInventoryList != null)
        {
            // uiOldID starts at -1, so the first call always clears the list.
            if(uiID != uiOldID)
            	PlayerInventoryList.Clear(); // clear listing slots
            else
            {
                CopyTradeResentItem(); // copy data of recent and trading item
            }       
            uiOldID = uiID;
        }

    }
    /// <summary>
    /// Counts the recent-sold entries. ReceiveSellItem uses the count as the next free recent slot,
    /// which relies on those entries staying packed from 0.
    /// </summary>
    private int GetRecentItemNums()
    {
        int iCount=0;
        foreach (PlayerInventoryItem PII in PlayerInventoryList)
        {
            if (PII.iSlotType == (int)eSlotType.eSlotType_RecVendor)
                iCount++;
        }
        return iCount;
    }
    /// <summary>
    /// Runs when a screen opens. myevent[0] is the GUIMode; Vendor mode also reads the packet in
    /// myevent[1], and NanoMachine mode reads an optional NPC there.
    /// </summary>
    private void ReceiveStartGUIMode(cnEvent myevent)
    {
        SlotInit();
       
        // Points the preview camera at the existing preview avatar. On the first opening OwnAvatar
        // is still null, and AvatarClothes aims the camera when it creates one.
        if (OwnAvatar != null)
        {
            cnSimpleCharRenderCamera cam = (cnSimpleCharRenderCamera)cmOwnAvatar.GetComponent(typeof(cnSimpleCharRenderCamera));

            cam.SetAvatar(OwnAvatar.transform);
        }
		// Each mode loads only the slot lists its screen shows. Trade also clears old trade
		// entries.
		switch((GUIMode)myevent[0])
		{
			// Equip mode also restyles the preview avatar before the lists load.
			case GUIMode.eGui_Equip:
			{
                InvenMode = (GUIMode)myevent[0];

                SetAvatarClothes();
                GetInventorySlot();
                GetEquipSlot();
                GetNanoSlot();
                break;
            }
            case GUIMode.eGui_Bank:
            {
			    InvenMode = (GUIMode)myevent[0];		

                GetInventorySlot();
                GetEquipSlot();
                GetBankSlot();
                GetNanoSlot();
                break;
            }
			case GUIMode.eGui_Trade:
			{
				GetInventorySlot();
                GetEquipSlot();
                // ReceiveDelTrade never reads its argument. It removes trade entries kept by
                // SlotInit and resets drag and click state.
                ReceiveDelTrade(null);

				GetNanoSlot();
                InvenMode = (GUIMode)myevent[0];
				
				break;
			}
	        case GUIMode.eGui_Vendor:
			{
                InvenMode = (GUIMode)myevent[0];
				GetInventorySlot();
                GetEquipSlot();
				GetNanoSlot();

                // The vendor packet is cast straight from the event, so Vendor callers must always
                // supply it.
                sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC succ = (sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC)myevent[1];
                SetVendorSlot(succ);
				break;
			}
            case GUIMode.eGui_Email:
			{
                InvenMode = (GUIMode)myevent[0]; 
				GetInventorySlot();
                GetEquipSlot();
				// Received mail entries come from the cached mailArr rather than from a new event.
				ReEmailItem();
				break;
            }
            case GUIMode.eGui_Exit:
            {
                // Exit leaves the list and InvenMode unchanged and only removes the preview
                // vehicle.
                ReturnGameAni();
                break;
            }
            case GUIMode.eGui_NanoMachine:
            {
                InvenMode = (GUIMode)myevent[0]; 
                NanoClothes();
                
                GetEquipSlot();
                GetNanoSlot();
                // If an NPC is given, the camera is placed at distance 8 and height 1.
                cnEvent myevent1 = new cnEvent();
                // A fresh event carries the NPC, distance and height, so SetNpc sees exactly three
                // arguments and applies them.
                if (myevent[1] != null)
                {
                    myevent1[0] = myevent[1];
                    myevent1[1] = 8f;
                    myevent1[2] = 1f;
                    SetNpc(myevent1);
                }
                break;
            }
            case GUIMode.eGui_Store:
            {
                InvenMode = (GUIMode)myevent[0];

                GetInventorySlot();
                GetEquipSlot();
                GetNanoSlot();
                break;
            }
            // Combine and enchant screens load only the equip and inventory grids.
            case GUIMode.eGui_Combi:
            case GUIMode.eGui_Enchant:
            {
                InvenMode = (GUIMode)myevent[0];

                GetEquipSlot();
                GetInventorySlot();
                break;
            }
            case GUIMode.eGui_Cashmall:
            {
                InvenMode = (GUIMode)myevent[0];

                GetInventorySlot();
                GetEquipSlot();
                break;
            }
        }
	}
    /// <summary>
    /// Reloads the list for the current mode after a change. Drag and click state are always reset.
    /// </summary>
    private void ReceiveInitSlot(cnEvent recEvent)
    {
        // SlotInit keeps trade, recent and vendor entries for the same player, so they survive
        // this reload.
        SlotInit();

        // NanoMachine, Store and Cashmall have no case here, so for them only the drag and click
        // reset below runs after SlotInit.
        switch (InvenMode)
        {
            case GUIMode.eGui_Equip:
            {
                GetInventorySlot();
                GetEquipSlot();
                GetNanoSlot();
                break;
            }
            case GUIMode.eGui_Bank:
            {
                GetInventorySlot();
                GetEquipSlot();
                GetBankSlot();
                break;
            }

            case GUIMode.eGui_Trade:
            {
                GetInventorySlot();
                GetEquipSlot();
                break;
            }
            case GUIMode.eGui_Vendor:
            {
                GetInventorySlot();
                GetEquipSlot();
                break;
            }
            case GUIMode.eGui_Email:
            {
                GetInventorySlot();
                GetEquipSlot();
                ReEmailItem();
                break;
            }
            case GUIMode.eGui_Combi:
            case GUIMode.eGui_Enchant:
            {
                GetInventorySlot();
                GetEquipSlot();
                break;
            }
        }
        // Clears the drag and click items so no stale item stays in use after the list rebuild.
        PlayerInventoryItem mClear = null;
        mActiveDragItem = mClear;
        mClickItem = mClear;
    }
    /// <summary>
    /// Records a sold item, given as an sItemBase in myevent[0], in the recent-sold list, then
    /// reloads the current mode's lists.
    /// </summary>
    private void ReceiveSellItem(cnEvent myevent)
    {
        sItemBase item = (sItemBase)myevent[0];

        int iRecentNums = GetRecentItemNums();

        IconElement itemcon = AvatarUtil.GetEquipIconElement(item.iType, item.iID, item.iOpt);

        // A missing icon element is only logged. The entry is still added, and GetIconTexture
        // receives null.
        if (itemcon == null)
        {
            Logger.Log("IconElement null " + item.iType + " " + item.iID);

        }

        // Below capacity, the new item takes the slot equal to the count. For example, the third
        // sale goes to slot 2.
        if (iRecentNums < RECENT_MAX)
        {
            PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_RecVendor, iRecentNums, "", item.iTimeLimit, item.iSerial, (Texture2D)(object)AvatarUtil.GetIconTexture(itemcon), (sItemType)(int)item.iType, (int)item.iID, item.iOpt, false));
        }
        else
        {
            // The recent-sold list holds RECENT_MAX entries. When it is full, the oldest (slot 0)
            // is dropped, the rest shift down one slot, and the new item goes in the last slot.
            PlayerInventoryItem cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_RecVendor && PII.SlotID == 0));
            PlayerInventoryList.Remove(cP);
            // This assumes recent slots 1..iRecentNums-1 all exist, meaning the list is contiguous
            // from 0. Find returning null here would throw.
            for (int j = 1; j < iRecentNums; j++)
            {
                cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_RecVendor && PII.SlotID == j));
                cP.SlotID = j - 1;
            }
            // iRecentNums equals RECENT_MAX here, so the new item takes slot RECENT_MAX - 1.
            PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_RecVendor, iRecentNums - 1, "", item.iTimeLimit, item.iSerial, (Texture2D)(object)AvatarUtil.GetIconTexture(itemcon), (sItemType)(int)item.iType, (int)item.iID, item.iOpt, false));
        }

        // Reloads the inventory after adding to the recent list. SlotInit keeps the recent entries
        // for the same player.
        ReceiveInitSlot(null);

        PlayerInventoryItem mClear = null;
        mActiveDragItem= mClear;
        mClickItem= mClear;
    }

    /// <summary>
    /// Removes a bought-back item from the recent-sold list and closes the gap it leaves. If no
    /// entry matches, nothing changes except the drag and click reset.
    /// </summary>
    private void ReceiveRecentItem(cnEvent myevent)
    {
        sItemBase item = (sItemBase)myevent[0];

        // An item bought back is matched on ID, type and option together. Only the first match is
        // removed.
        PlayerInventoryItem cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_RecVendor && PII.iID == item.iID && item.iType==(int)PII.ItemType && item.iOpt == PII.iOpt));

        if (cP != null)
        {
            PlayerInventoryList.Remove(cP);
            // Closes the gap after removal. Every recent entry above the removed slot moves down
            // by one. Slots with no entry are skipped.
            for (int j = cP.SlotID; j < RECENT_MAX; j++)
            {
                cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_RecVendor && PII.SlotID == j));
                if (cP != null)
                    cP.SlotID = j - 1;
            }
        }

        PlayerInventoryItem mClear = null;
        mActiveDragItem = mClear;
        mClickItem = mClear;
    }
    private void ReceiveDelRecent(cnEvent recEvent)
    {
        // Removes every recent-sold entry in one call.
        PlayerInventoryList.RemoveAll(PII => PII.iSlotType == (int)eSlotType.eSlotType_RecVendor);
    }

    /// <summary>
    /// Same effect as ReceiveDelRecent, done by collecting the entries first and then removing
    /// them.
    /// </summary>
    private void DelRecent()
    {
        System.Collections.ArrayList removelist = new System.Collections.ArrayList();
        foreach (PlayerInventoryItem PII in PlayerInventoryList)
        {
            if (PII.iSlotType == (int)eSlotType.eSlotType_RecVendor)
            {
                removelist.Add(PII);
            }
        }

        foreach (PlayerInventoryItem PI in removelist)
        {
            PlayerInventoryList.Remove(PI);
        }

        removelist.Clear();
    }
    /// <summary>
    /// Keeps only the entries that should survive a reload for the same player: both trade grids,
    /// recent-sold and vendor.
    /// </summary>
    private void CopyTradeResentItem()
    {
        List<PlayerInventoryItem> copylist = new List<PlayerInventoryItem>();
        
        foreach (PlayerInventoryItem PII in PlayerInventoryList)
        {
            if (PII.iSlotType == (int)eSlotType.eSlotType_Pc2pc || PII.iSlotType == (int)eSlotType.eSlotType_Pc2pcOther || PII.iSlotType == (int)eSlotType.eSlotType_RecVendor
                || PII.iSlotType == (int)eSlotType.eSlotType_Vendor
                )
            {
                copylist.Add(PII);
            }
        }

        // This replaces the list object with a new one rather than filtering it in place. Any
        // outside code holding the old list will no longer see updates.
        PlayerInventoryList = copylist;
    }

    private void ReceiveRegisterItem(cnEvent recEvent)
    {
        // Event layout: whose item, table ID, type, destination slot, option, time limit, serial.
        int iRegist = (int)recEvent[0];     //0: my, 1 : target
        int iIndex = (int)recEvent[1];      //item table id
        int iType = (int)recEvent[2];       //item type
        int iDesNum = (int)recEvent[3];     //destination index num
        int iOpt = (int)recEvent[4];        //option
        int iTime = (int)recEvent[5];
        int iSerial = (int)recEvent[6];

        int iSlotType = 0;
        // Only registering one's own item resets drag and click state. An item added for the other
        // side leaves them alone.
        if (iRegist == 0) 
        {
            iSlotType = (int)eSlotType.eSlotType_Pc2pc;
            PlayerInventoryItem mClear = null;
            mActiveDragItem = mClear;
            mClickItem = mClear;
        }
        else
        {
            iSlotType = (int)eSlotType.eSlotType_Pc2pcOther;
        }

        //add to list
        IconElement _element = AvatarUtil.GetEquipIconElement(iType, iIndex,iOpt);

        // The entry is placed at trade slot iDesNum of the chosen side, with the icon derived from
        // type, table ID and option.
        PlayerInventoryList.Add(new PlayerInventoryItem(iSlotType, iDesNum, "",iTime,iSerial,
                    (Texture2D)(object)AvatarUtil.GetIconTexture(_element),(sItemType)iType,iIndex, iOpt,false));
    }
    /// <summary>
    /// Removes the trade entry at slot iDesNum on the chosen side. The match uses only side and
    /// slot.
    /// </summary>
    private void ReceiveUnRegisterItem(cnEvent recEvent)
    {
        int iRegist = (int)recEvent[0];     //0: my, 1 : target
        int iIndex = (int)recEvent[1];      //item table id
        int iType = (int)recEvent[2];       //item type
        int iDesNum = (int)recEvent[3];      //destination index num
        int iStack = (int)recEvent[4];        //item count

        int iSlotType = 0;

        if (iRegist == 0) 
        {
            iSlotType = (int)eSlotType.eSlotType_Pc2pc;
        }
        else
        {
            iSlotType = (int)eSlotType.eSlotType_Pc2pcOther;
        }

        //remove from list
        PlayerInventoryItem cP = PlayerInventoryList.Find(PII => (PII.iSlotType == iSlotType && PII.SlotID == iDesNum));

        // List.Remove given null finds nothing and returns false, so a slot with no entry leaves
        // the list unchanged.
        PlayerInventoryList.Remove(cP);

        PlayerInventoryItem mClear = null;
        mActiveDragItem= mClear;
        mClickItem= mClear;
    }
    /// <summary>
    /// Removes every trade entry on both sides and clears drag and click state.
    /// </summary>
    private void ReceiveDelTrade(cnEvent recEvent)
    {
        System.Collections.ArrayList removelist = new System.Collections.ArrayList();
        
        foreach (PlayerInventoryItem PII in PlayerInventoryList)
        {
            if(PII.iSlotType == (int)eSlotType.eSlotType_Pc2pc || PII.iSlotType == (int)eSlotType.eSlotType_Pc2pcOther)
            {
                removelist.Add(PII);
            }
        }

        foreach (PlayerInventoryItem PI in removelist)
        {
            PlayerInventoryList.Remove(PI);
        }

        removelist.Clear();
        PlayerInventoryItem mClear = null;
        mActiveDragItem = mClear;
        mClickItem = mClear;
    }
    /// <summary>
    /// Expects, in order, the target object, the maximum count as long, the OK message name and the
    /// Cancel message name.
    /// </summary>
    private void ReceiveDoCalculator(cnEvent recEvent)
    {
        // The casts fix the argument types: index 1 must be a boxed long, not an int.
        calcCallObj = (GameObject)recEvent[0];
        iMaxOptCount = (long)recEvent[1];
        strCacuOk = (string)recEvent[2];
        strCacuCancel = (string)recEvent[3];

        // iOptCount is not reset here, so the keypad continues from the current count until Clear
        // is pressed.
        PopupWindow(sWindowType.eWindowType_Cacu);
    }

    /// <summary>
    /// Handles an exit request. It reports in recEvent[0] whether a modal window or popup took the
    /// request, then closes both.
    /// </summary>
    private void ReceivePopupExit(cnEvent recEvent)
    {
        if (PopupWindowIsModal)
        {
            // Reports 1 if a modal window or popup was closed, so the caller can tell that the
            // exit was used up by the popup.
            recEvent[0] = 1;
        }
        else
        {
            recEvent[0] = 0;
        }

        // Both flags are cleared even when no window was open.
        PopupWindowIsModal = false;
        ShowPopupWindow = false;

        // The close sound plays on every exit request, with or without a popup.
        SoundUtil.Playsound("Close_Screen");

        // An open popup also counts as handled and is hidden.
        if( PopupControll.IsShowPopup() )
        {
            recEvent[0] = 1;
            PopupControll.HideAll();
        }
    }

    /// <summary>
    /// Draws, in order, the skin styles when first ready, any PopupControll dialog, this script's
    /// own popup window, and finally the drag layer.
    /// </summary>
    void OnGUI()
    {
        // The skin styles are loaded on the first frame once fonts are ready. An empty style name
        // means they have not been loaded yet.
        if (this.FFInvBack.name == "" && localized.bIsFontLoad)
        {
            FFInvBack = this.FFGuiSkin.GetStyle("invslotback");
            FFBankBack = this.FFGuiSkin.GetStyle("bankslotback");
            FFSlot = this.FFGuiSkin.GetStyle("slotbox");
            FFSlotEmpty = this.FFGuiSkin.GetStyle("slotboxempty");
            redItemBox = this.FFGuiSkin.GetStyle("redItemBox");
            silverItemBox = this.FFGuiSkin.GetStyle("silverItemBox");
            goldItemBox = this.FFGuiSkin.GetStyle("goldItemBox");
            lbbiglabel = this.FFGuiSkin.GetStyle("lbBigLabel");
        }

        // PopupControll dialogs are drawn before this script's own popup window.
        if( PopupControll.IsShowPopup() )
        {
            PopupControll.DrawPopupDlg();
        }

        if (ShowPopupWindow)
        {
            switch (PopupWindowType)
            {
                case sWindowType.eWindowType_Use:
                    // All of this script's popup windows use window ID 0. The comparison windows
                    // opened from DoUse use IDs from 1 up.
                    GUI.Window(0, rectDoUse, DoUse, "");
                    break;
                case sWindowType.eWindowType_UseConfirm:
                    // The confirm dialog is drawn as a plain GUI group rather than a GUI.Window.
                    DoUseConfirm();
                    break;

                case sWindowType.eWindowType_UseGen:
                    GUI.Window(0, rectDoUse, DoUseGen, "");
                    break;
                case sWindowType.eWindowType_Cacu:
                    GUI.Window(0, rectCacu, DoCaculate, "");
                    break;
            }
        }
        // Runs every frame after any popup.
        DoDragControls();
    }
    /// <summary>
    /// Equips or unequips mClickItem by sending a move event. Equipping moves it from its inventory
    /// slot to the equip slot chosen by type; unequipping moves it to the first free inventory
    /// slot.
    /// </summary>
    private void SendEquip(bool bEquip, int iEquipOpt)
    {
        if (bEquip)
        {
            // The equip slot number is the sItemType value: for example, a Head item (4) goes to
            // equip slot 4.
            int iSlot = (int)mClickItem.ItemType;
            if (mClickItem.ItemType == sItemType.eItemType_Vehicle)
                iSlot = (int)csDefines.EQUIP_SLOT_VEHICLE;

            // Any nonzero option sends the item to equip slot 7, which the "Equip 2" button uses.
            if (iEquipOpt > 0)
                iSlot = 7;

            // send equip event
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
            // SEND_TO_ELEMENT function 1 takes source location, source slot, destination location,
            // destination slot and the item, in that order.
            cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Inven, mClickItem.SlotID
                , (int)eItemLocation.eIL_Equip, iSlot, mClickItem);
        }
        else
        {
            // ReceiveSlot function 6 returns the first free slot of the given location in
            // myevent1[0].
            cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
            cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0);
            int iSlot = (int)myevent1[0];
            // Unequipping needs a free inventory slot. -1 means the inventory is full and nothing
            // is sent.
            if (iSlot > -1)
            {
                cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Equip, mClickItem.SlotID
                , (int)eItemLocation.eIL_Inven, iSlot, mClickItem);
            }         
        }
    }

    /// <summary>
    /// Asks the main frame to use the item in inventory slot mClickItem.SlotID. iUseOpt is passed
    /// through, for example a stim-pack attribute from DoButton.
    /// </summary>
    private void SendUse(int iUseOpt)
    {
        Logger.Log("SendUse slot "+mClickItem.SlotID);
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
        cnEvent.SendEvent(myevent,mClickItem.SlotID,iUseOpt);

    }

    /// <summary>
    /// Buys mClickItem. Vendor entries are bought by item ID, type and count; any other entry, such
    /// as a recent-sold one, is bought back with function 3 using its slot, ID, type and option.
    /// </summary>
    private void SendBuy()
    {
        if (mClickItem != null)
        {

            // Vendor entries are identified by iID and type, since their SlotID is only a display
            // position.
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Vendor)
            {
                // Equipment is bought singly. Stackable items use the calculator count.
                if ((int)mClickItem.ItemType < (int)sItemType.eItemType_General)
                {
                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                    cnEvent.SendEvent(myevent, mClickItem.iID, (int)mClickItem.ItemType, 0);
                }
                else
                {
                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                    cnEvent.SendEvent(myevent, mClickItem.iID, (int)mClickItem.ItemType, iOptCount);
                }
            }
            else
            {                
                // Both halves of this check send the same function 3 event with the recent slot
                // and the item's option word.
                if ((int)mClickItem.ItemType < (int)sItemType.eItemType_General && mClickItem.ItemType != sItemType.eItemType_Vehicle)
                {
                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 3);
                    cnEvent.SendEvent(myevent, mClickItem.SlotID, mClickItem.iID,(int) mClickItem.ItemType, mClickItem.iOpt);
                }
                else
                {
                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 3);
                    cnEvent.SendEvent(myevent, mClickItem.SlotID, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.iOpt);
                }
            }
            ShowPopupWindow = false;
            PopupWindowIsModal = false;
        }
    }
    /// <summary>
    /// Sells mClickItem from its inventory slot. With a count of 0 for a stackable item, nothing is
    /// sent but the popup still closes.
    /// </summary>
    private void SendSell()
    {
        if (mClickItem != null)
        {
            // Equipment sells one at a time. Stackable items sell only when the count is above 0.
            if ((int)mClickItem.ItemType < (int)sItemType.eItemType_General)
            {
                cnEvent myevent  = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
                cnEvent.SendEvent(myevent,  mClickItem.iID, (int)mClickItem.ItemType, mClickItem.SlotID, 1);
            }
            else
            {
                if (iOptCount > 0)
                {
                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
                    cnEvent.SendEvent(myevent, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.SlotID, iOptCount);                
                }
            }
            // The popup closes even when nothing was sent.
            ShowPopupWindow = false;
            PopupWindowIsModal = false;
        }
    }
    /// <summary>
    /// Moves mClickItem between the bank and the inventory, into the first free slot on the other
    /// side as reported by ReceiveSlot function 6.
    /// </summary>
    private void SendBank()
    {
        if (mClickItem != null)
        {
            // A bank entry goes to the inventory; any other entry goes to the bank.
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Bank)
            {
                cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0);
                int iSlot = (int)myevent1[0];

                cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Bank, mClickItem.SlotID
                    , (int)eItemLocation.eIL_Inven, iSlot, mClickItem);
            }
            else
            {
                cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Bank, 0);
                int iSlot = (int)myevent1[0];

                cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Inven, mClickItem.SlotID
                    , (int)eItemLocation.eIL_Bank, iSlot, mClickItem);
            }
        }
        ShowPopupWindow = false;
        PopupWindowIsModal = false;
    }
    private void SendDel()
    {
        // Only inventory items can be deleted. Equipped items in Combi mode show message 258.
        if (mClickItem != null && mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
        {
            // Deletion goes through SEND_TO_ELEMENT_CALLFUNC, naming the function "DeleteItem" and
            // passing the item.
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
            cnEvent.SendEvent(myevent, "DeleteItem",mClickItem);
            ShowPopupWindow = false;
            PopupWindowIsModal = false;
            
        }
        // This check runs after the delete check, so an equipped item in other modes does nothing.
        if (mClickItem != null && mClickItem.iSlotType == (int)eSlotType.eSlotType_Equip && InvenMode == GUIMode.eGui_Combi)
        {
            cnSystemMessageManager.SendSystemMessageBox(null, 258);
        }
    }
    /// <summary>
    /// Sends an inventory item to the hammer action by function name. Items of other types, or from
    /// other grids, are ignored without a message.
    /// </summary>
    private void SendHammer()
    {
        if (mClickItem != null && mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
        {
            // Only upper body, lower body, foot, general and hand items can be hammered.
            if (mClickItem.ItemType == sItemType.eItemType_UpperBody || mClickItem.ItemType == sItemType.eItemType_LowerBody || mClickItem.ItemType == sItemType.eItemType_Foot || mClickItem.ItemType == sItemType.eItemType_General || mClickItem.ItemType ==sItemType.eItemType_Hand)
            {
                cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
                cnEvent.SendEvent(myevent, "HammerItem", mClickItem);
                ShowPopupWindow = false;
                PopupWindowIsModal = false;
            }
          
        }
    }
    
   

    /// <summary>
    /// Calculator digit entry. A negative value clears the count. Otherwise the digit is appended
    /// in base 10 and capped at iMaxOptCount. With count 12, max 50 and digit 7, 127 becomes 50.
    /// </summary>
    private void AddCacuNum( int num )
    {
        // A negative digit only ever comes from the Clear button.
        if (num < 0)
        {
            iOptCount = 0;
        }
        else
        {
            // Capping after every digit keeps the count at most iMaxOptCount, so the multiply
            // never starts from more than that cap.
            iOptCount = iOptCount * 10;
            iOptCount += num;
            if (iMaxOptCount < iOptCount)
            {
                iOptCount = iMaxOptCount;
            }
        }    

        // The total price shown is the unit price times the count, so 50 × 20 becomes "1000". The
        // product is computed as long.
        Money = (iItemPrice * iOptCount).ToString();
        Logger.Log("Money " + Money + "iItemPrice " + iItemPrice);
    }

    /// <summary>
    /// Help popup body. The first button only displays text; Close hides the popup.
    /// </summary>
    private void DoHelpWindow(int mWindowID)
    {
        GUILayout.Button(TextManager.GetStr("Equip this item"));
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(TextManager.GetStr("Close")))
        {
            ShowPopupWindow = false;
            PopupWindowIsModal = false;
        }
    }
    /// <summary>
    /// Trash popup body, laid out like DoHelpWindow. Close is its only working action.
    /// </summary>
    private void DoTrashWindow(int mWindowID)
    {
        GUILayout.Button(TextManager.GetStr("Delete this item?"));
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(TextManager.GetStr("Close")))
        {
            ShowPopupWindow = false;
            PopupWindowIsModal = false;
        }
    }

	/// <summary>
	/// Draws the action buttons for mClickItem inside the current popup. InvenMode, the item's grid
	/// and its type choose the buttons; each button calls a Send method, and most also close the
	/// popup.
	/// </summary>
	private void DoButton()
	{
        string BuyButtonText;
        // Equip mode: inventory items get equip or use buttons plus Delete, and equipped items get
        // UnEquip.
        if (InvenMode == GUIMode.eGui_Equip)
        {

            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {
                // Hand items offer two targets. Equip 1 sends option 0, the hand slot; Equip 2
                // sends option 1, which SendEquip maps to equip slot 7.
                if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Hand)
                {
                    BuyButtonText = TextManager.GetStr("Equip") + " 1";
                    if (GUILayout.Button(BuyButtonText))
                    {
                        SoundUtil.ButtonSound();

                        SendEquip(true, 0);
                        ShowPopupWindow = false;
                        PopupWindowIsModal = false;

                    }
                    // The button label is the localized "Equip" text followed by the number.
                    BuyButtonText = TextManager.GetStr("Equip") + " 2";
                    if (GUILayout.Button(BuyButtonText))
                    {
                        SoundUtil.ButtonSound();
                        SendEquip(true, 1);
                        ShowPopupWindow = false;
                        PopupWindowIsModal = false;


                    }
                    if (GUILayout.Button(TextManager.GetStr("Delete")))
                    {
                        SoundUtil.ButtonSound();

                        SendDel();

                    }
                }
                else if ((int)mClickItem.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
                {
                    // Other equipment below General gets a single Equip button.
                    BuyButtonText = TextManager.GetStr("Equip");
                    if (GUILayout.Button(BuyButtonText))
                    {
                        SoundUtil.ButtonSound();

                        SendEquip(true, 0);
                        ShowPopupWindow = false;
                        PopupWindowIsModal = false;
                    }
                    if (GUILayout.Button(TextManager.GetStr("Delete")))
                    {
                        SoundUtil.ButtonSound();
                        SendDel();
                    }
                }
                else if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
                {

                    // Chests are opened through SendUse with option 0.
                    BuyButtonText = TextManager.GetStr("Use");
                    if (GUILayout.Button(BuyButtonText))
                    {
                        SoundUtil.ButtonSound();

                        SendUse(0);
                        ShowPopupWindow = false;
                        PopupWindowIsModal = false;
                    }
                    if (GUILayout.Button(TextManager.GetStr("Delete")))
                    {
                        SoundUtil.ButtonSound();

                        SendDel();
                    }


                }
                else if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                {

                    // The general item's table row is fetched through its live inventory slot, and
                    // its m_iItemType chooses the buttons below.
                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);

                    cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Inven, 0, mClickItem.SlotID);
                    OCSlotEntity slot = (OCSlotEntity)(myevent[0]);
                    myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);

                    cnEvent.SendEvent(myevent, (int)TableContainer.TableObject.GeneralItemTable, 0, slot.Item.iItemTableID);
                    GeneralItemElement element = (GeneralItemElement)myevent[0];

                    BuyButtonText = TextManager.GetStr("Use");
                    // General items of type 3 are used with their stim-pack attribute. Types 4 and
                    // 5 are used with 0. Other types get only Cancel and Delete.
                    if (element.m_iItemType == 3)
                    {
                        if (GUILayout.Button(BuyButtonText))
                        {
                            SoundUtil.ButtonSound();

                            SendUse(element.m_iStimPackAttri);
                            ShowPopupWindow = false;
                            PopupWindowIsModal = false;
                        }
                        if (GUILayout.Button(TextManager.GetStr("Delete")))
                        {
                            SoundUtil.ButtonSound();

                            SendDel();
                        }
                    }
                    else if (element.m_iItemType == 4 || element.m_iItemType == 5)
                    {
                        if (GUILayout.Button(BuyButtonText))
                        {
                            SoundUtil.ButtonSound();

                            SendUse(0);
                            ShowPopupWindow = false;
                            PopupWindowIsModal = false;
                        }
                        if (GUILayout.Button(TextManager.GetStr("Delete")))
                        {
                            SoundUtil.ButtonSound();

                            SendDel();
                        }
                    }
                    else
                    {
                        if (GUILayout.Button(TextManager.GetStr("Cancel"), FFGuiSkin.GetStyle("CancelButton")))
                        {
                            ShowPopupWindow = false;
                        }

                        if (GUILayout.Button(TextManager.GetStr("Delete")))
                        {
                            SoundUtil.ButtonSound();

                            SendDel();
                        }
                    }
                }
            }


            else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Equip)
            {
                // Equipped items only offer UnEquip, which moves them to the first free inventory
                // slot.
                string BuyButtonText1 = TextManager.GetStr("UnEquip");
                if (GUILayout.Button(BuyButtonText1))
                {
                    SoundUtil.ButtonSound();

                	SendEquip(false, 0);
                    ShowPopupWindow = false;
                    PopupWindowIsModal = false;
				}
             }
			return;
		}
		else if (InvenMode == GUIMode.eGui_Vendor)
        {
			// Vendor mode: vendor items can be tried on and bought, and inventory items can be
			// deleted or sold.
			if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Vendor)
            {
                // Try On appears only for equipment that passes EnableTryEquip and is not a
                // vehicle.
                if (EnableTryEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber) &&
                    mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
                {
                    if (GUILayout.Button(TextManager.GetStr("Try On")))
                    {
                        SoundUtil.ButtonSound();
                        bTryOn = true;
                    }
                }

				if(GUILayout.Button(TextManager.GetStr("Buy")))
				{
                    // One of two purchase sounds is picked. Random.Range(0, 2) with int arguments
                    // returns 0 or 1, giving Purchase01 or Purchase02.
                    SoundUtil.Playsound("Purchase0" + ((UnityEngine.Random.Range(0, 2) + 1).ToString()));
					SendBuy();
				}
			}
            else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {
                // Delete is drawn before Sell for inventory items.
                if (GUILayout.Button(TextManager.GetStr("Delete")))
                {
                    SoundUtil.ButtonSound();
                    SendDel();
                }

				if(GUILayout.Button(TextManager.GetStr("Sell")))
				{
                    SoundUtil.MoneySound();
					SendSell();
				}
			}
			return;
		}
        else if (InvenMode == GUIMode.eGui_Trade)
        {

            // Trade mode: only general items get buttons. Add offers iOptCount units for the first
            // free own trade slot, and Cancel hides the popup.
            if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                if (GUILayout.Button(TextManager.GetStr("Add")))
                {
                    SoundUtil.ButtonSound();

                    int iSlot;
                    PlayerInventoryItem cP = null;
                    // Looks for the first free own-trade slot among 12. The item is added only if
                    // one is free.
                    for (iSlot = 0; iSlot < 12; iSlot++)
                    {
                        cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Pc2pc && PII.SlotID == iSlot));
                        if (cP == null)
                            break;
                    }

                    cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);                    
                        
                    // Nothing is sent when all 12 own trade slots are taken, but the popup still
                    // closes.
                    if (cP == null)
                        cnEvent.SendEvent(myevent, (int)mActiveDragItem.SlotID, (int)mActiveDragItem.iID, (int)mActiveDragItem.ItemType, iOptCount, iSlot);

                    ShowPopupWindow = false;
                    PopupWindowIsModal = false;
                 }

                 if (GUILayout.Button(TextManager.GetStr("Cancel"), FFGuiSkin.GetStyle("CancelButton")))
                 {
                     ShowPopupWindow = false;
                 }
            }
            return;            
        }
		else if (InvenMode == GUIMode.eGui_Bank)
        {
            // Bank mode: only equipment in the inventory can go to the bank, while anything in the
            // bank can come back out.
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {

                if ((int)mClickItem.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
                {
                    string BuyButtonText1 = TextManager.GetStr("Move Bank");
                    if (GUILayout.Button(BuyButtonText1))
                    {
                        SoundUtil.ButtonSound();

                        SendBank();
                    }
                    if (GUILayout.Button(TextManager.GetStr("Delete")))
                    {
                        SoundUtil.ButtonSound();

                        SendDel();
                    }
                }
            }
            else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Bank)
            {
                // Bank entries offer the move back to the inventory and Delete.
                string BuyButtonText1 = TextManager.GetStr("Move Stuff");
                if (GUILayout.Button(BuyButtonText1))
                {
                    SoundUtil.ButtonSound();

                    SendBank();
                }
                if (GUILayout.Button(TextManager.GetStr("Delete")))
                {
                    SoundUtil.ButtonSound();

                    SendDel();
                }
            }
        }
	}
    
	/// <summary>
	/// Window body for an item popup: the icon, the item's text lines, the action buttons from
	/// DoButton and, for vendor equipment, comparison windows for what is equipped.
	/// </summary>
	private void DoUse(int mWindowID)
	{
        GUI.depth = 9;

        if (GUI.Button(CloseRect, "x"))
		{
            SoundUtil.ButtonSound();
            Logger.Log("mClickItem.ItemType == sItemType.eItemType_Hand");
			ShowPopupWindow=false;
		    PopupWindowIsModal = false;
		}

        // The icon is drawn only when one was loaded.
        if (mClickItem.icon != null)
        {
            GUI.Label(DoBuyRect00, (Texture)mClickItem.icon);
        }
		
		string[] vString = null;
		// GetItemString returns the item's text lines. The first line is used as the title.
		vString = AvatarUtil.GetItemString((int)mClickItem.ItemType,mClickItem.iID,mClickItem.iOpt);

		if (vString!=null)
        {
			GUI.Label(DoBuyRect01, vString[0]);
		}

        // The text lines and buttons share one layout area, with the buttons in a 32-pixel row
        // below the lines.
        GUILayout.BeginArea(DoBuyRect02);
        GUILayout.BeginVertical("box");

        foreach (string line in vString)
        {
            if (line != null)
            GUILayout.Label(line);
        }

        GUILayout.EndVertical();
       
        GUILayout.BeginHorizontal(GUILayout.Height(32f));
		DoButton();
        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        // GUI.DragWindow with no rect lets the window be dragged by any spot that no control uses.
        GUI.DragWindow();

        // When viewing a vendor item, the matching equipped items are shown beside it for
        // comparison. Hand items compare against both slot 0 and slot 7.
        if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Vendor &&
            (int)mClickItem.ItemType >= 0 &&
            (int)mClickItem.ItemType < (int)sItemType.eItemType_General)
        {
            int iXpos = 230;
            // Type 0 is eItemType_Hand. The slot 0 window goes 230 pixels right of the popup. The
            // slot 7 window follows at 460, or at 230 when slot 0 is empty or its window was
            // closed.
            if ((int)mClickItem.ItemType == 0)
            {
                iInfoIndex = 1;
                Rect m_info = new Rect(rectDoUse.xMin + 230, rectDoUse.yMin, rectDoUse.width, rectDoUse.height);

                PlayerInventoryItem cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Equip && PII.SlotID == 0));
                if (cP != null && bShowInfo1)
                {
                    mInfo[iInfoIndex - 1] = cP;
                    mInfo1 = cP;
                    GUI.Window(iInfoIndex++, m_info, DoInfo, "");
                    iXpos = iXpos + 230;
                }


                m_info = new Rect(rectDoUse.xMin + iXpos, rectDoUse.yMin, rectDoUse.width, rectDoUse.height);

                cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Equip && PII.SlotID == 7));
                if (cP != null && bShowInfo2)
                {
                    mInfo[iInfoIndex - 1] = cP;
                    mInfo2 = cP;
                    GUI.Window(iInfoIndex, m_info, DoInfo2, "");
                }
            }
            else
            {
                Rect m_info = new Rect(rectDoUse.xMin + iXpos, rectDoUse.yMin, rectDoUse.width, rectDoUse.height);

                // For other equipment, the equip slot to compare has the same number as the item
                // type.
                PlayerInventoryItem cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Equip && PII.SlotID == (int)mClickItem.ItemType));
                if (cP != null)
                {
                    mClickItem = cP;
                    GUI.Window(iInfoIndex, m_info, DoInfo, "");
                }
            }



        }
		return;
	}
    /// <summary>
    /// Confirm dialog for boost items. It is a group centred on the screen with the size of
    /// cnSystemMessageManager.WidowRect and shows the item icon, name, ConfirmDialogText, OK and
    /// Cancel.
    /// </summary>
    private void DoUseConfirm()
    {
        Rect Size = cnSystemMessageManager.WidowRect;
        Rect rect = new Rect(Screen.width / 2 - Size.width / 2, Screen.height / 2 - Size.height / 2, Size.width,
            Size.height);
        GUI.BeginGroup(rect);
        Vector3 vec = Input.mousePosition;
        // Converts the mouse position to GUI coordinates relative to the group, because the Y axis
        // is flipped.
        Vector3 vec1 = new Vector3(vec.x - rect.x, Screen.height - Input.mousePosition.y - rect.y);
        Vector2 vecPointer = vec1;
        // The background box is named "none" so keyboard focus can be moved off both buttons.
        GUI.SetNextControlName("none");
        GUI.Box( Size, "", FFGuiSkin.GetStyle("trapezoid"));

        if (mConfirmItem.icon != null)
        {
            Rect r = new Rect(60f, 27f, 62f, 62f);
            GUI.DrawTexture(r, FFSlot.onNormal.background,ScaleMode.ScaleToFit);

            Rect r1 = new Rect(60f, 27f, 62f, 62f);
           GUI.DrawTexture(r1, mConfirmItem.icon,ScaleMode.ScaleToFit);
        }
        string[] vString=AvatarUtil.GetItemString((int)mConfirmItem.ItemType,mConfirmItem.iID,mConfirmItem.iOpt);
        if (vString != null)
        {
            Rect rect1 = new Rect(145f, 25f, 350f, 64f);
            GUI.Label(rect1, vString[0],lbbiglabel);
        }            
        
        Rect rectm = new Rect(145f, 45f, 350f, 100f);
        GUI.Label(rectm, ConfirmDialogText, FFGuiSkin.label);
		
		GUI.SetNextControlName("okbutton");
        if (GUI.Button(cnSystemMessageManager.OKRect, TextManager.GetStr("ok"), FFGuiSkin.button))
        {
            // The text and popup flags are cleared before the callback runs, so a callback that
            // opens another popup is not undone afterwards.
            ConfirmDialogText = "";
            ShowPopupWindow = false;
            PopupWindowIsModal = false;
            SoundUtil.ButtonSound();
            if (ConfirmCallback != null)
            {
                ConfirmCallback();
            }
        }
		GUI.SetNextControlName("cancelbutton");
        if (GUI.Button(cnSystemMessageManager.CancelRect, TextManager.GetStr("cancel"), FFGuiSkin.GetStyle("RedButton")))
        {
            ConfirmDialogText = "";
            ShowPopupWindow = false;
            PopupWindowIsModal = false;
            SoundUtil.ButtonSound();
        }
		// Focus is chosen on every OnGUI pass, which makes the highlighted button follow the
		// mouse.
		GUI.SetNextControlName("xbutton");
		// Hover moves keyboard focus to the button under the mouse.
		if (cnSystemMessageManager.OKRect.Contains(vecPointer))
		{
			GUI.FocusControl("okbutton");
		}
		else if (cnSystemMessageManager.CancelRect.Contains(vecPointer))
		{
			GUI.FocusControl("cancelbutton");
		}
		else
		{
			GUI.FocusControl("none");
		}
        GUI.EndGroup();

    }
    /// <summary>
    /// Comparison window for mInfo1, laid out like DoUse but with no action buttons. Its x button
    /// hides only this window.
    /// </summary>
    private void DoInfo(int mWindowID)
    {
        GUI.depth = 9;

        if (GUI.Button(CloseRect, "x"))
        {
            SoundUtil.ButtonSound();
            bShowInfo1 = false;
        }

        if (mInfo1.icon != null)
        {
            GUI.Label(DoBuyRect00, (Texture)mInfo1.icon);
        }


        string[] vString = null;
        // The text lines come from the equipped item's type, ID and option word.
        vString = AvatarUtil.GetItemString((int)mInfo1.ItemType, mInfo1.iID, mInfo1.iOpt);

        if (vString != null)
        {
            GUI.Label(DoBuyRect01, vString[0]);
        }

        GUILayout.BeginArea(DoBuyRect02);
        GUILayout.BeginVertical("box");

        foreach (string line in vString)
        {
            if (line != null)
                GUILayout.Label(line);
        }

        GUILayout.EndVertical();


        GUILayout.EndArea();
        GUI.DragWindow();
    }
    /// <summary>
    /// Comparison window for mInfo2. Its x button clears bShowInfo2.
    /// </summary>
    private void DoInfo2(int mWindowID)
    {
        GUI.depth = 9;

        if (GUI.Button(CloseRect, "x"))
        {
            SoundUtil.ButtonSound();
            bShowInfo2 = false;
        }

        if (mInfo2.icon != null)
        {
            GUI.Label(DoBuyRect00, (Texture)mInfo2.icon);
        }


        string[] vString = null;
        vString = AvatarUtil.GetItemString((int)mInfo1.ItemType, mInfo2.iID, mInfo2.iOpt);

        if (vString != null)
        {
            GUI.Label(DoBuyRect01, vString[0]);
        }

        GUILayout.BeginArea(DoBuyRect02);
        GUILayout.BeginVertical("box");

        foreach (string line in vString)
        {
            if (line != null)
                GUILayout.Label(line);
        }

        GUILayout.EndVertical();


        GUILayout.EndArea();
        GUI.DragWindow();
    }

    /// <summary>
    /// Draws an icon and text lines like DoInfo2, but with no close button.
    /// </summary>
    private void DoTryOn(int mWindowID)
    {
        
         if (mInfo2.icon != null)
         {
             GUI.Label(DoBuyRect00, (Texture)mInfo2.icon);
         }


        string[] vString = null;
        vString = AvatarUtil.GetItemString((int)mInfo1.ItemType, mInfo2.iID, mInfo2.iOpt);

        if (vString != null)
        {
            GUI.Label(DoBuyRect01, vString[0]);
        }

        GUILayout.BeginArea(DoBuyRect02);
        GUILayout.BeginVertical("box");

        foreach (string line in vString)
        {
            if (line != null)
                GUILayout.Label(line);
        }

        GUILayout.EndVertical();


        GUILayout.EndArea();
        GUI.DragWindow();
    }

    private void DoCaculateButton(int iStart,int iEnd)
    {
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        // iEnd is exclusive, so (7, 10) draws 7, 8 and 9.
        for( int iCount=iStart; iCount < iEnd; ++iCount ) 
        {
            // Each digit button is 20 by 20 pixels.
            if (GUILayout.Button(iCount.ToString(), GUILayout.Width(20f), GUILayout.Height(20f)))
            {
                SoundUtil.ButtonSound();

            	AddCacuNum(iCount);
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
    }

    /// <summary>
    /// Lays out the calculator keypad as rows 7-9, 4-6 and 1-3, then a row with 0 and Clear.
    /// </summary>
    private void DoCaculate()
    {
        DoCaculateButton(7, 10); // 7 8 9 
        DoCaculateButton(4, 7);
        DoCaculateButton(1, 4);

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("0", GUILayout.Width(20f), GUILayout.Height(20f)))
        {
            SoundUtil.ButtonSound();
            AddCacuNum(0); 
        }
        if (GUILayout.Button(TextManager.GetStr("Clear")))
        {
            SoundUtil.ButtonSound();
            AddCacuNum(-1);
        }
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
    }

    /// <summary>
    /// Sell-count window for a stack. It shows the item, works out the unit price from its text,
    /// shows the count and total, and draws the keypad and DoButton's buttons.
    /// </summary>
    private void DoUseGen(int mWindowID)
    {
        int i = 0;

        if (GUI.Button(CloseRect, "x"))
        {
            ShowPopupWindow = false;
        }

        // The icon is drawn without a null check, unlike in DoUse.
        GUI.Label(DoBuyGen00,mClickItem.icon);

        // The maximum amount is the stack count held in iOpt.
        iMaxOptCount = mClickItem.iOpt;

        // Item text is fetched by type, ID and option on every OnGUI pass.
        string[] vString = AvatarUtil.GetItemString((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);

        if (vString != null)
        {
            GUI.Label(DoBuyGen01, vString[0]);
        }
        // Reads the unit price from the second space-separated token of the third item string.
        // This throws if the string has a different format.
        string[] tstring = vString[2].Split(' ');
        iItemPrice = int.Parse(tstring[1]);

        // In Equip mode, one unit is always kept back, so a stack of 5 allows at most 4.
        if( (int)InvenMode == (int)GUIMode.eGui_Equip ) --iMaxOptCount;

        GUILayout.BeginArea(DoBuyGen02);
        GUILayout.BeginVertical();
        for (i = 1; i < 20; i++)
        {
            if (vString != null && vString[i] != null)
                GUILayout.Label(vString[i]);
        }

        GUILayout.EndVertical();
        GUILayout.Label(TextManager.GetStr("Amount to Sell"));
        // Money changes only in AddCacuNum, so it shows the total from the last keypad press.
        GUILayout.Label(Money);

        GUILayout.Label(iOptCount.ToString());
        GUILayout.EndArea();


        GUILayout.BeginArea(DoGelCacu);
        DoCaculate();
        GUILayout.EndArea();

        GUILayout.BeginArea(DoBuyGen05);
        GUILayout.BeginHorizontal(GUILayout.Height(32f));
        DoButton();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        GUI.DragWindow();
    }

	/// <summary>
	/// Window body for the standalone calculator opened by ReceiveDoCalculator. OK and Cancel
	/// report back by message name and then close the popup.
	/// </summary>
	private void DoCaculate(int mWindowID)
	{
		// The current count is shown above the keypad.
		GUI.Label(rectCaculVal,iOptCount.ToString());

        GUILayout.BeginArea(DoCacu);
        DoCaculate();
        GUILayout.EndArea();

		GUILayout.BeginArea(rectCacuAction);
        GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
        GUILayout.Space(10f);

		if (GUILayout.Button(TextManager.GetStr("OK")))
		{
            SoundUtil.ButtonSound();
			// The OK and Cancel results go back to the caller by message name, set by
			// ReceiveDoCalculator.
			if (calcCallObj != null)
			    calcCallObj.SendMessage(strCacuOk);

			ShowPopupWindow=false;
		    PopupWindowIsModal = false;
		}
		if (GUILayout.Button(TextManager.GetStr("Cancel"), FFGuiSkin.GetStyle("CancelButton")))
		{
            SoundUtil.ButtonSound();
			if (calcCallObj != null)
			    calcCallObj.SendMessage(strCacuCancel);

			ShowPopupWindow=false;
		    PopupWindowIsModal = false;
		}

        GUILayout.EndHorizontal();
		GUILayout.EndArea();

	}

	/*==============================================================*/
	/*				Inventory Drag/drop Functions					*/
	/*==============================================================*/
    private IEnumerator DragZoom(float mTime, float mStartZoom, float mEndZoom, float mStartAlpha, float mEndAlpha)
    {
        // Shrinks the alpha and grows the icon over mTime seconds once a drag starts.
        // DoDragControls calls it with 0.2 s, zoom 1 to 1.25 and alpha 1 to 0.4.
        float mCurTime = 0f;
        // Runs until mTime has elapsed, then snaps to the end values. This makes sure the last
        // frame is exact even when deltaTime overshoots.
        while (mCurTime < mTime)
        {
            // The fraction mCurTime / mTime rises from 0 towards 1. Halfway through, at 0.1 s of
            // 0.2 s, alpha is Lerp(1, 0.4, 0.5) = 0.7.
            AlphaValue = Mathf.Lerp(mStartAlpha, mEndAlpha, mCurTime / mTime);
            ZoomMultiplier = Mathfx.Berp(mStartZoom, mEndZoom, mCurTime / mTime);
            mCurTime = mCurTime + Time.deltaTime;
            // Each step waits for the end of the frame, so values change once per rendered frame.
            yield return new WaitForEndOfFrame();
        }
        AlphaValue = mEndAlpha;
        ZoomMultiplier = mEndZoom;

        DragZoomAnimating = false;
    }
    /// <summary>
    /// Draws one slot and handles the mouse on it. Pressing an item of the list picks it up;
    /// letting go on the same slot is a click (OneClickItem), letting go on another slot that takes
    /// drops (bDrop) puts a draggable (bDrag) item there. eDropType names what the slot is when the
    /// item does not say it: trash, hammer and combine areas, quick and bank slots, and the part of
    /// an equip slot.
    /// </summary>
    public void DragButton(Rect position, GUIContent content, GUIStyle style, PlayerInventoryItem item, bool bDrag)
    {
        // Shorthand in which the slot accepts drops and has no special drop type.
        DragButton(position, content, style, item, bDrag, true, sItemType.eItemType_General);
    }

    public void DragButton(Rect position, GUIContent content, GUIStyle style, PlayerInventoryItem item, bool bDrag, bool bDrop)
    {
        // Shorthand with no special drop type.
        DragButton(position, content, style, item, bDrag, bDrop, sItemType.eItemType_General);
    }

    public void DragButton(Rect position, GUIContent content, GUIStyle style, PlayerInventoryItem item, bool bDrag, bool bDrop, sItemType eDropType)
    {
        // The slot is always drawn, whatever the event is.
        if (style != null)
            GUI.Box(position, content, style);
        else
            GUI.Box(position, content);

        // Event.current is the IMGUI event being processed in this pass.
        Event e = Event.current;
        // Only left-button events inside this slot's rect are handled. Anything else returns once
        // the slot is drawn.
        if (e == null || e.button != 0 || !position.Contains(e.mousePosition))
            return;

        if (e.type == EventType.MouseDown)
        {
            bMouseHeld = true;
            // A press starts only on an item that is in the list, and not during a drop animation.
            // A press on an empty slot only marks the button as held.
            if (item != null && PlayerInventoryList.Contains(item) && !DropZoomAnimating)
            {
                mActiveDragItem = item;
                mDraggedControlID = 0;
                bDragPressed = true;
                bDragMovable = bDrag;
                // Input.mousePosition counts Y upward from the bottom, so Y is flipped to match
                // GUI space.
                DragScalePivot = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                // Using the event stops other controls in this pass from handling the same press.
                e.Use();
            }
        }
        else if (e.type == EventType.MouseUp)
        {
            bMouseHeld = false;
            // A release with no press started here is left for other controls.
            if (!bDragPressed)
                return;

            // The pressed item is copied before the press state is reset.
            PlayerInventoryItem dragged = mActiveDragItem;
            bDragPressed = false;
            mDraggedControlID = -1;
            DoDragZoom = false;
            e.Use();
            // A release on the item that was pressed counts as a click, even if the mouse was
            // dragged away and back.
            if (dragged == item)
            {
                mActiveDragItem = null;
                mClickItem = item;
                OneClickItem();
            }
            else if (bDrop && bDragMovable)
            {
                // The slot's rect on the screen, for the drop animation.
                Vector2 vShift = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) - e.mousePosition;
                DropItem(dragged, item, eDropType, new Rect(position.x + vShift.x, position.y + vShift.y, position.width, position.height));
            }
            else
                mActiveDragItem = null;
        }
    }

    /// <summary>
    /// Hands a dropped item to the PutItemIn function of the slot it was dropped on.
    /// </summary>
    private void DropItem(PlayerInventoryItem dragged, PlayerInventoryItem target, sItemType eDropType, Rect rect)
    {
        // Special areas act before the target is checked, because they have no item behind them.
        switch (eDropType)
        {
            case sItemType.eItemType_Trash:
                // Trash and hammer drops act on the dragged item just as a click followed by a
                // button would.
                mClickItem = dragged;
                mActiveDragItem = null;
                SendDel();
                return;
            case sItemType.eItemType_Hammer:
                mClickItem = dragged;
                mActiveDragItem = null;
                SendHammer();
                return;
            case sItemType.eItemType_CombiLookArea:
                // Dropping on a combine area always targets combine slot 0.
                PutItemInCombiSlot(dragged, 0, rect, (int)eSlotType.eSlotType_CombiLook);
                return;
            case sItemType.eItemType_CombiStatArea:
                PutItemInCombiSlot(dragged, 0, rect, (int)eSlotType.eSlotType_CombiStat);
                return;
        }
        // An ordinary empty slot passes a null item, so a drop on it does nothing.
        if (target == null)
            return;
        // Bank slots say so by their drop type; their empty places carry no slot type.
        if (eDropType == sItemType.eItemType_Bank)
        {
            // Bank drops use the target's SlotID as the bank position.
            PutItemInBankSlot(dragged, target.SlotID, rect);
            return;
        }

        switch ((eSlotType)target.iSlotType)
        {
            case eSlotType.eSlotType_Equip:
                // An equip slot passes its body part in eDropType, and that part chooses the equip
                // slot number.
                PutItemInEquipSlot(dragged, eDropType, rect);
                break;
            case eSlotType.eSlotType_Inventory:
                // Any drop on an inventory slot goes through PutItemInEquipmentSlot, whatever grid
                // the item came from.
                PutItemInEquipmentSlot(dragged, target.SlotID, rect);
                break;
            case eSlotType.eSlotType_Bank:
                PutItemInBankSlot(dragged, target.SlotID, rect);
                break;
            case eSlotType.eSlotType_Pc2pc:
                PutItemInPc2pcSlot(dragged, target.SlotID, rect);
                break;
            case eSlotType.eSlotType_SendEmail:
                PutItemInEmailSlot(dragged, target.SlotID, rect);
                break;
            case eSlotType.eSlotType_Quick:
                PutItemInQuickSlot(dragged, target.SlotID, rect);
                break;
            case eSlotType.eSlotType_CombiLook:
            case eSlotType.eSlotType_CombiStat:
                PutItemInCombiSlot(dragged, target.SlotID, rect, target.iSlotType);
                break;
            case eSlotType.eSlotType_Enchant:
            case eSlotType.eSlotType_WpnRaw:
            case eSlotType.eSlotType_ArmorRaw:
            case eSlotType.eSlotType_EnchantHelp1:
            case eSlotType.eSlotType_EnchantHelp2:
                PutItemInEnchantSlot(dragged, target.SlotID, rect, target.iSlotType);
                break;
        }
    }

    /// <summary>
    /// Runs at the end of OnGUI: a held item becomes a drag once the mouse leaves the point where it
    /// was pressed, a press let go outside every slot is dropped, and the dragged or dropping icon is
    /// drawn over the panels.
    /// </summary>
    private void DoDragControls()
    {
        // This runs last in OnGUI, so the floating icon is drawn over the panels and popups.
        Event e = Event.current;
        if (e == null)
            return;

        // A release anywhere ends the hold, including one outside every slot.
        if (e.type == EventType.MouseUp)
            bMouseHeld = false;

        // The press turns into a drag once the mouse is more than 4 pixels from where it was
        // pressed. From (100, 200) to (103, 203) is about 4.24 pixels, so that move starts the
        // drag.
        if (bDragPressed && bDragMovable && mDraggedControlID == 0 && (e.mousePosition - DragScalePivot).magnitude > 4f)
        {
            mDraggedControlID = 1;
            DoDragZoom = true;
            DragZoomAnimating = true;
            // The drag zoom lasts 0.2 s and takes the icon from scale 1 to 1.25 and alpha 1 to
            // 0.4.
            StartCoroutine(DragZoom(0.2f, 1f, 1.25f, 1f, 0.4f));
        }

        // Everything below is cleanup and drawing, and runs only on Repaint events.
        if (e.type != EventType.Repaint)
            return;

        // A press whose button is no longer held was released outside every slot. It ends with no
        // move.
        if (bDragPressed && !bMouseHeld)
        {
            bDragPressed = false;
            mDraggedControlID = -1;
            DoDragZoom = false;
            mActiveDragItem = null;
        }

        if (mActiveDragItem != null && mActiveDragItem.icon != null && (mDraggedControlID > 0 || DropZoomAnimating))
        {
            // The icon is 64 pixels scaled by ZoomMultiplier, so 80 pixels at 1.25. While dragging
            // it is centred on the mouse.
            float fSize = 64f * ZoomMultiplier;
            Rect rectIcon;
            if (mDraggedControlID > 0)
                rectIcon = new Rect(e.mousePosition.x - fSize / 2, e.mousePosition.y - fSize / 2, fSize, fSize);
            else
                rectIcon = new Rect(DropTargetPositon.x, DropTargetPositon.y, fSize, fSize);

            // GUI.color is restored afterwards so the fade does not affect later drawing.
            Color oldColor = GUI.color;
            GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, AlphaValue);
            GUI.DrawTexture(rectIcon, mActiveDragItem.icon);
            GUI.color = oldColor;
        }
    }

    /// <summary>
    /// Clears mActiveDragItem only when the animation ends, so the dragged icon keeps drawing
    /// through the fade.
    /// </summary>
    private IEnumerator DropZoom(float mTime, float mStartZoom, float mEndZoom, float mStartAlpha, float mEndAlpha)
    {
        // Set at the start, so new presses are ignored for the whole animation. Callers use 0.3 s,
        // zoom 1.25 to 1.0 and alpha 0.4 to 0.
        DropZoomAnimating = true;
        float mCurTime = 0f;
        while (mCurTime < mTime)
        {
            AlphaValue = Mathf.Lerp(mStartAlpha, mEndAlpha, mCurTime / mTime);
            ZoomMultiplier = Mathfx.Berp(mStartZoom, mEndZoom, mCurTime / mTime);
            mCurTime = mCurTime + Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        AlphaValue = mEndAlpha;
        ZoomMultiplier = mEndZoom;

        // Clearing the item here ends the drawing in DoDragControls.
        mActiveDragItem = null;

        DropZoomAnimating = false;
    }
    /// <summary>
    /// Handles a drop. With an occupant in the target slot, the two items swap SlotIDs. Otherwise
    /// the dragged item takes the slot type and ID given by the event.
    /// </summary>
    private void ToMove(cnEvent myevent,eSlotType toSlotType)
    {
        // A swap needs ToSlotItem, recorded by a PutItemIn method, and mActiveDragItem, the
        // dragged item.
        if (ToSlotItem != null)
        {
            int  iSlotID = ToSlotItem.SlotID;

            // The occupant takes the dragged item's old SlotID.
            ToSlotItem.SlotID = mActiveDragItem.SlotID;

            // The occupant's slot type changes only when the source type in myevent[0] differs
            // from the target type. A move within one grid keeps the type.
            if ( (int)myevent[0] !=(int)toSlotType) // to Order 
                ToSlotItem.iSlotType=(int)myevent[0];

            // The dragged item takes the target's SlotID. It is not equipped afterwards, whichever
            // grid it came from.
            mActiveDragItem.SlotID = iSlotID;
            mActiveDragItem.BankSlotID =0;

            mActiveDragItem.IsEquipped=false;
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));
        }
        else
        {
            // Indices 2 and 3 of myevent hold the target grid and slot, and index 0 holds the
            // source grid, as ReceiveItemMove also reads them.
            mActiveDragItem.iSlotType = (int)myevent[2]; // form order
            mActiveDragItem.SlotID = (int)myevent[3];
            mActiveDragItem.BankSlotID = 0;
            mActiveDragItem.IsEquipped = false;
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));
        }        		
    }

    /// <summary>
    /// Refreshes the avatar preview before updating the list, so the preview does not wait for the
    /// list bookkeeping.
    /// </summary>
    private void ToEquipMove(cnEvent myevent)
    {

        // The preview is restyled before any list change.
        AvatarClothes();
        
        if (ToSlotItem != null)
        {
            Logger.Log("ToEquipMove mActiveDragItem.SlotID "+mActiveDragItem.SlotID);
            int iSlotID = ToSlotItem.SlotID;

            // The occupant moves into the slot the dragged item left.
            ToSlotItem.SlotID = mActiveDragItem.SlotID;
            // An occupant that came from a non-equip grid goes back to that grid unequipped. An
            // occupant swapped within the equip grid stays equipped.
            if ((int)myevent[0] !=(int)eSlotType.eSlotType_Equip )
            {
                ToSlotItem.iSlotType=(int)myevent[0];
                ToSlotItem.IsEquipped=false;
            }

            mActiveDragItem.SlotID = iSlotID;
            mActiveDragItem.BankSlotID =0;
            // The dragged item always ends up as an equipped entry in the equip grid.
            mActiveDragItem.IsEquipped=true;
            mActiveDragItem.iSlotType = (int)eSlotType.eSlotType_Equip;

            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));
        }
        else
        {
            // With an empty target, the slot comes from index 3 of the event.
            mActiveDragItem.SlotID = (int)myevent[3];
            mActiveDragItem.BankSlotID = 0;
            mActiveDragItem.IsEquipped = true;
            mActiveDragItem.iSlotType = (int)eSlotType.eSlotType_Equip;

            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));
        }
    }

    /// <summary>
    /// Applies a finished move. If either end was the equip grid, the preview avatar is restyled;
    /// then the current mode's lists are rebuilt.
    /// </summary>
    private void ReceiveItemMove(cnEvent myevent)
    {
        // Index 0 is the source grid and index 2 the target grid.
        if ((int)myevent[0] == (int)eSlotType.eSlotType_Equip || (int)myevent[2] == (int)eSlotType.eSlotType_Equip)
        {
            AvatarClothes();
            SetAnimation();
        }

        // Rebuilding from the user container's slot arrays replaces any local changes made during
        // the drag.
        ReceiveInitSlot(null);

        PlayerInventoryItem mClear = null;
        mActiveDragItem = mClear;
        mClickItem = mClear;
    }

    /// <summary>
    /// A delete result only needs a list rebuild for the current mode.
    /// </summary>
    private void ReceiveDeleteItem(cnEvent myevent)
    {
        ReceiveInitSlot(null);
    }
    /// <summary>
    /// Acts on a single click of mClickItem. Depending on its grid and InvenMode, it opens a nano
    /// popup, sells at once in vendor mode, equips or uses in equip mode, opens store popups,
    /// detaches combine items, or attaches and detaches enchant items.
    /// </summary>
    private void OneClickItem()
    {
        // A click on a quick-slot item does nothing.
        if (mClickItem.iQuickSlot > 0)
        {
        }
        else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_NanoInven)
        {
            // A nano of the nano tab opens its popup: the owned nano's (its powers, and at a nano
            // station its equip and tune buttons), or the locked one's for a nano not owned (iOpt -1).
            nanoMachine.OnNanoIconClicked(mClickItem, InvenMode);
            PopupWindow(mClickItem.iOpt == -1 ? sWindowType.eWindowType_NextNano : sWindowType.eWindowType_Nano);
        }
        else if (InvenMode == GUIMode.eGui_Vendor)
        {
            // In vendor mode, clicking an inventory item sells one unit right away.
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {
                // SEND_TO_ELEMENT function 4 takes item ID, type, inventory slot and count; here
                // the count is 1.
                cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
                cnEvent.SendEvent(myevent, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.SlotID, 1);              
            }
        }
        else
        {
            if (InvenMode == GUIMode.eGui_Equip)
            {
                if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
                {
                    int iType = (int)mClickItem.ItemType;
                    // Chests are opened through the use event after the starter-zone and level
                    // checks. A failed check ignores the click without a message.
                    if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
                    {
                        ChestItemElement ChestItem = (ChestItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChestItemTable, 0, mClickItem.iID);
                        // check starter enable
                        if (UserContainer.IsInTrainingGrounds())
                        {

                            if (ChestItem.m_iStarterZoneEnabled == 0)
                            {

                                return;
                            }
                        }
                        // Chests open only at or above the required level.
                        if (baseStatus.iLevel >= ChestItem.m_iLevelRequirement)
                        {
                            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
                            cnEvent.SendEvent(myevent, mClickItem.SlotID, 0);
                        }
                    }
                    else
                    {
                        // The table row is found through the live inventory slot's table ID rather
                        // than the entry's iID.
                        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);

                        cnEvent.SendEvent(myevent, (int)eItemLocation.eIL_Inven, 0, mClickItem.SlotID);
                        OCSlotEntity slot= (OCSlotEntity)(myevent[0]);
                        if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                        {
                            

                            cnEvent _myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                            cnEvent.SendEvent(_myevent, TableContainer.TableObject.GeneralItemTable);
                            GeneralItemTableScript generaltable = (GeneralItemTableScript)(_myevent[0]);

                            // Row set 0 of the general table, read through GetTable and then
                            // GetAt.
                            GeneralItemElement element = (GeneralItemElement)(object)generaltable.GetAt(0,slot.Item.iItemTableID);
                            // check starter enable
                            if (UserContainer.IsInTrainingGrounds())
                            {

                                if (element.m_iStarterZoneEnabled == 0)
                                {
                                    
                                    return;
                                }
                            }
                            if (baseStatus.iLevel >= element.m_iLevelRequirement)
                            {
                                // These general item types are used directly. Types 11 to 14 are
                                // boosts that ask for confirmation before overwriting.
                                if (element.m_iItemType == 4 || element.m_iItemType == 5 ||
                                    element.m_iItemType == 8 || element.m_iItemType == 7 || element.m_iItemType == 9)
                                {
                                    // call event for item usage
                                    cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
                                    cnEvent.SendEvent(myEvent, mClickItem.SlotID,0);
                                   
                                
                                }
                                else if (element.m_iItemType == 11 || element.m_iItemType == 12 || element.m_iItemType == 13 || element.m_iItemType == 14)
                                {
                                    Logger.Log("=================");
                                    Logger.Log(element.m_iItemType.ToString() + " " + UserContainer.ms_userContainer.IsQuestBoostActive() + " " + UserContainer.ms_userContainer.IsDropBoostActive() + " " + UserContainer.ms_userContainer.IsRaceBoostActive());
                                    // mConfirmItem is set before the type checks below, for every
                                    // boost type.
                                    mConfirmItem = mClickItem;
                                    // The callback uses mConfirmItem rather than mClickItem, so it
                                    // still works after the click item changes.
                                    ConfirmCallbackFunction func = delegate()
                                    {
                                        cnEvent useEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
                                        cnEvent.SendEvent(useEvent, mConfirmItem.SlotID, 0);
                                    };
                                    // Boost types 13, 11 and 12 each clash only with their own
                                    // kind: Quest, Drop and Race boosts.
                                    if (UserContainer.ms_userContainer.IsQuestBoostActive() && element.m_iItemType == 13)
                                    {
                                        ConfirmDialogText = "You already have a Quest Boost active. Would you like to overwrite it?";
                                        ConfirmCallback = func;
                                        PopupWindow(sWindowType.eWindowType_UseConfirm);
                                    }
                                    else if (UserContainer.ms_userContainer.IsDropBoostActive() && element.m_iItemType == 11)
                                    {
                                        ConfirmDialogText = "You already have a Drop Boost active. Would you like to overwrite it?";
                                        ConfirmCallback = func;
                                        PopupWindow(sWindowType.eWindowType_UseConfirm);
                                    }
                                    else if (UserContainer.ms_userContainer.IsRaceBoostActive() && element.m_iItemType == 12)
                                    {
                                        ConfirmDialogText = "You already have a Race Boost active. Would you like to overwrite it?";
                                        ConfirmCallback = func;
                                        PopupWindow(sWindowType.eWindowType_UseConfirm);
                                    }
                                    else
                                    {
                                        // Type 14 asks for confirmation if any boost is active.
                                        // When none is, it is used directly.
                                        if (element.m_iItemType == 14)
                                        {
                                            if (UserContainer.ms_userContainer.IsQuestBoostActive() || UserContainer.ms_userContainer.IsDropBoostActive() || UserContainer.ms_userContainer.IsRaceBoostActive())
                                            {
                                                ConfirmDialogText = "You already have one or more boosts active. Are you sure you want to overwrite them?";
                                                ConfirmCallback = func;
                                                PopupWindow(sWindowType.eWindowType_UseConfirm);
                                                return;
                                            }
                                        }
                                        // With no clashing boost, the item is used at once.
                                        cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
                                        cnEvent.SendEvent(myEvent, mClickItem.SlotID, 0);
                                    }
                                }
                            }
                        }
                        else
                        {

                            // iType was set from the item type above. Vehicles switch to
                            // EQUIP_SLOT_VEHICLE; other equipment goes to the slot equal to its
                            // type.
                            if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                                iType = (int)csDefines.EQUIP_SLOT_VEHICLE;

                            // When EnableEquip refuses, the click does nothing.
                            if (EnableEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber))
                            {
                                cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);

                                cnEvent.SendEvent(myEvent, (int)eItemLocation.eIL_Inven, mClickItem.SlotID
                                     , (int)eItemLocation.eIL_Equip, iType, mClickItem);
                            }
                        }
                    }
                   
                }
            }
            else if (InvenMode == GUIMode.eGui_Store)
            {
                // Store mode: untradable items show a message; tradable inventory items and store
                // entries open a PopupControll popup.
                cnItemDisplayInfo info = new cnItemDisplayInfo();
                
                // The trade check compares cnItemDisplayInfo.Trade with the localized "Not
                // tradable" text, so it depends on that string matching exactly.
                info.SetData((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);

                // Items that cannot be traded show message 176 with their icon.
                if (info.Trade == TextManager.GetStr("Not tradable"))
                {
                    cnSystemMessageElement iCount = cnSystemMessageManager.SendSystemMessageBox(null, 176);
                    iCount.IconTexture = info.Icon;

                    return;
                }
		
                if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
                {
                    int iTaros = (int)mClickItem.ItemType;

                    if ((int)mClickItem.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
                    {
                        // Every store popup passes the mode, the grid, a rect of (-1, -1, 0, 0),
                        // the number 7, and the item, ownstatus and this script.
                        PopupControll.Popup((int)InvenMode, mClickItem.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[] { mClickItem, ownstatus, this });
                    }
                    else if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                    {
                        PopupControll.Popup((int)InvenMode, mClickItem.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[] { mClickItem, ownstatus, this });
                    }
                }
                else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Store)
                {
                    PopupControll.Popup((int)InvenMode, mClickItem.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[] { mClickItem, ownstatus, this });
                }
                else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_UserStore)
                {
                    PopupControll.Popup((int)InvenMode, mClickItem.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[] { mClickItem, ownstatus, this });
                }
            }
            else if (InvenMode == GUIMode.eGui_Combi)
            {
                // Combine mode: clicking a combine slot returns its item to the inventory, and
                // clicking an equipped item opens a popup.
                if (mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiStat ||
                    mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiLook)
                {
                    DetachCombiItem(mClickItem, mClickItem.iSlotType);
                }
                else
                {
                    if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Equip)
                    {
                        PopupControll.Popup((int)InvenMode, mClickItem.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[] { mClickItem, ownstatus, this});
                    }
                    else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
                    {
                        
                    }
                }
            }
            else if (InvenMode == GUIMode.eGui_Enchant)
            {
                if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Enchant ||
                    mClickItem.iSlotType == (int)eSlotType.eSlotType_EnchantHelp1 ||
                    mClickItem.iSlotType == (int)eSlotType.eSlotType_WpnRaw ||
                    mClickItem.iSlotType == (int)eSlotType.eSlotType_EnchantHelp2 ||
                    mClickItem.iSlotType == (int)eSlotType.eSlotType_ArmorRaw)
                {
                    // Enchant mode: clicking any enchant slot returns its item to the inventory.
                    DetachEnchantItem(mClickItem, mClickItem.iSlotType);
                }
                else
                {
                    if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
                    {
                        // An inventory click tries the main enchant slot, and AttachEnchantItem
                        // rejects anything that is not a weapon or armor.
                        AttachEnchantItem(mClickItem, (int)eSlotType.eSlotType_Enchant);
                        
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called when an item is dropped on an inventory slot. The action depends on the grid the item
    /// came from.
    /// </summary>
    private void PutItemInEquipmentSlot(PlayerInventoryItem mPlayerInvItem, int mNewSlotID, Rect mDropSlotRect)
    {
        // The new slot ID is copied to a local so the Find lambda below captures that copy.
        int iNewSlotID = mNewSlotID;
        
        // The occupant of the target inventory slot, if there is one.
        PlayerInventoryItem pNew = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Inventory && PII.SlotID == iNewSlotID));
        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;

        // Dropping an item back on its own slot only plays the drop animation and sends nothing.
        if (pNew != null && pNew == mPlayerInvItem)
        {
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));

        }
        else
        {
            // Recorded so ToMove can swap the two items if it is called.
            ToSlotItem = pNew;

            int iFunc = -1;

            // Only Equip and Bank modes allow rearranging inside the inventory. In every other
            // mode iFunc stays -1, so the inventory-to-inventory branch is skipped.
            switch (InvenMode)
            {
                case GUIMode.eGui_Equip:
                    iFunc = 1;
                    break;
                case GUIMode.eGui_Bank:
                    iFunc = 1;
                    break;
                case GUIMode.eGui_Trade:
                    break;
                case GUIMode.eGui_Vendor:
                    break;
                case GUIMode.eGui_Email:
                    break;
            }
            // Moving within the inventory sends function iFunc with source and target inventory
            // slots.
            if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Inventory && iFunc >= 0)
            {
                cnEvent mEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, iFunc);
                cnEvent.SendEvent(mEvent, (int)eItemLocation.eIL_Inven, mPlayerInvItem.SlotID, (int)eItemLocation.eIL_Inven, iNewSlotID, mPlayerInvItem);
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Bank)
            {
                // Bank items can be dropped into the inventory in any mode, into the exact slot
                // they were dropped on.
                cnEvent mEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                cnEvent.SendEvent(mEvent, (int)eItemLocation.eIL_Bank, mPlayerInvItem.SlotID, (int)eItemLocation.eIL_Inven, iNewSlotID, mPlayerInvItem);
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Equip)
            {
                if (InvenMode == GUIMode.eGui_Combi)
                {
                    // Combine mode forbids unequipping by drop and shows message 258.
                    cnSystemMessageManager.SendSystemMessageBox(null, 258);
                }
                else
                {
                    // Unequipping never swaps. The item goes to the first free inventory slot that
                    // the event returns, not to the slot it was dropped on. -1 means the inventory
                    // is full.
                    ToSlotItem = null;

                    cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                    cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0);
                    int iSlot = (int)myevent1[0];
                    if (iSlot > -1)
                    {
                        cnEvent mEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                        cnEvent.SendEvent(mEvent, (int)eItemLocation.eIL_Equip, mPlayerInvItem.SlotID, (int)eItemLocation.eIL_Inven, iSlot, mPlayerInvItem);
                    }
                }
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_SendEmail)
            {
                // An outgoing mail attachment dragged back is detached locally with its whole
                // count, and nothing is sent.
                AttachMailItem(mPlayerInvItem, mPlayerInvItem.iOpt, 0,false);
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_RecEmail)
            {
                // Received mail never swaps, so the occupant is forgotten.
                ToSlotItem = null;

                cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0);
                int iSlot = (int)myevent1[0];
                if (iSlot > -1)
                {
                    // Function 15 takes the mail slot and the first free inventory slot.
                    cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 15);
                    cnEvent.SendEvent(myEvent, (int)mPlayerInvItem.SlotID, iSlot);
                }
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Pc2pc)
            {
                // Taking back one's own trade item needs a free inventory slot. With none free,
                // message 175 is shown instead.
                cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0);
                int iSlot = (int)myevent1[0];
                if (iSlot > -1)
                {
                    //send buy packet
                    cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 5);
                    // The ID and slot type are narrowed to short for this event.
                    cnEvent.SendEvent(myEvent, (short)mPlayerInvItem.iID, (short)mPlayerInvItem.iSlotType, mPlayerInvItem.iOpt,mPlayerInvItem.SlotID );

                }
                else
                {
                    // call system message box ...
                    cnSystemMessageManager.SendSystemMessageBox(null, 175);
                }
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_CombiStat ||
                mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_CombiLook)
            {
                // A combine slot item returns to the inventory locally.
                DetachCombiItem(mPlayerInvItem, mPlayerInvItem.iSlotType);
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Quick)
            {
                // Function 5 sets quick slot SlotID to the given type and item ID.
                cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 5);
                // A zero type and zero ID clear the quick slot that was dragged out.
                cnEvent.SendEvent(myEvent,mPlayerInvItem.SlotID, (short)0, (short)0);
            }
            else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Enchant ||
                mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_EnchantHelp1 ||
                mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_WpnRaw ||
                mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_EnchantHelp2 ||
                mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_ArmorRaw)
            {
                // An enchant slot item returns to the inventory locally.
                DetachEnchantItem(mPlayerInvItem, mPlayerInvItem.iSlotType);
            }
        }
		
	}

    /// <summary>
    /// Drops on a bank slot. Anything not from the inventory is treated as a bank-to-bank move.
    /// </summary>
    private void PutItemInBankSlot(PlayerInventoryItem mPlayerInvItem, int mNewBankSlotID, Rect mDropSlotRect)
    {
        // The new slot ID is copied to a local so the Find lambda below captures it.
        int iNewSlotID = mNewBankSlotID;
        
        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;

        // The occupant of the target bank slot, if there is one.
        PlayerInventoryItem pNew = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Bank && PII.SlotID == iNewSlotID));
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);


        // Dropping a bank item back on its own slot only plays the animation.
        if (pNew != null && pNew == mPlayerInvItem)
        {
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));

        }
        else
        {
            ToSlotItem = pNew;

            if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {
                Logger.Log("From Type " + mPlayerInvItem.iSlotType+ " SlotID "+mPlayerInvItem.SlotID+ "To Type " +eSlotType.eSlotType_Bank+ " SlotID "+iNewSlotID);
                // Inventory to bank goes to the exact bank slot it was dropped on.
                cnEvent.SendEvent(ev, (int)eItemLocation.eIL_Inven, mPlayerInvItem.SlotID, (int)eItemLocation.eIL_Bank, iNewSlotID, mPlayerInvItem);
            }
            else
            {
                // ev is rebuilt with the same function before the bank-to-bank send.
                ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                cnEvent.SendEvent(ev, (int)eItemLocation.eIL_Bank, mPlayerInvItem.SlotID, (int)eItemLocation.eIL_Bank, iNewSlotID, mPlayerInvItem);           
            }
        }
    }

    /// <summary>
    /// Handles drops on an equip slot. mItemType is that slot's body part and becomes the equip
    /// slot number.
    /// </summary>
    private void PutItemInEquipSlot(PlayerInventoryItem mPlayerInvItem, sItemType mItemType, Rect mDropSlotRect)
    {
		// Vehicles change this below to EQUIP_SLOT_VEHICLE.
		int iSlot = (int)mItemType;

        // Combine mode forbids equipping by drop and shows message 259.
        if (InvenMode == GUIMode.eGui_Combi)
        {
            cnSystemMessageManager.SendSystemMessageBox(null, 259);

            return;
        }

        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;
		
		// Only an equipped item already in the target equip slot counts as the occupant.
		PlayerInventoryItem pNew = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Equip && PII.IsEquipped && PII.SlotID == (int)iSlot));

		// The log line records which part was targeted.
		Logger.Log("PutItemInEquipSlot "+mItemType);
		if (pNew != null && pNew == mPlayerInvItem)
		{
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));
        }
		else
		{
			// From the inventory, EnableEquip checks the dragged item's own type and requirements
			// before the move is sent.
			if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {

                    cnEvent Itemevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);

                    if (mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                        iSlot = (int)csDefines.EQUIP_SLOT_VEHICLE;

                    ToSlotItem = pNew;
                    // When the check fails, nothing is sent and no animation plays.
                    if (EnableEquip((int)mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, mPlayerInvItem.serialNumber))
                    {
                        Logger.Log("iSlot " + iSlot + " mItemType " + mItemType);
                        cnEvent.SendEvent(Itemevent, (int)eItemLocation.eIL_Inven, mPlayerInvItem.SlotID, 0, iSlot, mPlayerInvItem);
                    }
			}
			else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Equip)
			{
				// set to swap item
				ToSlotItem = pNew;

				// Swaps between equip slots 0 and 7. The check uses the occupant's item, so
				// ToSlotItem must be non-null here or this throws.
				if(EnableEquip((int)mItemType,ToSlotItem.iID,ToSlotItem.iOpt,ToSlotItem.serialNumber))
				{
					// Slot 0 moves to slot 7.
					if(mPlayerInvItem.SlotID==0) // equip to wrist
					{
                        cnEvent Itemevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);

						// Destination location 0, slot 7.
						cnEvent.SendEvent(Itemevent,(int)eItemLocation.eIL_Equip, mPlayerInvItem.SlotID,  0,7, mPlayerInvItem);
					}

					// Slot 7 moves to slot 0. Because the first branch has already run, only an
					// item that started in slot 7 takes this path.
					if(mPlayerInvItem.SlotID==7) // wrist to equip
					{    
                        cnEvent Itemevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);

                        // Destination location 0, slot 0.
                        cnEvent.SendEvent(Itemevent, (int)eItemLocation.eIL_Equip, mPlayerInvItem.SlotID, 0, 0, mPlayerInvItem);
					}
				}
			}
		}
    }
    /// <summary>
    /// Adds an inventory item to one's own trade grid. The item goes to the first free of five
    /// trade slots, whatever slot it was dropped on.
    /// </summary>
    private void PutItemInPc2pcSlot(PlayerInventoryItem mPlayerInvItem, int mNewPc2pcSlotID, Rect mDropSlotRect)
    {
        Logger.Log("PutItemInPc2pcSlot");
        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;
        
        //find for pc2trade item
        PlayerInventoryItem cP = null;
        int iSlot = 0;
        // Looks for the first free trade slot among five. The literal 8 is used as the slot type
        // for this search.
        for (iSlot = 0; iSlot < 5; iSlot++)
        {
            cP = PlayerInventoryList.Find(PII => (PII.iSlotType == 8 && PII.SlotID == iSlot));
            if (cP == null)
                break;
        }

        // If all five trade slots are in use, the drop is ignored.
        if (iSlot >= 5) //full 
            return;


        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);

        // Items not from the inventory only play the drop animation.
        if (mPlayerInvItem.iSlotType != (int)eSlotType.eSlotType_Inventory)
        {
            // call event here..animations
            Logger.Log("mPlayerInvItem.iSlotType != (int)eSlotType.eSlotType_Inventory");
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));
        }
        else
        {
            if (mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                cnItemDisplayInfo info = new cnItemDisplayInfo();

                // Tradability of a stackable item is checked with option 1, not with its stack
                // count.
                info.SetData((int)mPlayerInvItem.ItemType, mPlayerInvItem.iID, 1);

                if (info.Trade == TextManager.GetStr("Not tradable"))
                {
                    cnSystemMessageElement iCount = cnSystemMessageManager.SendSystemMessageBox(null, 176);
                    iCount.IconTexture = info.Icon;
                    return;
                }
                // Tradable general items open a PopupControll popup instead of being registered at
                // once.
                Logger.Log("PutItemInPc2pcSlot general");
                //item slot empty or duplicate
                PopupControll.Popup((int)InvenMode, mPlayerInvItem.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[] { mPlayerInvItem, ownstatus, this });
            }
            else if ((int)mPlayerInvItem.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General || 
                mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
            {
                cnItemDisplayInfo info = new cnItemDisplayInfo();

                info.SetData((int)mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt);

                if (info.Trade == TextManager.GetStr("Not tradable"))
                {
                    cnSystemMessageElement iCount = cnSystemMessageManager.SendSystemMessageBox(null, 176);
                    iCount.IconTexture = info.Icon;
                    return;
                }
                // cP is null at this point, because the loop above stopped on a free slot.
                ToSlotItem = cP;

                Logger.Log("PutItemInPc2pcSlot " + mNewPc2pcSlotID);
                if (cP == null)
                {
                    Logger.Log("PutItemInPc2pcSlot " + mNewPc2pcSlotID);
                    // Function 0 takes inventory slot, item ID, type, option word and the free
                    // trade slot.
                    cnEvent.SendEvent(ev, mPlayerInvItem.SlotID, mPlayerInvItem.iID, (int)mPlayerInvItem.ItemType, mPlayerInvItem.iOpt, iSlot);
                }
            }
        }
    }
    /// <summary>
    /// Attaches an inventory item to outgoing mail after checking that it may be mailed and that a
    /// mail slot is free.
    /// </summary>
    private void PutItemInEmailSlot(PlayerInventoryItem mPlayerInvItem, int mNewSlotID, Rect mDropSlotRect)
    {
        int iNewSlotID = mNewSlotID;

        PlayerInventoryItem pNew = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_SendEmail && PII.SlotID == iNewSlotID));
        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;

        cnEvent ev;

        Logger.Log("PutItemInEmailSlot ");
        if (pNew != null && pNew == mPlayerInvItem)
        {
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));

        }
        else
        {
            // iAvail ends up as the mailable flag that decides the attach below.
            int iAvail = 0;

            // ev is a table-data request, reused for the lookups that follow.
            ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);

			// Chests can never be attached to mail.
			if(mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
				return;

            ItemElement element;
			// General items are checked twice: first for type 3, then for the tradable flag.
			if (mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
			{
				ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
				cnEvent.SendEvent(ev, (int)TableContainer.TableObject.GeneralItemTable, 0, mPlayerInvItem.iID);
				GeneralItemElement item_element = (GeneralItemElement)ev[0];
				// General items of type 3 cannot be mailed.
				if (item_element.m_iItemType == 3)
					return;

				// The second lookup reads m_iTradeAble through the general table's Data row type.
				cnEvent.SendEvent(ev, AvatarUtil.ItemTypeToTableType((int)mPlayerInvItem.ItemType), GeneralItemTableScript.Type.Data, mPlayerInvItem.iID);
                GeneralItemElement general_element = (GeneralItemElement)ev[0];
				iAvail = general_element.m_iTradeAble;
			}
			
			else if ((int)mPlayerInvItem.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
			{
				// Equipment reads m_iTradeAble from its own table, chosen by type.
				cnEvent.SendEvent(ev, AvatarUtil.ItemTypeToTableType((int)mPlayerInvItem.ItemType), EquipmentItemTableScript.Type.Data, mPlayerInvItem.iID);
                element = (ItemElement)ev[0];
                iAvail = element.m_iTradeAble;

                // A combined equipment item, with nonzero high 16 bits, can never be mailed when
                // combining is enabled.
                if (localized.combine == eCombine.eUse)
                    if ((mPlayerInvItem.iOpt >> 16 & 0xffff) > 0)
                        iAvail = 0;

                // Checked after the combine rule, so an item with any low 16 bits set is made
                // mailable again even if it was combined.
                if (localized.korEnchant == eKorEnchant.eUse)
                    if ((mPlayerInvItem.iOpt & 0xffff) > 0)
                        iAvail = 1;
			}
			else
				return;
			
			// When iAvail is 0, the player sees a system message and nothing is attached.
			if (iAvail == 0) 
			{
                cnSystemMessageManager.SendSystemMessageBox(null, 177);
				return;
			}

            // iSlotNum counts the current attachments, and iSlotBits marks their positions.
            int iSlotNum = 0;
            int iSlotBits = 0;

            // Only SendEmail entries are counted; received mail uses its own slot type.
            foreach (PlayerInventoryItem PII in PlayerInventoryList)
            {
                if (PII.iSlotType == (int)eSlotType.eSlotType_SendEmail)
                {
                    iSlotNum++;
                    // Builds a bitmask of occupied mail attachment slots: slot index n sets bit
                    // n+1, so attachments in slots 0 and 2 give 2 + 8 = 10. The & 0x1f keeps the
                    // shift within 0..31.
                    iSlotBits += 1 << ((PII.BankSlotID+1) & 0x1f);
                }
            }

            // At most four attachments per mail, and only items coming from the inventory can be
            // attached here.
            if (iSlotNum < 4 && mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {
                //from inventory to mail
                for (int i = 1; i < 5; i++)
                {
                    // Bits 1..4 stand for mail slots 0..3. The first clear bit picks the lowest
                    // free slot, so with mask 10 the item goes to slot 1.
                    if ((iSlotBits & (1 << i)) == 0)
                    {
                        Logger.Log("slot num "+(i - 1));
                        // The whole stack is attached, because the item's iOpt is passed as the
                        // count.
                        AttachMailItem(mPlayerInvItem, mPlayerInvItem.iOpt, i - 1, true);            
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Assigns general items to quick slots through SEND_TO_ELEMENT function 5 with quick slot,
    /// type and item ID. Other drops are ignored.
    /// </summary>
    private void PutItemInQuickSlot(PlayerInventoryItem mPlayerInvItem, int mNewSlotID, Rect mDropSlotRect)
    {
        int iNewSlotID = mNewSlotID;

        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;

        // One event object serves both sends in the quick-to-quick case.
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 5);
        Logger.Log("PutItemInQuickSlot mNewSlotId "+iNewSlotID);
        // Only general items from the inventory or another quick slot qualify.
        if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Inventory
            && mPlayerInvItem.ItemType == sItemType.eItemType_General)
        {
            Logger.Log("mNewSlotID "+iNewSlotID);
            // Assigns a general inventory item to a quick slot by item ID, not by inventory slot.
            cnEvent.SendEvent(ev, iNewSlotID, (short)InventoryManagerScript.sItemType.eItemType_General,(short)mPlayerInvItem.iID);
        }
        else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Quick
            && mPlayerInvItem.ItemType == sItemType.eItemType_General)
        {   
            // Moving between quick slots clears the old slot first, then fills the new one.
            cnEvent.SendEvent(ev, mPlayerInvItem.SlotID, 0, 0);
            // The new slot gets the same item ID.
            cnEvent.SendEvent(ev, iNewSlotID, (short)InventoryManagerScript.sItemType.eItemType_General, (short)mPlayerInvItem.iID);
        }

    }
    /// <summary>
    /// Moves an item between the inventory and the outgoing mail slots in the local list only. With
    /// bAttach true, the item goes into mail slot iSlot (stored in BankSlotID).
    /// </summary>
    public void AttachMailItem(PlayerInventoryItem mPlayerInvItem,int iOpt,int iSlot,bool bAttach)
    {
        // Attaching copies the item into the SendEmail grid; detaching (bAttach false) puts it
        // back in the inventory.
        if (bAttach)
        {
            if (mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                // The mail entry keeps the inventory SlotID so a detach can return it to the same
                // slot.
                PlayerInventoryItem cP = new PlayerInventoryItem((int)eSlotType.eSlotType_SendEmail, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, iOpt, false);
                cP.BankSlotID = iSlot;
                PlayerInventoryList.Add(cP);
                // iOpt is the stack count for general items. Sending 3 of 5 leaves 2 in the
                // inventory. Sending the whole stack or more removes the inventory entry.
                if (mPlayerInvItem.iOpt <= iOpt)
                {
                    PlayerInventoryList.Remove(mPlayerInvItem);
                }
                else
                {
                    mPlayerInvItem.iOpt -= iOpt;
                }
            }
            else
            {
                // Equipment moves whole: the mail copy takes its option word and the inventory
                // entry is removed.
                PlayerInventoryItem cP = new PlayerInventoryItem((int)eSlotType.eSlotType_SendEmail, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
                cP.BankSlotID = iSlot;
                PlayerInventoryList.Add(cP);
                PlayerInventoryList.Remove(mPlayerInvItem);
            }
        }
        else
        {
            // On detach, general items merge by count and equipment returns whole.
            if (mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                PlayerInventoryItem cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Inventory && PII.SlotID == mPlayerInvItem.SlotID));
                // On detach, the count merges back into the inventory entry at the same slot if
                // there is one. Otherwise a new entry is created with iOpt units.
                if (cP == null)
                {
                    PlayerInventoryItem mP = new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, iOpt, false);
                    mP.BankSlotID = 0;
                    PlayerInventoryList.Add(mP);
                }
                else
                {
                    cP.iOpt += mPlayerInvItem.iOpt;
                }
                PlayerInventoryList.Remove(mPlayerInvItem);
            }
            else
            {
                // Equipment comes back as a new inventory entry at its old SlotID.
                PlayerInventoryItem cP = new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
                cP.BankSlotID = 0;
                PlayerInventoryList.Add(cP);
                PlayerInventoryList.Remove(mPlayerInvItem);
            }
        }        
    }
    /// <summary>
    /// Store slots work like mail slots. BankSlotID holds the store position and iTaros holds the
    /// price. Inventory data is read straight from the live slot array, so iInvSlot must be a valid
    /// slot index.
    /// </summary>
    public void AttachStoreItem(sItemBase itembase,int iInvSlot,int iStoreSlot,int iTaros,bool bAttach)
    {
        // Live inventory slots supply the time limit, serial, icon and table ID for a new store
        // entry.
        OCSlotEntity[] slots = null;
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 1);

        cnEvent.SendEvent(ev, (int)eItemLocation.eIL_Inven, 0);
        slots = (OCSlotEntity[])ev[0];

        // With bAttach true an inventory item goes to store position iStoreSlot; with false the
        // store entry at that position returns to the inventory.
        if (bAttach)
        {
            if (itembase.iType == (int)sItemType.eItemType_General)
            {
               
                // The store entry takes itembase.iOpt, the count put up for sale.
                PlayerInventoryItem cP = new PlayerInventoryItem((int)eSlotType.eSlotType_Store, iInvSlot, "", slots[iInvSlot].Item.iItemTimeLimit, slots[iInvSlot].Item.iSerial,(Texture2D)(object)slots[iInvSlot].pIconImage, (sItemType)slots[iInvSlot].Item.iItemType, slots[iInvSlot].Item.iItemTableID, itembase.iOpt, false);
                cP.BankSlotID = iStoreSlot;
                cP.iTaros = iTaros;
                PlayerInventoryList.Add(cP);
                PlayerInventoryItem cP2 = PlayerInventoryList.Find(PII => PII.iSlotType == (int)eSlotType.eSlotType_Inventory && PII.SlotID == iInvSlot);
                
                // Same stack split as mail: a partial stack lowers the inventory count, and a full
                // stack removes the entry.
                if(cP2.iOpt <= itembase.iOpt)
                {
                    PlayerInventoryList.Remove(cP2);
                }
                else
                {
                    cP2.iOpt -= itembase.iOpt;
                }
            }
            else
            {
                PlayerInventoryItem cP = new PlayerInventoryItem((int)eSlotType.eSlotType_Store, iInvSlot, "", slots[iInvSlot].Item.iItemTimeLimit, slots[iInvSlot].Item.iSerial,(Texture2D)(object)slots[iInvSlot].pIconImage, (sItemType)slots[iInvSlot].Item.iItemType, slots[iInvSlot].Item.iItemTableID, itembase.iOpt, false);

                cP.BankSlotID = iStoreSlot;
                cP.iTaros = iTaros;
                PlayerInventoryList.Add(cP);

                PlayerInventoryItem cP2 = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Inventory && PII.SlotID == iInvSlot));

                PlayerInventoryList.Remove(cP2);
            }
        }
        else
        {
            //attach to normal store
            PlayerInventoryItem cP = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Store && PII.BankSlotID == iStoreSlot));

            // General items merge back by count. For example, 3 in the store and 2 in the
            // inventory give 5.
            if (cP.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                PlayerInventoryItem cP2 = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Inventory && PII.SlotID == cP.SlotID));
                // If the inventory slot is empty, the store entry simply becomes an inventory
                // entry again, keeping its BankSlotID.
                if (cP2 == null)
                {
                    cP.iSlotType = (int)eSlotType.eSlotType_Inventory;
                }
                else
                {
                    cP2.iOpt += cP.iOpt;
                    PlayerInventoryList.Remove(cP);
                }
            }
            else
            {
                // Equipment comes back as a new inventory entry at its old SlotID.
                PlayerInventoryItem cP2 = new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, cP.SlotID, "", cP.iTimeLimit, cP.serialNumber.Bits, cP.icon, cP.ItemType, cP.iID, cP.iOpt, false);
                cP2.BankSlotID = 0;
                PlayerInventoryList.Add(cP2);
                PlayerInventoryList.Remove(cP);
            }
        }

    }
    /// <summary>
    /// Lets panel code make a vendor item the click item and open its PopupControll popup.
    /// </summary>
    public void VendorClickItem(PlayerInventoryItem item)
    {
        mClickItem= item;
        PopupControll.Popup((int)InvenMode, item.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[]{item,ownstatus,this});
    }
	/// <summary>
	/// Same as VendorClickItem, with a fourth popup argument of 1.
	/// </summary>
	public void StoreClickItem(PlayerInventoryItem item)
	{
        mClickItem = item;
        PopupControll.Popup((int)InvenMode, item.iSlotType, new Rect(-1, -1, 0, 0), 7, new System.Object[] { item, ownstatus, this,1 });
	}

    /// <summary>
    /// Draws the try-on camera into the given GUI rect through AvatarUtil.DrawCamera.
    /// </summary>
    public void RenderTryOn(Rect ownposition)
    {
        AvatarUtil.DrawCamera(ownposition, cmTryOn);

    }
	/// <summary>
	/// Draws the preview avatar camera that AvatarClothes aimed.
	/// </summary>
	public void RenderCharactor(Rect ownposition)
	{
        AvatarUtil.DrawCamera(ownposition,cmOwnAvatar);
	}

	/// <summary>
	/// Draws only the nano cameras whose objects NanoClothes activated, one rect per carried slot.
	/// </summary>
	public void RenderClothes(Rect nano1,Rect nano2,Rect nano3)
	{        
        if (cmNano[0].gameObject.active)
        {
            AvatarUtil.DrawCamera(nano1, cmNano[0]);
        }
        if (cmNano[1].gameObject.active)
        {
            AvatarUtil.DrawCamera(nano2, cmNano[1]);
        }
        if (cmNano[2].gameObject.active)
        {
            AvatarUtil.DrawCamera(nano3, cmNano[2]);
        }
	}
    
    /// <summary>
    /// Same drawing as RenderClothes, called from the nano machine screen.
    /// </summary>
    public void RenderNanoMachine(Rect nano1, Rect nano2, Rect nano3)
    {
        if (cmNano[0].gameObject.active)
        {
            AvatarUtil.DrawCamera(nano1, cmNano[0]);
        }
        if (cmNano[1].gameObject.active)
        {
            AvatarUtil.DrawCamera(nano2, cmNano[1]);
        }
        if (cmNano[2].gameObject.active)
        {
            AvatarUtil.DrawCamera(nano3, cmNano[2]);
        }
    }
	/// <summary>
	/// Draws the NPC camera that SetNpc aimed.
	/// </summary>
	public void RenderVendorNpc(Rect rect)
    {
        AvatarUtil.DrawCamera(rect, cmNpc);
	}
    /// <summary>
    /// Points the NPC camera at the Transform in recEvent[0]. Distance and height are applied only
    /// with three arguments, and iReturn is set to 1 to report the event as handled.
    /// </summary>
    public void SetNpc(cnEvent recEvent)
    {
        Transform npc = (Transform)recEvent[0];
        if (npc == null)
        {
            Logger.Log("SetNpc null");
        }

        if (cmNpc == null)
        {
            Logger.Log("cmNpc null");
        }
        
        cnCharRenderCamera cmNpc_sett = (cnCharRenderCamera)cmNpc.GetComponent(typeof(cnCharRenderCamera));

        if (cmNpc_sett == null)
        {
            Logger.Log("Npc cam null");
        }
        // The camera's avatar is set before any distance or height.
        cmNpc_sett.SetAvatar(npc);

        // Distance and height are set only when the event has exactly three arguments.
        if (recEvent.GetCount() == 3)
        {
            cmNpc_sett.Distance = (float)recEvent[1];
            cmNpc_sett.fHeight = (float)recEvent[2];
        }
        recEvent.iReturn = 1;
    }

    /// <summary>
    /// Removes received and outgoing mail entries.
    /// </summary>
    private void DelestEmailItem()
    {
        System.Collections.ArrayList removelist = new System.Collections.ArrayList();
        foreach (PlayerInventoryItem PII in PlayerInventoryList)
        {
            if (PII.iSlotType == (int)eSlotType.eSlotType_RecEmail || PII.iSlotType == (int)eSlotType.eSlotType_SendEmail)
            {
                removelist.Add(PII);
            }
        }

        foreach (PlayerInventoryItem PI in removelist)
        {
            PlayerInventoryList.Remove(PI);
        }
    }
    /// <summary>
    /// Replaces the mail entries with the attachments in recEvent[0] and caches the array for
    /// ReEmailItem. A null array only clears them.
    /// </summary>
    public void SetEmailItem(cnEvent recEvent)
    {
        mailArr = (sItemBase[])recEvent[0];

        // Old mail entries go before the null check, so a null array still empties the mail grids.
        DelestEmailItem();
        if (mailArr == null)
            return;

        // Empty elements still advance the slot number. The third element goes to slot 3 even when
        // the second is empty.
        int iSlot = 0;
        
        // Received mail slots count from 1, not 0.
        foreach (sItemBase mItem in mailArr)
        {
            iSlot++;
            if (mItem.iID > 0)
            {
                // The icon is derived from type, ID and option, as for vendor items.
                PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_RecEmail, iSlot, "", mItem.iTimeLimit, mItem.iSerial, (Texture2D)(object)AvatarUtil.GetIconTexture(AvatarUtil.GetEquipIconElement(mItem.iType, mItem.iID, mItem.iOpt)), (sItemType)(int)mItem.iType, (int)mItem.iID, mItem.iOpt, false));
            }            
        }
        recEvent.iReturn = 1;
    }
    /// <summary>
    /// Adds the received-mail entries from mailArr again without clearing first; callers run it
    /// after SlotInit.
    /// </summary>
    private void ReEmailItem()
    {
        Logger.Log("ReEmaillItem ");

        if (mailArr == null)
            return;

        int iSlot = 0;

        foreach (sItemBase mItem in mailArr)
        {
            iSlot++;
            if (mItem.iID > 0)
            {
                PlayerInventoryList.Add(new PlayerInventoryItem((int)eSlotType.eSlotType_RecEmail, iSlot, "", mItem.iTimeLimit, mItem.iSerial, (Texture2D)(object)AvatarUtil.GetIconTexture(AvatarUtil.GetEquipIconElement(mItem.iType, mItem.iID, mItem.iOpt)), (sItemType)(int)mItem.iType, (int)mItem.iID, mItem.iOpt, false));
            }
        }
    }
  
    /// <summary>
    /// Each handled packet reopens the nano screen. Three of them also rebuild the nano and equip
    /// lists.
    /// </summary>
    public void ReceiveNanoPacket(cnEvent myevent)
    {
        // The socket data packet is in myevent[0]. Null data is ignored.
        csSocketData data = (csSocketData)myevent[0];
        if (data != null)
        {
            // The switch is on the packet type constants. Unlisted types do nothing.
            switch (data.GetPacketType())
            {
                case 822083622:
                {
                    nanoMachine.bGUIEnabled = true;
                    // A fresh event is passed, and its exit result is discarded; this only closes
                    // the popups.
                    ReceivePopupExit(new cnEvent());
                    // Clearing the whole list also drops trade, vendor and recent entries.
                    PlayerInventoryList.Clear(); // clear listing slots
                    GetNanoSlot();
                    NanoClothes();
                    GetEquipSlot();
                    // After the rebuild, SEND_TO_MODE function 29 is sent to the main frame with
                    // argument 6.
                    cnEvent newEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 29);
                    newEvent[0] = 6;
                    cnEvent.SendEvent(newEvent);
                    break;
                }
                case 822083625:
                {
                    nanoMachine.bGUIEnabled = true;
                    ReceivePopupExit(new cnEvent());
                    PlayerInventoryList.Clear(); // clear listing slots
                    GetNanoSlot();
                    NanoClothes();
                    GetEquipSlot();
                    cnEvent newEvent1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 29);
                    newEvent1[0] = 6;
                    cnEvent.SendEvent(newEvent1);
                    break;
                }
                case 822083669:
                {
                    // This packet only re-enables the nano GUI and closes popups, without
                    // rebuilding the lists.
                    nanoMachine.bGUIEnabled = true;
                    ReceivePopupExit(new cnEvent());
                    break;
                }
                case 822083623:
                {
                    nanoMachine.bGUIEnabled = true;
                    ReceivePopupExit(new cnEvent());
                    PlayerInventoryList.Clear(); // clear listing slots
                    GetNanoSlot();
                    NanoClothes();
                    GetEquipSlot();
                    cnEvent newEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 29);
                    newEvent2[0] = 6;
                    cnEvent.SendEvent(newEvent2);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Places an item in a combine slot of type iSlotType. Equipped items are refused, and items
    /// already in the other combine slot are moved across.
    /// </summary>
    private void PutItemInCombiSlot(PlayerInventoryItem mPlayerInvItem, int mNewSlotID, Rect mDropSlotRect, int iSlotType)
    {
        int iNewSlotID = mNewSlotID;

        // Equipped items cannot enter the combine slots.
        if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Equip)
        {
            cnSystemMessageManager.SendSystemMessageBox(null, 260);

            return;
        }

        // Moving from the stat slot to the look slot, or the other way, first detaches to the
        // inventory and then attaches the returned copy.
        if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_CombiStat &&
            iSlotType == (int)eSlotType.eSlotType_CombiLook)
        {
            PlayerInventoryItem cP = DetachCombiItem(mPlayerInvItem, (int)eSlotType.eSlotType_CombiStat);

            PlayerInventoryItem pNew = PlayerInventoryList.Find(PII => (PII.iSlotType == iSlotType && PII.SlotID == iNewSlotID));
            DropTargetPositon.x = mDropSlotRect.xMin;
            DropTargetPositon.y = mDropSlotRect.yMin;

            Logger.Log("PutItemInCombiSlot");
            if (pNew != null && pNew == cP)
            {
                StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));

            }
            else
            {
                AttachCombiItem(cP, (int)eSlotType.eSlotType_CombiLook);
            }
            return;
        }
        else if (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_CombiLook &&
            iSlotType == (int)eSlotType.eSlotType_CombiStat)
        {
            PlayerInventoryItem cP = DetachCombiItem(mPlayerInvItem, (int)eSlotType.eSlotType_CombiLook);

            PlayerInventoryItem pNew = PlayerInventoryList.Find(PII => (PII.iSlotType == iSlotType && PII.SlotID == iNewSlotID));
            DropTargetPositon.x = mDropSlotRect.xMin;
            DropTargetPositon.y = mDropSlotRect.yMin;

            Logger.Log("PutItemInCombiSlot");
            if (pNew != null && pNew == cP)
            {
                StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));

            }
            else
            {
                AttachCombiItem(cP, (int)eSlotType.eSlotType_CombiStat);
            }
            return;
        }

        // Drops from the inventory reach this point. Dropping an item on its own slot only
        // animates.
        PlayerInventoryItem pNew1 = PlayerInventoryList.Find(PII => (PII.iSlotType == iSlotType && PII.SlotID == iNewSlotID));
        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;

        Logger.Log("PutItemInCombiSlot");
        if (pNew1 != null && pNew1 == mPlayerInvItem)
        {
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));

        }
        else
        {
            // Attaching replaces whatever the slot held before.
            if (iSlotType == (int)eSlotType.eSlotType_CombiStat)
            {
                AttachCombiItem(mPlayerInvItem, (int)eSlotType.eSlotType_CombiStat);
            }
            else if (iSlotType == (int)eSlotType.eSlotType_CombiLook)
            {
                AttachCombiItem(mPlayerInvItem, (int)eSlotType.eSlotType_CombiLook);
            }
        }
    }
    /// <summary>
    /// Only one item can sit in each combine slot type. An existing item is returned to the
    /// inventory before the new one goes in.
    /// </summary>
    public void AttachCombiItem(PlayerInventoryItem mPlayerInvItem,int iSlotType)
    {
        // Finds any item already in this combine slot type, whatever its SlotID.
        PlayerInventoryItem cpmp = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)iSlotType));
        if (cpmp != null)
        {
            DetachCombiItem(cpmp, iSlotType);
        }

        // The copy keeps the inventory SlotID, so DetachCombiItem puts it back in the same place.
        PlayerInventoryItem newitem = new PlayerInventoryItem(iSlotType, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
        
        PlayerInventoryList.Add(newitem);
        // The original entry leaves the list, so the item appears in only one grid.
        PlayerInventoryList.Remove(mPlayerInvItem);

        // Tells the combine screen which slot changed. ev[2] is true on attach and false on
        // detach.
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 4);
        ev[0] = 26; 
        ev[1] = iSlotType;
        ev[2] = true;
        cnEvent.SendEvent(ev);
    }

    /// <summary>
    /// Returns the new inventory entry so callers can reattach it elsewhere, as when moving an item
    /// between the stat and look slots.
    /// </summary>
    public PlayerInventoryItem DetachCombiItem(PlayerInventoryItem mPlayerInvItem, int iSlotType)
    {
        // Returns an item from a combine slot to the inventory at its SlotID, and tells the mode
        // the slot emptied.
        PlayerInventoryItem cpmp = new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
        
        PlayerInventoryList.Add(cpmp);                
        PlayerInventoryList.Remove(mPlayerInvItem);

        // SEND_TO_MODE function 4 with argument 26 names the slot type in ev[1] and sends false
        // for detach.
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 4);
        ev[0] = 26; 
        ev[1] = iSlotType;
        ev[2] = false;
        cnEvent.SendEvent(ev);

        // Callers that move the item on use the returned entry.
        return cpmp;
    }

    /// <summary>
    /// Stores the ID and loads the icon. An ID of 0 or less clears the slot.
    /// </summary>
    public static void SetQuickitem(int islot,int id)
    {
        // islot must be 0 to 7, matching the array sizes.
        QuickItem[islot] = id;
        // Only IDs above 0 get an icon and an inventory check.
        if (id > 0)
        {
            QuickInfo[islot].t = AvatarUtil.GetIconTexture(AvatarUtil.GetEquipIconElement((int)sItemType.eItemType_General, id, 1));
            cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 7);
            cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0, id, (int)sItemType.eItemType_General);
            int islott = (int)myevent1[0];
            if (islott == -1)
                QuickInfo[islot].bEmpty = true;
            else
                QuickInfo[islot].bEmpty = false;
        }
        else
        {
            
                // A cleared slot has no icon and is not shown as empty.
                QuickInfo[islot].t=null;
                QuickInfo[islot].bEmpty = false;
        }
    }
    /// <summary>
    /// After an item is used, marks any quick slot holding it as empty once none are left in the
    /// inventory.
    /// </summary>
    public static void CheckUseQuickitem(int iID)
    {
        // islot follows the array index alongside foreach.
        int islot = 0;
        // Only set slots whose ID equals iID are checked against the inventory.
        foreach (int id in QuickItem)
        {
            if (id > 0)
            {
                if (id == iID)
                {
                    cnEvent myevent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 7);
                    cnEvent.SendEvent(myevent1, (int)eItemLocation.eIL_Inven, 0, iID, (int)sItemType.eItemType_General);

                    int islott=(int)myevent1[0];
                    // This only ever marks a slot empty; SetQuickitem or GetEquipSlot refill it.
                    if (islott == -1)
                        QuickInfo[islot].bEmpty = true;
                }
            }
            islot++;
        }
    }
    // kor enchant item
    private void PutItemInEnchantSlot(PlayerInventoryItem mPlayerInvItem, int mNewSlotID, Rect mDropSlotRect, int iSlotType)
    {
        // Drops into an enchant slot from outside the enchant slots. Dropping an item on its own
        // slot only animates.
        int iNewSlotID = mNewSlotID;

        // An item already in an enchant slot cannot be dropped onto another enchant slot.
        if ((mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_Enchant) ||
            (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_EnchantHelp1) ||
            (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_WpnRaw) ||
            (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_EnchantHelp2) ||
            (mPlayerInvItem.iSlotType == (int)eSlotType.eSlotType_ArmorRaw))
            return;

        // The occupant of the target enchant slot, if any.
        PlayerInventoryItem pNew = PlayerInventoryList.Find(PII => (PII.iSlotType == iSlotType && PII.SlotID == iNewSlotID));
        DropTargetPositon.x = mDropSlotRect.xMin;
        DropTargetPositon.y = mDropSlotRect.yMin;

        Logger.Log("PutItemInEnchantiSlot");
        if (pNew != null && pNew == mPlayerInvItem)
        {
            StartCoroutine(DropZoom(0.3f, 1.25f, 1.0f, 0.4f, 0f));

        }
        else
        {
            // AttachEnchantItem applies the slot's own rules and may refuse.
            AttachEnchantItem(mPlayerInvItem, iSlotType);
        }
    }

    /// <summary>
    /// Places an item in enchant slot iSlotType after checking what that slot accepts. Any item
    /// already there returns to the inventory first, and a success is reported to the mode.
    /// </summary>
    public void AttachEnchantItem(PlayerInventoryItem mPlayerInvItem, int iSlotType)
    {
        // The main enchant slot accepts only weapons and armor: hand, upper body, lower body and
        // foot.
        if (iSlotType == (int)eSlotType.eSlotType_Enchant)
        {
            // armor and weapon
            if ((int)mPlayerInvItem.ItemType == (int)sItemType.eItemType_Hand ||
                mPlayerInvItem.ItemType == sItemType.eItemType_UpperBody ||
               mPlayerInvItem.ItemType == sItemType.eItemType_LowerBody ||
               mPlayerInvItem.ItemType == sItemType.eItemType_Foot)
            {
                // Only one main enchant item exists at a time.
                PlayerInventoryItem item = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)iSlotType));
                if (item != null)
                {
                    DetachEnchantItem(item, iSlotType);
                }
                // The copy keeps its SlotID so a detach returns it to the same inventory slot.
                PlayerInventoryItem newitem = new PlayerInventoryItem(iSlotType, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);

                PlayerInventoryList.Add(newitem);
                PlayerInventoryList.Remove(mPlayerInvItem);
            }
            else // cannot use item on other
                return;
        }
        else if (iSlotType == (int)eSlotType.eSlotType_WpnRaw ||
                iSlotType == (int)eSlotType.eSlotType_ArmorRaw) // level slot
        {
            // The level and stat/look slots need a main enchant item first. This event reports
            // whether one is set.
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 6);

            // SEND_TO_ELEMENT function 6 returns a bool in ev[0].
            cnEvent.SendEvent(ev);
            bool bResult = (bool)(ev[0]);

            if (bResult == false) // not set enchant item , do not use stone
                return;

            //stone
            if (mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                int iCount = 0;
                int iStone = 0;

                if (iSlotType == (int)eSlotType.eSlotType_WpnRaw)
                {
                    // Functions 4 and 5 report, in index 0 and 1, the stone ID and count that the
                    // weapon or armor level slot needs.
                    cnEvent event1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
                    cnEvent.SendEvent(event1);
                    iStone = (int)event1[0];
                    iCount = (int)event1[1];
                }
                else
                {
                    cnEvent event1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 5);
                    cnEvent.SendEvent(event1);
                    iStone = (int)event1[0];
                    iCount = (int)event1[1];
                }

                // The stone must match the stone ID that the enchant screen asks for. An ID of 0
                // means no stone is needed, so nothing is accepted.
                if (iStone == 0 || mPlayerInvItem.iID != iStone)
                {
                    return;
                }

                // An existing stone in this slot returns to the inventory first.
                PlayerInventoryItem item = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)iSlotType));
                if (item != null) // to modify item already exist
                {
                    DetachEnchantItem(item, iSlotType);
                }

                // Takes exactly iCount stones from a larger stack. For 10 stones with iCount 3, 3
                // go in and 7 stay. With iCount or fewer, the whole stack moves.
                if (mPlayerInvItem.iOpt > iCount) // enough for stack item
                {
                    // The slot takes exactly iCount stones from the larger stack.
                    PlayerInventoryItem newitem = new PlayerInventoryItem(iSlotType, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, iCount, false);

                    PlayerInventoryList.Add(newitem);
                    mPlayerInvItem.iOpt -= iCount;
                }
                else	// not enough for stack item
                {
                    PlayerInventoryItem newitem = new PlayerInventoryItem(iSlotType, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);

                    PlayerInventoryList.Add(newitem);
                    PlayerInventoryList.Remove(mPlayerInvItem);
                }
            }
            else
                return;
        }
        else // stat and look slot
        {
            // Stat and look slots also require the main enchant item.
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 6);

            cnEvent.SendEvent(ev);
            bool bResult = (bool)(ev[0]);

            if (bResult == false) // not set enchant item , do not use stone
                return;

            if (mPlayerInvItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                int iStat = 0;
                int iLook = 0;
                // SEND_TO_ELEMENT function 7 reports the current stat ID in index 0 and the look
                // ID in index 1.
                cnEvent event1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 7);
                cnEvent.SendEvent(event1);
                iStat = (int)event1[0];
                iLook = (int)event1[1];


                if (iSlotType == (int)eSlotType.eSlotType_EnchantHelp1)
                {

                    // A stat or look stone matching the current ID is rejected.
                    if (mPlayerInvItem.iID == iStat)
                        return;
                }
                else if (iSlotType == (int)eSlotType.eSlotType_EnchantHelp2)
                {
                    if (mPlayerInvItem.iID == iLook)
                        return;
                }

                // Any earlier item in this slot returns to the inventory before the new one goes
                // in.
                PlayerInventoryItem item = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)iSlotType));

                if (item != null)
                {
                    DetachEnchantItem(item, iSlotType);
                }
                PlayerInventoryItem newitem = new PlayerInventoryItem(iSlotType, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
                PlayerInventoryList.Add(newitem);
                PlayerInventoryList.Remove(mPlayerInvItem);
            }
            else
                return;
        }
        // Sent only when an attach succeeded, because every reject path above returns early.
        cnEvent ev1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 3);
        ev1[0] = 30; 
        ev1[1] = iSlotType;
        ev1[2] = true;
        cnEvent.SendEvent(ev1);
    }

    /// <summary>
    /// Returns an enchant slot's item to the inventory at its source SlotID and reports the change
    /// to the mode with ev[2] false.
    /// </summary>
    public void DetachEnchantItem(PlayerInventoryItem mPlayerInvItem, int iSlotType)
    {
        // The main enchant item comes back as a fresh inventory entry.
        if (iSlotType == (int)eSlotType.eSlotType_Enchant)
        {
            PlayerInventoryItem newitem = new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
            PlayerInventoryList.Add(newitem);
            PlayerInventoryList.Remove(mPlayerInvItem);
        }
        else if (iSlotType == (int)eSlotType.eSlotType_WpnRaw ||
                iSlotType == (int)eSlotType.eSlotType_ArmorRaw) // level slot
        {
            // Stones from a level slot merge back into the inventory stack at their source slot if
            // one exists.
            PlayerInventoryItem item = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Inventory && PII.SlotID == mPlayerInvItem.SlotID));
            // The merge example: 3 stones back onto a stack of 7 at the same slot give 10.
            if (item == null)
            {
                PlayerInventoryItem newitem = new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
                PlayerInventoryList.Add(newitem);
            }
            else
            {
                // Merging adds the count, and the slot entry is removed below.
                item.iOpt += mPlayerInvItem.iOpt;
            }
            PlayerInventoryList.Remove(mPlayerInvItem);
        }
        else // stat and look slot
        {
            PlayerInventoryItem newitem = new PlayerInventoryItem((int)eSlotType.eSlotType_Inventory, mPlayerInvItem.SlotID, "", mPlayerInvItem.iTimeLimit, mPlayerInvItem.serialNumber.Bits, mPlayerInvItem.icon, mPlayerInvItem.ItemType, mPlayerInvItem.iID, mPlayerInvItem.iOpt, false);
            PlayerInventoryList.Add(newitem);
            PlayerInventoryList.Remove(mPlayerInvItem);
        }
        // SEND_TO_MODE function 3 with argument 30 names the slot type in ev[1].
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 3);
        ev[0] = 30; 
        ev[1] = iSlotType;
        ev[2] = false;
        cnEvent.SendEvent(ev);
    }

    /// <summary>
    /// Combine screen version of EnableEquip. It returns false for types that cannot be worn and
    /// checks level, mentor and starter-zone rules from the table rows.
    /// </summary>
    public bool EnableEquipCombi(int iItemType, int iID, int iOpt)
    {
        int iTableType = 0;

        // Same type gate as EnableEquip.
        if (iItemType >= (int)sItemType.eItemType_General && iItemType != (int)sItemType.eItemType_Vehicle)
            return false;

        switch (iItemType)
        {
            case (int)sItemType.eItemType_Head:
                iTableType = (int)TableContainer.TableObject.HatItemTable;
                break;
            case (int)sItemType.eItemType_Face:
                iTableType = (int)TableContainer.TableObject.GlassItemTable;
                break;
            case (int)sItemType.eItemType_Foot:
                iTableType = (int)TableContainer.TableObject.ShoesItemTable;
                break;
            case (int)sItemType.eItemType_Back:
                iTableType = (int)TableContainer.TableObject.BackItemTable;
                break;
            case (int)sItemType.eItemType_UpperBody:
                iTableType = (int)TableContainer.TableObject.ShirtsItemTable;
                break;
            case (int)sItemType.eItemType_LowerBody:
                iTableType = (int)TableContainer.TableObject.PantsItemTable;
                break;
            case (int)sItemType.eItemType_Hand:
                iTableType = (int)TableContainer.TableObject.WeaponItemTable;
                break;
            case (int)sItemType.eItemType_Vehicle:
                iTableType = (int)TableContainer.TableObject.VehicleItemTable;
                break;
        }

        // Same option-word split. This combine check applies level, mentor and starter-zone rules
        // but never the sex rule.
        int iComp = iOpt >> 16 & 0xffff;

        // Combined items take the level and starter-zone rules from the base row and the mentor
        // rule from the combined row.
        if (localized.combine == eCombine.eUse && iComp > 0)
        {

            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            cnEvent.SendEvent(myevent, iTableType);
            EquipmentItemTableScript table = (EquipmentItemTableScript)(myevent[0]);
            ItemElement _element = (ItemElement)(object)table.GetAt(0, iID);
            ItemElement element = (ItemElement)(object)table.GetAt(0, iComp);
            if (baseStatus.iLevel < _element.m_iMinReqLev)
                return false;
            if (element.m_iMentor > 0 &&
                element.m_iMentor != ownstatus.iGuide)
                return false;
            // check starter enable
            if (UserContainer.IsInTrainingGrounds())
            {

                if (_element.m_iStarterZoneEnabled == 0)
                {

                    return false;
                }
            }
            return true;
        }
        else
        {
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
            cnEvent.SendEvent(myevent, iTableType);
            EquipmentItemTableScript table = (EquipmentItemTableScript)(myevent[0]);
            // Without a combined ID, every rule comes from the item's own row.
            ItemElement element = (ItemElement)(object)table.GetAt(0, iID);

            // check level
            if (baseStatus.iLevel < element.m_iMinReqLev)
                return false;

            if (element.m_iMentor > 0 &&
                element.m_iMentor != ownstatus.iGuide)
                return false;
            // check starter enable
            if (UserContainer.IsInTrainingGrounds())
            {

                if (element.m_iStarterZoneEnabled == 0)
                {

                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Checks first-use condition 65 when the list holds a vehicle.
    /// </summary>
    private void ReceiveCheckVehicleFirstuse(cnEvent myevent)
    {
        // Any vehicle in the list, in any grid, triggers first-use check 65.
        PlayerInventoryItem find = PlayerInventoryList.Find(PII => PII.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle);

        // Nothing happens when no vehicle is present.
        if (find != null)
        {
            cnFirstUseSysManager.CheckCondition(65);
        }
    }

    // The guide screen asks what a change to the guide in slot 0 costs; the answer (FM) goes back in
    // slot 0. The server charges it and its reply carries the FM left.
    private void ReceiveGetGuideChangeFM(cnEvent myevent)
    {
        // The cost is the constant MENTOR_CHANGE_BASE_COST, whatever the current guide is.
        myevent[0] = (int)csDefines.MENTOR_CHANGE_BASE_COST;
    }

    /// <summary>
    /// Returns the lowest free slot among 50, or -1 if all are taken.
    /// </summary>
    public int GetFirstEmptyInventorySlot()
    {
        // Only inventory entries count. Mail, store and trade entries that came from an inventory
        // slot no longer occupy it.
        PlayerInventoryItem item = null;

        for (int i = 0; i < 50; ++i)
        {

            // Each index does a linear Find, so the worst case scans the list 50 times.
            item = PlayerInventoryList.Find(PII => (PII.iSlotType == (int)eSlotType.eSlotType_Inventory && PII.SlotID == i));
            if (item == null)
            {
                return i;
            }
        }

        return -1;
    }
}//end of class inventoryscript
