/*
 * Shows a 390 by 470 immediate-mode popup that describes one clicked item. It offers the actions
 * that fit the screen it was opened from: equip, bank, mail, vendor, trade, personal store,
 * combining and enchanting. ShowPopup has to run first: it takes the item info, avatar status and
 * inventory script from its arguments, builds the styles and layout rectangles, and works out the
 * stat colours through ValueColor. DrawPopup then runs on each GUI pass. It draws the tag, stats,
 * rental period and price inside two nested groups and calls UpdateBut, whose buttons send cnEvent
 * messages or call the inventory script and then hide the popup. The try-on view is a separate
 * panel drawn after those groups close, shown while the bTryon flag is set: TryOn sets it and the
 * panel's close button clears it.
 */
using UnityEngine;
using System;

public partial class EquipPopup : BagicPopup
{
    /// <summary>
    /// Skin used while drawing: the inventory script's FFGuiSkin, or the active GUI skin when
    /// ShowPopup gets no script.
    /// </summary>
    public GUISkin skin;
    /// <summary>
    /// ShowPopup sets most of these rectangles each time the popup opens, so values given elsewhere
    /// are replaced then. Their coordinates are relative to the group they are drawn in, not to the
    /// screen.
    /// </summary>
    public Rect rectWindow;
    public Rect rectPop;
    public Rect rectEquipInfo;
    public Rect rectIcon;
    public Rect rectName;
    public Rect rectLevel;
    public Rect rectComment;
    public Rect rectClose;
    public Rect rectStatus;
    public Rect rectAccuracy;
    public Rect rectPower;
    public Rect rectDefense;
    public Rect rectDodge;
    public Rect rectAccuracyVal;
    public Rect rectPowerVal;
    public Rect rectDefenseVal;
    public Rect rectDodgeVal;
    public Rect rectInfo;
    public Rect rectType;
    public Rect rectRate;
    public Rect rectRarity;
    public Rect rectTrade;
    public Rect rectTypeVal;
    public Rect rectRateVal;
    public Rect rectRarityVal;
    public Rect rectTradeVal;
    public Rect rectMoney;
    public Rect rentalLabel;
    public Rect rentalInfo;
    public Rect rectTrashBut;
    public Rect rectEquipBut;
    public Rect rectWpn1But;
    public Rect rectWpn2But;
    public Rect rectTryonBut;
    public Rect rectBuyBut;
    public Rect rectBankBut;

    public Rect rectOneLabel;
    public Rect rectGroupLabel;
    public Rect rectDefenseLabel;
    public Rect rectTimeLabel;

    public Rect rectTag;
    public Rect rectTagStr;
    public GUIStyle textureTag;

    /// <summary>
    /// Green marks a stat that beats the compared item and red one that trails it. ShowPopup sets
    /// both before it calls ValueColor, which reads them.
    /// </summary>
    public Color colorGreen;
    public Color colorRed;
    public Color colorW;

    public Rect rectTryon;
    public Rect rectTryonRender;

    public Rect rectLeftTurn;
    public Rect rectRightTurn;

    public Rect rectTryonClose;
    public Vector2 vecTryonPos;

    /// <summary>
    /// Per-stat colours chosen by ValueColor and applied by DrawPopup to the rating labels.
    /// </summary>
    private Color colorAcc;
    private Color colorPow;
    private Color colorDef;
    private Color colorDod;

    public GUIStyle window;
    public GUIStyle equipinfo;

    /// <summary>
    /// Display data for the clicked item, filled by ItemInfo() in ShowPopup. DrawPopup reads the
    /// name, level, description, ratings, prices, rarity, trade text and icon from it.
    /// </summary>
    public cnItemDisplayInfo info;
    
    GUIStyle close;
    GUIStyle Trash;
    GUIStyle centerLabel;
    GUIStyle centerLabelYellow;
    GUIStyle rightLabel;
    GUIStyle leftLabel;
    GUIStyle rightTurn;
    GUIStyle leftTurn;

    GUIStyle tryonback;
    GUIStyle moneyLabel;

    GUIStyle redBox;
    GUIStyle goldItemBox;
    GUIStyle silverItemBox;
    
    public Vector2 vecInvenPos;
    public Vector2 vecClothPos;

    cnOwnAvatarStatus ownStatue;

    /// <summary>
    /// Inventory script from ShowPopup's argument 2. It supplies the skin, the icon frame styles,
    /// the taros icon, the try-on camera, the EnableEquip checks and ValueColor's comparison item.
    /// </summary>
    InventoryManagerScript script;

    /// <summary>
    /// Try-on camera, taken from script.cmTryOn each time TryOn runs.
    /// </summary>
    Camera cmOwnAvatar;
    /// <summary>
    /// Turn rate for the try-on arrows. TryonRender multiplies it by the frame time, so it is in
    /// degrees per second.
    /// </summary>
    float fSpeed;
    
    /// <summary>
    /// True while the try-on panel is open. TryOn sets it and the panel's close button clears it.
    /// It also gates the TRY ON button, so a second click during a try-on does nothing.
    /// </summary>
    bool bTryon;

    /// <summary>
    /// Picks a colour for each stat number. The default is white; in the second popup a stat turns
    /// green when the clicked item beats the compared item and red when it trails. For example,
    /// clicked accuracy 12 against 10 gives green, 8 against 10 gives red, and a tie stays white.
    /// </summary>
    void ValueColor()
    {
        colorW = new Color(1.0f, 1.0f, 1.0f);
        colorAcc = colorDef = colorPow = colorDod = colorW;

        // Outside the second popup nothing below runs, and all four colours stay colorW.
        if (bSecondPopup && ((int)mClickItem.ItemType >= 0 || (int)mClickItem.ItemType <= 3))
        {
            // In the second popup the item compared against is script.mClickItem. The list search
            // would instead find the equipped item whose SlotID equals the clicked item's type
            // number.
            InventoryManagerScript.PlayerInventoryItem found = null;
            if (bSecondPopup)
            {
                found = script.mClickItem;
            }
            else
            {
                found = script.PlayerInventoryList.Find(PII => PII.iSlotType == (int)eSlotType.eSlotType_Equip && PII.SlotID == (int)mClickItem.ItemType);
            }

            if (found != null) // in case second popup is no Inventory.
            {
                // Both items go through cnItemDisplayInfo.SetData with type, ID and iOpt, so the
                // comparison uses the same rating fields the popup displays.
                cnItemDisplayInfo clickItemInfo = new cnItemDisplayInfo();
                clickItemInfo.SetData((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);

                cnItemDisplayInfo foundInfo = new cnItemDisplayInfo();
                foundInfo.SetData((int)found.ItemType, found.iID, found.iOpt);

                if (clickItemInfo.iPointRat > foundInfo.iPointRat)
                    colorAcc = colorGreen;
                else if (clickItemInfo.iPointRat < foundInfo.iPointRat)
                    colorAcc = colorRed;

                if (clickItemInfo.iGroupRat > foundInfo.iGroupRat)
                    colorPow = colorGreen;
                else if (clickItemInfo.iGroupRat < foundInfo.iGroupRat)
                    colorPow = colorRed;

                if (clickItemInfo.iDefenseRat > foundInfo.iDefenseRat)
                    colorDef = colorGreen;
                else if (clickItemInfo.iDefenseRat < foundInfo.iDefenseRat)
                    colorDef = colorRed;

                if (clickItemInfo.iDodge > foundInfo.iDodge)
                    colorDod = colorGreen;
                else if (clickItemInfo.iDodge < foundInfo.iDodge)
                    colorDod = colorRed;

            }
            else
            {
                // With no item to compare against, each rating is judged against zero: a positive
                // rating shows green and a negative one red.
                cnItemDisplayInfo clickItemInfo = new cnItemDisplayInfo();
                clickItemInfo.SetData((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);

                if (clickItemInfo.iPointRat > 0)
                    colorAcc = colorGreen;
                else if (clickItemInfo.iPointRat < 0)
                    colorAcc = colorRed;

                if (clickItemInfo.iGroupRat > 0)
                    colorPow = colorGreen;
                else if (clickItemInfo.iGroupRat < 0)
                    colorPow = colorRed;

                if (clickItemInfo.iDefenseRat > 0)
                    colorDef = colorGreen;
                else if (clickItemInfo.iDefenseRat < 0)
                    colorDef = colorRed;

                if (clickItemInfo.iDodge > 0)
                    colorDod = colorGreen;
                else if (clickItemInfo.iDodge < 0)
                    colorDod = colorRed;
            }
        }
    }

    
    /// <summary>
    /// Moves the clicked item between the inventory and the equip slots with one ItemMove event.
    /// When equipping, the target slot is the item-type number, or 8 for a vehicle. Unequipping
    /// first asks for an empty inventory slot and sends nothing if the answer is negative, so the
    /// item simply stays equipped and no message is shown.
    /// </summary>
    void SendEquip(bool bEquip, int iEquipOpt /* only weapon */)
    {
        if (bEquip)
        {
            int destSlot = (int)mClickItem.ItemType;
            if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                destSlot = 8;

            // This test runs after the vehicle case, so any positive iEquipOpt wins over slot 8 as
            // well. The weapon 2 button passes 1 and so lands in slot 7.
            if (iEquipOpt > 0)
            {
                destSlot = 7; // second weapon slot
            }

            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.ItemMove);
            // Arguments are source container, source slot, target container, target slot, then the
            // item. SendBank uses 1 and 3 in these positions for the inventory and the bank,
            // matching the GetEmptySlot queries whose "full" messages name them.
            cnEvent.SendEvent(ev, new object[]{1, mClickItem.SlotID, 0, destSlot, mClickItem});
        }
        else
        {
            // GetEmptySlot with {1, 0} leaves a free inventory slot index in slotInfo[0], or a
            // negative number when there is none. SendBank reports "Inventory is full" for that
            // same negative answer.
            cnEvent slotInfo = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlot);
            cnEvent.SendEvent(slotInfo, new object[] { 1, 0 });

            int invenSlotID = (int)slotInfo[0];

            if (invenSlotID > -1)
            {
                slotInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.ItemMove);
                cnEvent.SendEvent(slotInfo, new object[]{0, mClickItem.SlotID, 1, invenSlotID, mClickItem});
            }

        }

    }

    /// <summary>
    /// Moves the clicked item into or out of the bank, choosing the direction from its slot type. A
    /// bank item goes to a free inventory slot; anything else goes to a free bank slot. Either way
    /// the free slot is asked for first, and a negative answer shows a "full" message and returns
    /// without moving anything. Both MOVE TO VAULT and MOVE TO MY EQUIPMENT call this same method.
    /// </summary>
    void SendBank()
    {
        if (mClickItem != null)
        {
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Bank)
            {

                cnEvent slotInfo = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlot);
                cnEvent.SendEvent(slotInfo, new object[]{1,0});

                int invenEmptySlot = (int)slotInfo[0];

                if (invenEmptySlot < 0)
                {
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "Inventory is full");

                    return;
                }

                slotInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.ItemMove);
                Logger.Log("click slot " + mClickItem.SlotID + " inven slot " + invenEmptySlot);
                cnEvent.SendEvent(slotInfo, new object[]{3, mClickItem.SlotID, 1, invenEmptySlot, mClickItem});
                

            }
            else // eSlotType.eSlotType_Equip or eSlotType.eSlotType_Inventory
            {
                cnEvent bankInfo = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlot);
                // {3, 0} asks the same empty-slot question about the bank instead of the
                // inventory.
                cnEvent.SendEvent(bankInfo, new object[]{3,0});

                int bankEmptySlot = (int)bankInfo[0];

                if (bankEmptySlot < 0)
                {
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "Bank is full!");
                    return;
                }

                bankInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.ItemMove);
                Logger.Log("click slot " + mClickItem.SlotID + " bank slot " + bankEmptySlot);
                cnEvent.SendEvent(bankInfo, new object[]{1, mClickItem.SlotID, 3, bankEmptySlot, mClickItem});
                


            }

        }
    }

    /// <summary>
    /// Serves both BUY and BUY BACK. A vendor-slot item whose type is below 7, or a vehicle, goes
    /// out as an ItemMove event carrying ID, type, 0 and time limit. Any other slot type is sent as
    /// RecentBuy with SlotID + 1, so slot 0 goes out as 1. A vendor item of any other type sends
    /// nothing.
    /// </summary>
    void SendBuy()
    {
        if (mClickItem != null)
        {
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Vendor)
            {

                if ((int)mClickItem.ItemType < 7 || mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                {
                    cnEvent slotInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.ItemMove);
                    cnEvent.SendEvent(slotInfo, new object[] { mClickItem.iID, (int)mClickItem.ItemType, 0, mClickItem.iTimeLimit });
                }

            }
            else
            {
                cnEvent bankInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.RecentBuy);
                cnEvent.SendEvent(bankInfo, new object[] { mClickItem.SlotID + 1, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.iOpt, mClickItem.iTimeLimit });
            }
        }
    }

    /// <summary>
    /// Only inventory items are deleted. The trash button also calls this for items in other slots,
    /// and those clicks just close the popup. The deletion goes out as a call, by name, to a
    /// DeleteItem function on the current game-mode element.
    /// </summary>
    void SendDel()
    {
        if (mClickItem != null && (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory))
        {
            cnEvent unequip = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
            cnEvent.SendEvent(unequip, new object[]{"DeleteItem", mClickItem});
        }
    }

    /// <summary>
    /// Equipment types below 7 send 1 as the last Sell argument. General items send iOpt in that
    /// same position instead.
    /// </summary>
    void SendSell()
    {
        if (mClickItem != null)
        {
            if ((int)mClickItem.ItemType < 7)
            {
                cnEvent slotInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.Sell);
                cnEvent.SendEvent(slotInfo, new object[] { mClickItem.iID, (int)mClickItem.ItemType, mClickItem.SlotID, 1});
            }

            if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                cnEvent slotInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.Sell);
                cnEvent.SendEvent(slotInfo, new object[] { mClickItem.iID, (int)mClickItem.ItemType, mClickItem.SlotID, mClickItem.iOpt});
            }

        }
    }

    /// <summary>
    /// Draws the action buttons for the current popupType and runs the one clicked. It runs inside
    /// DrawPopup's two groups, so its rectangles are relative to rectPop. GUI.Button returns true
    /// only on the event where the click happens. Each action that goes through ends with
    /// HidePopup.
    /// </summary>
    void UpdateBut()
    {
        if (GUI.Button(rectClose, "", close))
        {
            PopupControll.HidePopup(this);
            SoundUtil.ButtonSound();
        }


        // The second popup is a comparison view, so it gets the close button and nothing else.
        if (bSecondPopup) return;

        // The trash button appears only for items on the "in" side, and it acts only in the listed
        // GUI modes.
        if (mInout == eInout.eIn)
        {
            if (GUI.Button(rectTrashBut, "", Trash))
            {
                if (uiMode == (int)GUIMode.eGui_Equip ||
                uiMode == (int)GUIMode.eGui_Bank ||
                uiMode == (int)GUIMode.eGui_Equip ||
                uiMode == (int)GUIMode.eGui_Vendor||
                uiMode == (int)GUIMode.eGui_Store||
                uiMode == (int)GUIMode.eGui_Combi)
                {
                    SendDel();
                    PopupControll.HidePopup(this);
                    SoundUtil.ButtonSound();
                }
            }
        }

        // Item type 0 gets two equip buttons, one for each weapon slot; any other type gets a
        // single EQUIP button.
        if (popupType == (int)ePopupType.eEquip)
        {
            if ((int)mClickItem.ItemType == 0) // eItemType.eItemType_Weapon
            {
                // EnableEquip decides whether the buttons work. When it says no, the same labels
                // are drawn with GUI.enabled off, so they look greyed and cannot fire. The earlier
                // GUI.enabled value is put back afterwards so later controls are unaffected.
                if (script.EnableEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber))
                {
                    if (GUI.Button(rectWpn1But, TextManager.GetStr("EQUIP WEAPON") + " 1"))
                    {
                        SendEquip(true, 0);
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }
                    else if (GUI.Button(rectWpn2But, TextManager.GetStr("EQUIP WEAPON") + " 2"))
                    {
                        // Passing 1 makes SendEquip target slot 7 instead of the item-type slot.
                        SendEquip(true, 1);
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }
                }
                else
                {
                    bool bTemp = GUI.enabled;
                    GUI.enabled = false;
                    if (GUI.Button(rectWpn1But, TextManager.GetStr("EQUIP WEAPON") + " 1")) ;
                    else if (GUI.Button(rectWpn2But, TextManager.GetStr("EQUIP WEAPON") + " 2")) ;
                    GUI.enabled = bTemp;
                }
            }
            else
            {
                if (script.EnableEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber))
                {
                    if (GUI.Button(rectEquipBut, TextManager.GetStr("EQUIP")))
                    {
                        SendEquip(true, 0);
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }
                }
                else
                {
                    bool bTemp = GUI.enabled;
                    GUI.enabled = false;
                    if (GUI.Button(rectWpn1But, TextManager.GetStr("EQUIP"))) ;
                    GUI.enabled = bTemp;
                }
            }
        }
        else if (popupType == (int)ePopupType.eBank)
        {
            // Items on the player's own side show MOVE TO VAULT; items on the other side show MOVE
            // TO MY EQUIPMENT. SendBank chooses the direction from the slot type, not from mInout.
            if ((int)mInout == (int)eInout.eIn)
            {
                if (GUI.Button(rectBankBut, TextManager.GetStr("MOVE TO VAULT")))
                {
                    SendBank();
                    PopupControll.HidePopup(this);
                    SoundUtil.ButtonSound();
                }
            }
            else
            {
                // Widens the button 70 pixels to the left, so rectBankBut (170, 410, 120, 28)
                // becomes (100, 410, 190, 28), the same span as rectEquipBut, to fit the longer
                // label.
                Rect overRect = new Rect(rectBankBut);
                overRect.x -= 70;
                overRect.width += 70;

                if (GUI.Button(overRect, TextManager.GetStr("MOVE TO MY EQUIPMENT")))
                {
                    SendBank();
                    PopupControll.HidePopup(this);
                    SoundUtil.ButtonSound();
                }
                    




            }
        }
        else if (popupType == (int)ePopupType.eEmail)
        {
            // GetEmailMode leaves its answer in charInfo[0]. A 0 shows the ATTACH or UNATTACH
            // button, a 1 shows ACCEPT, and any other value shows no mail button. It is asked
            // again on every GUI pass while the popup is open.
            cnEvent charInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.GetEmailMode);
            cnEvent.SendEvent(charInfo);

            int iAttached = (int)charInfo[0];

            

            if (mInout == eInout.eIn)
            {
                if (iAttached == 0)
                {
                    if (GUI.Button(rectEquipBut, TextManager.GetStr("ATTACH")))
                    {

                        GameObject invenMgr = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
                        InventoryManagerScript iMgr = (InventoryManagerScript)invenMgr.GetComponent(typeof(InventoryManagerScript));

                        int tradeValue = 0;

                        charInfo = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);

                        // The trade flag comes from the general-item table or the equipment table,
                        // depending on the item type. IsPossibleMail then combines it with iOpt
                        // into tradeValue.
                        if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                        {
                            cnEvent.SendEvent(charInfo, new object[] { AvatarUtil.ItemTypeToTableType((int)mClickItem.ItemType), GeneralItemTableScript.Type.Data, mClickItem.iID });
                            GeneralItemElement item = (GeneralItemElement)charInfo[0];

                            tradeValue = TradeManager.IsPossibleMail(false, item.m_iTradeAble, mClickItem.iOpt);
                        }
                        else
                        {
                            cnEvent.SendEvent(charInfo, new object[] { AvatarUtil.ItemTypeToTableType((int)mClickItem.ItemType), EquipmentItemTableScript.Type.Data, mClickItem.iID });
                            ItemElement item = (ItemElement)charInfo[0];

                            tradeValue = TradeManager.IsPossibleMail(false, item.m_iTradeAble, mClickItem.iOpt);
                        }

                        // A zero tradeValue shows message 177 and returns from UpdateBut with the
                        // popup still open. DrawPopup still closes its groups after the call.
                        if (tradeValue == 0)
                        {
                            cnSystemMessageManager.SendSystemMessageBox(null, 177, "", "", null);
                            return;
                        }

                        int iEmptySlot = 0; int iAttached_Slot = 0;

                        // Counts the items already attached to the outgoing mail and records the
                        // slots they use as bits. An item in BankSlotID n adds bit n + 1.
                        foreach (InventoryManagerScript.PlayerInventoryItem PII in iMgr.PlayerInventoryList)
                        {
                            if (PII.iSlotType == (int)eSlotType.eSlotType_SendEmail)
                            {
                                iEmptySlot++;

                                iAttached_Slot += (1 << ((PII.BankSlotID + 1) % 32));
                            }

                        }


                        // With fewer than four attachments, the lowest clear bit from 1 to 4 picks
                        // mail slot i - 1. For example, attachments in slots 0 and 2 set bits 1
                        // and 3, giving a mask of 10; bit 1 is set and bit 2 is clear, so the item
                        // goes to slot 1. With four attachments, or an item not from the
                        // inventory, the popup closes with nothing attached.
                        if (iEmptySlot < 4 && mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
                        {
                            for (int i = 1; i < 5; i++)
                            {
                                if ((iAttached_Slot & (1 << i)) == 0)
                                {
                                    Logger.Log("slot num " + (i - 1));
                                    iMgr.AttachMailItem(mClickItem, (int)eSlotType.eSlotType_Inventory, i - 1, true);
                                    break;
                                }
                            }
                        }

                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }
                }

            }
            else
            {
                if (iAttached == 0)
                {
                    if (GUI.Button(rectEquipBut, TextManager.GetStr("UNATTACH")))
                    {
                        // Unattaching only turns the item's own fields back into an inventory
                        // item; no event is sent.
                        mClickItem.iSlotType = (int)eSlotType.eSlotType_Inventory;
                        mClickItem.BankSlotID = 0;
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }
                }
                else if (iAttached == 1)
                {
                    if (GUI.Button(rectEquipBut, TextManager.GetStr("ACCEPT")))
                    {
                        // Accepting first asks for a free inventory slot. Without one, message 183
                        // is shown and GetEmailItem is not sent. The popup closes either way.
                        charInfo = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlot);
                        cnEvent.SendEvent(charInfo, new object[]{1,0});

                        int iEmptySlot = (int)charInfo[0];
                        if (iEmptySlot >= 0)
                        {
                            charInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.GetEmailItem);
                            cnEvent.SendEvent(charInfo, new object[]{mClickItem.SlotID, iEmptySlot, null});
                        }
                        else
                        {
                            cnSystemMessageManager.SendSystemMessageBox(null, 183, "", "", null);
                        }
                        PopupControll.HidePopup(this);
                        SoundUtil.ButtonSound();
                    }

                }


            }

        }
        else if (popupType == (int)ePopupType.eVendor)
        {
            // On the vendor's side ("out") the item gets try-on and BUY; on the player's side
            // ("in") it can only be sold.
            if (mInout == eInout.eOut)
            {
                // Vehicles never get a try-on button. The button is drawn before bTryon is tested,
                // so while a try-on is open the button still shows but a click does nothing.
                if (script.EnableTryEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber))
                {
                    if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
                        if (GUI.Button(rectTryonBut, TextManager.GetStr("TRY ON")) && !bTryon)
                        {
                            // Hand items play the weapon sound and the six clothing types play the
                            // clothing sound. Other types play nothing before TryOn.
                            switch ((int)mClickItem.ItemType)
                            {
                                case (int)InventoryManagerScript.sItemType.eItemType_Hand:
                                    SoundUtil.Playsound("Weapon_Equipped");
                                    break;
                                case (int)InventoryManagerScript.sItemType.eItemType_Head:
                                case (int)InventoryManagerScript.sItemType.eItemType_Face:
                                case (int)InventoryManagerScript.sItemType.eItemType_UpperBody:
                                case (int)InventoryManagerScript.sItemType.eItemType_LowerBody:
                                case (int)InventoryManagerScript.sItemType.eItemType_Foot:
                                case (int)InventoryManagerScript.sItemType.eItemType_Back:
                                    SoundUtil.Playsound("Clothing_Equipped");
                                    break;
                            }
                            TryOn();
                        }
                }
                else
                {
                    bool bTemp = GUI.enabled;
                    GUI.enabled = false;
                    if (GUI.Button(rectTryonBut, TextManager.GetStr("TRY ON"))) ;
                    GUI.enabled = bTemp;
                }

                if (GUI.Button(rectBuyBut, TextManager.GetStr("BUY")))
                {
                    // Random.Range with int arguments excludes the upper bound, so this yields 1
                    // or 2 and plays Purchase01 or Purchase02.
                    SoundUtil.Playsound("Purchase0" + (UnityEngine.Random.Range(0, 2) + 1));
                    SendBuy();
                    PopupControll.HidePopup(this);
                }
            }
            else
            {
                if (mInout == eInout.eIn)
                {
                    if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
                    {
                        // Time-limited items and cash items get no SELL button.
                        if (!mClickItem.serialNumber.IsTimeLimited && !mClickItem.serialNumber.IsCashItem())
                        {
                            if (GUI.Button(rectEquipBut, TextManager.GetStr("SELL")))
                            {
                                SoundUtil.MoneySound();
                                SendSell();
                                PopupControll.HidePopup(this);
                            }
                        }
                    }
                }
            }


        }
        else if (popupType == (int)ePopupType.eTrade)
        {
            // An item already in a trade slot can be taken back out; any other item can be added.
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Pc2pc)
            {
                Rect overRect = new Rect(rectBankBut);
                overRect.x -= 70;
                overRect.width += 70;

                if (GUI.Button(overRect, TextManager.GetStr("REMOVE FROM TRADE")))
                {
                    // Taking an item out of the trade needs a free inventory slot; without one,
                    // message 184 is shown. The popup closes either way.
                    cnEvent charInfo = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlot);
                    cnEvent.SendEvent(charInfo, new object[]{1,0});

                    int iEmptySlot = (int)charInfo[0];

                    if (iEmptySlot > -1)
                    {
                        charInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnTrade.FuncType.Unregist);
                        cnEvent.SendEvent(charInfo, new object[]{(short)mClickItem.iID, (short)mClickItem.iSlotType, mClickItem.iOpt, mClickItem.SlotID});
                    }
                    else
                    {
                        cnSystemMessageManager.SendSystemMessageBox(null, 184, "", "", null);
                    }

                    PopupControll.HidePopup(this);
                }
            }
            else if (mClickItem.iSlotType != (int)eSlotType.eSlotType_Pc2pc)
            {
                if (GUI.Button(rectEquipBut, TextManager.GetStr("ADD")))
                {
                    SoundUtil.ButtonSound();
                    cnEvent slotInfo;

                    InventoryManagerScript.PlayerInventoryItem found = null;
                    GameObject invenMgr = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
                    InventoryManagerScript iMgr = (InventoryManagerScript)invenMgr.GetComponent(typeof(InventoryManagerScript));
                    int nowCnt = 0;

                    // Finds the lowest trade slot from 0 to 4 with no item in it. The lambda reads
                    // nowCnt as it stands when Find runs, which is during that iteration. For
                    // example, slots 0 and 1 taken gives nowCnt 2 with found null. If all five are
                    // taken, found stays non-null, no SetTrade is sent, and the popup still
                    // closes.
                    for (nowCnt = 0; nowCnt < 5; nowCnt++)
                    {
                        found = iMgr.PlayerInventoryList.Find(PII => PII.iSlotType == (int)eSlotType.eSlotType_Pc2pc && PII.SlotID == nowCnt);
                        if (found == null) break;
                    }

                    slotInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnTrade.FuncType.SetTrade);
                    if (found == null)
                    {
                        cnEvent.SendEvent(slotInfo, new object[] { mClickItem.SlotID, mClickItem.iID, (int)mClickItem.ItemType, 0, nowCnt });
                    }

                    PopupControll.HidePopup(this);
                }
            }
        }
        else if (popupType == (int)ePopupType.eReVendor)
        {
            if (GUI.Button(rectEquipBut, TextManager.GetStr("BUY BACK")))
            {
                SoundUtil.Playsound("Purchase0" + (UnityEngine.Random.Range(0, 2) + 1));
                SendBuy();
                PopupControll.HidePopup(this);
            }
        }
        else if (popupType == (int)ePopupType.eStroe)
        {
            // Three cases by slot type. An item the player has listed in the store can be removed.
            // An item in the store being browsed can be tried on and bought. An inventory item can
            // be listed.
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_UserStore)
            {
                Rect overRect = new Rect(rectBankBut);
                overRect.x -= 70;
                overRect.width += 70;

                if (GUI.Button(overRect, TextManager.GetStr("REMOVE FROM STORE")))
                {
                    cnEvent charInfo = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlot);
                    cnEvent.SendEvent(charInfo, new object[]{1,0});

                    int iEmptySlot = (int)charInfo[0];

                    if (iEmptySlot > -1)
                    {
                        charInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnStore.FuncType.Unregist);
                        cnEvent.SendEvent(charInfo, new object[]{mClickItem.BankSlotID});
                    }
                    else
                    {
                        cnSystemMessageManager.SendSystemMessageBox(null, 184, "", "", null);
                    }

                    PopupControll.HidePopup(this);
                }
            }
            else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Store)
            {
                if (mInout == eInout.eOut)
                {
                    if (script.EnableTryEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber))
                    {
                        if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
                            if (GUI.Button(rectTryonBut, TextManager.GetStr("TRY ON")) && !bTryon)
                            {
                                switch ((int)mClickItem.ItemType)
                                {
                                    case (int)InventoryManagerScript.sItemType.eItemType_Hand:
                                        SoundUtil.Playsound("Weapon_Equipped");
                                        break;
                                    case (int)InventoryManagerScript.sItemType.eItemType_Head:
                                    case (int)InventoryManagerScript.sItemType.eItemType_Face:
                                    case (int)InventoryManagerScript.sItemType.eItemType_UpperBody:
                                    case (int)InventoryManagerScript.sItemType.eItemType_LowerBody:
                                    case (int)InventoryManagerScript.sItemType.eItemType_Foot:
                                    case (int)InventoryManagerScript.sItemType.eItemType_Back:
                                        SoundUtil.Playsound("Clothing_Equipped");
                                        break;
                                }
                                TryOn();
                            }

                    }
                    else
                    {
                        bool bTemp = GUI.enabled;
                        GUI.enabled = false;
                        if (GUI.Button(rectTryonBut, TextManager.GetStr("TRY ON"))) ;
                        GUI.enabled = bTemp;
                    }
                }

                if (GUI.Button(rectBuyBut, TextManager.GetStr("BUY")))
                {
                    cnEvent charInfo;

                    charInfo = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlot);
                    cnEvent.SendEvent(charInfo, new object[]{1,0});

                    int iEmptySlot = (int)charInfo[0];

                    if (iEmptySlot > -1)
                    {
                        charInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnStore.FuncType.Buy);
                        // Buying sends the store slot from BankSlotID together with the price in
                        // iTaros. It runs after the same free-inventory-slot check used for
                        // removal.
                        cnEvent.SendEvent(charInfo, new object[]{mClickItem.BankSlotID, mClickItem.iTaros});
                    }
                    else
                    {
                        cnSystemMessageManager.SendSystemMessageBox(null, 184, "", "", null);
                    }
                    PopupControll.HidePopup(this);
                }
            }
            else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
            {
                if (GUI.Button(rectBuyBut, TextManager.GetStr("ADD")))
                {
                    InventoryManagerScript.PlayerInventoryItem found = null;
                    GameObject invenMgr = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
                    InventoryManagerScript iMgr = (InventoryManagerScript)invenMgr.GetComponent(typeof(InventoryManagerScript));
                    int nowCnt = 0;

                    // Uses the same lowest-free-slot search as the trade ADD, but over UserStore
                    // items keyed by BankSlotID. Once five listings fill the store, nothing is
                    // sent.
                    for (nowCnt = 0; nowCnt < 5; nowCnt++)
                    {
                        found = iMgr.PlayerInventoryList.Find(PII => PII.iSlotType == (int)eSlotType.eSlotType_UserStore && PII.BankSlotID == nowCnt);
                        if (found == null) break;
                    }

                    if (found == null)
                    {
                        cnEvent charInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnStore.FuncType.SetItemTaros);
                        cnEvent.SendEvent(charInfo, new object[]{nowCnt, mClickItem});
                    }

                    PopupControll.HidePopup(this);
                }
            }
        }
        else  if (popupType == (int)ePopupType.eCombi)
        {
            // Only hand, upper-body, lower-body and foot items can go into combining; other types
            // get no button. The buttons use fixed rectangles at y 360 and y 390.
            if (
                    (int)mClickItem.ItemType == (int)InventoryManagerScript.sItemType.eItemType_Hand ||
                    mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_UpperBody ||
                    mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_LowerBody ||
                    mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Foot)
            {
                GameObject invenMgr = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
                InventoryManagerScript iMgr = (InventoryManagerScript)invenMgr.GetComponent(typeof(InventoryManagerScript));

                // Time-limited inventory items are left out of combining.
                if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory &&
                    !mClickItem.serialNumber.IsTimeLimited)
                {

                   

                    Rect cody00But = new Rect(100f, 360f, 190f, 28f);

                    if (GUI.Button(cody00But, TextManager.GetStr("MOVE TO STYLE SLOT")))
                    {
                        iMgr.AttachCombiItem(mClickItem, (int)eSlotType.eSlotType_CombiLook);
                        PopupControll.HidePopup(this);
                    }

                    Rect cody01But = new Rect(100f, 390f, 190f, 28f);

                    if (GUI.Button(cody01But, TextManager.GetStr("MOVE TO STATS SLOT")))
                    {
                        iMgr.AttachCombiItem(mClickItem, (int)eSlotType.eSlotType_CombiStat);
                        PopupControll.HidePopup(this);
                    }
                }
                else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiLook)
                {
                    Rect invenBut = new Rect(100f, 360f, 190f, 28f);

                    if (GUI.Button(invenBut, TextManager.GetStr("MOVE TO MY STUFF")))
                    {
                        iMgr.DetachCombiItem(mClickItem, (int)eSlotType.eSlotType_CombiLook);
                        PopupControll.HidePopup(this);
                    }

                    Rect cody01But = new Rect(100f, 390f, 190f, 28f);

                    if (GUI.Button(cody01But, TextManager.GetStr("MOVE TO STATS SLOT")))
                    {
                        // Moving between the style and stats slots detaches the item first, then
                        // attaches the item that DetachCombiItem returns rather than mClickItem.
                        InventoryManagerScript.PlayerInventoryItem mail_detach = iMgr.DetachCombiItem(mClickItem, (int)eSlotType.eSlotType_CombiLook);
                        iMgr.AttachCombiItem(mail_detach, (int)eSlotType.eSlotType_CombiStat);

                        PopupControll.HidePopup(this);
                    }
                }
                else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiStat)
                {
                    Rect invenBut = new Rect(100f, 360f, 190f, 28f);

                    if (GUI.Button(invenBut, TextManager.GetStr("MOVE TO MY STUFF")))
                    {
                        iMgr.DetachCombiItem(mClickItem, (int)eSlotType.eSlotType_CombiStat);
                        PopupControll.HidePopup(this);
                    }

                    Rect cody00But = new Rect(100f, 390f, 190f, 28f);

                    if (GUI.Button(cody00But, TextManager.GetStr("MOVE TO STYLE SLOT")))
                    {
                        InventoryManagerScript.PlayerInventoryItem mail_detach = iMgr.DetachCombiItem(mClickItem, (int)eSlotType.eSlotType_CombiStat);
                        iMgr.AttachCombiItem(mail_detach, (int)eSlotType.eSlotType_CombiLook);

                        PopupControll.HidePopup(this);
                    }
                }



            }
        }
        else if (popupType == (int)ePopupType.eEnchant)
        {
            // Enchanting accepts the same four item types. It has one button at y 375 that moves
            // the item into or out of the enchant slot.
            if (
                    mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Hand ||
                    mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_UpperBody ||
                    mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_LowerBody ||
                    mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Foot)
            {
                GameObject invenMgr = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
                InventoryManagerScript iMgr = (InventoryManagerScript)invenMgr.GetComponent(typeof(InventoryManagerScript));

                if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
                {

                    Rect cody00But = new Rect(100f, 375f, 190f, 28f);

                    if (GUI.Button(cody00But, TextManager.GetStr("MOVE TO ENCHANT SLOT")))
                    {
                        iMgr.AttachEnchantItem(mClickItem, (int)eSlotType.eSlotType_Enchant);
                        PopupControll.HidePopup(this);
                    }


                }
                else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Enchant)
                {
                    Rect invenBut = new Rect(100f, 375f, 190f, 28f);

                    if (GUI.Button(invenBut, TextManager.GetStr("MOVE TO MY STUFF")))
                    {
                        iMgr.DetachEnchantItem(mClickItem, (int)eSlotType.eSlotType_Enchant);
                        PopupControll.HidePopup(this);
                    }
                }



            }
        }
        else if (popupType == (int)ePopupType.eEnchantPreview)
        {
            Rect enchantBut = new Rect(100f, 375f, 190f, 28f);

            // ENCHANT sends the Enchant event with no arguments.
            if (GUI.Button(enchantBut, TextManager.GetStr("ENCHANT")))
            {
                cnEvent charInfo = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnEnchantMode.FuncType.Enchant);
                cnEvent.SendEvent(charInfo);

                PopupControll.HidePopup(this);
            }


        }

    }
    
    /// <summary>
    /// Draws the label tab at the top of the window. The tab reads For Sale or Offered on the other
    /// side of a vendor or trade, STYLE or STATS for combining slots, and Equipped on the second
    /// popup. The tab text is drawn in black. GUI.color is saved first and restored at the end so
    /// the black does not carry into the rest of the popup.
    /// </summary>
    void DrawTag()
    {
        // Color
        Color tempColor = GUI.color;

        if (popupType == (int)ePopupType.eVendor)
        {
            if (mInout == eInout.eOut)
            {
                GUI.Label(rectTag, "", textureTag);
                GUI.color = new Color(0.0f, 0.0f, 0.0f);
                GUI.Label(rectTagStr, TextManager.GetStr("For Sale"));
            }
        }
        else if (popupType == (int)ePopupType.eTrade)
        {
            if (mInout == eInout.eOut)
            {
                GUI.Label(rectTag, "", textureTag);
                GUI.color = new Color(0.0f, 0.0f, 0.0f);
                GUI.Label(rectTagStr, TextManager.GetStr("Offered"));
            }

        }
        else if (popupType == (int)ePopupType.eCombi)
        {
            if (mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiLook)
            {
                GUI.Label(rectTag, "", textureTag);
                GUI.color = new Color(0.0f, 0.0f, 0.0f);
                GUI.Label(rectTagStr, TextManager.GetStr("STYLE"));

            }
            else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiStat)
            {
                GUI.Label(rectTag, "", textureTag);
                GUI.color = new Color(0.0f, 0.0f, 0.0f);
                GUI.Label(rectTagStr, TextManager.GetStr("STATS"));
            }
        }

        // For the equip popup, the second popup is tagged Equipped whichever side it came from.
        if (bSecondPopup)
        {
            if (popupType == (int)ePopupType.eEquip)
            {
                if ((int)mInout == (int)eInout.eIn)
                {
                    GUI.Label(rectTag, "", textureTag);
                    GUI.color = new Color(0.0f, 0.0f, 0.0f);
                    GUI.Label(rectTagStr, TextManager.GetStr("Equipped"));
                }
                if (mInout == eInout.eOut)
                {
                    GUI.Label(rectTag, "", textureTag);
                    GUI.color = new Color(0.0f, 0.0f, 0.0f);
                    GUI.Label(rectTagStr, TextManager.GetStr("Equipped"));
                }
            }
        }

        // Color
        GUI.color = tempColor;
    }

	/// <summary>
	/// Runs once each time the popup opens; DrawPopup then draws it on each GUI pass. arrO index 1
	/// holds the avatar status and index 2 the inventory script. The skin and red box fall back to
	/// the default skin when no script is given.
	/// </summary>
	public override void ShowPopup(int iUiMode, int iPopupType, eInout inout, Rect Pos, int iDepth, params object[] arrO)
	{
		base.ShowPopup(iUiMode, iPopupType, inout, Pos, iDepth, arrO);
		info = ItemInfo();
		ownStatue = Arg<cnOwnAvatarStatus>(arrO, 1);
		script = Arg<InventoryManagerScript>(arrO, 2);
		// its look: the inventory's skin, and a 390x470 window in the middle of the screen (its tag above it; the item,
		// its stats and facts, the price, and its buttons at its foot, where the combining's and enchanting's own are)
		skin = script != null ? script.FFGuiSkin : GUI.skin;
		// These chained assignments share one GUIStyle object, so changing window also changes
		// equipinfo, textureTag and tryonback. The same holds for the four button styles on the
		// next line.
		window = equipinfo = textureTag = tryonback = skin.box;
		close = Trash = rightTurn = leftTurn = skin.button;
		redBox = script != null ? script.redItemBox : skin.box;
		leftLabel = new GUIStyle(skin.label);
		centerLabel = Label(skin, TextAnchor.MiddleCenter);
		// centerLabelYellow is a copy, so turning its text yellow leaves centerLabel unchanged.
		// The rental period text is drawn with it.
		centerLabelYellow = new GUIStyle(centerLabel);
		centerLabelYellow.normal.textColor = Color.yellow;
		rightLabel = Label(skin, TextAnchor.MiddleRight);
		colorGreen = Color.green;
		colorRed = Color.red;
		// ValueColor runs here, after script, colorGreen and colorRed are set, because it reads
		// all three.
		ValueColor();
		// rectWindow is the only rectangle placed through Pos. The others are relative to the
		// group they are drawn in; the try-on ones sit outside the window's groups.
		rectWindow = At(new Rect(317, 134, 390, 470), Pos);
		rectTag = new Rect(10, 0, 120, 24);
		rectTagStr = new Rect(20, 2, 100, 20);
		// rectPop starts 15 pixels down so the tag above it shows. DrawPopup resets its height to
		// rectWindow.height - 15, which is 455 for a 470 window.
		rectPop = new Rect(0, 15, 390, 455);
		rectClose = new Rect(358, 8, 24, 24);
		rectEquipInfo = new Rect(10, 10, 370, 84);
		rectIcon = new Rect(20, 20, 64, 64);
		rectName = new Rect(100, 20, 250, 24);
		rectLevel = new Rect(100, 48, 250, 20);
		rectComment = new Rect(20, 100, 350, 36);
		rectOneLabel = new Rect(20, 140, 110, 20);
		rectGroupLabel = new Rect(140, 140, 110, 20);
		rectDefenseLabel = new Rect(260, 140, 110, 20);
		rentalLabel = new Rect(20, 165, 350, 20);
		rentalInfo = new Rect(20, 185, 350, 36);
		rectInfo = new Rect(20, 225, 350, 20);
		rectType = new Rect(20, 248, 160, 22);
		rectRate = new Rect(20, 272, 160, 22);
		rectRarity = new Rect(20, 296, 160, 22);
		rectTrade = new Rect(20, 320, 160, 22);
		rectTypeVal = new Rect(190, 248, 180, 22);
		rectRateVal = new Rect(190, 272, 180, 22);
		rectRarityVal = new Rect(190, 296, 180, 22);
		rectTradeVal = new Rect(190, 320, 180, 22);
		// rectMoney is the centred price area. rectPrice and rectTaros only get their sizes here;
		// DrawPopup sets their positions each time it draws a price.
		rectMoney = new Rect(145, 348, 100, 24);
		rectPrice = new Rect(0, 0, 55, 24);
		rectTaros = new Rect(0, 0, 60, 24);
		// Popup types that need two buttons stack them in two rows: try-on and weapon 1 at y 375,
		// and equip, buy and weapon 2 at y 410.
		rectTryonBut = rectWpn1But = new Rect(100, 375, 190, 28);
		rectEquipBut = rectBuyBut = rectWpn2But = new Rect(100, 410, 190, 28);
		rectBankBut = new Rect(170, 410, 120, 28);
		rectTrashBut = new Rect(20, 404, 36, 36);
		// the try-on view, right of the window: the avatar, turned by the arrows under it
		rectTryon = new Rect(717, 134, 220, 300);
		rectTryonRender = new Rect(10, 10, 200, 240);
		rectTryonClose = new Rect(192, 4, 24, 24);
		rectLeftTurn = new Rect(10, 260, 32, 32);
		rectRightTurn = new Rect(178, 260, 32, 32);
	}

    /// <summary>
    /// Dresses a copy of the player's avatar in the clicked item, parked out of sight for the
    /// inventory's try-on camera, which TryonRender draws into rectTryonRender.
    /// </summary>
    void TryOn()
    {
        // The style is read from the player's own status so the copy gets the same style, and only
        // the tried slot changes.
        sPCStyle sStyle = script.status.GetStyle();
        cnAvatarStatus status = script.status;

        // RemoveTry runs before OwnAvatar is replaced; the try-on close button makes the same
        // call.
        RemoveTry();
        OwnAvatar = new GameObject("OwnUserAvatar");
        cnAvatarStatus cnAvatarTry = OwnAvatar.AddComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        // Copies slots 0 to 6 of the player's equipment, then overwrites the one slot that matches
        // the clicked item's type.
        for (int i = 0; i < 7; i++)
            cnAvatarTry.iEquipSlot[i] = status.iEquipSlot[i];

        // The high 16 bits of iOpt hold the combined item's look, used when combining is on.
        int iLook = (localized.combine == eCombine.eUse && ((mClickItem.iOpt >> 16) & 0xffff) > 0) ? mClickItem.iOpt >> 16 : mClickItem.iID;
        // For example, with combining on and iOpt 0x00050001, the high half 5 becomes the look;
        // with iOpt 0x00000001, the item's own iID is used.
        cnAvatarTry.iEquipSlot[(int)AvatarUtil.GetItemTypeToSlotNumber((int)mClickItem.ItemType)] = iLook;
        cnAvatarTry.SetLook(sStyle);
        // Placed at y = -2000; the try-on camera is pointed at it through SetAvatar below.
        OwnAvatar.transform.position = new Vector3(0, -2000, 0);

        cmOwnAvatar = script.cmTryOn;
        cnSimpleCharRenderCamera render = cmOwnAvatar.GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
        render.Distance = 2.2f;
        render.SetAvatar(OwnAvatar.transform);
        // The camera itself is switched off; the try-on panel gets its picture from
        // script.RenderTryOn in TryonRender.
        cmOwnAvatar.enabled = false;
        // DrawPopup tests bTryon after UpdateBut returns, so the panel appears in the same pass as
        // the click.
        bTryon = true;
    }

    /// <summary>
    /// Draws the try-on panel in rectTryon, outside the window's groups. The close button clears
    /// bTryon and removes the avatar. Holding either arrow turns the avatar about the vertical axis
    /// by Time.smoothDeltaTime * fSpeed degrees per pass; for example, fSpeed 90 with a 0.02 second
    /// frame gives 1.8 degrees. The arrows are RepeatButtons, so they act on every pass while held.
    /// </summary>
    void TryonRender()
    {
        GUI.BeginGroup(rectTryon);
        script.RenderTryOn(rectTryonRender);
        // The buttons form an else-if chain, so in a pass where close fires, the removed avatar is
        // not turned.
        if (GUI.Button(rectTryonClose, "", close))
        {
            bTryon = false;
            RemoveTry();
        }
        else if (GUI.RepeatButton(rectLeftTurn, "", rightTurn))
        {
            OwnAvatar.transform.Rotate(0, Time.smoothDeltaTime * fSpeed, 0.0f);
        }
        else if (GUI.RepeatButton(rectRightTurn, "", leftTurn))
        {
            OwnAvatar.transform.Rotate(0, Time.smoothDeltaTime * (-fSpeed), 0.0f);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the whole popup on each GUI pass. It switches to the popup's skin and opens the window
    /// group, where it draws the tag, then opens the popup group. Inside that group it draws the
    /// item frame, icon and badges, name, level, description, ratings, rental period, info table
    /// and price, then calls UpdateBut. Both groups close after that, the try-on panel is drawn if
    /// bTryon is set, and the caller's skin is restored last.
    /// </summary>
    public override void DrawPopup()
    {
        GUISkin tempSkin = GUI.skin;
        GUI.skin = skin;

        GUI.depth = depth;

        // labelCenter is rebuilt on each pass from the current skin's label style and also serves
        // as moneyLabel.
        GUIStyle labelCenter = new GUIStyle(GUI.skin.GetStyle("label"));
        labelCenter.alignment = TextAnchor.MiddleCenter;
        moneyLabel = labelCenter;   // the price, centred in rectMoney (the taros icon goes by it)

        GUI.BeginGroup(rectWindow);

        // Tag
        DrawTag();

        // Draw Popup Window
        rectPop.height = rectWindow.height - 15;
        // DrawTag ran above in the window group only, so the tag sits in the 15 pixels rectPop
        // leaves free at the top. Everything from here until the first EndGroup is relative to
        // rectPop.
        GUI.BeginGroup(rectPop, window);

        // Equip
        if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
            GUI.Label(rectEquipInfo, "", equipinfo);

        // Draw Info
        if ((int)mClickItem.ItemType <= 6 || mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
        {
            // Chooses the icon frame. For equipment types up to 6 and vehicles, an item the player
            // cannot equip gets the red frame first. Otherwise premium items get gold, cash items
            // silver and the rest the plain slot. Other types skip the red check.
            if (!script.EnableEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber))
            {
                GUI.Label(rectIcon, "", redBox);

            }
            else if (mClickItem.serialNumber.IsPremiumMemberItem())
            {
                GUI.Label(rectIcon, "", script.goldItemBox);
            }
            else if (mClickItem.serialNumber.IsCashItem())
            {
                GUI.Label(rectIcon, "", script.silverItemBox);
            }
            else
            {
                GUI.Label(rectIcon, "", script.FFSlot);


            }
        }
        else
        {
            if (mClickItem.serialNumber.IsPremiumMemberItem())
            {
                GUI.Label(rectIcon, "", script.goldItemBox);
            }
            else if (mClickItem.serialNumber.IsCashItem())
            {
                GUI.Label(rectIcon, "", script.silverItemBox);
            }
            else
            {
                GUI.Label(rectIcon, "", script.FFSlot);


            }
        }

        GUI.DrawTexture(rectIcon, info.Icon);

        // For types up to 3, iOpt packs two counts: the high 16 bits for combining and the low 16
        // for enchanting. For example, iOpt 0x00020004 shows the combi badge and an enchant label
        // of +3, because the low half 4 is drawn minus one. A low half of 0 or 1 shows no label.
        if ((int)mClickItem.ItemType <= 3)
        {
            short itemCombineCnt = (short)((mClickItem.iOpt >> 16) & 0xFFFF);
            if (localized.combine == eCombine.eUse && itemCombineCnt > 0)
            {
                Rect combiRect = new Rect(rectIcon.x + 36, rectIcon.y + 36, 26, 26);
                GUI.Label(combiRect, "", "combi");

                Logger.Log("Combined item 1 CreateType is " + mClickItem.serialNumber.CreateType);
            }

            if (localized.korEnchant == eKorEnchant.eUse)
            {
                int itemEnchantCnt = (mClickItem.iOpt & 0xFFFF);
                if (itemEnchantCnt > 1)
                {
                    --itemEnchantCnt;
                    Rect enchantRect = new Rect(rectIcon.x, rectIcon.y + 52, 25, 12);
                    GUI.Label(enchantRect, "+" + itemEnchantCnt.ToString(), "enchantlevel");
                }
            }
        }

        // The limited-edition badge is drawn over the icon, after the frame and the other badges.
        if (mClickItem.serialNumber.IsLimitedEditionItem())
        {
            Rect limitedEditionRect = new Rect(rectIcon.x, rectIcon.y, 62, 62);
            GUI.Label(limitedEditionRect, "", "limiteded");
        }

        // Name
        String itemName = info.Name;

        GUI.Label(rectName, itemName);

        // For mail items, the plain iOpt number is written over the icon.
        if (popupType == (int)ePopupType.eEmail)
        {
            Rect mailRect = new Rect(rectIcon.left + 5, rectIcon.top + 5, 62, 62);
            GUI.Label(mailRect, mClickItem.iOpt.ToString());
        }

        // Level
		Color colorTemp = new Color(154.0f/255.0f, 184.0f/255.0f, 254.0f/255.0f);
		GUI.color = colorTemp;


		// Level 1 shows as Base Level, and any other value as Level n. The light blue set just
		// above applies to this label only and is reset to white right after.
		if (info.iLevel == 1)
        {
			GUI.Label(rectLevel, TextManager.GetStr("Base") + " " + TextManager.GetStr("Level"));
        }
		else
        {
			GUI.Label(rectLevel, TextManager.GetStr("Level") + " " + info.iLevel.ToString());
        }


		colorTemp = new Color(1.0f, 1.0f, 1.0f);
		GUI.color = colorTemp;

		GUI.Label(rectComment, info.Description, leftLabel);

        // Vehicles skip the ratings. Other items show accuracy, power and defence in the colours
        // ValueColor chose.
        if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
        {
            GUI.color = colorAcc;
            GUI.Label(rectOneLabel, info.iPointRat.ToString(), labelCenter);
            GUI.color = colorPow;
            GUI.Label(rectGroupLabel, info.iGroupRat.ToString(), labelCenter);
            GUI.color = colorDef;
            GUI.Label(rectDefenseLabel, info.iDefenseRat.ToString(), labelCenter);
            GUI.color = colorW;
        }

        // Time limit item
        if (mClickItem.iTimeLimit > 0)
        {
            // iTimeLimit is read in two ways. For a vendor's stock it is a duration in seconds:
            // 90061 splits into 1 day, 1 hour, 1 minute and 1 second. Elsewhere it is seconds
            // since the Unix epoch, shown as a local date and time.
            GUI.Label(rentalLabel, TextManager.GetStr("RENTAL PERIOD"));

            DateTime dat = new DateTime(1970, 1, 1 , 0, 0 , 0, 0);
            DateTime dtt = dat.AddSeconds(mClickItem.iTimeLimit);
            string dateStr1 = "";


            string dateStr2 = null;

            if (mInout == eInout.eOut && popupType == (int)ePopupType.eVendor)
            {
                dateStr1 = "Expires: ";

                // Subtracting the epoch back out leaves a TimeSpan of exactly iTimeLimit seconds.
                // Parts that are zero are left out of the text.
                TimeSpan timeSpan = (dtt - new DateTime(1970, 1, 1, 0, 0, 0, 0));

                if (timeSpan.Days > 0)
                    dateStr1 += timeSpan.Days + TextManager.GetStr(" DAYS ");

                if (timeSpan.Hours > 0)
                    dateStr1 += timeSpan.Hours + TextManager.GetStr(" HOURS ");

                if (timeSpan.Minutes > 0)
                    dateStr1 += timeSpan.Minutes + TextManager.GetStr(" MINUTES ");

                if (timeSpan.Seconds > 0)
                    dateStr1 += timeSpan.Seconds + TextManager.GetStr(" SECONDS");

                dateStr1 += TextManager.GetStr("\nFrom time of purchase");
            }
            else
            {
                // dtt has an unspecified DateTimeKind, which ToLocalTime treats as UTC, so the
                // expiry is shown in the player's local time zone.
                DateTime dtTemp = dtt.ToLocalTime();

                dateStr1 = "Expires " + dtTemp.ToString("MMMM d, yyyy");
                dateStr2 = " At " + dtTemp.ToString("hh:mm tt ") + TimeZoneName(dtTemp);
            }



            // In the vendor case dateStr2 stays null, which string concatenation treats as empty,
            // so only a trailing line break follows dateStr1.
            GUI.Label(rentalInfo, dateStr1 + "\n" + dateStr2, centerLabelYellow);
        }

        // Draw Stat
        GUI.Label(rectInfo, TextManager.GetStr("INFO"));
        Color highLight = new Color(0.78f, 1f, 1f);
        GUI.color = highLight;
        GUI.Label(rectType, TextManager.GetStr("Type"), rightLabel);
        if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
            GUI.Label(rectRate, TextManager.GetStr("Range"), rightLabel);
        else
            GUI.Label(rectRate, TextManager.GetStr("Speed"), rightLabel);
        GUI.Label(rectRarity, TextManager.GetStr("Rarity"), rightLabel);
        GUI.Label(rectTrade, TextManager.GetStr("Trade Availability"), rightLabel);

        GUI.color = Color.white;
        GUI.Label(rectTypeVal, info.TypeName, centerLabel);
        if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
        {
            // Vehicles show the run speed from the vehicle table in place of the range.
            ItemElement data = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, info.iID);
            GUI.Label(rectRateVal, data.m_iUp_runSpeed + " Class", centerLabel);
        }
        else
        {
            // The value is compared against the localized "N/A" string, which shows in blue. The
            // trade text below works the same way: "Not tradable" shows in red and anything else
            // in green.
            if (info.RateOfFire == TextManager.GetStr("N/A"))
            {
                GUI.color = Color.blue;
                GUI.Label(rectRateVal, info.RateOfFire, centerLabel);
                GUI.color = Color.white;
            }
            else
            {
                GUI.Label(rectRateVal, info.RateOfFire, centerLabel);
            }
        }
        GUI.Label(rectRarityVal, info.Rarity, centerLabel);
        if (info.Trade == TextManager.GetStr("Not tradable"))
        {
            GUI.color = Color.red;
            GUI.Label(rectTradeVal, info.Trade, centerLabel);
            GUI.color = Color.white;
        }
        else
        {
            GUI.color = Color.green;
            GUI.Label(rectTradeVal, info.Trade, centerLabel);
            GUI.color = Color.white;
        }


        // Val
        float maxWidth, minWidth;
        Rect imageRect;
        // Lays out the price block. The amount is centred in rectMoney with the taros icon just
        // right of the text; the "price:" caption sits 55 pixels left of rectMoney.x and "taros"
        // 130 pixels right of it. The icon x is rectMoney.x + width / 2 + text width / 2 + 5, so
        // with rectMoney at x 145, width 100, and a text width of 36, it lands at 145 + 50 + 18 +
        // 5 = 218.
        if (popupType == (int)ePopupType.eVendor)
        {
            if (mInout == eInout.eOut)
            {
                // CalcMinMaxWidth writes the minimum width and then the maximum. Its second value,
                // the maximum, goes into the variable named minWidth, and that is the value the
                // icon position uses.
                moneyLabel.CalcMinMaxWidth(new GUIContent(info.iItemPrice.ToString()), out maxWidth, out minWidth);

                GUI.Label(rectMoney, info.iItemPrice.ToString(), moneyLabel);
                imageRect = new Rect(rectMoney.x + ((int)rectMoney.width / 2 + (int)minWidth/2) + 5, rectMoney.y - 5, 32, 32);
                GUI.DrawTexture(imageRect, script.TarosIcon);

                rectPrice.x = rectMoney.x - 55;
                rectTaros.x = rectMoney.x + 130;
                float rectValueY = rectMoney.y;
                rectPrice.y = rectValueY;
                rectTaros.y = rectValueY;

                Color cdPrice = new Color(0f / 255f, 56f / 255f, 114f / 255f);
                GUI.color = cdPrice;
                GUI.Label(rectPrice, TextManager.GetStr("price:"));
                GUI.Label(rectTaros, TextManager.GetStr("taros"));

                GUI.color = Color.white;
            }
            else
            {
                // On the player's own side the vendor shows the selling price iItemSelePrice. The
                // second popup is the exception: it shows iItemPrice, as the vendor's side does.
                if (mInout == eInout.eIn)
                {
                    if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
                    {
                        if (bSecondPopup)
                        {
                            moneyLabel.CalcMinMaxWidth(new GUIContent(info.iItemPrice.ToString()), out maxWidth, out minWidth);

                            GUI.Label(rectMoney, info.iItemPrice.ToString(), moneyLabel);
                            imageRect = new Rect(rectMoney.x + ((int)rectMoney.width / 2 + (int)minWidth / 2) + 5, rectMoney.y - 5, 32, 32);
                            GUI.DrawTexture(imageRect, script.TarosIcon);
                            rectPrice.x = rectMoney.x - 55;
                            rectTaros.x = rectMoney.x + 130;
                            float rectValueY = rectMoney.y;
                            rectPrice.y = rectValueY;
                            rectTaros.y = rectValueY;

                            Color cdPrice = new Color(0f / 255f, 56f / 255f, 114f / 255f);
                            GUI.color = cdPrice;
                            GUI.Label(rectPrice, TextManager.GetStr("price:"));
                            GUI.Label(rectTaros, TextManager.GetStr("taros"));
                            GUI.color = Color.white;
                        }
                        else
                        {
                            moneyLabel.CalcMinMaxWidth(new GUIContent(info.iItemSelePrice.ToString()), out maxWidth, out minWidth);

                            GUI.Label(rectMoney, info.iItemSelePrice.ToString(), moneyLabel);
                            imageRect = new Rect(rectMoney.x + ((int)rectMoney.width / 2 + (int)minWidth / 2) + 5, rectMoney.y - 5, 32, 32);
                            GUI.DrawTexture(imageRect, script.TarosIcon);

                            rectPrice.x = rectMoney.x - 55;
                            rectTaros.x = rectMoney.x + 130;
                            float rectValueY = rectMoney.y;
                            rectPrice.y = rectValueY;
                            rectTaros.y = rectValueY;

                            Color cdPrice = new Color(0f / 255f, 56f / 255f, 114f / 255f);
                            GUI.color = cdPrice;
                            GUI.Label(rectPrice, TextManager.GetStr("price:"));
                            GUI.Label(rectTaros, TextManager.GetStr("taros"));

                            GUI.color = Color.white;
                        }
                    }
                }


            }
        }
        else if (popupType == (int)ePopupType.eTrade)
        {
            // The trade popup draws the price before it checks mInout, so every trade item shows
            // one. The eOut and eIn branches below draw the amount again, together with the
            // captions.
            moneyLabel.CalcMinMaxWidth(new GUIContent(info.iItemPrice.ToString()), out maxWidth, out minWidth);

            GUI.Label(rectMoney, info.iItemPrice.ToString(), moneyLabel);
            imageRect = new Rect(rectMoney.x + ((int)rectMoney.width / 2 + (int)minWidth / 2) + 5, rectMoney.y - 5, 32, 32);
            GUI.DrawTexture(imageRect, script.TarosIcon);

            if (mInout == eInout.eOut)
            {
                if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
                {
                    Logger.Log("mClickItem.ItemType != (int)eItemType.eItemType_Vehicle");

                    moneyLabel.CalcMinMaxWidth(new GUIContent(info.iItemPrice.ToString()), out maxWidth, out minWidth);

                    GUI.Label(rectMoney, info.iItemPrice.ToString(), moneyLabel);
                    imageRect = new Rect(rectMoney.x + ((int)rectMoney.width / 2 + (int)minWidth/2) + 5, rectMoney.y + 2, 32, 32);
                    GUI.DrawTexture(imageRect, script.TarosIcon);
                    rectPrice.x = rectMoney.x - 55;
                    rectTaros.x = rectMoney.x + 130;
                    float rectValueY = rectMoney.y;
                    rectPrice.y = rectValueY;
                    rectTaros.y = rectValueY;

                    Color cdPrice = new Color(0f / 255f, 56f / 255f, 114f / 255f);
                    GUI.color = cdPrice;
                    GUI.Label(rectPrice, TextManager.GetStr("price:"));
                    GUI.Label(rectTaros, TextManager.GetStr("taros"));
                    GUI.color = Color.white;
                }
            }
            else if (mInout == eInout.eIn)
            {
                moneyLabel.CalcMinMaxWidth(new GUIContent(info.iItemPrice.ToString()), out maxWidth, out minWidth);

                GUI.Label(rectMoney, info.iItemPrice.ToString(), moneyLabel);
                imageRect = new Rect(rectMoney.x + +((int)rectMoney.width / 2 + (int)minWidth/2) + 5, rectMoney.y - 5, 32, 32);
                GUI.DrawTexture(imageRect, script.TarosIcon);

                rectPrice.x = rectMoney.x - 55;
                rectTaros.x = rectMoney.x + 130;
                float rectValueY = rectMoney.y;
                rectPrice.y = rectValueY;
                rectTaros.y = rectValueY;

                Color cdPrice = new Color(0f / 255f, 56f / 255f, 114f / 255f);
                GUI.color = cdPrice;
                GUI.Label(rectPrice, TextManager.GetStr("price:"));
                GUI.Label(rectTaros, TextManager.GetStr("taros"));

                GUI.color = Color.white;
            }
        }
        else if (bSecondPopup)
        {
            // Popup types other than vendor and trade show a price only on the second popup, and
            // never for vehicles.
            if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
            {
                moneyLabel.CalcMinMaxWidth(new GUIContent(info.iItemPrice.ToString()), out maxWidth, out minWidth);

                GUI.Label(rectMoney, info.iItemPrice.ToString(), moneyLabel);
                imageRect = new Rect(rectMoney.x + ((int)rectMoney.width / 2 + (int)minWidth/2) + 5, rectMoney.y - 5, 32, 32);
                GUI.DrawTexture(imageRect, script.TarosIcon);                
                rectPrice.x = rectMoney.x - 55;
                rectTaros.x = rectMoney.x + 130;
                float rectValueY = rectMoney.y;
                rectPrice.y = rectValueY;
                rectTaros.y = rectValueY;

                Color cdPrice = new Color(0f / 255f, 56f / 255f, 114f / 255f);
                GUI.color = cdPrice;
                GUI.Label(rectPrice, TextManager.GetStr("price:"));
                GUI.Label(rectTaros, TextManager.GetStr("taros"));
                GUI.color = Color.white;
            }
        }
        
        // UpdateBut runs inside both groups, so its button rectangles are relative to rectPop, and
        // its early return still leaves the two EndGroup calls below to run. The try-on panel that
        // follows is drawn after both groups close, which places rectTryon outside the window's
        // coordinates.
        UpdateBut();

        // Draw Popup End
        GUI.EndGroup();

        // Draw Total End
        GUI.EndGroup();


        // Tryon draw
        if (bTryon)
            TryonRender();

        // Restoring the caller's skin last keeps the skin change limited to this popup, the try-on
        // panel included.
        GUI.skin = tempSkin;
    }
}
