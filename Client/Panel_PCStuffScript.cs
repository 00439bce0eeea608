/*
 * Draws the player's own-items inventory panel: an equipment tab and a nano tab, each a
 * five-column grid of drag-and-drop slots, plus the Taros and fusion-matter counters and the shop,
 * close, trash, help and hammer buttons. ShowWindow must run first, because it fetches the
 * inventory manager that every other method reads from and starts the slide-in timer. DoGUI runs
 * in the GUI pass and draws the tabs and the active grid through DoEquipmentTab or DoNanoTab.
 * Close and shop clicks there only set flags, which the next DoUpdate acts on. Both grids share
 * one scroll offset, which Scroll also moves.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class Panel_PCStuffScript : MonoBehaviour
{
    /// <summary>
    /// Overwritten in ShowWindow with the object GlobalManager returns for 11; the script component
    /// cached from it backs every draw call.
    /// </summary>
    public GameObject mInventoryManager;
    public CashmallGUI.GUIelement PCStuffPanel;
    public Rect EquipmentContentRect;
    public Rect EquipmentContentShadowRect;
    public Rect NanoContentRect;
    public Rect NanoContentShadowRect;
    public Rect rectFusionMatter;
    public Rect rectTaros;
    public Rect rectCNPoints;
    public Rect rectFusionMatterLabel;
    public Rect rectDexlabbut;
    public CashmallGUI.GUIelement addPoints;
    public CashmallGUI.GUIelement shop;
    public CashmallGUI.GUIelement nanoTab;
    public CashmallGUI.GUIelement itemTab;
    public CashmallGUI.GUIelement closeBut;
    public Vector2 vec2Close;
    public CashmallGUI.GUIelement trashBut;
    public Vector2 vec2Trash;
    public CashmallGUI.GUIelement helpBut;
    public Vector2 vec2Help;
    public CashmallGUI.GUIelement hammerBut;
    public Vector2 vec2Hammer;
    /// <summary>
    /// Selects the grid: 0 is equipment and 1 is nano. At the initial -1, DoGUI draws the headers
    /// as if the nano tab were open but draws neither grid until a tab button is clicked.
    /// </summary>
    public int ActiveInventoryTab = -1;
    private InventoryManagerScript mInventoryManagerScript;
    /// <summary>
    /// Side of one slot in pixels. Cells are spaced SlotBoxSize + 2 = 69 px apart, so slot s sits
    /// at column s % 5 and row s / 5; slot 12, for example, is at (138, 138) inside the scroll
    /// view.
    /// </summary>
    private int SlotBoxSize = 67;
    public Texture2D backImage;
    /// <summary>
    /// While true, DoGUI turns GUI.enabled off for the whole panel.
    /// </summary>
    public bool bSend;
    /// <summary>
    /// A single offset shared by both grids and by Scroll, so switching tabs keeps the current
    /// scroll position.
    /// </summary>
    private Vector2 vecScrollPos = new Vector2();
    public static int iFusionMatter;
    public static int iTaros;
    private float fWindowScroll;
    private float fScrollStart;
    public float fScrollFos;
    private GUIStyle equipTitleStype;
    private GUIStyle shadowStyle;
    private GUIStyle backSkin;
    public float fHeight = 500f;
    /// <summary>
    /// bClose and bShop are set by button clicks in DoGUI and are cleared and acted on by the next
    /// DoUpdate, so the dialog is not closed from inside the GUI pass.
    /// </summary>
    private bool bClose;
    private bool bShop;
    /// <summary>
    /// Reset to false on every DoGUI pass; it is set again only while the equipment tab is shown
    /// and the mouse is over its content rect.
    /// </summary>
    public bool bInArea;
    /// <summary>
    /// Count of nano slots drawn. At -1 the nano loop draws nothing, and the content height works
    /// out to (-1 / 5 + 1) * 69 = 69 px, because integer division truncates toward zero.
    /// </summary>
    public static int LastNanoSlot = -1;

    /// <summary>
    /// Consumes the flags DoGUI set. Each flag is cleared before its callback runs, so a click is
    /// handled once even if closeDialog is null.
    /// </summary>
    public void DoUpdate()
    {
        if(bClose)
        {
            bClose = false;

            if(closeDialog != null)
                closeDialog();
        }
        // My Stuff's shop button: My Stuff closes and the cash mall opens in its place
        if(bShop)
        {
            bShop = false;

            if(closeDialog != null)
                closeDialog();
            // Two events go out in this order: one creating the Cashmall game mode, then a
            // SEND_TO_ELEMENT event that carries the Init function type.
            cnEvent mall = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            cnEvent.SendEvent(mall, (int)eGameMode.Cashmall);
            mall = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnCashmallMode.FuncType.Init);
            cnEvent.SendEvent(mall);
        }
    }

    public void ShowWindow()
    {
        // Restarts the slide-in: ScrollWindow measures from fScrollStart and keeps input off until
        // fWindowScroll reaches 1.
        fWindowScroll = 0;
        fScrollStart = Time.time;
        mInventoryManager = GlobalManager.GetManager(11);
        mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
        Logger.Log("pcstuff showwindow");
        // The CN points refresh runs as a coroutine hosted by this panel's MonoBehaviour, not by
        // the inventory manager.
        StartCoroutine(mInventoryManagerScript.ownstatus.UpdateCNPoints());
    }

    /// <summary>
    /// False in seven inventory modes (bank, trade, vendor, email, combi, enchant, cashmall). There
    /// the nano tab button is not drawn, so the equipment tab cannot switch to nanos.
    /// </summary>
    private bool DrawNanoTab()
    {
        return mInventoryManagerScript.InvenMode != GUIMode.eGui_Bank && mInventoryManagerScript.InvenMode != GUIMode.eGui_Trade && 
            mInventoryManagerScript.InvenMode != GUIMode.eGui_Vendor && mInventoryManagerScript.InvenMode != GUIMode.eGui_Email && 
            mInventoryManagerScript.InvenMode != GUIMode.eGui_Combi && mInventoryManagerScript.InvenMode != GUIMode.eGui_Enchant && 
            mInventoryManagerScript.InvenMode != GUIMode.eGui_Cashmall;
    }

    public void DoGUI()
    {
        // Several conditions can turn GUI.enabled off during this pass: sending, help mode, a
        // modal inventory popup, a system or controlled popup, and the slide-in. Each one only
        // disables and none re-enables, so any single one is enough.
        if (bSend || GameFrame.bHelp)
        {
            GUI.enabled = false;
        }

        GUI.skin = mInventoryManagerScript.FFGuiSkin;
        ScrollWindow();

        GUIStyle blankGUIstyle = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
        // Centered against a 1036×653 layout and offset 585 px right, with size 451×653. On a
        // 1280-wide screen, x = (1280 - 1036) / 2 + 585 = 707, using integer division.
        Rect backRect = new Rect((((UnityEngine.Screen.width - 1036) / 2) + 585), (((UnityEngine.Screen.height - 653) / 2) + 0), 0x1c3, 0x28d);
        GUI.Label(backRect, "", backSkin);
        GUI.depth = 9;
        if (mInventoryManagerScript.PopupWindowIsModal == true)
        {
            GUI.enabled = false;
        }
        if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup())
        {
            GUI.enabled = false;
        }
        // The active tab's header is drawn as a GUI.Toggle always passed true, so it looks
        // selected and clicking it changes nothing. The other tab is a real button.
        if (ActiveInventoryTab == 0)
        {
            GUI.BeginGroup(PCStuffPanel.pos, PCStuffPanel.style);
            if (DrawNanoTab() == true)
                if (GUI.Button(nanoTab.pos, TextManager.GetStr("NANOS"), nanoTab.style) == true)
                {
                    SoundUtil.Playsound("Tab_Click01");
                    cnFirstUseSysManager.CheckCondition(0x28);
                    ActiveInventoryTab = 1;
                }

            GUI.Toggle(itemTab.pos, true, TextManager.GetStr("EQUIPMENT"), itemTab.style);
        }
        else
        {
            GUI.BeginGroup(PCStuffPanel.pos, PCStuffPanel.style);
            // In NanoMachine mode the equipment button is hidden, which keeps the player on the
            // nano grid.
            if (mInventoryManagerScript.InvenMode != GUIMode.eGui_NanoMachine && GUI.Button(itemTab.pos, TextManager.GetStr("EQUIPMENT"), itemTab.style))
            {
                SoundUtil.Playsound("Tab_Click01");
                ActiveInventoryTab = 0;
            }

            GUI.Toggle(nanoTab.pos, true, TextManager.GetStr("NANOS"), nanoTab.style);
        }
        bInArea = false;
        switch (ActiveInventoryTab)
        {
            case 0:
                {
                    // The test runs inside BeginGroup, so Event.current.mousePosition is relative
                    // to PCStuffPanel.pos, in the same space as EquipmentContentRect.
                    if (EquipmentContentRect.Contains(Event.current.mousePosition))
                    {
                        bInArea = true;
                    }
                    DoEquipmentTab();
                    GUI.Label(EquipmentContentShadowRect, "", shadowStyle);
                    break;
                }
            case 1:
                {
                    DoNanoTab();
                    GUI.Label(NanoContentShadowRect, "", shadowStyle);
                    break;
                }
        }
        GUIStyle labelGUIStyle = new GUIStyle(blankGUIstyle);
        labelGUIStyle.alignment = TextAnchor.MiddleRight;
        // Starts from the static iFusionMatter value. Only the else branch draws it; the first
        // branch reassigns remaining to the Taros amount.
        int remaining = iFusionMatter;
        int divisor = 0x5f5e100;
        if(localized.newInv == eNewInv.eNone)
        {
            GUI.DrawTexture(rectTaros, mInventoryManagerScript.TarosBack);
            remaining = mInventoryManagerScript.ownstatus.iTaros;
            divisor = 0x5f5e100;
            // Prints nine zero-padded digits, peeling off the leading one each step while the
            // divisor starts at 100,000,000 and drops tenfold. For example, 1234 shows as
            // 000001234, one 12-px label per digit.
            for (int j = 0; j < 9; j++)
            {
                int digit = remaining / divisor;
                Rect digitRect = new Rect(rectTaros.x + 2f + (12 * j), rectTaros.y + 4f, 12f, 20f);
                GUI.Label(digitRect, digit.ToString(), labelGUIStyle);
                remaining -= digit * divisor;
                divisor /= 10;
            }
        }
        else
        {
            // Logged on every GUI pass while this branch is taken.
            Logger.Log("Inventory Special Scope");
            GUI.DrawTexture(rectFusionMatter, mInventoryManagerScript.FusionMatterBack);
            // Same nine-digit breakdown as the Taros loop, using the divisor set at its
            // declaration above.
            for (int i = 0; i < 9; i++)
            {
                int digit = remaining / divisor;
                Rect digitRect = new Rect(rectFusionMatter.x + 2f + (12 * i), rectFusionMatter.y + 1f, 12f, 20f);
                GUI.Label(digitRect, digit.ToString(), labelGUIStyle);
                remaining -= digit * divisor;
                divisor /= 10;
            }
            GUI.DrawTexture(rectTaros, mInventoryManagerScript.TarosBack);
            remaining = mInventoryManagerScript.ownstatus.iTaros;
            divisor = 0x5f5e100;
            for (int j = 0; j < 9; j++)
            {
                int digit = remaining / divisor;
                Rect digitRect = new Rect(rectTaros.x + 2f + (12 * j), rectTaros.y + 4f, 12f, 20f);
                GUI.Label(digitRect, digit.ToString(), labelGUIStyle);
                remaining -= digit * divisor;
                divisor /= 10;
            }
        }
        // The shop button exists only in eGui_Equip mode; the click is handled later in DoUpdate.
        if (mInventoryManagerScript.InvenMode == GUIMode.eGui_Equip && GUI.Button(shop.pos, TextManager.GetStr("SHOP"), shop.style))
        {
            SoundUtil.ButtonSound();
            bShop = true;
        }
        // Closes the group opened by either tab branch. The close, trash, help and hammer controls
        // below are therefore placed in outer screen coordinates, not panel coordinates.
        GUI.EndGroup();
        if(GUI.Button(closeBut.pos, "", closeBut.style))
        {
            bClose = true;
        }
        if(localized.korEnchant == eKorEnchant.eUse)
        {
            // The hammer and trash areas are DragButtons with no item, typed eItemType_Hammer and
            // eItemType_Trash, which makes them drop targets for dragged items.
            mInventoryManagerScript.DragButton(hammerBut.pos, new GUIContent(""), hammerBut.style, null, false, true, InventoryManagerScript.sItemType.eItemType_Hammer);
        }
        mInventoryManagerScript.DragButton(trashBut.pos, new GUIContent(""), trashBut.style, null, false, true, InventoryManagerScript.sItemType.eItemType_Trash);
        if (GUI.Button(helpBut.pos, "", helpBut.style))
        {
            SoundUtil.ButtonSound();
            if (clickHelp != null)
            {
                clickHelp();
            }
        }
        // Resets the background tint that a grid may have set to grey during a drag.
        Color backgroundColor = new Color(1f, 1f, 1f);
        GUI.backgroundColor = backgroundColor;
    }

    /// <summary>
    /// Draws LastNanoSlot nano slots in the same five-column layout as the equipment grid, looking
    /// up items with slot type 5. The scroll view reuses EquipmentContentRect.
    /// </summary>
    private void DoNanoTab()
    {
        int x = 0;
        int y = 0;
        // The content is 5 cells wide (345 px) and LastNanoSlot / 5 + 1 rows tall; for example, 12
        // slots give 3 rows, or 207 px.
        vecScrollPos = GUI.BeginScrollView(EquipmentContentRect, vecScrollPos, new Rect(0f, 0f, (float)(5 * (SlotBoxSize + 2)), (float)((LastNanoSlot / 5 + 1) * (SlotBoxSize + 2))), false, false);

        for (int s = 0; s < LastNanoSlot; s++)
        {
            // A linear Find over the whole inventory list for each slot on each GUI pass. The
            // first item whose type is 5 and whose SlotID is s wins.
            InventoryManagerScript.PlayerInventoryItem I = mInventoryManagerScript.PlayerInventoryList.Find(delegate (InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == 5 && PII.SlotID == s; });

            GUIStyle FFTarget;

            if (I != null)
            {
                FFTarget = mInventoryManagerScript.FFSlot;

                // While a drag is in progress (mDraggedControlID > 0), the source slot is drawn at
                // half alpha. Only SlotID is compared, not slot type.
                if (mInventoryManagerScript.mDraggedControlID > 0 && mInventoryManagerScript.mActiveDragItem.SlotID == s)
                {
                    Color btnColor = new Color(1f, 1f, 1f, 0.5f);
                    GUI.color = btnColor;
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(I.icon), FFTarget, I, false, true);

                    Color clearColor = new Color(1f, 1f, 1f);
                    GUI.color = clearColor;
                }
                else
                {
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(I.icon), FFTarget, I, false, true);
                }
            }
            else
            {
                // During a drag, empty slots get a grey background as possible drop spots.
                // GUI.backgroundColor is restored to white right after.
                if (mInventoryManagerScript.mDraggedControlID > 0)
                {
                    Color btnColor = new Color(0.7f, 0.7f, 0.7f);
                    GUI.backgroundColor = btnColor;
                    // An empty slot still gets a blank placeholder item, built with the same 5 and
                    // s the lookup filters on, so DragButton has a slot to target.
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(5, s, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, false);

                    Color clearColor = new Color(1f, 1f, 1f);
                    GUI.backgroundColor = clearColor;
                }
                else
                {
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(5, s, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, false);
                }
            }

            // Wraps after column 4, so x and y follow s % 5 and s / 5.
            if (x == 4)
            {
                x = 0;
                y += 1;
            }
            else
            {
                x += 1;
            }
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Draws the fixed 50 equipment slots (slot type 1) as 10 rows of 5. Each filled slot gets a
    /// tinted frame, overlays for combine bonus, enchant level and limited edition, a count or
    /// quest label, and a cooldown overlay.
    /// </summary>
    private void DoEquipmentTab()
    {
        int x = 0;
        int y = 0;

        // The content is a fixed 345×690 px, so rows past 10 are never reachable.
        vecScrollPos = GUI.BeginScrollView(EquipmentContentRect, vecScrollPos, new Rect(0f, 0f, (float)(5 * (SlotBoxSize + 2)), (float)(10 * (SlotBoxSize + 2))), false, false);

        for (int s = 0; s < 50; s++)
        {
            InventoryManagerScript.PlayerInventoryItem I = mInventoryManagerScript.PlayerInventoryList.Find(delegate (InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == 1 && PII.SlotID == s; });

            GUIStyle FFTarget;
            
            if (I != null)
            {
                FFTarget = mInventoryManagerScript.FFSlot;

                // A red frame marks items that fail their check: equipment-range types fail
                // EnableEquip, and chest or general items fail EnableQuickUse.
                if (((I.ItemType <= InventoryManagerScript.sItemType.eItemType_Vehicle || I.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle) && mInventoryManagerScript.EnableEquip((int)I.ItemType, I.iID, I.iOpt, I.serialNumber) == false)
                    || (I.ItemType == InventoryManagerScript.sItemType.eItemType_Chest && mInventoryManagerScript.EnableQuickUse((int)I.ItemType, I.iID) == false)
                    || (I.ItemType == InventoryManagerScript.sItemType.eItemType_General && mInventoryManagerScript.EnableQuickUse((int)I.ItemType, I.iID) == false))
                {
                    FFTarget = mInventoryManagerScript.redItemBox;
                }
                else
                {
                    // Items that pass keep FFSlot unless the serial marks them premium (gold
                    // frame) or cash (silver). Premium is checked first, so an item that is both
                    // gets gold.
                    bool isCash = I.serialNumber.IsCashItem();
                    bool isPremium = I.serialNumber.IsPremiumMemberItem();

                    if (isPremium == true)
                    {
                        FFTarget = mInventoryManagerScript.goldItemBox;
                    }
                    else if (isCash == true)
                    {
                        FFTarget = mInventoryManagerScript.silverItemBox;
                    }
                }

                if (mInventoryManagerScript.mDraggedControlID > 0 && mInventoryManagerScript.mActiveDragItem.SlotID == s)
                {
                    Color btnColor = new Color(1f, 1f, 1f, 0.5f);
                    GUI.color = btnColor;
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(I.icon), FFTarget, I, true);

                    // Only item types ordered before eItemType_Hammer in the enum get the combine
                    // and enchant marks.
                    if (I.ItemType < InventoryManagerScript.sItemType.eItemType_Hammer)
                    {
                        // iOpt packs two 16-bit fields: the high half is the combine bonus and the
                        // low half the enchant value. For example, 0x00010003 gives bonus 1, which
                        // draws the combi mark, and low 3, which shows "+2".
                        short iBonus = (short)((I.iOpt >> 16) & 0xffff);
                        if (localized.combine == eCombine.eUse && iBonus > 0)
                        {
                            Rect combiLabelRect = new Rect((x * (SlotBoxSize + 2)) + 36, (y * (SlotBoxSize + 2)) + 36, 26, 26);
                            GUI.Label(combiLabelRect, "", "combi");
                        }

                        if (localized.korEnchant == eKorEnchant.eUse && (I.iOpt & 0xffff) > 1)
                        {
                            // The shown level is the stored value minus one, which is why a stored
                            // value of 1 draws no label.
                            int iEnchantLevel = I.iOpt & 0xffff;
                            iEnchantLevel--;

                            Rect enchantLabelRect = new Rect(x * (SlotBoxSize + 2), (y * (SlotBoxSize + 2)) + 55, 25, 12);
                            GUI.Label(enchantLabelRect, ("+" + iEnchantLevel), "enchantlevel");
                        }
                    }

                    // Drawn over the slot's top-left corner at 62×62 px.
                    if (I.serialNumber.IsLimitedEditionItem())
                    {
                        Rect LimitedRect = new Rect(x * (SlotBoxSize + 2), (y * (SlotBoxSize + 2)), 62, 62);
                        GUI.Label(LimitedRect, "", "limiteded");
                    }

                    Color clearColor = new Color(1f, 1f, 1f);
                    GUI.color = clearColor;
                }
                else
                {
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(I.icon), FFTarget, I, true);

                    if (I.ItemType < InventoryManagerScript.sItemType.eItemType_Hammer)
                    {
                        short iBonus = (short)((I.iOpt >> 16) & 0xffff);
                        if (localized.combine == eCombine.eUse && iBonus > 0)
                        {
                            Rect combiLabelRect = new Rect((x * (SlotBoxSize + 2)) + 36, (y * (SlotBoxSize + 2)) + 36, 26, 26);
                            GUI.Label(combiLabelRect, "", "combi");
                        }

                        if (localized.korEnchant == eKorEnchant.eUse && (I.iOpt & 0xffff) > 1)
                        {
                            int iEnchantLevel = I.iOpt & 0xffff;
                            iEnchantLevel--;

                            Rect enchantLabelRect = new Rect(x * (SlotBoxSize + 2), (y * (SlotBoxSize + 2)) + 55, 25, 12);
                            GUI.Label(enchantLabelRect, ("+" + iEnchantLevel), "enchantlevel");
                        }
                    }

                    if (I.serialNumber.IsLimitedEditionItem())
                    {
                        Rect LimitedRect = new Rect(x * (SlotBoxSize + 2), (y * (SlotBoxSize + 2)), 62, 62);
                        GUI.Label(LimitedRect, "", "limiteded");
                    }
                }

                // For general items, iOpt is printed as plain text at a 5-px inset, not decoded as
                // bonus and enchant.
                if (I.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                {
                    Rect AmountRect = new Rect((x * (SlotBoxSize + 2)) + 5, (y * (SlotBoxSize + 2)) + 5, SlotBoxSize, SlotBoxSize);
                    GUI.Label(AmountRect, I.iOpt.ToString());
                }

                // Quest items show the localized "Quest" string followed by the item's iID.
                if (I.ItemType == InventoryManagerScript.sItemType.eItemType_Quest)
                {
                    Rect IDRect = new Rect((x * (SlotBoxSize + 2)) + 5, (y * (SlotBoxSize + 2)) + 5, SlotBoxSize, SlotBoxSize);
                    GUI.Label(IDRect, (TextManager.GetStr("Quest") + " " + I.iID));
                }

                // The cooldown overlay is inset 2 px on each side, giving 63×63 inside the 67-px
                // slot.
                Rect r = new Rect((x * (SlotBoxSize + 2)) + 2, (y * (SlotBoxSize + 2)) + 2, SlotBoxSize - 4, SlotBoxSize - 4);

                GameCondition.QuickItemCool(r, I);
            }
            else
            {
                // Same grey drop-spot tint as the nano grid. The equipment placeholder passes true
                // as the last DragButton argument, where the nano one passes false.
                if (mInventoryManagerScript.mDraggedControlID > 0)
                {
                    Color btnColor = new Color(0.7f, 0.7f, 0.7f);
                    GUI.backgroundColor = btnColor;
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(1, s, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true);

                    Color clearColor = new Color(1f, 1f, 1f);
                    GUI.backgroundColor = clearColor;
                }
                else
                {
                    mInventoryManagerScript.DragButton(new Rect(x * (SlotBoxSize + 2), y * (SlotBoxSize + 2), SlotBoxSize, SlotBoxSize), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(1, s, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true);
                }

            }

            if (x == 4)
            {
                x = 0;
                y += 1;
            }
            else
            {
                x += 1;
            }
        }

        GUI.EndScrollView();
    }

    /// <summary>
    /// Moves the shared offset up by f, so a positive f scrolls toward the top. The value is passed
    /// to the next BeginScrollView.
    /// </summary>
    public void Scroll(float f)
    {
        vecScrollPos.y = vecScrollPos.y - f;
    }

    public delegate void VoidDelegate();
    /// <summary>
    /// Set by the owner. DoUpdate calls closeDialog on close and on shop; the help button calls
    /// clickHelp, and each is skipped while null.
    /// </summary>
    public VoidDelegate closeDialog = null;
    public VoidDelegate clickHelp = null;

    /// <summary>
    /// The window's slide-in after ShowWindow: fWindowScroll runs from 0 to 1 at fScrollFos per
    /// second, and the panel takes no input until it arrives. A speed of 0 shows it at once.
    /// </summary>
    void ScrollWindow()
    {
        if (fWindowScroll < 1f)
        {
            // With fScrollFos = 4, the value reaches 1 after 0.25 s, and from then on this method
            // does nothing until ShowWindow resets it.
            fWindowScroll = (Time.time - fScrollStart) * fScrollFos;
            if (fWindowScroll >= 1f || fScrollFos <= 0f)
                fWindowScroll = 1f;
            else
                GUI.enabled = false;
        }
    }
}
