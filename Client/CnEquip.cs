/*
 * Runs the equipment and inventory screen. Incoming events are dispatched through a table indexed
 * by FuncType to handlers that turn user actions (move, equip, use, quick slot, delete,
 * disassemble) into server request packets, and ReceivePacket handles the replies. A busy flag set
 * by Send(true) when a request goes out and cleared by Send(false) in reply handling is copied
 * into the three panels, and Update uses it to gate GUI input and the exit keys. SetEquipMode must
 * run before the handlers that read the cached player status; Exit restores the cursor lock and
 * returns control to the game mode. Creating a nano chains three round trips: the create reply
 * sends an equip request, and that equip reply sends an activate request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Lives on a GameObject, so Awake builds the dispatch table before any event can arrive, and
/// Update and OnGUI drive the three panels every frame.
/// </summary>
class CnEquip : MonoBehaviour
{
    #region enum & delegate & Manager
	/// <summary>
	/// Each value is an index into arrayCallFunc and must match the handler Awake registers at that
	/// index; Max is only the array length, so a new entry goes before it and needs its own
	/// registration.
	/// </summary>
	public enum FuncType
	{
		SetEquipMode,
		ItemMove,
		UseItem,        
        SetNanoInfo,
		ModeExit,
        ItemQuick,
        NanoAniEnd,
		Max
	};
	
	/// <summary>
	/// The three status fields are read from the player in SetEquipMode and stay null until it
	/// runs; EquipItem and UseItem read them.
	/// </summary>
	private cnAvatarStatus status;
    private cnOwnAvatarStatus ownstatus;
    private Status bagicstatus;
	
	/// <summary>
	/// One handler per FuncType entry. ReceiveEvent calls the entry at the event's function number
	/// without checking it, so a number outside 0..Max-1 throws.
	/// </summary>
	private CnEquip.ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)CnEquip.FuncType.Max];

	public delegate void ManagerFunc(cnEvent myevent);
	
    public delegate void delScroll(float fVal);
    #endregion

    #region Members
    /// <summary>
    /// Set to the inventory panel's Scroll in SetEquipMode; Update passes it the slot axis scaled
    /// into the range -75 to 75.
    /// </summary>
    public CnEquip.delScroll pDelScroll;
    /// <summary>
    /// Set when a nano creation succeeds, so that the next nano equip reply also sends an
    /// activation request; that reply then clears it.
    /// </summary>
    private bool bNanoCreated = false;

    /// <summary>
    /// Mode number passed to SetEquipMode; ClickHelp compares it with the item mode.
    /// </summary>
    private int iInvenMode;
    /// <summary>
    /// True from a request packet until its reply arrives. While it is true, the screen ignores the
    /// exit keys, disables GUI input, and CloseDlg does nothing.
    /// </summary>
    private bool bSend;

    /// <summary>
    /// Cursor lock state saved on entry and put back by Exit.
    /// </summary>
    private bool bOldLockCursor;

    Panel_UserClothes avatarTab;
    Panel_PCStuffScript inventoryTab;
    Panel_Equip equipmentTab;
    #endregion

    #region Mono
	/// <summary>
	/// Awake is the only place that assigns the three panels, and the other methods use them
	/// without null checks.
	/// </summary>
	void Awake()
	{
		arrayCallFunc[(int)CnEquip.FuncType.SetEquipMode] = new ManagerFunc(SetEquipMode);
		arrayCallFunc[(int)CnEquip.FuncType.ItemMove] = new ManagerFunc(ReceiveItemMove);
		arrayCallFunc[(int)CnEquip.FuncType.UseItem] = new ManagerFunc(UseItem);        
        arrayCallFunc[(int)CnEquip.FuncType.SetNanoInfo] = new ManagerFunc(SetNanoInfo);
		arrayCallFunc[(int)CnEquip.FuncType.ModeExit] = new ManagerFunc(ModeExit);
        arrayCallFunc[(int)CnEquip.FuncType.ItemQuick] = new ManagerFunc(ReceiveItemQuick);
        arrayCallFunc[(int)CnEquip.FuncType.NanoAniEnd] = new ManagerFunc(ReceiveNanoAniEnd);

        inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
        equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
        avatarTab = GUIManager.AssignGUIComponent<Panel_UserClothes>();
    }

    /// <summary>
    /// Leaves the screen. It tells the inventory manager to exit its GUI mode, clears the busy
    /// flag, restores the saved cursor lock, hands control back to the main game mode, stops the UI
    /// sound and frees avatar assets.
    /// </summary>
    void Exit()
    {
        cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
        cnEvent.SendEvent(myevent, (int)GUIMode.eGui_Exit);

        Send(false);
        Screen.lockCursor = bOldLockCursor;

        //플레이어의 조작을 풂.
        myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(myevent);


        SoundUtil.StopUIModeSound();
        avatarTab.FreeAssets();

        cnAvatarAnimation charaAni = (cnAvatarAnimation)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarAnimation));
        cnAvatarStatus status = (cnAvatarStatus)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarStatus));

        // While the player rides a vehicle, the back attachment is kept hidden; the item move
        // reply applies the same rule.
        if (charaAni.iVehicle > 0)
            status.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Back, false);
    }
    
    void Update()
    {
		// Blocks GUI input while a system popup, a pending request or help is open. The scroll
		// step further down also reads this value.
		if(cnSystemMessageManager.IsSysPopUp() || bSend || GameFrame.bHelp)
			GUI.enabled = false;
		else
			GUI.enabled = true;

        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
        {
            // The cancel key first goes to the main frame, and the screen only proceeds to exit
            // when that event returns iReturn 1, nothing is pending and no popup is open.
            cnEvent Exitevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
            cnEvent.SendEvent(Exitevent);
            if (!bSend && Exitevent.iReturn == 1 && !cnSystemMessageManager.IsSysPopUp())
            {
                Exitevent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
                cnEvent.SendEvent(Exitevent);

                // The inventory manager answers PopupExit in index 0; Exit runs only on 0, so any
                // other answer keeps the screen open.
                int bDead = (int)Exitevent[0];
				if (bDead == 0)
					Exit();
			}
		}

		if( !bSend && !cnSystemMessageManager.IsSysPopUp() )
		{
            // The key for the tab already on screen closes the screen. For example, with the item
            // tab (0) showing, the item key leads to the exit check.
            if ((ConfigurableInput.GetKeyDown(ConfigurableInput.Key.ShowItemInven) && inventoryTab.ActiveInventoryTab == 0)
               || (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.ShowNanoInven) && inventoryTab.ActiveInventoryTab == 1))
                {
                    cnEvent evtCheckDead = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);

                    cnEvent.SendEvent(evtCheckDead);

                    int bDead = (int)evtCheckDead[0];
                    if( bDead == 0 ) Exit();
                }
        }

        // The key for the other tab switches tabs instead. These checks come after the close
        // check, so with tab 1 showing the item key only switches to tab 0 and does not close the
        // screen in the same frame.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.ShowItemInven) && inventoryTab.ActiveInventoryTab == 1)
            inventoryTab.ActiveInventoryTab = 0;
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.ShowNanoInven) && inventoryTab.ActiveInventoryTab == 0)
            inventoryTab.ActiveInventoryTab = 1;

        avatarTab.SetNanoInfo();

        if (GUI.enabled == true)
        {
            if (pDelScroll != null)
            {
				// The axis is clamped before scaling. For example, an axis value of 2.0 becomes 1
				// and gives 75, and -0.4 gives -30.
				float pVal = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.Slot), -1, 1) * 75.0f;
                pDelScroll(pVal);
            }
        }

        // The countdown starts only after ReceiveNanoAniEnd sets the flag and a one second timer.
        // Once the timer drops below zero, the tuning nano object is destroyed and the avatar
        // panel leaves its tuning animation state.
        if (bNanoSkillAnimation)
            fNanoSkillAnimationTimer -= Time.deltaTime;
        if (bNanoSkillAnimation && fNanoSkillAnimationTimer < 0)
        {
            bNanoSkillAnimation = false;
            avatarTab.bNanoTuningAnimation = false;
            Destroy(TuningNano);
        }

        // The panels update after this screen's own key handling, so they see this frame's tab
        // switch and busy state.
        if (avatarTab)
            avatarTab.DoUpdate();
		if (inventoryTab)
            inventoryTab.DoUpdate();
		if (equipmentTab)
            equipmentTab.DoUpdate();
    }

	/// <summary>
	/// Draws the panels in a fixed order (avatar, inventory, equipment), so later panels draw over
	/// earlier ones where they overlap.
	/// </summary>
	void OnGUI()
	{
        if (avatarTab)
            avatarTab.DoGUI();
		if (inventoryTab)
            inventoryTab.DoGUI();
		if (equipmentTab)
            equipmentTab.DoGUI();
    }
    #endregion

    #region Dialog Response

    /// <summary>
    /// Close handler wired into the inventory panel by SetEquipMode. It only acts while no request
    /// is pending, and it unsubscribes both handlers before the exit check, so a later SetEquipMode
    /// has to subscribe them again.
    /// </summary>
    void CloseDlg()
    {
		if( !bSend )
		{
			cnEvent Exitevent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
			cnEvent.SendEvent(Exitevent);

            inventoryTab.closeDialog -= CloseDlg;
            inventoryTab.clickHelp -= ClickHelp;

			if((int)Exitevent[0] == 0)
				Exit();
		}
    }
    #endregion

    #region Receive Event
	/// <summary>
	/// Entry point for events aimed at this screen; the event's function number selects the handler
	/// registered in Awake.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent)
	{
		arrayCallFunc[(int)myevent.ElementFuncNumber](myevent);
	}
    #endregion

    #region ReceivePacket
    /// <summary>
    /// The socket data arrives in index 0 of the event. Most reply cases clear the busy flag, and
    /// most also set iReturn to 1 to mark the packet as handled here.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData sData = (csSocketData)myEvent[0];

		if( sData != null )
		{
			uint eType = sData.GetPacketType();
			switch(eType)
			{
                case csDefines.P_FE2CL_PC_ITEM_MOVE_SUCC:
                    {
                        // The confirmed move is forwarded to the inventory manager as four values:
                        // source location, source slot, target location, target slot.
                        sP_FE2CL_PC_ITEM_MOVE_SUCC Data = sData.GetStructT<sP_FE2CL_PC_ITEM_MOVE_SUCC>(0);
                        cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.ReceiveItemMove);
                        cnEvent.SendEvent(tempEvent, new object[] { (int)Data.eFrom, Data.iFromSlotNum, (int)Data.eTo, Data.iToSlotNum });

                        cnAvatarAnimation charaAni = (cnAvatarAnimation)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarAnimation));
                        cnAvatarStatus status = (cnAvatarStatus)UserContainer.GetPlayer().GetComponent(typeof(cnAvatarStatus));

                        if (charaAni.iVehicle > 0)
                            status.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Back, false);

                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                case csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_SUCC:
                    {
                        Logger.Log("csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_SUCC");

                        Send(false);
                        myEvent.iReturn = 1;
                        break;
                    }
                case csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_FAIL:
                    {
                        Logger.Log("csDefines.P_FE2CL_REP_ITEM_CHEST_OPEN_FAIL");
                        myEvent.iReturn = 1;

                        Send(false);
                        break;
                    }
				case csDefines.P_FE2CL_REP_NANO_ACTIVE_SUCC:
					{
						sP_FE2CL_REP_NANO_ACTIVE_SUCC Data = sData.GetStructT<sP_FE2CL_REP_NANO_ACTIVE_SUCC>(0);
						
						Send(false);
						break;
					}
				case csDefines.P_FE2CL_REP_PC_NANO_CREATE_SUCC:
                    {
                        sP_FE2CL_REP_PC_NANO_CREATE_SUCC Data = sData.GetStructT<sP_FE2CL_REP_PC_NANO_CREATE_SUCC>(0);
                        bNanoCreated = true;

						// Finds the first empty entry among the three nano slots, or uses slot 0
						// when all are taken. For example, slots {5,0,7} give slot 1, and {5,6,7}
						// end the loop at 3, so slot 0 is used.
						int iSlotNum = 0;
						for( iSlotNum = 0; iSlotNum < 3; iSlotNum ++ )
						{
							if( ownstatus.iNanoSlot[iSlotNum] == 0 )
								break;
						}

						int iNewSlotNum = 0;
						if( iSlotNum < 3 )
							iNewSlotNum = iSlotNum;

						sP_CL2FE_REQ_NANO_EQUIP sPacket;

						sPacket.iNanoID = Data.Nano.iID;
						sPacket.iNanoSlotNum = (short)iNewSlotNum;
						// The equip reply arrives as NANO_EQUIP_SUCC, where bNanoCreated turns it
						// into an activation request.
						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_EQUIP)), (uint)csDefines.P_CL2FE_REQ_NANO_EQUIP, sPacket);

						Send(false);
						myEvent.iReturn = 1;

						break;
					}
				case csDefines.P_FE2CL_REP_PC_NANO_CREATE_FAIL:
					{
						sP_FE2CL_REP_PC_NANO_CREATE_FAIL Data = sData.GetStructT<sP_FE2CL_REP_PC_NANO_CREATE_FAIL>(0);

						Send(false);
						myEvent.iReturn = 1;				
						break;
					}
				case csDefines.P_FE2CL_REP_NANO_TUNE_SUCC:
					{
						sP_FE2CL_REP_NANO_TUNE_SUCC Data = sData.GetStructT<sP_FE2CL_REP_NANO_TUNE_SUCC>(0);

						Send(false);

						// The raw socket data goes to the inventory manager in index 0, and the
						// tuning animation starts after that.
						cnEvent cn = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.NanoPacket);
						cn[0] = sData;
						cnEvent.SendEvent(cn);

						myEvent.iReturn = 1;
						NanoTuneAimation(Data);
						break;
					}
				case csDefines.P_FE2CL_REP_NANO_TUNE_FAIL:
					{
						cnEvent cn = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.NanoPacket);
						cn[0] = sData;
						cnEvent.SendEvent(cn);

						break;
					}
				case csDefines.P_FE2CL_REP_PC_IL_COMBINATE_SUCC:
					{
						Send(false);
						myEvent.iReturn = 1;

						break;
					}
				case csDefines.P_FE2CL_REP_PC_IL_COMBINATE_FAIL:
					{
						Send(false);
						break;
					}
				case csDefines.P_FE2CL_REP_PC_IL_COMBINATE_FAIL_CLIENT:
					{
						Send(false);
						break;
					}
				case csDefines.P_FE2CL_REP_PC_ITEM_USE_SUCC:
					{           
						Send(false);
						myEvent.iReturn = 1;

                        // After a successful use, the inventory manager is asked to initialise its
                        // slots.
                        cnEvent TutoMSG = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
                        cnEvent.SendEvent(TutoMSG);

						break;
					}
				case csDefines.P_FE2CL_REP_PC_ITEM_USE_FAIL:
					{
						sP_FE2CL_REP_PC_ITEM_USE_FAIL Data = sData.GetStructT<sP_FE2CL_REP_PC_ITEM_USE_FAIL>(0);
						Send(false);
						myEvent.iReturn = 1;				
						break;
					}
				case csDefines.P_FE2CL_REP_NANO_EQUIP_SUCC:
					{
						sP_FE2CL_REP_NANO_EQUIP_SUCC Data = sData.GetStructT<sP_FE2CL_REP_NANO_EQUIP_SUCC>(0);
						
						cnEvent callEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.NanoPacket);
						callEvent[0] = sData;
						cnEvent.SendEvent(callEvent);

						// This only happens for a nano that was just created. Clearing the flag
						// keeps later manual equips from activating the nano on their own.
						if( bNanoCreated )
						{
							bNanoCreated = false;
							sP_CL2FE_REQ_NANO_ACTIVE sPacket;
							sPacket.iNanoSlotNum = Data.iNanoSlotNum;
							cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_ACTIVE)), (uint)csDefines.P_CL2FE_REQ_NANO_ACTIVE, sPacket);
						}

						Send(false);
						break;
					}
				case csDefines.P_FE2CL_REP_NANO_UNEQUIP_SUCC:
					{
						sP_FE2CL_REP_NANO_UNEQUIP_SUCC Data = sData.GetStructT<sP_FE2CL_REP_NANO_UNEQUIP_SUCC>(0);
						
						Send(false);					

						cnEvent callEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.NanoPacket);
						callEvent[0] = sData;
						cnEvent.SendEvent(callEvent);
                        break;
					}
				// Leaves this screen before creating the user store mode, then opens the player's
				// own store with no slot argument; UseItem passes the item's slot here instead.
				case csDefines.P_FE2CL_REP_PC_BARKER_MODE_START_SUCC:
					{
						Send(false);
						Exit();                       

                        cnEvent mycn = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                        mycn[0] = (int)eGameMode.UserStore;
                        cnEvent.SendEvent(mycn);

                        mycn = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnStore.FuncType.InitMode);
                        cnEvent.SendEvent(mycn, (int)cnStore.eStoreMode.eMyStore, null);

						cnFirstUseSysManager.CheckCondition(30);
						break;
					}
				case csDefines.P_FE2CL_REP_PC_BARKER_MODE_START_FAIL:
					{
						Send(false);
						break;
					}
                // Register Quickslot
                case csDefines.P_FE2CL_REP_PC_REGIST_QUICK_SLOT_SUCC:
                    {
                        sP_FE2CL_REP_PC_REGIST_QUICK_SLOT_SUCC Data = sData.GetStructT<sP_FE2CL_REP_PC_REGIST_QUICK_SLOT_SUCC>(0);

                        // The reply's slot number indexes the quick slot array directly, and the
                        // stored ID and type come from the server reply, not the request.
                        ownstatus.quickSlot[Data.iSlotNum].iID = Data.iItemID;
                        ownstatus.quickSlot[Data.iSlotNum].iType = Data.iItemType;

                        cnEvent callEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.ReceiveItemMove);
                        // Calls the inventory manager's ReceiveItemMove with locations -1 and
                        // slots 0 instead of a real move pair.
                        cnEvent.SendEvent(callEvent, new object[] { -1, 0, -1, 0 });

                        Send(false);
                        break;
                    }
                // The delete and disassemble confirmations set bSend; their replies release it,
                // as in the vendor and bank screens.
                case csDefines.P_FE2CL_REP_PC_ITEM_DELETE_SUCC:
                case csDefines.P_FE2CL_REP_PC_ITEM_DELETE_FAIL:
                case csDefines.P_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC:
                case csDefines.P_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL:
                    Send(false);
                    break;
				default:
					break;				
			}			
		}
	}
	#endregion

    #region ReceiveEvent

//-------------------------------------------------------	
	private void ReceiveItemMove(cnEvent myevent)
	{
		// The event carries source location, source slot, target location and target slot in
		// indexes 0 to 3.
		sP_CL2FE_REQ_ITEM_MOVE move;

		move.eFrom = (eItemLocation)myevent[0];
		move.iFromSlotNum = (int)myevent[1];
		move.eTo = (eItemLocation)myevent[2];
		move.iToSlotNum = (int)myevent[3];

        // A drop onto its own slot is a no-op. For example, inventory slot 3 to inventory slot 3
        // returns at once and leaves iReturn unset.
        if ((move.eFrom == move.eTo) && (move.iFromSlotNum == move.iToSlotNum))
            return;

		cnEvent cMyEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);		
		cnEvent.SendEvent(cMyEvent, (int)move.eFrom, 0, move.iFromSlotNum);

		// The user slot manager returns the entity in index 0; an empty source slot ends the move
		// without a request.
		OCSlotEntity slotEntity = (OCSlotEntity)cMyEvent[0];

		if( slotEntity == null )
			return;

		InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem)myevent[4];
		// Target location 0 goes through EquipItem and its requirement checks. Any other target
		// sends the move packet directly and marks the screen busy until ReceivePacket gets the
		// reply.
		if(move.eTo == 0) EquipItem(slotEntity, move.iToSlotNum);
		else { cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_MOVE)), (uint)csDefines.P_CL2FE_REQ_ITEM_MOVE, move); Send(true); }
		myevent.iReturn = 1;
    }

    /// <summary>
    /// Registers an item in a quick slot. The event holds slot number, item type and item ID.
    /// Indexes 1 and 2 are unboxed as short, so the sender must box them as short or the cast
    /// throws.
    /// </summary>
    private void ReceiveItemQuick(cnEvent myevent)
    {
        sP_CL2FE_REQ_PC_REGIST_QUICK_SLOT move;

        move.iSlotNum = (int)myevent[0];
        move.iItemType = (short)myevent[1];
        move.iItemID = (short)myevent[2];

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_REGIST_QUICK_SLOT)), (uint)csDefines.P_CL2FE_REQ_PC_REGIST_QUICK_SLOT, move); 
        Send(true); 

        myevent.iReturn = 1;
    }

	private void ModeExit(cnEvent myevent)
	{
		Exit();
	}
//-------------------------------------------------------	
	
	#endregion

    #region Function
    public void EquipItem(OCSlotEntity entity, int EquipPos)
    {
        // Checks whether the player may wear an item and, if so, sends an inventory-to-equipment
        // move; otherwise it shows a system message for the failed requirement.
        cnEvent callEvent = null;
        sItemHead gItem = entity.Item;
        // Only item types below 7 and vehicles can be equipped. Anything else leaves without a
        // message.
        if (gItem.iItemType >= 7 && gItem.iItemType != (int)InventoryManagerScript.sItemType.eItemType_Vehicle)	// Equip
            return;

        // Result code: 0 passes, 1 level, 2 gender, 3 mentor, 4 premium. The checks run in that
        // order and each failure overwrites the code, so the last failing check wins. For example,
        // too low a level plus the wrong gender gives 2.
        int iEquipType = 0;
        int iTableID = 0;

        sItemHead iEntityItem = entity.Item;
        sSerialNumber iserial = new sSerialNumber(iEntityItem.iSerial);
        // The item type picks the table that holds the item's requirements; a type with no case
        // leaves the table ID at 0.
        switch (iEntityItem.iItemType)
        {
            case (int)InventoryManagerScript.sItemType.eItemType_Foot:
                iTableID = (int)TableContainer.TableObject.ShoesItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Head:
                iTableID = (int)TableContainer.TableObject.HatItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Hand:
                iTableID = (int)TableContainer.TableObject.WeaponItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_UpperBody:
                iTableID = (int)TableContainer.TableObject.ShirtsItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Back:
                iTableID = (int)TableContainer.TableObject.BackItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_LowerBody:
                iTableID = (int)TableContainer.TableObject.PantsItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Face:
                iTableID = (int)TableContainer.TableObject.GlassItemTable;
                break;
            case (int)InventoryManagerScript.sItemType.eItemType_Vehicle:
                iTableID = (int)TableContainer.TableObject.VehicleItemTable;
                break;
        }

        sItemHead iitem = entity.Item;
        // The upper 16 bits of iItemOpt hold a second item ID. For example, 0x00050003 gives 5.
        // When combining is enabled and this ID is non-zero, the level rule comes from the item's
        // own entry and the gender and mentor rules from the entry of that second ID.
        int iMixid = ((iitem.iItemOpt >> 16) & 0x0000ffff);
        if (localized.combine == eCombine.eUse && iMixid > 0)
        {
            callEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(callEvent, iTableID, 0, entity.Item.iItemTableID);

            ItemElement stepele = (ItemElement)callEvent[0];

            callEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(callEvent, iTableID, 0, iMixid);

            ItemElement mixele = (ItemElement)callEvent[0];

            Logger.Log("statele.m_iMinreqlev " + stepele.m_iMinReqLev + "");

            if ((stepele == null) || (mixele == null))
            {
                Logger.Log("non Data");
            }
            else
            {
                if (stepele.m_iMinReqLev > bagicstatus.iLevel)
                    iEquipType = 1;
                if (mixele.m_iReqSex != (int)eGender.NONE && mixele.m_iReqSex != status.iGender)
                    iEquipType = 2;
                if (mixele.m_iMentor != 0 && mixele.m_iMentor != ownstatus.iGuide)
                    iEquipType = 3;
                if (iserial.IsPremiumMemberItem() && UserContainer.GetPlayerContainer().IsFreePlayer())
                    iEquipType = 4;
            }
        }
        else
        {
            callEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(callEvent, iTableID, 0, entity.Item.iItemTableID);	// Payload

            ItemElement fitemEle = (ItemElement)callEvent[0];

            if (fitemEle == null)
            {
                Logger.Log("non Data");
            }
            else
            {
                if (fitemEle.m_iMinReqLev > bagicstatus.iLevel)
                    iEquipType = 1;
                if (fitemEle.m_iReqSex != (int)eGender.NONE && fitemEle.m_iReqSex != status.iGender)
                    iEquipType = 2;
                if (fitemEle.m_iMentor != 0 && fitemEle.m_iMentor != ownstatus.iGuide)
                    iEquipType = 3;
                if (iserial.IsPremiumMemberItem() && UserContainer.GetPlayerContainer().IsFreePlayer())
                    iEquipType = 4;
            }
        }

		// Only entities with slot type 1 send a request; a passing entity of any other slot type
		// does nothing.
		if( iEquipType == 0 )
		{
			if( entity.SlotType == 1 )
			{
				sP_CL2FE_REQ_ITEM_MOVE move;

				move.eFrom = eItemLocation.eIL_Inven;
				move.eTo = eItemLocation.eIL_Equip;			
				move.iFromSlotNum = entity.Colum;
				
				// Add conditional to keep left/right footstep depths from clashing

				if (EquipPos == (int)csDefines.EQUIP_SLOT_HAND_EX && entity.Item.iItemType == (int)InventoryManagerScript.sItemType.eItemType_Hand)
				{
					// A hand item dropped on the extra hand slot goes there, a vehicle always goes
					// to the vehicle slot, and any other item goes to the equip slot whose number
					// equals its item type.
					move.iToSlotNum = (int)csDefines.EQUIP_SLOT_HAND_EX;
				}
				else if (entity.Item.iItemType == (int)InventoryManagerScript.sItemType.eItemType_Vehicle)
				{
					move.iToSlotNum = (int)csDefines.EQUIP_SLOT_VEHICLE;
				}
				else
				{
					move.iToSlotNum = entity.Item.iItemType;
				}
		
				if((move.eFrom == move.eTo) && (move.iFromSlotNum == move.iToSlotNum))
					return;
				
				Logger.Log("Equip succ");
				cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_MOVE)), (uint)csDefines.P_CL2FE_REQ_ITEM_MOVE, move);
			}
		}
		else
		{
			Logger.Log("Equip fail");
			cnSystemMessageElement msg = null;
			// Code 2 chooses its message by the player's own gender; the other codes map to one
			// message each.
			switch(iEquipType)
			{
				case 1:
	                msg = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 17);
					break;
				case 2:
					if (status.iGender == (int)eGender.MALE)
	                    msg = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 133);
					else
	                    msg = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 134);
					break;
				case 3:
	                msg = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 92);
					break;
				case 4:
					msg = cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_FaileOk, this.gameObject, "", "", "Premium member items may only be equipped by premium members.");
					break;
				default:
					break;
			}
			// The box shows the icon of the item that failed.
			if (msg != null)
				msg.IconTexture = entity.pIconImage;
		}
    }

    /// <summary>
    /// Entry point of the screen. It caches the player's status components that EquipItem and
    /// UseItem read later, saves the cursor lock so Exit can restore it, and wires the close and
    /// help handlers, after removing any copies an earlier opening left.
    /// </summary>
    public void SetEquipMode(cnEvent recEvent)
    {
        cnEvent mycn = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
        cnEvent.SendEvent(mycn);

        Transform player = (Transform)mycn[0];
        ownstatus = (cnOwnAvatarStatus)player.GetComponent(typeof(cnOwnAvatarStatus));
		status = (cnAvatarStatus)player.GetComponent(typeof(cnAvatarStatus));
        bagicstatus = (Status)player.GetComponent(typeof(Status));
        bOldLockCursor = Screen.lockCursor;
        Screen.lockCursor = false;

        Send(false);
        
        SoundUtil.PlayUIModeSound();

        // Kept for ClickHelp; the same value picks the GUI setup below.
        iInvenMode = (int)recEvent[0];
        pDelScroll = new delScroll(inventoryTab.Scroll);
        inventoryTab.closeDialog -= CloseDlg;
        inventoryTab.clickHelp -= ClickHelp;

        // Item and nano book modes open the same equip GUI and differ only in the starting tab.
        // Nano tuner mode opens the nano machine GUI with the transform from index 1. Nano manager
        // mode wires no handlers and shows no windows.
        switch ((eInvenMode)recEvent[0])
        {
			case eInvenMode.eInvenMode_Item:
				mycn = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
				cnEvent.SendEvent(mycn, (int)GUIMode.eGui_Equip);

				//카메라를 셋팅하며 켜질 GUI를 지정.
				inventoryTab.closeDialog += CloseDlg;
				inventoryTab.clickHelp += ClickHelp;
				inventoryTab.ActiveInventoryTab = 0;
				inventoryTab.ShowWindow();
				avatarTab.ShowWindow();
				equipmentTab.ShowWindow();
				break;
			case eInvenMode.eInvenMode_NanoBook:
				mycn = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
				cnEvent.SendEvent(mycn, (int)GUIMode.eGui_Equip);

				//카메라를 셋팅하며 켜질 GUI를 지정.
				inventoryTab.closeDialog += CloseDlg;
				inventoryTab.clickHelp += ClickHelp;
				inventoryTab.ActiveInventoryTab = 1;
				inventoryTab.ShowWindow();
				avatarTab.ShowWindow();
				equipmentTab.ShowWindow();
				break;
			case eInvenMode.eInvenMode_NanoManager:
				break;
			case eInvenMode.eInvenMode_NanoTuner:
				mycn = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
				cnEvent.SendEvent(mycn, (int)GUIMode.eGui_NanoMachine, (Transform)recEvent[1]);

				//카메라를 셋팅하며 켜질 GUI를 지정.
				inventoryTab.closeDialog += CloseDlg;
				inventoryTab.clickHelp += ClickHelp;
				inventoryTab.ActiveInventoryTab = 1;
				inventoryTab.ShowWindow();
				avatarTab.ShowWindow();
				equipmentTab.ShowWindow();
				break;
			default:
				break;
        }
		recEvent.iReturn = 1;
    }

	/// <summary>
	/// Uses the inventory item in the slot given by index 0. For general items, index 1 is the
	/// nano-use flag and index 2 the nano slot. Chests send an open request; general items are
	/// looked up in the general item table and split by their general type.
	/// </summary>
	public void UseItem(cnEvent recEvent)
	{
		Logger.Log("CnEquip.UseItem called.");

		cnEvent cMyEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
		
		// The slot entity is fetched from location 1, with the inventory slot number from the
		// event.
		cnEvent.SendEvent(cMyEvent, 1, 0, (int)recEvent[0]);

		OCSlotEntity slotEntity = (OCSlotEntity)cMyEvent[0];

        Logger.Log("Using item type: " + slotEntity.Item.iItemType.ToString());

        if (slotEntity.Item.iItemType == (int)InventoryManagerScript.sItemType.eItemType_Chest)
		{
			sP_CL2FE_REQ_ITEM_CHEST_OPEN Data = new sP_CL2FE_REQ_ITEM_CHEST_OPEN();

			Data.iSlotNum = (int)recEvent[0];
			Data.ChestItem.iID = (short)slotEntity.Item.iItemTableID;
			Data.ChestItem.iOpt = (int)slotEntity.Item.iItemOpt;
			Data.ChestItem.iType = (short)slotEntity.Item.iItemType;
			Data.ChestItem.iTimeLimit = 0; // not limit

			Data.eIL = eItemLocation.eIL_Inven;

			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_CHEST_OPEN)), (uint)csDefines.P_CL2FE_REQ_ITEM_CHEST_OPEN, Data);
			Send(true);
        }
        else if (slotEntity.Item.iItemType == (int)InventoryManagerScript.sItemType.eItemType_General)
        {
            int iUseNano = (int)recEvent[1];

			cnEvent ItemChk = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);

			cnEvent.SendEvent(ItemChk, (int)TableContainer.TableObject.GeneralItemTable, 0, (int)slotEntity.Item.iItemTableID);

            GeneralItemElement element = (GeneralItemElement)ItemChk[0];

			Logger.Log("General element is" + element.m_iItemName + ".");

            if (element != null)
            {
				// Boost containers and potions are sent as a plain use with nano slot 0, and the
				// screen waits for the reply.
				if (element.m_iItemType == (int)eGIType.eGI_BoostContainerRace || element.m_iItemType == (int)eGIType.eGI_BoostContainerQuest || element.m_iItemType == (int)eGIType.eGI_Potion || element.m_iItemType == (int)eGIType.eGI_BoostContainerAll)
				{
					Logger.Log("sP_CL2FE_REQ_ITEM_USE allocated for a boost container.");

					sP_CL2FE_REQ_ITEM_USE Data;
					Data.eIL = eItemLocation.eIL_Inven;
					Logger.Log("Using inventory slot number: " + (int)recEvent[0]);
					Data.iSlotNum = (int)recEvent[0];
					Data.iNanoSlot = 0;

					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_USE)), (uint)csDefines.P_CL2FE_REQ_ITEM_USE, Data);
					Send(true);

					Logger.Log("sP_CL2FE_REQ_ITEM_USE for boost container has been sent to the server.");
				}
				else if (element != null && element.m_iItemType == (int)eGIType.eGI_Store)
				{
					Logger.Log("Element is not null and is a store type.");

					cnEvent callEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
					cnEvent.SendEvent(callEvent);
					Vector3 vPlayerPos = ((Transform)callEvent[0]).position;

					// Storage (shop) items need a map outside the instances and the training
					// grounds, a player standing on the ground, and no other store nearby.
					if( ownstatus.bInsMap )
					{
						cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, "There is not enough space to open a store here.");

						return;
					}
					else if (!UserContainer.IsInTrainingGrounds()
						&& Mathf.Abs(vPlayerPos.y - MapAttributeTable.GetHeight(vPlayerPos)) < 0.5f)	// AmIOnGround
					{
						callEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SearchStore);
						cnEvent.SendEvent(callEvent, vPlayerPos);

						IEnumerator iter = callEvent.ValueList.GetEnumerator();
						while (iter.MoveNext() == true)
						{
							Transform target = (Transform)iter.Current;
							Status status = (Status)target.GetComponent(typeof(Status));

							// [Warning] sqrMagnitude return squre of magnitude.
							Vector3 dist = status.transform.position - vPlayerPos;
							// Because sqrMagnitude is compared with 1, a store counts as too close
							// within one unit. For example, an offset of (0.6, 0, 0.6) gives 0.72
							// and blocks opening.
							if (dist.sqrMagnitude < 1) // magnitude < 1
							{
								cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, "Another store is already open here.");
								return;
							}
						}

						// Exit runs first: it returns to the game mode, and the store mode opens
						// after it.
						Exit();

						cnEvent mycn;
						mycn = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
						mycn[0] = (int)eGameMode.UserStore;
						cnEvent.SendEvent(mycn);

						// Check Tuto Event
						cnFirstUseSysManager.CheckCondition(30);

						// The player's own store opens on the inventory slot of the item that
						// opens it.
						mycn = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnStore.FuncType.InitMode);
						cnEvent.SendEvent(mycn, (int)cnStore.eStoreMode.eMyStore, slotEntity.Colum);
					}
					else
					{
						cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, "Can't open store area. " + MapAttributeTable.GetAttributes(vPlayerPos) + " " + vPlayerPos.y + " " + MapAttributeTable.GetHeight(vPlayerPos));
					}

				}
				else
				{
					Logger.Log("sP_CL2FE_REQ_ITEM_USE allocated for itemID < boost.");

					sP_CL2FE_REQ_ITEM_USE Data;
					Data.eIL = eItemLocation.eIL_Inven;
					Data.iSlotNum = (int)recEvent[0];
					// When a nano is chosen, the stim pack attribute must equal the nano's style
					// plus one. For example, a style 0 nano needs attribute 1; a mismatch shows a
					// message and sends nothing.
					if(iUseNano > 0) {
						int slotnum = (int)recEvent[2];
						ItemChk = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
						cnEvent.SendEvent(ItemChk, (int)TableContainer.TableObject.NanoTable, 0, ownstatus.iNanoSlot[slotnum]);
						NanoElement element2 = (NanoElement)ItemChk[0];
						if (element != null && element2 != null && element.m_iStimPackAttri != (element2.m_iStyle+1))
						{
		                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, this.gameObject, "", "", "This stim pack does not suit the type of that nano.");
							return;
						}
						Data.iNanoSlot = (short)slotnum;
					}
					else {
						// The cash item checks apply only when that feature is enabled. A stim
						// pack on cooldown posts a chat message and stops.
						if (localized.cashitem == eUseCashItem.eUse)
						{
							if(element.m_iItemType == (int)eGIType.eGI_StimPak)
							{
								if( GameCondition.IsItemCoolTime(element.m_iLinkSkill) == true )
								{
									ItemChk = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
									cnEvent.SendEvent(ItemChk, TableContainer.TableObject.MessageTable);
									MessageTableScript messageTable = (MessageTableScript)ItemChk[0];

									CnGuiChat.AddEventString(4, ((MessageElement)messageTable.GetAt(0, 239)).m_szString);
									return;
								}
							}
							else if(element.m_iItemType == (int)eGIType.eGL_RemoteWarp)
							{
								cnEvent mycn = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
								cnEvent.SendEvent(mycn);

								Transform player = (Transform)mycn[0];
								cnAvatarThirdPersonMove move = (cnAvatarThirdPersonMove)player.GetComponent(typeof(cnAvatarThirdPersonMove));

								// A remote warp needs the player out of combat and not on a
								// broomstick, and not in a task war or an instance map. It then
								// leaves this screen, sets the teleport condition and sends the
								// use request without marking the screen busy.
								if (!GameCondition.IsEventCondition(eCondition.eC_Combat) && move.MoveTYPE != cnAvatarStatus.MoveType.BroomStick)
								{
									if( GameCondition.IsEventCondition(eCondition.eC_TaskWarPVP) == true )
									{
										cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, this.gameObject, "", "", "This cannot be used during a task war.");
										return;
									}

									cnOwnAvatarStatus ownstatus = (cnOwnAvatarStatus)player.GetComponent(typeof(cnOwnAvatarStatus));
									if( ownstatus.bInsMap == true )	// TIMING WARNING
									{
										cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, this.gameObject, "", "", "A random warp cannot be used here.");
										return;
									}

									Exit();

									GameCondition.SetGameCondition(eCondition.eC_Teleport, true);

									// The server moves the player when the warp item is used.
									Data.iNanoSlot = 0;
									cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_USE)), (uint)csDefines.P_CL2FE_REQ_ITEM_USE, Data);
								}
								// The warp branch returns whether or not the request went out, so
								// it never reaches the shared send below or sets iReturn.
								return;
							}
						}
						Data.iNanoSlot = 0;
					}
						
					// Shared send for the remaining general items, marking the screen busy until
					// the use reply arrives.
					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_USE)), (uint)csDefines.P_CL2FE_REQ_ITEM_USE, Data);
					Send(true);     
					Logger.Log("sP_CL2FE_REQ_ITEM_USE sent to server.");
                }
            }
        }

        // Reached for chests, for general items that pass their checks, and for other item types
        // that send nothing; the early returns above leave iReturn unset.
        recEvent.iReturn = 1;
	} 

    /// <summary>
    /// Asks for confirmation before deleting the item in index 1. The slot is remembered until the
    /// box calls back by the name DeleteItemOk, and general items show their count from iOpt.
    /// </summary>
    public void DeleteItem(cnEvent myevent)
    {
		InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

		iDeleteItem = item.SlotID;

        cnSystemMessageElement msg = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 153, "DeleteItemOk");
        
		msg.IconTexture = item.icon;
		if (item.ItemType == InventoryManagerScript.sItemType.eItemType_General)
			msg.iDeleteNums = item.iOpt;
    }

    /// <summary>
    /// Deletes the remembered inventory slot; its reply clears the busy flag in ReceivePacket.
    /// </summary>
    private void DeleteItemOk()
    {
        sP_CL2FE_REQ_PC_ITEM_DELETE Data;

        Data.iSlotNum = iDeleteItem;
        Data.eIL = eItemLocation.eIL_Inven;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ITEM_DELETE)), (uint)csDefines.P_CL2FE_REQ_PC_ITEM_DELETE, Data);
        Send(true);
    }

    /// <summary>
    /// Only one slot is remembered, so a second delete box replaces the slot of an unanswered first
    /// one.
    /// </summary>
    int iDeleteItem;

    /// <summary>
    /// Same confirmation flow as DeleteItem, for disassembling; HammerItemOk is the callback.
    /// </summary>
    public void HammerItem(cnEvent myevent)
    {
		InventoryManagerScript.PlayerInventoryItem item = (InventoryManagerScript.PlayerInventoryItem)myevent[1];

        iHammerItem = item.SlotID;

        cnSystemMessageElement msg = cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 257, "HammerItemOk");

        msg.IconTexture = item.icon;
    }

    /// <summary>
    /// Disassembles the remembered slot; its reply clears the busy flag in ReceivePacket.
    /// </summary>
    private void HammerItemOk()
    {
        
        sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM Data;

        Data.iItemSlot = iHammerItem;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_DISASSEMBLE_ITEM)), (uint)csDefines.P_CL2FE_REQ_PC_DISASSEMBLE_ITEM, Data);
        Send(true);
    }

    /// <summary>
    /// Single remembered slot for the disassemble confirmation.
    /// </summary>
    int iHammerItem;

    /// <summary>
    /// Dispatched through the SetNanoInfo entry and only refreshes the avatar panel's nano display,
    /// which Update also does every frame.
    /// </summary>
    public void SetNanoInfo(cnEvent ev)
    {
        avatarTab.SetNanoInfo();
    }

	/// <summary>
	/// Keeps this screen's flag and the three panels' flags the same, so a pending request blocks
	/// input across all of them.
	/// </summary>
	void Send(bool send)
	{
		bSend = send;
        avatarTab.bSend = send;
        inventoryTab.bSend = send;
        equipmentTab.bSend = send;
    }
    #endregion

    /// <summary>
    /// Help button handler wired in SetEquipMode; it opens the help guide with argument 0 in every
    /// mode.
    /// </summary>
    void ClickHelp()
    {
        cnEvent cMyEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);

        if (iInvenMode == (int)eInvenMode.eInvenMode_Item)
            cnEvent.SendEvent(cMyEvent, 0);
        else
            cnEvent.SendEvent(cMyEvent, 0);
    }

    #region NanoTuneAimation
    /// <summary>
    /// Created on the first tune reply and reused while it exists; Update destroys it once the
    /// post-animation timer runs out.
    /// </summary>
    public GameObject TuningNano;
    
	/// <summary>
	/// Seconds left before the tuning nano is destroyed; counts down only while bNanoSkillAnimation
	/// is set.
	/// </summary>
	float fNanoSkillAnimationTimer = 0f;
	bool bNanoSkillAnimation = false;
    /// <summary>
    /// Sets up a nano object to play the tuned skill's animation. The tuned skill is matched
    /// against the nano's three tune entries to choose animation 1, 2 or 3. For example, tune
    /// entries {101,102,103} and skill 102 give 2.
    /// </summary>
    void NanoTuneAimation(sP_FE2CL_REP_NANO_TUNE_SUCC tune)
    {
        Logger.Log("NanoTuneAimation");
        sNanoInfo info;
        info = new sNanoInfo();
        info.iNanoID = tune.iNanoID;

        if (TuningNano == null)
        {
            TuningNano = new GameObject("TuningNano");
            TuningNano.AddComponent(typeof(NanoAnimation));
            TuningNano.AddComponent(typeof(NanoMoveControllerClone));
        }

        NanoAnimation ani = (NanoAnimation)TuningNano.GetComponent(typeof(NanoAnimation));
        NanoMoveControllerClone move = (NanoMoveControllerClone)TuningNano.GetComponent(typeof(NanoMoveControllerClone));

        NanoTableScript nTable = (NanoTableScript)TableContainer.GetTable((int)TableContainer.TableObject.NanoTable);

        if (nTable.m_pNanoData[tune.iNanoID].m_iTune[0] == tune.iSkillID)
            move.iStartSkillAni = 1;
        else if (nTable.m_pNanoData[tune.iNanoID].m_iTune[1] == tune.iSkillID)
            move.iStartSkillAni = 2;
        else if (nTable.m_pNanoData[tune.iNanoID].m_iTune[2] == tune.iSkillID)
            move.iStartSkillAni = 3;

        move.SetType(info);
        TuningNano.transform.position = new Vector3(0.0f, 0.0f, -2400.0f);

		// Passes the nano's transform to the avatar panel's tuning camera and turns on the panel's
		// tuning animation state.
		avatarTab.cmNanoTuningAnimation.SendMessage("SetAvatar", TuningNano.transform);
        avatarTab.bNanoTuningAnimation = true;
    }

    /// <summary>
    /// Event handler for the end of the tuning animation; it starts the one second countdown that
    /// Update uses to remove the nano object.
    /// </summary>
    private void ReceiveNanoAniEnd(cnEvent myevent)
    {
        Logger.Log("ReceiveNanoAniEnd");
        bNanoSkillAnimation = true;
		fNanoSkillAnimationTimer = 1f;
    }
	#endregion
}
