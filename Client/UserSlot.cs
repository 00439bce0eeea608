/*
 * Keeps the client-side copies of one player's item slots (equipment, inventory, nano, quest
 * inventory and bank) and answers requests routed to it as cnEvent objects. Awake fills a table of
 * handlers indexed by FuncType, and ReceiveEvent calls the handler chosen by the event's
 * ElementFuncNumber. Most handlers read a location code from slot 0 of the event, pick the
 * matching container, write the result back into the event and set iReturn to 1. Server results
 * for item moves, equip changes and trades update the containers, and equip changes are also
 * forwarded to the player. ItemEquip searches the inventory for the next wearable item of a type
 * and returns a move request for it.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

public class UserSlot : MonoBehaviour
{
    /// <summary>
    /// Each value is an index into arrayCallFunc, and Max sets the table's length, so a new value
    /// must go before Max and get a handler in Awake.
    /// </summary>
    public  enum FuncType
    {
        GetEntity = 0,
        GetEntityArray = 1,
        SetEntity = 2,
        SetEntityArray = 3,
        SetArray = 4,
        GetEmptySlotNums = 5,
        GetEmptySlot = 6,
        SearchItem = 7,
        SearchItemNext = 8,
        Event = 9,
        ItemMove = 10,
        ItemEquip = 11,
        TradeSucc = 12,
        SetEquipSlot = 13,
        Max = 14,
    }

    public OCEquipSlot m_Equip = new OCEquipSlot();
    public OCInventorySlot m_Inventory = new OCInventorySlot();
    public OCNanoSlot m_NanoItem = new OCNanoSlot();
    public OCQuestSlot m_QuestItem = new OCQuestSlot();
    public OCBankSlot m_BankItem = new OCBankSlot();
    /// <summary>
    /// One search cursor per item type 0 to 6, used only by ItemEquip to remember where the last
    /// inventory scan for that type stopped.
    /// </summary>
    private int[] iCurSlot = new int[7];
    public  delegate void  ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Handlers by FuncType value; it is private and assigned only in Awake.
    /// </summary>
    ManagerFunc[]   arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    public static         string       OwnName      = "UserSlot";

    void Awake()
    {
        // Renames the GameObject to OwnName, so every UserSlot instance in a scene ends up with
        // the same name.
        this.transform.name = OwnName;

        arrayCallFunc[(int)FuncType.ItemMove] = ItemMove;
        arrayCallFunc[(int)FuncType.GetEntity] = ReceiveGetEntity;
        arrayCallFunc[(int)FuncType.GetEntityArray] = ReceiveGetEntityArray;
        arrayCallFunc[(int)FuncType.SetEntity] = ReceiveSetEntity;

        arrayCallFunc[(int)FuncType.SetEntityArray] = ReceiveSetEntityArray;
        arrayCallFunc[(int)FuncType.SetArray]           = ReceiveSetArray;
        arrayCallFunc[(int)FuncType.GetEmptySlotNums] = ReceiveGetEmptySlotNums;
        arrayCallFunc[(int)FuncType.GetEmptySlot]     = ReceiveGetEmptySlot;
        arrayCallFunc[(int)FuncType.SearchItem]       = ReceiveSearchItem;

        arrayCallFunc[(int)FuncType.SearchItemNext]     = ReceiveSearchItemNext;
        arrayCallFunc[(int)FuncType.Event]              = ReceiveEvent;
        arrayCallFunc[(int)FuncType.ItemEquip]          = ItemEquip;

        arrayCallFunc[(int)FuncType.TradeSucc]          = ReceiveTradeSucc;
        
        arrayCallFunc[(int)FuncType.SetEquipSlot]       = SetEquipSlot;


        // Starts each type's ItemEquip scan at inventory slot 0.
        for (int i = 0; i < 7; i++)
            iCurSlot[i] = 0;
    }

    /// <summary>
    /// Takes the location in event slot 0, a sub-index in slot 1 and a slot number in slot 2, then
    /// overwrites slot 0 with the found entity. If no location matches, slot 0 and iReturn are left
    /// unchanged.
    /// </summary>
    public void ReceiveGetEntity(cnEvent myevent)
    {
        if ((int)myevent[0] == (int)eItemLocation.eIL_Equip)
        {
            // Equipment has no sub-index, so only slot 2 of the event is used here.
            OCSlotEntity tempEntity = m_Equip.GetItemEntity((int)myevent[2]);

            myevent[0] = tempEntity;
            myevent.iReturn = 1;

        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {

            OCSlotEntity tempEntity = m_Inventory.GetEntity((int)myevent[1], (int)myevent[2]);

            myevent[0] = tempEntity;
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Nano)
        {
            OCSlotEntity tempEntity = m_NanoItem.GetEntity((int)myevent[1], (int)myevent[2]);

            myevent[0] = tempEntity;
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            OCSlotEntity tempEntity = m_QuestItem.GetEntity((int)myevent[1], (int)myevent[2]);

            myevent[0] = tempEntity;
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            OCSlotEntity tempEntity = m_BankItem.GetEntity((int)myevent[1], (int)myevent[2]);

            myevent[0] = tempEntity;
            myevent.iReturn = 1;
        }
    }

    /// <summary>
    /// Returns true when the inventory's GetEmptySlot at index 0 gives a non-negative index; a
    /// negative result counts as no free slot.
    /// </summary>
    public bool GetEmptyInventory()
    {
        int idx = m_Inventory.GetEmptySlot(0);

        return idx >= 0;
    }

    public void ReceiveGetEntityArray(cnEvent myevent)
    {
        // Uses the same location dispatch as ReceiveGetEntity; the equipment branch returns the
        // whole equip array and ignores event slot 1.
        if ((int)myevent[0] == (int)eItemLocation.eIL_Equip)
        {
            myevent[0] = m_Equip.GetItemArray();
            myevent.iReturn = 1;

        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {

            myevent[0] = m_Inventory.GetEntityArray((int)myevent[1]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Nano)
        {
            myevent[0] = m_NanoItem.GetEntityArray((int)myevent[1]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            myevent[0] = m_QuestItem.GetEntityArray((int)myevent[1]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            myevent[0] = m_BankItem.GetEntityArray((int)myevent[1]);
            myevent.iReturn = 1;
        }
    }

    public void ReceiveSetEntity(cnEvent myevent)
    {

        // Event layout: slot 0 location, slot 1 sub-index, slot 2 slot number, slot 3 the item.
        // The returned event keeps its arguments, since only iReturn is written.
        if ((int)myevent[0] == (int)eItemLocation.eIL_Equip)
        {
            m_Equip.SetEntity((int)myevent[2], (sItemBase)myevent[3]);
            myevent.iReturn = 1;

        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {
            m_Inventory.SetEntity((int)myevent[1], (int)myevent[2], (sItemBase)myevent[3]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Nano)
        {
            // Nano entries take a fifth argument from event slot 4, and slot 3 must hold an sNano
            // instead of an sItemBase.
            m_NanoItem.SetEntity((int)myevent[1], (int)myevent[2], (sNano)myevent[3], (int)myevent[4]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            m_QuestItem.SetEntity((int)myevent[1], (int)myevent[2], (sItemBase)myevent[3]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            m_BankItem.SetEntity((int)myevent[1], (int)myevent[2], (sItemBase)myevent[3]);
            myevent.iReturn = 1;
        }
    }

    // SetEquipSlots Reset all >.<
    public void SetEquipSlots(sItemBase[] equipped)
    {
        // The value 12 is the same one that ReceiveSetEntityArray passes for the equip array.
        m_Equip.SetItemArray(12, equipped);
    }
    public OCSlotEntity[] GetEquipSlots()
    {
        return m_Equip.GetItemArray();
    }
    public void SetSelectedNanos(sNano[] nanoBank, short[] nanoSlots)
    {
        m_Equip.SetNanoArray(3, nanoBank, nanoSlots);
    }
    public OCSlotEntity[] GetSelectedNanos()
    {
        return m_Equip.GetNanoArray();
    }
    // SetInventory Reset all >.<
    public void SetInventory(sItemBase[] inven)
    {
        m_Inventory.SetEntityArray(0, 50, inven);
    }
    public OCSlotEntity[] GetInventory()
    {
        return m_Inventory.GetEntityArray(0);
    }
    public void SetNanoBank(sNano[] nanoBank)
    {
        // Nano bank loads pass SIZEOF_NANO_BANK_SLOT minus one, the same as the nano branch of
        // ReceiveSetArray.
        m_NanoItem.SetEntityArray(0, (int)csDefines.SIZEOF_NANO_BANK_SLOT - 1, nanoBank);
    }
    public OCSlotEntity[] GetNanoBank()
    {
        return m_NanoItem.GetEntityArray(0);
    }
    public void SetQuestInventory(sItemBase[] qinven)
    {
        m_QuestItem.SetEntityArray(0, 50, qinven);
    }
    public OCSlotEntity[] GetQuestInventory()
    {
        return m_QuestItem.GetEntityArray(0);
    }
    // SetBank Reset all >.<
    public void SetBankInventory(sItemBase[] bank)
    {
        m_BankItem.SetEntityArray(0, 200, bank);
    }
    public OCSlotEntity[] GetBankInventory()
    {
        return m_BankItem.GetEntityArray(0);
    }

    /// <summary>
    /// Expects the load data in event slot 0 and replaces equipment, inventory and quest inventory
    /// from it; the nano bank and the bank are not touched here.
    /// </summary>
    public void ReceiveSetEntityArray(cnEvent myevent)
    {
        if (myevent[0] != null)
        {
            sPCLoadData2CL loaddata = (sPCLoadData2CL)myevent[0];

            m_Equip.SetItemArray(12, loaddata.aEquip);
            m_Inventory.SetEntityArray(0, 50, loaddata.aInven);
            m_QuestItem.SetEntityArray(0, 50, loaddata.aQInven);
        }
        else
        {
            Logger.Log("ReceiveSetEntityArray null Error");
        }
        // iReturn is set even when the load data was null, so callers cannot tell a logged failure
        // from success by iReturn alone.
        myevent.iReturn = 1;
    }
    public void ReceiveSetArray(cnEvent myevent)
    {
        // Bulk-replaces one container from the array in event slot 2, starting at the index in
        // slot 1, with the same sizes as the SetX methods above; there is no equipment branch.
        if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {
            m_Inventory.SetEntityArray((int)myevent[1], 50, (sItemBase[])myevent[2]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Nano)
        {
            m_NanoItem.SetEntityArray((int)myevent[1], (int)csDefines.SIZEOF_NANO_BANK_SLOT - 1, (sNano[])myevent[2]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            m_QuestItem.SetEntityArray((int)myevent[1], 50, (sItemBase[])myevent[2]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            m_BankItem.SetEntityArray((int)myevent[1], 200, (sItemBase[])myevent[2]);
            myevent.iReturn = 1;
        }

    }
    public void ReceiveGetEmptySlotNums(cnEvent myevent)
    {
        // A new list is made for each call and handed back in event slot 1, and the container's
        // return value replaces slot 0.
        ArrayList tempArr = new ArrayList();
        if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {
            myevent[0] = m_Inventory.GetEmptySlotNums((int)myevent[1], tempArr);
            myevent[1] = tempArr;
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Nano)
        {
            myevent[0] = m_NanoItem.GetEmptySlotNums((int)myevent[1], tempArr);
            myevent[1] = tempArr;
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            myevent[0] = m_QuestItem.GetEmptySlotNums((int)myevent[1], tempArr);
            myevent[1] = tempArr;
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            myevent[0] = m_BankItem.GetEmptySlotNums((int)myevent[1], tempArr);
            myevent[1] = tempArr;
            myevent.iReturn = 1;
        }
    }
    public void ReceiveGetEmptySlot(cnEvent myevent)
    {
        // Replaces event slot 0 with the container's empty-slot index for the sub-index in slot 1.
        if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {
            myevent[0] = m_Inventory.GetEmptySlot((int)myevent[1]);

            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Nano)
        {
            myevent[0] = m_NanoItem.GetEmptySlot((int)myevent[1]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            myevent[0] = m_QuestItem.GetEmptySlot((int)myevent[1]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            myevent[0] = m_BankItem.GetEmptySlot((int)myevent[1]);
            myevent.iReturn = 1;
        }
    }
    public void ReceiveSearchItem(cnEvent myevent)
    {
        // The nano search takes two arguments (slots 1 and 2); the other containers take three
        // (slots 1 to 3).
        if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {
            myevent[0] = m_Inventory.GetSearchItem((int)myevent[1], (int)myevent[2], (int)myevent[3]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Nano)
        {
            myevent[0] = m_NanoItem.GetSearchItem((int)myevent[1], (int)myevent[2]);
            myevent.iReturn = 1;

        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            myevent[0] = m_QuestItem.GetSearchItem((int)myevent[1], (int)myevent[2], (int)myevent[3]);
            myevent.iReturn = 1;

        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            myevent[0] = m_BankItem.GetSearchItem((int)myevent[1], (int)myevent[2], (int)myevent[3]);
            myevent.iReturn = 1;
        }

    }
    public void ReceiveSearchItemNext(cnEvent myevent)
    {
        // Unlike the other handlers, this one always sets iReturn: nano, equipment and unknown
        // locations all return -1 in slot 0.
        if ((int)myevent[0] == (int)eItemLocation.eIL_Inven)
        {
            myevent[0] = m_Inventory.GetSearchItemNext((int)myevent[1], (int)myevent[2], (int)myevent[3]);
            myevent.iReturn = 1;
        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_QInven)
        {
            myevent[0] = m_QuestItem.GetSearchItemNext((int)myevent[1], (int)myevent[2], (int)myevent[3]);
            myevent.iReturn = 1;

        }
        else if ((int)myevent[0] == (int)eItemLocation.eIL_Bank)
        {
            myevent[0] = m_BankItem.GetSearchItemNext((int)myevent[1], (int)myevent[2], (int)myevent[3]);
            myevent.iReturn = 1;
        }
        else
        {
            myevent[0] = -1;
            myevent.iReturn = 1;
        }
    }

    public void ReceiveEvent(cnEvent myevent)
    {
        // All fourteen entries are filled in Awake, so the null check only matters for an event
        // that arrives before Awake has run.
        if (arrayCallFunc[myevent.ElementFuncNumber] != null)
            arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    void SetEquipSlot(cnEvent myevent)
    {
        int id = (int)myevent[0];  // control variable

        // Event slot 1 must hold the equip-change packet; the value read from slot 0 is not used
        // further.
        sP_FE2CL_PC_EQUIP_CHANGE info = (sP_FE2CL_PC_EQUIP_CHANGE)myevent[1];

        Logger.Log("UserSlot.SetEquipSlot: player=" + info.iPC_ID + " slotNum=" + info.iEquipSlotNum +
            " [slot.type=" + info.EquipSlotItem.iType + " slot.id=" + info.EquipSlotItem.iID + " slot.opt=" + info.EquipSlotItem.iOpt + " slot.time=" + info.EquipSlotItem.iTimeLimit + "]");

        // Reassigning myevent only changes this local reference, so the caller's event keeps its
        // contents and gets no iReturn.
        myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 14);
        myevent[0] = info.iEquipSlotNum;
        myevent[1] = info.EquipSlotItem;
        cnEvent.SendEvent(myevent);

        // The player is sent the new slot contents before the local equip copy is updated.
        m_Equip.SetEntity(info.iEquipSlotNum, info.EquipSlotItem);
    }

    public void ItemMove(cnEvent myevent)
    {
        // An equipment slot change is held here instead of being written at once, so a single
        // write and player notification at the end covers moves both out of and into equipment.
        int iGEquipIdx = -1;
        sItemBase gEquipItem = new sItemBase();

        sP_FE2CL_PC_ITEM_MOVE_SUCC item = (sP_FE2CL_PC_ITEM_MOVE_SUCC)myevent[0];

        Logger.Log("Item Move eFrom " + item.eFrom + " iFromSlotNum " + item.iFromSlotNum + " eTo " + item.eTo + " iToSlotNum " + item.iToSlotNum);
        if (item.eFrom == eItemLocation.eIL_Inven)
        {
            // Inventory and bank moves always address sub-index 0 of their container.
            m_Inventory.SetEntity(0, item.iFromSlotNum, item.FromSlotItem);
        }
        else if (item.eFrom == eItemLocation.eIL_Equip)
        {
            gEquipItem = item.FromSlotItem;
            iGEquipIdx = item.iFromSlotNum;
        }
        else if (item.eFrom == eItemLocation.eIL_Bank)
        {

            m_BankItem.SetEntity(0, item.iFromSlotNum, item.FromSlotItem);

        }
        if (item.eTo == eItemLocation.eIL_Inven)
        {
            m_Inventory.SetEntity(0, item.iToSlotNum, item.ToSlotItem);
        }
        else if (item.eTo == eItemLocation.eIL_Equip)
        {
            // In an equip-to-equip move the source slot is stored and sent here, because the
            // variables below are then overwritten with the destination. For example, moving from
            // equip 3 to equip 5 updates slot 3 here and slot 5 at the end.
            if (item.eFrom == eItemLocation.eIL_Equip)
            {
                myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 14);
                myevent[0] = iGEquipIdx;
                myevent[1] = gEquipItem;
                cnEvent.SendEvent(myevent);
                m_Equip.SetEntity(iGEquipIdx, gEquipItem);
            }
            else if (item.eFrom == eItemLocation.eIL_Inven)
            {
                // Overheat is reset only for items coming from the inventory: destination 0
                // (logged as EQUIP_SLOT_HAND) clears the main value and 7 (EQUIP_SLOT_HAND_EX) the
                // sub value.
                if (localized.WpnOverheat == eWpnOverheat.eUse)
                {
                    if (item.iToSlotNum == 0)
                    {
                        Logger.Log("EQUIP_SLOT_HAND");
                        // 무기 들때 오버히트 수치 0으로 초기화
                        Transform player = UserContainer.GetPlayer();
                        cnAvatarAttack comAtackAvatar = player.gameObject.GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;

                        if (comAtackAvatar)
                        {
                            comAtackAvatar.fMainWpnOverheat = 0;
                        }
                    }
                    else if (item.iToSlotNum == 7)
                    {
                        Logger.Log("EQUIP_SLOT_HAND_EX");
                        // 무기 들때 오버히트 수치 0으로 초기화
                        Transform player = UserContainer.GetPlayer();
                        cnAvatarAttack comAtackAvatar = player.gameObject.GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;

                        if (comAtackAvatar)
                        {
                            comAtackAvatar.fSubWpnOverheat = 0;
                        }
                    }
                }

                // Equipping into slot 8 from the inventory sends the vehicle-off request, sized
                // with Marshal.SizeOf of its struct, before the local update below.
                if (item.iToSlotNum == 8)
                {
                    {   // 서버에게 정지상태 패킷 보내기
                        int size = 0;
                        size = Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VEHICLE_OFF));

                        sP_CL2FE_REQ_PC_VEHICLE_OFF packetStruct = new sP_CL2FE_REQ_PC_VEHICLE_OFF();

                        cnEvent.SendPacket(size, 318767264, packetStruct);
                    }
                }
            }

            // Moves from inventory or bank into equipment reach the final block with the
            // destination slot and item; quest and nano locations change nothing in this method.
            gEquipItem = item.ToSlotItem;
            iGEquipIdx = item.iToSlotNum;
        }
        else if (item.eTo == eItemLocation.eIL_Bank)
        {
            m_BankItem.SetEntity(0, item.iToSlotNum, item.ToSlotItem);
        }

        // Stores the item first and then notifies the player, the reverse of the order in
        // SetEquipSlot. A move from equipment to inventory also ends here, storing FromSlotItem in
        // the source equip slot.
        if (iGEquipIdx > -1)
        {
            
            m_Equip.SetEntity(iGEquipIdx, gEquipItem);

            myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, 14);
            myevent[0] = iGEquipIdx;
            myevent[1] = gEquipItem;
            cnEvent.SendEvent(myevent);
        }
    }

    void ItemEquip(cnEvent myevent)
    {
        int eItemType = (int)myevent[0];
        // Event slot 0 is the result: it stays null unless a suitable item is found.
        myevent[0] = null;
        cnEvent recEvent = null;
        int type = 0;

        // Types outside 0 to 6 return with slot 0 cleared and the cursor unchanged.
        if (eItemType < 0 || eItemType > 6)
            return;
        
        // 각 아이템 타입 별, 중복부르기 방지 시작 슬롯값 증가
        if (iCurSlot[eItemType] + 1 >= 50)
            iCurSlot[eItemType] = 0;
        else
            iCurSlot[eItemType]++;

        // The cursor is now one past where the last scan stopped, wrapping to 0 from 49. If the
        // last call found slot 12, this scan starts at 13; after a scan that found nothing, the
        // cursor is 50, so it becomes 0.
        OCSlotEntity tempEntity = null;

        Transform player = UserContainer.GetPlayer();
        cnOwnAvatarStatus comStatusOwnAvatar = player.gameObject.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        cnAvatarStatus comStatusAvatar = player.gameObject.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        Status comStatus = player.gameObject.GetComponent(typeof(Status)) as Status;

        // Picks the table number passed to the table lookup for each item type.
        switch (eItemType)
        {
            case 0: type = 25; break;
            case 2: type = 22; break;
            case 1: type = 23; break;
            case 3: type = 24; break;
            case 4: type = 20; break;
            case 6: type = 17; break;
            case 5: type = 19; break;
        }

        int i;
        // 인벤토리의 마지막 슬롯까지
        for (i = iCurSlot[eItemType]; i < 50; i++)
        {
            // 인벤에서
            tempEntity = m_Inventory.GetEntity(0, i);

            // 비어있지 않은 아이템이 있다면
            if (tempEntity != null && tempEntity.Empty == false)
            {
                // 아이템의 타입을 비교
                if (tempEntity.Item.iItemType == eItemType)
                {
                    int tempitemcode = tempEntity.Item.iItemOpt;
                    // Keeps the upper 16 bits of the option value; for example, 0x00050003 gives
                    // 5. A non-zero result selects the two-lookup path below when combining is
                    // enabled.
                    tempitemcode = (((tempitemcode >> 16) & 0xffff));

                    if(localized.combine == eCombine.eUse && tempitemcode>0)
                    {
                        // Two lookups are made: one for the code taken from the option bits and
                        // one for the item's own table ID. Each result is read from recEvent[0]
                        // right after SendEvent returns, so the lookup must fill it synchronously.
                        recEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                        recEvent[0] = type;
                        recEvent[1] = 0;
                        recEvent[3] = tempitemcode;
                        cnEvent.SendEvent(recEvent);
                        ItemElement csInvenItem = (ItemElement)recEvent[0];
                        recEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                        recEvent[0] = type;
                        recEvent[1] = 0;
                        recEvent[3] = tempEntity.Item.iItemTableID;
                        cnEvent.SendEvent(recEvent);
                        ItemElement csItem = (ItemElement)recEvent[0];

                        // The level and starter-zone checks use the item's own entry, while the
                        // sex and mentor checks use the entry from the option code, and that
                        // entry's mentor value must be 0.
                        if (comStatus.iLevel >= csItem.m_iMinReqLev
                            && (csInvenItem.m_iReqSex == (int)eGender.NONE || comStatusAvatar.iGender == csInvenItem.m_iReqSex)
                            && csInvenItem.m_iMentor == 0
                            && (!UserContainer.IsInTrainingGrounds() || csItem.m_iStarterZoneEnabled != 0))
                        {
                            iCurSlot[eItemType] = i;
                                // 아이템 이동시키기 ( 쉘프에 있는 데이터 교체 )
                            sP_CL2FE_REQ_ITEM_MOVE readytoEquip = new sP_CL2FE_REQ_ITEM_MOVE();
                            readytoEquip.eFrom = eItemLocation.eIL_Inven;
                            readytoEquip.eTo = eItemLocation.eIL_Equip;
                            readytoEquip.iFromSlotNum = i;
                            // The item type number is used directly as the destination equipment
                            // slot.
                            readytoEquip.iToSlotNum = eItemType;
                            myevent[0] = readytoEquip;
                            break;
                        }

                        Logger.Log("Not Equip item ");
                    }
                    else
                    {
                        recEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                        recEvent[0] = type;
                        recEvent[1] = 0;
                        recEvent[3] = tempEntity.Item.iItemTableID;
                        cnEvent.SendEvent(recEvent);
                        ItemElement csItem = (ItemElement)recEvent[0];

                        // Without a combine code, every check uses the item's own entry, and a
                        // mentor item is allowed when its mentor value equals the avatar's guide
                        // value.
                        if (comStatus.iLevel >= csItem.m_iMinReqLev
                            && (csItem.m_iReqSex == (int)eGender.NONE || comStatusAvatar.iGender == csItem.m_iReqSex)
                            && (csItem.m_iMentor == 0 || csItem.m_iMentor == (int)comStatusOwnAvatar.iGuide)
                            && (!UserContainer.IsInTrainingGrounds() || csItem.m_iStarterZoneEnabled != 0))
                        {
                            iCurSlot[eItemType] = i;
                            // 아이템 이동시키기 ( 쉘프에 있는 데이터 교체 )
                            sP_CL2FE_REQ_ITEM_MOVE readytoEquip = new sP_CL2FE_REQ_ITEM_MOVE();
                            readytoEquip.eFrom = eItemLocation.eIL_Inven;
                            readytoEquip.eTo = eItemLocation.eIL_Equip;
                            readytoEquip.iFromSlotNum = i;
                            readytoEquip.iToSlotNum = eItemType;
                            myevent[0] = readytoEquip;
                            break;
                        }

                        Logger.Log("Not Equip item ");
                    }
                }
            }
        }
        // After a hit, i is the matching slot, so the next call starts just after it. After a
        // miss, i is 50, so the next call starts over at 0. Slots before the start are not checked
        // until a later call wraps around.
        iCurSlot[eItemType] = i;
    }

    private void ReceiveTradeSucc(cnEvent recEvent)
    {
        // Event slot 0 must hold the trade result array; each entry names its own inventory slot.
        sItemTrade[] getitem = (sItemTrade[])recEvent[0];
        sItemBase tempitem;

        foreach (sItemTrade checkitem in getitem)
        {
            // Entries with an ID of 0 or less are skipped. The others become inventory items with
            // time limit 0 at sub-index 0, and iReturn is not set.
            if (checkitem.iID > 0)
            {
                tempitem = new sItemBase();
                tempitem.iID = checkitem.iID;
                tempitem.iOpt = checkitem.iOpt;
                tempitem.iType = checkitem.iType;
                tempitem.iTimeLimit = 0;
                m_Inventory.SetEntity(0, checkitem.iInvenNum, tempitem);
            }
        }
    }
}
