/*
 * Draws a player street-stall window with Unity's immediate-mode GUI and keeps a local list of
 * stall entries in step with server replies. SetReady puts it in own-store mode, listing slot type
 * 17 up to the server's maximum slot count. SetListItem followed by ShowListItem puts it in
 * visitor mode, copying another stall's entries into the shared inventory list as slot type 18.
 * Each frame OnGUI draws the backgrounds, runs the slide-in and title, then the list through
 * DrawListBack, RenderItem, DoSlot and DrawItemInfo, and finally the open/close buttons for the
 * current mode. ShowWindow must run before any drawing because it fetches the
 * InventoryManagerScript that every drawing method reads and that row clicks and registrations are
 * handed to.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Panel_UserStore : MonoBehaviour
{
    /// <summary>
    /// While true, OnGUI turns GUI.enabled off for the whole frame, so no control in the window
    /// reacts.
    /// </summary>
    public bool bSend = false;
    public GameObject mInventoryManager;
    /// <summary>
    /// When 1, unaffordable prices turn red and the second, reduced price line is left out; any
    /// other value shows that second line.
    /// </summary>
    public int iMode = 0;
    /// <summary>
    /// Inventory slot type the list shows: SetReady sets 17 (own stall) and ShowListItem sets 18
    /// (another player's stall).
    /// </summary>
    int iSlotType;
    public Rect UserVenvorRect = new Rect(0, 0, 580, 652);
    public Rect StoreDlgRect = new Rect(45, 45, 485, 446);
    public Rect rectStoreinfo = new Rect(45, 45, 485, 47);
    public Rect tableRect = new Rect(45, 73, 458, 337);
    public Rect rectendorDlg = new Rect(45, 45, 485, 446);
    public Rect rectStoreTitle = new Rect(150, 10, 300, 35);
    public Rect rectNpcName = new Rect(150, 38, 300, 35);
    public Rect itemIconRect = new Rect(45, 88, 160, 110);
    public Rect rectStore = new Rect(57, 18, 463, 128);
    public Rect NpcFace = new Rect(57, 25, 85, 85);
    public Rect NpcName = new Rect(130, 37, 128, 25);
    /// <summary>
    /// Scroll subtracts clamped wheel deltas from y.
    /// </summary>
    public Vector2 vecScrollPos = new Vector2(0, 0);
    /// <summary>
    /// Offset of the list group inside tableRect; its x and y also shrink the group's width and
    /// height.
    /// </summary>
    public Vector2 vecVenderListPos = new Vector2(0, 0);
    public Texture backFillImage;
    public Texture backImage;
    public Rect rectBuybackTabBut = new Rect(270, 7, 90, 37);
    public Rect rectBuybackTab = new Rect(260, 0, 113, 53);
    public Rect rectBuyTabBut = new Rect(115, 7, 90, 37);
    public Rect rectBuyTab = new Rect(105, 0, 113, 53);
    public Texture textureBuybackTabOver;
    public Texture textureBuybackTabNor;
    public Texture textureBuybackTab;
    public Texture textureBuyTabOver;
    public Texture textureBuyTabNor;
    public Texture textureBuyTab;
    public Rect rectStoreStart;
    public Rect rectGame;
    public Rect listBackRect = new Rect(0, 88, 476, 161);
    public Rect tableShadowRect = new Rect(0, 0, 1000, 8);
    /// <summary>
    /// Recomputed by RenderItem on every GUI event: true while the mouse is over tableRect.
    /// </summary>
    public bool bInArea = false;
    // a row of the list: the item's box, name, level and price, placed as the vendor's rows (Panel_Vendor)
    Rect rectItemBox = new Rect(50, 15, 80, 80);
    Vector2 vecItemPos = new Vector2(50, 15);
    Rect rectItemName = new Rect(140, 7, 200, 30);
    Vector2 vecItemNamePos = new Vector2(140, 7);
    Vector2 vecItemLavelPos = new Vector2(140, 42);
    Rect rectItemPrice = new Rect(350, 42, 60, 30);
    Vector2 vecItemPrice = new Vector2(350, 42);
    public Transform npc;
    public Texture npcIcon;
    int mItemNums = 0;
    string mUserName = null;
    public Texture itmeBar;
    private GUIStyle redItemBox;
    private GUIStyle goldItemBox;
    private GUIStyle silverItemBox;
    private GUIStyle ItemBox;
    InventoryManagerScript mInventoryManagerScript;
    /// <summary>
    /// Slide-in progress from 0 to 1; ShowWindow resets it to 0.
    /// </summary>
    private float fWindowScroll = 0;
    public float fScrollFos = 0;
    public Texture infoTexture;
    sP_FE2CL_PC_STREETSTALL_REP_READY_SUCC stroeSucc;
    /// <summary>
    /// Number of list slots DoSlot walks: the server maximum from SetReady, or the last visitor
    /// entry's list slot plus one from ShowListItem.
    /// </summary>
    private int itemSlotNums;
    /// <summary>
    /// Picks which buttons OnGUI draws; eNONE_STORE draws none of them.
    /// </summary>
    cnStore.eStoreMode storeMode = cnStore.eStoreMode.eNONE_STORE;
    /// <summary>
    /// In own-store mode, 0 means not yet opened and 1 means opened (StoreStart). While it is 1,
    /// clicking a slot-type-17 row shows a message instead of calling VendorClickItem.
    /// </summary>
    int storeFlag;
    /// <summary>
    /// One stall entry as the server reported it. A price of -1 marks it sold (SellItem), and
    /// iItemSlot stays 0 for entries from SetListItem.
    /// </summary>
    class sRegistItem
    {
        public int iListSlot;
        public int iItemSlot;
        public int price;
        public sItemBase itembase;
    }
    /// <summary>
    /// Cleared by ShowWindow, appended to by RegistItem and SetListItem, and shrunk by
    /// UnregistItem, which matches on list slot.
    /// </summary>
    List<sRegistItem> list = new List<sRegistItem>();
    void DrawListBack()
    {
        GUIStyle scrollbar = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
        GUIStyle bottomback = mInventoryManagerScript.FFGuiSkin.GetStyle("vendorlistback");
        GUIStyle backbar = mInventoryManagerScript.FFGuiSkin.GetStyle("vendorlistbackbar");

        // Everything up to EndGroup is placed relative to StoreDlgRect, including the table drawn
        // by RenderItem.
        GUI.BeginGroup(StoreDlgRect);
        GUI.Label(listBackRect, "", bottomback);

        // Thin bar 20 px down, spanning the list's width.
        Rect n4 = new Rect(0, 20, 486f, 13f);
        GUI.Label(n4, "", backbar);


        GUI.DrawTexture(rectBuyTab, textureBuyTab);
        GUI.Button(rectBuyTabBut, TextManager.GetStr("Item"), scrollbar);

        RenderItem();

        GUI.EndGroup();
    }
    void RenderNpc()
    {
        // Title is the user name followed by a localized suffix, drawn over infoTexture.
        GUI.BeginGroup(rectStoreinfo, infoTexture);
        GUI.Label(rectStoreTitle, mUserName + TextManager.GetStr(" Stroe"));
        GUI.EndGroup();
    }
    /// <summary>
    /// Draws row n with rows 80 px apart, so row 2 sits at y 15 + 160 = 175. For a null item it
    /// draws only an empty slot at rectItemBox wherever the caller last placed it; DoSlot sets that
    /// position just before the call.
    /// </summary>
    void DrawItemInfo(InventoryManagerScript.PlayerInventoryItem pItem, int n)
    {
        if (pItem == null)
        {
            GUI.Button(rectItemBox, "", mInventoryManagerScript.FFSlotEmpty);
            return;
        }

        GUIStyle blankBox = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
        cnItemDisplayInfo itemInfo = new cnItemDisplayInfo();
        itemInfo.SetData((int)pItem.ItemType, pItem.iID, pItem.iOpt);

        rectItemBox.x = vecItemPos.x;
        rectItemBox.y = vecItemPos.y + 80 * n;

        int price = 0;
        price = pItem.iTaros;
        // If the price is above the player's taros, the icon is drawn first and the frame laid
        // over it at 40% alpha; otherwise the frame comes first and the icon sits on top. The
        // frame is red for types up to 6 or vehicles that EnableEquip rejects; otherwise it is
        // gold for premium-member items, silver for cash items, or the plain slot.
        if (price > mInventoryManagerScript.ownstatus.iTaros)
        {
            if (((int)pItem.ItemType <= 6 || pItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                && !mInventoryManagerScript.EnableEquip((int)pItem.ItemType, pItem.iID, pItem.iOpt, pItem.serialNumber))
            {
                GUI.Button(rectItemBox, itemInfo.Icon, blankBox);
                Color shadowColor = new Color(1.0f, 1.0f, 1.0f, 0.4f);
                GUI.color = shadowColor;
                GUI.Label(rectItemBox, "", redItemBox);
                // Restores full colour so the following labels are not faded.
                GUI.color = Color.white;
            }
            else
            {
                GUIStyle FFMSlot1 = mInventoryManagerScript.FFSlot;
                if (pItem.serialNumber.IsPremiumMemberItem() == true)
                    FFMSlot1 = mInventoryManagerScript.goldItemBox;
                else if (pItem.serialNumber.IsCashItem() == true)
                    FFMSlot1 = mInventoryManagerScript.silverItemBox;

                GUI.Button(rectItemBox, itemInfo.Icon, blankBox);
                Color shadowColor2 = new Color(1.0f, 1.0f, 1.0f, 0.4f);
                GUI.color = shadowColor2;
                GUI.Label(rectItemBox, "", FFMSlot1);
                GUI.color = Color.white;
            }
        }
        else
        {
            if (((int)pItem.ItemType <= 6 || pItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                && !mInventoryManagerScript.EnableEquip((int)pItem.ItemType, pItem.iID, pItem.iOpt, pItem.serialNumber))
            {
                GUI.Label(rectItemBox, "", redItemBox);
                GUI.Button(rectItemBox, itemInfo.Icon, blankBox);
            }
            else
            {
                GUIStyle FFMSlot = mInventoryManagerScript.FFSlot;
                if (pItem.serialNumber.IsPremiumMemberItem() == true)
                    FFMSlot = mInventoryManagerScript.goldItemBox;
                else if (pItem.serialNumber.IsCashItem() == true)
                    FFMSlot = mInventoryManagerScript.silverItemBox;

                GUI.Label(rectItemBox, "", FFMSlot);
                GUI.Button(rectItemBox, itemInfo.Icon, blankBox);
            }
        }

        // General items show their iOpt value as a count in the slot's top-left corner.
        if (pItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
        {
            Rect rectItemCount = new Rect(rectItemBox.left + 5, rectItemBox.top + 5, 62, 62);
            GUI.Label(rectItemCount, pItem.iOpt.ToString());
        }
        rectItemName.x = vecItemNamePos.x;
        rectItemName.y = vecItemNamePos.y + 80 * n;
        GUI.Label(rectItemName, itemInfo.Name);

        GUI.color = Color.yellow;
        // rectItemName is reused for the level line, 35 px below the name.
        rectItemName.x = vecItemLavelPos.x;
        rectItemName.y = vecItemLavelPos.y + 80 * n;
        GUI.Label(rectItemName, TextManager.GetStr("LEVEL") + " " + itemInfo.iLevel);
        // Price colour bands: below 1,000 grey, below 10,000 white, below 100,000 green, below
        // 1,000,000 yellow, and anything higher magenta. For example, 25,000 is drawn green. In
        // mode 1, red for an unaffordable price overrides these bands.
        if (iMode == 1 && price > mInventoryManagerScript.ownstatus.iTaros)
        {
            GUI.color = Color.red;
        }
        else
        {
            GUI.color = Color.white;

            if (price < 1000)
            {
                Color priceColor = new Color(0.4f, 0.4f, 0.4f);
                GUI.color = priceColor;
            }
            else if (price < 10000)
            {
                GUI.color = Color.white;
            }
            else if (price < 100000)
            {
                Color gPriceColor = new Color(0.2f, 1f, 0.0f);
                GUI.color = gPriceColor;
            }
            else if (price < 1000000)
            {
                Color rPriceColor = new Color(1f, 1f, 0f);
                GUI.color = rPriceColor;
            }
            else
            {
                Color sPriceColor = new Color(1f, 0.0f, 1f);
                GUI.color = sPriceColor;
            }
        }
        rectItemPrice.x = vecItemPrice.x;
        // The price sits 30 px above its vector's y, so row 0 draws it at y 12.
        rectItemPrice.y = vecItemPrice.y + 80 * n - 30;

        // "{0:N}" adds group separators and, in cultures with two decimals, ".00". Remove drops
        // the last three characters, so 12345 becomes "12,345.00" and then "12,345".
        string strPrice = string.Format("{0:N}", price);
        strPrice = strPrice.Remove(strPrice.Length - 3);
        GUI.Label(rectItemPrice, strPrice + " " + TextManager.GetStr("TAROS"));
        if (iMode != 1)
        {

            // The second line is 10 px lower and shows the price minus 5%, with the deduction
            // truncated: 1000 gives 950, and 999 gives 999 - 49 = 950. It is skipped for 0 and for
            // the -1 sold mark.
            rectItemPrice.y += 10f;
            if (price > 0)
            {
                int questPrice = price - (int)(price * 0.05);
                strPrice = string.Format("{0:N}", questPrice);
                strPrice = strPrice.Remove(strPrice.Length - 3);
                GUI.Label(rectItemPrice, strPrice + " " + TextManager.GetStr("TAROS"));
            }
        }

        GUI.color = Color.white;
    }

    /// <summary>
    /// Walks slots 0 to itemSlotNums-1 and looks up the inventory item whose iSlotType and
    /// BankSlotID match. n counts rows actually drawn: with type 18, empty slots are skipped so
    /// visitor rows pack together, while with type 17 every slot gets a row.
    /// </summary>
    void DoSlot()
    {
        GUIStyle blankBox = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");

        // Remembers the incoming enabled state so sold rows can be greyed out and the state
        // restored afterwards.
        bool bSet = GUI.enabled;

        // The group is 5 px narrower than the table, less the list offset.
        Rect rectVender = new Rect(vecVenderListPos.x, vecVenderListPos.y, tableRect.width - vecVenderListPos.x - 5, tableRect.height - vecVenderListPos.y);
        GUI.BeginGroup(rectVender);

        int n = 0;
        for (int i = 0; i < itemSlotNums; i++)
        {
            InventoryManagerScript.PlayerInventoryItem PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return item.iSlotType == iSlotType && item.BankSlotID == i; });
            if (iSlotType == 18)
            {
                if (PII == null)
                    continue;
            }

            rectItemBox.x = vecItemPos.x;
            rectItemBox.y = vecItemPos.y + 80 * n;

            // A negative iTaros is the sold mark set by SellItem; that row is disabled but still
            // drawn.
            if (PII != null && PII.iTaros < 0)
            {
                GUI.enabled = false;
            }
            else
            {
                GUI.enabled = bSet;
            }

            if (PII != null)
            {
                if (Input.GetMouseButtonUp(1))
                {
                    Rect rectVenderItem = new Rect(0, 80 * n, 433, 75) ;
                    // A click on the full 433×75 row plays the button sound. In an opened own
                    // store it refuses with a message; otherwise it hands the item to
                    // VendorClickItem.
                    if (GUI.Button(rectVenderItem, itmeBar, blankBox))
                    {
                        SoundUtil.ButtonSound();
                        if (iSlotType == 17 && storeFlag == 1)
                        {
                            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, "Can't unregist item.");
                        }
                        else
                        {
                            mInventoryManagerScript.VendorClickItem(PII);
                        }
                    }
                }
                else
                {
                    Rect rectVendList = new Rect(0, 80 * n, 433, 75);
                    if (GUI.Button(rectVendList, itmeBar, blankBox))
                    {
                        SoundUtil.ButtonSound();
                        if (iSlotType == 17 && storeFlag == 1)
                        {
                            cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, null, null, "Can't unregist item.");
                        }
                        else
                        {
                            mInventoryManagerScript.VendorClickItem(PII);
                        }
                    }
                }
            }
            else
            {
                // An empty slot shows only the bar; its click result is ignored.
                Rect rectVeall = new Rect(0, 80 * n, 433, 75);

                GUI.Button(rectVeall, itmeBar, blankBox);
            }



            // Drawn after the row button so the icon and text appear on top of the bar.
            DrawItemInfo(PII, n);
            n++;
        }
        GUI.enabled = bSet;
        GUI.EndGroup();
    }
    void RenderItem()
    {
        bInArea = false;
        // This is called inside StoreDlgRect's group, so the mouse position and tableRect are
        // compared in that group's coordinates.
        if (tableRect.Contains(Event.current.mousePosition) == true)
        {
            bInArea = true;
        }
        GUIStyle backshadowbar = mInventoryManagerScript.FFGuiSkin.GetStyle("shadow");

        GUI.BeginGroup(tableRect);
        DoSlot();
        // The shadow strip is drawn after the slots so it overlays the top of the list.
        GUI.Label(tableShadowRect, "", backshadowbar);
        GUI.EndGroup();
    }
    /// <summary>
    /// Resets the slide-in and the entry list, fetches the inventory manager object and its
    /// InventoryManagerScript, and loads the two background textures only if they are not already
    /// set.
    /// </summary>
    public void ShowWindow()
    {
        fWindowScroll = 0f;
        list.Clear();
        mInventoryManager = GlobalManager.GetManager(11);
        mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));

        if (backFillImage == null)
            backFillImage = (AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture);
        if (backImage == null)
            backImage = (AssetLoader.Load("UIAssets/UI_backgrounds/vendorback.psd", typeof(Texture)) as Texture);
    }
    public void FreeAssets()
    {
        if (backFillImage == null)
            backFillImage = null;
        if (backImage == null)
            backImage = null;

        // Triggers a garbage collection through the loader and logs it.
        JalvelorLoader.GabageCollect();
        Logger.Log("Panel_Store Gabage Collect");
    }
    /// <summary>
    /// Counts occupied slots 0 to 19 of slot type 9, matched by SlotID, into mItemNums.
    /// </summary>
    public void SetStoreItem()
    {
        mItemNums = 0;
        for (int i = 0; i < 20; i++)
        {
            InventoryManagerScript.PlayerInventoryItem PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return item.iSlotType == 9 && item.SlotID == i; });
            if (PII != null)
                mItemNums++;
        }
    }
    void OnGUI()
    {

        if (bSend || GameFrame.bHelp == true)
            GUI.enabled = false;

        GUI.depth = 10;
        // Centres a 1920×1440 fill, so on a 1280×720 screen it starts at (-320, -360) and
        // overhangs every edge.
        Rect fillRect = new Rect((Screen.width - 1920) / 2, (Screen.height - 1440) / 2, 1920, 1440);
        GUISkin save = GUI.skin;
        GUI.skin = mInventoryManagerScript.FFGuiSkin;
        GUI.DrawTexture(fillRect, backFillImage, ScaleMode.ScaleToFit);

        // A 585×653 back panel at x = (width - 1036) / 2, which is 442 on a 1920-wide screen.
        Rect backRect = new Rect((Screen.width - 1036) / 2, (Screen.height - 653) / 2, 585, 653);
        GUI.DrawTexture(backRect, backImage, ScaleMode.ScaleToFit);

        // Runs before the popup check; while the window is still sliding in, it can disable input
        // for this frame.
        ScrollWindow();
        // Any system message box or popup makes the window below it non-interactive.
        if (cnSystemMessageManager.IsSysPopUp() == true || PopupControll.IsShowPopup() == true)
        {
            GUI.enabled = false;
        }

        GUI.BeginGroup(UserVenvorRect);
        RenderNpc();
        DrawListBack();

        if (storeMode == cnStore.eStoreMode.eMyStore)
        {

            if (storeFlag == 0)
            {
                // OPEN STORE sends the open event only if some slot of the current type is
                // occupied. The loop stops at the first hit, so n is only ever 0 or 1.
                if (GUI.Button(rectStoreStart, TextManager.GetStr("OPEN STORE")))
                {
                    int n = 0;
                    for (int i = 0; i < itemSlotNums; i++)
                    {
                        InventoryManagerScript.PlayerInventoryItem PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate (InventoryManagerScript.PlayerInventoryItem item) { return item.iSlotType == iSlotType && item.BankSlotID == i; });
                        if (PII != null)
                        {
                            n++;
                            break;
                        }
                    }
                    if (n > 0)
                    {
                        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnStore.FuncType.OpenStore);
                        cnEvent.SendEvent(ev);
                    }
                }
            }
            else if (storeFlag == 1)
            {
                if (GUI.Button(rectStoreStart, TextManager.GetStr("CLOSE STORE")))
                {
                    // Unity's SendMessage calls CloseDlg on components of this GameObject.
                    SendMessage("CloseDlg");
                }
                if (GUI.Button(rectGame, TextManager.GetStr("GO TO GAME")))
                {
                    cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnStore.FuncType.GotoMain);
                    cnEvent.SendEvent(ev);
                }
            }
        }
        else if (storeMode == cnStore.eStoreMode.eUserStore)
        {
            if (GUI.Button(rectStoreStart, TextManager.GetStr("CLOSE STORE")))
            {
                SendMessage("CloseDlg");
            }
        }
        GUI.EndGroup();
        // Restores the skin that was active before this panel drew.
        GUI.skin = save;
    }
    public void Scroll(float fVal)
    {
        // Each step moves by at most 30 px: a delta of 50 lowers y by 30.
        fVal = Mathf.Clamp(fVal, -30, 30);
        vecScrollPos.y -= fVal;
    }
    public void SetMode(cnEvent myevent)
    {
        int mode = (int)myevent[0];
        switch (mode)
        {
            case 0:
                {
                    int value = (int)myevent[1];
                }
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }
    /// <summary>
    /// Stores the ready reply and switches to an own stall that is not yet opened, sized to the
    /// server's slot maximum.
    /// </summary>
    public void SetReady(sP_FE2CL_PC_STREETSTALL_REP_READY_SUCC succ)
    {
        stroeSucc = succ;
        itemSlotNums = succ.iItemListCountMax;
        iSlotType = 17;
        storeMode = cnStore.eStoreMode.eMyStore;
        storeFlag = 0;
    }
    /// <summary>
    /// Forwards the clicked item to the inventory script's store handling.
    /// </summary>
    public void SetItemTaros(InventoryManagerScript.PlayerInventoryItem pItem)
    {
        mInventoryManagerScript.StoreClickItem(pItem);
    }
    /// <summary>
    /// Records a confirmed registration locally and mirrors it into the inventory script with the
    /// attach flag set to true.
    /// </summary>
    public void RegistItem(sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC succ)
    {
        sRegistItem item = new sRegistItem();
        item.iItemSlot = succ.iItemInvenSlotNum;
        item.iListSlot = succ.iItemListNum;
        item.itembase = succ.Item;
        item.price = succ.iPrice;
        list.Add(item);
        mInventoryManagerScript.AttachStoreItem(succ.Item, succ.iItemInvenSlotNum, succ.iItemListNum, succ.iPrice, true);
    }
    public void UnregistItem(sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC succ)
    {
        sItemBase itembase = new sItemBase();
        // Drops the local entry with that list slot if there is one. The inventory script is told
        // to detach that list slot in every case, using an empty item, slot 0 and price 0.
        sRegistItem r = list.Find(delegate(sRegistItem PII) { return PII.iListSlot == succ.iItemListNum; });
        if (r != null)
        {
            list.Remove(r);
        }
        mInventoryManagerScript.AttachStoreItem(itembase, 0, succ.iItemListNum, 0, false);
    }
    /// <summary>
    /// Marks a sale twice: the inventory item of the current slot type whose SlotID equals islot
    /// gets -1 (DoSlot disables negative prices), and the matching local entry's price also becomes
    /// -1.
    /// </summary>
    public void SellItem(int islot)
    {
        InventoryManagerScript.PlayerInventoryItem PII =  mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return item.iSlotType == iSlotType && item.SlotID == islot; });
        if (PII != null)
        {
            PII.iTaros = -1;
        }
        Logger.Log("SellItem " + islot);
        sRegistItem r = list.Find(delegate(sRegistItem item) { return item.iListSlot == islot; });
        if (r != null)
        {
            Logger.Log("reg.price  " + r.price);
            r.price = -1;
            Logger.Log("reg.price  " + r.price);
        }
    }
    /// <summary>
    /// Collects one entry of another player's stall; ShowListItem turns the collected entries into
    /// rows.
    /// </summary>
    public void SetListItem(sCNStreetStall_ItemInfo_for_Client client)
    {
        sRegistItem item = new sRegistItem();
        item.iListSlot = client.iListNum;
        item.itembase = client.Item;
        item.price = client.iPrice;
        list.Add(item);
    }
    /// <summary>
    /// For each entry, adds a slot-type-18 inventory item whose SlotID is the list slot, then finds
    /// it again to set its price and BankSlotID, the key DoSlot matches on. itemSlotNums ends as
    /// the last entry's list slot plus one: entries 0, 3 and 5 give 6 slots, but entries 5 then 2
    /// give 3. An empty list gives 0 slots.
    /// </summary>
    public void ShowListItem()
    {
        itemSlotNums = 0;

        foreach (sRegistItem r in list)
        {
            mInventoryManagerScript.PlayerInventoryList.Add(new InventoryManagerScript.PlayerInventoryItem(18, r.iListSlot, "",
                              r.itembase.iTimeLimit, r.itembase.iSerial, (Texture2D)AvatarUtil.GetIconTexture(AvatarUtil.GetEquipIconElement(r.itembase.iType, r.itembase.iID, r.itembase.iOpt)),
                              (InventoryManagerScript.sItemType)(int)r.itembase.iType, (int)r.itembase.iID, r.itembase.iOpt, false));

            // Find returns the first slot-type-18 item with this SlotID.
            InventoryManagerScript.PlayerInventoryItem p = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == 18 && PII.SlotID == r.iListSlot; });
            p.iTaros = r.price;
            p.BankSlotID = r.iListSlot;
            Logger.Log("ShowListItem iPrice"+ r.price + " BankSlotId " + p.BankSlotID);
            itemSlotNums = r.iListSlot + 1;
        }
        iSlotType = 18;
        storeMode = cnStore.eStoreMode.eUserStore;
    }
    /// <summary>
    /// Marks the stall as opened and re-attaches every recorded entry with its source slot, list
    /// slot and price.
    /// </summary>
    public void StoreStart()
    {
        storeFlag = 1;
        foreach (sRegistItem r in list)
        {
            mInventoryManagerScript.AttachStoreItem(r.itembase, r.iItemSlot, r.iListSlot, r.price, true);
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
