/*
 * Routes a click on an item slot to the right popup window for an immediate-mode Unity GUI, and
 * keeps the one shared registry of open popups. Popup closes every open popup, then picks a popup
 * type and an in/out direction, and hands off to SlotTypeInven and GeneralPopup. Those build a
 * popup object from the UI mode, slot type and item data, add it to popupList and call its
 * ShowPopup. DrawPopupDlg draws every registered popup on each GUI pass. HidePopup only queues a
 * popup in hidepopupList, and Update later removes the queued ones, so hiding from inside a draw
 * never changes popupList while it is being enumerated. All state is static, so every caller
 * shares the same set of popups.
 */
using System.Collections;
using UnityEngine;

public class PopupControll
{
    /// <summary>
    /// Instances hold nothing; every field and method of the class is static.
    /// </summary>
    public PopupControll()
    {
    }

    /// <summary>
    /// Popups currently registered for drawing, kept in the order they were added. DrawPopupDlg
    /// walks them in that order, and IsShowPopup reports whether the list is non-empty.
    /// </summary>
    private static ArrayList popupList = new ArrayList();
    /// <summary>
    /// Popups waiting to be removed. They are added by HidePopup and HideOtherPopups and drained by
    /// Update. The same popup can appear more than once if it is hidden twice before Update runs.
    /// </summary>
    private static ArrayList hidepopupList = new ArrayList();

    /// <summary>
    /// Counter kept next to popupList. It rises by one on each Add, falls by one when a second
    /// popup is removed, and is reset to 0 whenever the list is cleared.
    /// </summary>
    private static int listNums;

    /// <summary>
    /// Picks the popup class first by UI mode, then by item type and slot type. Returns true once a
    /// popup or a system message box is shown, and false for combinations with no popup. It is
    /// reached only through Popup, which has already run HideAll and worked out popType and inout.
    /// </summary>
    private static bool SlotTypeInven(int iUiMode, int slotType,
        ePopupType popType, eInout inout, Rect Pos, int iDepth,
        params object[] arrO)
    {
        // arrO[0] must be a PlayerInventoryItem. The direct cast throws if it is some other type,
        // and indexing throws if arrO is empty.
        var item = (InventoryManagerScript.PlayerInventoryItem) arrO[0];

        // In Equip mode, hand items get an EquipPopup plus first-use checks, chests get a
        // TuringPopup, and general items go to GeneralPopup. Every other type gets an EquipPopup.
        if (iUiMode == (int) GUIMode.eGui_Equip)
        {
            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Hand)
            {
                Logger.Log("Shwo hand Item");
                cnFirstUseSysManager.CheckCondition(5);
                var equipPopup = new EquipPopup();
                popupList.Add(equipPopup);
                listNums++;
                // The type-name and target-mode checks below read equipPopup.info after ShowPopup
                // has run, so they see whatever ShowPopup leaves in it.
                equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);

                // TypeName is compared with localized strings from TextManager.GetStr, so a match
                // depends on both coming from the same text table. The else-if chain fires at most
                // one condition.
                if (equipPopup.info.TypeName == TextManager.GetStr("Shattergun"))
                {
                    cnFirstUseSysManager.CheckCondition(41);
                }
                else if (equipPopup.info.TypeName == TextManager.GetStr("Rocket"))
                {
                    cnFirstUseSysManager.CheckCondition(42);
                }
                else if (equipPopup.info.TypeName == TextManager.GetStr("Thrown"))
                {
                    cnFirstUseSysManager.CheckCondition(43);
                }

                // This chain runs separately from the name chain. A hand item named "Rocket" with
                // iTargetMode 2 fires both 42 and 55, and target modes other than 4, 2 and 1 fire
                // nothing here.
                if (equipPopup.info.iTargetMode == 4)
                {
                    cnFirstUseSysManager.CheckCondition(54);
                }
                else if (equipPopup.info.iTargetMode == 2)
                {
                    cnFirstUseSysManager.CheckCondition(55);
                }
                else if (equipPopup.info.iTargetMode == 1)
                {
                    cnFirstUseSysManager.CheckCondition(56);
                }

                return true;
            }

            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
            {
                Logger.Log("Shwo Chest Item");
                // The chest table is fetched through the event system: SendEvent fills the event,
                // and the table object is then read back from ev[0].
                var ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                cnEvent.SendEvent(ev, (int) TableContainer.TableObject.ChestItemTable);
                var chestTable = (ChestItemTableScript) ev[0];
                var data = chestTable.m_pItemData[item.iID];
                // Condition 8 fires only when the chest row's m_iChestCheck is 0. The TuringPopup
                // opens in either case.
                if (data.m_iChestCheck == 0)
                {
                    cnFirstUseSysManager.CheckCondition(8);
                }

                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                Logger.Log("Shwo general Item");
                return GeneralPopup(iUiMode, slotType, popType, inout,
                    Pos, iDepth, arrO);
            }

            // Only hand, chest and general items return before this point. Upper-body, lower-body
            // and foot items fire condition 4, every other remaining type fires 6, and all of them
            // then get an EquipPopup.
            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_UpperBody ||
                item.ItemType == InventoryManagerScript.sItemType.eItemType_LowerBody ||
                item.ItemType == InventoryManagerScript.sItemType.eItemType_Foot)
            {
                cnFirstUseSysManager.CheckCondition(4);
            }
            else
            {
                cnFirstUseSysManager.CheckCondition(6);
            }

            var epopup = new EquipPopup();
            popupList.Add(epopup);
            listNums++;
            epopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        // In Bank mode, chests get a TuringPopup shown with the bank mode and the eBank type
        // written out. Popup already sets popType to eBank for this mode, so the values match.
        if (iUiMode == (int) GUIMode.eGui_Bank)
        {
            Logger.Log("bank " + item.ItemType);
            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
            {
                var ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                cnEvent.SendEvent(ev, (int) TableContainer.TableObject.ChestItemTable);
                var chestTable = (ChestItemTableScript) ev[0];
                var data = chestTable.m_pItemData[item.iID];
                if (data.m_iChestCheck == 0)
                {
                    cnFirstUseSysManager.CheckCondition(8);
                }

                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                turingPopup.ShowPopup((int) GUIMode.eGui_Bank, (int) ePopupType.eBank, inout, Pos, iDepth, arrO);
                return true;
            }

            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                return GeneralPopup(iUiMode, slotType, popType, inout,
                    Pos, iDepth, arrO);

            var equipPopup = new EquipPopup();
            popupList.Add(equipPopup);
            listNums++;
            equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        // In Trade mode, an item whose display info reads as not tradable (cash excepted) gets a
        // Fee_Info system box carrying its icon, and no item popup. The method still returns true.
        if (iUiMode == (int) GUIMode.eGui_Trade)
        {
            var itemInfo = new cnItemDisplayInfo();
            itemInfo.SetData((int) item.ItemType, item.iID, item.iOpt);

            if ((item.ItemType != InventoryManagerScript.sItemType.eItemType_Cash) &&
                (itemInfo.Trade == TextManager.GetStr("Not tradable")))
            {
                var sysPopup =
                    cnSystemMessageManager.SendSystemMessageBox(null, (int) cnSystemMessage.ID.Fee_Info, "", "",
                        null);
                sysPopup.IconTexture = itemInfo.Icon;
                return true;
            }

            // Unlike in the other modes, a chest in Trade mode opens an EquipPopup rather than a
            // TuringPopup.
            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
            {
                var equipPopup = new EquipPopup();
                popupList.Add(equipPopup);
                listNums++;
                equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                return GeneralPopup(iUiMode, slotType, popType, inout,
                    Pos, iDepth, arrO);

            // A cash item always opens a CacuPopup with eInout.eIn, whatever direction Popup
            // worked out.
            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Cash)
            {
                var cashPopup = new CacuPopup();
                popupList.Add(cashPopup);
                listNums++;
                cashPopup.ShowPopup(iUiMode, (int) popType, eInout.eIn, Pos, iDepth, arrO);
                return true;
            }

            var epopup = new EquipPopup();
            popupList.Add(epopup);
            listNums++;
            epopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        if (iUiMode == (int) GUIMode.eGui_Email)
        {
            Logger.Log("iUiMode == (int)GUIMode.eGui_Email");
            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
            {
                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                return GeneralPopup(iUiMode, slotType, popType, inout,
                    Pos, iDepth, arrO);

            var epopup = new EquipPopup();
            popupList.Add(epopup);
            listNums++;
            epopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        // Vendor and Cashmall share this branch. eReVendor is set only in Vendor mode, so in
        // Cashmall mode the first test never passes.
        if (iUiMode == (int) GUIMode.eGui_Vendor || iUiMode == (int) GUIMode.eGui_Cashmall)
        {
            // An eReVendor request opens an EquipPopup for every item type, chests and general
            // items included.
            if (popType == ePopupType.eReVendor)
            {
                var equipPopup = new EquipPopup();
                popupList.Add(equipPopup);
                listNums++;
                equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
            {
                var ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                cnEvent.SendEvent(ev, (int) TableContainer.TableObject.ChestItemTable);
                var chestTable = (ChestItemTableScript) ev[0];
                var data = chestTable.m_pItemData[item.iID];
                if (data.m_iChestCheck == 0)
                {
                    cnFirstUseSysManager.CheckCondition(8);
                }

                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                // In Vendor and Cashmall modes the chest popup is shown as Equip mode with the
                // eBank type, not the caller's mode and popType.
                turingPopup.ShowPopup((int) GUIMode.eGui_Equip, (int) ePopupType.eBank, inout, Pos, iDepth, arrO);
                return true;
            }

            if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                return GeneralPopup(iUiMode, slotType, popType, inout,
                    Pos, iDepth, arrO);

            var epopup = new EquipPopup();
            popupList.Add(epopup);
            listNums++;
            epopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        // Store mode tests slot types in order. UserStore and Inventory slots are handled, and any
        // other slot falls through to return false at the end.
        if (iUiMode == (int) GUIMode.eGui_Store)
        {
            Logger.Log("iUiMode == (int)GUIMode.eGui_Store slotType " + slotType);
            var Bagslot = 0;
            // Bagslot is read from arrO[3] only when the caller passed at least four arguments,
            // and that entry must be a boxed int; otherwise Bagslot stays 0.
            if (4 <= arrO.Length)
                Bagslot = (int) arrO[3];

            var itemInfo = new cnItemDisplayInfo();
            itemInfo.SetData((int) item.ItemType, item.iID, item.iOpt);

            // This is the same not-tradable check as in Trade mode: a Fee_Info box with the item's
            // icon, and true is returned.
            if ((item.ItemType != InventoryManagerScript.sItemType.eItemType_Cash) &&
                (itemInfo.Trade == TextManager.GetStr("Not tradable")))
            {
                var sysPopup =
                    cnSystemMessageManager.SendSystemMessageBox(null, (int) cnSystemMessage.ID.Fee_Info, "", "",
                        null);
                sysPopup.IconTexture = itemInfo.Icon;
                return true;
            }

            // For a user-store slot, a chest shows nothing and returns false, a general item goes
            // to GeneralPopup, and anything else gets an EquipPopup.
            if (slotType == (int) eSlotType.eSlotType_UserStore)
            {
                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest) return false;

                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                    return GeneralPopup(iUiMode, slotType, popType, inout,
                        Pos, iDepth, arrO);

                var epopup = new EquipPopup();
                popupList.Add(epopup);
                listNums++;
                epopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            if (slotType == (int) eSlotType.eSlotType_UserStore)
            {
                Logger.Log("slotType == (int)eSlotType.eSlotType_UserStore");
                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest) return false;

                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                    return GeneralPopup(iUiMode, slotType, popType, inout,
                        Pos, iDepth, arrO);

                var epopup = new EquipPopup();
                popupList.Add(epopup);
                listNums++;
                epopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            // For an inventory slot, every non-chest item goes to GeneralPopup, equipment
            // included. For example, an upper-body item in Store mode reaches GeneralPopup's Store
            // branch and opens a GumPopup.
            if (slotType == (int) eSlotType.eSlotType_Inventory)
            {
                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest) return false;

                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                    return GeneralPopup(iUiMode, slotType, popType, inout,
                        Pos, iDepth, arrO);

                return GeneralPopup(iUiMode, slotType, popType, inout,
                    Pos, iDepth, arrO);
            }
        }
        else if (iUiMode == (int) GUIMode.eGui_Combi)
        {
            // In Combi mode, only inventory, CombiLook and CombiStat slots get a popup. Chests and
            // general items share the TuringPopup, and the rest get an EquipPopup.
            if (slotType == (int) eSlotType.eSlotType_Inventory ||
                slotType == (int) eSlotType.eSlotType_CombiLook ||
                slotType == (int) eSlotType.eSlotType_CombiStat)
            {
                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest ||
                    item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                {
                    var turingPopup = new TuringPopup();
                    popupList.Add(turingPopup);
                    listNums++;
                    turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                    return true;
                }

                var equipPopup = new EquipPopup();
                popupList.Add(equipPopup);
                listNums++;
                equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }
        }
        else if (iUiMode == (int) GUIMode.eGui_Enchant)
        {
            // In Enchant mode, inventory and bank slots are handled here, and the helper and raw
            // slots are handled below. Any other slot falls through to false.
            if (slotType == (int) eSlotType.eSlotType_Inventory || slotType == (int) eSlotType.eSlotType_Bank)
            {
                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
                {
                    var turingPopup = new TuringPopup();
                    popupList.Add(turingPopup);
                    listNums++;
                    // In Enchant mode a chest's popup is shown with the eBank type, not popType.
                    turingPopup.ShowPopup(iUiMode, (int) ePopupType.eBank, inout, Pos, iDepth, arrO);
                    return true;
                }

                if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                {
                    var turingPopup = new TuringPopup();
                    popupList.Add(turingPopup);
                    listNums++;
                    turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);

                    // MainFrame is queried with argument 6 and answers with a bool in ev[0]. When
                    // that bool is true, queries 4 and 5 return two item ids, each read from a new
                    // event.
                    var ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 6);
                    cnEvent.SendEvent(ev);
                    var isWeapon = (bool) ev[0];

                    if (isWeapon)
                    {
                        ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
                        cnEvent.SendEvent(ev);
                        var soulStonItem = (int) ev[0];
                        ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 5);
                        cnEvent.SendEvent(ev);
                        var enchantItem = (int) ev[0];

                        // The first matching id wins. With soulStonItem 100, enchantItem 200 and
                        // item.iID 200, the code is 3; an iID of 150 gives 1. The code is assigned
                        // after ShowPopup returns, so only code that reads it afterwards sees it.
                        if (item.iID == soulStonItem)
                            turingPopup.iEnchantCode = 2;
                        else if (item.iID == enchantItem)
                            turingPopup.iEnchantCode = 3;
                        else
                            turingPopup.iEnchantCode = 1;
                    }
                    else
                    {
                        turingPopup.iEnchantCode = 1;
                    }

                    return true;
                }

                // Any other item type in an inventory or bank slot opens an EquipPopup.
                var equipPopup = new EquipPopup();
                popupList.Add(equipPopup);
                listNums++;
                equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            // Enchant helper, raw-material and enchant slots open a TuringPopup for every item
            // type.
            if (slotType == (int) eSlotType.eSlotType_EnchantHelp1 ||
                slotType == (int) eSlotType.eSlotType_WpnRaw ||
                slotType == (int) eSlotType.eSlotType_ArmorRaw ||
                slotType == (int) eSlotType.eSlotType_Enchant)
            {
                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }
        }
        else if (iUiMode == (int) GUIMode.eGui_EnchantPreview)
        {
            // EnchantPreview opens an EquipPopup for every slot and item type.
            var equipPopup = new EquipPopup();
            popupList.Add(equipPopup);
            listNums++;
            equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        // This is reached when a mode and slot have no handler, such as Store mode with a slot
        // that is neither UserStore nor Inventory. Nothing is registered in that case.
        return false;
    }

    /// <summary>
    /// This overload is the cash-mall entry. It needs no item, closes every open popup, shows a
    /// CashmallPopup with the given depth and inventory script, and always returns true.
    /// </summary>
    public static bool Popup(int iDepth, InventoryManagerScript script)
    {
        HideAll();
        var cashmallPopup = new CashmallPopup();
        popupList.Add(cashmallPopup);
        listNums++;
        cashmallPopup.ShowPopup(iDepth, script);
        return true;
    }

    /// <summary>
    /// This is the main entry for item slots. HideAll runs before any test, so even a call that
    /// returns false, such as one for a Nano item, closes the popups already open.
    /// </summary>
    public static bool Popup(int iUiMode, int slotType, Rect Pos, int iDepth, params object[] arrO)
    {
        HideAll();
        
        var item = (InventoryManagerScript.PlayerInventoryItem) arrO[0];
        
        if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Nano)
            return false;
        
        // The direction comes from the item's own iSlotType, not from the slotType argument: eIn
        // when the item sits in the inventory, eOut otherwise.
        var inoutVal = eInout.eIn;
        if (item.iSlotType != (int) eSlotType.eSlotType_Inventory) inoutVal = eInout.eOut;

        // eEquip stays as the popup type for any mode not named in the switch.
        var popType = ePopupType.eEquip;

        Logger.Log("Popup type = " + (GUIMode) iUiMode);
        switch ((GUIMode) iUiMode)
        {
            case GUIMode.eGui_Equip:
                popType = ePopupType.eEquip;
                break;
            case GUIMode.eGui_Bank:
                popType = ePopupType.eBank;
                // Bank mode turns the direction back to eIn when the item's iSlotType is 0.
                if (item.iSlotType == 0) 
                    inoutVal = eInout.eIn;
                break;
            case GUIMode.eGui_Email:
                popType = ePopupType.eEmail;
                break;
            case GUIMode.eGui_Trade:
                popType = ePopupType.eTrade;
                break;
            case GUIMode.eGui_Vendor:
                popType = ePopupType.eVendor;
                // In Vendor mode an item whose iSlotType is 12 gets eReVendor, which SlotTypeInven
                // sends straight to an EquipPopup.
                if (item.iSlotType == 12) 
                    popType = ePopupType.eReVendor;
                break;
            case GUIMode.eGui_Store:
                popType = ePopupType.eStroe;
                break;
            case GUIMode.eGui_Combi:
                popType = ePopupType.eCombi;
                break;
            case GUIMode.eGui_Enchant:
                popType = ePopupType.eEnchant;
                break;
            case GUIMode.eGui_EnchantPreview:
                popType = ePopupType.eEnchantPreview;
                break;
            case GUIMode.eGui_Cashmall:
                popType = ePopupType.eCashmall;
                break;
        }

        // An item clicked in an equip slot gets an UnequipPopup in Equip or Combi mode. In other
        // modes it falls to SlotTypeInven with the equip slot type; Enchant mode, for example,
        // then returns false.
        if (slotType == (int) eSlotType.eSlotType_Equip && iUiMode == (int) GUIMode.eGui_Equip)
        {
            Logger.Log("Shwo Equip Item");
            var uenPopup = new UnequipPopup();
            popupList.Add(uenPopup);
            listNums++;
            uenPopup.ShowPopup(iUiMode, (int) popType, inoutVal, Pos, iDepth, arrO);
            return true;
        }

        if (slotType == (int) eSlotType.eSlotType_Equip && iUiMode == (int) GUIMode.eGui_Combi)
        {
            var uenPopup = new UnequipPopup();
            popupList.Add(uenPopup);
            listNums++;
            uenPopup.ShowPopup(iUiMode, (int) popType, inoutVal, Pos, iDepth, arrO);
            return true;
        }

        return SlotTypeInven(iUiMode, slotType, popType, inoutVal, Pos, iDepth, arrO);
    }

    /// <summary>
    /// This opens an extra EquipPopup next to those already shown, because HideAll is not called.
    /// The bSecondPopup flag makes RemovePopup later remove only this one. Both switch arms pick
    /// eEquip, so inoutVal changes only the direction passed to ShowPopup.
    /// </summary>
    public static bool SecondPopup(int iUiMode, int slotType, Rect Pos, int iDepth, eInout inoutVal,
        params object[] arrO)
    {
        var item = (InventoryManagerScript.PlayerInventoryItem) arrO[0];
        if (item.ItemType == InventoryManagerScript.sItemType.eItemType_Nano)
            return false;

        var inout = inoutVal;
        ePopupType popType;
        switch ((int) inout)
        {
            case 0:
                popType = ePopupType.eEquip;
                break;
            default:
                popType = ePopupType.eEquip;
                break;
        }

        var equipPopup = new EquipPopup();
        popupList.Add(equipPopup);
        // The flag is set before the popup is shown and before RemovePopup can ever see it.
        equipPopup.bSecondPopup = true;
        listNums++;
        equipPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);

        return true;
    }

    /// <summary>
    /// Handles general items for SlotTypeInven. It reads the item's GeneralItemElement row in
    /// Equip, Trade and Vendor modes, and returns false for any mode and slot it has no popup for.
    /// </summary>
    private static bool GeneralPopup(int iUiMode, int slotType, ePopupType popType, eInout inout,
        Rect Pos, int iDepth, params object[] arrO)
    {
        Logger.Log("GeneralPopup");
        var item = (InventoryManagerScript.PlayerInventoryItem) arrO[0];
        if (iUiMode == (int) GUIMode.eGui_Equip)
        {
            // GetTableData takes the table id, 0 and the item id, and SendEvent leaves the
            // matching row in ev[0].
            var ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, (int) TableContainer.TableObject.GeneralItemTable, 0, item.iID);
            var itemInfo = (GeneralItemElement) ev[0];

            if (itemInfo.m_iItemType == 3)
            {
                cnFirstUseSysManager.CheckCondition(10);
                var gumPopup = new GumPopup();
                popupList.Add(gumPopup);
                listNums++;
                gumPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            // General item types 4, 5, 7, 8 and 9 open a TuringPopup with no first-use check.
            if (itemInfo.m_iItemType == 4
                || itemInfo.m_iItemType == 5
                || itemInfo.m_iItemType == 8
                || itemInfo.m_iItemType == 7
                || itemInfo.m_iItemType == 9
            )
            {
                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            // Types 11 to 14 open a BoosterPopup, each after its own condition: 11 fires 80, 12
            // fires 79, 13 fires 78 and 14 fires 81.
            if (itemInfo.m_iItemType == 11
                || itemInfo.m_iItemType == 11
                || itemInfo.m_iItemType == 12
                || itemInfo.m_iItemType == 13
                || itemInfo.m_iItemType == 14)
            {
                if (itemInfo.m_iItemType == 11)
                    cnFirstUseSysManager.CheckCondition(80);
                else if (itemInfo.m_iItemType == 12)
                    cnFirstUseSysManager.CheckCondition(79);
                else if (itemInfo.m_iItemType == 13)
                    cnFirstUseSysManager.CheckCondition(78);
                else if (itemInfo.m_iItemType == 14)
                    cnFirstUseSysManager.CheckCondition(81);

                var booster = new BoosterPopup();
                // The table row is handed to the booster before ShowPopup, so it is already set
                // while the popup is being shown.
                booster.generalItem = itemInfo;
                popupList.Add(booster);
                listNums++;
                booster.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            // Type 1 fires condition 7 and then opens the same GumPopup as every other unlisted
            // type.
            if (itemInfo.m_iItemType == 1)
            {
                cnFirstUseSysManager.CheckCondition(7);
            }

            var gem = new GumPopup();
            popupList.Add(gem);
            listNums++;
            gem.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        // In Bank mode a general item opens an EquipPopup, not a GumPopup.
        if (iUiMode == (int) GUIMode.eGui_Bank)
        {
            var epopup = new EquipPopup();
            popupList.Add(epopup);
            listNums++;
            epopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        if (iUiMode == (int) GUIMode.eGui_Trade)
        {
            var ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, (int) TableContainer.TableObject.GeneralItemTable, 0, item.iID);
            var itemInfo = (GeneralItemElement) ev[0];

            // A row with m_iTradeAble 0 raises a non_tradable system box, but the code goes on, so
            // a GumPopup opens as well. Both branches below open a GumPopup whatever the item
            // type.
            if (itemInfo.m_iTradeAble == 0)
                cnSystemMessageManager.SendSystemMessageBox(null, (int) cnSystemMessage.ID.non_tradable, "", "", null);

            if (itemInfo.m_iItemType == 3)
            {
                var gumPopup = new GumPopup();
                popupList.Add(gumPopup);
                listNums++;
                gumPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            var gem = new GumPopup();
            popupList.Add(gem);
            listNums++;
            gem.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }

        if (iUiMode == (int) GUIMode.eGui_Vendor)
        {
            var ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, (int) TableContainer.TableObject.GeneralItemTable, 0, item.iID);
            var itemInfo = (GeneralItemElement) ev[0];

            // In Vendor mode a GumPopup opens only when the row's m_iSellAble is above 0 or the
            // item is moving out. With m_iSellAble 0 and eIn, the code falls to return false.
            if (itemInfo.m_iSellAble > 0 || inout == eInout.eOut)
            {
                var gem = new GumPopup();
                popupList.Add(gem);
                listNums++;
                gem.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }
        }
        else if (iUiMode == (int) GUIMode.eGui_Email)
        {
            var gem = new GumPopup();
            popupList.Add(gem);
            listNums++;
            gem.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
            return true;
        }
        else if (iUiMode == (int) GUIMode.eGui_Store)
        {
            // In Store mode, user-store slots open a TuringPopup and inventory slots a GumPopup.
            // Any other slot falls to false.
            if (slotType == (int) eSlotType.eSlotType_UserStore)
            {
                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            if (slotType == (int) eSlotType.eSlotType_UserStore)
            {
                var turingPopup = new TuringPopup();
                popupList.Add(turingPopup);
                listNums++;
                turingPopup.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }

            if (slotType == (int) eSlotType.eSlotType_Inventory)
            {
                var gem = new GumPopup();
                popupList.Add(gem);
                listNums++;
                gem.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }
        }
        else if (iUiMode == (int) GUIMode.eGui_Combi)
        {
            if (slotType == (int) eSlotType.eSlotType_Inventory)
            {
                var gem = new GumPopup();
                popupList.Add(gem);
                listNums++;
                gem.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }
        }
        else if (iUiMode == (int) GUIMode.eGui_Enchant)
        {
            if (slotType == (int) eSlotType.eSlotType_Inventory)
            {
                var gem = new GumPopup();
                popupList.Add(gem);
                listNums++;
                gem.ShowPopup(iUiMode, (int) popType, inout, Pos, iDepth, arrO);
                return true;
            }
        }

        // This is reached when no branch above matched. Cashmall mode also ends here, because it
        // has no branch in this method.
        return false;
    }

    /// <summary>
    /// Queues every registered popup except the given one, and plays the close sound once for each.
    /// Removal waits for Update, so popupList is not changed while this loop enumerates it.
    /// </summary>
    public static void HideOtherPopups(BagicPopup popup)
    {
        foreach (BagicPopup temp in popupList)
            if (temp != popup)
                HidePopup(temp);
    }

    /// <summary>
    /// Plays the close sound and only queues the popup. The popup stays in popupList, drawn and
    /// counted by IsShowPopup, until Update runs.
    /// </summary>
    public static void HidePopup(BagicPopup popup)
    {
        SoundUtil.Playsound("Close_Screen");
        hidepopupList.Add(popup);
    }

    /// <summary>
    /// A second popup is looked up by reference, has RemoveTry called, and is removed on its own.
    /// If it is no longer in popupList, temp stays null and ArrayList.Remove finds nothing to
    /// remove. For any other popup, RemoveTry runs only on that popup, and then every entry is
    /// dropped from popupList.
    /// </summary>
    private static void RemovePopup(BagicPopup popup)
    {
        if (popup.bSecondPopup)
        {
            BagicPopup temp = null;
            foreach (BagicPopup temp2 in popupList)
                if (temp2 == popup)
                {
                    temp2.RemoveTry();
                    temp = temp2;
                    break;
                }

            popupList.Remove(temp);
            listNums--;
        }
        else
        {
            popup.RemoveTry();
            popupList.Clear();
            listNums = 0;
        }
    }

    /// <summary>
    /// Unlike HidePopup, this calls RemoveTry on every popup at once and empties the list.
    /// hidepopupList is left as it is, so entries already queued are still handled by the next
    /// Update.
    /// </summary>
    public static void HideAll()
    {
        foreach (BagicPopup temp in popupList) temp.RemoveTry();
        popupList.Clear();
        listNums = 0;
    }

    /// <summary>
    /// Popups that are queued but not yet removed by Update still count as shown.
    /// </summary>
    public static bool IsShowPopup()
    {
        if (popupList.Count > 0)
            return true;

        return false;
    }

    public static void DrawPopupDlg()
    {
        // While a system message box is up, GUI.enabled is false, so popup controls are drawn but
        // ignore input. The value is left set after this method, so it also applies to GUI code
        // that runs later in the same pass.
        if (cnSystemMessageManager.IsSysPopUp())
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }

        foreach (BagicPopup temp in popupList)
            if (temp != null)
                temp.DrawPopup();
    }

    /// <summary>
    /// Drains the removal queue outside any draw loop, in queue order. If a non-second popup comes
    /// first, it empties popupList, and second popups queued after it are then no longer found.
    /// </summary>
    public static void Update()
    {
        foreach (BagicPopup temp in hidepopupList) RemovePopup(temp);
        hidepopupList.Clear();
    }
}
