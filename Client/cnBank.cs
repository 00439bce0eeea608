/*
 * Runs the bank screen alongside the inventory and equipment panels. ReceiveEvent routes the Init,
 * ItemMove and UseItem events through the table that Awake fills, and ReceivePacket handles the
 * server's replies. Opening sends a bank-open request and marks the screen busy through
 * Send(true). A success reply loads the bank slots, puts the inventory into GUI mode 1 and clears
 * the busy flag, while any open-failure reply calls BankOut. While a request is pending, Update
 * disables GUI input and CloseDlg does nothing, so each request waits for its reply before the
 * next.
 */
using System.Runtime.InteropServices;
using UnityEngine;

class cnBank : MonoBehaviour {
	/// <summary>
	/// Each value indexes arrayCallFunc; Max only sizes the array and has no handler.
	/// </summary>
	public enum FuncType { Init, ItemMove, UseItem, Max };	
	public delegate void ManagerFunc(cnEvent myevent);
	/// <summary>
	/// Indexed by ElementFuncNumber in ReceiveEvent, so an index outside Init to UseItem throws an
	/// index exception.
	/// </summary>
	ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	
	cnAvatarStatus status = null;
	cnOwnAvatarStatus ownstatus = null;
	Transform tNpc = null;
	
	/// <summary>
	/// True from sending a request until its reply arrives; Send copies it into all three panels so
	/// they stay in step.
	/// </summary>
	bool bSend = false;
	/// <summary>
	/// Cursor lock state saved by ReceiveBankStart and put back by BankOut.
	/// </summary>
	bool bOldLockCursor = false;
	
	Panel_BankScript panelBank = null;
	Panel_PCStuffScript inventoryTab = null;
	Panel_Equip equipmentTab = null;
	
	public void Awake() {
		arrayCallFunc[(int)FuncType.Init] = ReceiveBankStart;
		arrayCallFunc[(int)FuncType.ItemMove] = ReceiveItemMove;
		arrayCallFunc[(int)FuncType.UseItem] = UseItem;
		
		// The bank panel sits on this same GameObject, while the inventory and equipment panels
		// come from GUIManager.
		panelBank = gameObject.GetComponent(typeof(Panel_BankScript)) as Panel_BankScript;
		inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
		equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
	}
	
	void Start() {
		// Start runs after Awake has assigned inventoryTab, so the wheel scrolls the inventory
		// until the mouse enters a panel.
		pDelScroll = inventoryTab.Scroll;
	}
	
	public void UseItem(cnEvent recEvent) {
		// Asks the User manager for the inventory slot entity at the slot in recEvent[0]; the
		// entity comes back in result[0].
		cnEvent result = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
		cnEvent.SendEvent(result, new object[] { (int)eItemLocation.eIL_Inven, 0, (int)recEvent[0] });
		
		OCSlotEntity entity = (OCSlotEntity)result[0];
		// 우선 체스트$$ 여는것만 처리한다..
		sItemHead itemHead = entity.Item;
		// Only chests are acted on: an open request goes out and the screen stays busy until the
		// chest-open success reply clears it.
		if (itemHead.iItemType == (int)InventoryManagerScript.sItemType.eItemType_Chest) {
			Logger.Log("if(entity.Item.iItemType == (int)eItemType.eItemType_Chest)");
			sP_CL2FE_REQ_ITEM_CHEST_OPEN req = new sP_CL2FE_REQ_ITEM_CHEST_OPEN();
			req.iSlotNum = (int)recEvent[0];
			req.ChestItem.iID = (short)entity.Item.iItemTableID;
			req.ChestItem.iOpt = entity.Item.iItemOpt;
			req.ChestItem.iType = (short)entity.Item.iItemType;
			req.ChestItem.iTimeLimit = 0;
			req.eIL = eItemLocation.eIL_Inven;
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_CHEST_OPEN)), (uint)csDefines.P_CL2FE_REQ_ITEM_CHEST_OPEN, req);
			Send(true);
		}
		
		// Set to 1 for every item type, including items that send nothing.
		recEvent.iReturn = 1;
	}
	
	void Update() {
		// GUI.enabled is static, so the value set here carries into this frame's OnGUI drawing.
		if (cnSystemMessageManager.IsSysPopUp() || bSend || GameFrame.bHelp)
			GUI.enabled = false;
		else
			GUI.enabled = true;
		
		// The MainFrame event first tries to close a first-use popup. The inventory's PopupExit
		// runs only if that event returns 1 and no request or system popup is pending, and a
		// PopupExit result of 0 leaves the bank.
		if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL)) {
			cnEvent Event1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
			cnEvent.SendEvent(Event1);
			if (bSend == false && Event1.iReturn == 1 && cnSystemMessageManager.IsSysPopUp() == false) {
				Event1.Clear();
				Event1 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
				cnEvent.SendEvent(Event1);
				if ((int)Event1[0] == 0) {
					BankOut();
				}
			}
		}
		
		// The scroll target follows the panel under the mouse; over neither panel, the last target
		// is kept.
		if (inventoryTab.bInArea)
			pDelScroll = inventoryTab.Scroll;
		else if (panelBank.bInArea)
			pDelScroll = panelBank.Scroll;
		
		if (GUI.enabled && pDelScroll != null) {
			// The wheel value is clamped to the range -1 to 1 and scaled by 75, so 0.1 gives 7.5
			// and 3 gives 75.
			float fAxisY = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1f, 1f) * 75f;
			pDelScroll(fAxisY);
		}
		
		// The Unity object test is false when the panel is missing or destroyed, so updating is
		// skipped.
		if (inventoryTab)
			inventoryTab.DoUpdate();
		
		if (equipmentTab)
			equipmentTab.DoUpdate();
	}
	
	void OnGUI() {
		(gameObject.GetComponent(typeof(Panel_BankScript)) as Panel_BankScript).DoGUI();
		
		if (inventoryTab)
			inventoryTab.DoGUI();
		
		if (equipmentTab)
			equipmentTab.DoGUI();
	}
	
	/// <summary>
	/// Hooked to the inventory's close button by ReceiveBankStart. Both handlers are removed
	/// whatever PopupExit returns, and the bank is left only on 0.
	/// </summary>
	public void CloseDlg() {
		if (bSend == false) {
			cnEvent Event1 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
			cnEvent.SendEvent(Event1);
			inventoryTab.closeDialog -= CloseDlg;
			
			inventoryTab.clickHelp -= ClickHelp;
			if ((int)Event1[0] == 0) {
				BankOut();
			}
		}
	}
	
	public void ReceiveEvent(cnEvent myevent) {
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}
	
	public void ReceivePacket(cnEvent recEvent) {
		// recEvent[0] carries the socket data; a null entry is ignored.
		csSocketData sockdata = (csSocketData)recEvent[0];
		if (sockdata == null) 
			return;
		
		switch (sockdata.GetPacketType()) {
		case (uint)csDefines.P_FE2CL_REP_PC_BANK_OPEN_SUCC: { // 보관함 오픈 성공
			sP_FE2CL_REP_PC_BANK_OPEN_SUCC readData = sockdata.GetStructT<sP_FE2CL_REP_PC_BANK_OPEN_SUCC>(0);			
			cnEvent vEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SetArray);
			// Fills the bank location's slot array from the reply's aBank.
			cnEvent.SendEvent(vEvent2, new object[]{(int)eItemLocation.eIL_Bank, 0, readData.aBank});
			
			vEvent2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
			// Mode 1 is used while the bank is open; BankOut switches to 11.
			cnEvent.SendEvent(vEvent2, new object[]{1});
			
			Send(false);

			// An iExtraBank of 1 shows the full bank panel, and any other value shows the half
			// panel.
			if (readData.iExtraBank == 1) {
				panelBank.Half = false;
			}
			else {
				panelBank.Half = true;
			}
		}
		break;
		// Each failure reply leaves the bank, and BankOut also clears the busy flag.
		case (uint)csDefines.P_FE2CL_REP_PC_BANK_OPEN_FAIL: // 보관함 오픈 실패
			BankOut(); 
			break;
		case (uint)csDefines.P_FE2CL_REP_PC_BANK_OPEN_FAIL_RUNNING_EVENT: // 뛰고 있는 이벤트 때문에 실패
			BankOut(); 
			break;			
		case (uint)csDefines.P_FE2CL_REP_PC_BANK_OPEN_FAIL_ALREADY_OPEN: // 이미 사용 중
			BankOut(); 
			break;
		
		case (uint)csDefines.P_FE2CL_PC_ITEM_MOVE_SUCC: {
			sP_FE2CL_PC_ITEM_MOVE_SUCC readData = sockdata.GetStructT<sP_FE2CL_PC_ITEM_MOVE_SUCC>(0);
			cnEvent vEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.ReceiveItemMove);
			// Passes the source and target location and slot on to the inventory manager, which
			// applies the move locally.
			cnEvent.SendEvent(vEvent, new object[]{(int)readData.eFrom, readData.iFromSlotNum, (int)readData.eTo, readData.iToSlotNum});
			Send(false);
		}
		break;
		case (uint)csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_SUCC:
			// 경고창 제거
			Logger.Log("csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_SUCC");
			Send(false);
			recEvent.iReturn = 1;
			break;
		// These packet types only clear the busy flag.
		case 822083641:
		case 822083882:
		case 822083883:
			// 경고창 제거
			Send(false);
			break;
		}
	}
	
	/// <summary>
	/// Event arguments are the source location, source slot, target location and target slot.
	/// Moving an item onto its own slot returns at once and leaves iReturn unset.
	/// </summary>
	void ReceiveItemMove(cnEvent myevent) {
		sP_CL2FE_REQ_ITEM_MOVE itemInfo = new sP_CL2FE_REQ_ITEM_MOVE();
		itemInfo.eFrom = (eItemLocation)myevent[0];
		itemInfo.iFromSlotNum = (int)myevent[1];
		itemInfo.eTo = (eItemLocation)myevent[2];
		itemInfo.iToSlotNum = (int)myevent[3];
		
		if (itemInfo.eFrom == itemInfo.eTo && itemInfo.iFromSlotNum == itemInfo.iToSlotNum)
			return;
		
		cnEvent Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
		// Uses location code 1 when the source is the inventory and 3 for any other source.
		if (itemInfo.eFrom == eItemLocation.eIL_Inven) {
			cnEvent.SendEvent(Event, new object[]{1, 0, itemInfo.iFromSlotNum});
		}
		else {
			cnEvent.SendEvent(Event, new object[]{3, 0, itemInfo.iFromSlotNum});
		}
		OCSlotEntity entity = (OCSlotEntity)Event[0];
		// An empty source slot sends nothing and leaves the screen not busy.
		if (entity == null)
			return;

		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_MOVE)), (uint)csDefines.P_CL2FE_REQ_ITEM_MOVE, itemInfo);
		myevent.iReturn = 1;
		Send(true);
	}
	
	public void BankOut() {
		cnEvent vEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
		cnEvent.SendEvent(vEvent, new object[]{11});
		Send(false);
		
		// Puts back the lock saved in ReceiveBankStart.
		Screen.lockCursor = bOldLockCursor;
		
		vEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(vEvent);
		
		SoundUtil.StopUIModeSound();
		panelBank.FreeAssets();
	}
	
	public void ReceiveBankStart(cnEvent recEvent) {
		SoundUtil.PlayUIModeSound();
		
		// Saved before unlocking so BankOut can restore the player's earlier state.
		bOldLockCursor = Screen.lockCursor;
		Screen.lockCursor = false;
		// Clears any busy state left from an earlier session before the open request sets it again
		// below.
		Send(false);
		
		Transform player = UserContainer.GetPlayer();
		ownstatus = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		status = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		Status playerStatus = player.GetComponent(typeof(Status)) as Status;
	
		// Send a packet to the server requesting a bank open
		sP_CL2FE_REQ_PC_BANK_OPEN req = new sP_CL2FE_REQ_PC_BANK_OPEN();
		req.iPC_ID = playerStatus.iID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_BANK_OPEN)), (uint)csDefines.P_CL2FE_REQ_PC_BANK_OPEN, req);
		Send(true);
		
		recEvent.iReturn = 1;
		
		inventoryTab.ActiveInventoryTab = 0;
		// These handlers are added on every open after any copies left from an earlier open are
		// removed, so opening again without CloseDlg does not stack them.
		inventoryTab.closeDialog -= CloseDlg;
		inventoryTab.clickHelp -= ClickHelp;
		inventoryTab.closeDialog += CloseDlg;
		
		inventoryTab.clickHelp += ClickHelp;
		
		panelBank.ShowWindow();
		inventoryTab.ShowWindow();
		equipmentTab.ShowWindow();
	}
	
	void Send(bool send) {
		bSend = send;
		panelBank.bSend = send;
		inventoryTab.bSend = send;
		equipmentTab.bSend = send;
	}
	
	void ClickHelp() {
		// The help opens at its first page: the bank has no page of its own.
		cnEvent vEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);
		cnEvent.SendEvent(vEvent, new object[]{0});
	}
	
	/// <summary>
	/// Holds the chosen slot between DeleteItem and the confirm callback DeleteItemOk.
	/// </summary>
	int iDeleteItem = 0;
	public void DeleteItem(cnEvent myevent) {
		InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem)myevent[1];
		iDeleteItem = item.SlotID;
		// Message box 153 is given this GameObject and the name of DeleteItemOk, which sends the
		// delete for the stored slot.
		cnSystemMessageElement element = cnSystemMessageManager.SendSystemMessageBox(gameObject, 153, "DeleteItemOk", "", null);
		element.IconTexture = item.icon;
		if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General) {
			// For general items the box is also given iOpt as its iDeleteNums.
			element.iDeleteNums = item.iOpt;
		}
	}
	
	void DeleteItemOk() {
		sP_CL2FE_REQ_PC_ITEM_DELETE itemInfo = new sP_CL2FE_REQ_PC_ITEM_DELETE();
		itemInfo.iSlotNum = iDeleteItem;
		// The delete request names the inventory location for whatever slot is stored.
		itemInfo.eIL = eItemLocation.eIL_Inven;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_DELETE)), (uint)csDefines.P_CL2FE_REQ_PC_ITEM_DELETE, itemInfo);
		Send(true);
	}
	
	/// <summary>
	/// Holds the chosen slot between HammerItem and HammerItemOk.
	/// </summary>
	int iHammerItem = 0;
	public void HammerItem(cnEvent myevent) {
		InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem)myevent[1];
		iHammerItem = item.SlotID;
		cnSystemMessageElement element = cnSystemMessageManager.SendSystemMessageBox(gameObject, 257, "HammerItemOk", "", null);
		element.IconTexture = item.icon;
	}
	
	void HammerItemOk() {
		sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM itemInfo = new sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM();
		itemInfo.iItemSlot = iHammerItem;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM)), (uint)csDefines.P_CL2FE_REQ_PC_DISASSEMBLE_ITEM, itemInfo);
		Send(true);
	}
	
	/// <summary>
	/// 스크롤바를 movamount만큼 이동시킨다.
	/// 양수면 아래로, 음수면 위로
	/// </summary>
	public delegate void delScroll(float fVal);
	/// <summary>
	/// Set in Start and chosen again by Update each frame; null disables wheel scrolling.
	/// </summary>
	public delScroll pDelScroll = null;
}
