/*
 * Draws the vendor window with Unity's immediate-mode GUI: a backdrop, the shopkeeper's name,
 * service line and camera view, a buy and a buy-back tab, and a scrolling list of inventory items
 * in vendor or recent-vendor slots. ShowWindow has to run before the first OnGUI, because it
 * fetches the InventoryManagerScript that every draw step reads and loads both backdrop textures.
 * SetNpc fills in the shopkeeper, and SetVendorItem counts the rows of the buy list. Each GUI pass
 * runs OnGUI, then RenderNpc and DrawListBack, then RenderItem, DoSlot and DrawItemInfo for each
 * visible row, and turns clicks into cnEvent messages or inventory-manager calls.
 */
using UnityEngine;

public partial class Panel_Vendor : MonoBehaviour {
	/// <summary>
	/// While true, OnGUI disables every control for the whole pass.
	/// </summary>
	public bool bSend = false;
	public GameObject mInventoryManager;
	/// <summary>
	/// Only eWepTab draws the buy tab, and any other value draws buy back. Starting at eCloTab
	/// therefore opens on the buy-back list.
	/// </summary>
	public int iTabMode=(int)eVendorTab.eCloTab;

	/// <summary>
	/// Group that holds the whole panel. The rectangles below it are group-relative, so they move
	/// with it.
	/// </summary>
	public Rect UserVenvorRect;
	/// <summary>
	/// Recomputed on each OnGUI call, so any value set here is overwritten.
	/// </summary>
	public Rect vendorDlgRect;
	public Rect rectvendorinfo;
	public Rect tableRect;
	public Rect rectendorDlg;
	public Rect rectVendorTitle;
	public Rect rectNpcName;
	public Rect rectNpcService;
	public Rect itemIconRect;
	public Rect rectVendor;
	public Rect rectResent;
	public Rect NpcFace;
	public Rect NpcName;
	public Vector2 vecScrollPos=Vector2.zero;
	public Vector2 vecVenderListPos = new Vector2(70f, 10f);
	public Texture backFillImage;
	public Texture backImage;
	public Rect rectBuybackTabBut = new Rect(48, 7, 103, 29);
	public Rect rectBuybackTab = new Rect(25, 8, 160, 30);
	public Rect rectBuyTabBut = new Rect(190, 7, 81, 29);
	public Rect rectBuyTab = new Rect(195, 8, 120, 30);
	public Texture textureBuybackTabOver;
	public Texture textureBuybackTabNor;
	public Texture textureBuybackTab;
	public Texture textureBuyTabOver;
	public Texture textureBuyTabNor;
	public Texture textureBuyTab;
	public Rect rectStuff;
	public Rect listBackRect=new Rect(45f, 20f, 433f, 470f);
	public Rect tableShadowRect = new Rect(25f,10f,9,470);
	public bool bInArea;
	
	public Camera cNPC=null;
	
	/// <summary>
	/// The two tabs only ever set eWepTab (buy) and eResTab (buy back). IsTabMode also tells
	/// eCloTab apart.
	/// </summary>
	enum eVendorTab{
		eWepTab,
		eCloTab,
		eBatTab,
		eResTab,
		eTabMax,
	}
	
	/// <summary>
	/// Row templates for DrawItemInfo. Their x is reset and their y set to the template y plus 80
	/// times the row index on every draw, so rows are 80 pixels apart.
	/// </summary>
	private Rect rectItemBox = new Rect(20f+30, 15f, 80f, 80f);
	private Vector2 vecItemPos = new Vector2(20f+30, 15f);
	private Rect rectItemName = new Rect(110f+30, 7f, 200f, 30f);
	private Vector2 vecItemNamePos = new Vector2(110f+30, 7f);
	private Vector2 vecItemLavelPos = new Vector2(110f + 30, 42);
	private Rect rectItemPrice = new Rect(350f, 42f, 60f, 30f);
	private Rect rectPriceIcon = new Rect(350f+60f+10, 42f, 30f, 30f);
	private Vector2 vecItemPrice = new Vector2(350f, 42f);
	
	public Rect ownposition;
	
	private bool bViewNpc = false;
		
	public Transform npc;
	public Texture npcIcon;
	/// <summary>
	/// Number of filled vendor slots, set by SetVendorItem. DoSlot uses it to size the buy list's
	/// scroll area.
	/// </summary>
	private int mItemNums = 0;
	string mNpcName="";
	string mNpcService="";	
	
	public Texture itmeBar;

	private GUIStyle redItemBox = null;
	private GUIStyle goldItemBox = null;
	private GUIStyle silverItemBox = null;	
	
	private GUIStyle ItemBox = null;


	private InventoryManagerScript mInventoryManagerScript = null;

	/// <summary>
	/// Slide-in progress from 0 to 1. ShowWindow resets it and ScrollWindow advances it.
	/// </summary>
	float fWindowScroll;
	public float fScrollFos;
	public Texture infoTexture;
	public void ShowWindow()
	{
		fWindowScroll = 0;
		
		// Caches the inventory manager and its script. OnGUI reads the script's skin on the first
		// line after setup, so drawing before this call would fail.
		mInventoryManager = GlobalManager.GetManager(11);
		mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));

		// Textures are loaded only when missing, so repeated ShowWindow calls reuse them until
		// FreeAssets clears the fields.
		if(backFillImage == null)
			backFillImage = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png",typeof(Texture)) as Texture;
		if(backImage == null)
			backImage = AssetLoader.Load("UIAssets/UI_backgrounds/vendorback.psd",typeof(Texture)) as Texture;		
	}

	/// <summary>
	/// Drops the panel's references to both backdrops before the loader's collect step, so that
	/// step can reclaim them. ShowWindow loads them again next time.
	/// </summary>
	public void FreeAssets()
	{
		if(backFillImage!=null)
		{
			backFillImage = null;
		}
		if(backImage!=null)
		{
			backImage = null;
		}
		JalvelorLoader.GabageCollect();
		Logger.Log("Panel_Vendor Gabage Collect");
	}
	public void SetVendorItem()
	{
		mItemNums = 0;
		// Checks slot IDs 0 to 19, so a vendor item in a higher slot is never counted or drawn.
		for(int i = 0;i < 20;i++)
		{
			InventoryManagerScript.PlayerInventoryItem temp = mInventoryManagerScript.PlayerInventoryList.Find( PII => (PII.iSlotType == (int)eSlotType.eSlotType_Vendor && PII.SlotID == i));
			if(temp != null)
				mItemNums++;
		}
	}
	
	void OnGUI()
	{
		
		// Nothing later in this pass re-enables the GUI, so any one of this check, the slide-in
		// and the popup checks below keeps the controls disabled.
		if(bSend||GameFrame.bHelp)
		{
			GUI.enabled = false;
		}
		GUI.depth = 10;
		// The backdrop is a fixed 1920x1440 centred on the screen. On a smaller screen its offsets
		// go negative and ScaleToFit shrinks it.
		Rect mTexturePos= new Rect((Screen.width-1920)/2,(Screen.height-1440)/2,1920, 1440);
		GUISkin gui_skin = GUI.skin;
		GUI.skin = mInventoryManagerScript.FFGuiSkin;
		GUI.DrawTexture(mTexturePos,backFillImage,ScaleMode.ScaleToFit);
		// The x offset centres a width of 1036, but the dialog is 585 wide, so it sits left of
		// centre. On a 1920-wide screen x = (1920 - 1036) / 2 = 442.
		vendorDlgRect = new Rect((Screen.width -1036)/2,(Screen.height-653)/2,585,653);
		GUI.DrawTexture(vendorDlgRect,backImage,ScaleMode.ScaleToFit);

		ScrollWindow();
		
		if(cnSystemMessageManager.IsSysPopUp())
			GUI.enabled = false;
		
		if(PopupControll.IsShowPopup())
		{
			GUI.enabled = false;	
		}
		// RenderNpc, DrawListBack and the stuff button all lay out relative to UserVenvorRect.
		GUI.BeginGroup(UserVenvorRect);

		RenderNpc();
		DrawListBack();
		if(GUI.Button(rectStuff, TextManager.GetStr("GO TO MY STUFF")))
		{
			OnGoToStuff();			
		}
		GUI.EndGroup();
		GUI.skin = gui_skin;
	}

	
	void DrawListBack()
	{
		GUIStyle mBoxStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
		GUIStyle mVendorListBackStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("vendorlistback");
		GUIStyle mVendorListBackBarStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("vendorlistbackbar");
		
		GUIStyle mboxClear = new GUIStyle(mBoxStyle);
		GUI.BeginGroup(vendorDlgRect);
		GUI.Label(listBackRect, "", mVendorListBackStyle);
		
		// Inside the vendorDlgRect group, so the mouse position and tab rectangles are relative to
		// that group. The hovered tab gets its highlight texture.
		if(iTabMode== (int)eVendorTab.eWepTab)
		{
			if(rectBuybackTabBut.Contains(Event.current.mousePosition))
					GUI.DrawTexture(rectBuybackTab, textureBuybackTabOver);
				else
					GUI.DrawTexture(rectBuybackTab, textureBuybackTabNor);
			Rect rectBuybackTopBar = new Rect(0,20,486,13);
			GUI.Label(rectBuybackTopBar, "", mVendorListBackBarStyle);
			GUI.DrawTexture(rectBuyTab, textureBuyTab);
			
			if(GUI.Button (rectBuybackTabBut,TextManager.GetStr("BUY BACK"), mboxClear ))
			{
					iTabMode = (int)eVendorTab.eResTab;	
					vecScrollPos = Vector2.zero;
					SoundUtil.Playsound("Tab_Click01");
			}
			// Already on the buy tab, so this button is drawn with no action.
			GUI.Button (rectBuyTabBut,TextManager.GetStr("BUY"), mboxClear );
			
		}
		else
		{
			
			if(rectBuyTabBut.Contains(Event.current.mousePosition))
					GUI.DrawTexture(rectBuyTab, textureBuyTabOver);
				else
					GUI.DrawTexture(rectBuyTab, textureBuyTabNor);
			Rect rectBuybackTopBar = new Rect(0,20,486,13);
			GUI.Label(rectBuybackTopBar, "", mVendorListBackBarStyle);
			
			GUI.DrawTexture(rectBuybackTab, textureBuybackTab);
			

			if(GUI.Button (rectBuyTabBut,TextManager.GetStr("BUY"), mBoxStyle))
			{
					iTabMode = (int)eVendorTab.eWepTab;	
					vecScrollPos = Vector2.zero;
					SoundUtil.Playsound("Tab_Click01");
			}
			
			// Already on buy back, so this button is drawn with no action.
			GUI.Button (rectBuybackTabBut,TextManager.GetStr("BUY BACK"), mBoxStyle);
		}
		RenderItem();
		GUI.EndGroup();
	}
	
	void RenderNpc()
	{
		// Shopkeeper header box with infoTexture behind it. The title joins the localised label
		// with the name stored by SetNpc.
		GUI.BeginGroup(rectvendorinfo,infoTexture);
		GUI.Label( rectVendorTitle, TextManager.GetStr("SHOPKEEPER")+" - "+mNpcName);
		
		// The colour is saved so the service line alone is yellow.
		Color mColor = GUI.color;
		GUI.color = Color.yellow;
		GUIStyle vendorNpcNameTextStyle = new GUIStyle(mInventoryManagerScript.FFGuiSkin.GetStyle("label"));
		vendorNpcNameTextStyle.alignment = TextAnchor.UpperLeft;
		vendorNpcNameTextStyle.font = mInventoryManagerScript.FFGuiSkin.GetStyle("leftLabel").font;
		GUI.Label (rectNpcService,mNpcService, vendorNpcNameTextStyle);
		GUI.color = mColor;
		
		GUI.EndGroup();
		// The camera view appears only when SetNpc found a table row with a positive m_iHNpc.
		if(bViewNpc==true)
		{
			AvatarUtil.DrawCamera(ownposition,cNPC);	
		}
	}

	/// <summary>
	/// eWepTab accepts only hand items. eCloTab accepts types strictly between Hand and General.
	/// Any other mode accepts every type.
	/// </summary>
	bool IsTabMode(int iItemType)
	{
		if(iTabMode == (int)eVendorTab.eWepTab)
		{
			if(iItemType == (int)InventoryManagerScript.sItemType.eItemType_Hand)
				return true;
		}else if(iTabMode == (int)eVendorTab.eCloTab)
		{
			if(iItemType > (int)InventoryManagerScript.sItemType.eItemType_Hand &&
				iItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
				return true;
		}
		else return true;
		return false;
	}
	
	void DrawItemInfo(InventoryManagerScript.PlayerInventoryItem pItem, int n)
	{
		cnItemDisplayInfo mItemInfo = new cnItemDisplayInfo();
		GUIStyle mButtonStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
		mItemInfo.SetData((int)(pItem.ItemType),pItem.iID,pItem.iOpt);

		rectItemBox.x = vecItemPos.x;
		rectItemBox.y = vecItemPos.y + 80 * n;

		// The buy tab shows the purchase price. Buy back shows the sell price, and for General
		// items that price is multiplied by iOpt. For example, a sell price of 50 with iOpt 3
		// shows 150.
		int tarosSell = 0;
		if(iTabMode==(int)eVendorTab.eWepTab)
		{
			tarosSell = mItemInfo.iItemPrice;
		}else
		{
			tarosSell = mItemInfo.iItemSelePrice;
            if (pItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
            {
                tarosSell = mItemInfo.iItemSelePrice * pItem.iOpt;
            }
		}

		// Unaffordable rows draw their frame after the icon, over it, at 40% alpha. Affordable
		// rows below draw it first, under the icon, at full alpha.
		if(tarosSell>mInventoryManagerScript.ownstatus.iTaros)
		{
			bool bEquipable = true;
			// Equip checks run only for types up to Back and for vehicles. Other types count as
			// equipable, and those that can't be equipped get the red frame.
			if(pItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Back ||
				pItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				bEquipable = mInventoryManagerScript.EnableEquip((int)(pItem.ItemType),pItem.iID,pItem.iOpt,pItem.serialNumber);
			}
			if(bEquipable == false)
			{
				if(GUI.Button(rectItemBox,mItemInfo.Icon,mButtonStyle))
				{
				}
				Color colorTemp = new Color(1.0f,1.0f,1.0f,0.4f);
				GUI.color = colorTemp;
				GUI.Label(rectItemBox,"", redItemBox);
				GUI.color = Color.white;
			}
			else
			{
				GUIStyle mBoxStyle = mInventoryManagerScript.FFSlot;			
				// Premium-member items get the gold frame and cash items the silver one. Premium
				// is tested first, so it wins if both apply.
				if(true == pItem.serialNumber.IsPremiumMemberItem())
					mBoxStyle = mInventoryManagerScript.goldItemBox;
				else if(true == pItem.serialNumber.IsCashItem())
					mBoxStyle = mInventoryManagerScript.silverItemBox;

				if(GUI.Button(rectItemBox,mItemInfo.Icon,mButtonStyle))
				{
				}
				Color mColor = new Color(1.0f,1.0f,1.0f,0.4f);
				GUI.color = mColor;
				GUI.Label(rectItemBox,"", mBoxStyle);	
				GUI.color = Color.white;
			}
		}else
		{
			bool bEquipable = true;
			if(pItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Back ||
				pItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				bEquipable = mInventoryManagerScript.EnableEquip((int)(pItem.ItemType),pItem.iID,pItem.iOpt,pItem.serialNumber);
			}
			if(bEquipable == false)
			{
				GUI.Label(rectItemBox,"", redItemBox);
				if(GUI.Button(rectItemBox,mItemInfo.Icon,mButtonStyle))
				{
				}
			}
			else
			{
				GUIStyle mBoxStyle = mInventoryManagerScript.FFSlot;
				if(true == pItem.serialNumber.IsPremiumMemberItem())
					mBoxStyle = mInventoryManagerScript.goldItemBox;
				else if(true == pItem.serialNumber.IsCashItem())
					mBoxStyle = mInventoryManagerScript.silverItemBox;

				GUI.Label(rectItemBox,"", mBoxStyle);
				if(GUI.Button(rectItemBox,mItemInfo.Icon,mButtonStyle))
				{
				}
			}
		}
		// On buy back, General items show iOpt over the icon.
		if(iTabMode!=(int)eVendorTab.eWepTab)
		{
			if(pItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
			{
				Rect mRect = new Rect(rectItemBox.left+5f, rectItemBox.top+5f , 62f, 62f);
				GUI.Label(mRect, pItem.iOpt.ToString());
			}
		}
		
		rectItemName.x = vecItemNamePos.x;
		rectItemName.y = vecItemNamePos.y + 80 * n;
		GUI.Label(rectItemName, mItemInfo.Name);
		GUI.color = Color.yellow;
		rectItemName.x = vecItemLavelPos.x;
		rectItemName.y = vecItemLavelPos.y + 80 * n;
		GUI.Label(rectItemName, TextManager.GetStr("LEVEL") + " " + mItemInfo.iLevel.ToString());
		if(pItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
		{
			// Vehicles add a speed line read from the vehicle table, 15 pixels below the level
			// line.
			ItemElement ite = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, mItemInfo.iID);
			Rect label2 = rectItemName;
			label2.y += 15f;
			GUI.Label(label2, TextManager.GetStr("Speed: " + ite.m_iUp_runSpeed + " Class"));
		}
		// The price turns red when it exceeds the owned taros, which is the same test used for the
		// frame.
		if(tarosSell>mInventoryManagerScript.ownstatus.iTaros)
		{
			GUI.color = Color.red;	
		}else
		{
			GUI.color = Color.white;
		}
		rectItemPrice.x = vecItemPrice.x;
		rectPriceIcon.x = rectItemPrice.x + rectItemPrice.width + 10;
		rectItemPrice.y = vecItemPrice.y + 80 * n;
		// The currency icon sits 5 pixels higher than the price text and 10 pixels to its right.
		rectPriceIcon.y = vecItemPrice.y + 80 * n - 5;
		GUIStyle priceStyle = new GUIStyle(mButtonStyle);
		priceStyle.alignment = TextAnchor.MiddleRight;
		
		GUI.Label(rectItemPrice,tarosSell+" "+TextManager.GetStr("TAROS"),priceStyle);
		GUI.Label(rectPriceIcon,	mInventoryManagerScript.TarosIconW);
		GUI.color = Color.white;
}
	
	
	void DoSlot()
	{
		// Buy lists vendor slots, sized by mItemNums. Buy back lists recent-vendor slots with a
		// fixed height of 5 rows.
		var slot = (int)eSlotType.eSlotType_Vendor;
		var count = mItemNums;
		if(iTabMode!=(int)eVendorTab.eWepTab)
		{
			slot = (int)eSlotType.eSlotType_RecVendor;
			count = 5;
		}
		var num=0;
		GUIStyle mBoxStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
		
		var rectSC = new Rect(vecVenderListPos.x, vecVenderListPos.y, tableRect.width - vecVenderListPos.x - 5f, tableRect.height - vecVenderListPos.y);

		// Each row is 80 high, so the content is 80 times the row count. With count 0 nothing can
		// scroll.
		vecScrollPos = GUI.BeginScrollView(rectSC,vecScrollPos, new Rect(0,0,433,80*(count)));
		
		// Index of the first visible row. A scroll of 170 gives start 2, so the first two filled
		// slots are skipped but still counted in num, which keeps every drawn row at its own 80 *
		// num offset.
		var start = (int)(vecScrollPos.y / 80f);		
		for(int i = 0;i < 20;i++)
		{
			InventoryManagerScript.PlayerInventoryItem temp = mInventoryManagerScript.PlayerInventoryList.Find( PII => (PII.iSlotType == slot && PII.SlotID == i));

			if(temp != null)
			{
				if(start > num)
				{
					num ++;
					continue;
				}
				// Only on a frame where the right mouse button is released does a pressed row send
				// a purchase event. Otherwise a pressed row goes to VendorClickItem.
				if(Input.GetMouseButtonUp(1))
				{
					Rect rect = new Rect(0f, 80 * num, 433, 75);
					if(GUI.Button(rect, itmeBar, mBoxStyle))
					{
						Logger.Log("TempItem.ItemType "+temp.ItemType);
						SoundUtil.ButtonSound();
						if(temp.iSlotType == (int)eSlotType.eSlotType_Vendor)
						{
							if(temp.ItemType < InventoryManagerScript.sItemType.eItemType_General||
								temp.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
							{
								
								Logger.Log("TempItem.ItemType < InventoryManagerScript.sItemType.eItemType_General");
								cnEvent mEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.Buy);
								// The Buy payload is item ID, type, 0 and the time limit.
								cnEvent.SendEvent(mEvent,new object[]{temp.iID,(int)(temp.ItemType),0,temp.iTimeLimit});
							}else if(temp.ItemType == InventoryManagerScript.sItemType.eItemType_Chest)
							{
								cnEvent mEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.Buy);
								cnEvent.SendEvent(mEvent,new object[]{temp.iID,(int)(temp.ItemType),0,temp.iTimeLimit});
							}else
							{
								mInventoryManagerScript.VendorClickItem(temp);
							}
						}else if(temp.iSlotType == (int)eSlotType.eSlotType_RecVendor)
						{
							if(temp.ItemType < InventoryManagerScript.sItemType.eItemType_General||
								temp.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
							{
								
								Logger.Log("TempItem.ItemType < InventoryManagerScript.sItemType.eItemType_General");
								cnEvent mEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.RecentBuy);
								// RecentBuy sends the slot as SlotID + 1, then the ID, type and
								// iOpt. Both branches send the same payload.
								cnEvent.SendEvent(mEvent,new object[]{temp.SlotID+1,temp.iID,(int)(temp.ItemType),temp.iOpt});
							}else
							{
								Logger.Log("TempItem.ItemType < InventoryManagerScript.sItemType.eItemType_General");
								cnEvent mEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.RecentBuy);
								cnEvent.SendEvent(mEvent,new object[]{temp.SlotID+1,temp.iID,(int)(temp.ItemType),temp.iOpt});
							}
						}
					}					
				}else
				{
					Rect rect = new Rect(0f, 80 * num, 433, 75);
					if(GUI.Button(rect, itmeBar, mBoxStyle))
					{
						SoundUtil.ButtonSound();
						mInventoryManagerScript.VendorClickItem(temp);
					}
				}
				DrawItemInfo(temp,num);

				num++;
			}
			// Stops once more than 6 rows past start have been handled, so at most 7 rows are
			// drawn per pass.
			if((num-start)>6){
				break;	
			}
		}
		
		GUI.EndScrollView();
	}
	
	
	void RenderItem()
	{
		// bInArea records whether the mouse is over the list, in vendorDlgRect group coordinates,
		// and is reset on each pass.
		bInArea = false;
		if(tableRect.Contains(Event.current.mousePosition))
		{
			bInArea = true;
		}
		GUIStyle mShadowStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("shadow");
		GUI.BeginGroup(tableRect);
		
		DoSlot();
		// The shadow strip is drawn after the list so it lies over the rows' left edge.
		GUI.Label(tableShadowRect, "", mShadowStyle);
		
		GUI.EndGroup();
	}
	
	
	public void SetNpc(Transform t)
	{
		mNpcName = ((PrintName)t.GetComponent(typeof(PrintName))).GetName();
		NpcMoveController pNpcMoveController=(NpcMoveController)t.GetComponent(typeof(NpcMoveController));
		Status mStatus = t.GetComponent(typeof(Status)) as Status;
		var table = (NpcTableScript)TableContainer.GetTable((int)TableContainer.TableObject.NpcTable);
		// Reads the NPC's row from table 0 by the Status table ID. A missing row hides the camera
		// view and leaves the previous service text in place.
		var val = (NpcTableElement)table.GetAt(0, mStatus.iTableID);
		if(val!=null && val.m_iHNpc>0){
			bViewNpc = true;
		}else{
			bViewNpc	= false;
		}
		if(val!=null)
		{
			Logger.Log("service id "+val.m_iServiceNumber);
			// The service line comes from table 6 of the same NPC table, by the row's service
			// number.
			var str = (ServiceString)table.GetAt(6, val.m_iServiceNumber);
			if(str != null)
				mNpcService = str.m_strService;
		}

		npcIcon = AvatarUtil.GetIconTexture(pNpcMoveController.pIconTable);

		// Resets the list to the top for the new shopkeeper, then hands the NPC's transform to the
		// camera's SetAvatar handler.
		vecScrollPos = Vector2.zero;
		cNPC.SendMessage("SetAvatar",t);
		
	}
	
	void OnGoToStuff()
	{
		// The vendor first gets GoToStuff. Then the UserEquip mode is created, and only after that
		// is SetEquipMode sent to select the item inventory.
		cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnVendor.FuncType.GoToStuff);
		cnEvent.SendEvent( myevent );
		
		myevent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE );
		cnEvent.SendEvent( myevent, new object[]{ (int)eGameMode.UserEquip } );
		
		myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.SetEquipMode);
		cnEvent.SendEvent(myevent,new object[]{(int)eInvenMode.eInvenMode_Item});	
		
		cnFirstUseSysManager.CheckCondition(3);
		myevent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.CheckVehicleFirstuse);
		cnEvent.SendEvent( myevent);
	}
	
	public void Scroll(float fVal)
	{
		// Each call moves the list by at most 30 pixels, and a positive value scrolls up. For
		// example, 45 is clamped to 30 and scroll y drops by 30.
		fVal = Mathf.Clamp(fVal,-30, 30);
		vecScrollPos.y -= fVal;
		
	}

	/// <summary>
	/// The window's slide-in after ShowWindow: fWindowScroll runs from 0 to 1 at fScrollFos per
	/// second, and the panel takes no input until it arrives. A speed of 0 shows it at once.
	/// </summary>
	void ScrollWindow()
	{
		if (fWindowScroll < 1f)
		{
			fWindowScroll += Time.deltaTime * fScrollFos;
			if (fWindowScroll >= 1f || fScrollFos <= 0f)
				fWindowScroll = 1f;
			else
				GUI.enabled = false;
		}
	}
}
