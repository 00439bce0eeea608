/*
 * Runs the item-combination screen, where one item gives the look and another gives the stats.
 * Awake fills arrayCallFunc in FuncType order so that outside events reach the right handler
 * through ReceiveEvent, and it caches the panels and the inventory manager. Each time the
 * inventory manager reports a slot change, ShowSlots recomputes the errors, chance and cost.
 * Combine opens a confirmation box, CombiWaiting starts a timer that Update turns into
 * CombiConfirmed, and ReceivePacket passes the server's answer to CombinationSucc. The shared
 * bSend flag, mirrored to every panel by Send, blocks GUI input while a request is pending.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class cnCombiMode : MonoBehaviour
{
    public GameObject mInventoryManager;
    /// <summary>
    /// Cached in Awake from mInventoryManager; its PlayerInventoryList is searched by slot type to
    /// find the items in the combine slots.
    /// </summary>
    InventoryManagerScript mInventoryManagerScript;

    // Fields
    public bool bCombiSucc;
    /// <summary>
    /// While true, Update adds frame time to fCombiTimer and sends the request once that passes 4
    /// seconds.
    /// </summary>
    public bool bCombiWaiting;
    /// <summary>
    /// Cursor-lock state saved when the screen opens and restored by Exit.
    /// </summary>
    private bool bOldLockCursor;
    /// <summary>
    /// True while a request to the server is outstanding; it greys out the GUI and blocks closing.
    /// </summary>
    private bool bSend;
    public bool bStatItem;
    public float fCombiTimer;
    public Texture backFillImage;
    public CombiGUIMode iGUIMode;
    /// <summary>
    /// 0 means the look item is acceptable; otherwise it holds the first failed check found by
    /// ShowSlots.
    /// </summary>
    public int iLookItemError;
    /// <summary>
    /// Inventory slot remembered between DeleteItem and its confirmation in DeleteItemOk.
    /// </summary>
    private int iMyStuff_Delete;
    public int iStatItemError;
    /// <summary>
    /// Scroll handler taken from the inventory tab while the pointer is over it; it stays set after
    /// the pointer leaves.
    /// </summary>
    public cnCombiMode.delScroll pDelScroll;
    private Panel_PCStuffScript tabInventory;
    private cnGuiCombi panelCombi;
    /// <summary>
    /// The same cnGuiCombi component as panelCombi, used here only for drawing in OnGUI.
    /// </summary>
    private cnGuiCombi tabCombi;
    private Panel_Equip tabEquipment;
    public Camera cNPC;
    public Camera cNPC2;
    /// <summary>
    /// Handlers indexed by FuncType values, so the order set in Awake must match that enum.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[5];

    public bool bLookItem;
    // Methods
    private void Awake()
    {
        this.arrayCallFunc[2] = new ManagerFunc(this.ReceivePacket);
        this.arrayCallFunc[0] = new ManagerFunc(this.InitCombiMode);
        this.arrayCallFunc[1] = new ManagerFunc(this.InitCombiRuleMode);
        this.arrayCallFunc[3] = new ManagerFunc(this.ReceiveEvent);
        this.arrayCallFunc[4] = new ManagerFunc(this.ReceiveSetItemAttached);

        // panelCombi and tabCombi are the same component on this object, fetched twice.
        this.panelCombi = this.GetComponent(typeof(cnGuiCombi)) as cnGuiCombi;
        this.tabInventory = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
        this.tabEquipment = GUIManager.AssignGUIComponent<Panel_Equip>();
        this.tabCombi = this.GetComponent(typeof(cnGuiCombi)) as cnGuiCombi;
        this.mInventoryManager = GlobalManager.GetManager(11);
        // Gets the script component of the manager object; the cast fails with an exception if the
        // component is something else.
        this.mInventoryManagerScript = (InventoryManagerScript) this.mInventoryManager.GetComponent(typeof(InventoryManagerScript));
    }

    /// <summary>
    /// Opens the combine screen: the inventory goes into combine mode, both slots start empty,
    /// and the NPC cameras show the NPC that was clicked.
    /// </summary>
    public void InitCombiMode(cnEvent myevent)
    {
        SoundUtil.PlayUIModeSound();
        this.iGUIMode = CombiGUIMode.GUIMode_Combi;
        this.bLookItem = false;
        this.bStatItem = false;
        this.bCombiSucc = false;
        this.bCombiWaiting = false;
        this.tabInventory.ActiveInventoryTab = 0;
        // Removing the handler before adding it keeps repeated openings from subscribing CloseDlg
        // more than once.
        this.tabInventory.closeDialog -= new Panel_PCStuffScript.VoidDelegate(this.CloseDlg);
        this.tabInventory.closeDialog += new Panel_PCStuffScript.VoidDelegate(this.CloseDlg);
        this.tabInventory.ShowWindow();
        this.tabEquipment.ShowWindow();
        this.panelCombi.ShowWindow();
        cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        // Puts the inventory manager into its combine GUI mode, so item drops go to the look and
        // stat slots.
        cnEvent.SendEvent(event2, (int)GUIMode.eGui_Combi);
        this.ShowSlots();
        // Saved before unlocking so that Exit can put back whatever lock the game had.
        this.bOldLockCursor = Screen.lockCursor;
        Screen.lockCursor = false;
        // Clears any pending-request lock left over from an earlier session.
        this.Send(false);
        if (this.backFillImage == null)
        {
            this.backFillImage = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
        }
        // Needs an NpcIconMode in the scene; its pTarget is the NPC that both preview cameras
        // render.
        NpcIconMode NIM = FindObjectOfType(typeof(NpcIconMode)) as NpcIconMode;
        this.cNPC.SendMessage("SetAvatar", NIM.pTarget);
        this.cNPC2.SendMessage("SetAvatar", NIM.pTarget);
    }

    /// <summary>
    /// The inventory manager reports a look (19) or stat (20) slot being filled or emptied:
    /// myevent[0] is the slot type and myevent[1] whether an item went in.
    /// </summary>
    public void ReceiveSetItemAttached(cnEvent myevent)
    {
        int iSlotType = (int)myevent[0];
        bool bAttached = (bool)myevent[1];
        if (iSlotType == (int)eSlotType.eSlotType_CombiLook)
        {
            this.bLookItem = bAttached;
        }
        else if (iSlotType == (int)eSlotType.eSlotType_CombiStat)
        {
            this.bStatItem = bAttached;
        }
        // Refreshes the display even when the slot type is neither combine slot, in which case no
        // flag changes.
        this.ShowSlots();
    }

    /// <summary>
    /// After a success, clears the result and the slots so that two more items can be placed.
    /// </summary>
    public void CombineMoreItem()
    {
        this.bCombiSucc = false;
        this.Send(false);
        // Must run before the flags are cleared, because ClearAll only detaches a slot whose flag
        // is still set.
        this.ClearAll();
        this.bLookItem = false;
        this.bStatItem = false;
        this.ShowSlots();
    }

    /// <summary>
    /// Works out what the panel shows for the two slots. Look errors: 1 gender, 3 not a weapon or
    /// armor, 4 not the stat item's type, 5 rental. Stat errors: 1 guide item, 2 premium shop item,
    /// 3 not a weapon or armor, 4 not the look item's type, 5 rental. The chance comes from the
    /// combining table row of the two items' level gap and their rarity gap, the cost from its
    /// look and stat constants times the two levels.
    /// </summary>
    private void ShowSlots()
    {
        InventoryManagerScript.PlayerInventoryItem look = this.mInventoryManagerScript.PlayerInventoryList.Find(
            delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == (int)eSlotType.eSlotType_CombiLook; });
        InventoryManagerScript.PlayerInventoryItem stat = this.mInventoryManagerScript.PlayerInventoryList.Find(
            delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == (int)eSlotType.eSlotType_CombiStat; });
        ItemElement lookElement = null;
        ItemElement statElement = null;
        // Errors and the panel fields below are reset on every call, so an emptied slot leaves no
        // stale data behind.
        this.iLookItemError = 0;
        this.iStatItemError = 0;
        // The item must both exist in the slot and be reported as attached; otherwise lookElement
        // stays null and no chance is shown.
        if (look != null && this.bLookItem)
        {
            cnItemDisplayInfo info = new cnItemDisplayInfo();
            info.SetData((int)look.ItemType, look.iID, look.iOpt);
            lookElement = TableContainer.GetTableData(cnItemDisplayInfo.GetItemTable((int)look.ItemType), 0, look.iID) as ItemElement;
            this.panelCombi.texLookIcon = look.icon;
            this.panelCombi.strLookName = info.Name;
            this.panelCombi.strLookDesc = info.Description;
            this.panelCombi.strLookLevel = TextManager.GetStr("LEVEL ") + info.iLevel;
            this.panelCombi.bCombiItemCannotEquip = !this.mInventoryManagerScript.EnableEquip((int)look.ItemType, look.iID, look.iOpt, look.serialNumber);
            // The checks run in order and only the first one that matches is kept, so a rental
            // item of the wrong type reports 5, not 4.
            if (look.ItemType >= InventoryManagerScript.sItemType.eItemType_General || lookElement == null)
                this.iLookItemError = 3;
            else if (look.iTimeLimit > 0)
                this.iLookItemError = 5;
            else if (stat != null && stat.ItemType != look.ItemType)
                this.iLookItemError = 4;
            else if (lookElement.m_iReqSex > 0 && lookElement.m_iReqSex != this.mInventoryManagerScript.status.iGender)
                this.iLookItemError = 1;
        }
        if (stat != null && this.bStatItem)
        {
            cnItemDisplayInfo info = new cnItemDisplayInfo();
            info.SetData((int)stat.ItemType, stat.iID, stat.iOpt);
            statElement = TableContainer.GetTableData(cnItemDisplayInfo.GetItemTable((int)stat.ItemType), 0, stat.iID) as ItemElement;
            this.panelCombi.iStatLevel = info.iLevel;
            this.panelCombi.iStatSingle = info.iPointRat;
            this.panelCombi.iStatMulti = info.iGroupRat;
            this.panelCombi.iStatDefense = info.iDefenseRat;
            this.panelCombi.strStatType = info.TypeName;
            this.panelCombi.strStatRange = info.RateOfFire;
            this.panelCombi.strStatRarity = info.Rarity;
            this.panelCombi.strStatTrade = info.Trade;
            // Same order as the look checks, plus the stat-only guide and premium checks at the
            // end.
            if (stat.ItemType >= InventoryManagerScript.sItemType.eItemType_General || statElement == null)
                this.iStatItemError = 3;
            else if (stat.iTimeLimit > 0)
                this.iStatItemError = 5;
            else if (look != null && stat.ItemType != look.ItemType)
                this.iStatItemError = 4;
            else if (statElement.m_iMentor > 0)
                this.iStatItemError = 1;
            else if (stat.serialNumber.IsPremiumMemberItem())
                this.iStatItemError = 2;
        }

        this.panelCombi.clrChance = this.panelCombi.clrDefault;
        this.panelCombi.iChanceLevel = -1;
        this.panelCombi.strChance = string.Empty;
        this.panelCombi.iTaros = 0;
        CombiningTableScript table = TableContainer.GetTable((int)TableContainer.TableObject.CombiningTable) as CombiningTableScript;
        // With either item missing or no table loaded, the panel keeps chance level -1, an empty
        // chance text and cost 0.
        if (lookElement == null || statElement == null || table == null || table.m_pCombiningData == null)
            return;
        // Example: stat level 8 and look level 5 give gap 3, which selects the row whose
        // m_iLevelGap is 3.
        int iLevelGap = Mathf.Abs(statElement.m_iMinReqLev - lookElement.m_iMinReqLev);
        foreach (CombiningElement row in table.m_pCombiningData)
        {
            // Only the first row with the matching gap is used; if no row matches, the reset
            // values stay.
            if (row == null || row.m_iLevelGap != iLevelGap)
                continue;
            float[] fGrades = { row.m_fSameGrade, row.m_fOneGrade, row.m_fTwoGrade, row.m_fThreeGrade };
            // Rarity gaps of 3 or more share the last column, so a gap of 5 uses m_fThreeGrade.
            float fChance = fGrades[Mathf.Min(Mathf.Abs(statElement.m_iRarity - lookElement.m_iRarity), 3)];
            // Chance level buckets the percentage: 45 gives 45/20 = 2, plus 1 = 3; 100 gives 6,
            // clamped to 5; 10 gives 1.
            this.panelCombi.iChanceLevel = Mathf.Clamp((int)(fChance / 20f) + 1, 1, 5);
            this.panelCombi.strChance = Mathf.RoundToInt(fChance) + "%";
            // Example: look constant 10 at level 5 and stat constant 20 at level 8 cost 50 + 160 =
            // 210 taros.
            this.panelCombi.iTaros = row.m_iLookConstant * lookElement.m_iMinReqLev + row.m_iStatConstant * statElement.m_iMinReqLev;
            break;
        }
    }

    /// <summary>
    /// Switches the screen to its rule-display mode; it reaches here through index 1 of
    /// arrayCallFunc.
    /// </summary>
    public void InitCombiRuleMode(cnEvent myevent)
    {
        this.iGUIMode = CombiGUIMode.GUIMode_Rule;
    }

    /// <summary>
    /// Dispatches by the event's function number; a number outside 0..4 throws, since the array has
    /// five entries.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        this.arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }


    /// <summary>
    /// myevent[0] carries the received socket data; it is ignored when null.
    /// </summary>
    public void ReceivePacket(cnEvent myevent)
    {
        var Packet = (csSocketData) myevent[0];
        if (Packet != null)
        {
            switch (Packet.GetPacketType())
            {
                case 822083862:
                {
                    // Both success and failure outcomes arrive in this struct, and CombinationSucc
                    // tells them apart by iSuccessFlag.
                    var succ = Packet.GetStructT<sP_FE2CL_REP_PC_ITEM_COMBINATION_SUCC>(0);
                    this.CombinationSucc(succ);
                    return;
                }
                case 822083863:
                {
                    var fail = Packet.GetStructT<sP_FE2CL_REP_PC_ITEM_COMBINATION_FAIL>(0);
                    // Shows the server's error code in a message box, leaving the current slots as
                    // they are.
                    cnSystemMessageManager.SendSystemMessageBox(
                        cnSystemMessageElement.Type.eMsg_FaileOk, this.gameObject, "", "",
                        "Item Combination error. (" + fail.iErrorCode + ")");
                    return;
                }
                case 822083641:
                    // This packet type only releases the pending-request lock.
                    this.Send(false);
                    break;
            }
        }
    }


    /// <summary>
    /// Called through the inventory tab's closeDialog event; it does nothing while a request is
    /// pending.
    /// </summary>
    public void CloseDlg()
    {
        if (!this.bSend)
        {
            cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
            cnEvent.SendEvent(event2);
            // Unsubscribes before the result is known, so a later close needs InitCombiMode to
            // subscribe it again.
            this.tabInventory.closeDialog -= new Panel_PCStuffScript.VoidDelegate(this.CloseDlg);
            // The inventory manager writes its answer into event2[0]; 0 means the screen may
            // close.
            if (((int) event2[0]) == 0)
            {
                this.Exit();
            }
        }
    }

    /// <summary>
    /// Returns the items in the look slot (type 0x13) and the stat slot (type 20) to the inventory,
    /// but only for slots whose flag is set.
    /// </summary>
    public void ClearAll()
    {
        if (this.bLookItem)
        {
            InventoryManagerScript.PlayerInventoryItem item = this.mInventoryManagerScript.PlayerInventoryList.Find(
                delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == 0x13; });
            if (item != null)
            {
                this.mInventoryManagerScript.DetachCombiItem(item, 0x13);
            }
        }
        if (this.bStatItem)
        {
            InventoryManagerScript.PlayerInventoryItem item2 = this.mInventoryManagerScript.PlayerInventoryList.Find(
                delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == 20; });
            if (item2 != null)
            {
                this.mInventoryManagerScript.DetachCombiItem(item2, 20);
            }
        }
    }

    /// <summary>
    /// Asks for confirmation only when the cost is not negative and the player holds at least that
    /// many taros; otherwise it shows a different message box.
    /// </summary>
    public void Combine()
    {
        Logger.Log("COMBINING: panel.taros=" + this.panelCombi.iTaros + " own.taros=" + this.mInventoryManagerScript.ownstatus.iTaros);
        if (panelCombi.iTaros >= 0 && this.mInventoryManagerScript.ownstatus.iTaros >= panelCombi.iTaros)
        {
            // The box names CombiWaiting, the method below, as its follow-up.
            cnSystemMessageManager.SendSystemMessageBox(base.gameObject, 254, 7, "CombiWaiting", "", null);
        }
        else
        {
            cnSystemMessageManager.SendSystemMessageBox(base.gameObject, 0x100, "", "", null);
        }
    }

    /// <summary>
    /// Locks input and starts the delay that Update counts before CombiConfirmed sends the request.
    /// </summary>
    public void CombiWaiting() 
    {
        this.Send(true);
        this.bCombiWaiting = true;
        this.fCombiTimer = 0f;
        // Looks up the NPC with table ID 3219; the finder puts its Transform in event2[0], or null
        // if none is found.
        cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SearchTableID);
        event2[0] = 3219;
        cnEvent.SendEvent(event2);
        if (event2[0] != null)
        {
            Transform transform = (Transform) event2[0];
            NpcAnimation animation = transform.GetComponent(typeof(NpcAnimation)) as NpcAnimation;
            animation.SetEventAni2("in_make_out");
        }
    }

    /// <summary>
    /// myevent[1] holds the item picked for deletion; its slot is kept until the confirmation box
    /// calls back.
    /// </summary>
    public void DeleteItem(cnEvent myevent)
    {
        InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem) myevent[1];
        this.iMyStuff_Delete = item.SlotID;
        cnSystemMessageElement element = cnSystemMessageManager.SendSystemMessageBox(base.gameObject, 0x99,
            "DeleteItemOk", "", null);
        element.IconTexture = item.icon;
        if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
        {
            element.iDeleteNums = item.iOpt;
        }
    }

    void DeleteItemOk() 
    {
        // Asks the server to delete the remembered slot from the inventory, then locks input until
        // a packet releases it.
        sP_CL2FE_REQ_PC_ITEM_DELETE request;
        request.iSlotNum = this.iMyStuff_Delete;
        request.eIL = eItemLocation.eIL_Inven;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_DELETE)), 318767129, request);
        this.Send(true);
    }


    private void CombiFailed()
    {
        this.Send(false);
        this.ClearAll();
    }


    /// <summary>
    /// Flag 1 is success and flag 0 failure; any other value changes nothing.
    /// </summary>
    private void CombinationSucc(sP_FE2CL_REP_PC_ITEM_COMBINATION_SUCC succ)
    {
        if (succ.iSuccessFlag == 1)
        {
            SoundUtil.Playsound("CrocPot_success");
            this.bCombiSucc = true;
            // The server's iCandy value replaces the local taros total, so the spent cost is taken
            // from the reply, not computed here.
            this.mInventoryManagerScript.ownstatus.iTaros = succ.iCandy;
            // Puts the new item into the slot the server named, through a ReceiveSlot event on the
            // user manager.
            cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
            event2[0] = 1;
            event2[1] = 0;
            event2[2] = succ.iNewItemSlot;
            event2[3] = succ.sNewItem;
            cnEvent.SendEvent(event2);
            sItemBase base2;
            base2 = new sItemBase();
            event2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
            // An item with ID 0 is written into the stat item's slot, emptying it, since that item
            // is used up.
            base2.iID = 0;
            event2[0] = 1;
            event2[1] = 0;
            event2[2] = succ.iStatItemSlot;
            // bSend stays true after success; CombineMoreItem or GoToMyStuff releases it.
            event2[3] = base2;
            cnEvent.SendEvent(event2);
            event2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.DeleteItem);
            cnEvent.SendEvent(event2);
        }
        else if (succ.iSuccessFlag == 0)
        {
            this.Send(false);
            this.mInventoryManagerScript.ownstatus.iTaros = succ.iCandy;
            // Finds the two items still in the combine slots by slot type and by the slot numbers
            // the server sent back.
            InventoryManagerScript.PlayerInventoryItem item = this.mInventoryManagerScript.PlayerInventoryList.Find(
                delegate(InventoryManagerScript.PlayerInventoryItem PII)
                {
                    return (PII.iSlotType == 0x13) && (PII.SlotID == succ.iNewItemSlot);
                });
            InventoryManagerScript.PlayerInventoryItem item2 = this.mInventoryManagerScript.PlayerInventoryList.Find(
                delegate(InventoryManagerScript.PlayerInventoryItem PII)
                {
                    return (PII.iSlotType == 20) && (PII.SlotID == succ.iStatItemSlot);
                });
            if ((item != null) && (item2 != null))
            {
                cnSystemMessageElement element = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 0xff, 7, "CombiFailed", "", null);
                element.IconTexture2 = item.icon;
                // The high 16 bits of iOpt, or extra data type 3, mark an item as already
                // combined; for example iOpt 0x00020005 gives 2, so the flag is set.
                if ((((item.iOpt >> 0x10) & 0xffff) > 0) || (item.iExtraDataType == 3))
                {
                    element.bIconCombi2 = true;
                }
                else
                {
                    element.bIconCombi2 = false;
                }
                element.IconTexture3 = item2.icon;
                if ((((item2.iOpt >> 0x10) & 0xffff) > 0) || (item2.iExtraDataType == 3))
                {
                    element.bIconCombi3 = true;
                    ConfigurableInput.WarpMouseFix();
                }
                else
                {
                    element.bIconCombi3 = false;
                }
            }
            else
            {
                // Without both items no failure box is shown, only a log entry.
                Debug.LogError("sP_FE2CL_REP_PC_ITEM_COMBINATION_SUCC : Error! Debug!");
            }
        }
    }

    /// <summary>
    /// Leaves the combine screen and switches straight to another game mode, first clearing the
    /// success state and the lock.
    /// </summary>
    public void GoToMyStuff() 
    {
    bCombiSucc = false;
    Send(false);
    Exit();
    cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
    cnEvent.SendEvent(event2, 7);
    event2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
    cnEvent.SendEvent(event2, 2);
    cnFirstUseSysManager.CheckCondition(3);
    event2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.CheckVehicleFirstuse);
    cnEvent.SendEvent(event2);
    }

    /// <summary>
    /// Reached from Update after the 4-second wait; it sends the request only when both combine
    /// slots hold an item.
    /// </summary>
    public void CombiConfirmed() 
    {
        sP_CL2FE_REQ_PC_ITEM_COMBINATION request;
        InventoryManagerScript.PlayerInventoryItem item = this.mInventoryManagerScript.PlayerInventoryList.Find(
            delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == 0x13; });
        InventoryManagerScript.PlayerInventoryItem item2 = this.mInventoryManagerScript.PlayerInventoryList.Find(
            delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == 20; });
        if ((item != null) && (item2 != null))
        {
            request = new sP_CL2FE_REQ_PC_ITEM_COMBINATION();
            request.iCostumeItemSlot = item.SlotID;
            request.iStatItemSlot = item2.SlotID;
            // Both cash item slots are sent as 0.
            request.iCashItemSlot1 = 0;
            request.iCashItemSlot2 = 0;
            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_COMBINATION)), 318767256, request);
            // Keeps input locked until the server's reply is handled.
            this.Send(true);
        }
        // Returns the same NPC to its stand motion whether or not a request was sent.
        cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SearchTableID);
        event2[0] = 3219;
        cnEvent.SendEvent(event2);
        if (event2[0] != null)
        {
            Transform transform = (Transform) event2[0];
            NpcAnimation animation = transform.GetComponent(typeof(NpcAnimation)) as NpcAnimation;
            animation.StandMotion();
        }
    }


    /// <summary>
    /// Tears down the screen: the inventory leaves combine mode, the saved cursor lock returns, the
    /// game mode changes, the lock and UI sound stop, and assets are freed.
    /// </summary>
    private void Exit()
    {
        cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        cnEvent.SendEvent(event2, 11);
        Screen.lockCursor = this.bOldLockCursor;
        event2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(event2);
        this.Send(false);
        SoundUtil.StopUIModeSound();
        this.FreeAssets();
    }


    private void FreeAssets()
    {
        JalvelorLoader.GabageCollect();
    }


    /// <summary>
    /// Copies the lock to the combine, equipment and inventory panels so that each of them blocks
    /// input together.
    /// </summary>
    private void Send(bool send)
    {
        this.bSend = send;
        this.panelCombi.bSend = send;
        this.tabEquipment.bSend = send;
        this.tabInventory.bSend = send;
    }


    private void Update()
    {
        // GUI input is disabled while a system popup, a pending request or the help screen is
        // showing.
        if (cnSystemMessageManager.IsSysPopUp() || this.bSend || (bool) GameFrame.bHelp)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        if (ConfigurableInput.GetKeyDown((ConfigurableInput.Key) 4))
        {
            cnEvent event2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
            cnEvent.SendEvent(event2);
            // The close key exits only when the first-use handler returns 1 and nothing is pending
            // or popped up, and then only if the inventory manager answers 0.
            if ((!this.bSend && (event2.iReturn == 1)) && !cnSystemMessageManager.IsSysPopUp())
            {
                event2.Clear();
                event2 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
                cnEvent.SendEvent(event2);
                if (((int) event2[0]) == 0)
                {
                    this.Exit();
                }
            }
        }
        if (this.tabInventory.bInArea)
        {
            this.pDelScroll = tabInventory.Scroll;
        }
        if (GUI.enabled && (this.pDelScroll != null))
        {
            // The scroll axis is clamped and scaled: 0.4 scrolls 30, and 3 is capped at 75; the
            // handler is also called with 0 on every frame.
            float fVal = Mathf.Clamp(ConfigurableInput.GetAxis((ConfigurableInput.Axis) 4), -1f, 1f)*75f;
            this.pDelScroll(fVal);
        }
        if (this.bCombiWaiting)
        {
            this.fCombiTimer += Time.deltaTime;
            // More than 4 seconds after CombiWaiting, the wait ends and the request goes out
            // exactly once.
            if (this.fCombiTimer > 4f)
            {
                this.bCombiWaiting = false;
                this.CombiConfirmed();
            }
        }
        if (tabInventory)
        {
            tabInventory.DoUpdate();
        }
        if (tabEquipment)
        {
            tabEquipment.DoUpdate();
        }
    }

    private void OnGUI()
    {
        // Centres a 1920x1440 backdrop; on a 1280x720 screen it starts at (-320, -360), so the
        // edges fall off-screen.
        var rect = new Rect((float) ((Screen.width - 1920)/2), (float) ((Screen.height - 1440)/2), 1920f, 1440f);
        GUI.DrawTexture(rect, backFillImage, ScaleMode.ScaleToFit);
        // Draw order sets layering: inventory, combine background, equipment, then the combine
        // panel on top.
        if (tabInventory)
        {
            tabInventory.DoGUI();
        }
        if (tabCombi)
        {
            tabCombi.DoBackground();
        }
        if (tabEquipment)
        {
            tabEquipment.DoGUI();
        }
        if (tabCombi)
        {
            tabCombi.DoGUI();
        }
    }

    // Nested Types
    public enum CombiGUIMode
    {
        GUIMode_None,
        GUIMode_Rule,
        GUIMode_Combi
    }

    /// <summary>
    /// Values are the indices into arrayCallFunc set in Awake; Max equals the array length of 5.
    /// </summary>
    public enum FuncType
    {
        InitCombiMode,
        InitCombiRuleMode,
        ReceivePacket,
        ReceiveEvent,
        SetItemAttached,
        Max
    }

    public delegate void ManagerFunc(cnEvent myevent);
    public delegate void delScroll(float fVal);
}
