/*
 * Runs the street stall screen in two modes kept in iMode: mode 0 sets up and opens the player's
 * own stall, and mode 1 browses and buys from another player's stall. Other managers reach it
 * through ReceiveEvent, which indexes arrayCallFunc by FuncType. Most handlers send a request
 * packet and call Send(true), which marks this object and its store, inventory and equipment
 * panels busy. ReceivePacket handles the server's replies, clearing the busy state and updating
 * the panels, money and inventory slots. Leaving goes through Exit, which in mode 0 first asks the
 * server to cancel the stall and leaves only once the cancel succeeds.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

internal class cnStore : MonoBehaviour
{
	public void Awake()
	{
		// Each slot index equals its handler's FuncType value, so Buy fills slot 4 even though it
		// is registered after slots 5 and 6. Slots 0 through 7 are all filled.
		this.arrayCallFunc[0] = new cnStore.ManagerFunc(this.ReceiveInitMode);
		this.arrayCallFunc[1] = new cnStore.ManagerFunc(this.ReceiveGotoMain);
		this.arrayCallFunc[2] = new cnStore.ManagerFunc(this.ReceiveSetItem);
		this.arrayCallFunc[3] = new cnStore.ManagerFunc(this.ReceiveUnregist);
		this.arrayCallFunc[5] = new cnStore.ManagerFunc(this.ReceiveSetItemTaros);
		this.arrayCallFunc[6] = new cnStore.ManagerFunc(this.ReceiveOpenStore);
		this.arrayCallFunc[4] = new cnStore.ManagerFunc(this.ReceiveBuy);
		this.arrayCallFunc[7] = new cnStore.ManagerFunc(this.ReceiceStoreStateChange);
	}

	private void Start()
	{
		// ReceiveInitMode repeats these lookups, so the panels are set even if an init event
		// arrives before Start.
		if (this.panelStore == null)
		{
			this.panelStore = (base.GetComponent(typeof(Panel_UserStore)) as Panel_UserStore);
		}
		this.inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
		this.equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
		// The mouse wheel scrolls the inventory until Update sees the pointer over the store
		// panel.
		this.pDelScroll = new cnStore.delScroll(this.inventoryTab.Scroll);
	}

	private void Exit()
	{
		// Browsing someone else's stall leaves at once. For the player's own stall, the server is
		// asked to cancel it using the player's id. ReceiveExit then runs only when the
		// cancel-success reply arrives in ReceivePacket.
		if (this.iMode == 1)
		{
			this.ReceiveExit();
		}
		else
		{
			sP_CL2FE_PC_STREETSTALL_REQ_CANCEL sP_CL2FE_PC_STREETSTALL_REQ_CANCEL;
			sP_CL2FE_PC_STREETSTALL_REQ_CANCEL.iPC_ID = this.mystatus.iID;
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_PC_STREETSTALL_REQ_CANCEL)), 318767250, sP_CL2FE_PC_STREETSTALL_REQ_CANCEL);
			this.Send(true);
		}
	}

	private void ReceiveExit()
	{
		// Teardown shared by both modes. The cursor lock restored below was saved in
		// ReceiveInitMode before the cursor was freed.
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
		cnEvent.SendEvent(cnEvent, new object[]
		{
			11
		});
		Screen.lockCursor = this.bOldLockCursor;
		cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(cnEvent);
		SoundUtil.StopUIModeSound();
		this.panelStore.FreeAssets();
	}

	private void ReceiveInitMode(cnEvent myevent)
	{
		// Event values: [0] is the mode. [1] is the stall owner's player id in mode 1, or the
		// inventory slot of the stall-opening item in mode 0. Any other mode shows the windows but
		// sends no request.
		this.iMode = (int)myevent[0];
		if (this.panelStore == null)
		{
			this.panelStore = (base.GetComponent(typeof(Panel_UserStore)) as Panel_UserStore);
		}
		this.inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
		this.equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
		this.inventoryTab.ActiveInventoryTab = 0;
		// The User manager answers GetPlayer by placing the local player's transform in the
		// event's slot 0.
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
		cnEvent.SendEvent(cnEvent);
		Transform transform = (Transform)cnEvent[0];
		this.ownstatus = (transform.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus);
		this.status = (transform.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus);
		this.mystatus = (transform.GetComponent(typeof(Status)) as Status);
		this.panelStore.ShowWindow();
		// These handlers are added on every init after any earlier copy is removed; CloseDlg
		// removes them each time it runs.
		this.inventoryTab.closeDialog -= new Panel_PCStuffScript.VoidDelegate(this.CloseDlg);
		this.inventoryTab.clickHelp -= new Panel_PCStuffScript.VoidDelegate(this.ClickHelp);
		this.inventoryTab.closeDialog += new Panel_PCStuffScript.VoidDelegate(this.CloseDlg);
		this.inventoryTab.clickHelp += new Panel_PCStuffScript.VoidDelegate(this.ClickHelp);
		this.inventoryTab.ShowWindow();
		this.equipmentTab.ShowWindow();
		this.panelStore.SetMode(myevent);
		// Saved before unlocking so that ReceiveExit can put it back.
		this.bOldLockCursor = Screen.lockCursor;
		Screen.lockCursor = false;
		if (this.iMode == 1)
		{
			this.iUserID = (int)myevent[1];
			// userstatus changes only when the owner's transform is found. ReceiveBuy sends its
			// iID, and ReceiceStoreStateChange compares against it.
			Transform transform2 = UserContainer.SearchPlayer(this.iUserID);
			if (transform2)
			{
				this.userstatus = (transform2.GetComponent(typeof(Status)) as Status);
			}
			sP_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST sP_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST;
			sP_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST.iStreetStallPC_ID = this.iUserID;
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST)), 318767254, sP_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST);
			this.Send(true);
		}
		else if (this.iMode == 0)
		{
			// Cleared so that items can be registered until SALE_START_SUCC sets it again.
			this.bOpenStroe = false;
			this.iStoreOpenItemSlot = (int)myevent[1];
			sP_CL2FE_PC_STREETSTALL_REQ_READY sP_CL2FE_PC_STREETSTALL_REQ_READY;
			sP_CL2FE_PC_STREETSTALL_REQ_READY.iStreetStallItemInvenSlotNum = this.iStoreOpenItemSlot;
			Logger.Log("ReceiveInitMode slot " + this.iStoreOpenItemSlot);
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_PC_STREETSTALL_REQ_READY)), 318767249, sP_CL2FE_PC_STREETSTALL_REQ_READY);
			this.Send(true);
		}
	}

	/// <summary>
	/// Leaves the screen for the game while the stall stays open.
	/// </summary>
	private void ReceiveGotoMain(cnEvent myevent)
	{
		this.Exit();
	}

	private void Update()
	{
		// While a popup, a pending request or help is up, GUI is disabled for this frame's panel
		// updates, and the mouse wheel is ignored.
		if (cnSystemMessageManager.IsSysPopUp() || this.bSend || GameFrame.bHelp)
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
		{
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
			cnEvent.SendEvent(cnEvent);
			// The cancel key first needs a 1 from the main frame's CLOSE_FIRSTUSECONPUTRESS query.
			// Then, with no request pending and no popup, the inventory's PopupExit is asked, and
			// only a 0 in its slot 0 leads to Exit.
			if (!this.bSend && cnEvent.iReturn == 1 && !cnSystemMessageManager.IsSysPopUp())
			{
				cnEvent.Clear();
				cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
				cnEvent.SendEvent(cnEvent);
				if ((int)cnEvent[0] == 0)
				{
					this.Exit();
				}
			}
		}
		// An item handed over by ReceiveSetItemTaros is applied here once and then dropped.
		if (this.pEquipItem != null)
		{
			this.panelStore.SetItemTaros(this.pEquipItem);
			this.pEquipItem = null;
		}
		// The inventory wins when the pointer is over both panels. Over neither, the last scroll
		// target stays.
		if (this.inventoryTab.bInArea)
		{
			this.pDelScroll = new cnStore.delScroll(this.inventoryTab.Scroll);
		}
		else if (this.panelStore.bInArea)
		{
			this.pDelScroll = new cnStore.delScroll(this.panelStore.Scroll);
		}
		if (GUI.enabled && this.pDelScroll != null)
		{
			// The wheel axis is clamped to [-1, 1] and scaled by 75: an axis of 0.3 scrolls 22.5,
			// and an axis of 4 scrolls 75.
			float fScroll = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1f, 1f) * 75f;
			this.pDelScroll(fScroll);
		}
		if (this.inventoryTab)
		{
			this.inventoryTab.DoUpdate();
		}
		if (this.equipmentTab)
		{
			this.equipmentTab.DoUpdate();
		}
	}

	private void OnGUI()
	{
		// Unity's implicit bool on components skips panels that were never found or have been
		// destroyed.
		if (this.inventoryTab)
		{
			this.inventoryTab.DoGUI();
		}
		if (this.equipmentTab)
		{
			this.equipmentTab.DoGUI();
		}
	}

	public void CloseDlg()
	{
		// Ignored while a request is pending. Both handlers are removed whatever PopupExit
		// returns, and the next ReceiveInitMode adds them back.
		if (!this.bSend)
		{
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
			cnEvent.SendEvent(cnEvent);
			this.inventoryTab.closeDialog -= new Panel_PCStuffScript.VoidDelegate(this.CloseDlg);
			this.inventoryTab.clickHelp -= new Panel_PCStuffScript.VoidDelegate(this.ClickHelp);
			if ((int)cnEvent[0] == 0)
			{
				this.Exit();
			}
		}
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		Logger.Log("Vendor ReceiveEvent " + myevent.ElementFuncNumber);
		// An ElementFuncNumber below 0 or above 7 throws IndexOutOfRangeException.
		this.arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}

	public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData csSocketData = (csSocketData)myEvent[0];
		if (csSocketData == null)
		{
			return;
		}
		uint packetType = csSocketData.GetPacketType();
		// Every reply type handled below calls Send(false) to clear the busy state. Unknown types
		// return without touching it.
		switch (packetType)
		{
		case 822083847U:
		{
			this.Send(false);
			sP_FE2CL_PC_STREETSTALL_REP_READY_SUCC readySucc = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_READY_SUCC>(0);
			this.panelStore.SetReady(readySucc);
			// iMaxSlot caps the list positions ReceiveSetItem will accept. It stays 0 until this
			// reply arrives, which blocks every registration.
			this.iMaxSlot = readySucc.iItemListCountMax;
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_READY_SUCC iMaxSlot " + this.iMaxSlot);
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
			cnEvent.SendEvent(cnEvent, new object[]
			{
				6
			});
			return;
		}
		case 822083848U:
		{
			sP_FE2CL_PC_STREETSTALL_REP_READY_FAIL readyFail = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_READY_FAIL>(0);
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_READY_FAIL " + readyFail.iErrorCode);
			this.Send(false);
			return;
		}
		case 822083849U:
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC ");
			this.Send(false);
			csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC>(0);
			// The stall is already closed on the server, so the screen is torn down without asking
			// again.
			this.ReceiveExit();
			return;
		case 822083850U:
		{
			sP_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL cancelFail = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL>(0);
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL " + cancelFail.iErrorCode);
			this.Send(false);
			return;
		}
		case 822083857U:
		{
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_ITEM_LIST ");
			sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST itemList = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST>(0);
			// Entries follow the header back to back: entry i starts at the header size plus i
			// entry sizes. With a 12-byte header and 20-byte entries, for example, entry 2 would
			// start at byte 52.
			for (int i = 0; i < itemList.iItemListCount; i++)
			{
				sCNStreetStall_ItemInfo_for_Client itemInfo = csSocketData.GetStructT<sCNStreetStall_ItemInfo_for_Client>(Marshal.SizeOf(typeof(sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST)) + Marshal.SizeOf(typeof(sCNStreetStall_ItemInfo_for_Client)) * i);
				this.panelStore.SetListItem(itemInfo);
			}
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
			cnEvent.SendEvent(cnEvent, new object[]
			{
				6
			});
			// The list is drawn only after every entry has been added.
			this.panelStore.ShowListItem();
			this.Send(false);
			return;
		}
		case 822083858U:
		{
			sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL itemListFail = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL>(0);
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL " + itemListFail.iErrorCode);
			this.Send(false);
			return;
		}
		case 822083851U:
		{
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC ");
			sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC registSucc = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC>(0);
			this.panelStore.RegistItem(registSucc);
			this.Send(false);
			return;
		}
		case 822083852U:
		{
			sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL registFail = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL>(0);
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL " + registFail.iErrorCode);
			this.Send(false);
			return;
		}
		case 822083853U:
		{
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC ");
			sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC unregistSucc = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC>(0);
			this.panelStore.UnregistItem(unregistSucc);
			this.Send(false);
			return;
		}
		case 822083854U:
		{
			sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL unregistFail = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL>(0);
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL " + unregistFail.iErrorCode);
			this.Send(false);
			return;
		}
		case 822083859U:
		{
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER ");
			sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER buyerSucc = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER>(0);
			// The buyer's money is replaced by the total the reply carries.
			this.ownstatus.iTaros = buyerSucc.iPC_Candy;
			// Hands the User manager the reply's slot number and item, with the same leading
			// values 1 and 0 used by the other slot updates here.
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
			cnEvent[0] = 1;
			cnEvent[1] = 0;
			cnEvent[2] = buyerSucc.iPC_ItemInvenSlotNum;
			cnEvent[3] = buyerSucc.PC_Item;
			cnEvent.SendEvent(cnEvent);
			cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
			cnEvent.SendEvent(cnEvent, new object[]
			{
				6
			});
			// The sold entry leaves the stall list before the list is redrawn.
			this.panelStore.SellItem(buyerSucc.iItemListNum);
			this.panelStore.ShowListItem();
			this.Send(false);
			return;
		}
		case 822083860U:
		{
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER ");
			sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER sellerSucc = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER>(0);
			// On the seller's side, money is set from the reply and the sold entry is removed. The
			// seller's reported inventory slot is then refreshed.
			this.ownstatus.iTaros = sellerSucc.iStreetStallPC_Candy;
			this.panelStore.SellItem(sellerSucc.iItemListNum);
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
			cnEvent[0] = 1;
			cnEvent[1] = 0;
			cnEvent[2] = sellerSucc.iStreetStallPC_ItemInvenSlotNum;
			cnEvent[3] = sellerSucc.StreetStallPC_Item;
			cnEvent.SendEvent(cnEvent);
			this.Send(false);
			return;
		}
		case 822083861U:
		{
			sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL buyFail = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL>(0);
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL " + buyFail.iErrorCode);
			this.Send(false);
			return;
		}
		case 822083855U:
		{
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC ");
			sP_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC saleStartSucc = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC>(0);
			this.Send(false);
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
			cnEvent[0] = 1;
			cnEvent[1] = 0;
			// The inventory slot of the stall-opening item is refreshed with the item this reply
			// returns.
			cnEvent[2] = saleStartSucc.iStreetStallItemInvenSlotNum;
			cnEvent[3] = saleStartSucc.OpenItem;
			cnEvent.SendEvent(cnEvent);
			cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
			cnEvent.SendEvent(cnEvent, new object[]
			{
				6
			});
			this.panelStore.StoreStart();
			// From here on, ReceiveSetItem refuses new entries in mode 0.
			this.bOpenStroe = true;
			return;
		}
		case 822083856U:
		{
			sP_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL saleStartFail = csSocketData.GetStructT<sP_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL>(0);
			Logger.Log("P_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL " + saleStartFail.iErrorCode);
			this.Send(false);
			return;
		}
		// These three reply types only clear the busy state.
		case 822083882U:
		case 822083883U:
		case 822083641U:
			this.Send(false);
			return;
		default:
			return;
		}
	}

	private void ReceiveSetItem(cnEvent myEvent)
	{
		// Event values in order: inventory slot, item id, item type, option, list position and
		// price.
		int iInvenSlotNum = (int)myEvent[0];
		int iID = (int)myEvent[1];
		int iType = (int)myEvent[2];
		int iOpt = (int)myEvent[3];
		int iItemListNum = (int)myEvent[4];
		int iPrice = (int)myEvent[5];
		Logger.Log("SetItem ");
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM = default(sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM);
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM.iItemInvenSlotNum = iInvenSlotNum;
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM.iItemListNum = iItemListNum;
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM.iPrice = iPrice;
		// Id and type are cast to short to fit the packet's item fields.
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM.Item.iID = (short)iID;
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM.Item.iOpt = iOpt;
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM.Item.iType = (short)iType;
		sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM.Item.iTimeLimit = 0;
		// The request is built first but sent only if the own stall is not already open and the
		// list position is below iMaxSlot. With an iMaxSlot of 5, positions 0 to 4 are sent and
		// position 5 is refused with a message.
		if (this.iMode == 0 && this.bOpenStroe)
		{
			cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, "Can't Regist item.");
		}
		else if (iItemListNum >= this.iMaxSlot)
		{
			cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, "Can't Regist item.(Over Item)");
		}
		else
		{
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM)), 318767251, sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM);
			this.Send(true);
		}
	}

	private void ReceiveUnregist(cnEvent myEvent)
	{
		int iItemListNum = (int)myEvent[0];
		sP_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM sP_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM;
		sP_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM.iItemListNum = iItemListNum;
		// The UNREGIST reply in ReceivePacket passes the result to the store panel.
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM)), 318767252, sP_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM);
		this.Send(true);
	}

	private void ReceiveBuy(cnEvent myEvent)
	{
		int iItemListNum = (int)myEvent[0];
		int iCost = (int)myEvent[1];
		Logger.Log(string.Concat(new object[]
		{
			"ReceiveBuy(cnEvent myEvent) iItemListNum ",
			iItemListNum,
			" iCost ",
			iCost
		}));
		// Asks the User manager for an empty inventory slot. ReceiveSlot with sub-number 6 and
		// values 1 and 0 answers in slot 0, where a negative value means no slot is free.
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
		cnEvent.SendEvent(cnEvent, new object[]
		{
			1,
			0
		});
		int iEmptySlot = (int)cnEvent[0];
		// Too little money or no free slot ends quietly, with no request and no message. A cost of
		// 500 against 400 taros sends nothing, while a cost equal to the taros is allowed.
		if (iCost > this.ownstatus.iTaros)
		{
			return;
		}
		if (iEmptySlot < 0)
		{
			return;
		}
		sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY;
		sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY.iEmptyInvenSlotNum = iEmptySlot;
		sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY.iItemListNum = iItemListNum;
		// The seller is the player chosen in ReceiveInitMode.
		sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY.iStreetStallPC_ID = this.userstatus.iID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY)), 318767255, sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY);
		this.Send(true);
	}

	private void ReceiveOpenStore(cnEvent myEvent)
	{
		sP_CL2FE_PC_STREETSTALL_REQ_SALE_START sP_CL2FE_PC_STREETSTALL_REQ_SALE_START;
		// Opens the stall using the inventory slot saved by the mode 0 init.
		sP_CL2FE_PC_STREETSTALL_REQ_SALE_START.iStreetStallItemInvenSlotNum = this.iStoreOpenItemSlot;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_PC_STREETSTALL_REQ_SALE_START)), 318767253, sP_CL2FE_PC_STREETSTALL_REQ_SALE_START);
		this.Send(true);
	}

	private void ReceiveSetItemTaros(cnEvent myEvent)
	{
		int iSlot = (int)myEvent[0];
		// Kept until the next Update passes it to the store panel.
		this.pEquipItem = (InventoryManagerScript.PlayerInventoryItem)myEvent[1];
	}

	private void ReceiceStoreStateChange(cnEvent myEvent)
	{
		// Only a viewer reacts: a state of 0 for the owner being browsed shows a notice and closes
		// the screen.
		if (this.iMode == 1)
		{
			int iID = (int)myEvent[0];
			int iState = (int)myEvent[1];
			if (this.userstatus.iID == iID && iState == 0)
			{
				cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, TextManager.GetStr("Store Close"));
				this.ReceiveExit();
			}
		}
	}

	public void Cancel()
	{
	}

	private void ReceiveGoToStuff(cnEvent myevent)
	{
		this.Exit();
	}

	private void Send(bool send)
	{
		// Keeps the four busy flags in step. The panels must already have been looked up in Start
		// or ReceiveInitMode.
		this.bSend = send;
		this.panelStore.bSend = send;
		this.inventoryTab.bSend = send;
		this.equipmentTab.bSend = send;
	}

	private void ClickHelp()
	{
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);
		cnEvent.SendEvent(cnEvent, new object[]
		{
			24
		});
	}

	public void DeleteItem(cnEvent myevent)
	{
		InventoryManagerScript.PlayerInventoryItem playerInventoryItem = (InventoryManagerScript.PlayerInventoryItem)myevent[1];
		// The item arrives in the event's slot 1, and its slot id is kept for DeleteItemOk. The
		// message box is given this object and that method's name as a string, so the method name
		// must not change.
		this.iDeleteItem = playerInventoryItem.SlotID;
		cnSystemMessageElement cnSystemMessageElement = cnSystemMessageManager.SendSystemMessageBox(base.gameObject, 153, "DeleteItemOk", string.Empty, null);
		cnSystemMessageElement.IconTexture = playerInventoryItem.icon;
		// Only general items show a count, taken from iOpt.
		if (playerInventoryItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
		{
			cnSystemMessageElement.iDeleteNums = playerInventoryItem.iOpt;
		}
	}

	private void DeleteItemOk()
	{
		sP_CL2FE_REQ_PC_ITEM_DELETE sP_CL2FE_REQ_PC_ITEM_DELETE;
		sP_CL2FE_REQ_PC_ITEM_DELETE.iSlotNum = this.iDeleteItem;
		// Deletes from the inventory location, using the slot remembered when the box opened.
		sP_CL2FE_REQ_PC_ITEM_DELETE.eIL = eItemLocation.eIL_Inven;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_DELETE)), 318767129, sP_CL2FE_REQ_PC_ITEM_DELETE);
		this.Send(true);
	}

	public void HammerItem(cnEvent myevent)
	{
		InventoryManagerScript.PlayerInventoryItem playerInventoryItem = (InventoryManagerScript.PlayerInventoryItem)myevent[1];
		// Same confirmation pattern as DeleteItem, with HammerItemOk named in the box.
		this.iHammerItem = playerInventoryItem.SlotID;
		cnSystemMessageElement cnSystemMessageElement = cnSystemMessageManager.SendSystemMessageBox(base.gameObject, 257, "HammerItemOk", string.Empty, null);
		cnSystemMessageElement.IconTexture = playerInventoryItem.icon;
	}

	private void HammerItemOk()
	{
		sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM;
		sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM.iItemSlot = this.iHammerItem;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM)), 318767266, sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM);
		this.Send(true);
	}

	/// <summary>
	/// Sized 8, one slot for each FuncType entry before Max.
	/// </summary>
	private cnStore.ManagerFunc[] arrayCallFunc = new cnStore.ManagerFunc[8];

	private cnAvatarStatus status;

	private cnOwnAvatarStatus ownstatus;

	private Status mystatus;

	private Status userstatus;

	private Transform tNpc;

	/// <summary>
	/// True from the moment a request is sent until its reply arrives. While set, it blocks the
	/// cancel key, CloseDlg and GUI input.
	/// </summary>
	private bool bSend;

	private bool bOldLockCursor;

	private Panel_UserStore panelStore;

	private Panel_PCStuffScript inventoryTab;

	private Panel_Equip equipmentTab;

	private int iDeleteItem;

	private int iHammerItem;

	/// <summary>
	/// List capacity taken from READY_SUCC; 0 until that reply.
	/// </summary>
	private int iMaxSlot;

	private int iUserID;

	private int iStoreOpenItemSlot;

	/// <summary>
	/// 0 for the player's own stall and 1 for another player's, matching eMyStore and eUserStore.
	/// </summary>
	private int iMode;

	/// <summary>
	/// Set when the own stall opens for sale, after which no more items can be registered.
	/// </summary>
	private bool bOpenStroe;

	public cnStore.delScroll pDelScroll;

	/// <summary>
	/// Pending item from ReceiveSetItemTaros, used up by Update.
	/// </summary>
	private InventoryManagerScript.PlayerInventoryItem pEquipItem;

	public enum FuncType
	{
		InitMode,
		GotoMain,
		SetItem,
		Unregist,
		Buy,
		SetItemTaros,
		OpenStore,
		StoreStateChange,
		Max
	}

	public delegate void ManagerFunc(cnEvent myevent);

	public delegate void delScroll(float fVal);

	public enum eStoreMode
	{
		eMyStore,
		eUserStore,
		eReturnStore,
		eNONE_STORE = -1
	}
}
