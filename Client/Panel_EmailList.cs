/*
 * Draws and drives the mail panel with Unity's immediate-mode GUI. It has a guide tab that lists
 * mission and guide mails held by the mail system manager, and a player tab that shows one page of
 * up to five player mails. ShowWindow looks up the inventory and mail managers that the drawing
 * code reads, and Init must already have cached the player's status before any guide mail is
 * selected. Each frame DoGUI slides the window into place, OnList draws the rows and paging
 * buttons, and OnSub draws the selected mail, its attachments and its action buttons. Requests go
 * out as cnEvent messages, and results come back through SetUserEmail, UserReadEmail, GiveItemSucc
 * and UserCandySucc, which update the shared selection, page and read-mail fields; between two
 * DoUpdate calls at most one request guarded by bDownButton is sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Panel_EmailList : MonoBehaviour
{
    /// <summary>
    /// What the mail screen shows (EmailMode.ReceiveGetEmailMode): a new mail being written, or
    /// the list, whose two tabs are both the list view that the screen closes from.
    /// </summary>
    public enum Mode
    {
        Create,
        Init,
        /// <summary>
        /// Reply and UserEmail share Init's value, so Mode has only two distinct values and a
        /// switch on it cannot tell these three names apart.
        /// </summary>
        Reply = Init,
        UserEmail = Init,
    }

    /// <summary>
    /// ShowWindow fetches this again from the global manager registry, so any value set in the
    /// inspector is replaced when the window opens.
    /// </summary>
    public GameObject mInventoryManager;
    InventoryManagerScript mInventoryManagerScript;
    /// <summary>
    /// Holds one page of player mail. SetUserEmail fills it in order, and an entry whose
    /// iEmailIndex is zero or less counts as an empty slot that leaves a blank row in the list.
    /// </summary>
    sEmailInfo[] userEmail = new sEmailInfo[5];
    cnEmailSystemManager emailManager;
    Texture npcIcon;
    public Texture2D backImage;
    /// <summary>
    /// Body text of the selected mail. On the guide tab it is a mission or guide string from the
    /// tables; on the player tab it is szContent of the last read reply.
    /// </summary>
    string strSubjectData;
    /// <summary>
    /// Selected row on the current page, 0 to 4, or -1 for no selection. On the guide tab the mail
    /// it points at is EmailNodeList[iClickList + iCurGuideMailPage*5], so row 2 on page 1 is entry
    /// 7.
    /// </summary>
    int iClickList;
    /// <summary>
    /// Player mail page, 1 to 4, shown as is in the footer. The previous and next buttons in
    /// DoListBut keep it inside that range before requesting a page.
    /// </summary>
    int iUserEmailPage;
    /// <summary>
    /// Count of occupied entries in userEmail, set by SetUserEmail. The header, the item area and
    /// most action buttons on the player tab are drawn only while it is above zero.
    /// </summary>
    int iUserMailNums;
    /// <summary>
    /// While this is set, DoGUI disables every control on the panel, including the new mail button.
    /// </summary>
    public bool bSend;

    cnOwnAvatarStatus ownstatus;

    /// <summary>
    /// Last read reply for a player mail. An iEmailIndex of zero means nothing has been read, which
    /// ShowWindow forces so the item area stays hidden until a mail is read again.
    /// </summary>
    sP_FE2CL_REP_PC_READ_EMAIL_SUCC emailsucc;

    /// <summary>
    /// Slide-in progress from 0 to 1. ScrollWindow animates only while it is below 1, and
    /// ShowWindow sets it to 1, so opening through ShowWindow skips the slide.
    /// </summary>
    float fWindowScroll = 0;
    /// <summary>
    /// Slide speed in progress units per second; starting from 0, a value of 2 finishes the slide
    /// in half a second.
    /// </summary>
    public float fScrollFos = 0;
    /// <summary>
    /// ScrollWindow overwrites x and y every frame, so only the width and height set here matter.
    /// </summary>
    public Rect rectEmail;
    /// <summary>
    /// Content area inside rectEmail. rectListBack and rectDataBack are laid out relative to it.
    /// </summary>
    public Rect rectEmailRect = new Rect(9, 127, 555, 517);

    public Rect rectListBack = new Rect(9, 186, 240, 459);
    public Rect rectDataBack = new Rect(226, 186, 327, 459);

    /// <summary>
    /// True once the content of a player mail has arrived through UserReadEmail, and cleared when a
    /// new page is set. It gates the item area and the delete, reply and remove buddy actions.
    /// </summary>
    bool bReadEmail;
    /// <summary>
    /// bPrev and bNext enable the paging buttons. ClickComEmail recomputes them from the guide page
    /// and SetUserEmail from the player page.
    /// </summary>
    bool bPrev;
    bool bNext;
    /// <summary>
    /// Set on each OnSub pass while the mouse is over the message body area, using the data panel's
    /// local coordinates.
    /// </summary>
    public bool bInArea;

    public Rect rectNewEmailBut = new Rect(376, 79, 174, 25);

    public Rect rectPlayerTabBut = new Rect(5, -2, 134, 30);
    public Rect rectPlayerTab = new Rect(0, 0, 147, 40);

    public Rect rectGuideTabBut = new Rect(135, -2, 134, 30);
    public Rect rectGuideTab = new Rect(129, 0, 147, 40);
    public Rect rectGuideTabBack = new Rect(265, 26, 50, 13);

    public Rect rectFromTitle = new Rect(19, 37, 196, 17);
    public Rect rectSubjectTitle = new Rect(113, 37, 148, 17);
    public Rect rectDateTitle = new Rect(150, 37, 82, 17);
    public Rect rectClipTitle = new Rect(231, 37, 25, 17);

    /// <summary>
    /// Column boxes for the first list row, set from the inspector. Row n is drawn at y plus height
    /// times n, so with a height of 40 the third row (n = 2) starts 80 pixels below the first.
    /// </summary>
    public Rect rectFromBox;
    public Rect rectSubjectBox;
    public Rect rectDateBox;
    public Rect rectClipBox;

    public Rect rectFromSort;
    public Rect rectFromSortBuf;
    public Rect rectPrevBut = new Rect(29, 283, 71, 19);
    public Rect rectNextBut = new Rect(140, 283, 71, 19);
    public Rect rectList = new Rect(6, 282, 70, 20);
    public Rect rectOfStr = new Rect(50, 282, 30, 20);
    public Rect rectPage = new Rect(105, 282, 13, 20);
    public Rect rectPageStr = new Rect(122, 282, 65, 20);
    /// <summary>
    /// Only its size is used: one row's highlight rectangle, and five rows tall for the empty
    /// folder message.
    /// </summary>
    public Rect rectClick;
    /// <summary>
    /// True while the guide tab is shown and false on the player tab. It chooses the branch taken
    /// in OnClick, OnList, OnSub, DoListBut and DoSubBut.
    /// </summary>
    public bool bComEmail;
    public bool bSortUp;

    Vector2 vListScrollPos;

    public Texture textClip;
    public Texture textEmailList;
    public Texture textUserTabBack;

    public Texture textGuideBut;
    public Texture textGuideButOver;

    public Texture textUserBut;
    public Texture textUserButOver;

    /// <summary>
    /// Guide mail page counted from 0. The footer shows it plus one, while the player page is shown
    /// as stored.
    /// </summary>
    int iCurGuideMailPage;

    //Guide///////////////
    public Rect rectGuideIcon = new Rect(7, 31, 18, 18);
    /// <summary>
    /// Header label positions inside the data panel. On the guide tab they are shifted right by the
    /// icon width so the text clears the sender icon.
    /// </summary>
    public Rect rectFrom = new Rect(30, 10, 290, 17);
    public Rect rectSubject = new Rect(30, 30, 290, 17);
    public Rect rectFromName = new Rect(75, 10, 245, 17);
    public Rect rectSubjectName = new Rect(75, 30, 245, 17);
    /// <summary>
    /// Body frames. The first sits below the guide header; the second starts higher, at y 50, and
    /// is used for player mail.
    /// </summary>
    public Rect rectDataBoxGuide = new Rect(0, 99, 327, 290);
    public Rect rectDataBoxGuide2 = new Rect(0, 50, 327, 339);

    /// <summary>
    /// The back rects cover the same areas as the body frames, inset 3 pixels on each side, and
    /// hold the scrollable text. rectDataBoxGuideBack is also the hover test area for bInArea and
    /// the spot for the "no message selected" text.
    /// </summary>
    Rect rectDataBoxGuideBack = new Rect(3, 99, 321, 290);
    Rect rectDataBoxGuideBack2 = new Rect(3, 50, 321, 339);


    public Rect rectReceived = new Rect(19, 55, 84, 17);
    public Rect rectReceivedDay = new Rect(85, 55, 180, 17);

    /// <summary>
    /// Action buttons for the player tab, drawn by DoSubBut inside the data panel.
    /// </summary>
    public Rect rectDeleteBuddyBut = new Rect(29, 397, 90, 26);
    public Rect rectDeleteEmailBut = new Rect(200, 397, 80, 26);
    public Rect rectReplyBut = new Rect(281, 397, 80, 26);

    /// <summary>
    /// First of four attachment slots. Slot k is offset right by k widths, so slot 3 starts at x
    /// 189 with the default 63 pixel width.
    /// </summary>
    public Rect rectItemBox = new Rect(0, 277, 63, 63);
    public Rect rectAllItemBut = new Rect(70, 368, 108, 26);
    public Rect rectTarosBut = new Rect(185, 368, 112, 26);
    public Rect rectTaros = new Rect(30, 350, 180, 17);
    public Rect rectNote = new Rect(5, 340, 320, 30);

    /// <summary>
    /// Scroll positions of the body text. Scroll moves both, while OnSub reads and writes only
    /// vSubScrollPos.
    /// </summary>
    Vector2 vSubScrollPos;
    Vector2 vSubScrollPos2;

    /// <summary>
    /// Buddies with a positive id, copied from the buddy manager when the player tab is opened. A
    /// mail from a buddy whose iNameCheckFlag is not 1 is shown as Player plus the buddy id instead
    /// of its first name.
    /// </summary>
    List<sBuddyBaseInfo> buddyList = new List<sBuddyBaseInfo>();
    bool bDownButton; //Prevent the infrequent courier button bug

    GUIStyle backSkin;
    /// <summary>
    /// Indexed by the player's guide number minus one to pick the guide NPC, so guide 1 reads entry
    /// 0.
    /// </summary>
    int[] GuideNpcNum;

    /// <summary>
    /// Resets the selection and paging to the guide tab, empties the five player mail slots, and
    /// caches the player's status component, which the guide mail code reads for its guide number.
    /// </summary>
    public void Init()
    {
        bPrev = false;
        bNext = false;
        npcIcon = null;
        bComEmail = true;

        for( int i=0; i<5; ++i )
        {
            userEmail[i].iEmailIndex = 0;   
        }
        strSubjectData = "";
        iClickList = 0;

        Transform player = UserContainer.GetPlayer();
        ownstatus = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
    }

    /// <summary>
    /// Takes one page of player mail, counts the occupied entries and sets the paging buttons. Next
    /// needs a full page of five on any page but 4, and previous needs a page above 1; for example,
    /// page 2 with three mails turns next off and previous on. arrInfo must hold at most five
    /// entries, because each one is copied into the fixed array.
    /// </summary>
    public void SetUserEmail(sEmailInfo[] arrInfo, sbyte iPage)
    {
        int i = 0;
        iUserMailNums = 0;
        bReadEmail = false; 
		
        foreach(sEmailInfo sInfo in arrInfo)
        {
            userEmail[i] = sInfo;
            i++;

            if( sInfo.iEmailIndex > 0 ) iUserMailNums ++;
        }
        

        Logger.Log("SetUserEmail " + iUserMailNums);
        
		strSubjectData = "";
        iClickList = 0;
        
		if( iPage != 4 && iUserMailNums == 5 ) bNext = true;
		else bNext = false;

        if( iPage == 1 ) bPrev = false;
        else bPrev = true;

		iUserEmailPage = iPage;

        // The selection is cleared to -1 so an empty page shows nothing selected; when any mail
        // exists, OnClick(0) replaces it.
        iClickList = -1;
        if( iUserMailNums > 0 )
			OnClick( 0 );
    }

    /// <summary>
    /// Fetches the inventory and mail manager components that DoGUI, OnList and OnSub read, clears
    /// the read mail, and selects the first row of the active tab.
    /// </summary>
    public void ShowWindow()
    {
        fWindowScroll = 1f;
        emailsucc.iEmailIndex = 0;

        mInventoryManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
        mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));

        GameObject emailManagerGO = GlobalManager.GetManager((int)cnEvent.ManagerType.Email);
        emailManager = (cnEmailSystemManager)emailManagerGO.GetComponent(typeof(cnEmailSystemManager));

        // On the guide tab this selection runs through ClickComEmail, which reads ownstatus from
        // Init for guide mails. On the player tab it requests the first mail's content.
        OnClick(0);
    }

    /// <summary>
    /// Places the window each frame: centred horizontally when the screen is wider than the
    /// inventory layout width (otherwise at x 0), and centred vertically but never above y 0. While
    /// fWindowScroll is below 1, fVal = 1 - sin(quarter turn times progress) falls from 1 to 0, and
    /// x is pulled left by (x + width) * fVal, so at progress 0 the window sits fully off screen.
    /// For example, x 200, width 585 and progress 0.5 give fVal of about 0.293 and x of about -29.
    /// </summary>
    void ScrollWindow()
    {
        int iXPos = 0;
        int iYPos = 0;

        if( UnityEngine.Screen.width > InventoryManagerScript.iWidth )
            iXPos = (UnityEngine.Screen.width - InventoryManagerScript.iWidth) / 2;
		
        iYPos = (UnityEngine.Screen.height - InventoryManagerScript.iHeight) / 2;
        if( iYPos < 0 ) iYPos = 0;

        if( fWindowScroll < 1f )
		{			
			fWindowScroll += Time.deltaTime * fScrollFos;
			
			if( fWindowScroll > 1f ) fWindowScroll = 1;
			
			float fVal = 1 - Mathf.Sin(1.5707964f * fWindowScroll);
			
            iXPos -= (int)((iXPos + rectEmail.width) * fVal);
			
			// Controls are disabled while the window is still sliding in.
			GUI.enabled = false;
		}

        rectEmail.x = iXPos;
        rectEmail.y = iYPos;
    }

    /// <summary>
    /// Clearing the flag here lets the next guarded request go out, so repeated GUI passes between
    /// two DoUpdate calls cannot send the same request more than once.
    /// </summary>
    public void DoUpdate()
    {
        bDownButton = false;
    }

    /// <summary>
    /// Draws the panel: a backdrop centred for a 1036 by 653 layout, then the sliding window with
    /// the new mail button, and inside the content group the list and the data panel. Controls are
    /// disabled while a send is pending or help is shown. Because the new mail button is drawn
    /// before the modal and popup checks, only those first two conditions disable it.
    /// </summary>
    public void DoGUI()
    {
        if( bSend || GameFrame.bHelp ) GUI.enabled = false;
        
		GUI.skin = mInventoryManagerScript.FFGuiSkin;
		GUI.depth = 9;
        // Update the window if we are animating
        Rect rectBackbuff = new Rect( (Screen.width - 1036)/2, (Screen.height - 653)/2, 585, 653 );
        GUI.Label(rectBackbuff, "", backSkin );

        ScrollWindow();

        GUISkin SkinBuf = GUI.skin;
        GUI.skin = mInventoryManagerScript.FFGuiSkin;

		GUI.BeginGroup(rectEmail);

        if( GUI.Button( rectNewEmailBut, TextManager.GetStr("SEND MAIL") ) )
		{
            cnEvent ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.NewEmail );
            if( bDownButton == false ) cnEvent.SendEvent(ev);
            bDownButton = true;
            SoundUtil.ButtonSound();
		}

		// From here on, a modal inventory popup, a system message popup or another popup disables
		// the list and data panel controls.
		if( mInventoryManagerScript.PopupWindowIsModal ) GUI.enabled = false;
        if( cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup() ) GUI.enabled = false;
         
		GUI.BeginGroup(rectEmailRect);
		OnList();
        OnSub();
		GUI.EndGroup();
		GUI.EndGroup();
		GUI.skin = SkinBuf;
    }

    /// <summary>
    /// Looks up the NPC row by id in table 0 of the NPC table, then its name string in table 1.
    /// Returns an empty string when the string row is missing.
    /// </summary>
    string GetNpcName(int iNpcID)
    {
        string strName = "";

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager,(int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(ev,TableContainer.TableObject.NpcTable);
        NpcTableScript npcTable = (NpcTableScript)ev[0];
        NpcTableElement npcElement = (NpcTableElement)npcTable.GetAt(0,iNpcID);

        StringTableElement strElement = (StringTableElement)npcTable.GetAt(1,npcElement.m_iNpcName);
        if( strElement != null ) strName = strElement.m_strName;
        
        return strName;
    }

    /// <summary>
    /// Reads a string from table 1 of the mission table by string id, and returns null when there
    /// is no such row.
    /// </summary>
    string GetMissionStr(int iMissID)
    {
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager,(int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(ev,TableContainer.TableObject.MissionTable);
        MissionTableScript missionTable = (MissionTableScript)ev[0];

        NameStringElement nameElement = (NameStringElement)missionTable.GetAt(1,(int)iMissID);
        
        if( nameElement != null ) return  nameElement.m_pstrNameString;
        return null;
    }

    /// <summary>
    /// Two-step lookup: the mission row comes from table 0, and its name string id is passed on to
    /// GetMissionStr.
    /// </summary>
    string GetMissionNameStr(int iMissID)
    {
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager,(int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(ev,TableContainer.TableObject.MissionTable);
        MissionTableScript missionTable = (MissionTableScript)ev[0];

        MissionElement Element = (MissionElement)missionTable.GetAt(0,(int)iMissID);
        
        return GetMissionStr(Element.m_iHMissionName);
    }

    /// <summary>
    /// Approximates the days since a calendar date by treating each month as 30 days and each year
    /// as 365. For example, with today March 5 and a send date of February 28 in the same year, 5 -
    /// 28 + 30 gives 7, shown as 7 followed by the day word; a result of 0 is shown as today.
    /// </summary>
    string GetDate(sSYSTEMTIME sysTime)
    {
        Int64 iDate = 0;
        iDate += DateTime.Now.Day - sysTime.wDay;
        iDate += (DateTime.Now.Month - sysTime.wMonth) * 30;
        if( sysTime.wDay == 31 ) iDate += 1;

        iDate += (DateTime.Now.Year - sysTime.wYear) * 365;
        
        Logger.Log("Date day " + DateTime.Now.Day + " " + sysTime.wDay ); 
        Logger.Log("Date Month " + DateTime.Now.Month + " " + sysTime.wMonth ); 

        if( iDate == 0 ) return TextManager.GetStr("today");

        return iDate.ToString() + " " + TextManager.GetStr("day");
    }

    /// <summary>
    /// Converts a send time on a millisecond scale to whole days ago. The current time is the ticks
    /// elapsed since GameFrame.localTime, scaled by 0.0001 from 100 nanosecond ticks to
    /// milliseconds, plus GameFrame.enterTime. The gap is then scaled to seconds and divided by
    /// 86400, so a gap of 172,800,000 ms gives 172,800 s, or 2 days, and any gap under one day
    /// reads as today.
    /// </summary>
    string GetDate(UInt64 sendTime)
    {
        UInt64 iCurTick = (UInt64)(DateTime.Now.Ticks - GameFrame.localTime);
        iCurTick = (UInt64)(iCurTick * 0.0001f) + GameFrame.enterTime; 

        Logger.Log("GetDate curTime " + iCurTick );

        sendTime = iCurTick - sendTime;
        sendTime = (UInt64)(sendTime * 0.001f);

        Logger.Log("GetDate sendTime " + sendTime );

        int iDate = (int)(sendTime / 86400);


        if( iDate == 0 ) return TextManager.GetStr("today");

        return iDate.ToString() + " " + TextManager.GetStr("day");
    }

    /// <summary>
    /// Updates paging for the guide tab and loads the selected entry. Next stays on while mail
    /// exists past the current page: with 12 mails, page 1 gives 10 &lt; 12 so next is on, and page
    /// 2 gives 15 &lt; 12 so next is off. A selection past the end of the list becomes -1 and
    /// nothing is loaded.
    /// </summary>
    void ClickComEmail()
    {
        bNext = false;
        bPrev = false;
        if( iCurGuideMailPage*5+5 < emailManager.EmailNodeList.Count )
        {
            bNext = true;
        }
        if( iCurGuideMailPage > 0 )
        {
            bPrev = true;
        }

		if( (iClickList+(iCurGuideMailPage*5) ) >= emailManager.EmailNodeList.Count )
		{
			iClickList = -1;
			return;
		}

        // Mode 1 is a mission mail. The icon is the sending NPC's, and the body text id comes from
        // the matching mission in the first list returned by the mission manager, then from the
        // second list.
        if( emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].iMode == 1 )
        {
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager,(int)TableContainer.FuncType.GetTable);
            cnEvent.SendEvent(ev,10);
            NpcTableScript npcTable = (NpcTableScript)ev[0];

            MissionElement missionElement = emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].Mission;
        
            npcIcon = AvatarUtil.GetIconTexture( AvatarUtil.GetEquipIconElement((int)InventoryManagerScript.sItemType.eItemType_Npc, missionElement.m_iSTMessageSendNPC, 0 ));

            ev = new cnEvent((int)cnEvent.ManagerType.Mission,(int)cnMissionManager.FuncType.GetList);
            cnEvent.SendEvent(ev);
            ArrayList missionNodeList = (ArrayList)ev[0];

            ev = new cnEvent((int)cnEvent.ManagerType.Mission,(int)cnMissionManager.FuncType.GetList);
            cnEvent.SendEvent(ev);
            ArrayList mentorMissionNodeList = (ArrayList)ev[0];

            MissionElement NodeMElement;
			int iNodeMsgTextID = 0;
            
			foreach( cnMissionNode node in missionNodeList )
			{
		        NodeMElement = node.GetMe();
                if( NodeMElement.m_iHMissionID == missionElement.m_iHMissionID )
                {
                    iNodeMsgTextID = NodeMElement.m_iSTMessageTextID;
                    break;
                }
            }
			
			if( iNodeMsgTextID <= 0 )
			{
		        foreach( cnMissionNode node in mentorMissionNodeList )
		        {
		            NodeMElement = node.GetMe();
                    if( NodeMElement.m_iHMissionID == missionElement.m_iHMissionID )
                    {
                        iNodeMsgTextID = NodeMElement.m_iSTMessageTextID;
                        break;
                    }
                }
			}

			// A text id of zero or less means neither list gave a message. In that case the mentor
			// mail id for the player's guide is used, but only when the guide number is 1 to 5.
			if( iNodeMsgTextID <= 0 && 1 <= ownstatus.iGuide && ownstatus.iGuide <= 5)
			{
				// Guide numbers start at 1, so guide 3 reads m_iMentorEmailID[2].
				iNodeMsgTextID = missionElement.m_iMentorEmailID[ownstatus.iGuide-1];
			}
			
			strSubjectData = GetMissionStr(iNodeMsgTextID);
            Logger.Log("ENUM_EMAIL_DATA_MODE.EEDM_MISSION" + strSubjectData);
			
        }
        else if ( emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].iMode == 2 )
        {
            // Mode 2 is a guide mail. The icon is the player's guide NPC, and the body is the
            // mission's mentor mail text for that guide.
            npcIcon = AvatarUtil.GetIconTexture( AvatarUtil.GetEquipIconElement((int)InventoryManagerScript.sItemType.eItemType_Npc, GuideNpcNum[ownstatus.iGuide-1], 0 ));
            strSubjectData = GetMissionStr(emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].Mission.m_iMentorEmailID[ownstatus.iGuide-1]);
            Logger.Log("ENUM_EMAIL_DATA_MODE.EEDM_NORMAL" + strSubjectData);
        }
        else
        {
            // Any other mode clears the body and the selection.
            strSubjectData = "";
			iClickList = -1;
			Logger.Log("strSub none" + strSubjectData);
        }
    }

    /// <summary>
    /// Stores the read reply for a player mail, shows its content as the body, and passes its
    /// attached items to the inventory manager's mail item handler. OnSub then draws whatever that
    /// manager holds under the received mail slot type.
    /// </summary>
    public void UserReadEmail( sP_FE2CL_REP_PC_READ_EMAIL_SUCC succ)
    {/// Receive email
        bReadEmail = true;
        emailsucc = succ;
        strSubjectData = emailsucc.szContent;

        Logger.Log("UserReadEmail succ " + emailsucc.iEmailIndex + " " + emailsucc.szContent);
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Inventory,(int)InventoryManagerScript.FuncType.SetEmailItem);
        cnEvent.SendEvent(ev,emailsucc.aItem);
    }

    /// <summary>
    /// Sends null to the inventory manager's mail item handler in place of the items, and keeps the
    /// mail marked as read so the item area stays on screen.
    /// </summary>
    public void GiveItemSucc()
    {
        bReadEmail = true;
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Inventory,(int)InventoryManagerScript.FuncType.SetEmailItem);
        cnEvent.SendEvent(ev,null);
    }

    /// <summary>
    /// Zeroes the read mail's money. The taros label then shows 0 and accept taros does nothing,
    /// and once no items remain OnSub may clear the mail's attachment flag.
    /// </summary>
    public void UserCandySucc()
    {
        emailsucc.iCash = 0;
    }

    /// <summary>
    /// Selects row iClick of the current page. The guide tab resolves that mail at once; the player
    /// tab asks for the row's mail content by its index, and the answer arrives later through
    /// UserReadEmail. The button sound plays even when bDownButton holds the request back.
    /// </summary>
    void OnClick(int iClick)
    {
        iClickList = iClick;
        if( bComEmail )
        {/// ENUM_EMAIL_DATA_MODE.EEDM_MISSION(two types), ENUM_EMAIL_DATA_MODE.EEDM_NORMAL(guide)
            ClickComEmail();
        }
        else
        {// user email head info, text 
			cnEvent ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.CheckUserEmail );
            if( bDownButton == false )
            {
                bDownButton = true;
				cnEvent.SendEvent(ev, userEmail[iClickList].iEmailIndex);
            }

        }
        SoundUtil.ButtonSound();
    }

    /// <summary>
    /// Draws the list panel: tab and paging buttons, column titles, the rows of the active tab, and
    /// a footer of page and selected row, where a selection of -1 reads as 0.
    /// </summary>
    void OnList()
    {
        Color Prev = GUI.color;

        GUIStyle listClick = mInventoryManagerScript.FFGuiSkin.GetStyle( "emaillistclick" );
        GUIStyle blankbox = new GUIStyle(mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox"));
        GUIStyle centerLabel = mInventoryManagerScript.FFGuiSkin.GetStyle("centerLabel");

        GUI.BeginGroup(rectListBack);

        GUIStyle backDataGuide = mInventoryManagerScript.FFGuiSkin.GetStyle("emailsubdataback");
        blankbox.font = backDataGuide.font;
        DoListBut();
        
        GUIStyle centerSkin = new GUIStyle(GUI.skin.label);
        centerSkin.alignment = TextAnchor.MiddleCenter;

        GUI.Label(rectFromTitle, TextManager.GetStr("FROM"), centerSkin);
        GUI.Label(rectSubjectTitle, TextManager.GetStr("SUBJECT"), centerSkin);
        GUI.Label(rectDateTitle,TextManager.GetStr("DAY"),centerSkin);
        GUI.Label(rectClipTitle, textClip, centerSkin);

        if( bComEmail )
        {
			int i=0;
            // The guide page starts past the end of the list, which includes an empty list, so the
            // empty folder message and a page of 0 are shown instead.
            if( 5*iCurGuideMailPage >= emailManager.EmailNodeList.Count )
            {
                GUIStyle labelStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("label");
                GUIStyle centerSkinbuf = new GUIStyle(labelStyle);
                centerSkinbuf.alignment = TextAnchor.MiddleCenter;
                centerSkinbuf.font = mInventoryManagerScript.FFGuiSkin.GetStyle("leftLabel").font;

                Color myColor = new Color(0.8f,1.0f,1.0f);
                GUI.color = myColor;
                Rect rectBack = new Rect(0, rectFromBox.y, rectClick.width, rectClick.height*5);

                GUI.Label( rectBack, TextManager.GetStr("There are no messages in this folder."), centerSkinbuf);

                GUI.color = Color.yellow;
                GUI.Label(rectPage, "0", centerLabel );
                GUI.color = Prev;
                GUI.Label(rectPageStr, TextManager.GetStr("Emails"), centerLabel );
            }
            else
            {
                // j walks the five absolute positions of the page, while i is the row 0 to 4 used
                // for layout and passed to OnClick.
                for( int j=(0+(5*iCurGuideMailPage)); j<5+(5*iCurGuideMailPage); ++j )
                {
                    if( j < emailManager.EmailNodeList.Count )
                    {
                        // The selected row gets the click background, and its text is tinted blue
                        // until the colour is reset after the row.
                        if( i == iClickList )
                        {
                            Rect rectbuf = new Rect( 2, rectFromBox.y + (rectFromBox.height*i), rectClick.width-4, rectClick.height);
                            GUI.Label( rectbuf, "", listClick);

                            Color colorbuf = new Color(0.2f, 0.5f, 1f);
                            GUI.color = colorbuf;
                        }

                        string Str;
                        sEmailNode node = emailManager.EmailNodeList[j];

                        if( node.iMode == 1 )
                        {
                            Str = GetNpcName(node.Mission.m_iSTMessageSendNPC);
                            if( Str != null )
                            {
                                Rect rectbuf = new Rect( rectFromBox.x+2, rectFromBox.y+(rectFromBox.height*i), rectFromBox.width-2, rectFromBox.height );

                                if( GUI.Button( rectbuf, Str, blankbox ))
                                {
                                    OnClick(i);       
                                }
                            }         
                           
                            Str = GetMissionStr(node.Mission.m_iHMissionName);
                            // Subjects longer than 24 characters are cut to 21 and given three
                            // dots, so the shown text is 24 long; a 30 character title becomes its
                            // first 21 characters plus the dots.
                            if( Str.Length > 24 )
                            {
                                Str = Str.Remove(21);
                                Str += "...";
                            }
                            Rect rectSubjectbuf = new Rect( rectSubjectBox.x, rectSubjectBox.y+(rectSubjectBox.height*i), rectSubjectBox.width, rectSubjectBox.height );

                            if( GUI.Button( rectSubjectbuf, Str, blankbox))
                            {
                                OnClick(i);       
                            }
                        }
                        else if( node.iMode == 2 )
                        {
                            // A guide mail's sender is the player's guide NPC rather than an NPC
                            // stored in the node.
                            Str = GetNpcName(GuideNpcNum[ownstatus.iGuide-1]); 
                            if( Str != null )
                            {
                                Rect rectbuf = new Rect( rectFromBox.x+2, rectFromBox.y+(rectFromBox.height*i), rectFromBox.width, rectFromBox.height );
                                if( GUI.Button( rectbuf, Str, blankbox))
                                {
                                    OnClick(i);       
                                }
                            }         
                            
                            Str = GetMissionStr(node.Mission.m_iHMissionName);
                            if( Str.Length > 24 )
                            {
                                Str = Str.Remove(21);
                                Str += "...";
                            }
                            Rect rectSubjectbuf = new Rect( rectSubjectBox.x, rectSubjectBox.y+(rectSubjectBox.height*i), rectSubjectBox.width, rectSubjectBox.height );

                            if( GUI.Button( rectSubjectbuf, Str, blankbox ))
                            {
                                OnClick(i);       
                            }
                        }
                        // Resets the colour so the selected row's tint does not carry into later
                        // rows.
                        GUI.color = Color.white;                    
                    }

                    ++i;
                }
                // The page and selection label shows only when some guide mail exists.
                if( emailManager.EmailNodeList.Count > 0 )
                {
                    GUI.color = Color.yellow;
                    GUI.Label(rectList, (iCurGuideMailPage+1).ToString() + " - " + (iClickList+1).ToString(), centerLabel );
                    GUI.color = Prev;
                    GUI.Label(rectOfStr, TextManager.GetStr("of"), centerLabel );
                }
                GUI.color = Color.yellow;
                GUI.Label(rectPage, (iCurGuideMailPage+1).ToString(), centerLabel );
                GUI.color = Prev;
                GUI.Label(rectPageStr, TextManager.GetStr("Emails"), centerLabel );
                
            }
            
            
            
        }
        else
        {
            int iEmailVal = 0;
            int iFoundEmail = 0;
            
            // Counts occupied slots directly from userEmail to decide between the empty folder
            // message and the rows.
            foreach( sEmailInfo sInfo in userEmail )
            {
                if( sInfo.iEmailIndex > 0 ) iEmailVal ++;
            }

            if( iEmailVal == 0 )
            {
                GUIStyle labelStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("label");
                GUIStyle centerSkinbuf = new GUIStyle(labelStyle);
                centerSkinbuf.alignment = TextAnchor.MiddleCenter;
                centerSkinbuf.font = mInventoryManagerScript.FFGuiSkin.GetStyle("leftLabel").font;

                Color myColor = new Color(0.8f,1.0f,1.0f);
                GUI.color = myColor;
                Rect rectbuf = new Rect( 0, rectFromBox.y, rectClick.width, rectClick.height*5);

                GUI.Label( rectbuf, TextManager.GetStr("There are no messages in this folder."), centerSkinbuf);
            }
            else
            {
                iEmailVal = 0;
                // iEmailVal advances for every slot, empty or not, so a row's position and the
                // index passed to OnClick equal the slot index in userEmail, and an empty slot
                // leaves a blank row.
                foreach( sEmailInfo sInfo in userEmail )
                {
                    if( sInfo.iEmailIndex > 0 )
                    {
                        if( iEmailVal == iClickList )
                        {
                            Rect rectbuf = new Rect( 2, rectFromBox.y+(rectFromBox.height*iEmailVal), rectClick.width-4, rectClick.height);
                            GUI.Label( rectbuf, "", listClick);
                            Color colorbuf = new Color(0.1f, 0.1f, 0.1f);
                            GUI.color = colorbuf;
                        }
                        else
                            GUI.color = Prev;

                        string Str = sInfo.szFirstName;

                        // Every matching buddy is checked in order, so a later match overrides an
                        // earlier one; only buddies whose name check flag is not 1 are shown by
                        // id.
                        foreach( sBuddyBaseInfo buddyInfo in buddyList )
                        {
                            if( buddyInfo.iPCUID > 0 )
                            {
                                if( buddyInfo.iPCUID == sInfo.iFromPCUID )
                                {
                                    if( buddyInfo.iNameCheckFlag != 1 )
                                    {
                                        Str = TextManager.GetStr("Player") + " " + buddyInfo.iPCUID;
                                    }
                                }
                            }
                        }


                        Rect rectFromBoxbuf = new Rect( rectFromBox.x, rectFromBox.y+(rectFromBox.height*iEmailVal), rectFromBox.width, rectFromBox.height );

                        if( GUI.Button( rectFromBoxbuf, Str, blankbox ))
                        {
                            OnClick(iEmailVal);       
                        }
                        
                        Str = sInfo.szSubject;
                        // While free chat is muted, the subject is replaced with the unavailable
                        // text before truncation.
                        if( mInventoryManagerScript.baseStatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
                        {
                            Str = TextManager.GetStr("Text Unavailable");
                        }
                        if( Str.Length > 24 )
                        {
                            Str = Str.Remove(21);
                            Str += "...";
                        }

                        Rect rectSubjectbuf = new Rect( rectSubjectBox.x, rectSubjectBox.y+(rectSubjectBox.height*iEmailVal), rectSubjectBox.width, rectSubjectBox.height );

                        if( GUI.Button( rectSubjectbuf, Str, blankbox ))
                        {
                            OnClick(iEmailVal);       
                        }

                        Str = GetDate(sInfo.SendTime);
                        Rect rectDateBoxbuf = new Rect( rectDateBox.x, rectDateBox.y+(rectDateBox.height*iEmailVal), rectDateBox.width, rectDateBox.height );
                        if( GUI.Button( rectDateBoxbuf, Str, blankbox ))
                        {
                            OnClick(iEmailVal);       
                        }                        

                        // The clip marks a mail flagged as having items or money attached; OnSub
                        // clears the flag once both have been taken from the read mail.
                        if( sInfo.iItemCandyFlag != 0 )
                        {
                            GUIStyle centerSkin2 = new GUIStyle(blankbox);
                            centerSkin2.alignment = TextAnchor.UpperCenter;
                            Rect rectClipbuf = new Rect( rectClipBox.x, rectClipBox.y+(rectClipBox.height*iEmailVal), rectClipBox.width, rectClipBox.height );

                            if( GUI.Button( rectClipbuf, textClip, centerSkin2 ))
                            {
                                OnClick(iEmailVal);
                            }
                        }
                        ++iFoundEmail;            
                    }

                    ++iEmailVal;
                }
            }



            GUI.color = Prev;

            // The page and selection label shows once a page number is set or at least one mail
            // row was drawn.
            if( iUserEmailPage != 0 || iFoundEmail > 0 )
            {
                GUI.color = Color.yellow;
                GUI.Label(rectList, iUserEmailPage.ToString() + " - " + (iClickList+1).ToString(), centerLabel );
                GUI.color = Prev;
                GUI.Label(rectOfStr, TextManager.GetStr("of"), centerLabel );
            }
            GUI.color = Color.yellow;
            GUI.Label(rectPage, iUserEmailPage.ToString(), centerLabel );
            GUI.color = Prev;
            GUI.Label(rectPageStr, TextManager.GetStr("Emails"), centerLabel );
        }

        GUI.EndGroup();

        GUI.color = Prev;
    }

    /// <summary>
    /// Draws the data panel for the selected mail. On the guide tab it shows the NPC icon, the
    /// sender and subject from the mail system node, and the body from strSubjectData. On the
    /// player tab it shows the header from userEmail and, once the content has arrived, four
    /// attachment slots, the money amount and the body. DoSubBut adds the action buttons last.
    /// </summary>
    void OnSub()
    {
        Color Prev = GUI.color;
        GUIStyle backGuide = mInventoryManagerScript.FFGuiSkin.GetStyle("emailsubback");
        GUIStyle guideSub = mInventoryManagerScript.FFGuiSkin.GetStyle("emailsubbox");
        GUIStyle backDataGuide = mInventoryManagerScript.FFGuiSkin.GetStyle("emailsubdataback");
        GUIStyle labelStyle = mInventoryManagerScript.FFGuiSkin.GetStyle("label");
        GUIStyle centerSkin = new GUIStyle(labelStyle);
        centerSkin.alignment = TextAnchor.MiddleCenter;
        centerSkin.font = mInventoryManagerScript.FFGuiSkin.GetStyle("leftLabel").font;

        GUIStyle leftSkin = new GUIStyle(centerSkin);
        leftSkin.alignment = TextAnchor.MiddleLeft;
        leftSkin.font = mInventoryManagerScript.FFGuiSkin.GetStyle("leftLabel").font;
		
			
        GUI.BeginGroup(rectDataBack,backGuide);
        bInArea = false;
        // The mouse position here is relative to the data panel group, which matches the
        // coordinates of rectDataBoxGuideBack.
        if(  rectDataBoxGuideBack.Contains( Event.current.mousePosition ) )
        {
            bInArea = true;
        }


        if( bComEmail == true )
        {
            // The empty slot background goes under the icon only while a row is selected; the NPC
            // icon is drawn on top of it.
            if( iClickList > -1 )
                GUI.Label( rectGuideIcon, new GUIContent( mInventoryManagerScript.FFSlotEmpty.normal.background ));
            GUI.Label( rectGuideIcon, new GUIContent( npcIcon ));

            // Both branches read the node at the selected row of the current page, the same
            // position ClickComEmail used to load the body.
            if( emailManager.EmailNodeList.Count > 0 && emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].iMode == 1 )
            {
                string Str = GetNpcName(emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].Mission.m_iSTMessageSendNPC);
                if( Str != null )
                {
                    GUI.color = Color.yellow;
                    GUI.Label( new Rect(rectFrom.x+rectGuideIcon.width,rectFrom.y,rectFrom.width,rectFrom.height), TextManager.GetStr("FROM") + ": ");
                    Color colorbuf = new Color(0.8f,1.0f,1.0f);
                    GUI.color = colorbuf;
                    GUI.color = colorbuf;
                    GUI.Label( new Rect(rectFromName.x+rectGuideIcon.width,rectFromName.y,rectFromName.width,rectFromName.height), Str, leftSkin);
                }
                GUI.color = Color.yellow;
                Str = TextManager.GetStr("SUBJECT") + ": ";
                GUI.Label( new Rect(rectSubject.x+rectGuideIcon.width,rectSubject.y, rectSubject.width, rectSubject.height), Str );
                Color colorbufbuf = new Color(0.8f,1.0f,1.0f);
                GUI.color = colorbufbuf;
                GUI.color = colorbufbuf;

                Str = GetMissionStr(emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].Mission.m_iHMissionName);
                GUI.Label( new Rect(rectSubjectName.x+rectGuideIcon.width,rectSubjectName.y, rectSubjectName.width, rectSubjectName.height ), Str, leftSkin);
            }
            else if( emailManager.EmailNodeList.Count > 0 && emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].iMode == 2 )
            {
                string Str = GetNpcName(GuideNpcNum[ownstatus.iGuide-1]); 
                if( Str != null )
                {
                    GUI.color = Color.yellow;
                    GUI.Label( new Rect(rectFrom.x+rectGuideIcon.width,rectFrom.y,rectFrom.width,rectFrom.height), TextManager.GetStr("FROM") + ": " );
                    Color colorbuf = new Color(0.8f,1.0f,1.0f);
                    GUI.color = colorbuf;
                    GUI.color = colorbuf;
                    GUI.Label( new Rect(rectFromName.x+rectGuideIcon.width,rectFromName.y,rectFromName.width,rectFromName.height), Str, leftSkin);
                }
                GUI.color = Color.yellow;

                Str = TextManager.GetStr("SUBJECT") + ": ";
                GUI.Label( new Rect(rectSubject.x+rectGuideIcon.width,rectSubject.y, rectSubject.width, rectSubject.height), Str );
                Color colorbufbuf = new Color(0.8f,1.0f,1.0f);
                GUI.color = colorbufbuf;
                GUI.color = colorbufbuf;

                Str = GetMissionStr(emailManager.EmailNodeList[iClickList+(iCurGuideMailPage*5)].Mission.m_iHMissionName);
                GUI.Label( new Rect(rectSubjectName.x+rectGuideIcon.width,rectSubjectName.y, rectSubjectName.width, rectSubjectName.height ), Str, leftSkin);

                // Only guide mails carry this note about automatic deletion.
                GUI.Label(rectNote, TextManager.GetStr("Note: Guide emails are automatically deleted after the related mission is complete."), leftSkin );
            }
                      
            // The body sits in a scroll view as tall as the back rect, so long text scrolls with
            // vSubScrollPos, which Scroll also moves.
            if( iClickList > -1)
            {
                GUI.Label( rectDataBoxGuide, "", guideSub);
                GUILayout.BeginArea( rectDataBoxGuideBack );
                vSubScrollPos = GUILayout.BeginScrollView(vSubScrollPos, GUILayout.Height(rectDataBoxGuideBack.height));
                Color oldcol = GUI.color;
                GUI.color = new Color(0.1f,0.1f,0.1f);
                GUILayout.Label( strSubjectData);
                GUI.color = oldcol;
                GUILayout.EndScrollView();
                GUILayout.EndArea();
            }
            else
            {
                GUIStyle Subject = mInventoryManagerScript.FFGuiSkin.GetStyle("label");
                Color labelBuf = new Color(0.8f,1.0f,1.0f);
                GUI.color = labelBuf;
                GUI.Label( rectDataBoxGuideBack, TextManager.GetStr("There is no message selected."), centerSkin );           
            }
        }
        else
        {
            int iDataMail = 0;            

            if( iUserMailNums > 0 )
            {
                GUI.color = Color.yellow;
                string Str = TextManager.GetStr("FROM") + ": ";
                GUI.Label( rectFrom, Str );
                Color colorbuf = new Color(0.8f,1.0f,1.0f);
                GUI.color = colorbuf;
                GUI.color = colorbuf;

                // Reads the selected slot directly, so iClickList must be 0 to 4 whenever player
                // mail exists.
                Str = userEmail[iClickList].szFirstName;
                foreach( sBuddyBaseInfo buddyInfo in buddyList )
                {
                    if( buddyInfo.iPCUID > 0 )
                    {
                        if( buddyInfo.iPCUID == userEmail[iClickList].iFromPCUID )
                        {
                            if( buddyInfo.iNameCheckFlag != 1 )
                            {
                                Str = TextManager.GetStr("Player") + " " + buddyInfo.iPCUID;
                            }
                        }
                    }
                }
                GUI.Label( rectFromName, Str, leftSkin);

                GUI.color = Color.yellow;
                Str = TextManager.GetStr("Subject") + ": ";
                GUI.Label( rectSubject, Str );

                Color colorbufbuf = new Color(0.8f,1.0f,1.0f);
                GUI.color = colorbufbuf;
                GUI.color = colorbufbuf;
                Str = userEmail[iClickList].szSubject;
                if( mInventoryManagerScript.baseStatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT) )
                {
                    Str = TextManager.GetStr("Text Unavailable");
                }
                GUI.Label( rectSubjectName, Str, leftSkin );

                GUI.color = Color.yellow;
                Str = TextManager.GetStr("RECEIVED") + ": ";
                GUI.Label( rectReceived, Str );
                Color colorbufbufbuf = new Color(0.8f,1.0f,1.0f);
                GUI.color = colorbufbufbuf;
                GUI.color = colorbufbufbuf;

                Str = GetDate(userEmail[iClickList].SendTime);
                GUI.Label( rectReceivedDay, Str, leftSkin );
            }

            GUI.color = Color.white;

            // Attachments are shown only after a mail's content has arrived and the reply has a
            // positive index or carries money.
            if( iUserMailNums > 0 && bReadEmail == true )
            {
                if( emailsucc.iEmailIndex > 0 || emailsucc.iCash > 0 )
                {
                    // In a frame where the right button is released, the four slots are also drawn
                    // as buttons. Clicking one that holds an item asks the user container for an
                    // empty slot, and when one is found (0 or above) the item is requested by its
                    // 1-based position k+1 into that slot.
                    if( Input.GetMouseButtonUp( 1 ) )
                    {
                        Logger.Log("Input.GetMouseButtonUp" );

                        for( int k=0; k<4; ++k )
                        {
                            Rect rectbuf = new Rect(rectItemBox.x+(rectItemBox.width*k), rectItemBox.y, rectItemBox.width, rectItemBox.height);
                            if( GUI.Button( rectbuf, "",mInventoryManagerScript.FFGuiSkin.button) )
                            {
                                Logger.Log("Input.GetMouseButtonUp1 " + k );
                                if( emailsucc.aItem[k].iID > 0 )
                                {
                                    Logger.Log("Input.GetMouseButtonUp2 " + k );
                                    cnEvent ev = new cnEvent((int)cnEvent.ManagerType.User,(int)UserContainer.FuncType.ReceiveSlot,(int)UserSlot.FuncType.GetEmptySlot);
                                    cnEvent.SendEvent(ev,1,0);
                                    iDataMail = (int)ev[0];

                                    if( iDataMail >= 0)
                                    {
                                        Logger.Log("Input.GetMouseButtonUp3 " + k );
                                        ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.GetEmailItem );
                                        if( bDownButton == false ) cnEvent.SendEvent(ev, (k+1), iDataMail, null);
                                        bDownButton = true;
                                    }
                                }
                            }
                        }
                    }
                    GUI.color = Color.white;
                    
                    bool bitem = false;

                    for( int i=0; i<4; ++i )
                    {
                        // Attachments live in the inventory list under the received mail slot type
                        // with slot ids 1 to 4, so on-screen slot i matches SlotID i+1.
                        InventoryManagerScript.PlayerInventoryItem ii = mInventoryManagerScript.PlayerInventoryList.Find(delegate (InventoryManagerScript.PlayerInventoryItem PII)
                        {
                            return PII.iSlotType == (int)eSlotType.eSlotType_RecEmail && PII.SlotID == (i+1);
                        });

                        if (ii != null)
                        {
                            GUIStyle slotstyle = mInventoryManagerScript.FFSlot;

                            bool IsItemDisabled = false;

							// Only equippable types are checked: those up to the back slot type,
							// plus vehicles. An item the player cannot equip gets the red box and
							// skips the premium colouring.
							if( (int)ii.ItemType <= (int)InventoryManagerScript.sItemType.eItemType_Back || ii.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle )
							{
								if( mInventoryManagerScript.EnableEquip((int)ii.ItemType,ii.iID,ii.iOpt,ii.serialNumber) == false )
								{
									slotstyle = mInventoryManagerScript.redItemBox;
									IsItemDisabled = true;
								}
							}

							if( IsItemDisabled == false )
							{
								// Premium member items get the gold box, which takes priority over
								// the silver box used for cash items.
								bool bPremiumItem = ii.serialNumber.IsCashItem();
								bool bPremiumMemberItem = ii.serialNumber.IsPremiumMemberItem();

								if( bPremiumMemberItem ) slotstyle = mInventoryManagerScript.goldItemBox;
								else if( bPremiumItem ) slotstyle = mInventoryManagerScript.silverItemBox;
							}
							
                            // While an item is being dragged from this slot, it is drawn half
                            // transparent in place.
                            if (mInventoryManagerScript.mDraggedControlID > 0 && mInventoryManagerScript.mActiveDragItem.SlotID == i)
                            {

                                Color colorInBuf = new Color(1f, 1f, 1f, 0.5f);
                                GUI.color = colorInBuf;//set the transparency
                                mInventoryManagerScript.DragButton(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y, rectItemBox.width, rectItemBox.height), new GUIContent(ii.icon), slotstyle, ii,true,false,InventoryManagerScript.sItemType.eItemType_General );
                                 
                                if ((int)ii.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
                                {
                                    // iOpt packs two fields: the high 16 bits hold a combine slot
                                    // value, and the low 16 bits hold a level stored one above the
                                    // shown enchant. For iOpt 0x00020004 the combine marker shows
                                    // and the label reads +3; a low part of 1 or less shows no
                                    // label.
                                    short iSlot = (short)((ii.iOpt >> 16) & 0xffff);
                                    if (localized.combine == eCombine.eUse && iSlot > 0)
                                    {
                                        GUI.Label(new Rect(rectItemBox.x + (rectItemBox.width * i) + 36, rectItemBox.y + 36, 26, 26), "", "combi");
                                    }
								
									if(localized.korEnchant == eKorEnchant.eUse && (ii.iOpt & 0xffff) > 1 )
									{
										int intbuf = ii.iOpt & 0xffff;
										intbuf--;
										GUI.Label(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y + 55, 25, 12), "+" + intbuf.ToString(), "enchantlevel");
									}
                                }

                                if (ii.serialNumber.IsLimitedEditionItem())
                                    GUI.Label(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y, 62, 62), "", "limiteded");

                                Color otherColorInBuf = new Color(1f, 1f, 1f);
                                GUI.color = otherColorInBuf;
                            }
                            else
                            {
                                mInventoryManagerScript.DragButton(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y, rectItemBox.width, rectItemBox.height), new GUIContent(ii.icon), slotstyle, ii,true,true, InventoryManagerScript.sItemType.eItemType_General );
                                if ((int)ii.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
                                {
                                    short iSlot = (short)((ii.iOpt >> 16) & 0xffff);
                                    if (localized.combine == eCombine.eUse && iSlot > 0)
                                    {
                                        GUI.Label(new Rect(rectItemBox.x + (rectItemBox.width * i) + 36, rectItemBox.y + 36, 26, 26), "", "combi");
                                    }
								
									if(localized.korEnchant == eKorEnchant.eUse && (ii.iOpt & 0xffff) > 1 )
									{
										int intbuf = ii.iOpt & 0xffff;
										intbuf--;
										GUI.Label(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y + 55, 25, 12), "+" + intbuf.ToString(), "enchantlevel");
									}
                                }
                                if ( ii.serialNumber.IsLimitedEditionItem() )
                                    GUI.Label(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y, 62, 62), "", "limiteded");
                            }
                            // General items show their iOpt value as a number in the slot's corner
                            // instead of the combine and enchant markers.
                            if (ii.ItemType == InventoryManagerScript.sItemType.eItemType_General)
                            {
                                GUI.Label(new Rect(rectItemBox.x + (rectItemBox.width * i) + 5, rectItemBox.y + 5, rectItemBox.width, rectItemBox.height), ii.iOpt.ToString());
                            }
                            // Set when any attachment slot holds an item, which keeps the mail's
                            // attachment flag below.
                            bitem = true;
                        }
                        else if (mInventoryManagerScript.mDraggedControlID > 0)
                        {
                            // An empty slot is still drawn as a drag button holding a placeholder
                            // item with this slot's index and the received mail slot type; while
                            // something is being dragged it is tinted grey.
                            Color colorInBuf = new Color(0.7f, 0.7f, 0.7f);
                            GUI.backgroundColor = colorInBuf;//set the transparency
                            mInventoryManagerScript.DragButton(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y, rectItemBox.width, rectItemBox.height), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(
                                (int)eSlotType.eSlotType_RecEmail, i, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand,false ), false,false,InventoryManagerScript.sItemType.eItemType_General);
                            Color otherColorInBuf = new Color(1f, 1f, 1f);
                            GUI.backgroundColor = otherColorInBuf;
                        }
                        else
                        {
                            mInventoryManagerScript.DragButton(new Rect(rectItemBox.x + (rectItemBox.width * i), rectItemBox.y, rectItemBox.width, rectItemBox.height), new GUIContent(""), mInventoryManagerScript.FFSlotEmpty, new InventoryManagerScript.PlayerInventoryItem(
                                (int)eSlotType.eSlotType_RecEmail, i, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand,false ), false, false, InventoryManagerScript.sItemType.eItemType_General);
                        }
                        
    
                    }

                    
                    GUI.Label(rectTaros, TextManager.GetStr("TAROS") + " : "+ emailsucc.iCash.ToString() );

                    // When the read mail is the selected one and neither items nor money remain,
                    // its attachment flag is cleared so the list stops showing the clip.
                    if( userEmail[iClickList].iItemCandyFlag > 0 && emailsucc.iEmailIndex == userEmail[iClickList].iEmailIndex && bitem == false && emailsucc.iCash == 0 )
                    {
                        Logger.Log("bitem icash " + bitem + " " + emailsucc.iCash );
                        
                        userEmail[iClickList].iItemCandyFlag = 0;
                    }
                    GUI.Label( rectDataBoxGuide2, "", guideSub);
                    GUILayout.BeginArea( rectDataBoxGuideBack2 );
                    vSubScrollPos = GUILayout.BeginScrollView(vSubScrollPos, GUILayout.Width(rectDataBoxGuideBack2.width), GUILayout.Height(rectDataBoxGuideBack2.height));

                    string strbuf = strSubjectData;
                    // Muted players see the unavailable text in place of the body as well.
                    if( mInventoryManagerScript.baseStatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT) )
                    {
                        strbuf = TextManager.GetStr("Text Unavailable");
                    }
                    Color oldcol = GUI.color;
                    GUI.color = new Color(0.1f,0.1f,0.1f);
                    GUILayout.TextArea( strbuf);
                    GUI.color = oldcol;
                    GUILayout.EndScrollView();
                    GUILayout.EndArea();
                }
                else
                {
                    // The content has not arrived, or it holds nothing to accept, so only the
                    // placeholder text is drawn.
                    Prev = GUI.color;
                    Color labelBuf = new Color(0.8f,1.0f,1.0f);
                    GUI.color = labelBuf;
                    GUI.Label( rectDataBoxGuideBack, TextManager.GetStr("There is no message selected."), centerSkin );
                }
            }
            else
            {
                Prev = GUI.color;
                Color box = new Color(0.8f,1.0f,1.0f);
                GUI.color = box;
                GUI.Label( rectDataBoxGuideBack, TextManager.GetStr("There is no message selected."), centerSkin );
            }
        }

        GUI.color = Prev;

        DoSubBut();
        GUI.EndGroup();
    }

    /// <summary>
    /// Switches to the guide tab. It clears the body, the selection and the guide page, tells the
    /// main frame to load guide mail without the bDownButton guard, and then selects the first row,
    /// which recomputes paging through ClickComEmail.
    /// </summary>
    public void ComEmail()
    {
        strSubjectData = "";
        iClickList = 0;
        iCurGuideMailPage = 0;
        bNext = false;
        bPrev = false;
        cnEvent ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.ComEmail );
        cnEvent.SendEvent(ev);
        bComEmail = true;
        iClickList = 0;
        OnClick(0);
    }

    /// <summary>
    /// Draws the tab headers and the previous and next buttons for the active tab, and handles
    /// their clicks. A disabled button is still drawn, with GUI.enabled turned off and then set
    /// back to its previous value, so any outer disabled state survives. The tab labels are drawn
    /// again at the end, with the hovered one in black.
    /// </summary>
    void DoListBut()
    {
        Color Prev = GUI.color;
        cnEvent ev;
        GUIStyle blankbox = mInventoryManagerScript.FFGuiSkin.GetStyle("blankbox");
        GUIStyle nextBut = mInventoryManagerScript.FFGuiSkin.GetStyle("mailnextbut");
        GUIStyle prevBut = mInventoryManagerScript.FFGuiSkin.GetStyle("mailprevbut");

        if( bComEmail )
        {
            if( rectPlayerTabBut.Contains( Event.current.mousePosition ) )
            {
                GUI.DrawTexture( rectPlayerTab, textUserButOver);
            }
            else
            {
                GUI.DrawTexture( rectPlayerTab, textUserBut);
            }
            Rect rectbuf = new Rect(0, 0, rectListBack.width, rectListBack.height);
            GUI.DrawTexture( rectbuf, textEmailList);

	        // Opening the player tab resets it to page 1 and requests that page. The buddy list is
	        // rebuilt from the buddy manager so sender names can be replaced in the list and
	        // header.
	        if( GUI.Button( rectPlayerTabBut, TextManager.GetStr("PLAYER EMAIL"), blankbox ) )
	        {
                if( bComEmail )
                {
                    strSubjectData = "";
                    iClickList = 0;
                    iUserEmailPage = 1;
                    bPrev = false;
                    bNext = false;

                    ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.UserEmail );
                    if(  bDownButton == false ) cnEvent.SendEvent(ev, (sbyte)iUserEmailPage );
                    bDownButton = true;
                }

                SoundUtil.Playsound("Tab_Click01");
                bComEmail = false;


                buddyList.Clear();
                GameObject buddyGo = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
                cnBuddySystemManager buddyManager = buddyGo.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
                foreach( sBuddyBaseInfo info in buddyManager.m_sBuddyList )
                {
                    if( info.iPCUID > 0 )
                    {
                        buddyList.Add(info);
                    }
                }
            }
            if( bPrev )
            {
                if( GUI.Button( rectPrevBut, TextManager.GetStr("PREVIOUS") + " 5", prevBut) )
                {
                    // The page is clamped at 0. Next needs no clamp, because bNext is set only
                    // while mail exists past the current page.
                    iCurGuideMailPage--;
                    if( iCurGuideMailPage < 0 )
                    {
                        iCurGuideMailPage = 0;
                    }
                    OnClick(0);
                }
            }
            else
            {
                bool buf = GUI.enabled;
                GUI.enabled = false;
                GUI.Button( rectPrevBut, TextManager.GetStr("PREVIOUS") + " 5", prevBut);
                GUI.enabled = buf;
            }

            if( bNext )
            {
                if( GUI.Button( rectNextBut, TextManager.GetStr("NEXT") + " 5", nextBut) )
                {
                    iCurGuideMailPage++;
                    OnClick(0);
                }
            }
            else
            {
                bool buf = GUI.enabled;
                GUI.enabled = false;
                GUI.Button( rectNextBut, TextManager.GetStr("NEXT") + " 5", nextBut);
                GUI.enabled = buf;
            }
			
            GUI.Button( rectGuideTabBut, TextManager.GetStr("GUIDE EMAIL"), blankbox );
            if( rectPlayerTabBut.Contains( Event.current.mousePosition ) )
            {
                GUI.color = Color.black;
                GUI.Button( rectPlayerTabBut, TextManager.GetStr("PLAYER EMAIL"), blankbox );
                GUI.color = Prev;
            }
            else
                GUI.Button( rectPlayerTabBut, TextManager.GetStr("PLAYER EMAIL"), blankbox );
        }
        else
        {
            Rect rectbuf = new Rect(0, 0, rectListBack.width, rectListBack.height);
            GUI.DrawTexture( rectbuf, textEmailList);

            if( rectGuideTabBut.Contains( Event.current.mousePosition ) )
            {
                GUI.DrawTexture( rectGuideTab, textGuideButOver);
            }
            else
            {
                GUI.DrawTexture( rectGuideTab, textGuideBut);
            }
            GUI.DrawTexture( rectGuideTabBack, textUserTabBack);

		    // Switching back calls ComEmail, which reloads guide mail and resets the guide page.
		    if( GUI.Button( rectGuideTabBut, TextManager.GetStr("GUIDE EMAIL"), blankbox ) )
	        {
                if( bComEmail == false )
                    ComEmail();

                SoundUtil.Playsound("Tab_Click01");
            }
            
            if( bPrev )
            {
                if( GUI.Button( rectPrevBut, TextManager.GetStr("PREVIOUS") + " 5", prevBut) )
                {
                    // The player page is kept within 1 to 4 before it is requested; SetUserEmail
                    // sets the new page's paging flags.
                    iUserEmailPage--;
                    if( iUserEmailPage < 1 ) iUserEmailPage = 1;

                    /// Move Page
                    ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.UserEmail );
                    if(  bDownButton == false ) cnEvent.SendEvent(ev, (sbyte)iUserEmailPage );
                    bDownButton = true;

                }
            }
            else
            {
                bool buf = GUI.enabled;
                GUI.enabled = false;
                GUI.Button( rectPrevBut, TextManager.GetStr("PREVIOUS") + " 5", prevBut);
                GUI.enabled = buf;
            }

            if( bNext )
            {
                if( GUI.Button( rectNextBut, TextManager.GetStr("NEXT") + " 5", nextBut) )
                {
                    iUserEmailPage++;
                    if( iUserEmailPage > 4 ) iUserEmailPage = 4;

                    /// Move Page
                    ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.UserEmail );
                    if(  bDownButton == false ) cnEvent.SendEvent(ev, (sbyte)iUserEmailPage );
                    bDownButton = true;

                }
            }
            else
            {
                bool buf = GUI.enabled;
                GUI.enabled = false;
                GUI.Button( rectNextBut, TextManager.GetStr("NEXT") + " 5", nextBut);
                GUI.enabled = buf;
            }

            GUI.Button( rectPlayerTabBut, TextManager.GetStr("PLAYER EMAIL"), blankbox );
            
            if( rectGuideTabBut.Contains( Event.current.mousePosition ) )
            {
                GUI.color = Color.black;
                GUI.Button( rectGuideTabBut, TextManager.GetStr("GUIDE EMAIL"), blankbox );
                GUI.color = Prev;
            }
            else
                GUI.Button( rectGuideTabBut, TextManager.GetStr("GUIDE EMAIL"), blankbox );
        }
    }

    /// <summary>
    /// Draws the player tab actions; the guide tab has none. Delete, remove buddy and reply act
    /// only once a mail's content has arrived, and each still plays the button sound when it does
    /// nothing.
    /// </summary>
    void DoSubBut()
    {
        GUIStyle emailRedBut = mInventoryManagerScript.FFGuiSkin.GetStyle("emailRedBut");
        GUIStyle Redbutton = mInventoryManagerScript.FFGuiSkin.GetStyle("RedButton");


        GUIStyle blankbat = new GUIStyle(GUI.skin.button);
        blankbat.font = GUI.skin.label.font;

        GUIStyle Redbat = new GUIStyle(Redbutton);
        Redbat.font = GUI.skin.label.font;
        
        if( bComEmail )
        {
        }
        else
        {
            cnEvent ev;
            int iItemNum = 0;
            int iCheckEmailItem = 0;

            if( iUserMailNums > 0 )
            {
                // Removes the buddy named by the first and last name stored in the selected mail
                // entry.
                if( GUI.Button( rectDeleteBuddyBut, TextManager.GetStr("REMOVE BUDDY"), Redbat) )
                {
                    if( bReadEmail == true && emailsucc.iEmailIndex > 0 )
                    {
                        ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.DeleteBuddy );
                        if(  bDownButton == false ) cnEvent.SendEvent(ev, userEmail[iClickList].szFirstName, userEmail[iClickList].szLastName );
                        bDownButton = true;
                        SoundUtil.ButtonSound();
                    }
                    else
                        SoundUtil.ButtonSound();
                }
            }

            // The accept buttons show while any player mail exists, or while the read mail carries
            // money.
            if( iUserMailNums > 0 || (bReadEmail == true && emailsucc.iCash > 0) )
            {
                if( GUI.Button( rectAllItemBut, TextManager.GetStr("ACCEPT ALL ITEMS"), blankbat) )
                {
                    // Counts attachments with a positive id, then asks for the number of empty
                    // inventory slots. With enough room, the list of free slots returned as ev[1]
                    // is sent with ArrangeItem; with too few, system message 178 is shown, and
                    // with no attachments, 179. For example, three items and two free slots show
                    // 178.
                    foreach( sItemBase baseItem in emailsucc.aItem )
                    {
                        if( baseItem.iID > 0 )
                        {
                            iItemNum ++;
                        }
                    }

                    if( iItemNum > 0 )
                    {
                        ev = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot,(int)UserSlot.FuncType.GetEmptySlotNums );
                        cnEvent.SendEvent(ev,(int)eItemLocation.eIL_Inven,0);
                        iCheckEmailItem = (int)ev[0];

                        if( iCheckEmailItem >= iItemNum)
                        {
                            ArrayList List = (ArrayList)ev[1];
                            ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.ArrangeItem );
                            if( bDownButton == false ) cnEvent.SendEvent(ev, -1, 0, List ); 
                            bDownButton = true;
                        }
                        else
                        {
                            cnSystemMessageManager.SendSystemMessageBox(gameObject, 178);
                        }
                    }
                    else
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 179);
                    }
                    SoundUtil.ButtonSound();
                }

                // Money is requested only for a read mail that still carries some; UserCandySucc
                // then zeroes it.
                if( GUI.Button( rectTarosBut, TextManager.GetStr("ACCEPT TAROS"), blankbat) )
                {
                    if( bReadEmail == true && emailsucc.iEmailIndex > 0 && emailsucc.iCash > 0 )
                    {
                        ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.EmailCandy );
                        if( bDownButton == false ) cnEvent.SendEvent(ev);
                        bDownButton = true;
                    }
                    SoundUtil.ButtonSound();
                }
            }

            if( iUserMailNums > 0)
            {
                if( GUI.Button( rectDeleteEmailBut, TextManager.GetStr("DELETE"), Redbat ))
                {
                    Logger.Log("Delete Mail 1");

                    if( bReadEmail == true && emailsucc.iEmailIndex > 0 )
                    {
                        Logger.Log("Delete Mail 2");
                        ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.DeleteEmail );
                        if( bDownButton == false ) cnEvent.SendEvent(ev);
                        bDownButton = true;
                        SoundUtil.ButtonSound();
                    }
                    else
                        SoundUtil.ButtonSound();
                }

                // Reply looks up the read mail among the five entries by its index, so it answers
                // the mail that was read even if another row is selected.
                if( GUI.Button( rectReplyBut, TextManager.GetStr("REPLY"), blankbat ) )
                {
                    if( bReadEmail == true && emailsucc.iEmailIndex > 0 )
                    {
                        for( int i=0; i<5; ++i )
                        {
                            if( userEmail[i].iEmailIndex == emailsucc.iEmailIndex )
                            {
                                ev = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)EmailMode.FuncType.ReplyEmail );
                                if( bDownButton == false ) cnEvent.SendEvent(ev, userEmail[i].iFromPCUID, userEmail[i].szFirstName );
                                bDownButton = true;
                                break;
                            }
                        }
                    } 
                    SoundUtil.ButtonSound();
                }
            }
        }
    }

    /// <summary>
    /// Moves both body scroll positions by a wheel delta clamped to 30 either way. The delta is
    /// subtracted, so a positive delta scrolls toward the top; a delta of 45 moves 30 pixels.
    /// </summary>
    public void Scroll(float fVal)
    {
        fVal = Mathf.Clamp(fVal,-30,30);

        vSubScrollPos.y -= fVal;

        vSubScrollPos2.y -= fVal;
    }
}
