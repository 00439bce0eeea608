/*
 * Shows one item's details together with either a nano-gum panel or an amount keypad, and turns
 * the confirm button into the action for the current popup type: delete, email attach or accept,
 * trade, vendor buy or sell, or store listing. ShowPopup must run before DrawPopup. It fetches the
 * item info, sets both the starting and the maximum amount to the clicked item's iOpt, allocates
 * the rect and style arrays and lays out the window. Each DrawPopup call draws the header and then
 * DrawNanogum or DrawStack. Keypad presses go through CacuNums, and the confirm buttons send
 * cnEvent requests (through SendBuy and SendSell for vendors) and usually hide the popup. A store
 * listing takes two confirms, with bStoreUP, StoreItemNums and StoreSlot carrying the first step's
 * values into the second.
 */
using UnityEngine;

public class GumPopup : BagicPopup
{
	private Rect rectWindow;
	private GUIStyle dlgBack;
	private Texture itemIcon;
	private GUISkin skin;
	private GUIStyle close;
	private GUIStyle centerLabel;
	private GUIStyle rightLabel;

	/////for nanogum
	
	public Rect rectIcon;
	public Rect rectName;
	public Rect rectLevel;
	public Rect rectComment;
	public Rect rectClose;


	/// <summary>
	/// Chosen once per ShowPopup, and used by DrawPopup to pick between DrawNanogum and DrawStack.
	/// </summary>
	bool bDrawStack = false;

	public Vector2 vecInPos;
	public Vector2 vecOutPos;
	
	public Rect rectTrashBut;
	/// <summary>
	/// Stays true until the first digit press after ShowPopup, so that press replaces the prefilled
	/// amount instead of appending to it.
	/// </summary>
	bool bFirst = true;


	///for stroe
	GUIStyle Trash;
	public Rect[] rectNanoIcon;
	public Rect[] rectNanoGumBut;
	
	/// <summary>
	/// The store listing runs in two steps. This becomes true once the item count has been accepted
	/// and the keypad is reused for the price.
	/// </summary>
	bool bStoreUP = false;
	InventoryManagerScript.PlayerInventoryItem StoreItem;
	/// <summary>
	/// The count and the store slot remembered from the first store step, to be sent with the price
	/// in the second.
	/// </summary>
	int StoreItemNums;
	int StoreSlot;

	Texture[] nanoIcon;
	cnItemDisplayInfo info;


	GUIStyle nanoBoxStyle;
	cnOwnAvatarStatus ownStatus;


	public Rect[] rectCacuBut;
	public Rect rectValueType;   //Amount 字段
	public Rect rectCacuWindow;  //不包含 > Amount 的数量块
	public Rect rectCacuValRect; //数量闪动的块
	public Rect rectCacuEnter;
	public Rect rectUnRegEnter;
	private GUIStyle cacuTexture;
	private GUIStyle[] butstyle;

	private long iMaxNums;
	private long iCacuNums;

	/// <summary>
	/// Clears the amount on -1. Otherwise it appends the digit, except that the first digit after
	/// ShowPopup starts from 0. With a prefilled maximum of 20, pressing 5 gives 5, then pressing 3
	/// gives 53, which is clamped to 20.
	/// </summary>
	void CacuNums( int i)
	{
		if(i == -1)
		{
			iCacuNums = 0;
			return ;
		}

		if(bFirst)
		{
			iCacuNums = 0;
			bFirst = false;
		}
		iCacuNums *= 10;
		iCacuNums += i;
		if(iCacuNums > iMaxNums)
			iCacuNums = iMaxNums;
	}

	//参数
    //iUseOpt : 功能Index
    //iNanoSlot : 丢的栏位
	void SendUse(int iUseOpt, int iNanoSlot)
	{
		// Sends a UseItem request for the clicked item's slot. DrawNanogum passes the item's
		// stim-pack attribute and the index of the chosen nano.
		Logger.Log("SendUse slot " + mClickItem.SlotID);
		cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT,(int)CnEquip.FuncType.UseItem);
		cnEvent.SendEvent(NormalEvent, mClickItem.SlotID, iUseOpt,iNanoSlot);
	}
	
	/// <summary>
	/// Looks up the clicked item in the general item table and the nano in the player's nano slot i
	/// in the nano table. The gum fits if its attribute is 4 or equals the nano's style plus 1, so
	/// a style 0 nano takes attribute 1. Both lookups run on every draw for each nano that has an
	/// icon.
	/// </summary>
	bool EnableGum(int i)
	{
		/////find info
		
		cnEvent ei = new cnEvent((int)cnEvent.ManagerType.TableManager,
		                         (int)TableContainer.FuncType.GetTableData);
		cnEvent.SendEvent(ei, (int)TableContainer.TableObject.GeneralItemTable, 0, mClickItem.iID);  
		GeneralItemElement geitem = (GeneralItemElement)( ei[0] );
		
		ei = new cnEvent((int)cnEvent.ManagerType.TableManager,
		                 (int)TableContainer.FuncType.GetTableData);
		cnEvent.SendEvent(ei, (int)TableContainer.TableObject.NanoTable, 0, ownStatus.iNanoSlot[i]); 
		NanoElement nanoele = (NanoElement)( ei[0] );

		if( geitem.m_iStimPackAttri == 4 ||
		    geitem.m_iStimPackAttri == nanoele.m_iStyle +1 )
		{
			return true;
		}
		else
			return false;
		
		
	}
	void DrawNanogum()
	{
		int iimag=0;
		for( iimag = 0 ; iimag < 3 ; iimag++ )
		{
			// All three boxes are drawn, and an icon is laid over a box only when that slot has
			// one.
			GUI.Label(rectNanoIcon[iimag], "", nanoBoxStyle);



			if(nanoIcon[iimag]!= null)
			{
				GUI.DrawTexture (rectNanoIcon[iimag], nanoIcon [iimag]);
			}

						
		}

		int ibut = 0;
		for( ibut = 0 ; ibut < 3 ; ibut++ )
		{ 

			if(nanoIcon[ibut]!= null)
			{
				// A fitting gum gets a working GIVE button. An unfitting one gets a button drawn
				// at 30% opacity whose click is ignored.
				if(EnableGum(ibut))
				{
					if(GUI.Button (rectNanoGumBut[ibut], TextManager.GetStr("GIVE")))
					{
						/////find info

						cnEvent ev = new cnEvent((int)cnEvent.ManagerType.User,
						                         (int)UserContainer.FuncType.ReceiveSlot,
						                         0);
						// Reads the slot entity back from the user data to get its item table id,
						// then reads the item's stim-pack attribute, which is sent as the use
						// option.
						cnEvent.SendEvent(ev, 1  , 0 , mClickItem.SlotID);  
						OCSlotEntity entity = (OCSlotEntity)(  ev[0] );
						
						ev = new cnEvent( (int)cnEvent.ManagerType.TableManager,
						                  (int)TableContainer.FuncType.GetTableData  );
						cnEvent.SendEvent(ev, (int)TableContainer.TableObject.GeneralItemTable , 0 , entity.Item.iItemTableID );      
						GeneralItemElement geitem = (GeneralItemElement)( ev[0] );

						SendUse(geitem.m_iStimPackAttri, ibut);
						PopupControll.HidePopup(this);
						SoundUtil.ButtonSound();
					}
				}
				else
				{
					Color color = new Color(1f,1f,1f,0.3f);
					GUI.color = color;
					GUI.Button (rectNanoGumBut[ibut], TextManager.GetStr("GIVE"));
					// Resets the colour so later controls are not faded.
					GUI.color = Color.white;
				}

			}
		}
		ePopupType ePopup = (ePopupType)popupType;
		
		switch(ePopup)
		{
		case ePopupType.eEquip:
			
			// In eEquip the panel also offers DELETE, which only acts in equip GUI mode and hands
			// the clicked item to DeleteItem.
			if(GUI.Button(rectCacuEnter, TextManager.GetStr("DELETE"), skin.GetStyle("RedButton")))
			{
				if(uiMode == (int)GUIMode.eGui_Equip)
				{
					cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
					cnEvent.SendEvent(NormalEvent, "DeleteItem", mClickItem);
					PopupControll.HidePopup(this);
				}
			}
			
			break;
			
		}

	}

	void SendBuy()
	{
		// Nothing is sent without a clicked item.
		if(mClickItem != null)
		{
			// For an item in a vendor slot, items whose type comes before General are bought with
			// count 0. General items are bought with the typed amount, and only when it is above
			// 0.
			if(mClickItem.iSlotType == (int)eSlotType.eSlotType_Vendor)
			{
				if(mClickItem.ItemType < InventoryManagerScript.sItemType.eItemType_General) 
				{
					cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT,
					                                  (int)cnVendor.FuncType.Buy);
					cnEvent.SendEvent(NormalEvent, mClickItem.iID,
					                  (int)mClickItem.ItemType,
					                  0,
					                  mClickItem.iTimeLimit);
				}
				else
				{
					if(iCacuNums > 0){
						cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
						                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
						                                  (int)cnVendor.FuncType.Buy
						                                  );
						cnEvent.SendEvent(NormalEvent,  mClickItem.iID,  (int)mClickItem.ItemType, (int)iCacuNums,
						                  mClickItem.iTimeLimit);
					}
				}
			}
			
			else if(mClickItem.ItemType < InventoryManagerScript.sItemType.eItemType_General &&
			        mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				// Any other item is bought back through RecentBuy. Vehicles send iTimeLimit in
				// both of the last two places, while other items send iOpt and then iTimeLimit.
				cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
				                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
				                                  (int)cnVendor.FuncType.RecentBuy
				                                  );
				cnEvent.SendEvent(NormalEvent, mClickItem.SlotID,
				                  mClickItem.iID,
				                  (int)mClickItem.ItemType,
				                  mClickItem.iTimeLimit,
				                  mClickItem.iTimeLimit);
			}
			else{
				
				
				cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
				                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
				                                  (int)cnVendor.FuncType.RecentBuy
				                                  );
				cnEvent.SendEvent(NormalEvent, mClickItem.SlotID,
				                  mClickItem.iID,
				                  (int)mClickItem.ItemType,
				                  mClickItem.iOpt,
				                  mClickItem.iTimeLimit);
			}
		}
	}
	
	void SendSell()
	{
		if(mClickItem != null)
		{
			// Items whose type comes before General are sold one at a time. General items sell the
			// typed amount, and nothing is sent for 0.
			if(mClickItem.ItemType < InventoryManagerScript.sItemType.eItemType_General )
			{
				
				cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT,
				                                  (int)cnVendor.FuncType.Sell
				                                  );
				cnEvent.SendEvent(NormalEvent,  mClickItem.iID,
				                  (int)mClickItem.ItemType,
				                  mClickItem.SlotID,
				                  1);
			}
			else
			{
				if(iCacuNums > 0)
				{
					cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
					                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
					                                  (int)cnVendor.FuncType.Sell
					                                  );
					cnEvent.SendEvent(NormalEvent, mClickItem.iID,
					                  (int)mClickItem.ItemType,
					                  mClickItem.SlotID,
					                  (int)iCacuNums);
				}
			}
			
		}
	}
	
	void SendDel()
	{
		if(mClickItem != null)
		{
			// Only items in an equip slot are handed to DeleteItem.
			if(mClickItem.iSlotType == (int)eSlotType.eSlotType_Equip)
			{
				cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
				cnEvent.SendEvent(NormalEvent, "DeleteItem", mClickItem);
			}
			
		}
	}

	void DrawStack()
	{
		bool bGUIEnabled = GUI.enabled;
		// A local copy right-aligns the amount without changing the skin's shared label style.
		GUIStyle rightLabel = new GUIStyle(skin.GetStyle("label"));
		rightLabel.alignment = TextAnchor.MiddleRight;
		
		// In the store's second step, the same field asks for the price in Taros.
		if(popupType == (int)ePopupType.eStroe)
		{
			if(bStoreUP)
			{
				GUI.Label(rectValueType, TextManager.GetStr("Amount Taros"), centerLabel); 
			}
			else
			{
				GUI.Label(rectValueType, TextManager.GetStr("Amount"), centerLabel); 
			}
		}
		else
		{
			GUI.Label(rectValueType, TextManager.GetStr("Amount"), centerLabel); 
			
		}
		
		// For trade, bank withdrawal and items already in a store, the keypad is disabled and the
		// amount is reset to the whole stack on every draw, so typing cannot change it.
		if(popupType == (int)ePopupType.eTrade ||
		   (popupType == (int)ePopupType.eBank && mInout == eInout.eOut) ||
		   (popupType == (int)ePopupType.eStroe && (mClickItem.iSlotType == (int)eSlotType.eSlotType_UserStore 
		                                            || mClickItem.iSlotType == (int)eSlotType.eSlotType_Store)))
		{
			GUI.enabled = false;
			iCacuNums = iMaxNums;
			
		}
		// Equip and outgoing email also lock the keypad, but they keep the current amount.
		if(popupType == (int)ePopupType.eEquip)
			GUI.enabled = false;
		if(mInout ==   eInout.eOut && popupType == (int)ePopupType.eEmail)
			GUI.enabled = false;
		
		
		GUI.BeginGroup(rectCacuWindow, cacuTexture);
		
		Color color = new Color(1,1,0);
		///计算框前景
		GUI.color = color;
		GUI.Label(rectCacuValRect, iCacuNums.ToString(), rightLabel);
		
		Color ccolor = new Color(0.8f, 1f, 1f); 
		GUI.color = ccolor;
		for( int ibut= 0 ; ibut < 10 ; ibut ++)
		{
			if(GUI.Button(rectCacuBut[ibut], ibut.ToString(), butstyle[ibut]))
			{
				string str = "Mouse_Click0";
				int iIndex = Random.Range(0,5)+1;
				SoundUtil.Playsound(str +iIndex.ToString());
				CacuNums(ibut);
			}
		}
		if(GUI.Button(rectCacuBut[10], "C" , butstyle[10]))
		{
			CacuNums( -1 );
		}
		
		GUI.Button(rectCacuBut[11],"", butstyle[11]);
		
		// Restores the caller's enabled state before the action buttons, which the checks below
		// then enable or disable for each mode.
		GUI.enabled = bGUIEnabled;
		GUI.EndGroup();        
		
		
		
		if(popupType == (int)ePopupType.eBank && mInout == eInout.eIn)
			GUI.enabled = true;
		if(popupType == (int)ePopupType.eEquip)
			GUI.enabled = false;
		if(mInout == eInout.eOut && popupType == (int)ePopupType.eEmail)
			GUI.enabled = true;
		
		ePopupType ePopup = (ePopupType)popupType;
		
		switch(ePopup)
		{
		case ePopupType.eEquip:
			
			if(GUI.Button(rectCacuEnter, TextManager.GetStr("DELETE"), skin.GetStyle("RedButton")))
			{
				if(uiMode == (int)GUIMode.eGui_Equip && iCacuNums>0)
				{
					cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC);
					cnEvent.SendEvent(NormalEvent, "DeleteItem", mClickItem);
					PopupControll.HidePopup(this);
				}
			}
			
			break;
			
		case ePopupType.eBank:
			break;

		case ePopupType.eEmail:
			// Asks the email mode which kind of mail is open. Type 0 offers ATTACH for eIn and
			// UNATTACH otherwise, and type 1 offers ACCEPT only when not eIn.
			cnEvent mailTypeEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.GetEmailMode);
			cnEvent.SendEvent(mailTypeEvent);
			int iMailType = (int)mailTypeEvent[0];

			if(mInout == eInout.eIn)
			{
				if(iMailType == 0 && GUI.Button(rectCacuEnter, TextManager.GetStr("ATTACH")))
				{
					GameObject script = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
					InventoryManagerScript invenScript = script.GetComponent<InventoryManagerScript>();
					// Stays 0 unless the item is General and its table row allows trading, so
					// every other item type is refused with message 177.
					int iTradeAble = 0;
					cnEvent tableEvent = new cnEvent((int)cnEvent.ManagerType.TableManager,
					                                 (int)TableContainer.FuncType.GetTableData);
					if(mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
					{
						cnEvent.SendEvent(tableEvent,
						                  AvatarUtil.ItemTypeToTableType((int)mClickItem.ItemType),
						                  default(GeneralItemTableScript.Type),
						                  mClickItem.iID);
						GeneralItemElement geitem = (GeneralItemElement)( tableEvent[0] );
						iTradeAble = geitem.m_iTradeAble;
					}
					SoundUtil.ButtonSound();

					if(iTradeAble == 0)
					{
						cnSystemMessageManager.SendSystemMessageBox(null, 177);
					}
					else if(iCacuNums > 0)
					{
						int iAttachCount = 0;
						int iUsedSlots = 0;
						// Builds a bit mask of the used attachment slots, setting bit BankSlotID+1
						// for each attached item. Attachments at 0 and 2 give bits 1 and 3 (mask
						// 10), so the loop below picks iSlot 2 and attaches at index 1.
						foreach(InventoryManagerScript.PlayerInventoryItem PII in invenScript.PlayerInventoryList)
						{
							if(PII.iSlotType == (int)eSlotType.eSlotType_SendEmail)
							{
								iAttachCount++;
								iUsedSlots += 1 << (PII.BankSlotID + 1);
							}
						}

						// Allows at most four attachments, and only items from an equip slot.
						// Otherwise nothing is attached, but the popup still closes.
						if(iAttachCount < 4 && mClickItem.iSlotType == (int)eSlotType.eSlotType_Equip)
						{
							for(int iSlot = 1 ; iSlot < 5 ; iSlot ++)
							{
								if((iUsedSlots & (1 << iSlot)) == 0)
								{
									Logger.Log("slot num " + (iSlot - 1).ToString());
									invenScript.AttachMailItem(mClickItem, (int)iCacuNums, iSlot - 1, true);
									break;
								}
							}
						}
					}
					PopupControll.HidePopup(this);
				}
			}
			else if(iMailType == 0)
			{
				if(GUI.Button(rectCacuEnter, TextManager.GetStr("UNATTACH")))
				{
					GameObject script = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
					InventoryManagerScript invenScript = script.GetComponent<InventoryManagerScript>();
					invenScript.AttachMailItem(mClickItem, (int)iCacuNums, 0, false);
					PopupControll.HidePopup(this);
					SoundUtil.ButtonSound();
				}
			}
			else if(iMailType == 1 && GUI.Button(rectCacuEnter, TextManager.GetStr("ACCEPT")))
			{
				// Asks the user data for an empty slot. A negative answer means there is none, and
				// message 183 is shown instead of taking the item.
				cnEvent slotEvent = new cnEvent((int)cnEvent.ManagerType.User,
				                                (int)UserContainer.FuncType.ReceiveSlot,
				                                6);
				cnEvent.SendEvent(slotEvent, 1, 0);
				int iEmptySlot = (int)slotEvent[0];
				if(iEmptySlot >= 0)
				{
					slotEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
					                        (int)cnGameModeEvent.SEND_TO_ELEMENT,
					                        (int)EmailMode.FuncType.GetEmailItem
					                        );
					cnEvent.SendEvent(slotEvent, mClickItem.SlotID, iEmptySlot, null);
				}
				else
				{
					cnSystemMessageManager.SendSystemMessageBox(null, 183);
				}
				PopupControll.HidePopup(this);
				SoundUtil.ButtonSound();
			}
			
			break;
			case ePopupType.eTrade:

				// An item already in the trade offers removal of its whole amount, iMaxNums.
				if(mClickItem.iSlotType == (int)eSlotType.eSlotType_Pc2pc)
				{

					if(GUI.Button(rectUnRegEnter, TextManager.GetStr("REMOVE FROM TRADE")))
					{
						cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
						                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
						                                  (int)cnTrade.FuncType.Unregist
						                                  );
						cnEvent.SendEvent(NormalEvent, 
						                  (short)mClickItem.iID,
						                  (short)mClickItem.iSlotType,
						                  (int)iMaxNums,
						                  mClickItem.SlotID);
						PopupControll.HidePopup(this);
					}
				}

				else if(mInout == eInout.eIn)
				{
					if(GUI.Button(rectCacuEnter, TextManager.GetStr("ADD")))
					{
						GameObject script = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
						InventoryManagerScript invenScript = script.GetComponent<InventoryManagerScript>();
						SoundUtil.ButtonSound();
						int iEmpty;
						InventoryManagerScript.PlayerInventoryItem resultX = null;
						// Scans trade slots 0 to 4 for the first one that no item uses. If all
						// five are taken, the loop ends with iEmpty at 5 and resultX set, so no
						// request is sent, although the popup still closes.
						for(iEmpty = 0 ; iEmpty < 5 ; iEmpty ++)
						{
							resultX = invenScript.PlayerInventoryList.Find(
							                                                   delegate (InventoryManagerScript.PlayerInventoryItem PII)
							                                                   {
								return PII.iSlotType == (int)eSlotType.eSlotType_Pc2pc &&
									PII.SlotID == iEmpty;
							}
							                                                   );
							
							if(resultX == null)
							{
								
								break;
							}
						}
						
						cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
						                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
						                                  (int)cnTrade.FuncType.SetTrade
						                                  );
						if(resultX == null && iCacuNums>0)
							cnEvent.SendEvent(NormalEvent,
							                  mClickItem.SlotID,
							                  mClickItem.iID,
							                  (int)mClickItem.ItemType,
							                  (int)iCacuNums,
							                  iEmpty);
						
						PopupControll.HidePopup(this);
						
					}
				}
				

				
				break;
				
			case ePopupType.eVendor:
				
				if(mInout == eInout.eOut)
				{
					if(GUI.Button(rectCacuEnter, TextManager.GetStr("BUY")))
					{
						// The int overload of Random.Range excludes 2, so the clip is Purchase01
						// or Purchase02.
						int tone = Random.Range( 0 , 2 );
						SoundUtil.Playsound("Purchase0" + ( tone + 1 ).ToString());
						SendBuy();
						PopupControll.HidePopup(this);
					}
				}
				else if(mInout == eInout.eIn)
				{
					// Time-limited and cash items get no SELL button.
					if(!mClickItem.serialNumber.IsTimeLimited &&
					   !mClickItem.serialNumber.IsCashItem())
						if(GUI.Button(rectCacuEnter, TextManager.GetStr("SELL")))
						{
							SoundUtil.MoneySound();
							SendSell();
							PopupControll.HidePopup(this);
						}
				}
				
				break;

			case ePopupType.eStroe:
				
				if(mClickItem.iSlotType == (int)eSlotType.eSlotType_UserStore)
				{
					if(GUI.Button(rectUnRegEnter, TextManager.GetStr("REMOVE FROM STORE")))
					{
						cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
						                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
						                                  (int)cnStore.FuncType.Unregist
						                                  );
						cnEvent.SendEvent(NormalEvent, 
						                  (short)mClickItem.iID,
						                  (short)mClickItem.iSlotType,
						                  (int)iMaxNums,
						                  mClickItem.SlotID);
						PopupControll.HidePopup(this);
					}
				}
				
				if(mClickItem.iSlotType == (int)eSlotType.eSlotType_Store)
				{
					
					if(GUI.Button(rectCacuEnter, TextManager.GetStr("BUY")))
					{
						cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
						                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
						                                  (int)cnStore.FuncType.Buy);
						// Buying from another store sends the listing's BankSlotID and its price
						// iTaros. The typed amount is not used.
						cnEvent.SendEvent(NormalEvent, 
						                  mClickItem.BankSlotID,
						                  mClickItem.iTaros );
						PopupControll.HidePopup(this);

					}
				}
				else if(mInout == eInout.eIn)
				{
					if(!bStoreUP)
					{
						
						if(GUI.Button(rectCacuEnter, TextManager.GetStr("ADD")))
						{
							GameObject script = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
							InventoryManagerScript invenScript = script.GetComponent<InventoryManagerScript>();	

							SoundUtil.ButtonSound();
							int iEmpty;
							// In the first step, finds the first store slot among 0 to 4 whose
							// BankSlotID is free and keeps the count. Only with a free slot and a
							// count above 0 does it switch to price entry, raising the limit to
							// 999999999 and clearing the amount. If all slots are taken, the popup
							// stays open in the count step.
							for(iEmpty = 0 ; iEmpty < 5 ; iEmpty ++)
							{
								StoreItem = invenScript.PlayerInventoryList.Find(
								   delegate (InventoryManagerScript.PlayerInventoryItem PII)
									{
										return PII.iSlotType == (int)eSlotType.eSlotType_UserStore &&
											PII.BankSlotID == iEmpty;
									}
								);
	    			                
								if(StoreItem == null)
								{
									
									break;
								}
							}
							StoreItemNums = (int)iCacuNums;
							StoreSlot = iEmpty;
							
							if(StoreItem == null && iCacuNums>0)
							{
								bStoreUP = true;
								iMaxNums = 999999999;
								iCacuNums = 0;
							}
						
						}
					}
					else
					{
												
						if(GUI.Button(rectCacuEnter, TextManager.GetStr("Taros")))
						{					
							GameObject script = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
							InventoryManagerScript invenScript = script.GetComponent<InventoryManagerScript>();	

							SoundUtil.ButtonSound();
							int iEmpty;
							// In the second step, the free slot is looked up again (-1 if there is
							// none). The item, its count, the slot and the typed price are sent
							// only when all are set, and the popup closes either way.
							StoreSlot = -1;
							for(iEmpty = 0 ; iEmpty < 5 ; iEmpty ++)
							{
								var resultX = invenScript.PlayerInventoryList.Find(
								                                                   delegate (InventoryManagerScript.PlayerInventoryItem PII)
								                                                   {
									return PII.iSlotType == (int)eSlotType.eSlotType_UserStore &&
										PII.BankSlotID == iEmpty;
								}
								                                                   );
	    			                
								if(resultX == null)
								{
									StoreSlot = iEmpty;
									break;
								}
							}
							
							cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,
							                                  (int)cnGameModeEvent.SEND_TO_ELEMENT,
							                                  (int)cnStore.FuncType.SetItem
							                                  );
							Logger.Log(" StoreItem == null && StoreItemNums " + StoreItemNums + " iCacuNums " + iCacuNums);
							if(mClickItem != null && StoreItemNums >0 && iCacuNums >0 && StoreSlot != -1)
								cnEvent.SendEvent(NormalEvent, 
								                  mClickItem.SlotID,
								                  mClickItem.iID,
								                  (int)mClickItem.ItemType,
								                  StoreItemNums,
								                  StoreSlot,
								                  (int)iCacuNums);
							PopupControll.HidePopup(this);
						}
						
					}
				
				}
				break;
		}
	}
	
	public override void ShowPopup(int iUiMode, int iPopupType, eInout inout, Rect Pos, int iDepth, params object[] arrO)
	{
		base.ShowPopup(iUiMode, iPopupType, inout, Pos, iDepth, arrO);
		// The item details are fetched once here and reused by every draw.
		info = ItemInfo();
		ownStatus = Arg<cnOwnAvatarStatus>(arrO, 1);
		// Resets the flag so the first digit typed in this showing replaces the prefilled amount.
		bFirst = true;
		if (mClickItem != null)
			iCacuNums = iMaxNums = mClickItem.iOpt;
		if (rectCacuBut == null) rectCacuBut = new Rect[12];
		if (butstyle == null) butstyle = new GUIStyle[12];
		if (rectNanoIcon == null) rectNanoIcon = new Rect[3];
		if (rectNanoGumBut == null) rectNanoGumBut = new Rect[3];
		if (nanoIcon == null) nanoIcon = new Texture[3];
		// a nano gum in My Stuff gets the panel that gives it to a nano; any other item the amount keypad
		bDrawStack = !(uiMode == (int)GUIMode.eGui_Equip && info.gie != null && info.gie.m_iItemType == 3);
		// its look: the inventory's skin, and a 360x450 window in the middle of the screen (the item at its top, the
		// keypad of three columns under it: 7 8 9, 4 5 6, 1 2 3, 0 C, the action at its foot)
		InventoryManagerScript inventory = Arg<InventoryManagerScript>(arrO, 2);
		skin = inventory != null ? inventory.FFGuiSkin : GUI.skin;
		dlgBack = cacuTexture = nanoBoxStyle = skin.box;
		close = Trash = skin.button;
		centerLabel = Label(skin, TextAnchor.MiddleCenter);
		rightLabel = Label(skin, TextAnchor.MiddleRight);
		rectWindow = At(new Rect(332, 159, 360, 450), Pos);
		rectIcon = new Rect(20, 20, 64, 64);
		rectName = new Rect(100, 20, 240, 24);
		rectLevel = new Rect(100, 48, 240, 20);
		rectComment = new Rect(20, 90, 320, 40);
		rectClose = new Rect(328, 8, 24, 24);
		rectValueType = new Rect(20, 135, 320, 20);
		rectCacuWindow = new Rect(80, 160, 200, 230);
		rectCacuValRect = new Rect(10, 10, 180, 30);
		CacuPopup.LayKeypad(rectCacuBut, butstyle, skin.button);
		// Both action buttons share one place at the foot of the window, below the 230-high keypad
		// group that starts at y 160.
		rectCacuEnter = rectUnRegEnter = new Rect(100, 405, 160, 30);
		for (int i = 0; i < 3; i++)
		{
			// The three nano boxes sit 105 apart starting at x 38, so the third ends at 38+210+64
			// = 312. Each GIVE button is 20 wider than its box and starts 10 further left, which
			// centres it under the box.
			rectNanoIcon[i] = new Rect(38 + 105 * i, 160, 64, 64);
			rectNanoGumBut[i] = new Rect(28 + 105 * i, 230, 84, 26);
		}
	}

	public override void DrawPopup()
	{
		GUI.depth = depth;
	
		GUISkin push = GUI.skin;
		GUI.skin = skin;
		Color colorPush = GUI.color;
		GUI.BeginGroup(rectWindow, dlgBack);
		
		GUI.DrawTexture (rectIcon, info.Icon);
		GUI.color = Color.yellow;
		GUI.Label(rectName, info.Name);
		GUI.color = Color.yellow;
		// With popupType 3, the COST line shows the sell price for eIn and the buy price
		// otherwise. Every other type shows iLevel under the same label.
		if(popupType == 3)
		{
			if(mInout == eInout.eIn)
				GUI.Label(rectLevel, TextManager.GetStr("COST") + " " + info.iItemSelePrice.ToString());
			else
				GUI.Label(rectLevel, TextManager.GetStr("COST") + " " + info.iItemPrice.ToString());
		}
		else
			GUI.Label(rectLevel, TextManager.GetStr("COST") + " " + info.iLevel.ToString());
		
		// Puts back the colour saved on entry, so the description is not drawn yellow.
		GUI.color = colorPush;
		GUI.Label(rectComment, info.Description);
		
		
		
		if(GUI.Button(rectClose, "", close))
			PopupControll.HidePopup(this);
		
		if(!bDrawStack)
			DrawNanogum();
		else
			DrawStack();
		
		// The skin is restored after the group ends, so it does not carry over into other GUI
		// code.
		GUI.color = Color.white;
		GUI.EndGroup();
		GUI.skin = push;
	}
}
