/*
 * Draws a cash-shop window in Unity's immediate-mode GUI: a centred backdrop, an info box showing
 * an NPC name and the user's cash as nine digits, a row of five tabs, and a scrolling list of up
 * to twenty inventory entries held in slot type 9. ShowWindow must run before the first OnGUI,
 * because every draw step reads skins and the item list through mInventoryManagerScript, which
 * only ShowWindow assigns. SetVendorItem counts the listed items into mItemNums, and DoSlot sizes
 * the scroll view from that count. Clicking a row either hands the item to the inventory manager
 * or sends a MainFrame event.
 */
using System;
using UnityEngine;

public partial class Panel_Cashmall : MonoBehaviour
{
	/// <summary>
	/// When true, OnGUI disables the GUI for the whole pass, so the panel is drawn but ignores
	/// clicks.
	/// </summary>
	public bool bSend;

	public GameObject mInventoryManager;

	public Panel_Cashmall.eCMTab eTabMode;

	public Rect UserCashmallRect;
	public Rect CahsmallDlgRect;
	public Rect rectCashmallinfo;
	public Rect tableRect;
	public Rect rectCashmallDlg;
	public Rect rectCashmallTitle;
	public Rect rectNpcName;
	public Rect itemIconRect;
	public Rect rectCashmall;
	public Rect NpcFace;
	public Rect NpcName;

	public Vector2 vecScrollPos;

	public Vector2 vecCashmallListPos;

	public Texture backFillImage;

	public Texture backImage;

	public Texture cashBack;

	public Rect[] rectTabBut;

	public Rect[] rectTab;

	private GUIStyle textureSecondTabOver;

	private GUIStyle textureSecondTabNor;

	private GUIStyle textureSecondTab;

	private GUIStyle textureFirstTabOver;

	private GUIStyle textureFirstTabNor;

	private GUIStyle textureFirstTab;

	public Rect rectStuff;

	public Rect rectCash;

	public Rect listBackRect;

	public Rect tableShadowRect;

	/// <summary>
	/// Recomputed each frame by RenderItem: true while the mouse is over tableRect.
	/// </summary>
	public bool bInArea;

	/// <summary>
	/// Shown by RenderNpc as nine zero-padded digit cells.
	/// </summary>
	public int iUserCash;

	private Rect rectItemBox;

	private Vector2 vecItemPos;

	private Rect rectItemName;

	private Vector2 vecItemNamePos;

	private Vector2 vecItemLavelPos;

	private Rect rectItemPrice;

	private Vector2 vecItemPrice;

	public Transform npc;

	public Texture npcIcon;

	/// <summary>
	/// Number of slot-type-9 items found by SetVendorItem; DoSlot uses it to set the scroll view's
	/// height.
	/// </summary>
	private int mItemNums;

	private string mNpcName;

	public Texture itmeBar;

	private GUIStyle redItemBox;

	private GUIStyle goldItemBox;

	private GUIStyle silverItemBox;

	private GUIStyle ItemBox;

	public GUISkin pSkin;

	private InventoryManagerScript mInventoryManagerScript;

	/// <summary>
	/// Slide-in progress from 0 to 1; ShowWindow resets it to 0.
	/// </summary>
	private float fWindowScroll;

	public float fScrollFos;

	public Texture infoTexture;

	/// <summary>
	/// Unselected tabs are drawn from index 4 down to 0, so each lower-index tab is painted over
	/// its right-hand neighbour. The selected tab is drawn in a second pass so it ends up on top.
	/// Clicking a tab sets eTabMode and resets the list scroll to the top.
	/// </summary>
	private Panel_Cashmall.eCMTab DrawTab()
	{
		GUIStyle style = this.pSkin.GetStyle("backbar");
		GUIStyle style2 = this.mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
		int num = 4;
		while (num >= 0)
		{
			if (num != (int)this.eTabMode)
			{
				// Tab 0 uses the "First" style set and tabs 1 to 4 use the "Second" set, in the
				// over, normal and selected states alike.
				if (num == 0)
				{
					// The hover test uses Event.current.mousePosition, which inside the
					// CahsmallDlgRect group is in group-local coordinates, as rectTabBut is.
					if (this.rectTabBut[num].Contains(Event.current.mousePosition))
					{
						GUI.Box(this.rectTab[num], string.Empty, this.textureFirstTabOver);
					}
					else
					{
						GUI.Box(this.rectTab[num], string.Empty, this.textureFirstTabNor);
					}
					if (GUI.Button(this.rectTabBut[num], TextManager.GetStr(((Panel_Cashmall.eCMTab)num).ToString()), style2))
					{
						this.eTabMode = (Panel_Cashmall.eCMTab)num;
						this.vecScrollPos = Vector2.zero;
						SoundUtil.Playsound("Tab_Click01");
					}
				}
				else
				{
					if (this.rectTabBut[num].Contains(Event.current.mousePosition))
					{
						GUI.Box(this.rectTab[num], string.Empty, this.textureSecondTabOver);
					}
					else
					{
						GUI.Box(this.rectTab[num], string.Empty, this.textureSecondTabNor);
					}
					if (GUI.Button(this.rectTabBut[num], TextManager.GetStr(((Panel_Cashmall.eCMTab)num).ToString()), style2))
					{
						this.eTabMode = (Panel_Cashmall.eCMTab)num;
						this.vecScrollPos = Vector2.zero;
						SoundUtil.Playsound("Tab_Click01");
					}
				}
			}
			num--;
		}
		// A bar drawn between the two passes: it covers the unselected tabs but stays beneath the
		// selected one.
		Rect rect = new Rect(0f, 20f, 486f, 13f);
		GUI.Box(rect, string.Empty, style);
		// Five matches eCMTab.Max, so only New through Etc get tabs.
		for (int i = 0; i < 5; i++)
		{
			if (i == (int)this.eTabMode)
			{
				if (i == 0)
				{
					GUI.Box(this.rectTab[i], string.Empty, this.textureFirstTab);
					GUI.Button(this.rectTabBut[i], ((Panel_Cashmall.eCMTab)i).ToString(), style2);
				}
				else
				{
					GUI.Box(this.rectTab[i], string.Empty, this.textureSecondTab);
					GUI.Button(this.rectTabBut[i], ((Panel_Cashmall.eCMTab)i).ToString(), style2);
				}
			}
		}
		return this.eTabMode;
	}

	/// <summary>
	/// Draw order is background label, then tabs, then item table, all in CahsmallDlgRect
	/// coordinates.
	/// </summary>
	private void DrawListBack()
	{
		GUIStyle style = this.mInventoryManagerScript.FFGuiSkin.GetStyle("vendorlistback");
		GUI.BeginGroup(this.CahsmallDlgRect);
		GUI.Label(this.listBackRect, string.Empty, style);
		this.DrawTab();
		this.RenderItem();
		GUI.EndGroup();
	}

	private void RenderNpc()
	{
		GUI.BeginGroup(this.rectCashmallinfo, this.infoTexture);
		GUI.Label(this.rectCashmallTitle, TextManager.GetStr("SHOWPPING MALL"));
		GUI.Label(this.rectNpcName, this.mNpcName);
		GUI.DrawTexture(this.rectCash, this.cashBack);
		GUIStyle blankBox = this.mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
		GUIStyle BlankCenter = new GUIStyle(blankBox);
		BlankCenter.alignment = TextAnchor.MiddleRight;
		// Peels off digits from the hundred-millions place down. For example, 12345 gives the
		// digits 0,0,0,0,1,2,3,4,5, each in a 12px cell. A value above 999,999,999 puts a
		// two-digit quotient in the first cell.
		int k = this.iUserCash;
		int num = 100000000;
		for (int j = 0; j < 9; j++)
		{
			int num2 = k / num;
			Rect pos = new Rect(this.rectCash.x + 1f + (float)(12 * j), this.rectCash.y + 3f, 12f, 20f);
			GUI.Label(pos, num2.ToString(), BlankCenter);
			k -= num2 * num;
			num /= 10;
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// n is the visible row index, not the slot ID, so each part is offset by 80*n to sit in its
	/// row. cnItemDisplayInfo supplies the icon, name, level and price from the item's type, ID and
	/// option.
	/// </summary>
	private void DrawItemInfo(InventoryManagerScript.PlayerInventoryItem pItem, int n)
	{
		GUIStyle style = this.mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
		cnItemDisplayInfo cnItemDisplayInfo = new cnItemDisplayInfo();
		cnItemDisplayInfo.SetData((int)pItem.ItemType, pItem.iID, pItem.iOpt);
		this.rectItemBox.x = this.vecItemPos.x;
		this.rectItemBox.y = this.vecItemPos.y + (float)(80 * n);
		// An item priced above the player's iTaros draws its icon button first and then the frame
		// on top at 40% alpha. An affordable item draws the frame first and the icon over it at
		// full alpha.
		if (cnItemDisplayInfo.iItemPrice > this.mInventoryManagerScript.ownstatus.iTaros)
		{
			// Types up to eItemType_Back, plus vehicles, count as equipment. If EnableEquip
			// refuses them, they get the red frame, whatever their premium or cash status.
			if ((pItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Back || pItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
				&& !this.mInventoryManagerScript.EnableEquip((int)pItem.ItemType, pItem.iID, pItem.iOpt, pItem.serialNumber))
			{
				GUI.Button(this.rectItemBox, cnItemDisplayInfo.Icon, style);
				GUI.color = new Color(1f, 1f, 1f, 0.4f);
				GUI.Label(this.rectItemBox, string.Empty, this.redItemBox);
				GUI.color = Color.white;
			}
			else
			{
				GUIStyle fFSlot = this.mInventoryManagerScript.FFSlot;
				// The premium-member check comes first, so an item that is both premium and cash
				// gets the gold frame.
				if (pItem.serialNumber.IsPremiumMemberItem())
				{
					fFSlot = this.mInventoryManagerScript.goldItemBox;
				}
				else if (pItem.serialNumber.IsCashItem())
				{
					fFSlot = this.mInventoryManagerScript.silverItemBox;
				}
				// The button's click result is ignored; clicks on a row are handled by the
				// full-width row button in DoSlot.
				GUI.Button(this.rectItemBox, cnItemDisplayInfo.Icon, style);
				GUI.color = new Color(1f, 1f, 1f, 0.4f);
				GUI.Label(this.rectItemBox, string.Empty, fFSlot);
				GUI.color = Color.white;
			}
		}
		else
		{
			if ((pItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Back || pItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
				&& !this.mInventoryManagerScript.EnableEquip((int)pItem.ItemType, pItem.iID, pItem.iOpt, pItem.serialNumber))
			{
				GUI.Label(this.rectItemBox, string.Empty, this.redItemBox);
				GUI.Button(this.rectItemBox, cnItemDisplayInfo.Icon, style);
			}
			else
			{
				GUIStyle fFSlot2 = this.mInventoryManagerScript.FFSlot;
				if (pItem.serialNumber.IsPremiumMemberItem())
				{
					fFSlot2 = this.mInventoryManagerScript.goldItemBox;
				}
				else if (pItem.serialNumber.IsCashItem())
				{
					fFSlot2 = this.mInventoryManagerScript.silverItemBox;
				}
				GUI.Label(this.rectItemBox, string.Empty, fFSlot2);
				GUI.Button(this.rectItemBox, cnItemDisplayInfo.Icon, style);
			}
		}
		this.rectItemName.x = this.vecItemNamePos.x;
		this.rectItemName.y = this.vecItemNamePos.y + (float)(80 * n);
		GUI.Label(this.rectItemName, cnItemDisplayInfo.Name);
		GUI.color = Color.yellow;
		this.rectItemName.x = this.vecItemLavelPos.x;
		this.rectItemName.y = this.vecItemLavelPos.y + (float)(80 * n);
		GUI.Label(this.rectItemName, TextManager.GetStr("LEVEL") + " " + cnItemDisplayInfo.iLevel.ToString());
		if (cnItemDisplayInfo.iItemPrice > this.mInventoryManagerScript.ownstatus.iTaros)
		{
			GUI.color = Color.red;
		}
		else
		{
			GUI.color = Color.white;
		}
		this.rectItemPrice.x = this.vecItemPrice.x;
		this.rectItemPrice.y = this.vecItemPrice.y + (float)(80 * n);
		GUI.color = Color.white;
	}

	/// <summary>
	/// For each slot ID from 0 to 19 it looks up the slot-type-9 item with that ID, and draws each
	/// item found in the next free row. Gaps in slot IDs therefore leave no empty rows: items in
	/// slots 2 and 7 appear in rows 0 and 1.
	/// </summary>
	private void DoSlot()
	{
		int num = 0;
		string str = string.Empty;
		string gemstr = string.Empty;
		Panel_Cashmall.PanelRef panelRef = new Panel_Cashmall.PanelRef(this);
		GUIStyle style = panelRef.panel.mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
		Panel_Cashmall.SlotTypeHolder slotTypeHolder = new Panel_Cashmall.SlotTypeHolder();
		slotTypeHolder.iSlotType = 9;
		num = panelRef.panel.mItemNums;
		int num2 = 0;
		Panel_Cashmall cashmall = panelRef.panel;
		// The view starts at vecCashmallListPos within the table and leaves a 5px right margin.
		Rect rect = new Rect(panelRef.panel.vecCashmallListPos.x, panelRef.panel.vecCashmallListPos.y, panelRef.panel.tableRect.width - panelRef.panel.vecCashmallListPos.x - 5f, panelRef.panel.tableRect.height - panelRef.panel.vecCashmallListPos.y);
		Panel_Cashmall.SlotMatcher slotMatcher = new Panel_Cashmall.SlotMatcher();
		slotMatcher.slotType = slotTypeHolder;
		slotMatcher.panelRef = panelRef;
		Vector2 scrollPos = panelRef.panel.vecScrollPos;
		// The content is 80px per counted item; if mItemNums is stale after inventory changes, the
		// scrollable height won't match the rows drawn.
		Rect viewRect = new Rect(0f, 0f, 433f, (float)(80 * num));
		cashmall.vecScrollPos = GUI.BeginScrollView(rect, scrollPos, viewRect);
		slotMatcher.iSlotID = 0;
		while (slotMatcher.iSlotID < 20)
		{
			InventoryManagerScript.PlayerInventoryItem PII = panelRef.panel.mInventoryManagerScript.PlayerInventoryList.Find(new Predicate<InventoryManagerScript.PlayerInventoryItem>(slotMatcher.Match<InventoryManagerScript.PlayerInventoryItem>));
			if (PII != null)
			{
				// This branch runs only in a frame where the right mouse button was just released,
				// so row clicks here go through the slot-type-specific events below instead of
				// VendorClickItem.
				if (Input.GetMouseButtonUp(1))
				{
					Rect position3 = new Rect(0f, (float)(80 * num2), 433f, 75f);
					if (GUI.Button(position3, panelRef.panel.itmeBar, style))
					{
						Logger.Log("TempItem.ItemType < InventoryManagerScript.sItemType.eItemType_General");
						SoundUtil.ButtonSound();
						if (PII.iSlotType == 9)
						{
							if (PII.ItemType < InventoryManagerScript.sItemType.eItemType_General)
							{
								Logger.Log("TempItem.ItemType < InventoryManagerScript.sItemType.eItemType_General");
								// Below eItemType_General, the item's ID and type plus a trailing
								// 0 go to the main frame with SEND_TO_ELEMENT code 1. Other items
								// go to VendorClickItem.
								cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
								cnEvent.SendEvent(cnEvent, new object[]
								{
									PII.iID,
									(int)PII.ItemType,
									0
								});
							}
							else
							{
								panelRef.panel.mInventoryManagerScript.VendorClickItem(PII);
							}
						}
						else if (PII.iSlotType == 12)
						{
							if (PII.ItemType < InventoryManagerScript.sItemType.eItemType_General && PII.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
							{
								Logger.Log("TempItem.ItemType < InventoryManagerScript.sItemType.eItemType_General");
								// For slot type 12, both branches send SEND_TO_ELEMENT code 3 with
								// the one-based slot number (SlotID + 1), the ID, the type and the
								// option.
								cnEvent cnEvent2 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 3);
								cnEvent.SendEvent(cnEvent2, new object[]
								{
									PII.SlotID + 1,
									PII.iID,
									(int)PII.ItemType,
									PII.iOpt
								});
							}
							else
							{
								Logger.Log("TempItem.ItemType < InventoryManagerScript.sItemType.eItemType_General");
								cnEvent cnEvent3 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 3);
								cnEvent.SendEvent(cnEvent3, new object[]
								{
									PII.SlotID + 1,
									PII.iID,
									(int)PII.ItemType,
									PII.iOpt
								});
							}
						}
					}
				}
				else
				{
					Rect position4 = new Rect(0f, (float)(80 * num2), 433f, 75f);
					if (GUI.Button(position4, panelRef.panel.itmeBar, style))
					{
						SoundUtil.ButtonSound();
						panelRef.panel.mInventoryManagerScript.VendorClickItem(PII);
					}
				}
				// Drawn after the row button so the item's icon and texts appear over the row bar.
				panelRef.panel.DrawItemInfo(PII, num2);
				num2++;
			}
			slotMatcher.iSlotID++;
		}
		GUI.EndScrollView();
	}

	/// <summary>
	/// The shadow label is drawn after the list so it overlays the rows within tableRect.
	/// </summary>
	private void RenderItem()
	{
		this.bInArea = false;
		if (this.tableRect.Contains(Event.current.mousePosition))
		{
			this.bInArea = true;
		}
		GUIStyle style = this.mInventoryManagerScript.FFGuiSkin.GetStyle("shadow");
		GUI.BeginGroup(this.tableRect);
		this.DoSlot();
		GUI.Label(this.tableShadowRect, string.Empty, style);
		GUI.EndGroup();
	}

	/// <summary>
	/// Resetting fWindowScroll replays the slide-in each time the window opens. Textures load only
	/// when null, so a call after FreeAssets reloads them.
	/// </summary>
	public void ShowWindow()
	{
		this.fWindowScroll = 0f;
		this.mInventoryManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
		this.mInventoryManagerScript = (InventoryManagerScript)this.mInventoryManager.GetComponent(typeof(InventoryManagerScript));
		if (this.backFillImage == null)
		{
			this.backFillImage = (AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture);
		}
		if (this.backImage == null)
		{
			this.backImage = (AssetLoader.Load("UIAssets/UI_backgrounds/vendorback.psd", typeof(Texture)) as Texture);
		}
	}

	/// <summary>
	/// Fields are cleared before collecting, so the textures are no longer referenced from here
	/// when JalvelorLoader.GabageCollect runs.
	/// </summary>
	public void FreeAssets()
	{
		if (this.backFillImage != null)
		{
			this.backFillImage = null;
		}
		if (this.backImage != null)
		{
			this.backImage = null;
		}
		JalvelorLoader.GabageCollect();
		Logger.Log("Panel_Vendor Gabage Collect");
	}

	/// <summary>
	/// List.Find returns the first match, so an item counts once per slot ID even if several share
	/// it; the result ranges from 0 to 20.
	/// </summary>
	public void SetVendorItem()
	{
		Panel_Cashmall.CountRef countRef = new Panel_Cashmall.CountRef(this);
		countRef.panel.mItemNums = 0;
		Panel_Cashmall.VendorSlotMatcher vendorSlotMatcher = new Panel_Cashmall.VendorSlotMatcher();
		vendorSlotMatcher.countRef = countRef;
		vendorSlotMatcher.iSlotID = 0;
		while (vendorSlotMatcher.iSlotID < 20)
		{
			InventoryManagerScript.PlayerInventoryItem PII = countRef.panel.mInventoryManagerScript.PlayerInventoryList.Find(new Predicate<InventoryManagerScript.PlayerInventoryItem>(vendorSlotMatcher.Match<InventoryManagerScript.PlayerInventoryItem>));
			if (PII != null)
			{
				countRef.panel.mItemNums++;
			}
			vendorSlotMatcher.iSlotID++;
		}
	}

	/// <summary>
	/// GUI.enabled is only ever set false during the pass: first for bSend or help mode, then by
	/// ScrollWindow while sliding, then while a system or other popup is shown.
	/// </summary>
	private void OnGUI()
	{
		if (this.bSend || GameFrame.bHelp)
		{
			GUI.enabled = false;
		}
		GUI.depth = 10;
		// Centres a 1920x1440 fill; on a 1280x720 screen it starts at (-320, -360), so the
		// overflow is cropped evenly.
		Rect position = new Rect((float)((Screen.width - 1920) / 2), (float)((Screen.height - 1440) / 2), 1920f, 1440f);
		// The caller's skin is saved and restored at the end so the panel's FFGuiSkin doesn't leak
		// into later OnGUI code.
		GUISkin skin = GUI.skin;
		GUI.skin = this.mInventoryManagerScript.FFGuiSkin;
		GUI.DrawTexture(position, this.backFillImage, ScaleMode.ScaleToFit);
		// The x offset centres a 1036px-wide span but the texture is only 585px wide, so it sits
		// at that span's left edge: x is 122 on a 1280-wide screen.
		Rect position2 = new Rect((float)((Screen.width - 1036) / 2), (float)((Screen.height - 653) / 2), 585f, 653f);
		GUI.DrawTexture(position2, this.backImage, ScaleMode.ScaleToFit);
		this.ScrollWindow();
		if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup())
		{
			GUI.enabled = false;
		}
		GUI.BeginGroup(this.UserCashmallRect);
		this.RenderNpc();
		this.DrawListBack();
		if (GUI.Button(this.rectStuff, TextManager.GetStr("GO TO MY STUFF")))
		{
			this.OnGoToStuff();
		}
		GUI.EndGroup();
		GUI.skin = skin;
	}

	/// <summary>
	/// The transform must carry PrintName and NpcMoveController components, since both results are
	/// used without null checks.
	/// </summary>
	public void SetNpc(Transform t)
	{
		this.mNpcName = ((PrintName)t.GetComponent(typeof(PrintName))).GetName();
		NpcMoveController npcMoveController = t.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
		this.npcIcon = AvatarUtil.GetIconTexture(npcMoveController.pIconTable);
		this.vecScrollPos = Vector2.zero;
	}

	/// <summary>
	/// Sends three MainFrame events in sequence, with SEND_TO_ELEMENT code 5, then CREATE_GAMEMODE
	/// with argument 7, then SEND_TO_ELEMENT code 0 with argument 2. It then runs the first-use
	/// check for condition 3 and asks the inventory manager for its vehicle first-use check.
	/// </summary>
	private void OnGoToStuff()
	{
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 5);
		cnEvent.SendEvent(cnEvent);
		cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		cnEvent.SendEvent(cnEvent, new object[]
		{
			7
		});
		cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		cnEvent.SendEvent(cnEvent, new object[]
		{
			2
		});
		cnFirstUseSysManager.CheckCondition(3);
		cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.CheckVehicleFirstuse);
		cnEvent.SendEvent(cnEvent);
	}

	/// <summary>
	/// The step is clamped to ±30 per call and then subtracted. An input of 50 moves the list up by
	/// 30, and a negative input scrolls it down.
	/// </summary>
	public void Scroll(float fVal)
	{
		fVal = Mathf.Clamp(fVal, -30f, 30f);
		this.vecScrollPos.y = this.vecScrollPos.y - fVal;
	}

	public enum eCMTab
	{
		New,
		Scroll,
		Potion,
		Equipment,
		Etc,
		/// <summary>
		/// A count of the real tabs; the tab loops run to 5 and never draw it.
		/// </summary>
		Max
	}

	/// <summary>
	/// Holds the panel so DoSlot and its matcher share one reference.
	/// </summary>
	private class PanelRef
	{
		internal Panel_Cashmall panel;

		public PanelRef(Panel_Cashmall parent)
		{
			this.panel = parent;
		}
	}

	private class CountRef
	{
		internal Panel_Cashmall panel;

		public CountRef(Panel_Cashmall parent)
		{
			this.panel = parent;
		}
	}

	private class SlotTypeHolder
	{
		internal int iSlotType;

		public SlotTypeHolder()
		{
		}
	}

	private class SlotMatcher
	{
		internal int iSlotID;
		internal Panel_Cashmall.SlotTypeHolder slotType;
		internal Panel_Cashmall.PanelRef panelRef;

		public SlotMatcher()
		{
		}

		/// <summary>
		/// Matches on both slot type and slot ID; the type comes from the shared holder, which
		/// DoSlot sets to 9.
		/// </summary>
		internal bool Match<T>(InventoryManagerScript.PlayerInventoryItem PII)
		{
			return PII.iSlotType == slotType.iSlotType && PII.SlotID == iSlotID;
		}
	}

	private class VendorSlotMatcher
	{
		internal int iSlotID;
		internal Panel_Cashmall.CountRef countRef;

		public VendorSlotMatcher()
		{
		}

		internal bool Match<T>(InventoryManagerScript.PlayerInventoryItem PII)
		{
			// Like SlotMatcher but with slot type 9 fixed, so SetVendorItem counts the same set of
			// items DoSlot draws.
			return PII.iSlotType == 9 && PII.SlotID == iSlotID;
		}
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
