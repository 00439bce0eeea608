/*
 * Runs the in-game chat panel with Unity's immediate-mode GUI. Several capped lists of measured
 * chat lines (all, group, every buddy line, one list per buddy) are filled from server replies
 * through the Receive handlers and AddChatString. They are then drawn for whichever tab SendFilter
 * names. Update picks CurChatStrings each frame and advances the slide animation, warp countdown,
 * history keys and warning timer, and OnOwnGUI draws the window, buddy panel and add-buddy popup
 * from that shared state. Typed text leaves through Chat, which first offers it to CheckCheatKey
 * for slash commands and otherwise sends a free-chat packet for the current tab. Start must run
 * before the static helpers and the tab comparisons, and SetAvatar must run before most receive
 * handlers accept anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class CnGuiChat : MonoBehaviour{
	
	/// <summary>
	/// Indexes TabRect, TabName, bTabEnable and bAlert; Max is only the array length and is never a
	/// selectable tab.
	/// </summary>
	public enum Tab{
		eAll,
		eGroup,
		eBuddy,
		
		Max
	}
	/// <summary>
	/// Stored in ChatItem.iChatType; AddChatString routes on it and both draw loops pick a text
	/// colour from it. Buddy has the same value as Tab.eBuddy (2), and AddChatString compares the
	/// two.
	/// </summary>
	public enum eChatType{
		Normal,
		SystemMessage,
		Buddy,
		Group,
		NPC,
		Receive,
		Damage,
		Attack,
		
		Max,
	}
	//
	// 화면채팅 및 미니맵
	//
	
	public int 	iMaxChatList = 10;
	
	/// <summary>
	/// Cap on remembered sent lines; Chat removes the oldest entry as soon as the history grows
	/// past this count.
	/// </summary>
	public int iMaxHistoryList = 60;

	public GUISkin		pMenuSkin;

	public GUISkin		popSkin;
	
	public Texture		PressEnter;
	
	public Texture2D 	scrollbarBackGround;
	public Texture2D 	scrollbarThumb;
	public Texture2D 	scrollbarUpArrow;
	public Texture2D 	scrollbarDownArrow;
	
	/// <summary>
	/// Flipped by the /viewloc command; while true and an avatar is set, OnOwnGUI prints the
	/// player's position, speed and jump height at the bottom centre.
	/// </summary>
	public bool			bViewCharLoc = false;
	
	/// <summary>
	/// Recomputed on every buddy-panel draw from the mouse position, so Scroll moves the buddy list
	/// instead of the chat list while the pointer is over it.
	/// </summary>
	private bool		bBuddyBoxIn;
	
	/// <summary>
	/// Slide animation progress. SetViewMenu sets it to 1 and Update lowers it by twice the frame
	/// time, so a slide lasts about half a second; while above 0 the window and emote box are drawn
	/// part-way in or out.
	/// </summary>
	private float 		fSlideMenu = 0.0f;
	/// <summary>
	/// The last started instance, used by the static AddEventString and ResetWarp; both dereference
	/// it, so they need Start to have run first.
	/// </summary>
	private static CnGuiChat ms_Chat = null;
	/// <summary>
	/// Together with bChatEnable and fShowChatWarning, decides whether OnOwnGUI shows the box that
	/// offers to turn free chat on.
	/// </summary>
	public static bool	bChatAllowed;
	/// <summary>
	/// One measured line of chat. Height comes from AddList's wrapped-label measurement, and Offset
	/// is the line's top inside the scroll content, rebuilt by AddList as the running sum of the
	/// heights above it.
	/// </summary>
	private class ChatItem	//화면출력용 채팅스트링
	{
		
		public string ChatText;	//채팅화면문자열
		public int Height;		//채팅화면에서의 높이
		public int Offset;		//출력순서
		public int iChatType;
		
		public ChatItem(string mChatText, int mHeight, int mOffset, int ChatType)
		{
			ChatText = mChatText;
			Height = mHeight;
			Offset = mOffset;
			iChatType = ChatType;
			
		}
	}
	
	//
	// Chat Information
	//
	private cnGUINanocom nanoCom			= null;
	private cnNanoWheel	nanoWheel			= null;
	private cnQuickSlot QSlot               = null;
	
	/// <summary>
	/// Indexed by Tab. Without a group, DoSmallWindowChat uses only slots 0 and 1, and draws the
	/// buddy toggle in slot 1.
	/// </summary>
	public Rect[] TabRect;
	public string[] TabName;
	
	/// <summary>
	/// One flag per tab. The tab handlers clear every flag and then set the chosen one, so the
	/// toggle drawn for a true flag appears selected.
	/// </summary>
	private bool[] bTabEnable = new bool[(int)Tab.Max];
	
	/// <summary>
	/// Index of the selected tab. DoSmallWindowChat draws this tab's toggle last and clears the
	/// buddy selection whenever it isn't the buddy tab.
	/// </summary>
	private int SelectTab;
	
	/// <summary>
	/// Seconds shown by WarpFail in the cooldown message for error code 6.
	/// </summary>
	public int m_iBuddyWarpCoolTime = 0;	//Warp 쿨 타임
	
	//
	// Chat States
	//
	public string ChatString = "";							//채팅입력 스트링
	/// <summary>
	/// Filter used by Chat to rewrite the input in place, only for the Korean locale.
	/// </summary>
	private SlangChecker	schecker	= null;				//욕설필터

	/// <summary>
	/// True while the chat input is open. Update hands it to pMenuChat, and it switches OnOwnGUI
	/// between the full window and the message-only view.
	/// </summary>
	public bool bChatEnable;							//채팅이 활성화 되어있냐
	/// <summary>
	/// Latches once chat has been opened, so that closing chat later forces fShowChatWarning to 0
	/// and the warning box stays hidden from then on.
	/// </summary>
	private bool chatWarningCountdownStarted = false;
	/// <summary>
	/// Scroll offset of the chat line list. AddChatString pushes it down on every new line,
	/// SetViewMenu sets it, and Scroll moves it with the wheel.
	/// </summary>
	private Vector2 scrollpos = new Vector2(0.0f,0.0f);		//채팅화면의 스크롤바 위치
	private Vector2 scrollpos2 = new Vector2(0.0f,0.0f);	//버디화면의 스크롤바 위치
	/// <summary>
	/// Cursor into ChatHistory for the up and down keys. A value equal to the history count means
	/// the cursor is past the newest entry.
	/// </summary>
	private int iCurHistory;
	
	#region "채팅 스트링"
	
	//
	// Chat Strings
	//
	private ArrayList AllChatStrings = new ArrayList();			//전체채팅 스트링 테이블
	/// <summary>
	/// Receives group lines, and also system lines so the group tab still shows announcements.
	/// </summary>
	private ArrayList GroupChatStrings = new ArrayList();			//그룹채팅 스트링 테이블
	/// <summary>
	/// Every buddy line regardless of buddy; Update shows it on the buddy tab in eModifyType1 mode.
	/// </summary>
	private ArrayList AllBuudyChatStrings = new ArrayList();		//전체버디채팅 스트링 테이블
	/// <summary>
	/// Points at the per-buddy list the next buddy line belongs to. The buddy receive handlers set
	/// it from m_sBuddyChatStrings just before AddChatString appends to it, and it stays null until
	/// the first of them runs.
	/// </summary>
	private ArrayList BuddyChatStrings = null;			//특정버디채팅 스트링 테이블

	/// <summary>
	/// Always-empty list shown on the buddy tab while no buddy is selected.
	/// </summary>
	private ArrayList BlankChatStrings = new ArrayList();			//빈 채팅 스트링 테이블
	
	/// <summary>
	/// Per-buddy conversation lists keyed by buddy PCUID. Lookups use the indexer, so an entry must
	/// exist before a line for that buddy arrives or before the buddy is selected; otherwise it
	/// throws KeyNotFoundException.
	/// </summary>
	public Dictionary<long,ArrayList> m_sBuddyChatStrings			//개인버디채팅 스트링 테이블
	= new Dictionary<long,ArrayList>();
	
	/// <summary>
	/// Refers to one of the lists above, never a copy; Update reassigns it each frame from
	/// SendFilter, and both draw paths read from it.
	/// </summary>
	private ArrayList CurChatStrings = null;			//현재선택된 채팅 스트링 테이블
	/// <summary>
	/// Sent lines, oldest first, for recall with the arrow keys.
	/// </summary>
	private ArrayList ChatHistory = new ArrayList();				//채팅히스토리
	#endregion
	
	
	#region "윈도우 출력용 변수 정보(상대좌표)"
	//
	// 윈도우 출력용 변수 정보(상대좌표)
	//
	public Rect MessageRect;			//메시지 전체 윈도우
	/// <summary>
	/// Only x, width and height are configured; OnOwnGUI rewrites y on every draw so the window's
	/// bottom edge sits on the screen's bottom.
	/// </summary>
	public Rect WindowRect;			//채팅 전체 윈도우

	public Rect BoxRect;			//탭 outline박스

	public Rect send_butRect;		//센드 버튼

	public Rect menu_chat_butRect;

	public Rect BuddyRect;			//버디 전체 윈도우
	
	public Rect BuddyContentRect;

	public Rect Warp_butRect;		//버디 워프 버튼
	public Rect Remove_butRect;		//버디 삭제 버튼
	public Rect Add_butRect;		//버디 추가 버튼

	/// <summary>
	/// Its width, minus a style-dependent margin, is the width AddList uses to measure each line's
	/// wrapped height, so changing it changes every stored Height.
	/// </summary>
	public Rect chat_listRect;		//채팅 출력 영역
	public Rect chat_filerRect;		//그룹, 버디, 채팅 라벨영역
	public Rect chat_bar_editRect; 	//채팅 입력 editbox
	
	public Rect EmoteBoxRect;
	
	
	#endregion
	
	#region "버디 리스트 정보"
	/// <summary>
	/// Row number of the selected buddy among the shown (non-empty, unblocked) rows, or -1 for
	/// none. iSendIndex holds the matching slot in the buddy manager's array.
	/// </summary>
	public int m_iBuddyIndex = -1; //선택된 버디 인덱스
	
	//
	// 외부 클래스 포인터
	//
	private cnBuddySystemManager pBuddyMngr 	= null;		//버디 시스템 매니저
	private cnGroupManager pGroupMngr 			= null;		//그룹 매니저
	private MenuChatScript pMenuChat			= null;		//닉네임이 가진 메뉴챗 관리스크립트
	
	/// <summary>
	/// Localized name of the selected tab. Every tab test compares it against TabName entries, so
	/// it decides both where typed text is sent and which list is shown.
	/// </summary>
	public string SendFilter = "";
	
	/// <summary>
	/// Pixel height of one buddy row. Start resets it to 16 whatever the inspector holds.
	/// </summary>
	public float fBuddyListHeight = 16.0f;
	
	private Transform myuser = null;
	
	private cnAvatarStatus myastatus			= null;		//본인의 avatarstatus
	private cnOwnAvatarStatus myowstatus		= null;
	private cnAvatarThirdPersonMove move		= null;
	private Status mystatus						= null;		//본인의 status
	
	/// <summary>
	/// Slot in pBuddyMngr.m_sBuddyList of the selected buddy, written by the buddy-list draw loop.
	/// Warp, delete and buddy sends read it, and before any selection it is 0.
	/// </summary>
	public int iSendIndex = 0;
	
	#endregion
	
	#region "스타일쉬트 정보"
	//
	// 외관용
	//
	//
	// Stylesheet Informations
	//
	private GUIStyle	mTextStyle			= null;
	
	private GUIStyle	MenuBigFont14		= null;
	
	private GUIStyle	MenuWindow			= null;
	
	private GUIStyle	MenuBlueButton		= null;
	
	private GUIStyle	MenuChatTexts 		= null;
	
	private GUIStyle	MenuBuddyWindow		= null;
	
	private GUIStyle	MenuRedButton2		= null;
	
	private GUIStyle	MenuBuddySelect		= null;
	
	private GUIStyle	MenuBuddyItem		= null;
	
	public Texture2D 	alertIcon			= null;
	
	/// <summary>
	/// Set by the group and buddy receive handlers when a line arrives for a tab other than the one
	/// on view.
	/// </summary>
	public bool[]		bAlert = new bool[(int)Tab.Max];
	
	#endregion
	
	#region "Add Buddy"
	//
	// variables for Add Buddy
	//
	
	private GUIStyle	PopDeleteText = null;
	private GUIStyle	PopCreateButton = null;
	private GUIStyle	PopQuitButton = null;
	private GUIStyle	PopTransparent3 = null;
	private GUIStyle	PopTransparent = null;
	
	public Texture		texDelBG;
	public Texture		texDelWin;
	
	/// <summary>
	/// Text of the add-buddy name field; both dialog buttons empty it.
	/// </summary>
	public string 		strFirstName = "";
	
	/// <summary>
	/// While true, the add-buddy window is drawn, the chat input field is not, and Update sets
	/// pMenuChat.bHold.
	/// </summary>
	public bool			bAddPressed = false;
	/// <summary>
	/// Part of the typed name after its first space.
	/// </summary>
	public string		Last;
	/// <summary>
	/// Part of the typed name before its first space, or the whole name when it has none.
	/// </summary>
	public string		First;
	
	//
	//버디 온라인 아이콘 관련
	//
	public Texture		texFreeChat;
	/// <summary>
	/// Placement of the free-chat icon in a buddy row; its y is replaced per row with the row's
	/// top.
	/// </summary>
	public Rect			iFreeChat;
	
	#endregion
	
	/// <summary>
	/// Seconds left for the free-chat warning. It is static, so the value is shared by all
	/// instances and survives when a new one starts.
	/// </summary>
	public static float fShowChatWarning = 5.0f;
	
	#region "Warp 변수"
	//
	// Warp 변수
	//
	private float fWarpTimer = 0.0f;
	/// <summary>
	/// Arms the countdown in fWarpTimer. Update calls SendWarpAway when the timer drops to zero
	/// while this is set.
	/// </summary>
	private bool bWarpEnable = false;
	#endregion
	
	/// <summary>
	/// Current on/off state applied to every collider renderer by /viewcol.
	/// </summary>
	private bool bToggleViewCollision = false;
	
	void Start ()
	{
		// Registers this instance for the static helpers before anything else can call them.
		ms_Chat = this;
		// Works on a copy of the skin, so the scrollbar textures OnOwnGUI assigns in the large
		// style change only this copy.
		pMenuSkin = Instantiate(pMenuSkin) as GUISkin;
		
		int i;
		for(i=0;i<TabName.Length;i++)
		{
			// Tab names are replaced by their localized text in place. SendFilter is compared
			// against these strings everywhere, so it also holds localized text.
			TabName[i] = TextManager.GetStr(TabName[i]);
		}
		
		//
		// 스타일 파일 읽기
		//
		PopDeleteText = popSkin.GetStyle("DeleteText");
		PopCreateButton = popSkin.GetStyle("CreateButton");
		PopQuitButton = popSkin.GetStyle("QuitButton");
		PopTransparent3 = popSkin.GetStyle("Transparent3");
		PopTransparent = popSkin.GetStyle("Transparent");
		
		MenuBigFont14 = pMenuSkin.GetStyle("bigfont14");
		
		MenuWindow = pMenuSkin.GetStyle("window");
		MenuBlueButton = pMenuSkin.GetStyle("BlueButton");
		MenuChatTexts = pMenuSkin.GetStyle("chatTexts");
		
		MenuBuddyWindow = pMenuSkin.GetStyle("Buddy_Window");
		MenuRedButton2 = pMenuSkin.GetStyle("RedButton2");
		MenuBuddySelect = pMenuSkin.GetStyle("BuddySelect");
		MenuBuddyItem = pMenuSkin.GetStyle("BuddyItem");
		
		// The large style swaps MenuChatTexts for a word-wrapping copy; the small style keeps the
		// skin's own chatTexts style.
		if(localized.chatWindowStyle == eChatWindowStyle.eLarge)
		{
			initLargeChatStyle();
		}
		else
		{
			MenuChatTexts = pMenuSkin.GetStyle("chatTexts");
		}
		
		//
		// 각종 매니져의 핸들러
		//
		GameObject obj = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
		// Managers are resolved through GlobalManager by type id; the buddy and group managers are
		// used unchecked from here on.
		pBuddyMngr = obj.GetComponent( typeof(cnBuddySystemManager) ) as cnBuddySystemManager;
		
		obj = GlobalManager.GetManager((int)cnEvent.ManagerType.Group);
		pGroupMngr = obj.GetComponent( typeof(cnGroupManager) ) as cnGroupManager;
		
		
		//
		// 배열 초기화
		//
		pMenuChat = GetComponent(typeof(MenuChatScript)) as MenuChatScript;
		nanoCom = GetComponent( typeof( cnGUINanocom ) ) as cnGUINanocom;
		nanoWheel = GetComponent( typeof( cnNanoWheel ) ) as cnNanoWheel;
		QSlot = GetComponent( typeof( cnQuickSlot ) ) as cnQuickSlot;

		GameObject obj2 = GameObject.FindGameObjectWithTag("GlobalManager");
		// The slang filter lives on the object tagged GlobalManager, not on this object.
		schecker = obj2.GetComponent(typeof(SlangChecker)) as SlangChecker;
		
		fBuddyListHeight = 16.0f;
		
		// Selects the All tab so SendFilter is set before the first Update compares it.
		ResetTab();
		
		// 버디시스템메니져에 창 정보 설정
		pBuddyMngr.SetChatClass ( this );
	}
	
	/// <summary>
	/// Selects the All tab and drops the buddy selection. Flags of other tabs are left as they
	/// were, so a previously selected tab's toggle can stay on.
	/// </summary>
	public void ResetTab()
	{
		SelectTab = (int)Tab.eAll;
		bTabEnable[(int)Tab.eAll] = true;
		SendFilter = TabName[(int)Tab.eAll];
		m_iBuddyIndex = -1;
	}
	//
	// 현재 유저정보 포인터
	//
	void SetAvatar ( Transform tr )
	{
		// Caches the player's components for the receive handlers, cheat commands and warp code.
		// Until this runs mystatus is null, and most receive handlers return at once.
		myuser = tr;
		myastatus = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		move = myuser.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
		mystatus = myuser.GetComponent(typeof(Status)) as Status;
		myowstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		
		//전체채팅 스트링을 기본으로 사용하도록
		CurChatStrings = AllChatStrings;
		// Clearing after the assignment is fine because both names refer to the same list. The
		// all, group, blank and history lists are emptied, while AllBuudyChatStrings and the
		// per-buddy dictionary keep their lines.
		AllChatStrings.Clear();
		//그룹채팅 스트링
		GroupChatStrings.Clear();
		BlankChatStrings.Clear();
		//채팅 히스토리
		ChatHistory.Clear();
		iSendIndex = 0;
		m_iBuddyIndex = -1; //선택된 버디 인덱스
	}
	
	//
	// 버디 추가용 윈도우
	//
	private void DoAddWindow(int WindowID)
	{
		//
		// 스탈자 설정
		//
		GUI.skin = popSkin;
		
		//
		// 바탕 검정 색상 그리기
		//
		Color drawColor = new Color(0.0f,0.0f,0.0f,0.75f);
		// Modal add-buddy dialog: a 75% black tint over the whole screen, then a 526x164 panel
		// centred by offsetting half its size from the screen centre.
		GUI.color = drawColor;
		Rect drawRect = new Rect(0,0,Screen.width,Screen.height);
		GUI.DrawTexture(drawRect, texDelBG );		//칼라출력
		
		//
		// 출력
		//
		drawColor = new Color(1.0f,1.0f,1.0f,1.0f);
		GUI.color = drawColor;
		drawRect = new Rect(Screen.width/2 - 263,Screen.height/2 - 82,526,164);
		GUI.BeginGroup(drawRect, texDelWin);
		
		drawRect = new Rect(176,15,173,17);
		GUI.Label(drawRect,TextManager.GetStr("ADD BUDDY"),PopTransparent3);
		
		drawRect = new Rect(118,36,288,17);
		GUI.Label(drawRect,TextManager.GetStr("Please enter a character's full name to add buddy"),PopDeleteText);
		
		GUI.SetNextControlName("addname");
		
		drawRect = new Rect(75,73,378,24);
		// The name field accepts at most 32 characters.
		strFirstName = GUI.TextField(drawRect,strFirstName, 32, PopDeleteText);
		
		if ( GUI.changed == true )
		{
			// On any edit, the text is passed through CoordUtil.StringSplit with a newline
			// separator before being kept.
			strFirstName = CoordUtil.StringSplit ( strFirstName , '\n' );
		}
		
		drawRect = new Rect(40,125,152,27);
		if( GUI.Button(drawRect, TextManager.GetStr("CANCEL"),"cancel") == true )
		{
			// 사운드 출력
			SoundUtil.Playsound( "No_Button" );
			
			strFirstName = "";
			bAddPressed = false;
		}
		
		drawRect = new Rect(335,125,152,27);
		if( GUI.Button(drawRect, TextManager.GetStr("ADD"), PopQuitButton ) == true )
		{
			//
			// 사운드 출력
			//
			SoundUtil.Playsound( "Yes_Button" );
			
			// Splits at the first space, so 'Aaa Bbb Ccc' becomes First 'Aaa' and Last 'Bbb Ccc'.
			// A name without a space sends no request and shows a message box instead.
			if ( strFirstName.IndexOf(' ') >= 0 )
			{
				Last = strFirstName.Substring(strFirstName.IndexOf(' ') + 1);
				First = strFirstName.Substring(0, strFirstName.IndexOf(' '));
				
				sP_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY packet;
				
				packet.szFirstName = First;
				packet.szLastName = Last;
				
				cnEvent.SendPacket( System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY))
					, (int)csDefines.P_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY, packet);
				
			}
			else
			{
				First = strFirstName;
				
				//
				// Make Warning system Message
				//
				string strMessage = TextManager.GetStr("You must enter a first name and a last name.");
				cnGUINanocom.SendMessageBox(
					this.gameObject, 0,
					strMessage,
					(int)cnNanoMessage.NanoComType.eBtn_OK);
			}
			
			// Both buttons clear the field and bAddPressed, so the popup is gone on the next GUI
			// pass.
			strFirstName = "";
			bAddPressed = false;
			
		}
		
		GUI.EndGroup();
		
		//
		// 텍스트 박스에 포커스주기
		//
		GUI.FocusControl("addname");
		
		//
		// 스탈자 복구
		//
		GUI.skin = pMenuSkin;
	}
	
	//
	// 채팅 전체 창 그리기
	//
	public void OnOwnGUI()
	{
		// Draws the whole chat UI for one GUI pass. Several sub-panels are drawn after it, each
		// starting from white and enabled.
		GUI.color = Color.white;	//색상을 기본으로 놓고 시작
		
		// Until the game frame reports ready, nothing is drawn here, not even the add-buddy popup.
		if ( GameFrame.IsReadyForPlay() == false )
		{
			return;
		}
		//
		// 버디 추가용 윈도우
		//
		if ( bAddPressed == true )
		{
			// Fixed window id 99, brought to the front so the add-buddy popup covers the rest of
			// the chat UI.
			int WindowID = 99;
			Rect addRect = new Rect(0,0,Screen.width,Screen.height);
			GUI.Window(WindowID, addRect, DoAddWindow, "", PopTransparent);
			
			// 창 행렬 1순위로 그리기
			GUI.BringWindowToFront(WindowID);
		}
		
		// In the small style, controls are disabled while a system popup, the slide animation, a
		// nanocom message or the add window is active.
		if (localized.chatWindowStyle == eChatWindowStyle.eSmall)
		{
			//메시지 박스가 켜져있거나 채팅창이 열려있으면 채팅을 그리지 않아요
			if(cnSystemMessageManager.IsSysPopUp() || fSlideMenu > 0 || nanoCom.bNanoComMsg || bAddPressed)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}
		}
		
		GUI.skin = pMenuSkin;
		
		//나노바보다는 우선순위 낮음
		GUI.depth = 9;
		
		Rect drawRect;
		
		// Quick-slot bar area: 400 px from the left (450 in the large style), with its top where
		// the docked chat window's top is.
		drawRect = new Rect(400,Screen.height - WindowRect.height,350,200);
			
		if(localized.chatWindowStyle == eChatWindowStyle.eLarge)
		{
			drawRect = new Rect(450,Screen.height - WindowRect.height,350,200);
		}
			
		if(localized.quickSlot == eQuickSlot.eQuick)
		{
			GUI.BeginGroup(drawRect);
			// The quick slot is told whether a tab other than Buddy is selected.
			QSlot.OnOwnGUI(SendFilter != TabName[(int)Tab.eBuddy]);
			GUI.EndGroup();
		}
		
		// Debug line; note that it prints x, then z, then y.
		if(bViewCharLoc && myuser != null)
		{
			string info = "";
			
			info = TextManager.GetStr("Pos: %s, %s, %s Speed: %s, JumpHeight: %s"
				 , myuser.position.x.ToString(), myuser.position.z.ToString(), myuser.position.y.ToString()
				 , myastatus.CurAttrib.iRunSpeed.ToString() , myastatus.CurAttrib.iJumpHeight.ToString() );
			
			drawRect = new Rect(Screen.width/2-180,Screen.height-20,360,20);
			GUI.Label(drawRect,info);
		}
		
		//채창 창이 보이는 상태 그림
		if(bChatEnable || fSlideMenu > 0.0f)
		{
			//window의 아래쪽 면을 화면 가장 아래쪽으로 붙임
			WindowRect.y = Screen.height - WindowRect.height;
			
			if(localized.chatWindowStyle == eChatWindowStyle.eSmall)
			{
				DoSmallWindowChat(WindowRect);
			}
			else
			{
				// The large style shows custom scrollbar textures only while the input is open;
				// the closed branch below sets them to null.
				pMenuSkin.verticalScrollbar.normal.background = scrollbarBackGround;
				pMenuSkin.verticalScrollbarThumb.normal.background = scrollbarThumb;
				pMenuSkin.verticalScrollbarUpButton.normal.background = scrollbarUpArrow;
				pMenuSkin.verticalScrollbarDownButton.normal.background = scrollbarDownArrow;
				
				DoLargeWindowChat(WindowRect, true);
			}

			// Keeps the menu-chat button sitting directly above the docked window.
			menu_chat_butRect.y = WindowRect.y - menu_chat_butRect.height;
			
			//이모츠창을 그럴싸하게 같이 움직이게 함
			//이모티콘 좌표
			Rect emoteRect = EmoteBoxRect;
			emoteRect.y = WindowRect.y - emoteRect.height;	
			
			//채팅창과 같이 움직이도록
			if(fSlideMenu > 0.0f)
			{
				// Eases the emote box with the same curve as DoSmallWindowChat: t = fSlideMenu²,
				// then sin²(t·π/2) when opening or sin²((1−t)·π/2) when closing. While opening at
				// fSlideMenu 0.5, t = 0.25, sin(0.393) ≈ 0.383 and squared ≈ 0.146, so the box
				// sits about 15% of its width past the left edge.
				float ft = fSlideMenu*fSlideMenu;
				float ft2;
				if(bChatEnable)
				{
					ft2 = Mathf.Sin(ft * Mathf.PI * 0.5f);
				}
				else
				{
					ft2 = Mathf.Sin((1.0f - ft) * Mathf.PI * 0.5f);
				}
				ft2 *= ft2;
				emoteRect.x = (-1* ft2) * emoteRect.width;
			}

			// pMenuChat reads this rect to place the emote menu.
			pMenuChat.EmoteMenuPos = emoteRect;
			// 그룹 채팅 상태
			pMenuChat.bGroup = (pGroupMngr.m_iGroupSize > 1);
		}
		else	//대화창이 안보이는 상태 그림
		{
			// With chat closed, menu chat is hidden and only recent lines are drawn.
			pMenuChat.bShow = false;
			
			//window의 아래쪽 면을 화면 가장 아래쪽으로 붙임
			MessageRect.y = Screen.height - MessageRect.height;
			
			//몇개 채팅 텍스트가 있으면 마지막 줄만 보임
			if ( CurChatStrings != null )
			{
				if(localized.chatWindowStyle == eChatWindowStyle.eSmall)
				{
					// The small style shows up to five of the newest lines; the large style draws
					// the full list without the input field.
					DoWindowMessage(MessageRect);
				}
				else
				{
					pMenuSkin.verticalScrollbar.normal.background = null;
					pMenuSkin.verticalScrollbarThumb.normal.background = null;
					pMenuSkin.verticalScrollbarUpButton.normal.background = null;
					pMenuSkin.verticalScrollbarDownButton.normal.background = null;
					
					DoLargeWindowChat(WindowRect, false);
				}
			}
		}
		
		//
		//가끔씩 팝업되는 메시지
		//
		if ( localized.MacroChat == eMacroChat.eUse)
		{
			// Holding the macro key while chat is closed opens the menu-chat overlay above the
			// docked window; releasing the key clears bMacroChat.
			if ( bChatEnable == false && Input.GetKey(localized.MacroChatKey))
			{
				pMenuChat.bShow = true;
				
				//window의 아래쪽 면을 화면 가장 아래쪽으로 붙임
				WindowRect.y = Screen.height - WindowRect.height;
				
				//이모츠창을 그럴싸하게 같이 움직이게 함
				//이모티콘 좌표
				Rect emoteRect = EmoteBoxRect;
				emoteRect.x = 0;
				emoteRect.y = WindowRect.y - emoteRect.height;

				pMenuChat.EmoteMenuPos = emoteRect;
				// 그룹 채팅 상태
				pMenuChat.bGroup = (pGroupMngr.m_iGroupSize > 1);
				pMenuChat.SetMacroChat(true);	//매크로 채트을 설정
				
			}
			else
			{
				//매크로 채팅 비활성화
				pMenuChat.bMacroChat = false;
			}
		}

		// Shown only while chat is open, free chat is off and warning time remains. The button
		// asks the hosting page, through Application.ExternalCall, to update its social option.
		if(bChatAllowed == false && bChatEnable == true && fShowChatWarning > 0.0f)
		{
			drawRect = new Rect(-40,80,300,100);
			GUI.BeginGroup(drawRect, nanoCom.pMenuSkin.box);
			
			drawRect = new Rect(0,0,300,55);
			GUI.Label(drawRect, TextManager.GetStr ( "Talk to your friends in the game!\nTurn on Free Chat now.\n(This will end your current game)." ), PopDeleteText );
			
			drawRect = new Rect(85,63,150, 27);
			if ( GUI.Button(drawRect,"Turn On Chat" ,  MenuBlueButton ) == true)
			{
				int iOnOff = 1;
				Application.ExternalCall("updateSocialOptions", iOnOff);
			}
			
			GUI.EndGroup();
		}
		
		//
		// 팝업 박스가 켜져있으면 **채팅 그리지 않는다
		//
		if( cnSystemMessageManager.IsSysPopUp() || bAddPressed == true )
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		
		// Each sub-panel starts enabled and untinted, so state left by earlier drawing does not
		// carry into it.
		GUI.enabled = true;
		GUI.color = Color.white;	//색상을 기본으로 놓고 시작
		nanoCom.OnOwnGUI(GUI.enabled);
		
		GUI.enabled = true;
		GUI.color = Color.white;	//색상을 기본으로 놓고 시작
		nanoWheel.OnOwnGUI();

		GUI.enabled = true;
		GUI.color = Color.white;	//색상을 기본으로 놓고 시작
		pMenuChat.OnOwnGUI();
		
		// Full-screen countdown while a warp away is pending; the "0" format rounds, so 12.6
		// seconds shows as 13.
		if(bWarpEnable)
		{
			GUI.skin = pMenuSkin;
			
			drawRect = new Rect(0,0,Screen.width, Screen.height);
			GUI.Label(
				drawRect,
				"WARP\n" + fWarpTimer.ToString("0"),
				GUI.skin.GetStyle("BigFont70")
			);
		}
	}
	
	#region ""
	//====================================
	//   버디 OnGUI 루프 출력 함수
	//====================================

	private bool IsBlocked(int iTargetID)
	{
		// Linear search over the 50 buddy slots. A sender who isn't on the buddy list counts as
		// not blocked. This overload compares against iID, and the long overload below compares
		// against iPCUID, so the static type of the argument decides which id is matched.
		for ( int i = 0 ; i < 50 ; i++ )
		{
			if ( pBuddyMngr.m_sBuddyList[i].iID != 0)
			{
				if (iTargetID == pBuddyMngr.m_sBuddyList[i].iID)
				{
					return (pBuddyMngr.m_sBuddyList[i].bBlocked != 0);
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same search keyed on the buddy's unique id; empty slots (id 0) are skipped, so id 0 never
	/// matches.
	/// </summary>
	private bool IsBlocked(long iTargetID)
	{
		for ( int i = 0 ; i < 50 ; i++ )
		{
			if ( pBuddyMngr.m_sBuddyList[i].iPCUID != 0)
			{
				if (iTargetID == pBuddyMngr.m_sBuddyList[i].iPCUID)
				{
					return (pBuddyMngr.m_sBuddyList[i].bBlocked != 0);
				}
			}
		}
		return false;
	}
	#endregion
	
	//
	// 그룹채팅 수신
	//
	public void ReceiveGroupMenuChat( sP_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC rcv )
	{
		// Group menu-chat echo. Unlike the free-chat variant below, it has no mute check.
		if (mystatus == null)
			return;
		
		//
		// 블럭된 유저의 메시지는 받지 않는다
		//
		if ( IsBlocked(rcv.iSendPCID) == true )
			return;
		
		string fullName;
		
		// Only senders found in the current group are shown; a line from anyone else is dropped
		// without notice.
		for ( int i = 0 ; i < pGroupMngr.m_iGroupSize ; i++ )
		{
			if ( rcv.iSendPCID == pGroupMngr.m_sGroupInfo[i].iPC_ID)
			{
				fullName = pGroupMngr.m_sGroupInfo[i].szFirstName + " " + pGroupMngr.m_sGroupInfo[i].szLastName;
				
				//네임 체크 필터 처리
				if ( pGroupMngr.m_sGroupInfo[i].iNameCheck != (int)FilterNameCheck.On_Default )
				{
					// Members whose name check isn't On_Default are shown as the localized
					// 'Player' plus their unique id instead of their name.
					fullName = TextManager.GetStr("Player") + " " + pGroupMngr.m_sGroupInfo[i].iPCUID.ToString();
				}
				
				//수신부
				AddChatString(
					(int)eChatType.Group
					, fullName + ": " + rcv.szFreeChat
					);
				
				// The group tab gets an alert when a line arrives while another tab is on view.
				if(SendFilter != TabName[(int)Tab.eGroup])
				{
					bAlert[(int)Tab.eGroup] = true;
				}
				
				
				// The server echoes the player's own group line back, and that echo plays the
				// outgoing sound.
				if (rcv.iSendPCID == mystatus.iID)
				{
					//수신한 것이 본인이면
					SoundUtil.Playsound("Outgoing_chat");
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Same path as ReceiveGroupMenuChat, but nothing is shown while the local player has the
	/// free-chat mute state.
	/// </summary>
	public void ReceiveGroupChat(sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC rcv)
	{
		if (mystatus == null)
			return;

		//침묵 상태면 
		if (mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
			return;

		
		//
		// 블럭된 유저의 메시지는 받지 않는다
		//
		if ( IsBlocked(rcv.iSendPCID) == true )
			return;
		
		string fullName;
		
		for ( int i = 0 ; i < pGroupMngr.m_iGroupSize ; i++ )
		{
			if ( rcv.iSendPCID == pGroupMngr.m_sGroupInfo[i].iPC_ID)
			{
				fullName = pGroupMngr.m_sGroupInfo[i].szFirstName + " " + pGroupMngr.m_sGroupInfo[i].szLastName;
				
				//네임 체크 필터 처리
				if ( pGroupMngr.m_sGroupInfo[i].iNameCheck != (int)FilterNameCheck.On_Default)
				{
					fullName = TextManager.GetStr("Player") + " " + pGroupMngr.m_sGroupInfo[i].iPCUID.ToString();
				}
				
				//수신부
				AddChatString(
					(int)eChatType.Group
					, fullName + ": " + rcv.szFreeChat
				);
				
				if(SendFilter != TabName[(int)Tab.eGroup])
				{
					bAlert[(int)Tab.eGroup] = true;
				}
				
				if (rcv.iSendPCID == mystatus.iID)
				{
					//수신한 것이 본인이면
					SoundUtil.Playsound("Outgoing_chat");
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// A failed group send only runs the status and mute checks and adds nothing to the chat.
	/// </summary>
	public void ReceiveGroupChatFail()
	{
		if (mystatus == null)
			return;

		//침묵 상태면 
		if (mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
			return;
	}
	
	#region "버디 탭에서 쓰임"
	//====================================
	//   리스트 검색
	//====================================
	private int GetBuddySlotU(long iTargetUID)
	{
		// Returns the slot (0–49) whose unique id matches, or -1. The buddy manager is looked up
		// again rather than taken from pBuddyMngr.
		GameObject obj = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
		cnBuddySystemManager buddyMan = obj.GetComponent( typeof(cnBuddySystemManager) ) as cnBuddySystemManager;
		
		for ( int i = 0 ; i < 50 ; i++ )
		{
			if ( buddyMan.m_sBuddyList[i].iPCUID != 0)
			{
				if (iTargetUID == buddyMan.m_sBuddyList[i].iPCUID)
					return i;
			}
		}
		
		return -1;
	}
	#endregion
	
	//
	// 버디채팅 수신
	//
	public void ReceiveBuddyChat(sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC rcv)
	{
		// Buddy lines come for both directions. When the local player is the receiver, the
		// sender's slot supplies the name; when the local player is the sender, the echo goes to
		// the recipient's list under the player's own name. Any other pair is ignored.
		if (mystatus == null)
			return;

		//침묵 상태면 
		if (mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
			return;

		//
		// 블럭된 유저의 메시지는 받지 않는다
		//
		if ( IsBlocked(rcv.iFromPCUID) )
			return;
		
		if (rcv.iToPCUID == mystatus.iUniqueID)
		{
			string fullName;
			
			for ( int i = 0 ; i < 50 ; i++ )
			{
				if ( pBuddyMngr.m_sBuddyList[i].iPCUID == rcv.iFromPCUID )
				{
					if ( pBuddyMngr.m_sBuddyList[i].bBlocked == 0 )
					{
						fullName = pBuddyMngr.m_sBuddyList[i].szFirstName + " " + pBuddyMngr.m_sBuddyList[i].szLastName;
						
						//네임 체크 필터 처리
						if ( pBuddyMngr.m_sBuddyList[i].iNameCheckFlag != (int)FilterNameCheck.On_Default )
						{
							fullName = TextManager.GetStr("Player") + " " + pBuddyMngr.m_sBuddyList[i].iPCUID.ToString();
						}
						
						//수신부
						BuddyChatStrings = m_sBuddyChatStrings[pBuddyMngr.m_sBuddyList[i].iPCUID];
						AddChatString(
							(int)eChatType.Buddy
							, fullName + ": " + rcv.szFreeChat
						);

						// The buddy tab gets an alert when it isn't the tab on view.
						if(SendFilter != TabName[(int)Tab.eBuddy])
						{
							bAlert[(int)Tab.eBuddy] = true;
						}
						
						SoundUtil.Playsound("Incoming_Tell");
						break;
					}
				}
			}
		}
		else if (rcv.iFromPCUID == mystatus.iUniqueID)
		{
			// Outgoing echo: filed under the recipient's id, so the conversation stays in one
			// list.
			BuddyChatStrings = m_sBuddyChatStrings[rcv.iToPCUID];
			
			//수신부
			AddChatString((int)eChatType.Buddy
						, myastatus.szFirstName + " " + myastatus.szLastName + ": " +rcv.szFreeChat
				);
			
			SoundUtil.Playsound("Outgoing_chat");
		}
	}
	
	/// <summary>
	/// A failed buddy send only runs the status and mute checks and adds nothing to the chat.
	/// </summary>
	public void ReceiveBuddyChatFail (sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL rcv )
	{
		if (mystatus == null)
			return;

		//침묵 상태면 
		if (mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
			return;
	}


	//
	// 버디 창 메뉴챗
	//
	public void ReceiveBuddyMenuChat( sP_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC rcv )
	{
		// Buddy menu-chat mirror of ReceiveBuddyChat without the mute check. Here the alert is
		// raised before the line is added.
		if (mystatus == null)
			return;
		
		//
		// 블럭된 유저의 메시지는 받지 않는다
		//
		if ( IsBlocked(rcv.iFromPCUID) )
			return;
		
		if (rcv.iToPCUID == mystatus.iUniqueID)
		{
			string fullName;
			
			for ( int i = 0 ; i < 50 ; i++ )
			{
				if ( pBuddyMngr.m_sBuddyList[i].iPCUID == rcv.iFromPCUID )
				{
					if ( pBuddyMngr.m_sBuddyList[i].bBlocked == 0 )
					{
						fullName = pBuddyMngr.m_sBuddyList[i].szFirstName + " " + pBuddyMngr.m_sBuddyList[i].szLastName;
						
						//네임 체크 필터 처리
						if ( pBuddyMngr.m_sBuddyList[i].iNameCheckFlag != (int)FilterNameCheck.On_Default )
						{
							fullName = TextManager.GetStr("Player") + " " + pBuddyMngr.m_sBuddyList[i].iPCUID.ToString();
						}
						
						//수신부
						BuddyChatStrings = m_sBuddyChatStrings[pBuddyMngr.m_sBuddyList[i].iPCUID];
						if(SendFilter != TabName[(int)Tab.eBuddy])
						{
							bAlert[(int)Tab.eBuddy] = true;
						}
						
						AddChatString(
							(int)eChatType.Buddy
							, fullName + ": " + rcv.szFreeChat
							);
						
						SoundUtil.Playsound("Incoming_Tell");
						break;
					}
				}
			}
		}
		else if (rcv.iFromPCUID == mystatus.iUniqueID)
		{
			BuddyChatStrings = m_sBuddyChatStrings[rcv.iToPCUID];
			
			//수신부
			AddChatString( (int)eChatType.Buddy
				, myastatus.szFirstName + " " + myastatus.szLastName + ": " +rcv.szFreeChat
				);
			
			SoundUtil.Playsound("Outgoing_chat");
		}
		
	}
	
	//
	// 일반 채팅 수신
	//
	public void ReceiveChat( sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC chat )
	{
		// Local free chat needs the sender's avatar in UserContainer, and a sender not found is
		// dropped before anything is shown. The outgoing sound for one's own line plays before the
		// block check, and the name comes from the avatar, not the buddy list.
		Logger.Log("Receive Chat");
		if (mystatus == null)
			return;
		
		//침묵 상태면 
		if (mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
			return;

		//해당하는 아바타를 찾아서 유닛 이름을 가져오고 화면 상단에 말풍선도 출력 함
		Transform tr = UserContainer.SearchPlayer ( chat.iPC_ID );
		if ( tr == null )
			return;
		
		cnAvatarStatus avatarStatus = tr.GetComponent( typeof(cnAvatarStatus) ) as cnAvatarStatus;
		
		if (chat.iPC_ID == mystatus.iID)
		{
			//수신한 것이 본인이면
			SoundUtil.Playsound("Outgoing_chat");
		}
		
		//
		// 블럭된 유저의 메시지는 받지 않는다
		//
		if ( IsBlocked(chat.iPC_ID) == true )
			return;
		
		//수신부
		AddChatString(
			(int)eChatType.Normal,
			avatarStatus.szFirstName + " " + avatarStatus.szLastName + ": " + chat.szFreeChat
		);

		PrintName pn = tr.GetComponent( typeof( PrintName ) ) as PrintName;
		// Besides the log line, the text appears as a bubble above the speaker.
		pn.SetChatBubble ( chat.szFreeChat , eChatbubbleType.FreeChat );
		
		// Emotes play only for a positive code and only when the speaker isn't in a vehicle.
		if ( chat.iEmoteCode > 0 )
		{
			cnAvatarAnimation pAnim = tr.GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
			if ( pAnim && pAnim.iVehicle == 0)
				pAnim.AvatarEmote ( chat.iEmoteCode );
		}
	}
	
	/// <summary>
	/// A failed local send only runs the status and mute checks and adds nothing to the chat.
	/// </summary>
	public void ReceiveChatFail ( sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_FAIL chat )
	{
		Logger.Log("Receive Chat");
		if (mystatus == null)
			return;
		
		//침묵 상태면 
		if (mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
			return;
	}
	
	//
	// 메뉴 채팅 수신
	//
	public void ReceiveMenuChat(sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC chat)
	{
		// Same flow as ReceiveChat without the mute check, with a menu-chat bubble.
		if (mystatus == null)
			return;
		
		
		Transform tr = UserContainer.SearchPlayer ( chat.iPC_ID );
		if ( tr == null )
			return;
		
		cnAvatarStatus avatarStatus = tr.GetComponent( typeof(cnAvatarStatus) ) as cnAvatarStatus;
		
		if (chat.iPC_ID == mystatus.iID)
		{
			//수신한 것이 본인이면
			SoundUtil.Playsound("Outgoing_chat");
		}
		
		//
		// 블럭된 유저의 메시지는 받지 않는다
		//
		if ( IsBlocked(chat.iPC_ID) == true )
			return;
		
		//수신부
		AddChatString(
			(int)eChatType.Normal,
			avatarStatus.szFirstName + " " + avatarStatus.szLastName + ": " + chat.szFreeChat
		);

		PrintName pn = tr.GetComponent( typeof( PrintName ) ) as PrintName;
		pn.SetChatBubble ( chat.szFreeChat , eChatbubbleType.MenuChat );
		
		if ( chat.iEmoteCode > 0 )
		{
			cnAvatarAnimation pAnim = tr.GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
			if ( pAnim && pAnim.iVehicle == 0)
				pAnim.AvatarEmote ( chat.iEmoteCode );
		}
	}
	
	//
	// 게임접속시 수신
	//
	public void ReceiveMOTD ( sP_FE2CL_PC_MOTD_LOGIN login )
	{
		// Works without an avatar, so the login message is listed even before SetAvatar.
		AddChatString((int)eChatType.SystemMessage
						, TextManager.GetStr("Gamemaster") + ": "  + login.szSystemMsg);
	}


	//
	// 공지사항, 외침
	//
	public void ReceiveSystem ( string str )
	{
		AddChatString((int)eChatType.SystemMessage, str);
	}
	
	public void ReceiveChannelInfo(csSocketData data)
	{
		// The reply is a header followed by iChannelCnt sChannelInfo records; record i starts at
		// header size + i × record size. With a 12-byte header and 8-byte records, record 2 would
		// start at byte 28.
		sP_FE2CL_REP_CHANNEL_INFO info = 
		    data.GetStructT< sP_FE2CL_REP_CHANNEL_INFO >( 0 );
		
		string str = TextManager.GetStr("current channel") + ": " + info.iCurrChannelNum + "\n";
			
		for(int i = 0; i < info.iChannelCnt; i++)
		{
			sChannelInfo channelInfo = data.GetStructT< sChannelInfo >( Marshal.SizeOf(typeof(sP_FE2CL_REP_CHANNEL_INFO)) + Marshal.SizeOf(typeof(sChannelInfo)) * i );
			
			string strChannel = channelInfo.iChannelNum + " " + TextManager.GetStr("channel cur user") + ": "+ channelInfo.iCurrentUserCnt + "\n";
			str += strChannel;
		}

		// The whole multi-line report becomes one chat item, measured and scrolled as a single
		// block.
		AddChatString((int)eChatType.SystemMessage,str);
	}

	/// <summary>
	/// Opens or closes chat and restarts the slide. When opening, or always in the large style, it
	/// scrolls so the newest line's bottom meets the list's bottom less 20 px: last Offset 200,
	/// Height 30 and a 150 px list give 200 + 30 − 130 = 100, and the large style adds 22.
	/// </summary>
	public void SetViewMenu( bool bChat )
	{
		bChatEnable = bChat;
		fSlideMenu = 1.0f;
		
		if(bChatEnable || localized.chatWindowStyle == eChatWindowStyle.eLarge)
		{
			if ( CurChatStrings != null && CurChatStrings.Count > 0 )
			{					
				ChatItem ck = (ChatItem) CurChatStrings[CurChatStrings.Count-1];
			
				scrollpos.y = ck.Offset + ck.Height - (chat_listRect.height - 20);
				
				if(localized.chatWindowStyle == eChatWindowStyle.eLarge)
				{
					//large chat modification
					scrollpos.y += 22;
				}
			}
		}
	}
	
	//최초 세팅용 (로딩 Scene 에서만 사용할것)
	public void ForceSetViewMenu( bool bChat )
	{
		// Sets the state with no slide and pushes it to pMenuChat at once, since Update only does
		// so once the game is ready.
		bChatEnable = bChat;
		fSlideMenu = 0.0f;
		
		if ( pMenuChat != null )
		{
			pMenuChat.fSlideMenu = fSlideMenu;
			pMenuChat.bShow = bChatEnable;
		}
	}
	
	/// <summary>
	/// Static entry point for event-log lines. NPC and Receive lines are dropped when display
	/// option bEventMessage1 is off, Damage and Attack lines when bEventMessage2 is off, and other
	/// types always pass.
	/// </summary>
	public static void AddEventString ( int type, string str )
	{		
		// type이~ 이벤트 챗이면,
		if( (int)CnGuiChat.eChatType.NPC == type ||
			(int)CnGuiChat.eChatType.Receive == type)
		{
			// 이벤트 로그 표시 옵션이 off~ 면,
			if( false == cnOption.displayOption.bEventMessage1 )
			{
				return;
			}
		}
		if( (int)CnGuiChat.eChatType.Damage == type ||
			(int)CnGuiChat.eChatType.Attack == type)
		{
			// 이벤트 로그 표시 옵션이 off~ 면,
			if( false == cnOption.displayOption.bEventMessage2 )
			{
				return;
			}
		}
		
		ms_Chat.AddChatString ( type, str);
	}

	/// <summary>
	/// Routes one line by type. System lines go to All and Group. Buddy lines go to the combined
	/// buddy list, the current per-buddy list, and All with a Friend tag. Group lines go to Group
	/// and to All with a Group tag, local lines to All with a Local tag, and anything else only to
	/// All. Empty text is ignored.
	/// </summary>
	public void AddChatString ( int iChatType,string str )
	{
		if ( str.Length == 0 )
			return;
		
		// Tab.eBuddy and eChatType.Buddy are both 2, so this fires for buddy lines.
		if(iChatType == (int)Tab.eBuddy)
		{
			SoundUtil.Playsound("Incoming_Tell");
		}
		
		if(iChatType == (int)eChatType.SystemMessage)
		{
			AddList(AllChatStrings, iChatType, str);
			AddList(GroupChatStrings, iChatType, str);
		}
		else if(iChatType == (int)eChatType.Buddy)
		{
			AddList(AllBuudyChatStrings, iChatType, str);
			// BuddyChatStrings must already point at a list, since AddList calls Add on it.
			AddList(BuddyChatStrings, iChatType, str);
			
			AddList(AllChatStrings, iChatType, "["+TextManager.GetStr("Friend")+"] "+str);
		}
		else if(iChatType == (int)eChatType.Group)
		{
			AddList(GroupChatStrings, iChatType, str);
			
			AddList(AllChatStrings, iChatType, "["+TextManager.GetStr("Group")+"] "+str);
		}
		else if(iChatType == (int)eChatType.Normal)
		{
			AddList(AllChatStrings, iChatType, "["+TextManager.GetStr("Local")+"] "+str);
		}
		else
		{
			AddList(AllChatStrings, iChatType, str);
		}

		// Pushes the scroll offset down by the bottom edge of the last line in the list on view:
		// last Offset 120 and Height 20 move it by 140.
		if ( CurChatStrings != null && CurChatStrings.Count > 0 )
		{					
			ChatItem ck = (ChatItem) CurChatStrings[CurChatStrings.Count-1];
			
			scrollpos.y += (ck.Height + ck.Offset);
		}

	}
	
	#region "채팅 스트링 자동 구성 함수"
	private void AddList(ArrayList stringtable, int iChatType, string str)
	{
		// Measures the text at the list width minus 26 px (44 in the large style) to get its
		// wrapped height. It then appends the line, drops the oldest when the count passes
		// iMaxChatList, and rebuilds every Offset as a running sum. With small-style heights 20,
		// 40, 20 the offsets are 0, 20, 60; the large style adds 4 px after each line, giving 0,
		// 24, 68.
		int iChatOffset = 26;
		
		if(localized.chatWindowStyle == eChatWindowStyle.eLarge)
		{
			iChatOffset = 44;
		}
		
		//입력문자열에 대한 높이 계산
		int iHeight = Mathf.FloorToInt(pMenuSkin.label.CalcHeight(
			new GUIContent(str), chat_listRect.width - iChatOffset
			));
		
		ChatItem cm = new ChatItem(str, iHeight, 0, iChatType);
		
		//새로운 채팅을 추가
		stringtable.Add(cm);
		//애니메이션 계산을 위한 로컬 오프셋 변수
		int iLocalOffset = 0;
		
		//채팅 전체가 MaxList를 초과하면 맨 앞의 줄을 지움
		if(stringtable.Count > iMaxChatList)
		{
			// Only one line is removed per call, which keeps the list at the cap because each call
			// adds exactly one.
			stringtable.RemoveAt(0);
		}
		
		//출력순서값과 애니메이션 값을 리프레쉬
		for(int i=0;i<stringtable.Count;++i)
		{
			ChatItem v = (ChatItem)stringtable[i];
			v.Offset = iLocalOffset;
			iLocalOffset += v.Height;
			
			if(localized.chatWindowStyle == eChatWindowStyle.eLarge)
			{
				//large chat modification
				iLocalOffset += 4;//vertical padding
			}
		}
	}
	#endregion
	
	#region "채트 메시지 창관련"
	#region "메시지창 그리기"
	/// <summary>
	/// Closed-chat view: the tab label, up to five of the newest lines of the list on view stacked
	/// upward from the bottom, and the press-enter image.
	/// </summary>
	private void DoWindowMessage(Rect wRect)
	{
		GUI.Label(wRect,"",MenuWindow);
		GUI.BeginGroup(wRect);
		
		//채팅 범주 그리기
		GUI.Label(chat_filerRect,SendFilter,MenuBigFont14);
		
		//채팅 텍스트 그리기
		
		//최근 채팅을 스크린에 출력함
		//출력할 범위는 최대 5줄
		
		Rect chat_wRect = new Rect(0,20,wRect.width,wRect.height - 20 - 25);
		
		GUI.BeginGroup(chat_wRect);
		
		int iStart = Mathf.Max(0,CurChatStrings.Count-5);
		int iLength = Mathf.Min(5,CurChatStrings.Count);
		
		int iLocalOff = 0;
		for(int i=iLength-1;i>=0;--i)
		{
			Rect drawRect = wRect;
			ChatItem cm = (ChatItem)CurChatStrings[iStart + i];
			
			drawRect.height = cm.Height ;
			
			drawRect.width -= 10;
			
			// Each line's top is wRect.height − 50, minus its own height and the heights of the
			// newer lines. In a 150 px window with newest heights 20 then 40, the newest sits at y
			// 80 and the next at y 40.
			drawRect.y = wRect.height - 50 + iLocalOff - cm.Height;
			
			drawRect.x = 5;
			
			iLocalOff -= cm.Height;
			
			// Stops once a line would end above the group's top.
			if ( drawRect.y + cm.Height < 0 )
			{
				break;
			}
			
			// Normal, buddy and group colours come from the text options. System messages and any
			// unlisted type fall to the default case and are red.
			switch(cm.iChatType)
			{
			case((int)eChatType.Normal):
				GUI.color = cnOption.arrayColor[(int)cnOption.textOption.iGeneral];
				break;
			case((int)eChatType.Buddy):
				GUI.color = cnOption.arrayColor[(int)cnOption.textOption.iBuddy];
				break;
			case((int)eChatType.Group):
				GUI.color = cnOption.arrayColor[(int)cnOption.textOption.iGroup];
				break;
			case((int)eChatType.Attack):
				GUI.color = Color.blue;
				break;
			case((int)eChatType.Damage):
				GUI.color = Color.red;
				break;
			case((int)eChatType.NPC):
				GUI.color = Color.white;
				break;
			case((int)eChatType.Receive):
				GUI.color = (Color.red+Color.yellow)/2.0f;
				break;
			default:
				GUI.color = Color.red;
				break;
			}
			GUI.Label(drawRect,cm.ChatText);
			GUI.color = Color.white;
		}
		
		GUI.EndGroup();
		
		//채팅을 할 수 잇는 시점을 출력함
		Rect ins_ChatRect = new Rect(5,100,260,17);
		GUI.DrawTexture(ins_ChatRect, PressEnter);

		GUI.EndGroup();//End Chat Window
	}
	#endregion
	
	
	#region "버디 삭제"
	private void RemoveBuddy()
	{
		// Sends the set-block request for the selected slot, then tells the buddy manager to
		// remove the buddy and clears the selection. The Delete button's confirmation box names
		// this method as its callback.
		sP_CL2FE_REQ_SET_BUDDY_BLOCK packet;
		packet = new sP_CL2FE_REQ_SET_BUDDY_BLOCK();
		
		packet.iBuddyPCUID = pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID;
		packet.iBuddySlot = (sbyte) iSendIndex ;
		
		cnEvent.SendPacket( System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SET_BUDDY_BLOCK))
			 , (int)csDefines.P_CL2FE_REQ_SET_BUDDY_BLOCK, packet);
		
		cnEvent e = new cnEvent( (int)cnEvent.ManagerType.Buddy , (int)cnBuddySystemManager.FuncType.SetRemoveBuddy);
		cnEvent.SendEvent( e );
		
		m_iBuddyIndex = -1;
	}
	#endregion
	
	#region "버디 워프"
	//========================================================
	//            //// 버디 워프
	//========================================================
	private bool IsGroupMember(long iTarPCUID)
	{
		// Returns whether the unique id belongs to a group member. As a side effect, a match
		// raises the buddy manager's warp-to-group event before returning true.
		for(int i = 0 ; i < pGroupMngr.m_iGroupSize ; ++i)
		{
			if(iTarPCUID == (long)pGroupMngr.m_sGroupInfo[i].iPCUID)
			{
				// 메시지 박스 처리
				cnEvent e = new cnEvent( (int)cnEvent.ManagerType.Buddy , (int)cnBuddySystemManager.FuncType.OnBuddyWarpToGroup);
				cnEvent.SendEvent( e );
				Logger.Log("Flag OnBuddyWarpToGroup !");
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Callback named by the warp confirmation. In a group of two or more, warping to a buddy
	/// outside the group opens message 220 instead. Alone, or when the buddy is a group member, the
	/// warp is sent at once.
	/// </summary>
	private void PreBuddyWarpFunc()
	{
		//
		// 경고창 팝업은 그룹체크만 수행됨
		if ( pGroupMngr.m_iGroupSize > 1 )
		{
			if ( !IsGroupMember ( pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID ) )
			{
				cnSystemMessageManager.SendSystemMessageBox(this.gameObject
					, 220
					, "BuddyWarp"
					, ""
					, new string[]{ pBuddyMngr.m_sBuddyList[iSendIndex].szFirstName});
				return;
			}
		}
		BuddyWarp();
	}
	/// <summary>
	/// Sends the warp for the selected slot, then starts a 60-second cooldown on the buddy manager
	/// stamped with real time, releases focus and plays the warp sound.
	/// </summary>
	private void BuddyWarp()
	{
		Logger.Log("Send P_CL2FE_REQ_PC_BUDDY_WARP");
		sP_CL2FE_REQ_PC_BUDDY_WARP packet = new sP_CL2FE_REQ_PC_BUDDY_WARP();
		
		packet.iBuddyPCUID = pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID;
		packet.iSlotNum = (sbyte) iSendIndex;
		
		cnEvent.SendPacket( System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_BUDDY_WARP))
			   , (int)csDefines.P_CL2FE_REQ_PC_BUDDY_WARP, packet);
		
		//60초 동안 버디 쿨타임
		pBuddyMngr.m_iBuddyWarpCooltime = 60;
		pBuddyMngr.fCooltimeChk = Time.realtimeSinceStartup;
		cnSystemMessageManager.SetFocusOUt ( true );
		SoundUtil.Playsound("Buddy_Warp");
	}
	#endregion
	
	#region "채팅메뉴창"
	/// <summary>
	/// The large chat style (eChatWindowStyle.eLarge) wraps its lines to the list width that AddList
	/// measures them with.
	/// </summary>
	private void initLargeChatStyle()
	{
		// A new style copy is made so word wrap does not change the skin's own chatTexts style.
		MenuChatTexts = new GUIStyle(pMenuSkin.GetStyle("chatTexts"));
		MenuChatTexts.wordWrap = true;
	}

	/// <summary>
	/// Draws the large chat window: the whole window with its input line while chat is on, and only
	/// the message lines while it is off, as the small style does with DoSmallWindowChat and
	/// DoWindowMessage.
	/// </summary>
	private void DoLargeWindowChat(Rect wRect, bool bInput)
	{
		if (bInput)
			DoSmallWindowChat(wRect);
		else
			DoWindowMessage(wRect);
	}

	/// <summary>
	/// Open-chat window: tab toggles, send button, input field, scrolled line list, and on the
	/// buddy tab the buddy panel to the right. While sliding, the rect loses its top part by the
	/// eased value: at 0.5 a 200 px window starts 100 px lower and is 100 px tall.
	/// </summary>
	private void DoSmallWindowChat(Rect wRect)
	{
		//애니매이션 관련 처리
		if( fSlideMenu > 0.0f)
		{
			float ft = fSlideMenu*fSlideMenu;
			float ft2;
			if(bChatEnable)
			{
				ft2 = Mathf.Sin(ft * Mathf.PI * 0.5f);
			}
			else
			{
				ft2 = Mathf.Sin((1.0f - ft) * Mathf.PI * 0.5f);
			}
			ft2 *= ft2;
			
			wRect.y += ft2*wRect.height;
			wRect.height -= ft2*wRect.height;
		}
		
		GUI.BeginGroup(wRect);
		GUI.Box(BoxRect, "");//outline출력
		
		// Reset here so the check after the toggles reacts only to tab clicks in this pass.
		GUI.changed = false;
		
		// 채팅 필터 /그룹, 버디, 종합
		if ( pGroupMngr.m_iGroupSize > 1 )
		{
			// With a group, each unselected tab gets a clickable toggle, and clicking one makes it
			// the only enabled tab. On every pass where the selected tab isn't Buddy, the buddy
			// selection is cleared and the buddy refresh time is reset.
			for(int i = (int)Tab.Max-1 ; i >= 0 ; --i)
			{
				if ( bTabEnable[i] == false )
				{
					if(GUI.Toggle(TabRect[i], bTabEnable[i], TabName[i]) == true)
					{
						SelectTab = i;
						SendFilter = TabName[i];
						
						for(int j = 0; j < (int)Tab.Max; ++j)
						{
							bTabEnable[j] = false;
						}
						
						bTabEnable[i] = true;
					}
				}
				if (SelectTab != (int)Tab.eBuddy)
				{
					m_iBuddyIndex = -1;
					pBuddyMngr.ResetReFreshTime();
				}
			}
			
			// The selected tab's toggle is drawn last; clicking it again keeps it selected.
			if(GUI.Toggle(TabRect[SelectTab], bTabEnable[SelectTab], TabName[SelectTab]))
			{
				SendFilter = TabName[SelectTab];
				for(int i = 0; i < (int)Tab.Max; ++i)
				{
					bTabEnable[i] = false;
				}
				
				bTabEnable[SelectTab] = true;
			}
			
		}
		else	// 그룹인원이 1명인 경우 버디와 종합밖에 선택되지 않아요
		{
			// Without a group only Buddy and All are offered, and the buddy toggle uses TabRect
			// slot 1.
			if ( bTabEnable[(int)Tab.eBuddy] == false )
			{
				if(GUI.Toggle(TabRect[1], bTabEnable[(int)Tab.eBuddy], TabName[(int)Tab.eBuddy]) == true)
				{
					SelectTab = (int)Tab.eBuddy;
					SendFilter = TabName[(int)Tab.eBuddy];
					
					for(int j = 0; j < (int)Tab.Max; ++j)
					{
						bTabEnable[j] = false;
					}
					
					bTabEnable[(int)Tab.eBuddy] = true;
				}
			}
			
			// Choosing All also clears the buddy selection and resets the buddy refresh time.
			if(GUI.Toggle(TabRect[0], bTabEnable[(int)Tab.eAll], TabName[(int)Tab.eAll]) == true)
			{
				// 버디 탭에서 다른 탭으로 변환시
				SelectTab = (int)Tab.eAll;
				m_iBuddyIndex = -1;
				pBuddyMngr.ResetReFreshTime();
				
				SendFilter = TabName[(int)Tab.eAll];
				for(int i = 0; i < (int)Tab.Max; ++i)
				{
					bTabEnable[i] = false;
				}
				
				bTabEnable[(int)Tab.eAll] = true;
			}
			if (bTabEnable[(int)Tab.eBuddy] == true)
			{
				if(GUI.Toggle(TabRect[1], bTabEnable[(int)Tab.eBuddy], TabName[(int)Tab.eBuddy]))
				{
					SelectTab = (int)Tab.eBuddy;
					SendFilter = TabName[(int)Tab.eBuddy];
					
					for(int j = 0; j < (int)Tab.Max; ++j)
					{
						bTabEnable[j] = false;
					}
					
					bTabEnable[(int)Tab.eBuddy] = true;
				}
			}
		}
		
		// Any tab click plays a sound. Switching to the buddy tab also requests fresh buddy states
		// and checks first-use condition 33.
		if(GUI.changed == true)
		{
			SoundUtil.Playsound("Tab_Click01");
			
			if ( SendFilter == TabName[(int)Tab.eBuddy] )
			{
				//버디 상태 갱신 요청 패킷
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_GET_BUDDY_STATE))
					, (int)csDefines.P_CL2FE_REQ_GET_BUDDY_STATE, new sP_CL2FE_REQ_GET_BUDDY_STATE());
				
				cnFirstUseSysManager.CheckCondition(33);
			}
		}
		
		//채팅 보내기
		if ( GUI.Button(send_butRect," " + TextManager.GetStr("SEND"),  MenuBlueButton ) == true)
		{
			SoundUtil.ButtonSound();
			Chat();
		}
		
		//채팅 입력창은 setFocus에서 GUI.TextField를 통하여 그립니다
		
		
		if(bAddPressed == false)
		{
			//채팅 입력창의 경우 스크롤링을 해야 하므로 edchatString을 드로잉하도록 간접 조작 edchatString을 출력해서는 안됨
			GUI.BeginGroup(chat_bar_editRect);
			// The field is 1000 px wide inside a group clipped to the edit rect. When the text is
			// wider than the rect, the field shifts left so the end stays visible: 300 px of text
			// in a 250 px rect gives x = −50.
			GUI.SetNextControlName("ChatString"); //해당 TextField에 포커스 관련 ID를 부여함.
			
			Rect chatRect = new Rect(0,0,1000,25);
			
			float min;
			float max;
			
			//텍스트 출력 사이즈 관련 계산
			pMenuSkin.textField.CalcMinMaxWidth(new GUIContent(ChatString), out min, out max);
			
			if(max > chat_bar_editRect.width)
			{
				chatRect.x = chat_bar_editRect.width - max;
			}

			// Input is limited to 127 characters and, during the tutorial, emptied every pass.
			ChatString = GUI.TextField(chatRect, ChatString, 127);	//채팅 입력창 출력
			
			if ( cntutorialscript.bTutorial == true )
			{
				ChatString = "";
			}
			
			GUI.EndGroup();
			//포커스 컨트롤 부분 강제 조정
			GUI.FocusControl("ChatString");
		}
		
		
		//최근 채팅 메시지를 버퍼에 저장
		GUI.Box(chat_listRect,"",MenuChatTexts);
		
		Rect chat_wRect = chat_listRect;
		
		chat_wRect.x += 5;
		chat_wRect.width -= 10;
		chat_wRect.y += 5;
		chat_wRect.height -= 10;
		
		float valHeight = 0;
		
		// Scroll content height is the last line's bottom edge, plus 16 px of padding in the
		// content rect, whose width leaves 16 px for the scrollbar.
		if ( CurChatStrings.Count > 0 )
		{
			ChatItem ck = (ChatItem) CurChatStrings[CurChatStrings.Count-1];
			
			valHeight = (ck.Offset + ck.Height);
		}
		
		//스크롤 하는 부분 출력
		scrollpos = GUI.BeginScrollView( chat_wRect, scrollpos, new Rect( 0, 0,chat_wRect.width - 16, valHeight + 16), false, false);
		
		// Two-pass culling: skip lines whose bottom is at or above the scroll top, then draw until
		// a line starts below the visible bottom. This relies on Offsets rising through the list,
		// which AddList ensures. With scroll 50 and four 20 px lines at 0, 20, 40, 60, the first
		// line drawn is the one at 40.
		int iLine = 0;
		
		//스크롤 위치보다 위에 있는 채팅은 건너뜀
		for(;iLine < CurChatStrings.Count; ++iLine)
		{
			ChatItem cm = (ChatItem)CurChatStrings[iLine];
			if(cm.Offset + cm.Height > scrollpos.y)
			{
				break;
			}
		}
		
		//보이는 범위의 채팅만 출력
		for(; iLine < CurChatStrings.Count;++iLine)
		{
			ChatItem cm = (ChatItem)CurChatStrings[iLine];
			
			if(cm.Offset >= scrollpos.y + chat_wRect.height)
			{
				break;
			}
			
			switch(cm.iChatType)
			{
			case((int)eChatType.Normal):
				GUI.color = cnOption.arrayColor[(int)cnOption.textOption.iGeneral];
				break;
			case((int)eChatType.Buddy):
				GUI.color = cnOption.arrayColor[(int)cnOption.textOption.iBuddy];
				break;
			case((int)eChatType.Group):
				GUI.color = cnOption.arrayColor[(int)cnOption.textOption.iGroup];
				break;
			case((int)eChatType.Attack):
				GUI.color = Color.blue;
				break;
			case((int)eChatType.Damage):
				GUI.color = Color.red;
				break;
			case((int)eChatType.NPC):
				GUI.color = Color.white;
				break;
			case((int)eChatType.Receive):
				GUI.color = (Color.red+Color.yellow)/2.0f;
				break;
			default:
				GUI.color = Color.red;
				break;
			}
			
			Rect drawRect = new Rect(0,cm.Offset,chat_wRect.width - 16,cm.Height);
			
			GUI.Label(drawRect , cm.ChatText);
		}
		GUI.color = Color.white;
		GUI.EndScrollView();
		GUI.EndGroup();
		
		//
		// 버디 관리 화면
		//
		if ( SendFilter == TabName[(int)Tab.eBuddy] )
		{
			// The buddy panel's group sits right of the chat window, from the window's top. Its
			// height gains BuddyRect's own y, so the box drawn at that offset inside still fits.
			Rect bWindowRect = BuddyRect;
			bWindowRect.x = wRect.width;
			bWindowRect.height += bWindowRect.y;
			bWindowRect.y = wRect.y;
			
			//메뉴바 때문에 40px 만큼 뺌
			if(localized.quickSlot == eQuickSlot.eQuick)
			{
				// Leaves 40 px at the bottom when the quick-slot bar is shown.
				bWindowRect.height -= 40;
			}
			
			GUI.BeginGroup(bWindowRect);
			//버디 창 출력
			GUI.Box(BuddyRect," " + TextManager.GetStr("BUDDY LIST"), MenuBuddyWindow);
			
			//버디 창 윈도우
			GUI.Box(BuddyContentRect,"",MenuChatTexts);
			
			// Saved so each button's disabling can be undone before the next button.
			bool sub_disable = GUI.enabled;
			
			//선택된 값이 없으면 버튼 비활성화
			if(m_iBuddyIndex < 0)
				GUI.enabled = false;
			
			//버디 삭제 버튼
			if( GUI.Button(Remove_butRect, TextManager.GetStr("DELETE"), MenuRedButton2 ) == true )
			{
				SoundUtil.ButtonSound();
				
				// Opens confirm 212 with RemoveBuddy as the callback. The buddy is named as
				// 'Player' plus the id when the name check is Off.
				if(m_iBuddyIndex != -1)
					if(pBuddyMngr.m_sBuddyList[iSendIndex].iNameCheckFlag == (int)FilterNameCheck.Off)
					{
						cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 212
							, "RemoveBuddy"
							, ""
							, new string[]{ TextManager.GetStr("Player") + " " + pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID.ToString()} );
					}
					else
					{
						cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 212
							, "RemoveBuddy"
							, ""
							, new string[]{pBuddyMngr.m_sBuddyList[iSendIndex].szFirstName} );
					}
			}
			GUI.enabled = sub_disable;
			
			// Warp is disabled with no selection, when the selected buddy's state is 0, when the
			// avatar's MoveTYPE isn't None, or in the training grounds.
			if ( (m_iBuddyIndex<0 || pBuddyMngr.m_sBuddyList[iSendIndex].iPCState == 0) || move.MoveTYPE != cnAvatarStatus.MoveType.None )
				GUI.enabled = false;
			
			if(UserContainer.IsInTrainingGrounds() == true )
				GUI.enabled = false;
			
			if( GUI.Button(Warp_butRect, TextManager.GetStr("WARP"), MenuBlueButton ) == true )
			{
				SoundUtil.ButtonSound();
				
				if(m_iBuddyIndex != -1)
				{
					string szBuddyName;
					
					if (pBuddyMngr.m_sBuddyList[iSendIndex].iNameCheckFlag == (int)FilterNameCheck.Off)
					{
						szBuddyName = TextManager.GetStr("Player") +" "+ pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID;
					}
					else
					{
						szBuddyName = pBuddyMngr.m_sBuddyList[iSendIndex].szFirstName + " " + pBuddyMngr.m_sBuddyList[iSendIndex].szLastName;
					}
					
					// While the manager's cooldown runs, WarpFail(6) reports it; otherwise confirm
					// 213 leads to PreBuddyWarpFunc.
					if ( pBuddyMngr.m_iBuddyWarpCooltime > 0 )
					{
						WarpFail(6);
					}
					else
					{
						cnSystemMessageManager.SendSystemMessageBox( this.gameObject, 213
							, "PreBuddyWarpFunc"
							, ""
							, new string[]{szBuddyName} );
					}
				}
			}
			GUI.enabled = sub_disable;
			
			// 버디 추가 버튼
			if( GUI.Button(Add_butRect, TextManager.GetStr("ADD"), MenuBlueButton ) == true )
			{
				// Opens the add-buddy popup on the next GUI pass.
				bAddPressed = true;
			}
			
			// 버디 리스트 박스
			Rect bBuddyWindowRect = BuddyContentRect;
			bBuddyWindowRect.x += 5;
			bBuddyWindowRect.width -= 10;
			bBuddyWindowRect.y += 5;
			bBuddyWindowRect.height -= 10;
			
			bBuddyBoxIn = false;
			// Hit test in the panel group's coordinates; Scroll reads the result.
			if(bBuddyWindowRect.Contains(Event.current.mousePosition))
			{
				bBuddyBoxIn = true;
			}
			
			// Content height is shown rows × row height.
			scrollpos2 = GUI.BeginScrollView( bBuddyWindowRect, scrollpos2, new Rect( 0, 0, bBuddyWindowRect.width - 16, pBuddyMngr.m_iBuddyListNum * fBuddyListHeight));
			
			//
			//버디 정보 출력
			//
			for(int i = 0, j = 0 ; i < 50 && j < pBuddyMngr.m_iBuddyListNum ; ++i)
			{
				// i walks the 50 slots and j counts shown rows. Empty and blocked slots are
				// skipped without advancing j, so row j maps back to slot i: with slot 0 empty,
				// slot 1 blocked and slots 2 and 3 filled, rows 0 and 1 are slots 2 and 3.
				sBuddyBaseInfo pBuddy = pBuddyMngr.m_sBuddyList[i];
				
				//비어있는 버디는 넘어감
				if (pBuddy.iPCUID == 0)
					continue;
				
				//블럭된 버디는 넘어감
				if ( pBuddy.bBlocked != 0 )
					continue;
				
				bool bSelected = false;
				
				// Buddies with a non-zero state are drawn yellow, the rest gray.
				if (pBuddy.iPCState != 0)
				{
					GUI.color = Color.yellow;
				}
				else
				{
					GUI.color = Color.gray;
				}
				
				//선택되었다면 표식
				if (m_iBuddyIndex == j)
				{
					// The selected row rewrites iSendIndex on every pass, so the selection follows
					// the row number rather than a particular buddy.
					iSendIndex = i;
					Rect rect = new Rect(0, fBuddyListHeight * m_iBuddyIndex,bBuddyWindowRect.width, fBuddyListHeight - 0.5f);
					GUI.Label(rect, "", MenuBuddySelect);
					
					// 현재 윈도씬에 보여지고 있는 버디들만큼 선택값이 있는 버디의 소모션값 표시
					if( (fBuddyListHeight * m_iBuddyIndex >= scrollpos2.y) && (fBuddyListHeight * m_iBuddyIndex + fBuddyListHeight <= scrollpos2.y + bBuddyWindowRect.height ))
					{
						// The selection marker, partly left of the list, is drawn only when the
						// selected row lies fully inside the visible area.
						Rect mmRect = new Rect(-20, fBuddyListHeight * m_iBuddyIndex, 38, fBuddyListHeight - 0.5f);
						GUI.DrawTexture(mmRect, MenuBuddySelect.normal.background);
					}
					
					// Dark tint for the selected row's text over its highlight.
					Color color = new Color(0.1f,0.1f,0.1f);
					GUI.color = color;
				}
				
				string szRowh = "    ";
				
				//프리챗이면 그림
				if ( pBuddy.bFreeChat != 0 )
				{
					Rect drawRect = iFreeChat;
					drawRect.y = j*fBuddyListHeight;
					// The free-chat icon is drawn only when the row lies fully inside the visible
					// area.
					if( (j*fBuddyListHeight >= scrollpos2.y) && (j*fBuddyListHeight + drawRect.height <= scrollpos2.y + bBuddyWindowRect.height ))
						GUI.DrawTexture(drawRect,texFreeChat);
				}
				
				// Buddies whose name check isn't On_Default are listed as 'Player' and their
				// unique id.
				if (pBuddy.iNameCheckFlag != (int)FilterNameCheck.On_Default)
				{
					pBuddy.szFirstName = "Player";
					pBuddy.szLastName = pBuddy.iPCUID.ToString();
				}
				
				Rect rowRect = new Rect(0, fBuddyListHeight * j,bBuddyWindowRect.width-16, fBuddyListHeight - 0.5f);
				
				// Each row is a button; a click selects it by row and by slot.
				bSelected = GUI.Button(rowRect,szRowh + pBuddy.szFirstName + " " + pBuddy.szLastName, MenuBuddyItem);
				
				if ( bSelected == true )
					Logger.Log("pcstate " + j + " " + pBuddy.iPCState);
				
				//
				//선택된 버디 넘버
				//
				if (bSelected == true)
				{
					m_iBuddyIndex = j;
					iSendIndex = i;
				}
				
				++j;
			}
			
			GUI.EndScrollView();
			
			GUI.color = Color.white;	//기본색상으로 돌려준다
			GUI.EndGroup();
		}
	}
	//=======================================
	//     메뉴 챗!
	//=======================================
	private void MenuChat(cnEvent myevent)
	{
		// Event payload: [0] the text, [1] the emote code. Sends menu chat for the tab on view,
		// and the emote code goes only with the All-tab packet. The buddy tab with no selection
		// sends nothing.
		string 	strTemp		= (string) myevent[0];
		int 	iEmoteCode 	= (int) myevent[1];
		
		if ( SendFilter == TabName[(int)Tab.eAll] )
		{
			//전체
			sP_CL2FE_REQ_SEND_MENUCHAT_MESSAGE packet = new sP_CL2FE_REQ_SEND_MENUCHAT_MESSAGE();
			
			packet.szFreeChat = strTemp;
			packet.iEmoteCode = iEmoteCode;
			
			cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SEND_MENUCHAT_MESSAGE)),
				(int)csDefines.P_CL2FE_REQ_SEND_MENUCHAT_MESSAGE, packet);
		}
		else if ( SendFilter == TabName[(int)Tab.eBuddy] && m_iBuddyIndex != -1)
		{
			sP_CL2FE_REQ_SEND_BUDDY_MENUCHAT_MESSAGE packet = new sP_CL2FE_REQ_SEND_BUDDY_MENUCHAT_MESSAGE();
			
			packet.szFreeChat = strTemp;
			packet.iBuddyPCUID = pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID;
			packet.iBuddySlot = (sbyte)iSendIndex;
			
			cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SEND_BUDDY_MENUCHAT_MESSAGE))
				, (int)csDefines.P_CL2FE_REQ_SEND_BUDDY_MENUCHAT_MESSAGE, packet);
		}
		else if ( SendFilter == TabName[(int)Tab.eGroup] )
		{
			sP_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE packet = new sP_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE();
			
			packet.szFreeChat = strTemp;
			
			Logger.Log("send Group chat");
			cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE))
				, (int)csDefines.P_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE, packet);
		}
		
		//메뉴채팅을 보낸 후에는 더 이상 메뉴챗 뷰를 가리키는 대상이 없으므로
		//메뉴챗 화면을 강제로 닫음
		if(localized.ChatModify == eChatModify.eModifyType1)
		{
		}
		else if(transform.parent)
		{
			// Except in eModifyType1 mode, the parent is told to hide the nano menu after sending.
			transform.parent.SendMessage("ShowNanoMenu", false);
		}
	}

	//======================================
	//       감정표현!
	//======================================
	private void EmoteChat (int iEmote)
	{
		// The emote is sent with the id of the object tagged Player. In a vehicle, a failure sound
		// plays and nothing is sent.
		sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT packet = new sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT();
		
		packet.iEmoteCode = iEmote;
		GameObject player;
		player = GameObject.FindGameObjectWithTag ("Player");
		Status status = player.GetComponent ( typeof(Status) ) as Status;
		packet.iID_From = status.iID;
		
		cnAvatarAnimation pAnim = player.GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
		if (pAnim.iVehicle == 0)
		{
			cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT)), (int) csDefines.P_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT, packet);
		}
		else
		{
			SoundUtil.Playsound("Action_Failure01");
		}
		
		//이모티콘을 보낸 후에는 더 이상 메뉴챗 뷰를 가리키는 대상이 없으므로
		//메뉴챗 화면을 강제로 닫음
		if(localized.ChatModify == eChatModify.eModifyType1)
		{
		}
		else if(transform.parent)
		{
			transform.parent.SendMessage("ShowNanoMenu", false);
		}
	}
	
	private void LeaveGroup()
	{
		// The group manager answers synchronously by writing into the event; a positive e[0] opens
		// confirm 214, whose callback LeaveGroup_OK sends the leave.
		cnEvent e = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.CheckLeaveGroup);
		cnEvent.SendEvent(e);
		
		int isleader = (int) e[0];
		
		if(isleader > 0)
		{
			cnSystemMessageManager.SendSystemMessageBox( this.gameObject,  214
				, "LeaveGroup_OK"
				, ""
				, null);
		}
	}
	#endregion
	
	#region "스트링 관련"
	//
	// 가장 가까운 엑스컴을 찾는다.
	//
	private int GetXCom ()
	{
		// Returns the index of the XCom table entry nearest the player, or 0 if none qualifies.
		// Entries with m_iXpos 0 are skipped. Inside an instance only entries in the player's
		// instance zone count; outside, only zone-0 entries count. The first qualifying entry
		// seeds the minimum, and later ones replace it only when strictly closer, so a tie keeps
		// the earlier index.
		bool bXComReady = false;
		float distance;	//xCom과의 거리
		float minDist = 0;
		int iNearestXCom = 0;
		
		cnEvent ct = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		
		//XCom 테이블 받기
		ct[0] = TableContainer.TableObject.XComTable;
		
		// The table manager puts the table object into ct[0] in place of the request key.
		cnEvent.SendEvent(ct);
		
		//받아온거 XComTable파일로 캐스팅
		XComTableScript tbl = (XComTableScript)ct[0];
		
		cnOwnAvatarStatus ownstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		
		for(int i = 1, num = tbl.m_pXComData.Length; i < num; ++i)	//i의 첫 시작점이 1이유는 데이터안에 있는 null값이 0부터 시작하기 때문
		{
			XComElement xcom = tbl.m_pXComData[i];
			Vector3 vFrom;			//클라이언트 포지션(유니티 vector 값)
			vFrom = new Vector3();
			
			if(xcom.m_iXpos == 0)
				continue;
			
			// Table positions are in server units and are converted before measuring distance to
			// the player's transform.
			CoordUtil.ServerToClient( ref xcom.m_iXpos, ref xcom.m_iYpos, ref xcom.m_iZpos, ref vFrom );	//서버 포지션을 클라이언트 포지션으로
			
			if(ownstatus.bInsMap == true)	//ins맵 일 경우 (현재 캐릭이 인스턴트 맵인지 검사)
			{
				if(xcom.m_iZone == 0)	//NPC가 로비에 있을 때
					continue;
				if(xcom.m_iZone != ownstatus.iInsMapNum)	//ins맵안에 NPC가 ins맵을 가진 캐릭터가 이나라면(다른ins맵에 있을 경우)
					continue;
			}
			else if(xcom.m_iZone != 0)	//NPC가 로비가 아닐 때
				continue;
			
			if ( bXComReady == true )
			{
				distance = (vFrom-myuser.position).magnitude;	//npc와의 거리
				
				if ( distance < minDist )
				{
					iNearestXCom = i;
					minDist = distance;
				}
			}
			else	// 제일 먼저 검색된 엑스컴
			{
				iNearestXCom = i;
				distance = (vFrom-myuser.position).magnitude;
				minDist = distance;
				bXComReady = true;
			}
			
		}
		
		return iNearestXCom;
	}
	#endregion

	void OnVehicle ()
	{
		// Toggles the vehicle. It is refused with a failure sound inside an instance, in combat or
		// during a special animation. Mounting during the vehicle cooldown sends nothing and
		// releases focus again. Every case that isn't refused hides the nano menu afterwards.
		Transform player = UserContainer.GetPlayer();
		
		cnAvatarAnimation pAnim = player.GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
	
		cnOwnAvatarStatus ownstatus = player.GetComponent(typeof( cnOwnAvatarStatus )) as cnOwnAvatarStatus;
		
		bool userCondition = GameCondition.IsEventCondition ( eCondition.eC_Combat );
		
		if ( ownstatus.bInsMap == true || userCondition == true || pAnim.IsSpecialAnimation() == true)
		{
			SoundUtil.Playsound ( "Action_Failure01" );
			return;
		}
		
		cnSystemMessageManager.SetFocusOUt ( true );
		
		if (pAnim.iVehicle > 0)		//차에서 내리는 부분
		{
			cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VEHICLE_OFF))
				, (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF
				, new sP_CL2FE_REQ_PC_VEHICLE_OFF());
		}
		else						//차에 타는 부분
		{
			if ( GameCondition.IsCoolTime ( (int)eCoolTime.eCoolTime_Vehicle ) == true )
			{
				cnSystemMessageManager.SetFocusOUt ( false );
			}
			else
			{
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_VEHICLE_ON))
					, (int)csDefines.P_CL2FE_REQ_PC_VEHICLE_ON
					, new sP_CL2FE_REQ_PC_VEHICLE_ON());
			}
		}
		
		transform.parent.SendMessage("ShowNanoMenu", false);
	}
	
	void WarpAway ()
	{
		// Starts a 20-second countdown that Update turns into SendWarpAway. In eCancel mode during
		// a ring race, it instead creates the race mode and sends it the fail message.
		if(localized.WarpAwayEp == eWarpAwayEp.eCancel)
		{
			//EP1일 경우 링레이스 중에는 실패 처리
			
			if(myowstatus.bRingRace)
			{
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
				e[0] = ((int)eGameMode.RaceMode);
				cnEvent.SendEvent(e);
				
				e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
				e[0] = 17;
				e[1] = cnRaceMode.Type.FailEcom;
				e[2] = null;
				cnEvent.SendEvent(e);
			}
			else
			{
				fWarpTimer = 20.0f;
				bWarpEnable = true;
				cnSystemMessageManager.SetFocusOUt ( true );
			}
		}
		else
		{
			fWarpTimer = 20.0f;
			bWarpEnable = true;
			cnSystemMessageManager.SetFocusOUt ( true );
		}
	}
	
	public static void ResetWarp()
	{
		// Static cancel for a pending warp away; needs a started instance.
		ms_Chat.fWarpTimer = 0.0f;
		ms_Chat.bWarpEnable = false;
		cnSystemMessageManager.SetFocusOUt ( false );
	}
	
	void SendWarpAway()
	{
		// Clears the countdown, starts the warp-away cooldown, and sends a regen request aimed at
		// the XCom index from GetXCom. The packet is built in a csSocketData and handed to the
		// network manager by event rather than through cnEvent.SendPacket. Movement packets are
		// then switched off on the avatar.
		fWarpTimer = 0.0f;
		bWarpEnable = false;
		
		GameCondition.SetUpdateCoolTime ( (int)eCoolTime.eCoolTime_WarpAway );
		
		sP_CL2FE_REQ_PC_REGEN AwayWarp;
		AwayWarp = new sP_CL2FE_REQ_PC_REGEN();
		
		AwayWarp.iRegenType = (int)ePCRegenType.ePCRegenType_Xcom;
		AwayWarp.iIndex = GetXCom();
		
		csSocketData data = new csSocketData();
		data.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_REGEN))
									, (int)csDefines.P_CL2FE_REQ_PC_REGEN);
		
		data.SetStruct( AwayWarp, 0 );
		
		cnEvent e = new cnEvent( (int)cnEvent.ManagerType.Network , (int)cnNetworkManager.FuncType.SendPacket );
		e[0] = data;
		cnEvent.SendEvent(e);
		
		cnAvatarThirdPersonMove move	= myuser.GetComponent(typeof( cnAvatarThirdPersonMove ) ) as cnAvatarThirdPersonMove;

		move.bEnableSendPacket = false;
	}
	#region "채팅창 함수"
	#region "그룹 관련"
	private void LeaveGroup_OK()
	{
		// Confirm-box callback: sends the leave and falls back to the All tab. SendFilter is left
		// for Update, which resets it once the group shrinks to one.
		cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GROUP_LEAVE)),
			(int)csDefines.P_CL2FE_REQ_PC_GROUP_LEAVE, new sP_CL2FE_REQ_PC_GROUP_LEAVE());
		
		for(int i = 0; i < (int)Tab.Max; ++i)
		{
			bTabEnable[i] = false;
		}
		bTabEnable[(int)Tab.eAll] = true;
		
		SelectTab = (int)Tab.eAll;
	}
	#endregion
	#region "채팅 전송"
	//
	// 채팅 전송
	//
	private void Chat()
	{
		// Empty input, or no status yet, leaves the text untouched. Text that CheckCheatKey
		// consumes is not sent as chat.
		if (ChatString.Length == 0)
			return ;

		if (mystatus == null)
			return ;
			
		//치트키 검사
		if(!CheckCheatKey())
		{
			//침묵 상태면 
			if (mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
			{
				// A muted player gets message 136; the text is discarded and does not enter
				// history.
				cnGUINanocom.SendMessageBox(
					this.gameObject,
					0,
					136,
					(int)cnNanoMessage.NanoComType.eBtn_OK);
				
				ChatString = "";
				return;
			}
			
			// 한국말 일때만 슬랭 체크
			if(localized.local == eLocal.KOREA)
			{
				// Filters in place by ref, so the filtered text is both what is sent and what
				// history keeps.
				schecker.CheckStringIgnoreBlank(ref ChatString);
			}

			// The packet type follows SendFilter. The buddy tab with no selection sends nothing
			// but still records the text in history.
			if(SendFilter == TabName[(int)Tab.eAll])
			{
				sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE packet = new sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE();
				
				packet.szFreeChat = ChatString;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE))
					, (int)csDefines.P_CL2FE_REQ_SEND_FREECHAT_MESSAGE, packet);
				
			}
			else if(SendFilter == TabName[(int)Tab.eBuddy] && m_iBuddyIndex != -1)
			{
				sP_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE packet = new sP_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE();
				
				packet.szFreeChat = ChatString;
				packet.iBuddyPCUID = pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID;
				packet.iBuddySlot = (sbyte)iSendIndex;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE))
					, (int)csDefines.P_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE, packet);
			}
			else if(SendFilter == TabName[(int)Tab.eGroup])
			{
				sP_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE packet = new sP_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE();
				
				packet.szFreeChat = ChatString;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE))
					, (int)csDefines.P_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE, packet);
			}
			
			Logger.Log("Send Chat : " + SendFilter + " : " + ChatString);
		}
		else if(localized.ChatModify == eChatModify.eModifyType1 ) 
		{
			if(transform.parent)
			{
				transform.parent.SendMessage("ShowNanoMenu", false);
			}
		}
		
		// Every path that gets past the checks, commands included, adds to history, keeps it
		// within iMaxHistoryList, moves the cursor past the newest entry and empties the input.
		ChatHistory.Add(ChatString);
		if ( ChatHistory.Count > iMaxHistoryList )
		{
			ChatHistory.RemoveAt(0);
		}
		iCurHistory = ChatHistory.Count;
		
		ChatString = "";
	}
	#endregion
	
	//
	// GUI Loop
	//
	void Update ()
	{
		// pMenuChat.bHold mirrors the add-buddy popup.
		if(bAddPressed)
		{
			pMenuChat.bHold = true;
		}
		else
		{
			pMenuChat.bHold = false;
		}
		
		// The warp countdown runs even before the game is ready.
		if(fWarpTimer > 0.0f && bWarpEnable == true)
		{
			fWarpTimer -= Time.deltaTime;
			
			if(fWarpTimer <= 0.0f)
			{
				SendWarpAway();
			}
		}
	
		if ( GameFrame.IsReadyForPlay() == false )
		{
			return;
		}
		
		// Chat visibility and slide progress are handed to pMenuChat each frame once the game is
		// ready.
		pMenuChat.bShow = bChatEnable;
		pMenuChat.fSlideMenu = fSlideMenu;
		
		// Subtracts Time.fixedDeltaTime once per Update, so the countdown speed follows the frame
		// rate: at 60 fps with a 0.02 s step, 5 seconds last 250 frames, about 4.2 real seconds.
		if(bChatEnable == true)
		{
			chatWarningCountdownStarted = true;
			fShowChatWarning -= Time.fixedDeltaTime;
		}
		else if(chatWarningCountdownStarted == true)
		{
			fShowChatWarning = 0.0f;
		}
		
		// Picks the list on view from SendFilter. The group tab falls back to All once the group
		// has one member or fewer. The buddy tab shows every buddy line in eModifyType1 mode;
		// otherwise it shows the selected buddy's list, which must exist in the dictionary, or the
		// blank list.
		if(SendFilter == TabName[(int)Tab.eAll])
		{
			CurChatStrings = AllChatStrings;
		}
		else if(SendFilter == TabName[(int)Tab.eGroup])
		{
			CurChatStrings = GroupChatStrings;
			
			if(pGroupMngr.m_iGroupSize<=1)
			{
				SendFilter = TabName[(int)Tab.eAll];
				CurChatStrings = AllChatStrings;
			}
		}
		else if(SendFilter == TabName[(int)Tab.eBuddy])
		{
			if(localized.ChatModify == eChatModify.eModifyType1)
			{
				CurChatStrings = AllBuudyChatStrings;
			}
			else
			{
				if(m_iBuddyIndex != -1)
				{
					CurChatStrings = m_sBuddyChatStrings[ pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID ];
				}
				else
				{
					CurChatStrings = BlankChatStrings;
				}
			}
		}
			
		//계산 처리
		if ( fSlideMenu > 0.0f )
		{
			//슬라이드 애니메이션 값 감소
			fSlideMenu -= Time.deltaTime * 2.0f;
		}
		
		if(bChatEnable == true)
		{
			if(localized.ChatModify == eChatModify.eModifyType1)
			{	
				// In eModifyType1 mode, input beginning with four repeated w, s, a or d letters of
				// one case is cleared and the chat menu closed, but only when this object has a
				// parent.
				if ( ChatString.Length >3)
				{				
					if(ChatString.IndexOf("wwww") == 0 || ChatString.IndexOf("WWWW") == 0|| 
					ChatString.IndexOf("ssss") == 0  || ChatString.IndexOf("SSSS") == 0 ||
					ChatString.IndexOf("aaaa") == 0 || ChatString.IndexOf("AAAA") == 0 ||
					ChatString.IndexOf("dddd") == 0  || ChatString.IndexOf("DDDD") == 0)
					{
						//텍스트박스에서 지우기
						if(transform.parent)
						{
							ChatString = "";
							transform.parent.SendMessage("ShowNanoMenu", false);
							return;
						}
					}
					
					// A second set of four-character prefixes is treated the same way.
					if ( ChatString.IndexOf("????") == 0 || ChatString.IndexOf("????") == 0 ||
					ChatString.IndexOf("????") == 0 || ChatString.IndexOf("????") == 0)
					{
						//텍스트박스에서 지우기
						if(transform.parent)
						{
							ChatString = "";
							transform.parent.SendMessage("ShowNanoMenu", false);
							return;
						}
					}
				}
			}
			// In eModifyType1 mode, Enter sends non-empty text or closes an empty input. In the
			// other mode it sends any text and always closes.
			if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Enter_Chat) )
			{
				if(localized.ChatModify == eChatModify.eModifyType1)
				{
					//채팅을 치면 송신
					//채팅창에 아무것도 안치면 채팅창 종료
					if(ChatString.Length > 0)
					{
						Chat();
					}
					else if(transform.parent)
					{
						transform.parent.SendMessage("ShowNanoMenu", false);
					}
				}
				else
				{
					//채팅을 치면 송신
					if(ChatString.Length > 0)
					{
						Chat();
					}
					
					if(transform.parent)
					{
						transform.parent.SendMessage("ShowNanoMenu", false);
					}
				}
			}
			
			// Up steps back through history and stops at the oldest entry. Down steps forward, and
			// stepping past the newest leaves the input as it is. With 3 entries and the cursor at
			// 3, up shows entry 2, then entry 1.
			if(Input.GetKeyDown("up"))
			{
				iCurHistory -= 1;
				if ( iCurHistory <= 0 )
				{
					iCurHistory = 0;
				}
				
				if ( iCurHistory < ChatHistory.Count )
				{
					ChatString = (string) ChatHistory[iCurHistory];
				}
			}
			else if(Input.GetKeyDown("down"))
			{
				iCurHistory++;
				if ( iCurHistory >= ChatHistory.Count )
				{
					iCurHistory = ChatHistory.Count;
				}
				
				if ( iCurHistory < ChatHistory.Count )
				{
					ChatString = (string) ChatHistory[iCurHistory];
				}
			}
		}
		else
		{
			//말풍선이 띄워지지 않은 상태에서 엔터키를 눌렀을 때 채팅창이 활성화 되다뤼
			if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Enter_Chat) == true
				&& cntutorialscript.IsLock(cntutorialscript.eLock.Menu) == false )
			{
				// Enter with chat closed, outside a tutorial menu lock, opens chat through the
				// parent and resets the history cursor.
				if(transform.parent)
				{
					transform.parent.SendMessage("ShowNanoMenu", true);
				}
				iCurHistory = ChatHistory.Count;
			}
		}
		
		// Scroll runs last and only acts while chat is open.
		Scroll();
	}

	#region "치트키 관련"
	//======================================
	//            치트키  명령어
	//======================================
	private bool CheckCheatKey ()
	{
		// Returns true when the text was taken as a command and must not go out as chat. Accounts
		// whose iUserLevel is at or below the developer level get the full command table; everyone
		// else only has known command words swallowed.
		Status status = myuser.GetComponent ( typeof( Status ) ) as Status;
		cnOwnAvatarStatus ownstatus = myuser.GetComponent ( typeof(cnOwnAvatarStatus) ) as cnOwnAvatarStatus;

		if(ownstatus.iUserLevel <= (int)csDefines.CN_ACCOUNT_LEVEL__DEVELOPER )
		{
			// Splits on single spaces: the first word picks the case and the rest are arguments,
			// read with int.Parse and indexed directly, so each command needs its full argument
			// count.
			string [] splits = ChatString.Split(new char[]{' '});
			
			switch(splits[0])
			{
			case("/ai"):{
			
				string [] m = splits;

				// /ai needs at least three words: the command, a subcommand and its argument.
				if ( m.Length > 2 ) //2인자 이상 존재해야 함
				{					
					eCN_DEV_AIScriptCommand eCommand = eCN_DEV_AIScriptCommand.eNone;
					
					int MobID = -1;
					int InstanceID = -1;
					string strModuleName = "";
					bool bPassed = false;
					
					// Each subcommand sets the command kind and fills one of module name, mob id
					// or instance id. Only settype and setnpc take a fourth word, the module name.
					switch ( m[1] )
					{
						//compile에 3인자가 오면 ModuleName
					case ("c") :
					case ("compile") :
						eCommand = eCN_DEV_AIScriptCommand.eCompile;
						
						if ( m.Length >= 3 )
						{
							strModuleName = (string) m[2];
							bPassed = true;
						}
						break;
						
						//reload에 3인자가 오면 ModuleName
					case ("r") :
					case ("reload") :
						eCommand = eCN_DEV_AIScriptCommand.eReload;
						
						if ( m.Length >= 3 )
						{
							strModuleName = (string) m[2];
							bPassed = true;

						}

						break;
						
					case ("reloadtype") :
						eCommand = eCN_DEV_AIScriptCommand.eReload;
						
						if ( m.Length >= 3 )
						{
							MobID = int.Parse(m[2]);
							bPassed = true;
						}
						break;
						
					case ("reloadnpc") :
						eCommand = eCN_DEV_AIScriptCommand.eReload;
						
						if ( m.Length >= 3 )
						{
							InstanceID = int.Parse(m[2]);
							bPassed = true;
						}
						break;
						
						//settype값에는 mob타입, modulename 존재
						//setnpc 값에는 인스턴스아이디, modulename 존재
					case ("settype") :
						eCommand = eCN_DEV_AIScriptCommand.eSet;
						
						if ( m.Length >= 3 )
						{
							MobID = int.Parse(m[2]);
							
							if ( m.Length >= 4 )
							{
								strModuleName = (string) m[3];
							}
							bPassed = true;
						}
						break;
						
					case ("setnpc") :
						eCommand = eCN_DEV_AIScriptCommand.eSet;
						
						if ( m.Length >= 3 )
						{
							InstanceID = int.Parse(m[2]);
							
							if ( m.Length >= 4 )
							{
								strModuleName = (string) m[3];
							}
							bPassed = true;
						}
						break;
						
						//g는 모듈 이름만, gettype을 mobtype 관련, getnpc는 npc 인스턴스 관련
					case ("g") :
					case ("get") :
						eCommand = eCN_DEV_AIScriptCommand.eGet;
						
						if ( m.Length >= 3 )
						{
							strModuleName = (string) m[2];
							bPassed = true;
						}
						break;
						
					case ("gettype") :
						eCommand = eCN_DEV_AIScriptCommand.eGet;
						
						if ( m.Length >= 3 )
						{
							MobID = int.Parse(m[2]);
							bPassed = true;
						}
						break;
						
					case ("getnpc") :
						eCommand = eCN_DEV_AIScriptCommand.eGet;
						
						if ( m.Length >= 3 )
						{
							InstanceID = int.Parse(m[2]);
							bPassed = true;
						}
						break;
						
						//aiList혹은 l을 누르면 특정 타입이나 npc만을 대상으로 list 출력
					case ("l") :
					case ("list") :
						eCommand = eCN_DEV_AIScriptCommand.eGetListing;
						
						if ( m.Length >= 3 )
						{
							strModuleName = (string) m[2];
							bPassed = true;
						}
						break;
					}
				
					//여기까지 오는 도중 오류가 생기면 패스됨
					if ( bPassed == true )
					{
						// Unused ids stay −1 and an unused module name stays empty.
						sP_CL2FE_REQ_AI_SCRIPT packet = new sP_CL2FE_REQ_AI_SCRIPT();
						
						packet.PCID = status.iID;
						packet.Command = eCommand;
						packet.MobID = MobID;
						packet.InstanceID = InstanceID;
						packet.ScriptName = strModuleName;
						
						cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_AI_SCRIPT)),
							(int)csDefines.P_CL2FE_REQ_AI_SCRIPT, packet);
					
					}
				}
				// The typed line is echoed as a Receive event whether or not a packet went out,
				// and is hidden when bEventMessage1 is off.
				AddEventString((int)eChatType.Receive, ChatString);
				return true;
			}
			case ("/dev"):
			case ("/tm"):{
	
				sP_CL2FE_TEXT_MESSAGE packet = new sP_CL2FE_TEXT_MESSAGE();
				
				// The whole line, command word included, is sent as the text.
				packet . wszText = ChatString;
				
				cnEvent.SendPacket ( System.Runtime.InteropServices.Marshal.SizeOf ( typeof ( sP_CL2FE_TEXT_MESSAGE ) ),
					(int)csDefines.P_CL2FE_TEXT_MESSAGE, packet );
				
				string temp = "Sent(TEXT_MESSAGE):> " + packet . wszText;
				int type = (int)eChatType.Receive;
				AddEventString (type, temp );
				return true;
			}
			case("/rule"):{
			
				cnEvent e = new cnEvent( (int)cnEvent.ManagerType.MainFrame , (int)cnGameModeEvent.CREATE_GAMEMODE);
				e[0] = (int)eGameMode.Rule;
				cnEvent.SendEvent(e);
			
				e = new cnEvent( (int)cnEvent.ManagerType.MainFrame , (int)cnGameModeEvent.SEND_TO_ELEMENT , 0);
				// Creates the rule mode, then sends the number in the second word to it.
				e[0] = int.Parse(splits[1]);
				cnEvent.SendEvent(e);
				
				return true;
			}
			case("/motd"):{
			
				sP_CL2FE_GM_REQ_PC_MOTD_REGISTER packet = new sP_CL2FE_GM_REQ_PC_MOTD_REGISTER();
				
				// The type comes from the second word, and the message is the text between the
				// first and second '-': '/motd 1 -Hello' sends type 1 and 'Hello'.
				packet.iType = (sbyte) int.Parse(splits[1]);
				
				string [] strsplit = ChatString.Split(new char[]{'-'});
				packet.szSystemMsg = strsplit[1];
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_MOTD_REGISTER))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_MOTD_REGISTER, packet);
				return true;
			}
			case("/announce"): // 공지사항
			case("/bcast"):
			{
			
				sP_CL2FE_GM_REQ_PC_ANNOUNCE packet = new sP_CL2FE_GM_REQ_PC_ANNOUNCE();
				
				// Three numeric words (area, kind, duration), then the message after the first
				// '-': '/announce 0 1 10 -Hi' sends 0, 1, 10 and 'Hi'.
				packet.iAreaType = (sbyte) int.Parse(splits[1]);;
				packet.iAnnounceType = (sbyte) int.Parse(splits[2]);;
				packet.iDuringTime = int.Parse(splits[3]);
				
				string [] strsplit = ChatString.Split(new char[]{'-'});
				packet.szAnnounceMsg = strsplit[1];
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_ANNOUNCE))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_ANNOUNCE, packet);
				return true;
			}
			case("/nano_equip"):{
				sP_CL2FE_REQ_NANO_EQUIP packet = new sP_CL2FE_REQ_NANO_EQUIP();
				
				packet.iNanoID = (short) int.Parse(splits[1]);
				packet.iNanoSlotNum = (short) int.Parse(splits[2]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_EQUIP))
					, (int)csDefines.P_CL2FE_REQ_NANO_EQUIP, packet);
				return true;
			}
			case("/nano_unequip"):{
				sP_CL2FE_REQ_NANO_UNEQUIP packet = new sP_CL2FE_REQ_NANO_UNEQUIP();
				
				packet.iNanoSlotNum = (short) int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_UNEQUIP))
					,(int)csDefines.P_CL2FE_REQ_NANO_UNEQUIP ,packet);
				return true;
			}
			case("/nano_active"):{
				sP_CL2FE_REQ_NANO_ACTIVE packet = new sP_CL2FE_REQ_NANO_ACTIVE();
				
				packet.iNanoSlotNum = (short) int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_ACTIVE))
					, (int)csDefines.P_CL2FE_REQ_NANO_ACTIVE, packet);
				return true;
			}
			
			case("/speed"):{
			
				sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
				packet.iPC_ID = status.iID;
				packet.iSetValueType = (int) csDefines.CN_GM_SET_VALUE_TYPE__SPEED;
				packet.iSetValue = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet);
				return true;
			}
			case("/jump"):{
				sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
				packet.iPC_ID = status.iID;
				packet.iSetValueType = (int) csDefines.CN_GM_SET_VALUE_TYPE__JUMP;
				packet.iSetValue = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet);
				return true;
			}
			case("/warp"):{
				// Grid cell to cell centre: cell × 512 + 256, then × 100 for the packet, with z
				// fixed at 10000. Cell 3 gives 1792, sent as 179200.
				int x = int.Parse(splits[1])*512 + 256;
				int y = int.Parse(splits[2])*512 + 256;
				
				sP_CL2FE_REQ_PC_GOTO packet = new sP_CL2FE_REQ_PC_GOTO();
				
				packet.iToX = x*100;
				packet.iToY = y*100;
				packet.iToZ = 10000;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GOTO))
					, (int)csDefines.P_CL2FE_REQ_PC_GOTO, packet);
				
				cnAvatarThirdPersonMove move	= myuser.GetComponent(typeof( cnAvatarThirdPersonMove ) ) as cnAvatarThirdPersonMove;
				// Movement packets are turned off after the teleport request.
				move.bEnableSendPacket = false;
	
				return true; 
			}
			case("/goto"):{
				// Coordinates are multiplied by 100; z is optional and defaults to 10000.
				int _x = int.Parse(splits[1])*100;
				int _y = int.Parse(splits[2])*100;
				
				int _z;
				
				if(splits.Length >= 4)
				{
					_z = int.Parse(splits[3])*100;
				}
				else
				{
					_z = 10000;
				}
				
				sP_CL2FE_REQ_PC_GOTO packet = new sP_CL2FE_REQ_PC_GOTO();
				
				packet.iToX = _x;
				packet.iToY = _y;
				packet.iToZ = _z;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GOTO))
					, (int)csDefines.P_CL2FE_REQ_PC_GOTO, packet);
				
				cnAvatarThirdPersonMove move	= myuser.GetComponent(typeof( cnAvatarThirdPersonMove ) ) as cnAvatarThirdPersonMove;
				move.bEnableSendPacket = false;
	
				return true; 
			}
			case("/warptopc"):{
			
				sP_CL2FE_REQ_PC_WARP_TO_PC packet = new sP_CL2FE_REQ_PC_WARP_TO_PC();
				
				packet.iPC_ID = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_WARP_TO_PC))
					, (int)csDefines.P_CL2FE_REQ_PC_WARP_TO_PC, packet);
				
				cnAvatarThirdPersonMove move	= myuser.GetComponent(typeof( cnAvatarThirdPersonMove ) ) as cnAvatarThirdPersonMove;
				move.bEnableSendPacket = false;
				
				return true;
			}
			case("/itemN"):{
            
                // 아이템 슬롯 정보 검색
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.User , (int)UserContainer.FuncType.GetEmptySlot);
				// The user container answers with a free inventory slot in e[0], or −1.
				e[0] = 1;
				e[1] = 0;
				cnEvent.SendEvent(e);
				
				sP_CL2FE_REQ_PC_GIVE_ITEM packet = new sP_CL2FE_REQ_PC_GIVE_ITEM();
				
				packet.eIL = eItemLocation.eIL_Inven;
				packet.iSlotNum = (int)e[0];
				packet.Item.iType = (short) int.Parse(splits[1]);
				packet.Item.iID = (short) int.Parse(splits[2]);
				packet.Item.iOpt = int.Parse(splits[3]);
				
				if(splits.Length == 5)
				{
					// A fifth word sets the time left; otherwise it is 0.
					packet.iTimeLeft = int.Parse(splits[4]);
				}
				else
				{
					packet.iTimeLeft = 0;
				}
				
				// Sent only with a positive id, a positive option and a free slot.
				if ( packet.Item.iID > 0 && packet.Item.iOpt > 0 && packet.iSlotNum != -1)
				{
					cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GIVE_ITEM))
						, (int)csDefines.P_CL2FE_REQ_PC_GIVE_ITEM, packet);
				}
				
				return true;
			}
			case("/itemQ"):{
            
                // 아이템 슬롯 정보 검색
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.User , (int)UserContainer.FuncType.GetEmptySlot);
				// Same flow as /itemN for the quest inventory, with the type fixed to quest items.
				e[0] = eSlotType.eSlotType_Quest;
				e[1] = 0;
				cnEvent.SendEvent(e);
				
				sP_CL2FE_REQ_PC_GIVE_ITEM packet = new sP_CL2FE_REQ_PC_GIVE_ITEM();
				
				packet.eIL = eItemLocation.eIL_QInven;
				packet.iSlotNum = (int)e[0];
				
				packet.Item.iID = (short) int.Parse(splits[1]);
				packet.Item.iOpt = (int) int.Parse(splits[2]);
				packet.Item.iType = (short)eItemType.eItemType_Quest;
				
				if ( packet.Item.iID > 0 && packet.Item.iOpt > 0 && packet.iSlotNum != -1)
				{
					cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GIVE_ITEM))
						, (int)csDefines.P_CL2FE_REQ_PC_GIVE_ITEM, packet);
				}
				return true;
			}
			case("/nano"):{
				sP_CL2FE_REQ_PC_GIVE_NANO packet = new sP_CL2FE_REQ_PC_GIVE_NANO();
				
				//0~23 나노만 나노 바에 넣으면 됨
				int nNanoNumber = int.Parse(splits[1]);
				XdtTableScript _structXdtData = (XdtTableScript)AssetLoader.Load("xdtdatas.asset",typeof(XdtTableScript));
				
				// Looks up the table row whose nano number matches the argument and sends that
				// row's index. If no row matches, the id field is left as the packet default.
				for(int _i=0; _i < (int)csDefines.SIZEOF_NANO_BANK_SLOT; _i++)
				{
					if(nNanoNumber == _structXdtData.m_pNanoTable.m_pNanoData[_i].m_iNanoNumber)
					{
						packet.iNanoID = (short)_i;
						break;
					}
				}
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GIVE_NANO))
					, (int)csDefines.P_CL2FE_REQ_PC_GIVE_NANO, packet);
					
				return true;
			}
			case("/nanoArr"):{
				int num = int.Parse(splits[1]);
				
				// Sets the shared nano count and tells the main frame to apply it.
				GameFrame.bNanoUp = true;
				GameFrame.iMaxNano = num;
				
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_NANOUP);
				cnEvent.SendEvent(e);
				
				return true;
			}
			
			case("/summon"):{
				sP_CL2FE_REQ_NPC_SUMMON packet = new sP_CL2FE_REQ_NPC_SUMMON();
				
				packet.iNPCType = int.Parse(splits[1]);
				
				// An optional third word sets the count; the default is 1.
				if(splits.Length >= 3)
				{
					packet.iNPCCnt = (short) int.Parse(splits[2]);
				}
				else
				{
					packet.iNPCCnt = 1;
				}
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NPC_SUMMON))
					, (int)csDefines.P_CL2FE_REQ_NPC_SUMMON, packet);
								
				return true;
			}
			case("/groupsummon"):{
				sP_CL2FE_REQ_NPC_GROUP_SUMMON packet = new sP_CL2FE_REQ_NPC_GROUP_SUMMON();
				
				packet.iNPCGroupType = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NPC_GROUP_SUMMON))
					, (int)csDefines.P_CL2FE_REQ_NPC_GROUP_SUMMON, packet);
								
				return true;
			}
			case("/summonshiny"):{
			
				// Needs the avatar's position, so without one the command is consumed and nothing
				// is sent.
				if ( myuser == null )
				{
					return true;
				}
				
				sP_CL2FE_REQ_SHINY_SUMMON packet = new sP_CL2FE_REQ_SHINY_SUMMON();
				
				packet.iShinyType = int.Parse(splits[1]);
				
				Vector3 vec = myuser.position;
				
				CoordUtil.ClientToServer ( ref packet.iX, ref packet.iY, ref packet.iZ, ref vec );
				
				// The spawn point is moved 200 to 599 server units in x and y away from the
				// player.
				packet.iX += Random.Range(200,600);
				packet.iY += Random.Range(200,600);
											
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_SHINY_SUMMON))
					, (int)csDefines.P_CL2FE_REQ_SHINY_SUMMON, packet);
								
				return true;
			}
			case("/unsummon"):{
				// Acts only on the target shown in this object's monster info, and only when it is
				// a living NPC; otherwise the command is consumed silently.
				CnGuiMonster_info pInfo = GetComponent( typeof( CnGuiMonster_info ) ) as CnGuiMonster_info;

				if ( pInfo == null )
				{
					return true;
				}
				
				if ( pInfo.InfoAvatar == null )
				{
					return true;
				}
				
				Status pStatus = pInfo.InfoAvatar.GetComponent ( typeof(Status) ) as Status;
				
				if ( pStatus.iType != (int)ECN_TYPE.NPC )
				{
					return true;
				}
				
				if ( pStatus.iCurHP <= 0 )
				{
					return true;
				}
				
				sP_CL2FE_REQ_NPC_UNSUMMON packet = new sP_CL2FE_REQ_NPC_UNSUMMON();
				packet.iNPC_ID = pStatus.iID;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NPC_UNSUMMON))
					, (int)csDefines.P_CL2FE_REQ_NPC_UNSUMMON, packet); 
								
				return true;
			}
			
			case("/nanoskill"):{
				sP_CL2FE_REQ_PC_GIVE_NANO_SKILL packet = new sP_CL2FE_REQ_PC_GIVE_NANO_SKILL();
				
                packet.iNanoID = (short) int.Parse(splits[1]);
                packet.iNanoSkillID = (short) int.Parse(splits[2]);
                
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GIVE_NANO_SKILL))
					, (int)csDefines.P_CL2FE_REQ_PC_GIVE_NANO_SKILL, packet);
				return true;
			}
			case("/mission"):{
				sP_CL2FE_REQ_PC_MISSION_COMPLETE packet = new sP_CL2FE_REQ_PC_MISSION_COMPLETE();
				
				packet.iMissionNum = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_MISSION_COMPLETE))
					, (int)csDefines.P_CL2FE_REQ_PC_MISSION_COMPLETE, packet);
				return true;
			}
			case("/task"):{
				sP_CL2FE_REQ_PC_TASK_COMPLETE packet = new sP_CL2FE_REQ_PC_TASK_COMPLETE();
				
				packet.iTaskNum = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TASK_COMPLETE))
					, (int)csDefines.P_CL2FE_REQ_PC_TASK_COMPLETE, packet);
				return true;
			}
			case("/unstick_n"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
								
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;
				
				// Name commands take a last name of one or two words: with exactly four words the
				// last two are joined with a space, otherwise word 2 alone is used.
				if(splits.Length == 4)
				{
					string LastName = splits[2] + " " + splits[3];
					packet.szTargetPC_LastName = LastName;
				}
				else
				{
					packet.szTargetPC_LastName = splits[2];
				}
				
				packet.szTargetPC_FirstName = splits[1];
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__Unstick;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
				
				
				return true;
			}
			case("/unstick_i"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__Unstick;	// 텔레포트 타입

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);

				return true;
			}
			case("/unstick_ui"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 타겟 PC를 찾는 방법
				packet.iTargetPC_UID = int.Parse(splits[1]);

				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__Unstick;	// 텔레포트 타입

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/unstick"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				// Plain /unstick targets the player's own id.
				packet.iTargetPC_ID = status.iID;
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__Unstick;	// 텔레포트 타입

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/locate_i"):{

				sP_CL2FE_GM_REQ_PC_LOCATION packet = new sP_CL2FE_GM_REQ_PC_LOCATION();
			
				// The locate commands search by id, unique id or name, the name form using the
				// same one- or two-word last name rule.
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_LOCATION))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_LOCATION, packet);
				
				return true;
			}
			case("/locate_ui"):{

				sP_CL2FE_GM_REQ_PC_LOCATION packet = new sP_CL2FE_GM_REQ_PC_LOCATION();

				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 타겟 PC를 찾는 방법
				packet.iTargetPC_UID = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_LOCATION))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_LOCATION, packet);
				
				return true;
			}
			case("/locate_n"):{

				sP_CL2FE_GM_REQ_PC_LOCATION packet = new sP_CL2FE_GM_REQ_PC_LOCATION();

				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;			// 타겟 PC를 찾는 방법
				packet.szTargetPC_FirstName = splits[1];
				if(splits.Length == 4)
				{				  
					string LastName = splits[2] + " " + splits[3];
					packet.szTargetPC_LastName = LastName;	
				}
				else
				{
				   packet.szTargetPC_LastName = splits[2];	 
				}

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_LOCATION))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_LOCATION, packet);
				
				return true;
			}

			case("/teleport2me_n"):{
				
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				// The teleport2me commands bring the target to the sender's location.
				packet.iPC_ID = status.iID;
								
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;
				packet.szTargetPC_FirstName = splits[1];
				
				if(splits.Length == 4)
				{
					//firstname + " " + lastname 공백이 존재 하는 경우 처리
					string LastName = splits[2] + " " + splits[3];
					packet.szTargetPC_LastName = LastName;
				}
				else
				{
					packet.szTargetPC_LastName = splits[2];
				}
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__MyLocation;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
				return true;
			}
			case("/teleport2me_i"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__MyLocation;	// 텔레포트 타입

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);

				return true;
			}
			case("/teleport2me_ui"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 타겟 PC를 찾는 방법
				packet.iTargetPC_UID = int.Parse(splits[1]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__MyLocation;	// 텔레포트 타입

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/teleportXYZ_i"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__XYZ;	// 텔레포트 타입
				// XYZ teleports multiply each coordinate by 100, like /goto.
				packet.iToX = (int.Parse(splits[2]))*100;			// 텔레포트 될 X 좌표값
				packet.iToY = (int.Parse(splits[3]))*100;			// 텔레포트 될 Y 좌표값
				packet.iToZ = (int.Parse(splits[4]))*100;			// 텔레포트 될 Z 좌표값

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					,(int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);

				return true;
			}
			case("/teleportXYZ_ui"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 타겟 PC를 찾는 방법
				packet.iTargetPC_UID = int.Parse(splits[1]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__XYZ;	// 텔레포트 타입
				packet.iToX = (int.Parse(splits[2]))*100;			// 텔레포트 될 X 좌표값
				packet.iToY = (int.Parse(splits[3]))*100;			// 텔레포트 될 Y 좌표값
				packet.iToZ = (int.Parse(splits[4]))*100;		// 텔레포트 될 Z 좌표값

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/teleportXYZ_n"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__XYZ;	// 텔레포트 타입
				// Here the coordinates come first and the name after; seven words means a two-word
				// last name.
				packet.iToX = (int.Parse(splits[1]))*100;			// 텔레포트 될 X 좌표값
				packet.iToY = (int.Parse(splits[2]))*100;			// 텔레포트 될 Y 좌표값
				packet.iToZ = (int.Parse(splits[3]))*100;			// 텔레포트 될 Z 좌표값
				packet.szTargetPC_FirstName = splits[4];
				
				if(splits.Length == 7)
				{
					string LastName = splits[5] + " " + splits[6];
					packet.szTargetPC_LastName = LastName;
				}
				else
				{
					packet.szTargetPC_LastName = splits[5];
				}
				  
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
				
				return true;
			}
			case("/teleportMapXYZ_i"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__MapXYZ;	// 텔레포트 타입
				// The map number precedes the three coordinates.
				packet.iToMap = int.Parse(splits[2]);							// 텔레포트 될 맵 넘버
				packet.iToX = (int.Parse(splits[3]))*100;			// 텔레포트 될 X 좌표값
				packet.iToY = (int.Parse(splits[4]))*100;			// 텔레포트 될 Y 좌표값
				packet.iToZ = (int.Parse(splits[5]))*100;			// 텔레포트 될 Z 좌표값
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/teleportMapXYZ_n"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__MapXYZ;	// 텔레포트 타입
				packet.iToMap = int.Parse(splits[1]);							// 텔레포트 될 맵 넘버
				packet.iToX = (int.Parse(splits[2]))*100;			// 텔레포트 될 X 좌표값
				packet.iToY = (int.Parse(splits[3]))*100;			// 텔레포트 될 Y 좌표값
				packet.iToZ = (int.Parse(splits[4]))*100;			// 텔레포트 될 Z 좌표값
				
				packet.szTargetPC_FirstName = splits[5];
				
				// Eight words means a two-word last name after the map and coordinates.
				if(splits.Length == 8)
				{
					string LastName = splits[6] + " " + splits[7];
					packet.szTargetPC_LastName = LastName;
															
				}
				else
				{
					packet.szTargetPC_LastName = splits[6];
				}

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/teleportMapXYZ_ui"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 타겟 PC를 찾는 방법
				packet.iTargetPC_UID = int.Parse(splits[1]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__MapXYZ;	// 텔레포트 타입
				packet.iToMap = int.Parse(splits[2]);							// 텔레포트 될 맵 넘버
				packet.iToX = (int.Parse(splits[3]))*100;			// 텔레포트 될 X 좌표값
				packet.iToY = (int.Parse(splits[4]))*100;			// 텔레포트 될 Y 좌표값
				packet.iToZ = (int.Parse(splits[5]))*100;			// 텔레포트 될 Z 좌표값

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					,(int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);

				return true;
			}
			case("/teleport_i_i"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				packet.eGoalPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 목표 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);
				// Moves one player, found by id, to another player found by id.
				packet.iGoalPC_ID = int.Parse(splits[2]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__SomeoneLocation;	// 텔레포트 타입
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/teleport_ui_ui"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 타겟 PC를 찾는 방법
				packet.eGoalPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 목표 PC를 찾는 방법
				packet.iTargetPC_UID = int.Parse(splits[1]);
				packet.iGoalPC_UID = int.Parse(splits[2]);
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__SomeoneLocation;	// 텔레포트 타입

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
								
				return true;
			}
			case("/teleport_i_n"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;							// 타겟 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);
				packet.eGoalPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;				// 목표 PC를 찾는 방법
				packet.szGoalPC_FirstName = splits[2];
				
				if(splits.Length == 5)
				{
					string LastName = splits[3] + " " + splits[4];
					packet.szGoalPC_LastName = LastName;
				}
				else
				{
					packet.szGoalPC_LastName = splits[3];
				}
				
				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__SomeoneLocation;	// 텔레포트 타입

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, ( int ) csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet );
								
				return true;
			}
			case("/teleport_n_n"):{
				sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT packet = new sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT();
				
				packet.iPC_ID = status.iID;
				
				packet.eTargetPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;
				packet.eGoalPCSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;

				packet.eTeleportType = eCN_GM_TeleportType.eCN_GM_TeleportMapType__SomeoneLocation;	// 텔레포트 타입
				
				// Target and goal names are split by ';': '/teleport_n_n Aaa Bbb;Ccc Ddd Eee'
				// gives target Aaa Bbb and goal Ccc with last name 'Ddd Eee'.
				string [] firstSplit = ChatString.Split(new char[]{';'});
				string [] SecondSplit = firstSplit[0].Split(new char[]{' '});
				string [] ThirdSplit = firstSplit[1].Split(new char[]{' '});
				
				packet.szTargetPC_FirstName = SecondSplit[1];
				
				if(SecondSplit.Length == 4)
				{
					string LastName = SecondSplit[2] + " " + SecondSplit[3];
					packet.szTargetPC_LastName = LastName;
				}
				else
				{
					packet.szTargetPC_LastName = SecondSplit[2];
				}
				
				packet.szGoalPC_FirstName = ThirdSplit[0];
				
				if(ThirdSplit.Length == 3)
				{
					string LastName = ThirdSplit[1] + " " + ThirdSplit[2];
					packet.szGoalPC_LastName = LastName;
				}
				else
				{
					packet.szGoalPC_LastName = ThirdSplit[1];
				}
			
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_TELEPORT, packet);
				
				return true;
			}
			// The kick commands use the same id, unique id and name forms.
			case("/kick_i"):{
				sP_CL2FE_GM_REQ_KICK_PLAYER packet = new sP_CL2FE_GM_REQ_KICK_PLAYER();
				
				packet.iPC_ID = status.iID;
				
				
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID;				// 타겟 PC를 찾는 방법
				packet.iTargetPC_ID = int.Parse(splits[1]);

				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_KICK_PLAYER))
					, (int)csDefines.P_CL2FE_GM_REQ_KICK_PLAYER, packet);
								
				return true;
			}
			case("/kick_ui"):{
				sP_CL2FE_GM_REQ_KICK_PLAYER packet = new sP_CL2FE_GM_REQ_KICK_PLAYER();
				
				packet.iPC_ID = status.iID;
				
				
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID;				// 타겟 PC를 찾는 방법
				packet.iTargetPC_UID = int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_KICK_PLAYER))
					, (int)csDefines.P_CL2FE_GM_REQ_KICK_PLAYER, packet);
								
				return true;
			}
			case("/kick_n"):{
				sP_CL2FE_GM_REQ_KICK_PLAYER packet = new sP_CL2FE_GM_REQ_KICK_PLAYER();
				
				packet.iPC_ID = status.iID;
				
				
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name;				// 타겟 PC를 찾는 방법
				packet.szTargetPC_FirstName = splits[1];
				
				if(splits.Length == 4)
				{
					string LastName = splits[2] + " " + splits[3];
					packet.szTargetPC_LastName = LastName;
				}
				else
				{
					packet.szTargetPC_LastName = splits[2];
				}
				  
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_KICK_PLAYER))
					, (int)csDefines.P_CL2FE_GM_REQ_KICK_PLAYER, packet);
								
				return true;
			}
			case("/invisible"):{
				
				sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH packet = new sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH();
					
				packet.iPC_ID = status.iID;
				packet.iSpecialStateFlag = 2;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH, packet); 
				
				return true;
			}
			
			case("/invulnerable"):{
				sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH packet = new sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH();
					
				packet.iPC_ID = status.iID;
				packet.iSpecialStateFlag = 4;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH, packet); 
				
				return true;
			}
			
			case("/health"):{
				
				sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
				packet.iPC_ID 		= status.iID;
				packet.iSetValueType 	= (int)csDefines.CN_GM_SET_VALUE_TYPE__HP;					// 변경하고자 하는 셋팅값 종류 	- eDEBUG_SET_VALUE_TYPE
				packet.iSetValue	= int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet); 

				return true;
			}
			
			case("/batteryW"):{
				
				sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
				packet.iPC_ID 		= status.iID;
				packet.iSetValueType 	= (int)csDefines.CN_GM_SET_VALUE_TYPE__WEAPON_BATTERY;		// 변경하고자 하는 셋팅값 종류 	- eDEBUG_SET_VALUE_TYPE
				packet.iSetValue	= int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet); 

				return true;
			}
			case("/batteryN"):{
				
				sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
				packet.iPC_ID 		= status.iID;
				packet.iSetValueType 	= (int)csDefines.CN_GM_SET_VALUE_TYPE__NANO_BATTERY;	// 변경하고자 하는 셋팅값 종류 	- eDEBUG_SET_VALUE_TYPE
				packet.iSetValue	= int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet); 

				return true;
			}
			case("/fusionmatter"):{
				
				sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
				packet.iPC_ID 		= status.iID;
				packet.iSetValueType 	= (int)csDefines.CN_GM_SET_VALUE_TYPE__FUSION_MATTER;	// 변경하고자 하는 셋팅값 종류 	- eDEBUG_SET_VALUE_TYPE
				packet.iSetValue	= int.Parse( splits[1] );
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int) csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet ); 

				return true;
			}
			case("/level"):{
				
				if ( splits.Length > 1 )
				{
					// Hands the target level, or the current level + 1 when none is given, to
					// DoLevelUP through SendMessage.
					SendMessage ("DoLevelUP", int.Parse(splits[1]) );
				}
				else
				{
					SendMessage ("DoLevelUP", mystatus.iLevel+1);
				}

				return true;
			}
			case("/taros"):{
				
				sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
				packet . iPC_ID 		= status.iID;
				packet . iSetValueType 	= (int)csDefines.CN_GM_SET_VALUE_TYPE__CANDY;		// 변경하고자 하는 셋팅값 종류 	- eDEBUG_SET_VALUE_TYPE
				packet . iSetValue	= int.Parse(splits[1]);
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int) csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet ); 

				return true;
			}
			
			case("/gmmarker"):{
				
				sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH packet;
					
				packet . iPC_ID = status.iID;
				packet . iSpecialStateFlag = 1;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH, packet); 
				
				return true;
			}
			
			// 해당 인벤토리 슬롯에 장착
			case("/equipitem"):{
				// The user container fills _sEvent[0] with a ready move packet for the given body
				// part, or leaves it null, in which case nothing is sent.
				cnEvent _sEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 11);
				_sEvent[0] = int.Parse(splits[1]);	// 장착할 몸통 부위
				cnEvent.SendEvent(_sEvent);
				
				if(_sEvent[0] != null)
				{
					sP_CL2FE_REQ_ITEM_MOVE _sqMove = (sP_CL2FE_REQ_ITEM_MOVE)_sEvent[0];
					Logger.Log("Send EquipItem");
					cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_ITEM_MOVE)),
										(int)csDefines.P_CL2FE_REQ_ITEM_MOVE, _sqMove);
				}
				
				return true;
			}
			
			case("/viewloc"):{
				// Only flips the local flag that OnOwnGUI reads.
				bViewCharLoc = !bViewCharLoc;
				return true;
			}
			
			//침묵 상태 설정
			case ("/mute_i_on"):
			{
				sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF packet = new sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF();
				
				// The mute commands differ only in on/off value and how the target is found.
				packet.iONOFF = 1;
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID ;
				packet.iTargetPC_ID = int.Parse(splits[1]);
				packet.iSpecialStateFlag = 64;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF, packet);
				
				return true;
			}
			
			//침묵 상태 해제
			case ("/mute_i_off"):
			{
				sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF packet = new sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF();
				
				packet.iONOFF = 0;
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_ID ;
				packet.iTargetPC_ID = int.Parse(splits[1]);
				packet.iSpecialStateFlag = 64;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF, packet);
				
				return true;
			}
			
			
			//침묵 상태 설정
			case ("/mute_ui_on"):
			{
				sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF packet = new sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF();
				
				packet.iONOFF = 1;
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID ;
				packet.iTargetPC_UID = int.Parse(splits[1]);
				packet.iSpecialStateFlag = 64;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF, packet);
				
				return true;
			}
			
			//침묵 상태 해제
			case ("/mute_ui_off"):
			{
				sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF packet = new sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF();
				
				packet.iONOFF = 0;
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_UID ;
				packet.iTargetPC_UID = int.Parse(splits[1]);
				packet.iSpecialStateFlag = 64;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF, packet);
				return true;
			}
			
			//침묵 상태 설정
			case ("/mute_n_on"):
			{
				sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF packet = new sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF();
				
				packet.iONOFF = 1;
				packet.iSpecialStateFlag = 64;
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name ;
				packet.szTargetPC_FirstName = splits[1];
				
				if ( splits.Length == 4 )
				{
					string LastName = splits[2] + " " + splits[3];
					packet.szTargetPC_LastName = LastName;
				}
				else
				{
					packet.szTargetPC_LastName = splits[2];
				}
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF, packet);
				
				return true;
			}
			
			//침묵 상태 해제
			case ("/mute_n_off"):
			{
				sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF packet = new sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF();
				
				packet.iONOFF = 0;
				packet.iSpecialStateFlag = 64;
				packet.eTargetSearchBy = eCN_GM_TargetSearchBy.eCN_GM_TargetSearchBy__PC_Name ;
				packet.szTargetPC_FirstName = splits[1];
				
				if ( splits.Length == 4 )
				{
					string LastName = splits[2] + " " + splits[3];
					packet.szTargetPC_LastName = LastName;
				}
				else
				{
					packet.szTargetPC_LastName = splits[2];
				}
					
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF))
					, (int)csDefines.P_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF, packet);

				return true;
			}
			
         	//테스트용 UI감추기
			case ("/hideui"):{
			
				cnEvent e = new cnEvent( (int)cnEvent.ManagerType.MainFrame , (int)cnGameModeEvent.SEND_TO_ELEMENT, 20);
				cnEvent.SendEvent(e);
				return true;
			}
			
			case ("/viewcol"):{
				
				bToggleViewCollision = !bToggleViewCollision;
				
				// FindObjectsOfTypeAll also returns inactive objects. Colliders without a renderer
				// get a MeshRenderer added before it is toggled.
				UnityEngine.Object [] colobj = FindObjectsOfTypeAll(typeof(Collider));
				
				foreach(Collider obj in colobj)
				{
					if(obj.renderer)
					{
						obj.renderer.enabled = bToggleViewCollision;
					}
					else
					{
						obj.gameObject.AddComponent ( "MeshRenderer" );
						obj.renderer.enabled = bToggleViewCollision;
					}
				}
				
				return true;
			}
			case("/qinven"):{
				
				OCSlotEntity[] itemSlot = null;
				
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 1);
				
				// Requests the quest inventory slots and logs each non-empty one.
				cnEvent.SendEvent(e, new object[]{2, 0});
				itemSlot = (OCSlotEntity[])e[0];
				
				foreach(OCSlotEntity Item in itemSlot)
				{
					if(Item != null && Item.Empty == false)
					{
						Logger.Log("quest inv slot Num " + Item.Colum 
						+ " iID " + Item.Item.iItemTableID
						+ " type " + Item.Item.iItemType
						+ " opt " + Item.Item.iItemOpt);
					}
				}
				
				return true;
			}
			case ("/chnum"):
			{
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_CHANNEL_NUM))
					, (int)csDefines.P_CL2FE_REQ_PC_CHANNEL_NUM, new sP_CL2FE_REQ_PC_CHANNEL_NUM());
				return true;
			}
			case ("/chinfo"):
			{
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_CHANNEL_INFO))
					, (int)csDefines.P_CL2FE_REQ_CHANNEL_INFO, new sP_CL2FE_REQ_CHANNEL_INFO());
				return true;
			}
			case ("/chwarp"):
			{
				sP_CL2FE_REQ_PC_WARP_CHANNEL packet = new sP_CL2FE_REQ_PC_WARP_CHANNEL();
				
				packet.iChannelNum = int.Parse(splits[1]);
				packet.iWarpType = 0;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_WARP_CHANNEL))
					, (int)csDefines.P_CL2FE_REQ_PC_WARP_CHANNEL, packet);
				return true;
			}
			case ("/shwarp"):
			{
				// Runs the full shard warp through OnShardWarp.
				OnShardWarp ( int.Parse(splits[1]) );
				
				return true;
			}
			
			case ("/viewid"):
			{
				NpcContainer.bViewMOBId = ! NpcContainer.bViewMOBId;

				return true;
			}
				
			case ("/cashmall"):
			{
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
				cnEvent.SendEvent(e, new object[]{(int)eGameMode.Cashmall});
				
				e = new cnEvent( (int)cnEvent.ManagerType.MainFrame ,(int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
				cnEvent.SendEvent(e);
				return true;
			}
			
			case ("/Store"):
			{
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
				cnEvent.SendEvent(e, new object[]{29});
				
				e = new cnEvent( (int)cnEvent.ManagerType.MainFrame ,(int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
				cnEvent.SendEvent(e, new object[]{0, 0});	// the own store, opened by the item in the first slot
				return true;
			}
			
			case ("/rateT"):
			{
				sP_CL2FE_GM_REQ_REWARD_RATE packet = new sP_CL2FE_GM_REQ_REWARD_RATE();
				
				int bGetSet = 0;
				int iRewardRateIndex = 0;
				int iSetValue = 0;
				
				// With exactly two arguments it sets (get/set flag 1) rate index 0–4 to a value of
				// 0–1000, and values out of range send nothing. Any other word count sends a query
				// with zeros.
				if ( splits.Length == 3 )
				{
					bGetSet = 1;
					iRewardRateIndex = int.Parse( splits[1] );
					iSetValue = int.Parse( splits[2] );
					
					if ( iRewardRateIndex < 0 || iRewardRateIndex > 4 )
					{
						return true;
					}
					
					if ( iSetValue < 0 || iSetValue > 1000 )
					{
						return true;
					}
				}
				
				packet.iRewardType = (int)((int)eRewardType.BONUS);
				packet.iGetSet = bGetSet;
				packet.iRewardRateIndex = iRewardRateIndex;
				packet.iSetRateValue = iSetValue;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_REWARD_RATE))
					, (int)csDefines.P_CL2FE_GM_REQ_REWARD_RATE, packet);
					
				return true;
			}
			
			case ("/rateF"):
			{
				sP_CL2FE_GM_REQ_REWARD_RATE packet = new sP_CL2FE_GM_REQ_REWARD_RATE();
				
				int bGetSet = 0;
				int iRewardRateIndex = 0;
				int iSetValue = 0;
				
				if ( splits.Length == 3 )
				{
					bGetSet = 1;
					iRewardRateIndex = int.Parse( splits[1] );
					iSetValue = int.Parse( splits[2] );
					
					if ( iRewardRateIndex < 0 || iRewardRateIndex > 4 )
					{
						return true;
					}
					
					if ( iSetValue < 0 || iSetValue > 1000 )
					{
						return true;
					}
				}
				
				// Same as /rateT for the fusion-matter reward type.
				packet.iRewardType = (int)((int)eRewardType.FUSIONMATTER);
				packet.iGetSet = bGetSet;
				packet.iRewardRateIndex = iRewardRateIndex;
				packet.iSetRateValue = iSetValue;
				
				cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_REWARD_RATE))
					, (int)csDefines.P_CL2FE_GM_REQ_REWARD_RATE, packet);
					
				return true;
			}
			
			case ("/tasklog"):{
				Logger.Log ( "/tasklog_begin" );
				
				cnEvent e = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetTaskAll);
				cnEvent.SendEvent(e);
				
				// The mission manager returns its accepted task nodes in e[0].
				ArrayList tasks = (ArrayList)e[0];			//수락한 미션의 테스크 데이터들
				
				for ( int i = 0 ; i <tasks.Count ; ++i )
				{
					MissionElement task = ((cnMissionNode)tasks[i]).GetMe();
					Logger.Log ( i + " ActiveTaskID : " + task.m_iHTaskID );
				}

				Logger.Log ( "/tasklog_end" );
				
				return true;
			}
			case("/shardwarp"):
			{
				int _iTargetShard = int.Parse( splits[1] );
				
				// Three mode messages in order; the last switches to the main game mode.
				cnEvent _sEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 11);
				_sEvent[0] = 1;
				_sEvent[1] = ((sbyte)_iTargetShard);
				
				cnEvent.SendEvent(_sEvent);
				
				_sEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 3);
				_sEvent[0] = 27;							// 샤드워프하고
				_sEvent[1] = (int)_iTargetShard;				// 어떤 샤드로
				cnEvent.SendEvent(_sEvent);
				
				_sEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 25);
				_sEvent[0] = (int)eGameMode.MainGame;
				cnEvent.SendEvent(_sEvent);
				
				return true;
			}
			
			}
					
			//나머지 처리를 위해 ChatServer에게 사용하지 않고 전달하여 처리합니다.
			if( status.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
				return true;
			
			// Unknown text is consumed only while the sender is muted, and then without the
			// message Chat would show. Otherwise false lets Chat send it as normal chat.
			return false;
		}
		else
		{
			// Non-developer accounts: listed command words are swallowed so they never go out as
			// chat, with no feedback.
			string [] splits = ChatString.Split(new char[]{' '});
			
			switch(splits[0])
			{
			case	("/chwarp"):
			case	("/chnum"):
			case	("/chinfo"):
			case	("/qinven"):
			case	("/emote"):
			case	("/dance"):		
			case	("/motd")	:
			case	("/announce") :
			case	("/bcast") :
			case	("/nano_equip"):
			case	("/nano_unequip"):
			case	("nano_active"):
			case	("/speed"):
			case	("/jump"):
			case	("/warp"):
			case	("/goto"):
			case	("/warptopc"):
			case	("/itemN"):
			case	("/itemQ"):
			case	("/mapwarp"):
			case	("/nano"):
			case	("/nanoArr"):
			case	("/summon"):
			case	("/groupsummon"):
			case	("/summonshiny"):
			case	("/unsummon"):
			case	("/nanoskill"):
			case	("/mission"):
			case	("/task"):
			case	("/unstick_n"):
			case	("/unstick_i"):
			case	("/unstick_ui"):
			case	("/locate_i"):
			case	("/locate_ui"):
			case	("/locate_n"):
			case	("/teleport2me_n"):
			case	("/teleport2me_i"):
			case	("/teleport2me_ui"):
			case	("/teleportXYZ_i"):
			case	("/teleportXYZ_ui"):
			case	("/teleportXYZ_n"):
			case	("/teleportMapXYZ_i"):
			case	("/teleportMapXYZ_n"):
			case	("/teleportMapXYZ_ui"):
			case	("/teleport_i_i"):
			case	("/teleport_ui_ui"):
			case	("/teleport_i_n"):
			case	("/teleport_n_n"):
			case	("/kick_i"):
			case	("/kick_ui"):
			case	("/kick_n"):
			case	("/invisible"):
			case	("/invulnerable"):
			case	("/health"):
			case	("/batteryW"):
			case	("/batteryN"):
			case	("/fusionmatter"):
			case	("/taros"):
			case	("/gmmarker"):
			case	("/equipitem"):
			case	("/viewloc"):
			case	("/mute_i_on"):
			case	("/mute_i_off"):
			case	("/mute_ui_on"):
			case	("/mute_ui_off"):
			case	("/mute_n_on"):
			case	("/mute_n_off"):
			case	("/hideui"):
			case	("/viewcol"):
			case	("/shwarp"):
			case	("/viewid"):
			case	("/rateF"):
			case	("/rateT"):
			case	("/tasklog"):
				return true;
			}
			
			//나머지 처리를 위해 ChatServer에게 사용하지 않고 전달하여 처리합니다.
			if ( status.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
				return true;
		}
		
		return false;
	}
	
	//======================================
	//               레벨업 치트
	//======================================
	IEnumerator DoLevelUP ( int level )
	{
		// Coroutine: while mystatus.iLevel is below the target and below 36, it asks every half
		// second to set fusion matter to the maximum. It re-reads the level each round, and
		// nothing here raises it, so the loop ends only once the level changes elsewhere.
		while (mystatus.iLevel < level && mystatus.iLevel < 36)
		{
			Logger.Log("DoLevelUP");
			
			Status status = myuser.GetComponent ( typeof( Status ) ) as Status;
			
			sP_CL2FE_GM_REQ_PC_SET_VALUE packet = new sP_CL2FE_GM_REQ_PC_SET_VALUE();
				
			packet.iPC_ID 		= status.iID;
			packet.iSetValueType 	= (int)csDefines.CN_GM_SET_VALUE_TYPE__FUSION_MATTER;		// 변경하고자 하는 셋팅값 종류 	- eDEBUG_SET_VALUE_TYPE
			packet.iSetValue	= myowstatus. iMaxFusionMatter;
			
			cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_GM_REQ_PC_SET_VALUE))
					, (int)csDefines.P_CL2FE_GM_REQ_PC_SET_VALUE, packet); 

			yield return new WaitForSeconds(0.5f);
		}
		
		yield break;
	}
  
	#endregion
	
	#region	"워핑 관련 함수"
	public void WarpFail(int iErrCode)
	{
		// Codes 3 and 4 show message 215 naming the selected buddy, code 6 shows 219 with
		// m_iBuddyWarpCoolTime and 's', and any other code shows nothing.
		int iMsgIndex = 0;
		string szArg = "";
		
		if (iErrCode == 3 || iErrCode == 4)
		{
			if(pBuddyMngr.m_sBuddyList[iSendIndex].iNameCheckFlag == (int)FilterNameCheck.Off)
			{
				szArg = TextManager.GetStr("Player") +" "+ pBuddyMngr.m_sBuddyList[iSendIndex].iPCUID;
			}
			else
			{
				szArg = pBuddyMngr.m_sBuddyList[iSendIndex].szFirstName + " " + pBuddyMngr.m_sBuddyList[iSendIndex].szLastName;
			}
			
			iMsgIndex = 215;
		}
		else if (iErrCode == 6)
		{
			szArg = m_iBuddyWarpCoolTime.ToString() + "s";
			iMsgIndex = 219;
		}
		
		if(iMsgIndex > 0)
		{
			cnSystemMessageManager.SendSystemMessageBox(this.gameObject, iMsgIndex, "", "", new string[]{szArg});
		}
	}
	#endregion
	
	//
	// 스크롤
	//
	void Scroll(){
		if( bChatEnable == true){
			// The wheel value is clamped to ±1 and scaled to 75 px, and the offset moves against
			// it: a wheel value of 0.5 moves the list 37.5 px up.
			float fScrollSpeed = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel),-1f,1f) * 75.0f;
			
			// Scrolls the buddy list when the pointer was over it in the last GUI pass; otherwise
			// it scrolls the chat list.
			if ( SendFilter == TabName[(int)Tab.eBuddy]
				&& bBuddyBoxIn == true
				)
			{
				scrollpos2.y -= fScrollSpeed;
			}
			else
			{
				scrollpos.y -= fScrollSpeed;
			}
		}
	}
	
	#endregion
	
	//
	// 샤드워프, 캐릭터 선택으로
	//
	public void OnShardWarp ( int iShardNum )
	{
		Logger.Log ( "OnSharWarp : " + iShardNum );
		
		CnCharSelectionMode mode =
				  FindObjectOfType(typeof(CnCharSelectionMode)) as CnCharSelectionMode;
		
		// Acts only when a character-selection mode object exists. It clears the user, NPC, bus,
		// shiny and group managers, removes the player, resets music, disconnects and creates game
		// mode 1. It then frees the current map, sends element messages 8, 11 with the shard
		// number, and 13, and finally plays the selection mode.
		if ( mode != null )
		{
			//각 매니져 상태 정리
			cnEvent e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemovePlayer);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.RemoveAll);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			e[0] = 1;
			cnEvent.SendEvent(e);
			
			// The current map is freed before the new scene is loaded.
			JalvelorLoader.GabageCollect();				//현재 맵을 없앰
			Logger.Log("ShardWarp Gabage Collect");
			
			e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 11);
			e[0] = ((sbyte)iShardNum);
			cnEvent.SendEvent(e);
			
			e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 13);
			cnEvent.SendEvent(e);
			
			mode.Play();	//새 씬 불러오기
		}
	}
	#endregion
}
