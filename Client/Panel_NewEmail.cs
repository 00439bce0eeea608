/*
 * Draws and runs the new-mail compose panel with Unity's immediate-mode GUI. Each OnGUI pass
 * slides the panel into place, draws any open popup (buddy list or taros keypad), then the
 * buttons, subject and body fields, postage line and four attachment slots. Init must run
 * (ShowWindow calls it) before the first OnGUI, because it fetches the inventory manager script
 * that nearly every draw call uses, empties the draft and fills the buddy list. Attachments are
 * items in the inventory manager's list whose slot type is the send-email slot, with BankSlotID 0
 * to 3. Opening a popup sets the manager's PopupWindowIsModal flag, which draws the main panel
 * disabled until the popup closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Panel_NewEmail : MonoBehaviour {

	/// <summary>
	/// Layout rectangles. rectEmail is the outer group, moved every frame by ScrollWindow; the
	/// buddy box is placed inside it, and the other mail controls inside the rectEmailRect group.
	/// </summary>
	public Rect rectEmail;
	public Rect rectEmailRect;
    public Rect rectMailTitle;
	public Rect rectCloseBut;
	public Rect rectTo;
	public Rect rectSubjectNew;
	public Rect rectToName;
	public Rect rectSubjectNameNew;
	public Rect rectBuddyBut;
	public Rect rectSubjectDataNew;
	public Rect rectSubjectDataNewBack;
	public Rect rectClipBoxNew;
	public Rect rectAttStr;
	public Rect rectItemBoxNew;
	public Rect rectAddTarosBut;
	public Rect rectTarosNew;
	public Rect rectPostage;
	public Rect rectCancelBut;
	public Rect rectSendBut;
	public Rect rectBuddyBox;
	public Rect rectBuddyTitle;
	public Rect rectBuddyClose;
	public Rect rectBuddyListBox;
	public Rect rectBuddyListBut;
	public Texture buddyTexture;

	/// <summary>
	/// Keypad popup layout, built once in Init rather than exposed for editing.
	/// </summary>
	private Rect rectCacuBox;
	private Rect rectCacuTitle;
	private Rect rectCacuCloseBut;
	private Rect rectValueType;
	private Rect rectCacuWindow;
	/// <summary>
	/// Twelve keypad cells: 0 to 9 are the digits, 10 is the clear key and 11 is a blank key;
	/// butstyle holds one style per cell.
	/// </summary>
	private Rect[] rectCacuBut;
	private Rect rectCacuValRect;
	private Rect rectCacuEnter;
	public Texture cacuTexture;
	public Texture cacuButtonBack;
	private GUIStyle[] butstyle;
	private long iMaxNums;
	/// <summary>
	/// Value being typed on the keypad; CacuNums keeps it at or below iMaxOptCount.
	/// </summary>
	private long iCacuNums;
	/// <summary>
	/// Scroll offsets for the buddy list and the body text; Scroll moves one of them, chosen by
	/// inText.
	/// </summary>
	public Vector2 scrBuddyPos;
	public Vector2 scrTextPos;
	
///////Mail Data//////
	public string username;
	public string subject;
	public string subdata;
	public int taros;
	public int iPostage;
	/// <summary>
	/// Upper bound used both to cap the keypad value and, on Send, to check that postage plus
	/// attached taros fit.
	/// </summary>
	public int iMaxOptCount;
	public GameObject mInventoryManager;
	private InventoryManagerScript mInventoryManagerScript;
	/// <summary>
	/// Recipient id passed with the send event; set only by ClickBuddy and ReplyEmail.
	/// </summary>
	private long SelectUser;
///////////////////
	
	private bool bBuddyWindow;
	/// <summary>
	/// When set, OnGUI draws the taros keypad popup.
	/// </summary>
	private bool bCalWindow;
    public bool bSend; //true for when the letter has been sent
    /// <summary>
    /// Either this or bSend disables every control at the start of OnGUI.
    /// </summary>
    public bool bMailSend;
    /// <summary>
    /// True for a frame when the mouse is over the body text area or the buddy box.
    /// </summary>
    public bool bInArea;
	/// <summary>
	/// Picks the scroll view that Scroll moves; set by hovering the body (true) or the buddy box
	/// (false), and otherwise keeps its last value.
	/// </summary>
	private bool inText;

	/// <summary>
	/// Buddies with a positive iPCUID, rebuilt by ClearList; its order is the row order of the
	/// buddy popup.
	/// </summary>
	private List<sBuddyBaseInfo> buddyList = new List<sBuddyBaseInfo>();
	//scroll animation
	private float fWindowScroll;
	/// <summary>
	/// Progress added per second, so a value of 2 finishes the slide in half a second.
	/// </summary>
	public float fScrollFos;

	public Texture imageBack;
	public Texture clip;
		
	//Function List
	public void HidePopup()
	{
		// Closes both popups; PopupWindowIsModal is left as it is.
		bCalWindow = false;
		bBuddyWindow = false;
	}
	
	public void ShowWindow()
	{
        // The background is loaded on the first show only and reused afterwards.
        if (imageBack == null) {
            imageBack = AssetLoader.Load("UIAssets/UI_backgrounds/emailnew.png",  typeof(Texture)) as Texture;
        }
		// Restarts the slide-in before Init resets the draft.
		fWindowScroll = 0.0f;
		Init();
    }
	
	private void ScrollWindow()
	{
		int halfX = 0;
		int halfY = 0;
		float fValue;

		
		// The panel is centred horizontally only when the screen is wider than the inventory's
		// reference width; otherwise it sits at x = 0.
		if(Screen.width > InventoryManagerScript.iWidth)
		{
			halfX = (Screen.width - InventoryManagerScript.iWidth)/2;
		}
		
		// For example, a 768 px screen with a 600 px reference height gives 84; a shorter screen
		// gives a negative value, clamped to 0 below.
		halfY = (Screen.height - InventoryManagerScript.iHeight) / 2;
		
		if(halfY < 0)
		{
			halfY = 0;
		}
		
		if(fWindowScroll < 1.0f)
		{
			fWindowScroll += ( Time.deltaTime * fScrollFos);
			
			if(fWindowScroll > 1.0f)
			{
				fWindowScroll = 1.0f;
			}

			// Sine ease-out: fValue goes from 1 to 0 as progress goes from 0 to 1, falling fast at
			// first and slowly at the end.
			fValue = 1.0f -  Mathf.Sin((float)(Mathf.PI /2) * fWindowScroll);
			// This reduces to halfX = -(rectEmail.width - rectBuddyBox.width) * fValue. A 400 px
			// difference at fValue 0.5 puts the panel at x = -200, coming in from the left toward
			// 0. The centred halfX is used only once progress has reached 1 and this block is
			// skipped.
			halfX -= (int)(halfX + (rectEmail.width - rectBuddyBox.width) * fValue);
			// Controls stay disabled while the panel is still moving.
			GUI.enabled = false;
		}

        rectEmail.x = halfX;
        rectEmail.y = halfY;
	}
	
	//OnGUIEvent
	void OnGUI()
	{
        // Nothing can be clicked while a mail is being sent.
        if (bSend || bMailSend)
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		
		GUI.depth = 8;

		// The caller's skin is restored at the end of the pass.
		GUISkin temp = GUI.skin;
		GUI.skin = mInventoryManagerScript.FFGuiSkin;

        // Must run before BeginGroup, because it sets rectEmail's position for this frame and may
        // also disable the GUI.
        ScrollWindow();
		
		GUI.BeginGroup(rectEmail);
        
        // The popups are drawn before the disabling check below, so they stay clickable while
        // PopupWindowIsModal greys out the mail controls.
        if(bBuddyWindow)
			DoBuddy(rectBuddyBox);
        
        if(bCalWindow)
        	DoCacuWin(rectCacuBox);
       
        GUI.BeginGroup(rectEmailRect, imageBack);
		
		// A system message popup or an open panel popup leaves the mail controls drawn but
		// unusable.
		if (cnSystemMessageManager.IsSysPopUp() || mInventoryManagerScript.PopupWindowIsModal) 
			GUI.enabled = false;
	
		DoButton();
		
		DoText();
		
        // Slot index i is drawn at rectItemBoxNew.x + rectItemBoxNew.width * i, so the four slots
        // sit side by side.
        for (int index = 0; index < 4; index ++)
        {
            // The attachment for a slot is the item in the send-email slot type whose BankSlotID
            // equals the slot index; a missing item draws an empty slot.
            InventoryManagerScript.PlayerInventoryItem PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return ((item.iSlotType == (int)eSlotType.eSlotType_SendEmail) && (item.BankSlotID == index)); });

            if (PII != null)
            {
                GUIStyle itemBackground = mInventoryManagerScript.FFSlot;
                bool cannotEquip = false;

                // Item types up to 6, and vehicles, are checked with EnableEquip. When it fails,
                // the slot gets the red background and the gold/silver choice below is skipped.
                if ((int)PII.ItemType <= 6 || PII.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
                {
                    if (!mInventoryManagerScript.EnableEquip((int)PII.ItemType, PII.iID, PII.iOpt, PII.serialNumber)) { itemBackground = mInventoryManagerScript.redItemBox; cannotEquip = true; }
                }

                if (!cannotEquip)
                {
                    bool isSilverItem = PII.serialNumber.IsCashItem();
                    bool isGoldItem = PII.serialNumber.IsPremiumMemberItem();
                    // Premium-member (gold) takes precedence over cash (silver) when both hold.
                    if (isGoldItem)
                    {
                        itemBackground = mInventoryManagerScript.goldItemBox;
                    }
                    else if (isSilverItem)
                    {
                        itemBackground = mInventoryManagerScript.silverItemBox;
                    }
                }

                // While a drag is active, the item whose drag SlotID equals this slot index is
                // drawn at half opacity.
                if (mInventoryManagerScript.mDraggedControlID > 0 &&  
                    mInventoryManagerScript.mActiveDragItem.SlotID == index) { //Item card available to drag and draw.
                    Color semiTrans = new Color(1.0f, 1.0f, 1.0f, 0.5f); 
                    GUI.color = semiTrans;
                    mInventoryManagerScript.DragButton(
					new Rect(
					rectItemBoxNew.x + rectItemBoxNew.width * index, 
					rectItemBoxNew.y, 
					rectItemBoxNew.width,
					rectItemBoxNew.height
					),
					new GUIContent(PII.icon),itemBackground,PII,true,true);

                    // Only item types below General get the combine and enchant badges.
                    if ((int)PII.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
                    {
                        short iOptCMB;
                        // The high 16 bits of iOpt hold the combine value; a positive value shows
                        // a 26x26 badge at the slot's lower right when the localisation enables
                        // combining.
                        if ((iOptCMB = (short)(PII.iOpt >> 16 & 0xFFFF)) > 0)
                        {
                            if (localized.combine == eCombine.eUse)
                            {
                                Rect combi = new Rect(
                                rectItemBoxNew.x + rectItemBoxNew.width * index + 36,
                                rectItemBoxNew.y + 36,
                                26,
                                26
                                );
                                GUI.Label(combi, "", "combi");
                            }
                        }

                        if (localized.korEnchant == eKorEnchant.eUse)
                        {
                            // The low 16 bits hold the enchant level, shown minus one: a low part
                            // of 4 is drawn as "+3", and 1 or less draws nothing.
                            if ((PII.iOpt & 0xFFFF) > 1)
                            {
                                int iOpt = (PII.iOpt & 0xFFFF);
                                iOpt--;
                                Rect combi = new Rect(
                                rectItemBoxNew.x + rectItemBoxNew.width * index,
                                rectItemBoxNew.y + 55,
                                25,
                                12
                                );
                                GUI.Label(combi, "+" + iOpt.ToString(), "enchantlevel");
                            }
                        }
                    }

                    // The limited-edition overlay covers the whole 62x62 slot.
                    if (PII.serialNumber.IsLimitedEditionItem())
                    {

                        Rect combi = new Rect(
                        rectItemBoxNew.x + rectItemBoxNew.width * index,
                        rectItemBoxNew.y,
                        62,
                        62
                        );
                        GUI.Label(combi, "", "limiteded");
                    }

                    // Resets the half-transparent tint so later controls draw at full opacity.
                    Color resetColor = new Color(1.0f, 1.0f, 1.0f);
                    GUI.color = resetColor;
                }
                else
                {//Item card available to be drag, but not normal background and normal draw.
                    // Same drawing as the dragged case, at full opacity and without a tint.
                    mInventoryManagerScript.DragButton(
                        new Rect(
                        rectItemBoxNew.x + rectItemBoxNew.width * index,
                        rectItemBoxNew.y,
                        rectItemBoxNew.width,
                        rectItemBoxNew.height
                        ),
                        new GUIContent(PII.icon), itemBackground, PII, true,true);

                    if ((int)PII.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
                    {
                        short iOptCMB;
                        if ((iOptCMB = (short)(PII.iOpt >> 16 & 0xFFFF)) > 0)
                        {
                            if (localized.combine == eCombine.eUse)
                            {
                                Rect combi = new Rect(
                                rectItemBoxNew.x + rectItemBoxNew.width * index + 36,
                                rectItemBoxNew.y + 36,
                                26,
                                26
                                );
                                GUI.Label(combi, "", "combi");
                            }
                        }

                        if (localized.korEnchant == eKorEnchant.eUse)
                        {
                            if ((PII.iOpt & 0xFFFF) > 1)
                            {
                                int iOpt = (PII.iOpt & 0xFFFF);
                                iOpt--;
                                Rect combi = new Rect(
                                rectItemBoxNew.x + rectItemBoxNew.width * index,
                                rectItemBoxNew.y + 55,
                                25,
                                12
                                );
                                GUI.Label(combi, "+" + iOpt.ToString(), "enchantlevel");
                            }
                        }
                    }
                    if (PII.serialNumber.IsLimitedEditionItem())
                    {
                        Rect combi = new Rect(
                        rectItemBoxNew.x + rectItemBoxNew.width * index,
                        rectItemBoxNew.y,
                        62,
                        62
                        );
                        GUI.Label(combi, "", "limiteded");
                    }
                }

                // For General items the whole iOpt is drawn as the stack count, offset 5 px into
                // the slot.
                if (PII.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                {
                    Rect stackNumberLocation = new Rect(
                    rectItemBoxNew.x + rectItemBoxNew.width * index + 5,
                    rectItemBoxNew.y + 5,
                    rectItemBoxNew.width,
                    rectItemBoxNew.height
                    );
                    GUI.Label(stackNumberLocation, PII.iOpt.ToString());
                }
            }
            else
            {
                // Empty slots still go through DragButton with a placeholder item that carries
                // this slot index; while any drag is active they are tinted grey so they stand
                // out.
                if (mInventoryManagerScript.mDraggedControlID > 0) //If dragili, add background for easy view
                {
                    Color semiTrans = new Color(0.7f, 0.7f, 0.7f);
                    GUI.backgroundColor = semiTrans;
                    mInventoryManagerScript.DragButton(
                        new Rect(
                        rectItemBoxNew.x + rectItemBoxNew.width * index,
                        rectItemBoxNew.y,
                        rectItemBoxNew.width,
                        rectItemBoxNew.height
                        ),
                        new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(15, index, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true);
                    Color resetColor = new Color(1.0f, 1.0f, 1.0f);
                    GUI.backgroundColor = resetColor;
                }
                else
                {//AttachSlot Normal No item, No Drag
                    mInventoryManagerScript.DragButton(
                        new Rect(
                            rectItemBoxNew.x + rectItemBoxNew.width * index,
                            rectItemBoxNew.y,
                            rectItemBoxNew.width,
                            rectItemBoxNew.height
                        ),
                        new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(15, index, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false, true);
                }
            }
        }
	
		// Closes the inner mail group and then the outer panel group, in the reverse order of
		// opening.
		GUI.EndGroup();
		GUI.EndGroup();
		GUI.skin = temp;
	}
	
	
	/// <summary>
	/// Rebuilds buddyList from the buddy manager's list, keeping entries with a positive iPCUID;
	/// blocked buddies are kept here.
	/// </summary>
	public void ClearList()
	{	
        buddyList.Clear();
        
        GameObject manager = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
        cnBuddySystemManager BuddySystemManager = manager.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
		
		foreach( sBuddyBaseInfo sTemp in BuddySystemManager.m_sBuddyList  )
        {
		 	if(sTemp.iPCUID > 0)
			{
				buddyList.Add(sTemp);
			}
        }
	}
	
	/// <summary>
	/// Works on the event in place: it reads a first and last name from slots 0 and 1, writes back
	/// 0 and 0, then overwrites them with the matching buddy's id and position. The position counts
	/// only entries with a nonzero id that are not blocked, so it need not equal an index in
	/// buddyList. If several entries match, the last one wins.
	/// </summary>
	void GetBuddyID(cnEvent myevent)
    {
     	ClearList();
     	
     	string firstName = (string) myevent[0];
     	string lastName  = (string)	myevent[1];
     	// Defaults written before the search, so a name with no match returns id 0 and index 0.
     	myevent[0] = (long)0;
     	myevent[1] = (sbyte)0;
     	int i =0;
     	
		GameObject manager = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
        cnBuddySystemManager BuddySystemManager = manager.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
                 
        foreach( sBuddyBaseInfo sTemp in BuddySystemManager.m_sBuddyList  )
        {
        	if(sTemp.iPCUID == 0)   continue;
        	if(sTemp.bBlocked != 0) continue;
        	if(sTemp.szFirstName.Equals(firstName) && sTemp.szLastName.Equals(lastName))
			{
				myevent[0] = sTemp.iPCUID;
			 	myevent[1] = (sbyte)i;
				
			}
			i++;
        }
    }
	
	/// <summary>
	/// Fetches the inventory manager, empties the draft (recipient name, subject, body, taros,
	/// postage) and refreshes the buddy list; SelectUser is not reset here.
	/// </summary>
	public void Init()
	{
		mInventoryManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
		mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
		iPostage = 0;
		username = "";
		subdata  = "";
		subject  = "";
		taros    = 0;
		ClearList();
		// The keypad arrays exist only after the first Init; later calls reuse them.
		if (rectCacuBut == null)
		{
			// the ADD TAROS window's look, as CacuPopup's: a 260x400 box over the mail's right side (the title, the
			// keypad of three columns: 7 8 9, 4 5 6, 1 2 3, 0 C, ADD at its foot), the inventory's buttons
			rectCacuBox = new Rect(300, 127, 260, 400);
			rectCacuTitle = new Rect(10, 5, 200, 20);
			rectCacuCloseBut = new Rect(225, 5, 25, 25);
			rectValueType = new Rect(10, 35, 240, 20);
			rectCacuWindow = new Rect(30, 60, 200, 230);
			rectCacuValRect = new Rect(10, 10, 180, 30);
			rectCacuEnter = new Rect(50, 350, 160, 30);
			rectCacuBut = new Rect[12];
			butstyle = new GUIStyle[12];
			CacuPopup.LayKeypad(rectCacuBut, butstyle, mInventoryManagerScript.FFGuiSkin.button);
		}
	}
	
	/// <summary>
	/// Counts every item in the send-email slot type, whatever its BankSlotID; DoText turns this
	/// count into postage.
	/// </summary>
	private int OnItemPostage()
	{
		int itemCount = 0;
		
		foreach (InventoryManagerScript.PlayerInventoryItem PII in mInventoryManagerScript.PlayerInventoryList)
		{
			if (PII.iSlotType == (int)eSlotType.eSlotType_SendEmail)
			{
				itemCount++;
			}
		}

		return itemCount;
	}

    private void DoText()
    {
        Color oldColor = GUI.color;

        GUIStyle lableStyle = new GUIStyle(mInventoryManagerScript.FFGuiSkin.label);
        GUIStyle subjectStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("emailsubbox");
        GUIStyle subDataStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("emailsubdataback");
        GUIStyle blankBox = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
        GUIStyle rightLabel = mInventoryManagerScript.FFGuiSkin.GetStyle("rightLabel");
        GUIStyle centerLabel = mInventoryManagerScript.FFGuiSkin.GetStyle("centerLabel");
        GUIStyle subjectBlue = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");

        Color tempColor = new Color(0.1f, 0.2f, 1.0f);
        GUI.color = tempColor;
        
        // The title is drawn as a button only for its style; the click result is ignored.
        GUI.Button(rectMailTitle, TextManager.GetStr("NEW EMAIL"), subjectBlue);
        GUI.color = oldColor;

        lableStyle.alignment = TextAnchor.MiddleRight;
        GUI.Label(rectTo, TextManager.GetStr("TO") + ": ", lableStyle);
        GUI.Label(rectSubjectNew, TextManager.GetStr("SUBJECT") + ": ", lableStyle);
        GUI.color = Color.yellow;
        GUI.Label(rectToName, username);

        GUI.color = oldColor;
        // The subject field accepts at most 24 characters.
        subject = GUI.TextField(rectSubjectNameNew, 
                        subject,
                        24, blankBox);
        
        // GUI.changed is set by any control changed earlier in this pass, not only by the subject
        // field.
        if(GUI.changed) 
        {
        	subject = CoordUtil.StringSplit(subject,'\n');
        }
        
        // Under the mute flag the typed subject is replaced on every frame. It becomes the name of
        // the attached item in the lowest-numbered slot, or else a taros line such as the
        // localised "Taros" plus " : 500" when only taros are attached; with neither, it stays as
        // the "Text Unavailable" string.
        if (mInventoryManagerScript.baseStatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
        {
            subject = TextManager.GetStr("Text Unavailable");

            InventoryManagerScript.PlayerInventoryItem PII = null;

            for (int index = 0; index < 4; index++)
            {

                PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return ((item.iSlotType == (int)eSlotType.eSlotType_SendEmail) && (item.BankSlotID == index)); });
                
                if (PII != null)
                {
                    break;
                }
            }
            if(PII != null)
            {
                cnItemDisplayInfo info = new cnItemDisplayInfo();
                info.SetData((int)PII.ItemType, PII.iID, PII.iOpt);
                subject = info.Name;
            }
            else
            {
                if(taros > 0)
                {
                    subject = TextManager.GetStr("Taros") + " : " + taros.ToString();
                }
            }
        }

        // Plays the limit sound for subjects longer than 32 characters, which only the
        // replacements above can produce, since the field itself caps at 24.
        if (subject.Length > 32)
        {
            SoundUtil.Playsound("Character_Limit_Max");
        }

		GUI.color = oldColor;
		GUI.Label(rectClipBoxNew, clip);
		GUI.Label(rectAttStr, TextManager.GetStr("ATTACHMENTS") + ": ");
        
        GUI.Label(rectSubjectDataNew,"",subjectStyle);
        
        // Reset on every pass. Because DoBuddy runs earlier in OnGUI, a hover there sets this flag
        // but only lasts if this check also passes.
        bInArea = false;
        
        // The mouse position is in the mail group's coordinates, the same space as
        // rectSubjectDataNewBack.
        if(rectSubjectDataNewBack.Contains (Event.current.mousePosition))
        {
				inText = true;
        		bInArea =  true;
        	
        }
        GUILayout.BeginArea(rectSubjectDataNewBack);
        scrTextPos = GUILayout.BeginScrollView(scrTextPos,GUILayout.Width(rectSubjectDataNewBack.width),GUILayout.Height(rectSubjectDataNewBack.height));

        GUI.SetNextControlName("name");
        Color oldtxtcolor = GUI.color;
        Color textboxcolor = new Color(0.1f, 0.1f, 0.1f);
        GUI.color = textboxcolor;
        // The body accepts at most 512 characters and is named "name" so the focus button below
        // can select it.
        string temp = GUILayout.TextArea( subdata,
							512,
							blankBox);
        GUI.color = oldtxtcolor;
		// After any edit the offset is pushed far past the end; the scroll view clamps it, which
		// keeps the newest text in view.
		if(temp != subdata)
		{
			 
			scrTextPos.y=100000;
		}
		subdata = temp;
		
        // The same mute replacement as for the subject, applied to the body.
        if (mInventoryManagerScript.baseStatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
        {
            subdata = TextManager.GetStr("Text Unavailable");

            InventoryManagerScript.PlayerInventoryItem PII = null;

            for (int index = 0; index < 4; index++)
            {

                PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return ((item.iSlotType == (int)eSlotType.eSlotType_SendEmail) && (item.BankSlotID == index)); });

                if (PII != null)
                {
                    break;
                }
            }
            if (PII != null)
            {
                cnItemDisplayInfo info = new cnItemDisplayInfo();
                info.SetData((int)PII.ItemType, PII.iID, PII.iOpt);
                subdata = info.Name;
            }
            else
            {
                if (taros > 0)
                {
                    subdata = TextManager.GetStr("Taros") + " : " + taros.ToString();
                }
            }
        }

		GUIStyle yellowTxt = new GUIStyle(centerLabel);
        GUIStyle txtColor = new GUIStyle(mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox"));
        txtColor.alignment = TextAnchor.MiddleRight;

		GUI.color = oldColor;

		// An invisible label-styled button covering the whole text area, at 0,0 in the area's own
		// coordinates. A click anywhere inside it moves focus to the body field, even below the
		// last line.
		Rect tempBoxRect = rectSubjectDataNewBack;
		tempBoxRect.x = 0f;
		tempBoxRect.y = 0f;
		if ( GUI.Button( tempBoxRect, "", GUI.skin.label ) ) {
			GUI.FocusWindow( 1 );
			GUI.FocusControl("name");
		}

        GUILayout.EndScrollView();
        GUILayout.EndArea();
		// The attached-taros amount, with its icon placed 3 px to the right. The icon is centred
		// vertically: a 24 px icon beside a 20 px rect is raised by 2 px.
		GUI.Label(rectTarosNew, taros.ToString(), txtColor);

        Rect TarosIconPos = new Rect(rectTarosNew.x + rectTarosNew.width + 3, rectTarosNew.y - (mInventoryManagerScript.TarosIcon.height - rectTarosNew.height) / 2, mInventoryManagerScript.TarosIcon.width, mInventoryManagerScript.TarosIcon.height);
        GUI.Label(TarosIconPos, mInventoryManagerScript.TarosIcon, txtColor);
		
		// Postage is recomputed on every draw as 50 plus 20 per attached item, so two items cost
		// 90. The Send check reads this value.
		iPostage = 50;
		iPostage += OnItemPostage() * 20;
		
		Color tempColor2 = new Color(0.0f, 0.2f, 0.5f);
		GUI.color = tempColor2;
		float sizeX = 0;
		float temp2;
		float temp3;
		float font_x;
		Rect rectPostageLabel;
		
	
		yellowTxt.font = GUI.skin.GetStyle("vendorlistback").font;
		yellowTxt.alignment = TextAnchor.MiddleRight;
		txtColor.alignment = TextAnchor.MiddleLeft;
		// The max width of the "postage : " text (temp3) plus 1, plus the max width of the number
		// (temp2), gives the total width used to centre the line in rectPostage.
		yellowTxt.CalcMinMaxWidth(new GUIContent(TextManager.GetStr("postage") + " : "), out font_x ,out temp3);
		sizeX += temp3 + 1;
		
		txtColor.CalcMinMaxWidth(new GUIContent(iPostage.ToString()), out font_x, out temp2);
		sizeX += temp2;
		
		// The label width works out to temp3. The number starts 5 px after the label, and its rect
		// width is temp3 + 1.
		rectPostageLabel = new Rect(rectPostage.x + (rectPostage.width - sizeX)/2, rectPostage.y + 3, (sizeX - temp2 - 1), rectPostage.height);
		Rect tempRect = new Rect(rectPostageLabel.x + rectPostageLabel.width + 5, rectPostage.y, (sizeX - temp2), rectPostage.height);
		
		GUI.Label(rectPostageLabel, TextManager.GetStr("postage") + " : "  , yellowTxt);
		GUI.Label(tempRect, iPostage.ToString(), txtColor);
		GUI.color = Color.white;
		// The icon sits at the number's minimum width (font_x) past the number's left edge, so it
		// follows the digits.
		Rect TarosIconPos2 = new Rect(tempRect.x + font_x, rectPostage.y - (mInventoryManagerScript.TarosIcon.height - rectPostage.height) / 2, mInventoryManagerScript.TarosIcon.width, mInventoryManagerScript.TarosIcon.height);
		
		
        GUI.Label(TarosIconPos2, mInventoryManagerScript.TarosIcon, txtColor);
		GUI.color = oldColor;
    }

    /// <summary>
    /// Sets the recipient from buddy row i. If the buddy's name-check flag is not the default,
    /// "Player" plus the id is shown instead of the name, and the name is joined with no space. The
    /// popup then closes and the modal flag is cleared.
    /// </summary>
    void ClickBuddy(int i) 
    {
		sBuddyBaseInfo iTemp = (sBuddyBaseInfo) (buddyList[i]);
		if(iTemp.iNameCheckFlag != (int)FilterNameCheck.On_Default)
		{
			username = TextManager.GetStr("Player") +" "+ buddyList[i].iPCUID;
		}
		else
		{
        	username = buddyList[i].szFirstName + buddyList[i].szLastName;
        }
        SelectUser = buddyList[i].iPCUID;
        bBuddyWindow = false;
        mInventoryManagerScript.PopupWindowIsModal = false;
    }

    /// <summary>
    /// The box is in the outer panel group's coordinates, so the hover test uses that space.
    /// </summary>
    private void DoBuddy(Rect box)
    {
        if (box.Contains(Event.current.mousePosition))
        {
			bInArea = true;
            inText = false;
        }

        GUIStyle butstyle = mInventoryManagerScript.FFGuiSkin.GetStyle("closebut");
        GUI.BeginGroup(box,buddyTexture);
        
        GUI.Label(rectBuddyTitle, TextManager.GetStr("BUDDY LIST"));
        
        if (GUI.Button(rectBuddyClose, "", butstyle))
        {
            mInventoryManagerScript.PopupWindowIsModal = false;
            bBuddyWindow = false;
            SoundUtil.ButtonSound();
            
        }

        GUIStyle rightStr = mInventoryManagerScript.FFGuiSkin.GetStyle("rightLabel");
        // Content height is one row per buddy, so the view scrolls only when the rows exceed
        // rectBuddyListBox.
        scrBuddyPos = GUI.BeginScrollView(rectBuddyListBox, scrBuddyPos, new Rect(0, 0, rectBuddyListBox.width - 40, rectBuddyListBut.height * buddyList.Count));

        int i = 0;
        foreach(sBuddyBaseInfo BuddyListNow in buddyList )
        {
            string nameTemp = BuddyListNow.szFirstName + " " + BuddyListNow.szLastName;
			if(BuddyListNow.iNameCheckFlag != (int)FilterNameCheck.On_Default)
			{
				nameTemp = TextManager.GetStr("Player") +" "+ BuddyListNow.iPCUID;
			}
            // Row i matches buddyList[i], because i advances once per entry in list order.
            if (GUI.Button(new Rect(0, rectBuddyListBut.height * i, rectBuddyListBut.width - 30, rectBuddyListBut.height), nameTemp, rightStr))
                ClickBuddy(i);
            i++;
        }
        
        GUI.EndScrollView();
        GUI.EndGroup();
    }
	/// <summary>
	/// A negative digit clears the value. Otherwise the digit is appended: 12 followed by 3 gives
	/// 123, and with iMaxOptCount at 100 that becomes 100. Capping at every step keeps the value
	/// from growing past the limit.
	/// </summary>
	private void CacuNums(int num)
	{	
			if(num < 0)
			{
				iCacuNums = 0;
			}
			else
			{
				iCacuNums *= 10;
				iCacuNums += num;
			
				if(iMaxOptCount < (int)iCacuNums)
				{
					iCacuNums = iMaxOptCount;
				}
			}
	}
	
	/// <summary>
	/// Drawn inside the keypad popup's group; cells 0 to 9 feed their digit to CacuNums.
	/// </summary>
	private void DoCaculate()
	{
		GUIStyle rightStr = mInventoryManagerScript.FFGuiSkin.GetStyle("rightLabel");
		GUI.BeginGroup(rectCacuWindow,cacuButtonBack);
	
        GUI.Label(rectCacuValRect, iCacuNums.ToString(), rightStr);

        for (int i = 0; i < 10; i++)
        {
			
			if (GUI.Button(rectCacuBut[i], i.ToString(), butstyle[i]))
			{
					CacuNums(i);
			}
        }
		
		// Cell 10 clears the value through the negative path of CacuNums.
		if (GUI.Button(rectCacuBut[10], "C", butstyle[10]))
			CacuNums(-1);
	
		// Cell 11 is drawn with no label and does nothing.
		GUI.Button(rectCacuBut[11], "", butstyle[11]);
        GUI.EndGroup();
	}

    private void DoCacuWin(Rect box)
    {
        GUIStyle butstyle = mInventoryManagerScript.FFGuiSkin.GetStyle("closebut");
        GUIStyle yellowTxt = mInventoryManagerScript.FFGuiSkin.GetStyle("centerLabel");
        GUI.BeginGroup(box, cacuTexture);
  

        GUI.Label(rectCacuTitle, TextManager.GetStr("ADD TAROS"));

        GUI.Label(rectValueType, TextManager.GetStr("Amount to Add"), yellowTxt);
		
		DoCaculate();
		
        // ADD replaces taros with the keypad value rather than adding to it, clears the keypad and
        // closes the popup.
        if ( GUI.Button(rectCacuEnter,TextManager.GetStr("ADD")))
        {
				SoundUtil.ButtonSound();	
                bCalWindow = false;
            	taros = (int)iCacuNums;
            	iCacuNums = 0;  // Clear the number of balance
            	mInventoryManagerScript.PopupWindowIsModal = false;
        }
        // Closing with the X keeps the typed value, so it shows again the next time the keypad
        // opens.
        if (GUI.Button(rectCacuCloseBut, "", butstyle))
        {
            bCalWindow = false;
            mInventoryManagerScript.PopupWindowIsModal = false;
        }

        GUI.EndGroup();
    }

    private void DoButton()
    {
        GUIStyle butstyle = mInventoryManagerScript.FFGuiSkin.GetStyle("closebut");
        GUIStyle butRedstyle = mInventoryManagerScript.FFGuiSkin.GetStyle("Redbutton");
        GUIStyle popupButton = new GUIStyle(GUI.skin.button);
        popupButton.font = GUI.skin.label.font;
        GUIStyle popupRedButton = new GUIStyle(butRedstyle);
        popupRedButton.font = GUI.skin.label.font;
        // Because || short-circuits, the Cancel button is not drawn in a pass where the close
        // button was clicked.
        if (GUI.Button(rectCloseBut,"",butstyle) || GUI.Button(rectCancelBut,TextManager.GetStr("CANCEL"),popupRedButton))
		{
			// Every attached item is passed back through AttachMailItem with its iOpt before the
			// main frame is told the compose was cancelled.
			for (int index = 0; index < 4; index++)
            {
               
               InventoryManagerScript.PlayerInventoryItem PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return ((item.iSlotType == (int)eSlotType.eSlotType_SendEmail) && (item.BankSlotID == index)); });

               if (PII != null)
               {
                    mInventoryManagerScript.AttachMailItem(PII, PII.iOpt, 0, false);
               }
            }

            cnEvent tempevent = new cnEvent((Int32)cnEvent.ManagerType.MainFrame, (Int32)cnGameModeEvent.SEND_TO_ELEMENT, (Int32)EmailMode.FuncType.NewEmailCancel);
            cnEvent.SendEvent(tempevent);
            SoundUtil.ButtonSound();
		}
        
        if (GUI.Button(rectBuddyBut, TextManager.GetStr("BUDDY LIST"),popupButton))
        {
            // Opening a popup sets the modal flag, which disables the mail controls until the
            // popup clears it.
            mInventoryManagerScript.PopupWindowIsModal = true;
            bBuddyWindow = true;
            SoundUtil.ButtonSound();
        }
        
        if (GUI.Button(rectAddTarosBut, TextManager.GetStr("ADD TAROS"),popupButton))
        {
            mInventoryManagerScript.PopupWindowIsModal = true;
            bCalWindow = true;
            SoundUtil.ButtonSound();
        }
        
        if (GUI.Button(rectSendBut, TextManager.GetStr("SEND"),popupButton))
        {
        	// Under the mute flag the body becomes the placeholder text. A message box appears
        	// when no slot holds an item and no taros are attached.
        	if (mInventoryManagerScript.baseStatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
        	{
           		subdata = TextManager.GetStr("Text Unavailable");
				
                InventoryManagerScript.PlayerInventoryItem PII = null;
                
				for (int index = 0; index < 4; index++)
            	{
					PII = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem item) { return ((item.iSlotType == (int)eSlotType.eSlotType_SendEmail) && (item.BankSlotID == index)); });

               		if (PII != null)
               		{
                   		break;
               		}
            	}        	
            	if(PII == null && taros <= 0)
            	{
					cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "A mail without text needs an item or taros attached.");
            	}
        	}
     
            // Uses the postage from the most recent DoText pass. For example, postage 90 with 1000
            // taros against a limit of 1050 gives 1090, which shows the error instead of sending.
            if( iPostage + taros  > iMaxOptCount)
            {
                cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, null, "", "", "You do not have enough taros for the postage and the taros attached.");
            }
            else
            {
            	// An empty subject is sent as a fixed placeholder.
            	if(subject.Length == 0)
            	{
            	    subject = "No subject.";
            	}
                // All send-email slot items are collected in inventory list order, not in slot
                // order.
                ArrayList arrayList = new ArrayList();
                foreach (InventoryManagerScript.PlayerInventoryItem PII in mInventoryManagerScript.PlayerInventoryList)
                {
                    if (PII.iSlotType == (int)eSlotType.eSlotType_SendEmail)
                    {
                        arrayList.Add(PII);
                    }
                }

                cnEvent tempevent = new cnEvent((Int32)cnEvent.ManagerType.MainFrame, (Int32)cnGameModeEvent.SEND_TO_ELEMENT, (Int32)EmailMode.FuncType.SendEmail);
                // The arguments are sent in this order: recipient id, attached items, subject,
                // body, taros.
                cnEvent.SendEvent(tempevent, SelectUser, arrayList, subject, subdata, taros);
            }    
            SoundUtil.ButtonSound();
        }
    }
    
    /// <summary>
    /// Looks up iToUser in buddyList, so the list must already be filled by Init or ClearList. A
    /// match sets the shown name and SelectUser the same way ClickBuddy does; with no match, both
    /// keep their earlier values.
    /// </summary>
    public void ReplyEmail(long iToUser,string name)
    {
		
		int Findstate = 0;
        int i = 0;
        foreach( sBuddyBaseInfo BuddyListNow in buddyList )
        {
            if (BuddyListNow.iPCUID == iToUser)
            {
               Findstate = 1;
                break;
            }
            i++;
        }
        if(Findstate == 1)
        {
        	sBuddyBaseInfo iTemp = (sBuddyBaseInfo) (buddyList[i]);
			if(iTemp.iNameCheckFlag != (int)FilterNameCheck.On_Default)
			{
				username = TextManager.GetStr("Player") +" "+ buddyList[i].iPCUID;
			}
			else
			{
        		username = buddyList[i].szFirstName + buddyList[i].szLastName;
        	}
        	SelectUser = buddyList[i].iPCUID;
        }
    }

    public void Scroll(float fVal)
    {
        // The step is clamped to plus or minus 30: an input of 45 moves the view by 30.
        fVal = Mathf.Clamp(fVal,-30f,30f);
        
        // Scrolls the body when the mouse last hovered the text, and the buddy list otherwise.
        if(inText)
        {
           scrTextPos.y -= fVal;
        }
        else
        {
            scrBuddyPos.y -= fVal;
        }
        
    }
}
