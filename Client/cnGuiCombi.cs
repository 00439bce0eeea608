/*
 * Draws the item combination window with Unity's immediate-mode GUI, reading all of its state from
 * a cnCombiMode component on the same object and from the inventory manager script. DoBackground
 * and DoGUI hold all the drawing and are not called from this class, so they must be called from
 * another component's GUI pass. Both set the skin and switch controls off while a send is pending,
 * help is shown, or an inventory, system or other popup is open. The public display fields are
 * never assigned here and are only read. Buttons hand control back to cnCombiMode, and the two
 * slots take items through the inventory manager's DragButton.
 */
using UnityEngine;


public class cnGuiCombi : MonoBehaviour {

	/// <summary>
	/// When true, DoBackground and DoGUI disable every control they draw, except the success and
	/// waiting overlays, which force controls back on for their own duration.
	/// </summary>
	public bool bSend = false;
	public Texture texBlackShade;
    public Texture texCombiWndBG;
	
	public GUISkin skinCurSkin;

    private cnCombiMode combimode;

    public GameObject mInventoryManager;
	private InventoryManagerScript mInventoryManagerScript;
    /// <summary>
    /// Colors are Inspector-set; clrDefault and the green and red colors are not read anywhere in
    /// this class.
    /// </summary>
    public Color clrDefault;
    public Color colorGreen;
    public Color colorRed;
	
	//////////////////////////////////////////////////////////
	/////////////look item property//////////////////////////
	
	public Texture2D texLookIcon;
	/// <summary>
	/// Name, description and level text of the item in the STYLE slot, shown in both the combine
	/// window and the success overlay.
	/// </summary>
	public string strLookName = string.Empty;
	public string strLookDesc = string.Empty;
	public string strLookLevel = string.Empty;
	
	/////////////////////////////////////////////////////////
	/////////////stat item property//////////////////////////
	
	public int iStatLevel;
	
	/// <summary>
	/// Stat values, each drawn as plain integer text in its paired color, both in the STATS area
	/// and in the success overlay.
	/// </summary>
	public int iStatSingle;
	public Color clrStatSingle;	
	public int iStatMulti;
	public Color clrStatMulti;
	public int iStatDefense;
	public Color clrStatDefense;
	
	/// <summary>
	/// Already-formatted text for the INFO rows, shown unchanged in light blue.
	/// </summary>
	public string strStatType = string.Empty;
	public string strStatRange = string.Empty;
	public string strStatRarity = string.Empty;
	public string strStatTrade = string.Empty;
	
	/////////////////////////////////////////////////////////
	//////////////chance/////////////////////////////////////
	
	public string strChance = string.Empty;
	/// <summary>
	/// The value -1 shows a "?" in place of the level number; any other value, negative included,
	/// is printed as it is.
	/// </summary>
	public int iChanceLevel;
	
	////////////////////////////////////////////////////////
	/////////cost///////////////////////////////////////////
	
	public int iTaros;
	
	///////////////////////////////////////////////////////
	
	public bool bCombiItemCannotEquip;
	/// <summary>
	/// Tints both the chance text and the chance level number; GUI.color is reset to white right
	/// after them.
	/// </summary>
	public Color clrChance;


    /// <summary>
    /// Both lookups must succeed: later code calls members of combimode and mInventoryManagerScript
    /// without checking for null, so a missing cnCombiMode or inventory manager fails on the first
    /// draw.
    /// </summary>
    void Awake()
    {
        combimode = (cnCombiMode)GetComponent(typeof(cnCombiMode));

        // Overwrites any object assigned to the public field in the Inspector.
        mInventoryManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
		mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
    }

    /// <summary>
    /// Draws only the window backdrop, so a caller can put other GUI between it and the controls
    /// drawn by DoGUI.
    /// </summary>
    public void DoBackground()
    {
        GUI.skin = skinCurSkin;

        // These checks only ever set GUI.enabled to false, never back to true, so a false value
        // set earlier by the caller is kept.
        if (bSend || GameFrame.bHelp)
            GUI.enabled = false;

        if (mInventoryManagerScript.PopupWindowIsModal)
            GUI.enabled = false;

        if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup())
            GUI.enabled = false;

        // The texture test uses Unity's object truth check, so a null or destroyed texture skips
        // the backdrop while the rest still works.
        if (combimode.iGUIMode == cnCombiMode.CombiGUIMode.GUIMode_Combi && texCombiWndBG)
        {
            // Uses the same rectangle as DoCombiWnd so the backdrop lines up with the controls.
            // Integer division centers a 1036 by 653 area; on a 1920 by 1080 screen that gives x =
            // (1920 - 1036) / 2 = 442 and y = 427 / 2 = 213. The 585-wide window takes the left
            // part of that area.
            Rect rectRim = new Rect((Screen.width - 1036) / 2, (Screen.height - 653) / 2, 585, 653);
            GUI.DrawTexture(rectRim, texCombiWndBG, ScaleMode.ScaleToFit);

        }

    }


    /// <summary>
    /// Repeats DoBackground's disabling checks, because GUI.enabled may have been reset between the
    /// two calls.
    /// </summary>
    public void DoGUI()
    {
        GUI.skin = skinCurSkin;

        if (bSend || GameFrame.bHelp)
            GUI.enabled = false;

        if (mInventoryManagerScript.PopupWindowIsModal)
            GUI.enabled = false;

        if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup())
            GUI.enabled = false;

        if (combimode.iGUIMode == cnCombiMode.CombiGUIMode.GUIMode_Combi)
        {

            // The overlays are drawn after the window so they paint over it. They can both be
            // drawn in one pass if both flags are set.
            DoCombiWnd();
            if (combimode.bCombiSucc)
                DoCombiSucc();
            if (combimode.bCombiWaiting)
                DoCombiWaiting();

        }
        else if (combimode.iGUIMode == cnCombiMode.CombiGUIMode.GUIMode_Rule)
        {

        }
    }

    public void ShowWindow()
    {

    }

    /// <summary>
    /// Drops only the reference held by cnCombiMode; nothing here destroys the image.
    /// </summary>
    public void FreeAssets()
    {
        if (combimode.backFillImage != null)
        {
            combimode.backFillImage = null;
        }      
    }

    

    private void DoCombiWnd()
    {
        // Every rectangle from here to EndGroup is relative to this window's top-left corner.
        Rect rectWnd = new Rect((Screen.width - 1036) / 2, (Screen.height - 653) / 2, 585, 653);
        GUI.BeginGroup(rectWnd);

        Rect rectNpc = new Rect(363, 2, 143, 128);
        AvatarUtil.DrawCamera(rectNpc, combimode.cNPC);

        /**********************sentence 1*********************/       
        Rect rectSen1 = new Rect(28, 19, 299, 16);
        GUI.Label(rectSen1, TextManager.GetStr("Croc Pot Catering Company"), "Jeff12LightBlue");

        /**********************sentence 2********************/
        Rect rectSen2 = new Rect(28, 36, 327, 49);
        GUI.Label(rectSen2, TextManager.GetStr("Select one item for the STYLE slot and one item for the STATS slot. We'll display your chance for a successful combination."), "Cha12Yellow");

        /********************STYLE text*********************/
        Rect rectStyleText = new Rect(52, 154, 55, 11);
        GUI.Label(rectStyleText, TextManager.GetStr("STYLE"), "Jeff8LightBlue");

        /*********************STATS text******************/
        Rect rectStatsText = new Rect(52, 340, 55, 11);
        GUI.Label(rectStatsText, TextManager.GetStr("STATS"), "Jeff8LightBlue");

        /*********************cost number**************/
        Rect rectCostNumber = new Rect(48, 518, 55, 11);
        // The cost is printed as a raw integer with no formatting.
        GUI.Label(rectCostNumber, iTaros.ToString(), "Jeff8LightBlue");

        /*********************Taros text************/
        Rect rectTarosText = new Rect(48, 537, 55, 11);
        GUI.Label(rectTarosText, TextManager.GetStr("TAROS"), "Jeff8LightBlue");

        Rect rectTarosIcon = new Rect(106, 532, 23, 24);
        GUI.Label(rectTarosIcon, "", "TarosIcon");

        /************************CHANCE OF SUCCESSFUL*************/
        Rect rectChance = new Rect(81, 581, 69, 30);
        GUI.Label(rectChance, TextManager.GetStr("CHANCE OF SUCCESS:"), "Jeff6LightBlue");

      

        // The tint stays set across the chance text and the level number and is reset after both.
        GUI.color = clrChance;
        Rect rectChanceNumber = new Rect(75, 603, 80, 28);
        GUI.Label(rectChanceNumber, strChance, "Jeff8LightBlue");

        if (iChanceLevel == -1)
        {
            Rect rectChanceLevel = new Rect(39, 595, 25, 25);
            GUI.Label(rectChanceLevel, "?", "Jeff24");
        }
        else
        {
            Rect rectChanceLevel = new Rect(39, 595, 25, 25);
            GUI.Label(rectChanceLevel, iChanceLevel.ToString(), "Jeff24");
        }

        GUI.color = Color.white;
        /*********************NEW COMBINED ITEM**********/
        Rect rectNewItemText = new Rect(259, 151, 120, 10);
        GUI.Label(rectNewItemText, TextManager.GetStr("NEW COMBINED ITEM"), "Jeff6Blue");


        // Invisible drop areas covering each whole slot panel, tagged with the look and stat area
        // item types. They are drawn before the panel backgrounds and labels, which then paint
        // over them.
        mInventoryManagerScript.DragButton(new Rect(168, 167, 305, 133), new GUIContent(""), GUI.skin.GetStyle("Jeff8LightBlue"), null, false, true, InventoryManagerScript.sItemType.eItemType_CombiLookArea);
        mInventoryManagerScript.DragButton(new Rect(168, 321, 305, 230), new GUIContent(""), GUI.skin.GetStyle("Jeff8LightBlue"), null, false, true, InventoryManagerScript.sItemType.eItemType_CombiStatArea);

        if (combimode.bLookItem)
        {
            Rect rectLookItemBg = new Rect(168, 167, 305, 133);
            GUI.Label(rectLookItemBg, "", "LookItemBG");

            // The red frame is drawn first so the icon label drawn into the same rectangle sits on
            // top of it.
            if (bCombiItemCannotEquip)
            {
                Rect redBoxRect = new Rect(191, 180, 60, 60);
                GUI.Label(redBoxRect, "", mInventoryManagerScript.redItemBox);
            }

            Rect rectItemButton = new Rect(191, 180, 60, 60);
            GUI.Label(rectItemButton, texLookIcon);
            /////////////////
            Rect rectOpt = new Rect(225, 215, 25, 25);
            GUI.Label(rectOpt, "", "CIcon");

            //////////////////
            Rect rectName = new Rect(258, 179, 201, 12);
            GUI.Label(rectName, strLookName, "Jeff8LightBlueLeft");

            Rect rectDesc = new Rect(180, 250, 285, 36);
            GUI.Label(rectDesc, strLookDesc, "Cha10SkyBlue");

            // The look level text is drawn in yellow at 30% opacity, then the color is reset so
            // later labels are not dimmed.
            Color glitem = Color.yellow;
            glitem.a = 0.3f;
            GUI.color = glitem;
            Rect rectLevel = new Rect(258, 214, 81, 14);
            GUI.Label(rectLevel, strLookLevel, "Jeff8LightBlueLeft");
            GUI.color = Color.white;

            // Look errors 1, 3, 4 and 5 each cover the panel with a message. Any other nonzero
            // value draws no message but still keeps COMBINE disabled below.
            if (combimode.iLookItemError == 1)
            {
                Rect rectLookItemError = new Rect(168, 169, 303, 131);
                GUI.Label(rectLookItemError, "", "GenderError");

                Rect rectLookItemErrorText = new Rect(245, 221, 152, 24);
                GUI.Label(rectLookItemErrorText, TextManager.GetStr("DOES NOT MATCH PLAYER GENDER"), "Jeff8LightBlue");

            }
            else if (combimode.iLookItemError == 3)
            {
                Rect rectLookItemError = new Rect(168, 169, 303, 131);
                GUI.Label(rectLookItemError, "", "GenderError");

                Rect rectLookItemErrorText = new Rect(215, 221, 202, 24);
                GUI.Label(rectLookItemErrorText, TextManager.GetStr("ONLY WEAPONS OR ARMOR CAN BE COMBINED"), "Jeff8LightBlue");
            }
            else if (combimode.iLookItemError == 4)
            {
                Rect rectLookItemError = new Rect(168, 169, 303, 131);
                GUI.Label(rectLookItemError, "", "GenderError");

                Rect rectLookItemErrorText = new Rect(245, 221, 152, 24);
                GUI.Label(rectLookItemErrorText, TextManager.GetStr("DOES NOT MATCH STATS ITEM TYPE"), "Jeff8LightBlue");

            }
            else if (combimode.iLookItemError == 5)
            {
                Rect rectLookItemError = new Rect(168, 169, 303, 131);
                GUI.Label(rectLookItemError, "", "GenderError");

                Rect rectLookItemErrorText = new Rect(245, 221, 152, 24);
                GUI.Label(rectLookItemErrorText, TextManager.GetStr("RENTAL ITEMS CAN'T BE COMBINED"), "Jeff8LightBlue");

            }
        }
        else
        {
            Rect rectLookItemLogo = new Rect(233, 203, 176, 50);
            GUI.Label(rectLookItemLogo, TextManager.GetStr("Place an item here to choose what your new combined item will LOOK like."), "Jeff8LightBlue");
        }

        // The stat panel shows error codes 1 to 5. As with the look panel, any nonzero code
        // disables COMBINE.
        if (combimode.bStatItem)
        {
            Rect rectStatItemBg = new Rect(168, 321, 305, 230);
            GUI.Label(rectStatItemBg, "", "StatItemBG");

            GUI.color = Color.yellow;
            Rect rectLevel = new Rect(280, 328, 81, 14);
            GUI.Label(rectLevel, TextManager.GetStr("LEVEL ") + iStatLevel, "Jeff8LightBlue");
            GUI.color = Color.white;

            Rect rectStatsLabel = new Rect(175, 352, 51, 13);
            GUI.Label(rectStatsLabel, TextManager.GetStr("STATS"), "Jeff8LightBlueLeft");

            GUI.color = clrStatSingle;
            Rect rectStatSingle = new Rect(200, 430, 59, 14);
            GUI.Label(rectStatSingle, iStatSingle.ToString(), "Jeff8LightBlue");
            GUI.color = Color.white;

            GUI.color = clrStatMulti;
            Rect rectStatMulti = new Rect(291, 430, 59, 14);
            GUI.Label(rectStatMulti, iStatMulti.ToString(), "Jeff8LightBlue");
            GUI.color = Color.white;

            GUI.color = clrStatDefense;
            Rect rectStatDefense = new Rect(383, 430, 59, 14);
            GUI.Label(rectStatDefense, iStatDefense.ToString(), "Jeff8LightBlue");
            GUI.color = Color.white;


            Rect rectInfoText = new Rect(175, 453, 42, 13);
            GUI.Label(rectInfoText, TextManager.GetStr("INFO"), "Jeff8LightBlueLeft");

            Rect rectTypeNum = new Rect(274, 470, 27, 14);
            GUI.Label(rectTypeNum, TextManager.GetStr("Type"), "Cha10SkyBlue");

            Rect rectRangeNum = new Rect(267, 491, 34, 14);
            GUI.Label(rectRangeNum, TextManager.GetStr("Range"), "Cha10SkyBlue");

            Rect rectRarityNum = new Rect(269, 512, 32, 14);
            GUI.Label(rectRarityNum, TextManager.GetStr("Rarity"), "Cha10SkyBlue");

            Rect rectTradeNum = new Rect(213, 532, 88, 14);
            GUI.Label(rectTradeNum, TextManager.GetStr("Trade Availability"), "Cha10SkyBlue");

            // 204/255 is about 0.8, giving a pale cyan tint for the four value columns. It is
            // reset to white after the last one.
            Color lightblue = new Color(204 / 255f, 1f, 1f);
            GUI.color = lightblue;
            Rect rectStatType = new Rect(335, 470, 115, 14);
            GUI.Label(rectStatType, strStatType, "Cha10LightBlue"); ;

            Rect rectStatRange = new Rect(335, 491, 115, 14);
            GUI.Label(rectStatRange, strStatRange, "Cha10LightBlue");

            Rect rectStatRarity = new Rect(335, 512, 115, 14);
            GUI.Label(rectStatRarity, strStatRarity, "Cha10LightBlue");

            Rect rectStatTrade = new Rect(335, 532, 115, 14);
            GUI.Label(rectStatTrade, strStatTrade, "Cha10LightBlue");
            GUI.color = Color.white;

            if (combimode.iStatItemError == 1)
            {
                Rect rectStatItemError = new Rect(168, 323, 304, 228);
                GUI.Label(rectStatItemError, "", "StatItemErrorBG");

                Rect rectStatItemErrorText = new Rect(245, 423, 152, 24);
                GUI.Label(rectStatItemErrorText, TextManager.GetStr("CANNOT PLACE GUIDE ITEM HERE"), "Jeff8LightBlue");

            }
            else if (combimode.iStatItemError == 2)
            {
                Rect rectStatItemError = new Rect(168, 323, 304, 228);
                GUI.Label(rectStatItemError, "", "StatItemErrorBG");

                Rect rectStatItemErrorText = new Rect(245, 423, 152, 24);
                GUI.Label(rectStatItemErrorText, TextManager.GetStr("CANNOT PLACE SHOP ITEM HERE"), "Jeff8LightBlue");

            }
            else if (combimode.iStatItemError == 3)
            {
                Rect rectStatItemError = new Rect(168, 323, 304, 228);
                GUI.Label(rectStatItemError, "", "StatItemErrorBG");

                Rect rectStatItemErrorText = new Rect(215, 423, 202, 24);
                GUI.Label(rectStatItemErrorText, TextManager.GetStr("ONLY WEAPONS OR ARMOR CAN BE COMBINED"), "Jeff8LightBlue");

            }
            else if (combimode.iStatItemError == 4)
            {
                Rect rectStatItemError = new Rect(168, 323, 304, 228);
                GUI.Label(rectStatItemError, "", "StatItemErrorBG");

                Rect rectStatItemErrorText = new Rect(245, 423, 152, 24);
                GUI.Label(rectStatItemErrorText, TextManager.GetStr("DOES NOT MATCH STYLE ITEM TYPE"), "Jeff8LightBlue");

            }
            else if (combimode.iStatItemError == 5)
            {
                Rect rectStatItemError = new Rect(168, 323, 304, 228);
                GUI.Label(rectStatItemError, "", "StatItemErrorBG");

                Rect rectStatItemErrorText = new Rect(245, 423, 152, 24);
                GUI.Label(rectStatItemErrorText, TextManager.GetStr("RENTAL ITEMS CAN'T BE COMBINED"), "Jeff8LightBlue");

            }
        }
        else
        {
            Rect rectStatItemLogo = new Rect(233, 396, 163, 45);
            GUI.Label(rectStatItemLogo, TextManager.GetStr("Place an item here to choose your new combined item's STATS and LEVEL."), "Jeff8LightBlue");
        }

        /*******************buttons**********************************/
        if (combimode.bLookItem || combimode.bStatItem)
        {
            Rect rectClearAllBtn = new Rect(180, 579, 104, 20);
            if (GUI.Button(rectClearAllBtn, TextManager.GetStr("CLEAR ALL")))
            {
                combimode.ClearAll();
            }
        }
        else
        {
            // The disabled button is drawn with GUI.enabled saved and restored, so the controls
            // after it keep the state chosen earlier. A plain reset to true would override the
            // bSend and popup checks.
            bool enabled = GUI.enabled;
            GUI.enabled = false;
            Rect rectClearAllBtn = new Rect(180, 579, 104, 20);
            GUI.Button(rectClearAllBtn, TextManager.GetStr("CLEAR ALL"));
            GUI.enabled = enabled;
        }


        // COMBINE needs both slots filled and both error codes at zero. For example, look error 2
        // shows no message on the look panel but still keeps the button disabled.
        if (combimode.bLookItem && combimode.bStatItem && combimode.iLookItemError == 0 && combimode.iStatItemError == 0)
        {
            Rect rectCombineBtn = new Rect(327, 576, 131, 24);
            if (GUI.Button(rectCombineBtn, TextManager.GetStr("COMBINE")))
            {
                combimode.Combine();
            }
        }
        else
        {
            bool enabled = GUI.enabled;
            GUI.enabled = false;
            Rect rectCombineBtn = new Rect(327, 576, 131, 24);
            GUI.Button(rectCombineBtn, TextManager.GetStr("COMBINE"));
            GUI.enabled = enabled;
        }

        InventoryManagerScript.PlayerInventoryItem item;
        // List.Find returns the first inventory entry whose slot type is the look slot, or null
        // when the slot is empty.
        item = mInventoryManagerScript.PlayerInventoryList.Find(( InventoryManagerScript.PlayerInventoryItem PII ) => { return PII.iSlotType == (int)eSlotType.eSlotType_CombiLook; } );
        if (item != null)
        {
            GUIStyle f_SlotImage = mInventoryManagerScript.FFSlot;
            // Frame choice: an item that cannot be equipped gets the red frame only if its type is
            // not below General, or is Vehicle. Lower non-vehicle types keep the plain frame. An
            // equippable item gets gold if it is a premium member item, otherwise silver if it is
            // a cash item; gold wins when both apply.
            if (!mInventoryManagerScript.EnableEquip((int)item.ItemType, item.iID, item.iOpt, item.serialNumber))
            {
                if( ( item.ItemType < InventoryManagerScript.sItemType.eItemType_General && item.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle ) == false )
                    f_SlotImage = mInventoryManagerScript.redItemBox;
            }
            else
            {
                bool bSilverItem = item.serialNumber.IsCashItem();
                bool bGoldItem = item.serialNumber.IsPremiumMemberItem();

                if (bGoldItem)
                {
                    f_SlotImage = mInventoryManagerScript.goldItemBox;
                }
                else if (bSilverItem)
                {
                    f_SlotImage = mInventoryManagerScript.silverItemBox;
                }
            }

            // A positive control id means a drag is in progress, so the placed item is drawn at
            // half opacity.
            if (mInventoryManagerScript.mDraggedControlID > 0)
            {
                Logger.Log("ItemAttached-Drag");

                Color GD = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                GUI.color = GD;

               mInventoryManagerScript.DragButton(new Rect(45, 176, 64, 64), new GUIContent(item.icon), f_SlotImage, item, true, true, InventoryManagerScript.sItemType.eItemType_General);

               //디퍼드 인챈트 표시
               short s_cOpt = (short)((item.iOpt >> 16) & 0xffff);

               if(s_cOpt > 0)
               {
                   GUI.Label(new Rect(83, 212, 26, 26), "", "CIcon");
               }
                
                
               // Restores full opacity so the stat slot and the buttons are not drawn half
               // transparent.
               Color GN = new Color(1.0f, 1.0f, 1.0f);
               GUI.color = GN;
            }
            else
            {
                Logger.Log("ItemAttached");

                mInventoryManagerScript.DragButton(new Rect(45, 176, 64, 64), new GUIContent(item.icon), f_SlotImage, item, true, true, InventoryManagerScript.sItemType.eItemType_General);

                //디퍼드 인챈트 표시
                short s_cOpt = (short)((item.iOpt >> 16) & 0xffff);

                if (s_cOpt > 0)
                {
                    Rect rectOpt = new Rect(83, 212, 26, 26);
                    GUI.Label(rectOpt, "", "CIcon");
                }
            }
        }
        else if (mInventoryManagerScript.mDraggedControlID > 0)
        {
            // With the slot empty during a drag, the empty slot is tinted gray through
            // backgroundColor. Only the background changes, so labels keep their color.
            Color GD = new Color(0.7f, 0.7f, 0.7f);
            GUI.backgroundColor = GD;

            // With the slot empty, a placeholder item is passed that carries the look slot type,
            // zero ids, an empty name and the Hand item type.
            mInventoryManagerScript.DragButton(new Rect(45, 176, 64, 64), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem((int)eSlotType.eSlotType_CombiLook, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true, InventoryManagerScript.sItemType.eItemType_General );

            Color GN = new Color(1.0f, 1.0f, 1.0f);
            GUI.backgroundColor = GN;
        }
        else
        {
            mInventoryManagerScript.DragButton(new Rect(45, 176, 64, 64), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem((int)eSlotType.eSlotType_CombiLook, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true, InventoryManagerScript.sItemType.eItemType_General);
        }


        // The same lookup and drawing as the look slot, for the stat slot at a spot 187 pixels
        // lower. It has no log calls.
        item = mInventoryManagerScript.PlayerInventoryList.Find((InventoryManagerScript.PlayerInventoryItem PII) => { return PII.iSlotType == (int)eSlotType.eSlotType_CombiStat; });
        if (item != null)
        {
            GUIStyle f_SlotImage = mInventoryManagerScript.FFSlot;
            if (!mInventoryManagerScript.EnableEquip((int)item.ItemType, item.iID, item.iOpt, item.serialNumber))
            {
                if ((item.ItemType < InventoryManagerScript.sItemType.eItemType_General && item.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle) == false)
                    f_SlotImage = mInventoryManagerScript.redItemBox;
            }
            else
            {
                bool bSilverItem = item.serialNumber.IsCashItem();
                bool bGoldItem = item.serialNumber.IsPremiumMemberItem();

                if (bGoldItem)
                {
                    f_SlotImage = mInventoryManagerScript.goldItemBox;
                }
                else if (bSilverItem)
                {
                    f_SlotImage = mInventoryManagerScript.silverItemBox;
                }
            }

            if (mInventoryManagerScript.mDraggedControlID > 0)
            {
                Color GD = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                GUI.color = GD;

                // Half opacity while a drag is in progress, as for the look slot; the color is
                // reset below.
                mInventoryManagerScript.DragButton(new Rect(44, 363, 64, 64), new GUIContent(item.icon), f_SlotImage, item, true, true, InventoryManagerScript.sItemType.eItemType_General);


                //디퍼드 인챈트 표시
                short s_cOpt = (short)((item.iOpt >> 16) & 0xffff);

                if (s_cOpt > 0)
                {
                    GUI.Label(new Rect(82, 399, 26, 26), "", "CIcon");
                }


                Color GN = new Color(1.0f, 1.0f, 1.0f);
                GUI.color = GN;
            }
            else
            {
                mInventoryManagerScript.DragButton(new Rect(44, 363, 64, 64), new GUIContent(item.icon), f_SlotImage, item, true, true, InventoryManagerScript.sItemType.eItemType_General);

                //디퍼드 인챈트 표시
                short s_cOpt = (short)((item.iOpt >> 16) & 0xffff);

                if (s_cOpt > 0)
                {
                    Rect rectOpt = new Rect(82, 399, 26, 26);
                    GUI.Label(rectOpt, "", "CIcon");
                }
            }
        }
        else if (mInventoryManagerScript.mDraggedControlID > 0)
        {
            Color GD = new Color(0.7f, 0.7f, 0.7f);
            GUI.backgroundColor = GD;

            // The placeholder item carries the stat slot type so it stands for this slot and not
            // the look slot.
            mInventoryManagerScript.DragButton(new Rect(44, 363, 64, 64), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem((int)eSlotType.eSlotType_CombiStat, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true, InventoryManagerScript.sItemType.eItemType_General);

            Color GN = new Color(1.0f, 1.0f, 1.0f);
            GUI.backgroundColor = GN;
        }
        else
        {
            mInventoryManagerScript.DragButton(new Rect(44, 363, 64, 64), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem((int)eSlotType.eSlotType_CombiStat, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true, InventoryManagerScript.sItemType.eItemType_General);
        }

        // Closes the group opened for the window, so the overlays that follow in DoGUI use screen
        // coordinates.
        GUI.EndGroup();
    }

    /// <summary>
    /// A full-screen result overlay showing the combined item from the same look and stat fields as
    /// the window, with its own layout.
    /// </summary>
    private void DoCombiSucc()
    {
        bool enabled = GUI.enabled;
        // Forced on so the two buttons work even when bSend or an open popup disabled the rest of
        // the GUI. The caller's value is restored at the end.
        GUI.enabled = true;

        Color c = Color.white;
        // A white tint at 75% alpha draws the shade texture over the whole screen, darkening
        // everything drawn before it.
        c.a = 0.75f;
        GUI.color = c;
        Rect rectBlackBg = new Rect(0, 0, Screen.width, Screen.height);
        GUI.DrawTexture(rectBlackBg, texBlackShade);
        GUI.color = Color.white;

     
        // Float centering of a 352 by 550 box; on 1920 by 1080 it starts at x = 784, y = 265.
        Rect rectMsgWindow = new Rect((Screen.width - 352) * 0.5f, (Screen.height - 550) * 0.5f, 352,550);
        GUI.BeginGroup(rectMsgWindow, "", "CombiSucc");

        Rect rectNpc = new Rect(10, 10, 64, 64);
        GUI.Label(rectNpc, "", "CombiNpc");

        Rect rectTitle = new Rect(80, 7, 98, 18);
        GUI.Label(rectTitle, TextManager.GetStr("HOORAY!"), "Jeff12SkyBlue");

        Rect rectDesc = new Rect(80, 28, 250, 36);
        GUI.Label(rectDesc, TextManager.GetStr("The combination was a success! Your new item is ready and piping hot."), "Cha10LightBlueLeft");
        
        
        // As in the window, the red frame goes under the icon drawn into the same rectangle.
        if (bCombiItemCannotEquip)
        {
            Rect redBoxRect = new Rect(38, 102, 60, 60);
            GUI.Label(redBoxRect, "", mInventoryManagerScript.redItemBox);
        }

        Rect rectItemButton = new Rect(38, 102, 60, 60);
        // Unlike the window, this uses DrawTexture, so a null texLookIcon reaches DrawTexture
        // instead of producing an empty label.
        GUI.DrawTexture(rectItemButton, texLookIcon);

        ////////////////
        Rect rectOpt = new Rect(70, 136, 25, 25);
        // The option icon is drawn on every success, with no check of the item's option bits.
        GUI.Label(rectOpt, "", "CIcon");
       
        ////////////////

         Rect rectName = new Rect(106, 101, 201, 25);
        GUI.Label(rectName, strLookName, "Jeff8LightBlueLeft");

        GUI.color = Color.yellow;
        Rect rectLevel = new Rect(106, 138, 81, 14);
        // Shows the stat item's level, since the combined item takes its level from the STATS
        // slot.
        GUI.Label(rectLevel, TextManager.GetStr("LEVEL ") + iStatLevel, "Jeff8LightBlueLeft");
        GUI.color = Color.white;

        Rect rectItemDesc = new Rect(32, 180, 285, 40);
        GUI.Label(rectItemDesc, strLookDesc, "Cha10SkyBlue");

        GUI.color = clrStatSingle;
        Rect rectStatSingle = new Rect(58, 305, 59, 14);
        GUI.Label(rectStatSingle, iStatSingle.ToString(),"Jeff8LightBlue");
        GUI.color  = Color.white;

        GUI.color = clrStatMulti;
        Rect rectStatMulti = new Rect(146, 305, 59, 14);
        GUI.Label(rectStatMulti, iStatMulti.ToString(), "Jeff8LightBlue");
        GUI.color = Color.white;

        GUI.color = clrStatDefense;
        Rect rectStatDefense = new Rect(236, 305, 59, 14);
        GUI.Label(rectStatDefense, iStatDefense.ToString(), "Jeff8LightBlue");
        GUI.color = Color.white;


        Rect rectTypeNum = new Rect(127, 348, 27, 14);
        GUI.Label(rectTypeNum, TextManager.GetStr("Type"), "Cha10SkyBlue");

        Rect rectRangeNum = new Rect(120, 368, 34, 14);
        GUI.Label(rectRangeNum, TextManager.GetStr("Range"), "Cha10SkyBlue");

        Rect rectRarityNum = new Rect(122, 389, 32, 14);
        GUI.Label(rectRarityNum, TextManager.GetStr("Rarity"), "Cha10SkyBlue");

        Rect rectTradeNum = new Rect(66, 408, 88, 14);
        GUI.Label(rectTradeNum, TextManager.GetStr("Trade Availability"), "Cha10SkyBlue");


        Color lightblue = new Color(204 / 255f, 1f, 1f);
        GUI.color = lightblue;
        Rect rectStatType = new Rect(168, 348, 115, 14);
        GUI.Label(rectStatType, strStatType, "Cha10LightBlue");


        Rect rectStatRange = new Rect(168, 368, 115, 14);
        GUI.Label(rectStatRange, strStatRange, "Cha10LightBlue");


        Rect rectStatRarity = new Rect(168, 388, 115, 14);
        GUI.Label(rectStatRarity, strStatRarity, "Cha10LightBlue");


        Rect rectStatTrade = new Rect(168, 408, 115, 14);
        GUI.Label(rectStatTrade, strStatTrade, "Cha10LightBlue");
        GUI.color = Color.white;

        //*****************BUTTONS*******************
        Rect combineMoreRect = new Rect(70, 478, 210, 25);
        // Only one of the two handlers can run in a given pass, since IMGUI reports a click for at
        // most one button per event.
        if (GUI.Button(combineMoreRect, TextManager.GetStr("COMBINE MORE ITEMS")))
        {
            combimode.CombineMoreItem();
        }

        Rect goRect = new Rect(70, 513, 210, 25);
        if (GUI.Button(goRect, TextManager.GetStr("GO TO MY STUFF")))
        {
            combimode.GoToMyStuff();
        }

        GUI.EndGroup();
        GUI.enabled = enabled;
    }

    /// <summary>
    /// A blocking overlay: it shades the screen and shows a second NPC camera view with no buttons,
    /// so the user can do nothing here until cnCombiMode clears bCombiWaiting.
    /// </summary>
    private void DoCombiWaiting()
    {
        bool enabled = GUI.enabled;

        // Forced on for the overlay's duration and restored afterward, following the same pattern
        // as DoCombiSucc.
        GUI.enabled = true;

        Color c = Color.white;
        c.a = 0.75f;
        GUI.color = c;
        Rect rectBlackBg = new Rect(0, 0, Screen.width,Screen.height );
        GUI.DrawTexture(rectBlackBg, texBlackShade);
        GUI.color = Color.white;

        // A 357 by 384 box centered with float math; the NPC camera view fills the whole group.
        Rect rectMsgWindow = new Rect((Screen.width - 357) * 0.5f, (Screen.height - 384) * 0.5f, 357,384  );
        GUI.BeginGroup(rectMsgWindow, "", "CombiWaitingBG");
        Rect rectNpc = new Rect(0, 0, 357, 384);
        AvatarUtil.DrawCamera(rectNpc, combimode.cNPC2);

        GUI.EndGroup();

        // Restoring GUI.enabled keeps any controls drawn after DoGUI in the state chosen by the
        // opening checks.
        GUI.enabled = enabled;
    }


	
}
