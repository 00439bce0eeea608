/*
 * Item detail popups drawn with Unity's immediate-mode GUI. Each GUI pass, TuringPopup.DrawPopup
 * swaps in its skin and opens a group at the window rect. Inside it draws the icon, name and
 * description, then the overridable DrawInfoBlock, then UpdateBut. UpdateBut picks the action
 * buttons from the clicked item's type, the popup type, the UI mode and the in/out direction held
 * by the base popup. A click becomes a cnEvent to the main frame or user manager, or a call on the
 * InventoryManagerScript, after which the popup hides itself. ShowPopup must run before DrawPopup
 * because it fills info and script, and BoosterPopup replaces the info block with boost
 * statistics.
 */
using UnityEngine;

public class TuringPopup : BagicPopup {
	
	public GUISkin skin;
	
	protected Rect rectWindow;
			
	protected	int			infoBlockStart;
	protected int			infoBlockEnd;
	
	public	Rect		rectIcon;
	public	Rect		rectName;
	public	Rect		rectLevel;
	public	Rect		rectComment;
	public	Rect		rectClose;
	public	Rect		rectTrashBut;
	public	Rect		rectEquipBut;	
	public	Rect		rectActivateBut;
	public	Rect		rectBankBut;
	
	public	Vector2		vecInPos;
	public	Vector2		vecOutPos;
	
	public GUIStyle window;
	
	protected GUIStyle close;
	/// <summary>
	/// Style for the trash buttons; DrawPopup reloads it from the skin's "trashbut" style on every
	/// pass.
	/// </summary>
	protected GUIStyle adf;
	protected GUIStyle leftLabel;
	
	/// <summary>
	/// Filled by ShowPopup; DrawPopup reads Icon, Name and Description, and BoosterPopup also reads
	/// TypeName and Trade.
	/// </summary>
	protected cnItemDisplayInfo info;
	
	/// <summary>
	/// Taken from index 2 of the extra ShowPopup arguments; UpdateBut uses it for the quick-use
	/// check, the confirm dialog and enchant or combi attach and detach.
	/// </summary>
	private InventoryManagerScript script;
	
	/// <summary>
	/// Only read in the enchant popup: 1 shows a disabled USE ITEM button, 2 attaches to the weapon
	/// raw slot, 3 to the armor raw slot, and any other value shows no button.
	/// </summary>
	public  int iEnchantCode;
	/// <summary>
	/// When set to one of the four boost container types, UpdateBut shows only Activate and trash
	/// and returns early.
	/// </summary>
	public GeneralItemElement generalItem;

	/// <summary>
	/// Main-frame SEND_TO_ELEMENT event with code 2, carrying the clicked slot and the use option;
	/// every caller here passes 0.
	/// </summary>
	private void SendUse( int iUseOpt )
	{
		Logger.Log("SendUse slot " + mClickItem.SlotID);
 		cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);
		cnEvent.SendEvent(ev, mClickItem.SlotID, iUseOpt);
	}
	
	/// <summary>
	/// Runs inside DrawPopup's group, so every rect is relative to the window. GUI.Button returns
	/// true only on the pass that registers the click, so each branch both draws its button and
	/// acts on it.
	/// </summary>
	private void UpdateBut()
	{
		if ( GUI.Button( rectClose, "", close ) )
				PopupControll.HidePopup( this );
				
		if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
		{
			// Saved so the quick-use gate below can be undone; it is restored at the end of the
			// general branch, or before the trash button on the boost path.
			bool bState = GUI.enabled;
			// Disables every button drawn after this in the general-item branch. The close button
			// was already drawn, so it stays usable.
			if (!script.EnableQuickUse((int)mClickItem.ItemType, mClickItem.iID))
				GUI.enabled = false;

			if (generalItem != null)
			{
				if (generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerDrop ||
					generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerRace ||
					generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerQuest ||
					generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerAll)
				{
					if ( GUI.Button( rectActivateBut, TextManager.GetStr("ACTIVATE")))
					{
						// Each single-type boost asks for confirmation only when that same boost
						// is active, while the All container asks when any of the three is active.
						// The confirm path stores the item, the text and a callback that sends use
						// 0; the popup hides at the end either way.
						if (UserContainer.ms_userContainer.IsQuestBoostActive() && generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerQuest)
						{
							script.mConfirmItem = mClickItem;
							script.ConfirmDialogText = "You already have a Quest Boost active. Would you like to overwrite it?";
							script.ConfirmCallback = () => { SendUse(0); };
							script.PopupWindow(InventoryManagerScript.sWindowType.eWindowType_UseConfirm);
						}
						else if (UserContainer.ms_userContainer.IsDropBoostActive() && generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerDrop)
						{
							script.mConfirmItem = mClickItem;
							script.ConfirmDialogText = "You already have a Drop Boost active. Would you like to overwrite it?";
							script.ConfirmCallback = () => { SendUse(0); };
							script.PopupWindow(InventoryManagerScript.sWindowType.eWindowType_UseConfirm);
						}
						else if (UserContainer.ms_userContainer.IsRaceBoostActive() && generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerRace)
						{
							script.mConfirmItem = mClickItem;
							script.ConfirmDialogText = "You already have a Race Boost active. Would you like to overwrite it?";
							script.ConfirmCallback = () => { SendUse(0); };
							script.PopupWindow(InventoryManagerScript.sWindowType.eWindowType_UseConfirm);
						}
						else if (generalItem.m_iItemType == (int)eGIType.eGI_BoostContainerAll &&
									(UserContainer.ms_userContainer.IsQuestBoostActive() || 
										UserContainer.ms_userContainer.IsDropBoostActive() ||
										UserContainer.ms_userContainer.IsRaceBoostActive()))
						{
							script.mConfirmItem = mClickItem;
							script.ConfirmDialogText = "You already have one or more boosts active. Are you sure you want to overwrite them?";
							script.ConfirmCallback = () => { SendUse(0); };
							script.PopupWindow(InventoryManagerScript.sWindowType.eWindowType_UseConfirm);
						}
						else
						{
							SendUse(0);	
						}							
						PopupControll.HidePopup(this);
					}
					// Restoring here keeps the trash button clickable even when quick use was
					// refused.
					GUI.enabled = bState;							
					if ( GUI.Button( rectTrashBut, "", adf ) )
					{
						// Deletion is sent as a call-func event naming "DeleteItem" together with
						// the item.
						cnEvent	ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
						cnEvent.SendEvent( ev, "DeleteItem", mClickItem );
						PopupControll.HidePopup(this);									
						SoundUtil.ButtonSound();
					}		
					// Skips the popup-type buttons below; the enabled state was already restored
					// above.
					return;
				}
			}

			if (popupType == (int) cnItemDisplayInfo.PopupType.eMyInventory)
			{
				if ( GUI.Button( rectEquipBut, TextManager.GetStr("USE ITEM")))
				{
					this.SendUse(0);					
					PopupControll.HidePopup(this);
				}
			}
			else if ( popupType == (int) cnItemDisplayInfo.PopupType.eMyBank)
			{
				// A bank user-store slot offers UNREGIST (code 3 with the bank slot id); a store
				// slot offers BUY ITEM (code 4 with the bank slot id and iTaros).
				if (mClickItem.iSlotType == (int)eSlotType.eSlotType_UserStore)
				{
					if (GUI.Button( rectEquipBut, TextManager.GetStr("UNREGIST")))
					{
						cnEvent	ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 3);
						cnEvent.SendEvent(ev, mClickItem.BankSlotID);
						PopupControll.HidePopup(this);
					}
				}				
				else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Store)
				{
					if ( GUI.Button( rectEquipBut, TextManager.GetStr("BUY ITEM") ) )
					{
						cnEvent	ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 4);
						cnEvent.SendEvent(ev, mClickItem.BankSlotID, mClickItem.iTaros);
						PopupControll.HidePopup(this);
					}
				}				
			}			
			else if ( popupType == (int) cnItemDisplayInfo.PopupType.eEnchant)
			{
				if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Inventory)
				{
					if (iEnchantCode == 1)
					{
						// With enabled forced false the button is drawn but cannot be pressed; the
						// earlier state is put back right after.
						bool bEnchantState=GUI.enabled;
						GUI.enabled = false;
						if ( GUI.Button( rectEquipBut, TextManager.GetStr("USE ITEM")))
						{	
							script.AttachEnchantItem(mClickItem, (int)eSlotType.eSlotType_WpnRaw);
							PopupControll.HidePopup(this);
						}
						GUI.enabled = bEnchantState;
					}
					else if (iEnchantCode == 2)
					{
						if ( GUI.Button( rectEquipBut, TextManager.GetStr("USE ITEM")))
						{	
							script.AttachEnchantItem(mClickItem, (int)eSlotType.eSlotType_WpnRaw);
							PopupControll.HidePopup(this);
						}
					}
					else if (iEnchantCode == 3)
					{
						if ( GUI.Button( rectEquipBut, TextManager.GetStr("USE ITEM")))
						{	
							script.AttachEnchantItem(mClickItem, (int)eSlotType.eSlotType_ArmorRaw);
							PopupControll.HidePopup(this);
						}
					}
				}
				else if (mClickItem.iSlotType == (int)eSlotType.eSlotType_WpnRaw || mClickItem.iSlotType == (int)eSlotType.eSlotType_ArmorRaw)
				{
					if ( GUI.Button( rectEquipBut, TextManager.GetStr("MOVE TO MY STUFF") ) )
					{
						script.DetachEnchantItem(mClickItem, (int)eSlotType.eSlotType_WpnRaw);
						PopupControll.HidePopup(this);
					}
				}
			}
			else if (popupType == (int) cnItemDisplayInfo.PopupType.eTransform)
			{
				if (mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiLook || mClickItem.iSlotType == (int)eSlotType.eSlotType_CombiStat)
				{
					// Fixed window-local rect rather than one of the configurable rect fields.
					Rect	rect = new Rect(110,180,220,28);
					if ( GUI.Button( rect, TextManager.GetStr("MOVE TO MY STUFF") ) )
					{
						script.DetachCombiItem(mClickItem, mClickItem.iSlotType);
						PopupControll.HidePopup(this);				
					}					
				}
			}				
			GUI.enabled = bState;					
		}
		else
		{
			// The missing braces make this if guard only the trash button: it is shown in every
			// popup type except the own inventory, which draws its own trash button further down
			// when the direction is In.
			if (popupType != (int)cnItemDisplayInfo.PopupType.eMyInventory)
			if ( GUI.Button( rectTrashBut, "", adf ) )
			{
				cnEvent	ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
				cnEvent.SendEvent( ev, "DeleteItem", mClickItem );
				PopupControll.HidePopup(this);									
				SoundUtil.ButtonSound();
			}
			// Exit mode shows nothing beyond the trash button above.
			if (uiMode == (int)GUIMode.eGui_Exit)
				return;
			else if (uiMode == (int)GUIMode.eGui_Bank)
			{
				if (mInout == eInout.eIn)
				{
					if ( GUI.Button( rectBankBut, TextManager.GetStr("MOVE TO VAULT")))
					{
						SendBank();
						PopupControll.HidePopup(this);						
						SoundUtil.ButtonSound();												
					}
					if ( GUI.Button( rectTrashBut, "", adf ) )
					{
						cnEvent	ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
						cnEvent.SendEvent( ev, "DeleteItem", mClickItem );
						PopupControll.HidePopup(this);									
						SoundUtil.ButtonSound();
					}
				}
				else
				{
					// Widens the button 70 to the left so the right edge stays put: x 200 and
					// width 100 become x 130 and width 170, ending at 300 as before.
					Rect r = rectBankBut;
					r.x -= 70f;
					r.width += 70;
					if ( GUI.Button( r, TextManager.GetStr("MOVE TO MY EQUIPMENT")))
					{
						SendBank();
						PopupControll.HidePopup(this);						
						SoundUtil.ButtonSound();												
					}
				}
			}
			else if ( popupType == (int) cnItemDisplayInfo.PopupType.eMyInventory && mInout == eInout.eIn)
			{
				// Only chests are gated by quick use; any other item gets an always-enabled OPEN
				// button.
				if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
				{
					bool bState = GUI.enabled;
					if (!script.EnableQuickUse((int)mClickItem.ItemType, mClickItem.iID))
						GUI.enabled = false;
					if ( GUI.Button( rectEquipBut, TextManager.GetStr("OPEN")))
					{
						SoundUtil.Playsound("Container_Open01");
						this.SendUse(0);
						PopupControll.HidePopup(this);
					}	
					GUI.enabled = bState;
				}
				else if ( GUI.Button( rectEquipBut, TextManager.GetStr("OPEN")))
				{
					this.SendUse(0);
					PopupControll.HidePopup(this);
				}
				if ( GUI.Button( rectTrashBut, "", adf ) )
				{
					cnEvent	ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
					cnEvent.SendEvent( ev, "DeleteItem", mClickItem );
					PopupControll.HidePopup(this);									
					SoundUtil.ButtonSound();
				}
			}
			else if ( mInout == eInout.eOut)
				if ( GUI.Button( rectEquipBut, TextManager.GetStr("BUY")))
				{
					if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
						SoundUtil.Playsound("Container_Open01");
					SendBuy();
					PopupControll.HidePopup(this);
				}
						
		}
		
				
	}
	
	/// <summary>
	/// Nothing is sent when no item is clicked. Vendor slots send code 1 with id, type, 0 and time
	/// limit, and all three vendor sub-branches send the same payload. Any other slot sends code 3,
	/// where both branches are also identical.
	/// </summary>
	private void SendBuy()
	{
                if (mClickItem != null)
                {
                    if (mClickItem.iSlotType == (int)eSlotType.eSlotType_Vendor)
                    {
                        if (mClickItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Vehicle)
                        {
                            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                            cnEvent.SendEvent(ev, mClickItem.iID, (int)mClickItem.ItemType, 0, mClickItem.iTimeLimit);
                        }
                        else if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
                        {
                            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                            cnEvent.SendEvent(ev, mClickItem.iID, (int)mClickItem.ItemType, 0, mClickItem.iTimeLimit);
                        }
                        else
                        {
                            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                            cnEvent.SendEvent(ev, mClickItem.iID, (int)mClickItem.ItemType, 0, mClickItem.iTimeLimit);
                        }
                    }
                    else if (mClickItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Vehicle && mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                    {
                        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 3);
                        // The slot id goes out one higher than stored, so slot 0 is sent as 1.
                        cnEvent.SendEvent(ev, mClickItem.SlotID + 1, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.iOpt);
                    }
                    else
                    {
                        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 3);
                        cnEvent.SendEvent(ev, mClickItem.SlotID + 1, mClickItem.iID, (int)mClickItem.ItemType, mClickItem.iOpt);
                    }
                }

	}
	/// <summary>
	/// Asks the user manager (ReceiveSlot, code 6) for a free slot in the destination area, then
	/// reads the answer from ev2[0] right after the send, so it relies on the reply being written
	/// into the event during SendEvent. A negative answer shows a full-storage message and moves
	/// nothing.
	/// </summary>
	private void SendBank()
	{	
            if (mClickItem != null)
            {
                // Slot type 3 moves into area 1 and reports "Inventory is full"; every other slot
                // type is sent as coming from area 1 into area 3 and reports "Bank is full!".
                if (mClickItem.iSlotType == 3)
                {
                    cnEvent ev2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                    cnEvent.SendEvent(ev2, 1, 0);
                    int iBagSlot = (int)ev2[0];
                    if (iBagSlot < 0)
                    {
                        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "Inventory is full");
                    }
                    else
                    {
                        ev2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                        Logger.Log("click slot " + mClickItem.SlotID + " inven slot " + iBagSlot);
                        // Arguments are source area, source slot, destination area, destination
                        // slot and the item.
                        cnEvent.SendEvent(ev2, 3, mClickItem.SlotID, 1, iBagSlot, mClickItem);
                    }
                }
                else
                {
                    cnEvent ev2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
                    cnEvent.SendEvent(ev2, 3, 0);
                    int iBagSlot = (int)ev2[0];
                    if (iBagSlot < 0)
                    {
                        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "Bank is full!");
                    }
                    else
                    {
                        ev2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
                        Logger.Log("click slot " + mClickItem.SlotID + " bank slot " + iBagSlot);
                        cnEvent.SendEvent(ev2, 1, mClickItem.SlotID, 3, iBagSlot, mClickItem);
                    }
                }
            }
	}
	
	public virtual void DrawInfoBlock()
	{		
	}
	
	/// <summary>
	/// The base call runs first, then info and script are read, and rectWindow is repositioned from
	/// itself and Pos through At.
	/// </summary>
	public override void ShowPopup(int iUiMode, int iPopupType, eInout inout, Rect Pos, int iDepth, params object[] arrO)
	{
		base.ShowPopup(iUiMode, iPopupType, inout, Pos, iDepth, arrO);
		info = ItemInfo();
		script = Arg<InventoryManagerScript>(arrO, 2);
		rectWindow = At(rectWindow, Pos);
	}

	public override void DrawPopup()
	{
		// Skin and depth are set per pass; the original skin is restored after the group ends so
		// other GUI code is unaffected.
		GUI.depth = depth;
		GUISkin	oldSkin = GUI.skin;
		GUI.skin = skin;
		adf= skin.GetStyle("trashbut");
		GUI.BeginGroup(rectWindow,window);
		GUI.Label(rectIcon, info.Icon);
		GUI.Label(rectName, info.Name);
		// Description is tinted cyan, then the color is reset to white so the info block and
		// buttons start untinted.
		Color	cg = new Color(0.21f, 1 , 1);
		GUI.color = cg;
		GUI.Label(rectComment, info.Description, leftLabel);
		GUI.color = Color.white;
		// Drawn before the buttons and inside the group, so subclass rects are window-relative
		// too.
		DrawInfoBlock();
		UpdateBut();
		GUI.EndGroup();
		GUI.skin = oldSkin;	
	}
}

/// <summary>
/// Booster item popup whose info block lists the item type, three FM values, trade availability and
/// a scrollable temporary text.
/// </summary>
public class BoosterPopup : TuringPopup
{
	private 	GUIStyle 				rightLabel;
	private 	GUIStyle 				centerLabel;
	private 	GUIStyle 				ybigLabel;

	private		string					raceBoost;
	private		string					dropBoost;
	private		string					questBoost;
	private		string					naString; 

	string							temporaryText;

	private Rect					rectInfo;		
	private Rect					rectType;
	private Rect					rectTypeVal;
	private Rect					rectRace;
	private Rect					rectRaceVal;
	private Rect					rectDrop;
	private Rect					rectDropVal;
	private Rect					rectQuest;
	private Rect					rectQuestVal;
	private Rect					rectTrade;
	private Rect					rectTradeVal;
	private Rect					rectTempHead;
	private Rect					rectTemporaryText;
	private Rect					rectTemporaryTextInner;
	/// <summary>
	/// Same name as the inherited public field, so it hides it; TuringPopup.UpdateBut still reads
	/// the inherited one.
	/// </summary>
	public Rect						rectTrashBut;

	private GUIStyle 				Trash;	
	private Vector2 				temporaryScrollPos;

	public override void DrawInfoBlock()
	{
		GUI.color = Color.white;
		GUI.Label(rectInfo, TextManager.GetStr("INFO"));
		Color	cg = new Color(0.78f, 1 , 1);
		GUI.color = cg;
		GUI.Label(rectType, TextManager.GetStr("Type"), rightLabel);
		GUI.Label(rectRace, TextManager.GetStr("Race FM"), rightLabel);
		GUI.Label(rectDrop, TextManager.GetStr("Monster FM"), rightLabel);
		GUI.Label(rectQuest, TextManager.GetStr("Mission FM"), rightLabel);
		GUI.Label (rectTrade, TextManager.GetStr("Trade Availability"), rightLabel);

		GUI.Label(rectTempHead, TextManager.GetStr("TEMPORARY"));
		GUI.color = Color.white;
		GUI.Label(rectTypeVal, info.TypeName, centerLabel);
		// A value equal to naString is drawn in blue as it is; any other value is replaced with
		// "150" and drawn white. The field itself is overwritten, so from then on it stays "150"
		// on every pass.
		if(raceBoost == naString)
		{
			GUI.color = Color.blue;
		}
		else
		{
			GUI.color = Color.white;
			raceBoost = "150";
		}
		GUI.Label(rectRaceVal, raceBoost, centerLabel);
		if(dropBoost == naString)
		{
			GUI.color = Color.blue;
		}
		else
		{
			GUI.color = Color.white;
			dropBoost = "150";
		}
		GUI.Label(rectDropVal, dropBoost, centerLabel);
		if(questBoost == naString)
		{
			GUI.color = Color.blue;
		}
		else
		{
			GUI.color = Color.white;
			questBoost = "150";
		}
		GUI.Label(rectQuestVal, questBoost, centerLabel);
		// Compared with the localized "Not tradable" text: a match is drawn red, anything else
		// green.
		if (info.Trade == TextManager.GetStr("Not tradable"))
		{
			GUI.color = Color.red;	
		}
		else
		{
			GUI.color = Color.green;
		}
		GUI.Label (rectTradeVal, info.Trade, centerLabel);
		GUI.color = Color.white;
		// The scroll position lives in a field so it survives between GUI passes; the inner rect
		// sets the content size, and both false flags leave the scrollbars to appear only when
		// needed.
		temporaryScrollPos = GUI.BeginScrollView(rectTemporaryText, temporaryScrollPos, rectTemporaryTextInner, false, false);
		GUI.Label (rectTemporaryTextInner, temporaryText, ybigLabel);
		GUI.EndScrollView();
	}
}
