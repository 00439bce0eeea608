/*
 * Runs the vendor window as an event-driven MonoBehaviour that turns UI requests into server
 * requests and applies the server's replies. Requests arrive through ReceiveEvent, which indexes
 * arrayCallFunc by the event's function number. The handlers build request structs and send them
 * with cnEvent.SendPacket, then call Send(true) to mark a request as outstanding. Server replies
 * come back through ReceivePacket, which updates inventory slots and the player's currency and
 * calls Send(false). Update disables the GUI while a request is outstanding. The session opens in
 * SetVendorNpc, which must run first because it sets the player status and NPC fields the later
 * handlers use, and closes in Exit.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 상점창
/// </summary>

class cnVendor : MonoBehaviour
{
    /// <summary>
    /// Holds the NPC ID from the start-success reply, not the reply's vendor ID. The buy requests
    /// send it as NPC ID, vendor ID and list ID.
    /// </summary>
    private int iVendorID;
    private int iVendorTab;
    
    /// <summary>
    /// Both status references are looked up on the player in SetVendorNpc. The purchase and sale
    /// reply handlers write the currency and battery counts into ownstatus, so they need
    /// SetVendorNpc to have run first.
    /// </summary>
    private cnAvatarStatus status;
    private cnOwnAvatarStatus ownstatus;
    /// <summary>
    /// Set from slot 2 of the SetVendorNpc event. Exit reads it to play the NPC's closing voice
    /// line.
    /// </summary>
    private Transform tNpc = null;

    /// <summary>
    /// Marks a server request as outstanding. It is set only through Send, which also copies the
    /// flag to the three panels. While it is true, Update disables the GUI and both the cancel key
    /// and CloseDlg do nothing.
    /// </summary>
    private bool bSend = false;
    /// <summary>
    /// The cursor lock state saved by SetVendorNpc before it unlocks the cursor. Exit puts it back.
    /// </summary>
    private bool bOldLockCursor;
    private Panel_Vendor panelVendor = null;
    private Panel_PCStuffScript inventoryTab = null;
    private Panel_Equip equipmentTab = null;

    /// <summary>
    /// Each value is an index into arrayCallFunc and must match the ElementFuncNumber of the
    /// incoming event. Max is the table length, and no handler is registered for it.
    /// </summary>
    public enum FuncType
    {
        SetVendorNpc = 0,
        Buy,
        UseItem,
        RecentBuy,
        Sell,
        GoToStuff,
        Max
    }

    private enum eVendorTab
    {
        eWepTab = 0,
        eCloTab,
        eBatTab,
        eResTab,
        eTabMax
    }

    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// The dispatch table read by ReceiveEvent, with six entries. Awake fills every entry, so
    /// dispatch must not happen before Awake has run.
    /// </summary>
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    public cnVendor()
    {
    }

    /// <summary>
    /// Registers all six handlers and caches the panels. Unity runs this before Start, so events
    /// delivered after Awake already find a full table.
    /// </summary>
    public void Awake()
    {
        arrayCallFunc[(int)FuncType.SetVendorNpc] = new ManagerFunc(SetVendorNpc);
        arrayCallFunc[(int)FuncType.Buy] = new ManagerFunc(ReceiveBuy);
        arrayCallFunc[(int)FuncType.RecentBuy] = new ManagerFunc(ReceiveRecentBuy);
        arrayCallFunc[(int)FuncType.Sell] = new ManagerFunc(ReceiveSell);
        arrayCallFunc[(int)FuncType.GoToStuff] = new ManagerFunc(ReceiveGoToStuff);
        arrayCallFunc[(int)FuncType.UseItem] = new ManagerFunc(UseItem);
        
        // The vendor panel must be on the same GameObject, while the inventory and equipment
        // panels come from GUIManager.
        panelVendor = GetComponent(typeof(Panel_Vendor)) as Panel_Vendor;
        
        inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
        equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();

        if (inventoryTab == null || panelVendor == null)
            Logger.Log("null");
    }

    /// <summary>
    /// Looks the panels up again, in case GUIManager could not supply them during Awake. It also
    /// makes the inventory panel the default scroll target, so Update has a target before the mouse
    /// enters either panel.
    /// </summary>
    private void Start()
    {
        inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
        equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();

        panelVendor = GetComponent(typeof(Panel_Vendor)) as Panel_Vendor;
        pDelScroll = new delScroll(inventoryTab.Scroll);
    }

    /// <summary>
    /// Slot 0 of the event is the inventory slot number. Only items of type 9 send a request; every
    /// item sets iReturn to 1.
    /// </summary>
    public void UseItem(cnEvent recEvent)
    {
        // Asks the user container for the entity in the given slot. The container writes its
        // answer back into slot 0 of the same event, and the next line reads it from there.
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
        cnEvent.SendEvent(ev, 1, 0, (int)recEvent[0]);
        OCSlotEntity item = (OCSlotEntity)ev[0];
        
       Logger.Log("UseIte");
        if (item.Item.iItemType == 9)
        {
            Logger.Log("if(entity.Item.iItemType == (int)eItemType.eItemType_Chest)");
            sP_CL2FE_REQ_ITEM_CHEST_OPEN spc2cs = new sP_CL2FE_REQ_ITEM_CHEST_OPEN();
            spc2cs.iSlotNum = (int)recEvent[0];
            spc2cs.ChestItem.iID = (short)item.Item.iItemTableID;
            spc2cs.ChestItem.iOpt = item.Item.iItemOpt;
            spc2cs.ChestItem.iType = (short)item.Item.iItemType;
            spc2cs.ChestItem.iTimeLimit = 0; // too big to fit in the ochestslotentity  
            spc2cs.eIL = eItemLocation.eIL_Inven;

            // The packet size passed is the marshalled size of the request struct. Send(true) then
            // blocks the GUI until the chest-open success reply, or one of the numbered replies,
            // calls Send(false).
            cnEvent.SendPacket(
                Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_CHEST_OPEN)), (uint)csDefines.P_CL2FE_REQ_ITEM_CHEST_OPEN, spc2cs);

            Send(true);
        }
        recEvent.iReturn = 1;
    }

    /// <summary>
    /// Closes the vendor session in a fixed order. It leaves the inventory GUI mode, restores the
    /// cursor lock saved by SetVendorNpc, asks the main frame to change game mode, stops the UI
    /// sound and frees the vendor panel's assets. It is called from the cancel key, CloseDlg and
    /// the GoToStuff event.
    /// </summary>
    private void Exit()
    {
        cnEvent npcopen_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        cnEvent.SendEvent(npcopen_ev, (int)GUIMode.eGui_Exit);

        Screen.lockCursor = bOldLockCursor;

        npcopen_ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(npcopen_ev);

        SoundUtil.StopUIModeSound();
        panelVendor.FreeAssets();

        // Relies on tNpc being set by SetVendorNpc. The voice line plays only when that NPC has a
        // NpcMoveController.
        NpcMoveController npc = tNpc.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
        if (npc)
            AvatarUtil.CallVoicePlay(tNpc, npc.pStringTable.m_strComment2, eVoice.CloseNpcUI);
    }

    /// <summary>
    /// Runs every frame. It gates the GUI, handles the cancel key, routes the mouse wheel to the
    /// panel under the cursor, and drives the inventory and equipment panels, which this component
    /// updates and draws itself.
    /// </summary>
    private void Update()
    {
        // GUI.enabled is set again on every frame, so any of the three conditions greys out all
        // IMGUI controls drawn afterwards, including the panels' DoGUI calls in OnGUI.
        if (cnSystemMessageManager.IsSysPopUp() || bSend || GameFrame.bHelp)
            GUI.enabled = false;
        else
            GUI.enabled = true;

        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
        {
            // The main frame writes 1 into iReturn when it will let the cancel key close this
            // screen. Only then is the inventory asked whether a popup is still open.
            cnEvent interfaceopen_ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
            cnEvent.SendEvent(interfaceopen_ev);

            if (bSend == false && interfaceopen_ev.iReturn == 1 && cnSystemMessageManager.IsSysPopUp() == false)
            {
                interfaceopen_ev.Clear();

                cnEvent inventoryopen_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
                cnEvent.SendEvent(inventoryopen_ev);
                // PopupExit writes 0 into slot 0 when no inventory popup was open. Only in that
                // case does the whole vendor close; otherwise the key press only closes the popup.
                int bShow = (int)inventoryopen_ev[0];

                if (bShow == 0)
                    Exit();
            }
        }

        // The scroll target follows the panel under the mouse. When the cursor is over neither
        // panel, the last target is kept.
        if (inventoryTab.bInArea == true)
            pDelScroll = new delScroll(inventoryTab.Scroll);
        else if (panelVendor.bInArea == true)
            pDelScroll = new delScroll(panelVendor.Scroll);

        if (GUI.enabled == true && pDelScroll != null)
        {
            // The wheel axis is clamped to -1..1 and then scaled by 75, so the panel scrolls by at
            // most 75 units a frame. An axis value of 0.2 becomes 15; a value of -3 is clamped to
            // -1 and becomes -75.
            float wheel = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel),
                                        -1f, 1f) * 75f;
            pDelScroll(wheel);
        }

        // Unity's implicit bool conversion on components is false for a missing or destroyed
        // panel, so these calls are skipped instead of throwing.
        if (inventoryTab)
            inventoryTab.DoUpdate();

        if (equipmentTab)
            equipmentTab.DoUpdate();
    }

    void OnGUI()
    {
        if (inventoryTab)
            inventoryTab.DoGUI();

        if (equipmentTab)
            equipmentTab.DoGUI();
    }

    /// <summary>
    /// The scroll callback that Update calls with the scaled wheel value. It is bound to the Scroll
    /// method of whichever panel is the current target.
    /// </summary>
    public delegate void delScroll(float fVal);
    public delScroll pDelScroll = null;

    /// <summary>
    /// Registered as the inventory panel's closeDialog handler by SetVendorNpc. While a request is
    /// outstanding, closing is ignored.
    /// </summary>
    public void CloseDlg()
    {
        if (bSend == false)
        {
            cnEvent inventoryopen_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
            cnEvent.SendEvent(inventoryopen_ev);
            // Both handlers are detached even when a popup keeps the window open. SetVendorNpc
            // detaches and attaches them again on the next opening, so no handler is ever attached
            // twice.
            inventoryTab.closeDialog -= CloseDlg;
            inventoryTab.clickHelp -= ClickHelp;

            if ((int)inventoryopen_ev[0] == 0)
            {
                Exit();
            }

        }
    }

    /// <summary>
    /// Dispatches by ElementFuncNumber into arrayCallFunc. A number outside 0 to 5 throws
    /// IndexOutOfRangeException. Each handler, except ReceiveGoToStuff, sets iReturn itself.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        Logger.Log("Vendor ReceiveEvent " + myevent.ElementFuncNumber);
        arrayCallFunc[myevent.ElementFuncNumber](myevent);

    }

    /// <summary>
    /// Slot 0 holds the received socket data; a null packet is ignored. Each handled reply clears
    /// the outstanding-request flag through Send(false). Most replies also set iReturn to 1. Packet
    /// types not listed fall through and leave the flag as it was.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent)
    {
        csSocketData packet = (csSocketData)myEvent[0];

        if (packet != null)
        {
            switch (packet.GetPacketType())
            {
                // The first step of opening: a successful start is followed at once by a request
                // for the vendor's item table.
                case csDefines.P_FE2CL_REP_PC_VENDOR_START_SUCC:
                    {
                        sP_FE2CL_REP_PC_VENDOR_START_SUCC pRecBuf = packet.GetStructT<sP_FE2CL_REP_PC_VENDOR_START_SUCC>(0);

                        Logger.Log("sP_FE2CL_REP_PC_VENDOR_START_SUCC  succ " + pRecBuf.iNPC_ID);
                        int iNpcID = pRecBuf.iNPC_ID;
                        sP_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE spc2cs;
                        spc2cs.iNPC_ID = iNpcID;
                        // The NPC ID is stored here, and every later buy request sends it as its
                        // vendor ID.
                        iVendorID = iNpcID;
                        spc2cs.iVendorID = pRecBuf.iVendorID;

                        cnEvent.SendPacket(
                            Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE)), (uint)csDefines.P_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE, spc2cs);

                        myEvent.iReturn = 1;
                        Send(false);
                    }
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_START_FAIL:
                    // Shows system message 21. "Exit" is passed to the message box as a callback
                    // name, so the window can close after the player confirms.
                    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 21, "Exit");

                    myEvent.iReturn = 1;
                    Send(false);
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC:
                    {
                        sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC pRecBuf = packet.GetStructT<sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC>(0);
                        // The table reply itself goes to the inventory manager with the vendor GUI
                        // mode. The vendor panel then fills its item list.
                        cnEvent npcopen_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
                        cnEvent.SendEvent(npcopen_ev, (int)GUIMode.eGui_Vendor, pRecBuf);

                        myEvent.iReturn = 1;
                        Send(false);
                        panelVendor.SetVendorItem();
                    }
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_FAIL:
                    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 22, "Exit");

                    myEvent.iReturn = 1;
                    Send(false);
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC:
                    {
                        // A restore-buy reply returns a previously sold item to the inventory. The
                        // slot is rewritten from the reply's item fields with the time limit
                        // forced to 0.
                        sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC pRecBuf = packet.GetStructT<sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC>(0);
                       
                        sItemBase item = new sItemBase();
                        item.iID = pRecBuf.Item.iID;
                        item.iOpt = pRecBuf.Item.iOpt;
                        item.iType = pRecBuf.Item.iType;
                        item.iTimeLimit = 0;
                        
                        cnEvent inventory_ev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                        // The arguments 1 and 0 select the inventory slot. The container stores
                        // the item in the slot numbered iInvenSlotNum from the reply.
                        cnEvent.SendEvent(inventory_ev, 1, 0, pRecBuf.iInvenSlotNum, item);

                        // The reply's iCandy value replaces the local currency total, which keeps
                        // it the same as the server's figure.
                        ownstatus.iTaros = pRecBuf.iCandy;
                        // Random.Range with integer arguments excludes its maximum, so it returns
                        // 0 or 1. After adding 1 the sound played is "Money_Transfer01" or
                        // "Money_Transfer02".
                        SoundUtil.Playsound("Money_Transfer0" + ((int)(UnityEngine.Random.Range(0, 2) + 1)).ToString());
                        inventory_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.ResBuyItem);
                        cnEvent.SendEvent(inventory_ev, item);

                        inventory_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
                        // InitSlot comes last, after the slot and the currency have changed, so
                        // the inventory view is rebuilt from the new state.
                        cnEvent.SendEvent(inventory_ev);

                        myEvent.iReturn = 1;
                        Send(false);
                    }
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL:
                    {
                        sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL pRecvBuf = packet.GetStructT<sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL>(0);
                        Logger.Log("buy fail " + pRecvBuf.iErrorCode);

                        cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 23);

                        myEvent.iReturn = 1;
                        Send(false);
                    }
                    break;
                // Only releases the GUI. The slot itself is not updated by this handler.
                case csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_SUCC:
                    {
                        Logger.Log("csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_SUCC");
                        Send(false);
                        myEvent.iReturn = 1;
                    }
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC:
                    {
                        sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC pRecBuf = packet.GetStructT<sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC>(0);

                        // Unlike restore-buy, the bought item is written into the slot exactly as
                        // the reply gives it, time limit included.
                        sItemBase item = pRecBuf.Item;
                        cnEvent inventory_ev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                        cnEvent.SendEvent(inventory_ev, 1, 0, pRecBuf.iInvenSlotNum, item);

                        ownstatus.iTaros = pRecBuf.iCandy;
                        SoundUtil.Playsound("Money_Transfer0" + ((int)(UnityEngine.Random.Range(0, 2) + 1)).ToString());

                        inventory_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
                        cnEvent.SendEvent(inventory_ev);
                        myEvent.iReturn = 1;

                        Send(false);
                    }
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_BUY_FAIL:
                    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 23);

                    myEvent.iReturn = 1;
                    Send(false);
                    break;
                // A battery purchase writes no slot. It replaces the currency and both battery
                // counters with the server's values.
                case csDefines.P_FE2CL_REP_PC_VENDOR_BATTERY_BUY_SUCC:
                    {
                        sP_FE2CL_REP_PC_VENDOR_BATTERY_BUY_SUCC pRecBuf = packet.GetStructT<sP_FE2CL_REP_PC_VENDOR_BATTERY_BUY_SUCC>(0);

                        SoundUtil.Playsound("Money_Transfer0" + ((int)(UnityEngine.Random.Range(0, 2) + 1)).ToString());
                        ownstatus.iTaros = pRecBuf.iCandy;
                        ownstatus.iBatteryNano = pRecBuf.iBatteryN;
                        ownstatus.iBatteryWpn = pRecBuf.iBatteryW;

                        cnEvent inventory_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
                        cnEvent.SendEvent(inventory_ev);
                        myEvent.iReturn = 1;

                        Send(false);
                    }
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_BATTERY_BUY_FAIL:
                    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 24);

                    myEvent.iReturn = 1;
                    Send(false);
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC:
                    {
                        sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC pRecBuf = packet.GetStructT<sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC>(0);
                        sItemBase item = pRecBuf.Item;
                        // When the sold item's type is 7, the slot takes ItemStay from the reply.
                        // Otherwise it takes the sold item with iID set to 0. The SellItem event
                        // still receives the reply's Item field.
                        if (pRecBuf.Item.iType == 7)
                        {
                            item = pRecBuf.ItemStay;
                        }
                        else
                        {
                            item.iID = 0;
                        }

                        cnEvent inventory_ev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                        cnEvent.SendEvent(inventory_ev, 1, 0, pRecBuf.iInvenSlotNum, item);

                        ownstatus.iTaros = pRecBuf.iCandy;
                        SoundUtil.Playsound("Money_Transfer0" + ((int)(UnityEngine.Random.Range(0, 2) + 1)).ToString());

                        inventory_ev = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SellItem);
                        cnEvent.SendEvent(inventory_ev, pRecBuf.Item);

                        myEvent.iReturn = 1;
                        Send(false);
                    }
                    break;
                case csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL:
                    cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 25);

                    myEvent.iReturn = 1;
                    Send(false);
                    break;
                // These three packet types only release the GUI and leave iReturn unset.
                case 822083641:
                    Send(false);
                    break;
                case 822083882:
                    Send(false);
                    break;
                case 822083883:
                    Send(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Event slots 0 to 3 carry the item ID, item type, option and time limit. The free-slot lookup
    /// is done here, but Buy does its own lookup for the slot it sends.
    /// </summary>
    private void ReceiveBuy(cnEvent recEvent)
    {
        Logger.Log("ReceiveBuy");
        int iItemID = (int)recEvent[0];
        int iItemType = (int)recEvent[1];
        int iOpt = (int)recEvent[2];
        int iTimeLimit = (int)recEvent[3];

        cnEvent invenSlotEv = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
        cnEvent.SendEvent(invenSlotEv, 0, 1);
        int iFreeSlot = (int)invenSlotEv[0];

        // An option of 0 is sent as 1. Otherwise the general item table decides: an element of
        // type 2 goes through BuyGeneral, and every other item goes through Buy with its own
        // option.
        if (iOpt == 0)
        {
            Buy(iItemID, iItemType, 1, iFreeSlot, iTimeLimit);
        }
        else
        {
            invenSlotEv = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(invenSlotEv, (int)TableContainer.TableObject.GeneralItemTable,
                                (int)GeneralItemTableScript.Type.Data, iItemID);
            GeneralItemElement item = (GeneralItemElement)invenSlotEv[0];

            if (item.m_iItemType == 2)
            {
                BuyGeneral(iItemID, iItemType, iOpt, iTimeLimit);
            }
            else
            {
                Buy(iItemID, iItemType, iOpt, iFreeSlot, iTimeLimit);
            }
        }

        recEvent.iReturn = 1;
    }

    /// <summary>
    /// 상점 아이템 구입
    /// </summary>
    /// <param name="iItemID">아이템</param>
    /// <param name="iItemType">아이템 종류</param>
    /// <param name="iSlot">인벤 슬롯 번호</param>
    public void Buy(int iItemID, int iItemType, int iOpt, int iSlot, int iTimeLimit)
    {
        // Asks the user container for a free inventory slot. The slot written into the request is
        // this lookup's result, not the iSlot argument. A negative result sends nothing and shows
        // message 12, so the GUI stays enabled.
        cnEvent invenSlotEv = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
        cnEvent.SendEvent(invenSlotEv, eSlotType.eSlotType_Inventory, 0);
        sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY spc2cs = new sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY();
        spc2cs.iNPC_ID = iVendorID;
        spc2cs.iVendorID = iVendorID;
        // The list ID is the vendor ID narrowed to sbyte, and it is sent with the NPC ID and
        // vendor ID as one value.
        spc2cs.iListID = (sbyte)iVendorID;
        spc2cs.Item.iID = (short) iItemID;
        spc2cs.Item.iType = (short)iItemType;
        spc2cs.Item.iOpt = iOpt;
        spc2cs.iInvenSlotNum = iSlot;
        spc2cs.Item.iTimeLimit = iTimeLimit;

        Logger.Log("iTimeLimit " + iTimeLimit);

        spc2cs.iInvenSlotNum = (int)invenSlotEv[0];
        if (spc2cs.iInvenSlotNum >= 0) 
        {
            Logger.Log("Buy iVendor " + iVendorID + " iID " + iItemID + " iType " + iItemType + " iOpt "+ iOpt);

            cnEvent.SendPacket(
                Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY)), (uint)csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_BUY, spc2cs);

            Send(true);
        }
        else
        {
            Logger.Log("Buy fail");
            cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 12);
        }
    }

    /// <summary>
    /// 상점 구입 취소
    /// </summary>
    public void Cancel()
    {

    }

    /// <summary>
    /// Sends the battery-buy request. Item.iOpt doubles as a pass/fail flag: a value of -1 means
    /// the request is not sent. No message is shown in that case, and the GUI stays enabled because
    /// Send(true) is skipped.
    /// </summary>
    public void BuyGeneral(int iItemID, int iItemType, int iOpt, int iTimeLimit)
    {
        cnEvent invenSlotEv;
        sP_CL2FE_REQ_PC_VENDOR_BATTERY_BUY spc2cs = new sP_CL2FE_REQ_PC_VENDOR_BATTERY_BUY();
        spc2cs.iNPC_ID = iVendorID;
        spc2cs.iVendorID = iVendorID;
        spc2cs.iListID = (sbyte)iVendorID;
        spc2cs.Item.iID = (short)iItemID;
        spc2cs.Item.iType = (short)iItemType;
        spc2cs.Item.iOpt = iOpt;
        spc2cs.Item.iTimeLimit = iTimeLimit;

        invenSlotEv = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        cnEvent.SendEvent(invenSlotEv, TableContainer.TableObject.GeneralItemTable,
                            GeneralItemTableScript.Type.Data, iItemID);
        GeneralItemElement item = (GeneralItemElement)invenSlotEv[0];
        // No table element means no request. Items whose m_iBatteryRecharge is non-zero skip the
        // free-slot check, since they need no inventory slot.
        if (item != null)
        {
            if (item.m_iBatteryRecharge == 0)
            {
                invenSlotEv = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                cnEvent.SendEvent(invenSlotEv, eSlotType.eSlotType_Inventory, 0);
                if ((int)invenSlotEv[0] == -1)
                { // no free slot
                    spc2cs.Item.iOpt = -1; // use as failed confirmation flag
                }
            }
        }
        else
        {
            spc2cs.Item.iOpt = -1;
        }

        // A caller option of -1 also suppresses the request, because it cannot be told apart from
        // the failure flag.
        if (spc2cs.Item.iOpt != -1)
        {
            cnEvent.SendPacket(
                 Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VENDOR_BATTERY_BUY)), (uint)csDefines.P_CL2FE_REQ_PC_VENDOR_BATTERY_BUY, spc2cs);
            Send(true);
        }

    }

    /// <summary>
    /// Event slots 0 to 3 carry the item ID, item type, option and the row of the recent-purchase
    /// list.
    /// </summary>
    private void ReceiveRecentBuy(cnEvent recEvent)
    {
        int iItemID = (int)recEvent[0];
        int iItemType = (int)recEvent[1];
        int iOpt = (int)recEvent[2];
        int iRow = (int)recEvent[3];

        RecentBuy(iRow, iItemID, iItemType, iOpt);

        recEvent.iReturn = 1;
    }

    /// <summary>
    /// 상점 아이템 구매 취소
    /// </summary>
    /// <param name="iItemID">아이템</param>
    /// <param name="iItemType">아이템 종류</param>
    public void RecentBuy(int iRow, int iItemID, int iItemType, int iOpt)
    {
        // Finds a free inventory slot for the restored item. When none is found (a negative slot),
        // nothing is sent and no message is shown.
        cnEvent invenSlotEv = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
        cnEvent.SendEvent(invenSlotEv, eSlotType.eSlotType_Inventory, 0);
        sP_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY spc2cs = new sP_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY();
        spc2cs.iNPC_ID = iVendorID;
        spc2cs.iVendorID = iVendorID;
        // Unlike Buy, the list ID here is the row, narrowed to sbyte.
        spc2cs.iListID = (sbyte)iRow;
        spc2cs.Item.iID = (short)iItemID;
        spc2cs.Item.iType = (short)iItemType;
        spc2cs.Item.iOpt = iOpt;
        spc2cs.iInvenSlotNum = (int)invenSlotEv[0];
        spc2cs.Item.iTimeLimit = 0;

        if (spc2cs.iInvenSlotNum >= 0)
        {
            cnEvent.SendPacket(
                Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY)), (uint)csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY, spc2cs);
            Send(true);
        }


    }


    /// <summary>
    /// 상점 구입 취소
    /// </summary>
    public void RecentBuyCancel()
    {

    }

    /// <summary>
    /// Event slots 0 to 3 carry the item ID, item type, inventory slot and count.
    /// </summary>
    private void ReceiveSell(cnEvent recEvent)
    {
        int iItemID = (int)recEvent[0];
        int iItemType = (int)recEvent[1];
        int iItemSlotNum = (int)recEvent[2];
        int iCount = (int)recEvent[3];
        Sell(iItemID, iItemType, iItemSlotNum, iCount);

        recEvent.iReturn = 1;
    }

    /// <summary>
    /// 상점 아이템 판매
    /// </summary>
    /// <param name="iItemID">아이템</param>
    /// <param name="iItemType">아이템 종류</param>
    /// <param name="iItemSlotNum">인벤 슬롯 번호</param>
    public void Sell(int iItemID, int iItemType, int iItemSlotNum, int iCount)
    {
        // Types 9 and 8 are refused on the client with messages 107 and 108, and no request is
        // sent.
        if (iItemType == 9)
        {
            cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 107);
            return;
        }
        if (iItemType == 8)
        {
            cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 108);
            return;
        }
       
        {
            int iSell = 0;
            // Type 7 is looked up in the general item table layout; every other type uses the
            // equipment item layout. AvatarUtil.ItemTypeToTableType picks the table in both cases.
            // The element's m_iSellAble decides whether the sale is allowed.
            if (iItemType == 7)
            {
                cnEvent tableInvenEv = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                cnEvent.SendEvent(tableInvenEv, AvatarUtil.ItemTypeToTableType(iItemType),
                                GeneralItemTableScript.Type.Data, iItemID);
                GeneralItemElement item = (GeneralItemElement)tableInvenEv[0];
                iSell = item.m_iSellAble;
            }
            else 
            {
                cnEvent tableInvenEv = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                cnEvent.SendEvent(tableInvenEv, AvatarUtil.ItemTypeToTableType(iItemType),
                                EquipmentItemTableScript.Type.Data, iItemID);
                ItemElement item = (ItemElement)tableInvenEv[0];
                iSell = item.m_iSellAble;

                cnEvent equipOpenEv = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
                cnEvent.SendEvent(equipOpenEv, (int)eSlotType.eSlotType_Inventory, 0, iItemSlotNum);
                OCSlotEntity entity = (OCSlotEntity)equipOpenEv[0];
            }

            // Only a m_iSellAble value of exactly 1 permits the sale. Any other value shows
            // message 109. The request carries only the slot and count; the item ID and type are
            // used only for this check.
            if (iSell == 1)
            {
                sP_CL2FE_REQ_PC_VENDOR_ITEM_SELL spc2cs;
                spc2cs.iInvenSlotNum = iItemSlotNum;
                spc2cs.iItemCnt = iCount;

                Logger.Log("Send Sell");
                cnEvent.SendPacket(
                    Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VENDOR_ITEM_SELL)), (uint)csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_SELL, spc2cs);

                Send(true);
            }
            else
            {
                cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 109);
            }
        }
    }

    /// <summary>
    /// 상점 판매 취소
    /// </summary>
    public void SellCancel()
    {

    }

    /// <summary>
    /// Opens the vendor for an NPC. Event slots 0 to 2 carry the NPC ID, the vendor ID and the
    /// NPC's Transform. The start request is sent here, and the start-success reply in
    /// ReceivePacket continues the opening by requesting the item table.
    /// </summary>
    private void SetVendorNpc(cnEvent recEvent)
    {
        SoundUtil.PlayUIModeSound();

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
        cnEvent.SendEvent(ev);
        // Caches the player's status components. The purchase and sale reply handlers need them
        // later to update the currency.
        Transform own = (Transform)ev[0];
        ownstatus = own.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        status = own.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

        // Saves the cursor lock before freeing the cursor for the window. Exit restores the saved
        // value.
        bOldLockCursor = Screen.lockCursor;
        Screen.lockCursor = false;

        int npcid = (int)recEvent[0];
        int vendorid = (int)recEvent[1];
        tNpc = (Transform)recEvent[2];

        sP_CL2FE_REQ_PC_VENDOR_START spc2cs;

        spc2cs.iNPC_ID = npcid;
        spc2cs.iVendorID = vendorid;

        cnEvent.SendPacket(
            Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VENDOR_START)), (uint)csDefines.P_CL2FE_REQ_PC_VENDOR_START, spc2cs);

        // Looks up the vendor panel again instead of using the cached panelVendor. Both lookups
        // are on this same GameObject.
        Panel_Vendor vendorPanel = GetComponent(typeof(Panel_Vendor)) as Panel_Vendor;

        vendorPanel.SetNpc(tNpc);

        recEvent.iReturn = 1;

        Logger.Log("SetVendorNpc");

        // The panels are shown at once, before any reply arrives. The item list is filled only
        // when the table-update success reply comes in.
        panelVendor.ShowWindow();

        // Each opening drops any handlers left from an earlier opening and adds them again.
        inventoryTab.closeDialog -= CloseDlg;
        inventoryTab.clickHelp -= ClickHelp;
        inventoryTab.closeDialog += CloseDlg;
        inventoryTab.clickHelp += ClickHelp;
        inventoryTab.ActiveInventoryTab = 0;
        inventoryTab.ShowWindow();

        equipmentTab.ShowWindow(); 
    }

    /// <summary>
    /// Closes the vendor directly and does not set iReturn.
    /// </summary>
    private void ReceiveGoToStuff(cnEvent myevent)
    {
        Exit();
    }


    /// <summary>
    /// Keeps the busy flag of this component and of the three panels the same. Every request sender
    /// passes true and every handled reply passes false.
    /// </summary>
    private void Send(bool send)
    {
        bSend = send;

        panelVendor.bSend = send;
        inventoryTab.bSend = send;
        equipmentTab.bSend = send;
    }

    /// <summary>
    /// Registered as the inventory panel's help click handler. It asks the main frame to start a
    /// help guide with argument 0.
    /// </summary>
    void ClickHelp()
    {
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);
        cnEvent.SendEvent(ev, 0);
    }

    /// <summary>
    /// Slot number saved between DeleteItem and DeleteItemOk, because the confirmation callback
    /// receives no arguments.
    /// </summary>
    int iDeleteItem;
    public void DeleteItem(cnEvent myevent)
    {
        InventoryManagerScript.PlayerInventoryItem tempItemData = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

        iDeleteItem = tempItemData.SlotID;

        // Opens confirmation message 153 with "DeleteItemOk" as the confirm callback name and the
        // item's icon. For general items the dialog also shows iOpt as the number to delete.
        cnSystemMessageElement SysMsgElmt = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 153, "DeleteItemOk", "", null);
        SysMsgElmt.IconTexture = tempItemData.icon;

        if (tempItemData.ItemType == InventoryManagerScript.sItemType.eItemType_General)
        {
            SysMsgElmt.iDeleteNums = tempItemData.iOpt;
        }
    }

    /// <summary>
    /// Sends the delete request for the slot saved by the last DeleteItem call, always as an
    /// inventory location, then blocks the GUI.
    /// </summary>
    private void DeleteItemOk()
    {
        sP_CL2FE_REQ_PC_ITEM_DELETE spc2cs;
        spc2cs.iSlotNum = iDeleteItem;
        spc2cs.eIL = eItemLocation.eIL_Inven;

        cnEvent.SendPacket(
            Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_DELETE)), (uint)csDefines.P_CL2FE_REQ_PC_ITEM_DELETE, spc2cs);

        Send(true);
    }

    /// <summary>
    /// Slot number saved by HammerItem for HammerItemOk, which is the confirmation callback of
    /// message 257.
    /// </summary>
    int iHammerItem;
    public void HammerItem(cnEvent myevent)
    {
        InventoryManagerScript.PlayerInventoryItem tempItemData = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

        iHammerItem = tempItemData.SlotID;

        cnSystemMessageElement SysMsgElmt = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 257, "HammerItemOk", "", null);
        SysMsgElmt.IconTexture = tempItemData.icon;
    }

    /// <summary>
    /// Sends the disassemble request for the saved slot and blocks the GUI until a reply calls
    /// Send(false).
    /// </summary>
    private void HammerItemOk()
    {
        sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM spc2cs;
        spc2cs.iItemSlot = iHammerItem;

        cnEvent.SendPacket(
            Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM)), (uint)csDefines.P_CL2FE_REQ_PC_DISASSEMBLE_ITEM, spc2cs);

        Send(true);
    }
}
