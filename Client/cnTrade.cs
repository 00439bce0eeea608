/*
 * Runs one player-to-player trade on the client. Init starts a session: it is reached through
 * ReceiveInit or called directly. It records the From/To IDs and which offer packet started the
 * trade, opens the trade, inventory and equipment panels, and snapshots the inventory. Player
 * actions reach the handler table through ReceiveEvent and become register, unregister, confirm,
 * cancel and chat packets. Server replies arrive in ReceivePacket, which updates the panels and
 * inventory slots. Most requests take the shared bSend lock through Send(true), and most replies
 * release it; TradeOut ends the session locally and restores the saved inventory.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Client side of one player-to-player trade: sends trade requests, applies server replies to the
/// trade panel and inventory, and restores the interface when the trade ends.
/// </summary>
class cnTrade : MonoBehaviour
{
    private cnAvatarStatus status;
    /// <summary>
    /// This player's own status, taken from the player transform in Init. Its iTaros is the upper
    /// bound SetTrade checks for cash offers, and the trade-success reply overwrites it with the
    /// server's total.
    /// </summary>
    private cnOwnAvatarStatus ownstatus;
    /// <summary>
    /// Found on the same transform in Init. It supplies iMyID and the special-state check that
    /// filters incoming free chat in ReceivePacket.
    /// </summary>
    private Status baseStatus;
    public GUISkin pMenuSkin;
    /// <summary>
    /// The From and To IDs copied from the offer packet given to Init. Every outgoing trade packet
    /// repeats this pair, whichever side sends it.
    /// </summary>
    int iFrom;
    int iTo;
    /// <summary>
    /// This player's ID, read from baseStatus in Init. Replies compare iID_Request against it to
    /// tell this player's own actions from the partner's.
    /// </summary>
    int iMyID;
    /// <summary>
    /// True when Init was given packet type 822083650 and false for 822083652. The confirm reply
    /// reads it to decide whether a confirm belongs to this player or the partner.
    /// </summary>
    bool bTreadReq;
    /// <summary>
    /// Set when a reply shows the partner ended the trade. Afterwards, refusal and abort replies
    /// that carry this player's own ID break out without calling TradeOut again.
    /// </summary>
    bool bOfferCancel;
    /// <summary>
    /// Request-pending lock. It changes only through Send, which copies it to the three panels.
    /// </summary>
    bool bSend;
    bool bOldLockCursor;
    /// <summary>
    /// Inventory slot picked by DeleteItem, held until DeleteItemOk sends the delete request.
    /// </summary>
    int iDeleteItem;
    /// <summary>
    /// Inventory slot picked by HammerItem, held until HammerItemOk sends the disassemble request.
    /// </summary>
    int iHammerItem;
    public Rect PopupRect;
    public Rect PopupTextRect;
    public Rect OkRect;
    public Texture IconTexture;

    /// <summary>
    /// Element function numbers this component answers through ReceiveEvent. Max only sizes the
    /// handler table and has no handler of its own.
    /// </summary>
    public enum FuncType
    {
        SetTrade,
        Init,
        Confirm,
        Exit,
        SetTaros,
        Unregist,
        Max,
    }
    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Indexed by FuncType; ReceiveEvent calls the entry at the event's ElementFuncNumber, so every
    /// value below Max needs a handler bound in Awake.
    /// </summary>
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    /// <summary>
    /// Fills the handler table for all six values below Max, so any FuncType other than Max
    /// dispatches to a bound method.
    /// </summary>
    public void Awake()
    {
        Logger.Log("Trade Awake ");
        arrayCallFunc[(int)FuncType.SetTrade] = new ManagerFunc(ReceiveSetTrade);
        arrayCallFunc[(int)FuncType.Init] = new ManagerFunc(ReceiveInit);
        arrayCallFunc[(int)FuncType.Confirm] = new ManagerFunc(ReceiveConfirm);
        arrayCallFunc[(int)FuncType.Exit] = new ManagerFunc(ReceiveExit);
        arrayCallFunc[(int)FuncType.SetTaros] = new ManagerFunc(ReceiveSetTaros);
        arrayCallFunc[(int)FuncType.Unregist] = new ManagerFunc(ReceiveUnregits);
    }

    public delegate void delScroll(float fVal);
    /// <summary>
    /// Target for mouse-wheel input. Start points it at the inventory panel, and Update moves it to
    /// whichever of the two panels is under the cursor.
    /// </summary>
    public delScroll pDelScroll;

    Panel_Trade panelTrade;
    Panel_PCStuffScript inventoryTab;
    Panel_Equip equipmentTab;
    MenuChatScript mcScript;
    /// <summary>
    /// Holds OCSlotEntity copies of the inventory made in Init. TradeOut writes them back, and the
    /// trade-success case empties it first so nothing is restored over the traded items.
    /// </summary>
    ArrayList mItemList = new ArrayList();
    /// <summary>
    /// Read only by the refusal case in ReceivePacket. In Trade_Wait, a refusal calls TradeOut at
    /// once and skips the ID checks.
    /// </summary>
    public TradeStatus tStatus;

    /// <summary>
    /// Binds the panel references and the first scroll target. Init repeats the same lookups and
    /// calls Start itself when panelTrade is still null, so the trade opens correctly whichever of
    /// the two runs first.
    /// </summary>
    private void Start()
    {
        inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
        equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
        panelTrade = GetComponent(typeof(Panel_Trade)) as Panel_Trade;
        mcScript = GetComponent(typeof(MenuChatScript)) as MenuChatScript;

        pDelScroll = new delScroll(inventoryTab.Scroll);
    }

    private void Update()
    {
        // This runs on every frame while the condition holds, so the cancel and message box can
        // repeat until the condition clears or the component stops updating.
        if (GameCondition.IsEventCondition(eCondition.eC_Combat))
        {
            CloseDlg();
            cnGUINanocom.SendMessageBox(gameObject, 0, "Your trade has been cancelled because combat has started.", 1, null, "", "", null);
        }

        // While a request is pending (bSend), a system popup is open or help is shown, GUI input
        // is disabled so no second request goes out before the reply.
        if (cnSystemMessageManager.IsSysPopUp() || bSend || GameFrame.bHelp)
            GUI.enabled = false;
        else
            GUI.enabled = true;

        // Cancel first asks the main frame through an event. Only when that event returns 1 and no
        // request is pending does the key go on to the inventory popup check.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
        {
            cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
            cnEvent.SendEvent(myEvent);
            // Cancel only closes the trade when no request is pending and the first query returns
            // 1.
            if (!bSend && myEvent.iReturn == 1)
            {
                myEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
                cnEvent.SendEvent(myEvent);
                // Same check as CloseDlg: the cancel request goes out only when the query result
                // is 0.
                if ((int)myEvent[0] == 0)
                    TradeOff();
            }
        }

        // Scroll goes to the panel under the cursor; when neither is, the last target is kept.
        if (inventoryTab.bInArea)
            pDelScroll = new delScroll(inventoryTab.Scroll);
        else if (panelTrade.bInArea)
            pDelScroll = new delScroll(panelTrade.Scroll);

        if (GUI.enabled && pDelScroll != null)
        {
            // Wheel input is clamped to [-1, 1] and scaled, so one frame scrolls at most 75 units,
            // e.g. 0.4 gives 30.
            float fValue = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1f, 1f) * 75;
            pDelScroll(fValue);
        }

        // The inventory and equipment panels get DoUpdate from here each frame. Unity's object
        // test skips a panel that is missing or destroyed.
        if (inventoryTab)
            inventoryTab.DoUpdate();

        if (equipmentTab)
            equipmentTab.DoUpdate();
    }

    /// <summary>
    /// Does nothing while a request is pending, so the help and close handlers stay attached until
    /// the reply arrives.
    /// </summary>
    public void CloseDlg()
    {
        if (bSend)
            return;

        // The inventory manager answers the PopupExit event in slot 0, and that answer decides
        // below whether the trade is cancelled.
        cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
        cnEvent.SendEvent(myEvent);
        // Unsubscribes the handlers Init added, so a later Init does not add them twice.
        inventoryTab.closeDialog -= new Panel_PCStuffScript.VoidDelegate(CloseDlg);
        inventoryTab.clickHelp -= new Panel_PCStuffScript.VoidDelegate(ClickHelp);
        // The handlers above come off whatever PopupExit returns. Only a 0 result sends the cancel
        // packet and closes the trade.
        if ((int)myEvent[0] == 0)
            TradeOff();
    }

    public void ReceiveEvent(cnEvent myevent)
    {
        // An element number at or above Max throws; an unbound slot throws on the null delegate.
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    public void ReceivePacket(cnEvent myEvent)
    {
        // Every handled reply calls Send(false) to unlock the GUI; the delete-time-limit and
        // chat-fail cases leave the lock as it is.
        csSocketData mySocketData = (csSocketData)myEvent[0];
        if (mySocketData != null)
        {
            // Each case reads its struct from offset 0 of the payload, except the expired-item
            // case, which also reads entries after the header.
            switch ((uint)mySocketData.GetPacketType())
            {
                // A matching offer success only releases the lock and leaves iReturn alone. Only
                // the mismatch path marks the event as handled.
                case 822083652:
                    {
                        sP_FE2CL_REP_PC_TRADE_OFFER_SUCC packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_SUCC>(0);
                        // An offer success that does not match this trade's From/To pair is
                        // answered with a cancel, so a stray offer is declined.
                        if (packet.iID_From != iFrom || packet.iID_To != iTo)
                        {
                            Logger.Log("csDefines.P_FE2CL_REP_PC_TRADE_OFFER: " + packet.iID_From + " " + iFrom
                                + " " + packet.iID_To + " " + iTo);
                            // The cancel carries the stray packet's own From and To, not the
                            // stored pair, with this player as the requester.
                            sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL packet2;
                            packet2.iID_From = packet.iID_From;
                            packet2.iID_To = packet.iID_To;
                            packet2.iID_Request = iMyID;
                            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER_CANCEL)), 318767139, packet2);
                            myEvent.iReturn = 1;
                        }
                        Send(false);
                        break;
                    }
                case 822083653:
                    {
                        Logger.Log(" csDefines.P_FE2CL_REP_PC_TRADE_OFFER_REFUSAL");
                        // While waiting for a reply the refusal just ends the trade, with no
                        // message and no unlock here.
                        if (tStatus == TradeStatus.Trade_Wait)
                        {
                            TradeOut();
                            break;
                        }
                        sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL>(0);
                        // Our own refusal ends the trade unless the other side already cancelled;
                        // the early breaks skip Send(false) and iReturn.
                        if (packet.iID_Request == iMyID)
                        {
                            if (bOfferCancel)
                                break;
                            TradeOut();
                            break;
                        }
                        else
                        {
                            // Marks that the partner ended the offer, so a later reply carrying
                            // our own ID does not run TradeOut a second time.
                            bOfferCancel = true;
                            // Search returns the partner's transform in slot 0. The null check
                            // below shows it can come back empty.
                            cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
                            cnEvent.SendEvent(myEvent2, new object[] { iTo });
                            Transform pPlayerTransform = (Transform)myEvent2[0];
                            // The partner can be out of view; then the message uses a placeholder
                            // name.
                            if (pPlayerTransform != null)
                            {
                                cnAvatarStatus Avatar = pPlayerTransform.gameObject.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                                // Message 27 takes the partner's first and last name, joined by a
                                // space, as its one parameter.
                                cnGUINanocom.SendMessageBox(gameObject, 0, 27, 1, null, "", "", new string[] { Avatar.szFirstName + " " + Avatar.szLastName });

                            }
                            else
                            {
                                cnGUINanocom.SendMessageBox(gameObject, 0, 27, 1, null, "", "", new string[] { "unknow" });
                            }
                        }
                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                // Handled like a refusal but without the Trade_Wait shortcut. The partner branch
                // shows message 28 with only the first name.
                case 822083654:
                    {
                        sP_FE2CL_REP_PC_TRADE_OFFER_ABORT packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_ABORT>(0);
                        if (packet.iID_Request == iMyID)
                        {
                            if (bOfferCancel)
                                break;
                            TradeOut();
                            break;
                        }
                        else
                        {
                            bOfferCancel = true;
                            cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
                            cnEvent.SendEvent(myEvent2, new object[] { iTo });
                            Transform pPlayerTransform = (Transform)myEvent2[0];
                            // Unity's implicit bool on a Transform is false for null and for
                            // destroyed objects, so either case takes the placeholder path.
                            if (pPlayerTransform)
                            {
                                cnAvatarStatus Avatar = pPlayerTransform.gameObject.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 28, "TradeOut", "", new string[] { Avatar.szFirstName });
                            }
                            else
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 28, "TradeOut", "", new string[] { "none" });
                        }
                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                // Unlike the refusal and abort cases, this player's own cancel calls TradeOut even
                // when bOfferCancel is already set.
                case 822083651:
                    {
                        sP_FE2CL_REP_PC_TRADE_OFFER_CANCEL packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_OFFER_CANCEL>(0);
                        if (packet.iID_Request == iMyID)
                        {
                            TradeOut();
                            break;
                        }
                        else
                        {
                            // The message differs from the abort case: 29 instead of 28, with the
                            // same name lookup through iTo.
                            bOfferCancel = true;
                            cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
                            cnEvent.SendEvent(myEvent2, new object[] { iTo });

                            Transform pPlayerTransform = (Transform)myEvent2[0];
                            if (pPlayerTransform)
                            {
                                cnAvatarStatus Avatar = pPlayerTransform.gameObject.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 29, "TradeOut", "", new string[] { Avatar.szFirstName });
                            }
                            else
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 29, "TradeOut", "", new string[] { "none" });
                        }
                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                case 822083655:
                    {
                        sP_FE2CL_REP_PC_TRADE_CONFIRM packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_CONFIRM>(0);

                        // Decides which side this confirm is from: the partner (UserReady) or this
                        // player (OwnReady). The rule flips with bTreadReq because iFrom/iTo mean
                        // opposite sides for the offered player and the one who offered.
                        if ((!bTreadReq && (packet.iID_To == packet.iID_Request)) ||
                            (bTreadReq && (packet.iID_From == packet.iID_Request)))
                        {
                            panelTrade.UserReady = true;
                        }
                        else
                        {
                            panelTrade.OwnReady = true;
                        }

                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                case 822083656:
                    {
                        // This player's own confirm cancel closes locally. The partner's marks the
                        // trade as ended by the other side and names the requester in message 30.
                        sP_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL>(0);
                        if (packet.iID_Request == iMyID)
                        {
                            TradeOut();
                            break;
                        }
                        else
                        {
                            bOfferCancel = true;
                            cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
                            // Unlike the other cancel cases this looks up the requester, not iTo.
                            cnEvent.SendEvent(myEvent2, new object[] { packet.iID_Request });

                            Transform pPlayerTransform = (Transform)myEvent2[0];
                            if (pPlayerTransform)
                            {
                                cnAvatarStatus Avatar = pPlayerTransform.gameObject.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 30, "TradeOut", "", new string[] { Avatar.szFirstName });
                            }
                            else
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 30, "TradeOut", "", new string[] { "none" });
                        }
                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                // Same steps as the confirm cancel case, except that the partner's name is looked
                // up through the stored iTo.
                case 822083657:
                    {
                        sP_FE2CL_REP_PC_TRADE_CONFIRM_ABORT packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_CONFIRM_ABORT>(0);
                        if (packet.iID_Request == iMyID)
                        {
                            TradeOut();
                            break;
                        }
                        else
                        {
                            bOfferCancel = true;
                            cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
                            cnEvent.SendEvent(myEvent2, new object[] { iTo });

                            Transform pPlayerTransform = (Transform)myEvent2[0];
                            if (pPlayerTransform)
                            {
                                cnAvatarStatus Avatar = pPlayerTransform.gameObject.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 30, "TradeOut", "", new string[] { Avatar.szFirstName });
                            }
                            else
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 30, "TradeOut", "", new string[] { "none" });
                        }
                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                case 822083658:
                    {
                        sP_FE2CL_REP_PC_TRADE_CONFIRM_SUCC packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_CONFIRM_SUCC>(0);
                        // The server's currency total replaces the local value; received items are
                        // applied next.
                        ownstatus.iTaros = packet.iCandy;

                        // The packet's item block goes to the user container as the single
                        // argument of one ReceiveSlot event.
                        cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 12);
                        cnEvent.SendEvent(myEvent2, new object[] { packet.Item });
                        // Cleared before TradeOut so the snapshot items are not written back over
                        // the traded inventory.
                        mItemList.Clear();

                        TradeOut();
                        Send(false);
                        myEvent.iReturn = 1;
                        // The sound and message 160 come after TradeOut and the unlock.
                        SoundUtil.Playsound("Action_Sucess");
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 160, "", "");
                        break;
                    }
                // This reply shows message 31 and sets bOfferCancel, but does not call TradeOut.
                // The panel stays open, and the lock is released.
                case 822083659:
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 31, "TradeOut");
                        bOfferCancel = true;
                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                case 822083660:
                    {
                        sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC>(0);
                        if (iMyID == packet.iID_Request)
                        {
                            // Builds the inventory entry to write into the column the item came
                            // from. It is filled differently by type below.
                            sItemBase myItem = new sItemBase();

                            // For type 7 the inventory slot shows the item left after registering,
                            // and it is cleared when the remaining amount (iOpt) is 0. For other
                            // types the slot is emptied.
                            if (packet.TradeItem.iType == 7)
                            {
                                myItem.iID = (short)packet.InvenItem.iID;
                                myItem.iType = (short)packet.InvenItem.iType;
                                myItem.iOpt = packet.InvenItem.iOpt;
                                myItem.iTimeLimit = 0;

                                // Example for type 7: with a stack of 5, registering 2 leaves iOpt
                                // 3 and the slot keeps the ID. Registering all 5 leaves iOpt 0, so
                                // the ID is set to 0 and the slot shows empty.
                                if (packet.InvenItem.iOpt == 0)
                                    myItem.iID = 0;

                                cnEvent SetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                                // The arguments are 1, 0, the inventory column and the item.
                                // TradeOut sends the same four-argument shape when restoring
                                // slots.
                                cnEvent.SendEvent(SetEvent, new object[] { 1, 0, packet.InvenItem.iInvenNum, myItem });
                            }
                            else
                            {
                                myItem.iID = 0;
                                myItem.iType = (short)packet.InvenItem.iType;
                                myItem.iOpt = packet.InvenItem.iOpt;
                                myItem.iTimeLimit = 0;

                                cnEvent SetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                                // This branch takes the column from TradeItem, while the type-7
                                // branch takes it from InvenItem.
                                cnEvent.SendEvent(SetEvent, new object[] { 1, 0, packet.TradeItem.iInvenNum, myItem });
                            }

                            cnEvent SetEvent2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.RegisterItem);
                            // The first argument is 0 for this player's side and 1 for the
                            // partner's side of the trade panel.
                            cnEvent.SendEvent(SetEvent2, new object[] { 0, (int)packet.TradeItem.iID, (int)packet.TradeItem.iType, packet.TradeItem.iSlotNum, packet.TradeItem.iOpt, 0, 0 });

                            SetEvent2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
                            cnEvent.SendEvent(SetEvent2);
                        }
                        else
                        {
                            Logger.Log("csDefines.P_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC: other");
                            cnEvent SetEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.RegisterItem);
                            // The partner's register only touches side 1 of the trade panel. This
                            // player's inventory is left alone.
                            cnEvent.SendEvent(SetEvent, new object[] { 1, (int)packet.TradeItem.iID, (int)packet.TradeItem.iType, packet.TradeItem.iSlotNum, packet.TradeItem.iOpt, 0, 0 });
                        }
                        // Any register or unregister clears the submit state, so both players
                        // confirm again.
                        panelTrade.CancelSubmit();
                        myEvent.iReturn = 1;
                        Send(false);
                        SoundUtil.Playsound("Action_Sucess");
                        break;
                    }
                case 822083661:
                    {
                        // The server's error code is only logged. The player sees message 32, and
                        // the trade state is unchanged.
                        sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL>(0);
                        Logger.Log("sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL " + packet.iErrorCode);
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 32, "RegistFail");
                        myEvent.iReturn = 1;
                        Send(false);
                        break;
                    }
                case 822083662:
                    {
                        // Mirror of register success. For this player's own request, the returned
                        // InvenItem is written back to its column and the item is removed from
                        // side 0; for the partner's request, only side 1 changes.
                        sP_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_SUCC packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_SUCC>(0);
                        if (iMyID == packet.iID_Request)
                        {
                            sItemBase myItem = new sItemBase();
                            myItem.iID = packet.InvenItem.iID;
                            myItem.iType = packet.InvenItem.iType;
                            myItem.iOpt = packet.InvenItem.iOpt;
                            myItem.iTimeLimit = 0;
                            Logger.Log("ReceiveUnregistSucc id " + packet.TradeItem.iID + " type " + packet.TradeItem.iType + " opt " + packet.TradeItem.iOpt + " invennum " + packet.TradeItem.iInvenNum + " slotnum " + packet.TradeItem.iSlotNum
                            + " id " + packet.InvenItem.iID + " type " + packet.InvenItem.iType + " opt " + packet.InvenItem.iOpt + " invennum " + packet.InvenItem.iInvenNum + " slotnum " + packet.InvenItem.iSlotNum);
                            cnEvent SetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
                            cnEvent.SendEvent(SetEvent, new object[] { 1, 0, packet.InvenItem.iInvenNum, myItem });

                            SetEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UnRegisterItem);
                            cnEvent.SendEvent(SetEvent, new object[] { 0, (int)packet.TradeItem.iID, (int)packet.TradeItem.iType, packet.TradeItem.iSlotNum, packet.TradeItem.iOpt });

                            SetEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
                            cnEvent.SendEvent(SetEvent);
                        }
                        else
                        {
                            cnEvent SetEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.UnRegisterItem);
                            cnEvent.SendEvent(SetEvent, new object[] { 1, (int)packet.TradeItem.iID, (int)packet.TradeItem.iType, packet.TradeItem.iSlotNum, packet.TradeItem.iOpt });
                        }

                        panelTrade.CancelSubmit();
                        myEvent.iReturn = 1;
                        Send(false);
                        break;
                    }
                case 822083663:
                    {
                        // Unregister failure shows the same message 33 as the cash register
                        // failure below. Nothing else changes.
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 33, "RegistFail");
                        myEvent.iReturn = 1;
                        Send(false);
                        break;
                    }
                case 822083664:
                    {
                        Panel_Trade tradePanel = GetComponent(typeof(Panel_Trade)) as Panel_Trade;
                        // The amount in iCandy replaces the side's money total; it is not added to
                        // the previous value.
                        sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC packet = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC>(0);
                        // The amount goes to whichever side sent the request.
                        if (iMyID == packet.iID_Request)
                            tradePanel.iOwnMoney = packet.iCandy;
                        else
                            tradePanel.iOtherMoney = packet.iCandy;

                        // A money change resets both ready states, the same as an item change.
                        panelTrade.CancelSubmit();
                        myEvent.iReturn = 1;
                        Send(false);
                        SoundUtil.Playsound("Action_Sucess");
                        break;
                    }
                case 822083665:
                    {
                        // Shows message 33, the same as the unregister failure, then releases the
                        // lock.
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 33, "RegistFail");
                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                case 822083666:
                    {
                        // Turns the trade chat packet into a menu-chat reply struct.
                        // ReceiveMenuChat can then handle both kinds of chat.
                        sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC Chat = new sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC();
                        sP_FE2CL_REP_PC_TRADE_EMOTES_CHAT message = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_EMOTES_CHAT>(0);

                        Chat.iPC_ID = message.iID_Request;
                        Chat.iEmoteCode = message.iEmoteCode;
                        Chat.szFreeChat = message.szFreeChat;

                        // Free chat (code 1) is dropped while special state 64 is set; menu chat
                        // (code 0) always shows.
                        if (Chat.iEmoteCode == 0 || (Chat.iEmoteCode == 1 && !baseStatus.CheckSpecialState(64)))
                        {
                            // Unity's SendMessage calls ReceiveMenuChat on every script on this
                            // GameObject that defines it.
                            SendMessage("ReceiveMenuChat", Chat);
                        }

                        myEvent.iReturn = 1;
                        Send(false);
                        break;
                    }
                // These three packet types carry nothing this component uses and only release the
                // lock.
                case 822083641:
                case 822083882:
                case 822083883:
                    {
                        Send(false);
                        break;
                    }
                case 822083881:
                    {
                        // Expired-item deletion. Each listed entry clears one slot in its item
                        // location, and the request lock is not touched here.
                        sP_FE2CL_PC_DELETE_TIME_LIMIT_ITEM PacketItemList = mySocketData.GetStructT<sP_FE2CL_PC_DELETE_TIME_LIMIT_ITEM>(0);
                        for (int i = 0; i < PacketItemList.iItemListCount; ++i)
                        {
                            // Entries follow the header back to back: entry i begins at header
                            // size plus i times entry size.
                            sTimeLimitItemDeleteInfo2CL details =
mySocketData.GetStructT<sTimeLimitItemDeleteInfo2CL>(Marshal.SizeOf(typeof(sP_FE2CL_PC_DELETE_TIME_LIMIT_ITEM))
+ Marshal.SizeOf(typeof(sTimeLimitItemDeleteInfo2CL)) * i);
                            cnEvent SetEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 0);
                            cnEvent.SendEvent(SetEvent, new object[] { details.eIL, 0, details.iSlotNum });
                        }
                        break;
                    }
                case 822083830:
                    {
                        // A failed chat is only logged. No message is shown and the lock is left
                        // as it is.
                        sP_FE2CL_REP_PC_TRADE_EMOTES_CHAT_FAIL PacketChatFail = mySocketData.GetStructT<sP_FE2CL_REP_PC_TRADE_EMOTES_CHAT_FAIL>(0);
                        Logger.Log("chat fail " + PacketChatFail.iErrorCode);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Sends menu chat with emote code 0 and free-chat use 0. It has no length check, and neither
    /// chat path takes the request lock.
    /// </summary>
    void MenuChat(cnEvent recEvent)
    {
        String szChatMessage = (String)recEvent[0];

        sP_CL2FE_REQ_PC_TRADE_EMOTES_CHAT packet;
        packet.iID_From = iFrom;
        packet.iID_To = iTo;
        packet.iID_Request = iMyID;

        packet.iEmoteCode = 0;		// 0:  그냥 말 
        packet.szFreeChat = szChatMessage;
        packet.iFreeChatUse = 0;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_EMOTES_CHAT)), 318767149, packet);
    }

    void FreeChat(cnEvent recEvent)
    {
        // The event's slot 0 must hold a string. A null here would throw at the Length check.
        String szChatMessage = (String)recEvent[0];
        // Empty free chat is not sent; menu chat has no such check.
        if (szChatMessage.Length <= 0)
            return;

        sP_CL2FE_REQ_PC_TRADE_EMOTES_CHAT packet;

        packet.iID_From = iFrom;
        packet.iID_To = iTo;
        packet.iID_Request = iMyID;

        // Code 1 marks free chat. The receiving side filters this code with the special-state
        // check in ReceivePacket.
        packet.iEmoteCode = 1;
        packet.szFreeChat = szChatMessage;
        packet.iFreeChatUse = 1;

        Logger.Log("FreeChat ");

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_EMOTES_CHAT)), 318767149, packet);
    }

    /// <summary>
    /// Slot 0 holds the packet type as a boxed int. Slot 1 holds the boxed offer struct that Init
    /// unboxes for the two offer types.
    /// </summary>
    private void ReceiveInit(cnEvent recEvent)
    {
        Logger.Log("ReceiveInit");
        SoundUtil.PlayUIModeSound();
        Init((int)recEvent[0], recEvent[1]);
        recEvent.iReturn = 1;
    }

    /// <summary>
    /// Offer packets 822083650 and 822083652 set the side (bTreadReq) and the IDs; any other
    /// initType keeps the previous iFrom/iTo.
    /// </summary>
    public void Init(int initType, object o)
    {
        // The cursor lock is saved here and restored by TradeOut.
        bOldLockCursor = Screen.lockCursor;
        Screen.lockCursor = false;
        // Panel references are fetched again on every Init, not only in Start.
        inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
        equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
        panelTrade = GetComponent(typeof(Panel_Trade)) as Panel_Trade;
        mcScript = GetComponent(typeof(MenuChatScript)) as MenuChatScript;

        cnFirstUseSysManager.CheckCondition(34);

        // GetPlayer returns this player's transform in slot 0, and all three status components
        // come from it. The local named transform hides the component's own transform property.
        cnEvent Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
        cnEvent.SendEvent(Event);

        Transform transform = (Transform)Event[0];
        ownstatus = transform.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        status = transform.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        baseStatus = transform.GetComponent(typeof(Status)) as Status;

        // The inventory manager is put in GUI mode 2 here. TradeOut switches it to mode 11 when
        // the trade closes.
        Event = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        Panel_Trade tradePanel = GetComponent(typeof(Panel_Trade)) as Panel_Trade;
        // The money cap is taken from the currency held when the trade opens.
        tradePanel.iMaxMoney = ownstatus.iTaros;
        cnEvent.SendEvent(Event, new object[] { 2 });

        Logger.Log("TradeStart");

        // Clears any lock left by an earlier session, so the new trade starts with input enabled.
        Send(false);

        iMyID = baseStatus.iID;
        // trade OR 응답 ..
        if (initType == 822083650)
        {
            sP_FE2CL_REP_PC_TRADE_OFFER packet = (sP_FE2CL_REP_PC_TRADE_OFFER)o;
            bTreadReq = true;
            iFrom = packet.iID_From;
            iTo = packet.iID_To;
        }
        else if (initType == 822083652)
        {
            sP_FE2CL_REP_PC_TRADE_OFFER_SUCC packet = (sP_FE2CL_REP_PC_TRADE_OFFER_SUCC)o;
            bTreadReq = false;
            iFrom = packet.iID_From;
            iTo = packet.iID_To;
        }
        Logger.Log(" Init iFor " + iFrom + " iTo " + iTo);

        int iID;

        // The partner is whichever ID in the pair is not ours.
        if (iMyID == iTo)
            iID = iFrom;
        else
            iID = iTo;

        cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
        cnEvent.SendEvent(myEvent, new object[] { iID });

        Transform pPlayerTransform = (Transform)myEvent[0];

        // Start has not run yet when Init comes first, so it is run here to bind the panels.
        if (panelTrade == null)
            Start();
        // Gives the trade panel both transforms: this player's and the partner's, which may be
        // null if Search found nothing.
        panelTrade.SetUser(transform, pPlayerTransform);

        // Added once per Init, after any copies left by an exit other than CloseDlg are removed.
        inventoryTab.closeDialog -= new Panel_PCStuffScript.VoidDelegate(CloseDlg);
        inventoryTab.clickHelp -= new Panel_PCStuffScript.VoidDelegate(ClickHelp);
        inventoryTab.closeDialog += new Panel_PCStuffScript.VoidDelegate(CloseDlg);
        inventoryTab.clickHelp += new Panel_PCStuffScript.VoidDelegate(ClickHelp);

        inventoryTab.ActiveInventoryTab = 0;

        panelTrade.ShowWindow();
        inventoryTab.ShowWindow();

        equipmentTab.ShowWindow();

        // The chat script is attached to the trade panel, and its emote menu is placed at x 50, y
        // 100.
        mcScript.SetTransEmote();
        panelTrade.pMenuChat = mcScript;
        mcScript.EmoteMenuPos.x = 50;
        mcScript.EmoteMenuPos.y = 100;

        OCSlotEntity[] pItemElement = null;
        // ReceiveSlot with arguments 1 and 0 returns the slot array in slot 0. The loop reads
        // indices 0 to 49, so the array needs at least 50 entries.
        cnEvent getItemEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 1);
        cnEvent.SendEvent(getItemEvent, new object[] { 1, 0 });

        pItemElement = (OCSlotEntity[])getItemEvent[0];
        mItemList.Clear();
        // Takes a snapshot of the first 50 inventory slots (empty ones skipped, as are slots with
        // no icon) so TradeOut can put the inventory back when the trade ends.
        for (int i = 0; i < 50; ++i)
        {
            if (pItemElement[i] != null && !pItemElement[i].Empty)
            {
                if (pItemElement[i].pIconElement == null)
                {
                    continue;
                }
                // The saved copy keeps table ID, option, type and serial, with the time limit set
                // to 0.
                sItemBase sBase = new sItemBase();
                sBase.iID = (short)pItemElement[i].Item.iItemTableID;
                sBase.iOpt = (int)pItemElement[i].Item.iItemOpt;
                sBase.iType = (short)pItemElement[i].Item.iItemType;
                sBase.iTimeLimit = 0;
                sBase.iSerial = pItemElement[i].Item.iSerial;
                OCSlotEntity pEntity = new OCSlotEntity();
                // Only the column is kept as the position; the row is always 0.
                pEntity.SetItemBase(sBase); pEntity.SetSlotPos(0, pItemElement[i].Colum);
                mItemList.Add(pEntity);
            }
        }
    }

    private void ReceiveSetTaros(cnEvent recEvent)
    {
        // The event has to carry a boxed long; the amount is then cut down to int.
        long money = (long)recEvent[0];
        // Item ID 0 sends SetTrade down its cash branch, with the amount passed as the candy
        // argument.
        SetTrade(0, 0, 0, (int)money, 0);
    }

    /// <summary>
    /// Sends this player's confirm and takes the lock. The confirm reply then sets the matching
    /// ready flag and unlocks.
    /// </summary>
    private void ReceiveConfirm(cnEvent myevent)
    {
        sP_CL2FE_REQ_PC_TRADE_CONFIRM packet;

        packet.iID_From = iFrom;
        packet.iID_To = iTo;
        packet.iID_Request = iMyID;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_CONFIRM)), 318767143, packet);
        myevent.iReturn = 1;

        Send(true);
    }

    private void ReceiveExit(cnEvent myevent)
    {
        Exit();
        myevent.iReturn = 1;
    }

    /// <summary>
    /// Sends the same confirm-cancel packet as TradeOff and closes locally without waiting for a
    /// reply. It also stops the UI mode sound and frees the trade panel's assets.
    /// </summary>
    public void Exit()
    {
        sP_CL2FE_REQ_PC_TRADE_CONFIRM_CANCEL packet;

        packet.iID_From = iFrom;
        packet.iID_To = iTo;
        packet.iID_Request = iMyID;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_CONFIRM_CANCEL)), 318767144, packet);


        TradeOut();
        SoundUtil.StopUIModeSound();
        panelTrade.FreeAssets();
    }

    private void ReceiveSetTrade(cnEvent recEvent)
    {
        // All five slots must hold boxed ints in SetTrade's argument order, or the casts throw.
        int iInvenNum = (int)recEvent[0];
        int iItem = (int)recEvent[1];
        int iItemType = (int)recEvent[2];
        int iCandy = (int)recEvent[3];
        int iEmptySlot = (int)recEvent[4];

        SetTrade(iInvenNum, iItem, iItemType, iCandy, iEmptySlot);
        recEvent.iReturn = 1;
    }

    public void SetTrade(int iColum, int iItemID, int iItemType, int iCandy, int iEmptySlot)
    {
        Logger.Log("SetTrade");
        // An item ID of 0 means a currency offer, which must lie between 0 and the currency held;
        // out-of-range amounts are dropped without a message.
        if (iItemID == 0)
        {
            if (iCandy < 0 || iCandy > ownstatus.iTaros)
                return;

            sP_CL2FE_REQ_PC_TRADE_CASH_REGISTER packet;
            packet.iID_From = iFrom;
            packet.iID_To = iTo;
            packet.iID_Request = iMyID;
            packet.iCandy = iCandy;

            Logger.Log("sP_CL2FE_REQ_PC_TRADE_CASH_REGISTER Register form " + iFrom + " to " + iTo + " iColum "
                + " Request " + iMyID + " iCandy " + iCandy);

            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_CASH_REGISTER)),
             318767148, packet);
            Send(true);
        }
        else
        {
            sP_CL2FE_REQ_PC_TRADE_ITEM_REGISTER packet = new sP_CL2FE_REQ_PC_TRADE_ITEM_REGISTER();
            packet.iID_From = iFrom;
            packet.iID_To = iTo;
            packet.Item.iInvenNum = iColum;
            // The ID and type are narrowed to short for the packet's item struct.
            packet.Item.iID = (short)iItemID;
            packet.Item.iType = (short)iItemType;
            // For items, the currency argument carries the item option or amount.
            packet.Item.iOpt = iCandy;
            packet.Item.iSlotNum = iEmptySlot;
            packet.iID_Request = iMyID;

            // Slot -1 means no free trade slot, so nothing is sent.
            if (packet.Item.iSlotNum == -1)
            {
                Logger.Log("SetTrade Not Register");
                return;
            }

            Logger.Log("SetTrade Register form " + iFrom + " to " + iTo + " iColum "
                + iColum + " itemid " + iItemID + " type " + iItemType + " iOpt " + iCandy + " Slot "
                + iEmptySlot + " Request " + iMyID);
            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_ITEM_REGISTER)), 318767146, packet);
            Send(true);
        }
    }

    /// <summary>
    /// Closes the panel and puts back the inventory slots from the snapshot taken at Init; it sends
    /// nothing to the server.
    /// </summary>
    public void TradeOut()
    {
        // Closes the inventory popup first and ignores its answer, since this path always closes.
        cnEvent List = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
        cnEvent.SendEvent(List);

        cnEvent returnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        cnEvent.SendEvent(returnEvent, new object[] { 11 });

        // The lock is released here as well, so a trade that ends during a pending request leaves
        // input enabled.
        Send(false);

        Screen.lockCursor = bOldLockCursor;

        returnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        // Asks the main frame to change the game mode, with no arguments.
        cnEvent.SendEvent(returnEvent);

        // Each saved item is written back to its column, keeping the serial.
        foreach (OCSlotEntity pEntity in mItemList)
        {
            sItemBase pBase = new sItemBase();
            pBase.iID = (short)pEntity.Item.iItemTableID;
            pBase.iType = (short)pEntity.Item.iItemType;
            pBase.iOpt = (int)pEntity.Item.iItemOpt;
            pBase.iTimeLimit = 0;
            pBase.iSerial = pEntity.Item.iSerial;

            returnEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);

            cnEvent.SendEvent(returnEvent, new object[] { 1, 0, pEntity.Colum, pBase });
        }
    }

    /// <summary>
    /// Used by the cancel key and CloseDlg. It sends the cancel and closes locally at once, without
    /// the sound stop and asset release that Exit adds.
    /// </summary>
    public void TradeOff()
    {
        sP_CL2FE_REQ_PC_TRADE_CONFIRM_CANCEL packet;

        packet.iID_From = iFrom;
        packet.iID_To = iTo;
        packet.iID_Request = iMyID;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_CONFIRM_CANCEL)), 318767144, packet);

        TradeOut();
    }

    public void RegistFail()
    { }

    /// <summary>
    /// Sets one flag for this component and every panel; true locks input until a reply calls
    /// Send(false).
    /// </summary>
    private void Send(bool send)
    {
        bSend = send;
        panelTrade.bSend = send;
        inventoryTab.bSend = send;
        equipmentTab.bSend = send;
    }

    /// <summary>
    /// Opens help guide 34, the same number as the first-use condition Init checks.
    /// </summary>
    private void ClickHelp()
    {
        cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);
        cnEvent.SendEvent(myEvent, new object[] { 34 });
    }

    /// <summary>
    /// Slot 1 of the event must hold the inventory item. Its slot is saved, and confirm box 153 is
    /// given the name DeleteItemOk, the method below that sends the request.
    /// </summary>
    public void DeleteItem(cnEvent myevent)
    {
        InventoryManagerScript.PlayerInventoryItem myItem =
            (InventoryManagerScript.PlayerInventoryItem)myevent[1];
        iDeleteItem = myItem.SlotID;

        cnSystemMessageElement pSystemMessageElement = cnSystemMessageManager.SendSystemMessageBox(gameObject, 153, "DeleteItemOk");
        pSystemMessageElement.IconTexture = myItem.icon;
        // For general items the box also gets iOpt as the count being deleted.
        if (myItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            pSystemMessageElement.iDeleteNums = myItem.iOpt;
    }
    /// <summary>
    /// Sends the delete for the saved inventory slot and takes the request lock.
    /// </summary>
    private void DeleteItemOk()
    {
        sP_CL2FE_REQ_PC_ITEM_DELETE packet;

        packet.iSlotNum = iDeleteItem;
        packet.eIL = eItemLocation.eIL_Inven;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_DELETE)), 318767129, packet);
        Send(true);
    }

    /// <summary>
    /// Same flow as DeleteItem for disassembly. It saves the slot and opens box 257, naming
    /// HammerItemOk, without a count.
    /// </summary>
    public void HammerItem(cnEvent myevent)
    {
        InventoryManagerScript.PlayerInventoryItem myItem =
            (InventoryManagerScript.PlayerInventoryItem)myevent[1];
        iHammerItem = myItem.SlotID;

        cnSystemMessageElement pSystemMessageElement = cnSystemMessageManager.SendSystemMessageBox(gameObject, 257, "HammerItemOk");
        pSystemMessageElement.IconTexture = myItem.icon;
    }
    /// <summary>
    /// Sends the disassemble request for the saved slot and takes the request lock.
    /// </summary>
    private void HammerItemOk()
    {
        sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM packet;

        packet.iItemSlot = iHammerItem;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM)), 318767266, packet);
        Send(true);
    }

    /// <summary>
    /// Slots 0 and 1 must hold boxed shorts and slots 2 and 3 boxed ints, since unboxing needs the
    /// exact type. The request takes the lock until the unregister reply.
    /// </summary>
    private void ReceiveUnregits(cnEvent myevent)
    {
        sP_CL2FE_REQ_PC_TRADE_ITEM_UNREGISTER packet = new sP_CL2FE_REQ_PC_TRADE_ITEM_UNREGISTER();
        packet.iID_From = iFrom;
        packet.iID_To = iTo;
        packet.iID_Request = iMyID;

        packet.Item.iID = (short)myevent[0];
        packet.Item.iType = (short)myevent[1];
        packet.Item.iOpt = (int)myevent[2];
        packet.Item.iInvenNum = (int)myevent[3];
        // Slot number and inventory number both take the fourth argument.
        packet.Item.iSlotNum = (int)myevent[3];

        Logger.Log("ReceiveUnregist id " + packet.Item.iID + " type " + packet.Item.iType + " opt " + packet.Item.iOpt + " invennum "
            + packet.Item.iInvenNum + " slotnum " + packet.Item.iSlotNum);
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_ITEM_UNREGISTER)), 318767147, packet);
        Send(true);
    }

    private void OnGUI()
    {
        // The panels draw from here in the same way they update from Update. mcScript has no null
        // check, so it must be bound before the first OnGUI.
        if (inventoryTab)
            inventoryTab.DoGUI();

        if (equipmentTab)
            equipmentTab.DoGUI();
        mcScript.SetTransEmote();
        mcScript.OnOwnGUI();
    }

    /// <summary>
    /// Only Trade_Wait is tested, in the refusal case of ReceivePacket.
    /// </summary>
    public enum TradeStatus
    {
        Trade_Wait,
        Trade_Trade,
    }
}
