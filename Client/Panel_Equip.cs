/*
 * Draws the equipment side panel of the inventory window with Unity's immediate-mode GUI, reading
 * items from the inventory manager's PlayerInventoryList and drawing each slot through its
 * DragButton. ShowWindow must run first: it fetches the InventoryManagerScript that every draw
 * method uses and restarts the slide-in. On each GUI pass, DoGUI picks a layout: the single column
 * of DoEquipPanel or, when the quick-slot option is on, the quick bar and the equip panel with one
 * of them disabled, plus DoBattery. The toggle in DoBattery only sets bButClick; the next DoUpdate
 * flips IsQuick and starts a timed switch, during which DoGUI turns input off.
 */
using UnityEngine;

public partial class Panel_Equip : MonoBehaviour
{
	/// <summary>
	/// Set by ShowWindow through GlobalManager; its InventoryManagerScript component is cached in
	/// mInventoryManagerScript and used for all drawing.
	/// </summary>
	public GameObject	mInventoryManager;
	public Rect 		EquippedPanelRect;
	public Rect 		EquippedContentRect;
	/// <summary>
	/// Outer group of the eight-row equip panel in the quick-slot layout; the vehicle and battery
	/// rows below it are drawn by DoBattery inside EquippedPanelRect.
	/// </summary>
	public Rect			EquippedPanelRectNew;
	public Rect 		EquippedContentRectNew;
	public Rect 		QuickPanelRect;
	public Rect 		QuickContentRect;
	public Rect			QuickShadowRect;
	public Rect			QuickToggleRect;
	
	
	
	private GUIStyle	QuickTitle;
	private GUIStyle	QuickToggle;
	private GUIStyle	QuickShadow;
	/// <summary>
	/// Style of the empty label drawn over a slot's lower-right corner when the item carries a
	/// combine count.
	/// </summary>
	private GUIStyle	Combi;
	
    /// <summary>
    /// State of the switch between quick bar and equip panel; this file only sets None and change,
    /// and DoGUI disables input for any value other than None.
    /// </summary>
    public enum QuickBarAni : int
    {
        QuickBarAni_None = 0,
        QuickBarAni_change,
        QuickBarAni_Move
    }
	private int			xSkip = 0;
	private bool		IsQuick = false;
	// Parameter
	private QuickBarAni	qAni;
	private	float[]		fQuiAni;
	/// <summary>
	/// Set by the toggle button during a GUI pass and consumed by DoUpdate, so the panel switch
	/// happens outside GUI drawing.
	/// </summary>
	private bool		bButClick;
	/// <summary>
	/// Seconds since the switch started; QuickAni ends the switch once this reaches 0.3.
	/// </summary>
	private float		fAniTime;
	
	public Vector2		QuickPos;
	public Vector2		EquipPos;
	public Vector2		ToQuickDir;
	public Vector2		ToEquipDir;
	
	public Rect rectEquipTitle;
	InventoryManagerScript mInventoryManagerScript;	
	int SlotBoxSize;
	
    /// <summary>
    /// Slide-in progress from 0 to 1, restarted by ShowWindow; while it is below 1, ScrollWindow
    /// keeps input off.
    /// </summary>
    float fWindowScroll;
    float fScrollStart;
    /// <summary>
    /// Slide-in speed in progress units per second; a value of 0 or less skips the slide-in.
    /// </summary>
    public float fScrollFos;
    GUIStyle equipTitleStype;

	/// <summary>
	/// Consumes a toggle click recorded in the last GUI pass: it flips the active panel, restarts
	/// the switch and then advances it. After a click, IsQuick is flipped and qAni stays at change
	/// until about 0.3 seconds of frame time have built up.
	/// </summary>
	public void		DoUpdate()
	{
		if ( bButClick )
		{
			bButClick = false;
			IsQuick = !IsQuick;
			fAniTime = 0f;
			qAni = QuickBarAni.QuickBarAni_change;
		}
		QuickAni();
	}
	
	public Texture backFillImage;
	
	/// <summary>
	/// Must run before DoGUI, because every draw method dereferences mInventoryManagerScript, which
	/// is set here. Resetting fWindowScroll to 0 and stamping fScrollStart restarts the slide-in
	/// that ScrollWindow measures.
	/// </summary>
	public void ShowWindow()
	{
		fWindowScroll = 0;
        fScrollStart = Time.time;
		mInventoryManager = GlobalManager.GetManager(11);
		mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
		rightLabel = mInventoryManagerScript.FFGuiSkin.GetStyle("rightLabel");
	}
	
    GUIStyle rightLabel;
    
    /// <summary>
    /// These are left in GUI.color after a slot is drawn, so they tint that slot's name label:
    /// opaque for an empty slot and 70% alpha when the slot holds an item.
    /// </summary>
    Color emptyColor = new Color(1, 1, 1);
    Color fullColor = new Color(1, 1, 1, 0.7f);
	/// <summary>
	/// While true, DoGUI draws the panel with input off.
	/// </summary>
	public bool bSend = false;
	/// <summary>
	/// While true, DoGUI draws nothing.
	/// </summary>
	public bool bHide = false;
	/// <summary>
	/// Draws one 64-pixel equipment row at y = 62 * iSlot, so rows overlap by 2 pixels; slot 3, for
	/// example, starts at y = 186. It finds the equipped item (slot type 0) whose SlotID matches
	/// the type and draws it, or an empty placeholder, through DragButton. It then adds the combine
	/// and enchant badges, the trade popup, the row's name label and, while an item of a matching
	/// type is dragged, a translucent highlight.
	/// </summary>
	private void DoEquipPanelType(int iSlot, InventoryManagerScript.sItemType type)
	{
		if (mInventoryManagerScript != null)
			if (rightLabel == null)
				rightLabel = mInventoryManagerScript.FFGuiSkin.GetStyle("rightLabel");
        // Vehicle items are looked up under SlotID 8 instead of the enum's own value; every other
        // type uses its enum value.
        int type2 = (int)type;
        if (type == InventoryManagerScript.sItemType.eItemType_Vehicle)
            type2 = 8;
		InventoryManagerScript.PlayerInventoryItem PII= mInventoryManagerScript.PlayerInventoryList.Find(
			 delegate(InventoryManagerScript.PlayerInventoryItem PII2) {
                return (PII2.iSlotType == 0) && PII2.IsEquipped && PII2.SlotID == type2;
			});
		
		// Dragging is turned off in trade, vendor, bank and enchant modes, for both filled and
		// empty slots.
		bool bdrag = true;
		
		if (mInventoryManagerScript.InvenMode == GUIMode.eGui_Trade ||
			mInventoryManagerScript.InvenMode == GUIMode.eGui_Vendor ||
			mInventoryManagerScript.InvenMode == GUIMode.eGui_Bank ||
			mInventoryManagerScript.InvenMode == GUIMode.eGui_Enchant)
			bdrag = false;
		
		Rect rect = new Rect(0, 62 * iSlot, 64, 64);
		if(PII != null) {
			GUIStyle gui;
			gui = mInventoryManagerScript.FFSlot;
			mInventoryManagerScript.DragButton(rect, new GUIContent(PII.icon), gui, PII, bdrag,bdrag, type);
			
			// iOpt packs two counts: the high 16 bits hold the combine count and the low 16 bits
			// hold the enchant level plus one. For iOpt 0x00020004 the combine marker is shown and
			// the label reads +3; a low half of 0 or 1 shows no label.
			short _combNum1 = (short)((PII.iOpt >>16) & 0xFFFF);
			if (localized.combine == eCombine.eUse && _combNum1 > 0)
			{
				Rect rectCi = new Rect(rect.x + 36, rect.y + 36, 26, 26);
				GUI.Label(rectCi, "", Combi);
			}
			if (localized.korEnchant == eKorEnchant.eUse && (PII.iOpt & 0xFFFF) > 1)
			{
				int iCount = (PII.iOpt & 0xFFFF);
				iCount--;
				Rect rect_count = new Rect(rect.x, rect.y + 55, 25, 12);
				GUI.Label(rect_count, "+"+iCount, "enchantlevel");
			}
			GUI.color = fullColor;
		} else {
			// An empty slot still goes through DragButton, with a placeholder item that carries
			// the slot's type number, and it gets false where a filled slot gets bdrag.
			mInventoryManagerScript.DragButton(rect, new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(0, (int) type, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false)
				,false, bdrag, type);
			GUI.color = emptyColor;
		}
		// In trade mode, releasing the left button over a filled slot opens the item popup with a
		// Rect of (-1,-1,0,0); only MouseUp events are checked.
		if (mInventoryManagerScript.InvenMode == GUIMode.eGui_Trade)
		{
			if (PII != null)
			{
				if (Event.current.type == EventType.MouseUp)
				{
					if (rect.Contains(Event.current.mousePosition) && Input.GetMouseButtonUp(0))
					{
						PopupControll.Popup((int)mInventoryManagerScript.InvenMode, PII.iSlotType, new Rect(-1,-1,0,0), 7,
							PII, mInventoryManagerScript.ownstatus, mInventoryManagerScript);
					}	
				}
			}
		}
		
		Rect rLabel = new Rect(0, 62*iSlot-2, 60, 19);
		// Drawn while GUI.color is still fullColor or emptyColor; the colour is reset to white
		// right after.
		GUI.Label(rLabel, slotName[iSlot],equipfont);
		GUI.color = Color.white;
		// A dragged hand item also lights up the General row, because General is compared as Hand
		// here. The highlight is an empty slot button at 60% alpha drawn over the row.
		if (type == InventoryManagerScript.sItemType.eItemType_General) type = InventoryManagerScript.sItemType.eItemType_Hand;
		if (mInventoryManagerScript.mDraggedControlID > 0 && mInventoryManagerScript.mActiveDragItem.ItemType == type)
		{
			Color c = new Color(1,1,1, 0.6f);
			GUI.backgroundColor = c;
			Rect r = new Rect(0, 62*iSlot, 64, 64);
			GUI.Button(r, "", mInventoryManagerScript.FFSlotEmpty);
		}
	}
	
	
	/// <summary>
	/// Layout used when the quick-slot option is off: nine item rows, head through vehicle, in one
	/// column, then at row 9 two half-height cells showing the weapon and nano battery counts from
	/// ownstatus. With 62 pixels per row, the boost cell spans y 558 to 588 and the potion cell
	/// spans 588 to 618.
	/// </summary>
	private void DoEquipPanel()
	{
		int iSlot = 0;
        GUI.BeginGroup(EquippedPanelRect);
        GUI.Label(rectEquipTitle, " " + TextManager.GetStr("Equipped"), equipTitleStype);

        	GUI.BeginGroup(EquippedContentRect);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Head);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Face);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Back);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_UpperBody);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_LowerBody);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Foot);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Hand);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_General);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Vehicle);


        // Each battery cell is a non-draggable DragButton over a placeholder item typed as cash,
        // with the icon texture and the count label drawn on top.
        mInventoryManagerScript.DragButton(new Rect(0, 62 * iSlot, 64, 30), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(0, 140, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false)
					, false, false, InventoryManagerScript.sItemType.eItemType_Cash);
		GUI.DrawTexture(new Rect(32, 62 * iSlot + 5, 30, 28), mInventoryManagerScript.BoostText);
		GUI.Label(new Rect(0, 62 * iSlot - 2, 60, 19), slotName[iSlot], equipfont);
		GUI.Label(new Rect(4, iSlot*62 + 8, 64, 30), mInventoryManagerScript.ownstatus.iBatteryWpn.ToString());

		mInventoryManagerScript.DragButton(new Rect(0, 62 * iSlot + 30, 64, 30), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(0, 140, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false)
					, false, false, InventoryManagerScript.sItemType.eItemType_Cash);

		GUI.DrawTexture(new Rect(32, 62 * iSlot + 34, 30, 28), mInventoryManagerScript.PotionText);
		GUI.Label(new Rect(0, 62 * iSlot + 27, 60, 19), slotName[iSlot+1], equipfont);

		GUI.Label(new Rect(4, iSlot++ * 62 + 38, 64, 30), mInventoryManagerScript.ownstatus.iBatteryNano.ToString());

        GUI.EndGroup();
        GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the eight quick slots. Each slot holds the item with slot type 16 whose iQuickSlot
	/// equals the slot index, and a key label is drawn beside it.
	/// </summary>
	private void DoQuick()
	{
		int iSizeGap = 32;
		int iSizeBox = 0;
		int iIndex = 0;
		GUIStyle gui;
		
		GUI.BeginGroup(QuickPanelRect);
		GUI.Label(rectEquipTitle, "Quick", QuickTitle);
        GUI.BeginGroup(EquippedContentRect);
		
		for(int i = 0; i < 8; i++)
		{
			InventoryManagerScript.PlayerInventoryItem PII= mInventoryManagerScript.PlayerInventoryList.Find(
				delegate(InventoryManagerScript.PlayerInventoryItem PII2) {
				return (PII2.iSlotType == 16) && PII2.iQuickSlot == i;
			});
			
            
		    if(PII != null)
            {
				bool old = GUI.enabled;
				Logger.Log("Temp item " + PII.iQuickSlot);
				gui = mInventoryManagerScript.FFSlot;            
                bool bRedBox = false;
                // Equipment-kind items (type values up to 6, plus vehicles) that EnableEquip
                // rejects get the red frame. Otherwise premium-member items get gold, other cash
                // items get silver, and everything else keeps the plain slot style.
                if ((int)PII.ItemType <= 6 ||
                    PII.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                {
                    if (!mInventoryManagerScript.EnableEquip((int)PII.ItemType, PII.iID, PII.iOpt, PII.serialNumber))
                    {
                        gui = mInventoryManagerScript.redItemBox;
                        bRedBox = true;
                    }
                }

                if (!bRedBox)
                {
                    bool isCash = PII.serialNumber.IsCashItem();
                    bool isPremiumMemberCash = PII.serialNumber.IsPremiumMemberItem();
                    if (isPremiumMemberCash)
                        gui = mInventoryManagerScript.goldItemBox;
                    else if (isCash)
                        gui = mInventoryManagerScript.silverItemBox;
                }

                // Both branches draw the same slot. While a drag is active and the dragged item's
                // SlotID equals this index, the slot is drawn at 50% alpha, and GUI.color is reset
                // to white afterwards.
                if (mInventoryManagerScript.mDraggedControlID > 0 && mInventoryManagerScript.mActiveDragItem.SlotID == i)
                {
                    Color d = new Color(1, 1, 1, 0.5f);
                    GUI.color = d;
                    mInventoryManagerScript.DragButton(new Rect(0, i * 62, 64, 64), new GUIContent(PII.icon), gui, PII, true, true, InventoryManagerScript.sItemType.eItemType_Quick);
                    // Badges are drawn only for types below 4, and sit at x 36 instead of the left
                    // edge used in the equip panel.
                    if ((int)PII.ItemType < 4)
                    {
                        short _combNum1 = (short)((PII.iOpt >> 16) & 0xFFFF);
                        if (localized.combine == eCombine.eUse && _combNum1 > 0)
                        {
                            Rect rectCi = new Rect(36, i * 62 + 36, 26, 26);
                            GUI.Label(rectCi, "", Combi);

                        }
                        if (localized.korEnchant == eKorEnchant.eUse && (PII.iOpt & 0xFFFF) > 1)
                        {
                            int iCount = (PII.iOpt & 0xFFFF);
                            iCount--;
                            Rect rect_count = new Rect(36, i * 62 + 55, 25, 12);
                            GUI.Label(rect_count, "+" + iCount, "enchantlevel");
                        }
                    }
					
					if(PII.serialNumber.IsLimitedEditionItem()) {
						Rect a = new Rect(0,i*62,62,62);
						GUI.Label(a,"","limiteded");
					}
                    Color c = new Color(1, 1, 1);
                    GUI.color = c;
                }
                else
                {
                    mInventoryManagerScript.DragButton(new Rect(0, i * 62, 64, 64), new GUIContent(PII.icon), gui, PII, true, true, InventoryManagerScript.sItemType.eItemType_Quick);
                    if ((int)PII.ItemType < 4)
                    {
                        short _combNum1 = (short)((PII.iOpt >> 16) & 0xFFFF);
                        if (localized.combine == eCombine.eUse && _combNum1 > 0)
                        {
                            Rect rectCi = new Rect(36, i * 62 + 36, 26, 26);
                            GUI.Label(rectCi, "", Combi);
                        }
                        if (localized.korEnchant == eKorEnchant.eUse && (PII.iOpt & 0xFFFF) > 1)
                        {
                            int iCount = (PII.iOpt & 0xFFFF);
                            iCount--;
                            Rect rect_count = new Rect(36, i * 62 + 55, 25, 12);
                            GUI.Label(rect_count, "+" + iCount, "enchantlevel");
                        }
                    }
					
					if(PII.serialNumber.IsLimitedEditionItem()) {
						Rect a = new Rect(0,i*62,62,62);
						GUI.Label(a,"","limiteded");
					}
					
                }
				GUI.enabled = old;
				
				// The cooldown overlay is inset by one pixel inside the 64-pixel box.
				Rect rect = new Rect(1, i * 62+1, 62, 62);
				GameCondition.QuickItemCool( rect , PII);
			}
			else
			{
				bool bRight = true;
				if(i > 7)
					bRight = false;
				// While any drag is active, empty quick slots are drawn on a grey background,
				// which is reset to white afterwards; the placeholder item carries slot type 16
				// and the slot index.
				if (mInventoryManagerScript.mDraggedControlID > 0)
				{
					Color c = new Color(0.7f, 0.7f,0.7f);
					GUI.backgroundColor = c;
					mInventoryManagerScript.DragButton(new Rect(0, i * 62, 64, 64), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(16, i, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false)
						,false, bRight, InventoryManagerScript.sItemType.eItemType_Quick);
					Color c2 = new Color(1,1,1);
					GUI.backgroundColor = c2;
				}
				else
				{
					mInventoryManagerScript.DragButton(new Rect(0, i * 62, 64, 64), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(16, i, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false)
						,false, bRight, InventoryManagerScript.sItemType.eItemType_Quick);					
				}
			}
			// Key labels per slot: indices 0 to 4 show 5 to 9, index 5 shows 0, index 6 shows -
			// and index 7 shows =. For example, slot 2 reads 7.
			if(i<6){
				if(i == 5)
				{
					Rect r33 = new Rect(55, i*62+45, 64, 64);
					GUI.Label(r33, "0");
				}
				else
				{
					Rect r33 = new Rect(55, i*62+45, 64, 64);
					GUI.Label(r33, ((int)i+5).ToString());
				}
			}
			else if(i<8)
			{
				if(i == 6)
				{
					Rect r33 = new Rect(55, i*62+45, 64, 64);
					GUI.Label(r33, "-");
				}
				else
				{
					Rect r33 = new Rect(55, i*62+45, 64, 64);
					GUI.Label(r33, "=");
				}
			}
			
		}
        
        GUI.EndGroup();
        GUI.EndGroup();
    }
	   
	/// <summary>
	/// Eight-row equip panel for the quick-slot layout. It has the same rows as DoEquipPanel
	/// without the vehicle and battery rows, which DoBattery draws afterwards with the enabled
	/// state of the active panel.
	/// </summary>
	private void DoEquipPanelNew()
	{
		int iSlot = 0;
        GUI.BeginGroup(EquippedPanelRectNew);
        GUI.Label(rectEquipTitle, "Equip", QuickTitle);
        	GUI.BeginGroup(EquippedContentRect);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Head);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Face);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Back);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_UpperBody);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_LowerBody);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Foot);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Hand);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_General);				
        GUI.EndGroup();
        GUI.EndGroup();
	}
	
	/// <summary>
	/// Starts at row 8 so that the vehicle row and the battery cells continue below the eight-row
	/// panel inside EquippedPanelRect. It also holds the switch toggle, whose click only records
	/// bButClick; the shadow label is left out while a switch is running.
	/// </summary>
	void DoBattery()
	{
		int iSlot = 8;
		GUI.BeginGroup(EquippedPanelRect);
		if(qAni == QuickBarAni.QuickBarAni_None)
			GUI.Label(QuickShadowRect, " ", QuickShadow);
		if(GUI.Button(QuickToggleRect, "", QuickToggle)) {
			SoundUtil.Playsound("Tab_Click01");
			bButClick = true;
		}
		
		GUI.BeginGroup(EquippedContentRect);
		DoEquipPanelType(iSlot++, InventoryManagerScript.sItemType.eItemType_Vehicle);

		mInventoryManagerScript.DragButton(new Rect(0, 62 * iSlot, 64, 30), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(0, 140, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false)
					, false, false, InventoryManagerScript.sItemType.eItemType_Cash);
		GUI.DrawTexture(new Rect(32, 62 * iSlot, 32, 30), mInventoryManagerScript.BoostText);
		GUI.Label(new Rect(0, 62 * iSlot + 2, 60, 19), slotName[iSlot], equipfont);
		GUI.Label(new Rect(0, iSlot*62, 64, 30), mInventoryManagerScript.ownstatus.iBatteryWpn.ToString());

		mInventoryManagerScript.DragButton(new Rect(0, 62 * iSlot + 30, 64, 30), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(0, 140, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false)
					, false, false, InventoryManagerScript.sItemType.eItemType_Cash);
		GUI.DrawTexture(new Rect(32, 62 * iSlot + 30, 32, 30), mInventoryManagerScript.PotionText);
		GUI.Label(new Rect(0, 62 * iSlot + 32, 60, 19), slotName[iSlot+1], equipfont);
		GUI.Label(new Rect(0, iSlot++ * 62 + 30, 64, 30), mInventoryManagerScript.ownstatus.iBatteryNano.ToString());

		GUI.EndGroup();
        GUI.EndGroup();		
	}
	
    /// <summary>
    /// Runs on each GUI pass and returns early when hidden. Input is turned off for pending sends,
    /// help, a running switch, the slide-in, a modal inventory popup and system popups before any
    /// panel is drawn.
    /// </summary>
    public void    DoGUI()
    {
	   	if(bHide) {
			return;
		}
		
		// Each check below can only turn GUI.enabled off. An earlier disable is never undone
		// before the panels are drawn.
		if(bSend || GameFrame.bHelp)
			GUI.enabled = false;
		
		if(qAni != QuickBarAni.QuickBarAni_None)
			GUI.enabled = false;
	
		ScrollWindow();
        GUI.depth = 9;		
		if (mInventoryManagerScript.PopupWindowIsModal == true) {
		    GUI.enabled = false;
		}
		if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup()) {
			GUI.enabled = false;
		}
		// The background colour is reset on each pass, because the drag highlights in
		// DoEquipPanelType and DoQuick change it without restoring it.
		Color c2 = new Color(1, 1, 1);
		GUI.backgroundColor = c2;
		if(localized.quickSlot == eQuickSlot.eQuick ) {
			// The inactive panel is drawn first and disabled, then the active one is drawn
			// with the enabled state set by the checks above, so earlier disables from
			// popups, help or animation still apply to the active panel.
			bool wasEnabled = GUI.enabled;
			if(IsQuick) {
				GUI.enabled = false;
				DoEquipPanelNew();	
				GUI.enabled = wasEnabled;
				DoQuick();
			} else {
				GUI.enabled = false;
				DoQuick();
				GUI.enabled = wasEnabled;
				DoEquipPanelNew();
				
			}
			DoBattery();
		} else {
			DoEquipPanel();
		}
		
		
      
    }
	
    GUIStyle equipfont;
    
    /// <summary>
    /// Row labels indexed by row: 0 to 8 for the item rows, and 9 and 10 for the two battery cells,
    /// so the array needs eleven entries.
    /// </summary>
    string[] slotName = new string[]
    {
        "",
        "",
        "",
        "",
        "",
        "", 
        "",
        "",
        "",
		"",
		""
    };

    InventoryManagerScript.PlayerInventoryItem mDownItem;

    /// <summary>
    /// Runs the switch between the quick bar and the equipment panel that DoUpdate starts: input
    /// stays off (DoGUI) until fAniTime passes the switch's 0.3 seconds.
    /// </summary>
    void QuickAni()
    {
        if (qAni == QuickBarAni.QuickBarAni_None)
            return;
        fAniTime += Time.deltaTime;
        // Frame time accumulates, so the switch ends on the first frame that crosses 0.3; for
        // example, three 0.12-second frames end it on the third.
        if (fAniTime >= 0.3f)
        {
            fAniTime = 0f;
            qAni = QuickBarAni.QuickBarAni_None;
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
            // With fScrollFos at 4, progress is 0.4 after 0.1 seconds, with input still off, and
            // reaches 1 a quarter of a second after ShowWindow.
            fWindowScroll = (Time.time - fScrollStart) * fScrollFos;
            if (fWindowScroll >= 1f || fScrollFos <= 0f)
                fWindowScroll = 1f;
            else
                GUI.enabled = false;
        }
    }
}
