/*
 * Draws a chat-side panel and runs its two cascading menus: a phrase menu built from the chat
 * table and a fixed emote list. The panel also has warp-away, leave-group and vehicle buttons.
 * Items in both menus form a tree through ParentID, and one Opened item per level chooses which
 * children the next column shows. DoCommonChat draws each of the three columns (levels -1, 0 and
 * 1). The Refresh methods measure the columns and set their heights, and the coroutines slide and
 * fade them, setting AnimatingGUI so that clicks are ignored while they run. Picking a leaf sends
 * "MenuChat" or "EmoteChat" through SendMessage and closes the menu. In macro chat, Update maps
 * number keys to the visible rows, and OnOwnGUI, which is not a Unity message name, draws only
 * when something calls it each GUI pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MenuChatScript : MonoBehaviour {
	/// <summary>
	/// When true, OnOwnGUI disables every panel button: warp, leave group, vehicle, menu chat and
	/// emote.
	/// </summary>
	public bool	bHold;
	public GUISkin ChatGUISkin;
	/// <summary>
	/// The leave-group button is enabled only while this is true and the panel itself is enabled.
	/// </summary>
	public bool bGroup;
	/// <summary>
	/// The phrase tree, rebuilt by InitChatMenuList. Roots have ParentID 0 and Level 0, and their
	/// children have Level 1 and ItemID = parent index * 100 + position.
	/// </summary>
	public List<MenuChatItem> MenuChatList;
	/// <summary>
	/// The emote tree, filled by InitEmoteList or InitLargeChatEmoteList: leaf roots plus one Dance
	/// container with five Level 1 children.
	/// </summary>
	public List<MenuChatItem> EmoteList;
	public GUIStyle ActiveItem;
	private int MenuChatButtonHeight = 24;	// the small style's row pitch: a button's 20 and the 4 the layout leaves between rows (a chosen value: no file gave it one)
	/// <summary>
	/// Top-left corners of the three columns. The slide coroutines write x, and RefreshListSize or
	/// RefreshEmoteListSize writes y.
	/// </summary>
	private Vector2 Level0ListPos;
	private Vector2 Level1ListPos;
	private Vector2 Level2ListPos;
	/// <summary>
	/// Width comes from the widest measured text and height from rows times MenuChatButtonHeight.
	/// An x of 0 means unmeasured, and DoMenuChat and DoEmote re-measure when they see it.
	/// </summary>
	public Vector2 Level0ListSize;
	public Vector2 Level1ListSize;
	public Vector2 Level2ListSize;
	public bool ShowMenuChat;
	public bool ShowEmotes;
	/// <summary>
	/// The panel's group rect and the anchor for the columns' vertical placement; a mouse-down
	/// inside it never closes an open menu.
	/// </summary>
	public Rect EmoteMenuPos;
	private float EmoteMenuAlpha;
	/// <summary>
	/// Alpha that GUI.color uses for each column while it is drawn; the Level1 and Level2
	/// coroutines fade their own.
	/// </summary>
	private float MenuChatLevel0Alpha;
	private float MenuChatLevel1Alpha;
	private float MenuChatLevel2Alpha;
	public bool Level1ListVisible;
	public bool Level2ListVisible;
	/// <summary>
	/// Each column coroutine sets this on start and clears it on finish. While it is set,
	/// DoCommonChat ignores row clicks and the click-outside checks leave the menus alone.
	/// </summary>
	public bool AnimatingGUI;
	/// <summary>
	/// Together with fSlideMenu &gt; 0 this selects the full panel branch of OnOwnGUI; when both
	/// are off, the menus are hidden at once.
	/// </summary>
	public bool bShow;
	/// <summary>
	/// While positive, the panel is drawn disabled and any open menu is cleared on every pass.
	/// </summary>
	public float fSlideMenu;
	/// <summary>
	/// Set by SetTransEmote; OnOwnGUI then draws only the phrase menu and its button.
	/// </summary>
	public bool bTransEmote;
	public Rect EmoteBoxRect;
	public Rect EmoteButtonRect;
	public Rect MChatButtonRect;
	public Rect VehicleButtonRect;
	public Rect RGroupButtonRect;
	public Rect AwayButtonRect;
	public Rect rectTradeBox;
	/// <summary>
	/// Base button width, read from MChatButtonRect in Start; the button of the menu being shown
	/// grows to this plus 10.
	/// </summary>
	public float MChatWidth;
	private cnMissionManager missionManager;
	private cnBuddySystemManager buddyManager;
	
	public string emote_String;
	public string menu_chat_butString;
	public string lvgroup_String;
	
	/// <summary>
	/// Found in Start. Its bNanoComMsg disables the panel, and its jalvelorName fills
	/// place-condition phrases.
	/// </summary>
	public cnGUINanocom		pNanocom;

	public bool	bHide;

	/// <summary>
	/// Number-key mode: Update reads keys, rows are prefixed with their number and the menu stays
	/// open on outside clicks.
	/// </summary>
	public bool bMacroChat;
	/// <summary>
	/// Added to every column rect's width, and its negative is set as the box style's right
	/// overflow; in the large style an opened row also gains this plus 7.
	/// </summary>
	public int overFlowModify;
	/// <summary>
	/// Extra width for the row being drawn, reset per row inside DoCommonChat.
	/// </summary>
	public int selMenuWidthModify;
	/// <summary>
	/// Icons for the first 16 large-style emotes, indexed by list position, so the array needs at
	/// least 16 slots before InitLargeChatEmoteList runs.
	/// </summary>
	public Texture[] emoteIcon;
	public int h;
	/// <summary>
	/// Box style picked by DoEmote or DoMenuChat just before they call DoCommonChat, which draws
	/// each column's area with it.
	/// </summary>
	private GUIStyle tempChatBoxStyle;
	public int x;

	/// <summary>
	/// Caches strings and managers, builds the emote list for the current chat style and starts the
	/// panel fade.
	/// </summary>
	void Start(){
		emote_String = TextManager.GetStr("EMOTE");
		menu_chat_butString = TextManager.GetStr("MENU CHAT");
		lvgroup_String = TextManager.GetStr("LEAVE GROUP");
		// The mission manager and the buddy manager are both taken from the same manager object.
		GameObject manager = GlobalManager.GetManager((int)cnEvent.ManagerType.Mission);
		missionManager = manager.GetComponent(typeof(cnMissionManager)) as cnMissionManager;

		buddyManager = manager.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;

		pNanocom = FindObjectOfType(typeof(cnGUINanocom)) as cnGUINanocom;

		// Captured before any coroutine changes the button widths, because every animation returns
		// the buttons to this base value.
		MChatWidth = MChatButtonRect.width;
		
		bShow = false;

		// The large style also loads the 16 emote icons; the row pitch is set to 18 only
		// afterwards, which does not affect anything already measured.
		if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
			InitLargeChatEmoteList();
		}
		else{
			InitEmoteList();
		}

		StartCoroutine(AnimateEmoteMenu(0.4f,true));

		if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
			InitLargeChatStyle();
		}
	}

	public void SetTransEmote(){
		bTransEmote = true;
	}
	
	/// <summary>
	/// Turning macro chat on from off closes any open items and opens the phrase menu's first
	/// column; turning it on again does nothing, and turning it off clears the menu.
	/// </summary>
	public void SetMacroChat(bool bFlag){
		if( bFlag ){
			if( false==bMacroChat ){
				// Set before ClearMenuChat and SwapMenuChatEmotes, so the coroutines they start
				// see macro chat and use 0 for the box width in their slide positions.
				bMacroChat = true;
				ClearMenuChat();
				SwapMenuChatEmotes(1);
			}
		}
		else{
			ClearMenuChat();
		}
		bMacroChat = bFlag;
	}
	
	void Update(){
		if( bMacroChat ){
			ShowMenuChat = true;
			// Keys map to the children of the relevant open item in list order. Child 1 is Alpha1,
			// child 10 is Alpha0, child 11 is Minus and child 12 is Plus; children past 12 get no
			// key.
			KeyCode[] KC_KeyPad = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5
				, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0, KeyCode.Minus, KeyCode.Plus };

			// The deepest open level wins. If a Level 1 item is open, only its children answer
			// keys, and this branch returns whether or not a key was pressed.
			MenuChatItem mci_L1 = MenuChatList.Find( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == 1); } );
			int key=0;
			if( mci_L1 != null ){
				foreach (MenuChatItem item in MenuChatList)
				{
					if (item.ParentID == mci_L1.ItemID)
					{
						// key counts only matching children, so it is the row's position among its
						// siblings, the same number DoCommonChat prints before the row in macro
						// chat.
						if(Input.GetKeyDown(KC_KeyPad[key])){
							SendMenuChat(item);	
							// Rebuilding the list also drops every Opened flag, so the next key
							// press starts again from the root items.
							InitChatMenuList();
							return;
						}
						else{
							key++;
							if(key >= 12)
								break;
						}
					}
				}
				return;
			}
			if(key > 0)
				return;

			key = 0;

			// With no Level 1 item open but a root opened, the keys choose among that root's
			// children. A container child opens the third column, and a leaf is sent.
			MenuChatItem mci_L2 = MenuChatList.Find( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == 0); } );
			if( mci_L2 != null && mci_L1 == null ){
				foreach (MenuChatItem item in MenuChatList)
				{
					if (item.ParentID == mci_L2.ItemID)
					{
						if(Input.GetKeyDown(KC_KeyPad[key])){
							if (item.IsContainer)
							{
								ToggleSelection(item.ItemID);
								RefreshListSize();
								StartCoroutine(AnimateMenuChatLevel2(0.4f,true));
								SoundUtil.ButtonSound();
								SoundUtil.Playsound("Click_WindowSlideOut");
							}
							else
							{
								SendMenuChat(item);
								InitChatMenuList();
								return;
							}
						}
						key++;
						if(key >= 12)
							break;
					}
				}
				return;
			}
			if(key > 0)
				return;
			
			key = 0;
			// With nothing open, the keys choose among the root items. A container root slides in
			// the second column.
			foreach (MenuChatItem item in MenuChatList)
			{
				if (item.ParentID == 0)
				{
					if(Input.GetKeyDown(KC_KeyPad[key])){
						if (item.IsContainer)
						{
							
							ToggleSelection(item.ItemID);
							RefreshListSize();
							StartCoroutine(AnimateMenuChatLevel1(0.4f,true));
							SoundUtil.ButtonSound();
							SoundUtil.Playsound("Click_WindowSlideOut");
						}
						else
						{
							SendMenuChat(item);
							InitChatMenuList();
							return;
						}
					}
					key++;
					if(key >= 12)
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Picks one of four layouts: macro chat, phrase menu only (bTransEmote), the full panel when
	/// shown or sliding, or hidden, which resets both menu flags.
	/// </summary>
	public void OnOwnGUI()
	{
		if( bHide )
			return;

		GUI.skin = ChatGUISkin;

		if (bMacroChat)
		{
			// Macro chat draws just the phrase menu, without the panel or its buttons.
			GUI.depth = 8;
			Rect EmoteMenuRect = EmoteMenuPos;
			if (ShowMenuChat)
			{
				DoMenuChat();
			}
		}
		else if(bTransEmote){
			GUI.depth = 8;
			Rect EmoteMenuRect = EmoteMenuPos;
			if (ShowMenuChat)
			{
				DoMenuChat();
			}

			// A group 155 px wide holds only the menu chat button; the large style adds 19 px.
			EmoteMenuRect.width = 155;
			if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
				EmoteMenuRect.width += 19;
			}

			GUI.BeginGroup(EmoteMenuRect);

			if (GUI.Button(MChatButtonRect, menu_chat_butString, ShowMenuChat ? "ButtonLock" : "Button"))
			{
				if( !ShowMenuChat ){

					cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.MenuChat);
					SwapMenuChatEmotes(1);
				}
			}

			GUI.EndGroup();
		}
		else if( bShow || fSlideMenu > 0f)
		{
			// A system popup, a slide in progress or a Nanocom message disables the whole panel
			// for this pass.
			if( cnSystemMessageManager.IsSysPopUp() || fSlideMenu>0f || pNanocom.bNanoComMsg )
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;	
			}
			// While the panel slides, open menus are cleared on every pass, each time starting the
			// three closing coroutines.
			if( fSlideMenu>0f ){
				if( ShowMenuChat ){
					ClearMenuChat();
				}
				if( ShowEmotes ){
					ClearEmote();
				}
			}

			Rect EmoteMenuRect = EmoteMenuPos;
			GUI.depth = 9;
			// The small style draws the columns before the button group and the large style after
			// it, so in the large style the columns are drawn over the panel.
			if( localized.chatWindowStyle==eChatWindowStyle.eSmall ){
				if (ShowMenuChat)
				{
					DoMenuChat();
				}
				if (ShowEmotes)
				{
					DoEmote();
				}
			}
			
			// 153 + 19 gives a 172 px group for both styles.
			EmoteMenuRect.width = 153;
			
			EmoteMenuRect.width += 19;
			
			// The pass-wide enabled state, restored after each button applies its own condition.
			bool bEnabled = GUI.enabled;
			
			// While the first-use hint is drawn, the whole panel and the large-style menus are
			// skipped.
			if( GameFrame.myGameFrame.guiFirstUse.bDrawHint==false )
			{
				GUI.BeginGroup(EmoteMenuRect);
				
				GUI.Box(EmoteBoxRect, "", "EmoteBox");
				
				// Warp away needs its cooldown finished, the panel enabled and no tutorial
				// running; bHold or a special animation on the player turns it off after that.
				GUI.enabled = !GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_WarpAway) && bEnabled!=false && cntutorialscript.bTutorial==false;

					if (bHold == true)
					{
						GUI.enabled = false;
					}
					// The User manager answers this event by putting the player's Transform in
					// slot 0.
					cnEvent vGetData = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
					cnEvent.SendEvent(vGetData);
					Transform t = (Transform)vGetData[0];
					cnAvatarAnimation aniCon = t.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
					if(aniCon.IsSpecialAnimation())
						GUI.enabled = false;

					if (GUI.Button(AwayButtonRect, TextManager.GetStr("WARP AWAY"), "RedButton"))
					{
						SendMessage("WarpAway");
					}

					GUI.enabled = bEnabled;
					
					// Leave group is enabled only inside a group, and never beyond the saved panel
					// state.
					GUI.enabled = bGroup == true ? bEnabled : false;
					if (bHold == true)
					{
						GUI.enabled = false;
					}
					
					if (GUI.Button(RGroupButtonRect, lvgroup_String,  "RedButton"))
					{
						SendMessage("LeaveGroup");
					}

					GUI.enabled = bEnabled;
					
					//check if vehicle hop button is supposed to be enabled
					Transform t1 = UserContainer.GetPlayer();
					cnOwnAvatarStatus ownStatus = t1.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
					cnAvatarAnimation anim = t1.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
					
					cnAvatarStatus status = t1.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
					// The vehicle button is enabled from the vehicle equip slot holding a value
					// above 0, then turned off by bHold.
					GUI.enabled = status.iEquipSlot[(int)csDefines.EQUIP_SLOT_VEHICLE] > 0;

					if (bHold == true)
					{
						GUI.enabled = false;
					}

					
					// These are TextManager keys; the button switches to the hop-off text while
					// the player's animation reports a vehicle above 0.
					string vehicleButtonString = "HOP ON VEHICLE";
					if (anim.iVehicle > 0)
						vehicleButtonString = "HOP OFF VEHICLE";
					
					if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
						if( ShowMenuChat || ShowEmotes ){
							// In the large style with a menu open, the vehicle control is a plain
							// label while no column is animating and a clickable button only
							// during an animation.
							if( AnimatingGUI==false ){
								GUI.Label(VehicleButtonRect, TextManager.GetStr(vehicleButtonString), "BlueButton");
							}
							else{
								if( GUI.Button(VehicleButtonRect, TextManager.GetStr(vehicleButtonString), "BlueButton") )
								{
									SendMessage("OnVehicle");
								}
							}
						}
						else{
							if( GUI.Button(VehicleButtonRect, TextManager.GetStr(vehicleButtonString), "BlueButton") )
							{
								SendMessage("OnVehicle");
							}
						}
					}
					else{
						if( GUI.Button(VehicleButtonRect, TextManager.GetStr(vehicleButtonString), "BlueButton") )
						{
							SendMessage("OnVehicle");
						}
					}
					
					
					// The menu chat and emote toggle buttons exist only in the small style, and
					// pressing the one already shown does nothing.
					if( localized.chatWindowStyle==eChatWindowStyle.eSmall ){
						GUI.enabled = bEnabled;
						if (bHold == true)
						{
							GUI.enabled = false;
						}
						if (GUI.Button(MChatButtonRect, menu_chat_butString, ShowMenuChat ? "ButtonLock" : "Button"))
						{
							if( !ShowMenuChat ){
								cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.MenuChat);
								// 1 selects the phrase menu; any other value, as the 0 below,
								// selects emotes.
								SwapMenuChatEmotes(1);
								SoundUtil.ButtonSound();
								SoundUtil.Playsound("Click_WindowSlideOut");
							}
						}
						if (bHold == true)
						{
							GUI.enabled = false;
						}
						if (GUI.Button(EmoteButtonRect, emote_String, ShowEmotes ? "ButtonLock" : "Button"))
						{	
							if( !ShowEmotes ){
								cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.Emote);
								SwapMenuChatEmotes(0);
								SoundUtil.ButtonSound();
								SoundUtil.Playsound("Click_WindowSlideOut");
							}
						}
					}
				
				GUI.EndGroup();
				// Restores the saved state so the large-style columns drawn next are not left
				// disabled by the vehicle rule.
				GUI.enabled = bEnabled;
				
				if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
					if (ShowMenuChat)
					{
						DoMenuChat();
						// The lock badge under the shown menu sits at fixed screen coordinates, 10
						// or 45 px across at a height of 611.
						Rect MenuChatLockRect = new Rect(10, 611, 37, 18);
						GUI.Label(MenuChatLockRect, "", "MenuChatLock");
					}
					if (ShowEmotes)
					{
						DoEmote();
						Rect EmoteMenuLockRect = new Rect(45, 611, 37, 18);
						GUI.Label(EmoteMenuLockRect, "", "EmoteChatLock");
					}
				}
			}
		}
		else
		{
			// Hiding the panel drops both menus at once, without closing animations or clearing
			// Opened flags.
			ShowEmotes = false;
			ShowMenuChat = false;
		}
	}

	public void SwapMenuChatEmotes(int mMenuToShow)
	{
		// Zero widths make the next DoMenuChat or DoEmote pass re-measure the columns before they
		// are used.
		Level0ListSize.x = 0;
		Level1ListSize.x = 0;
		Level2ListSize.x = 0;
		if (mMenuToShow == 1)
		{
			// Opened flags on both lists are cleared without animation before the other menu takes
			// over.
			if (ShowMenuChat)
				CloseMenuChat();
			if (ShowEmotes)
				CloseEmote();
			ShowMenuChat = true;
			ShowEmotes = false;
			Logger.Log("Start MChat");
			// The phrase list is rebuilt from the chat table each time the menu opens, so
			// condition texts such as place and mission names are current.
			InitChatMenuList();
			StartCoroutine(AnimateMenuChatLevel0(0.4f,true));
			
		}
		else
		{
			if (ShowMenuChat)
				CloseMenuChat();
			if (ShowEmotes)
				CloseEmote();

			ShowEmotes = true;
			ShowMenuChat = false;
			Logger.Log("Start Emote");
			StartCoroutine(AnimateMenuChatLevel0(0.4f,true));
		}
	}
	
	void ClearMenuChat()
	{
		// Closes every item, then starts all three closing slides. The first column's closing
		// slide clears ShowMenuChat and ShowEmotes at its end, so the menu disappears after 0.3 s
		// and not at once.
		foreach (MenuChatItem item in MenuChatList)
		{
			item.Opened = false;
		}
		
		StartCoroutine(AnimateMenuChatLevel0(0.3f,false)); 
		StartCoroutine(AnimateMenuChatLevel1(0.3f,false));
		StartCoroutine(AnimateMenuChatLevel2(0.3f,false));
	}

	void ClearEmote()
	{
		foreach (MenuChatItem item in EmoteList)
		{
			item.Opened = false;
		}
	
		StartCoroutine(AnimateMenuChatLevel0(0.3f,false)); 
		StartCoroutine(AnimateMenuChatLevel1(0.3f,false));
		StartCoroutine(AnimateMenuChatLevel2(0.3f,false));
	}
	
	void SendMenuChat(MenuChatItem mMenuChatItem)
	{
		cnEvent cmEvent = new cnEvent();
		// Slot 0 carries the phrase text and slot 1 its linked emote number, so a phrase can also
		// play an animation.
		cmEvent[0] = mMenuChatItem.ItemText;
		cmEvent[1] = mMenuChatItem.iEmoteID;
		// Unity's SendMessage calls MenuChat on every component of this GameObject that defines
		// it.
		SendMessage("MenuChat", cmEvent);
		SoundUtil.ButtonSound();
	}
	
	void SendEmote(MenuChatItem mMenuChatItem)
	{
		// Emotes send only their state number, as a plain int.
		SendMessage("EmoteChat", mMenuChatItem.iEmoteID);
		SoundUtil.ButtonSound();
	}
	
	// GUI part
	
	public void DoCommonChat(Rect areaRect, int level)
	{
			// Draws one column. Level -1 lists the roots, 0 the children of the opened Level 0
			// item, and 1 the children of the opened Level 1 item. The small style takes each
			// column's measured width, and the large style the area width minus 20.
			int menuNum = 1;
			float chatWidth = 0;
		
			if( localized.chatWindowStyle==eChatWindowStyle.eSmall ){
				if (level == 1)
					chatWidth = Level2ListSize.x;
				else if (level == 0)
					chatWidth = Level1ListSize.x;
				else
					chatWidth = Level0ListSize.x;
			
			}
			else{
				chatWidth = (areaRect.width - 20);	
			}

			bool Active = false;

			bool isChild = false;

			// The opened item one level up decides which rows this column shows; while emotes are
			// shown, the emote list is searched instead.
			MenuChatItem mci_ActiveLVL = MenuChatList.Find( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == level); } );
			
			if( ShowEmotes ){
				mci_ActiveLVL = EmoteList.Find( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == level); } );
			}
			
			// The root column is always drawn, and deeper columns only while their parent level
			// has an opened item.
			if (level < 0)
				Active = true;
			else
				Active = (mci_ActiveLVL != null);
		
			bool menuItemOpened = false;
			GUIStyle buttonStyle;
			
			if (Active)
			{
				Rect rectDoCommonChat = new Rect(areaRect.x, areaRect.y, areaRect.width, areaRect.height);
				GUILayout.BeginArea(rectDoCommonChat, "", tempChatBoxStyle);
				if( ShowMenuChat || ShowEmotes ){
					// The loop walks whichever list is shown; with neither shown, the area is
					// drawn empty.
					for (int mciIndex=0; (ShowMenuChat && mciIndex < MenuChatList.Count) || (ShowEmotes && mciIndex < EmoteList.Count); mciIndex++)
					{
						MenuChatItem item = ShowMenuChat ? MenuChatList[mciIndex] : EmoteList[mciIndex];
						if(level<0)
							isChild = (item.ParentID == 0);
						else
							isChild = (item.ParentID == mci_ActiveLVL.ItemID);

						if (isChild == true)
						{
							// The large style marks the opened row with ChatLock2 and widens it by
							// overFlowModify + 7, so it reaches into the next column.
							if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
								if( level < 1 ){
									buttonStyle = GUI.skin.GetStyle("ChatButton");
									buttonStyle = item.Opened ? GUI.skin.GetStyle("ChatLock2") : buttonStyle;
								}
								else{
									buttonStyle = item.Opened ? GUI.skin.GetStyle("ChatLock2") : GUI.skin.GetStyle("ChatButton");
								}

								if( item.Opened ){
									selMenuWidthModify = overFlowModify+7;
								}
								else{
									selMenuWidthModify = 0;
								}
							}
							else{
								// The small style gives containers in the first two columns a
								// NextChatButton look and marks the opened one with ChatLock.
								if( level < 1 ){
										buttonStyle = item.IsContainer ? GUI.skin.GetStyle("NextChatButton") : GUI.skin.GetStyle("ChatButton");

									buttonStyle = item.Opened ? GUI.skin.GetStyle("ChatLock") : buttonStyle;
								}
								else{
									buttonStyle = item.Opened ? GUI.skin.GetStyle("ChatLock") : GUI.skin.GetStyle("ChatButton");
								}
								selMenuWidthModify = 0;
							}



							string chatStr = item.ItemText;
							if( bMacroChat ){
								// In macro chat each row is numbered by its place among the drawn
								// rows, the same order Update uses for keys: the third row reads
								// "3. ...".
								chatStr = menuNum.ToString() + ". "+item.ItemText;
							}

							// Only root rows can be locked open; in deeper columns menuItemOpened
							// stays false, so an opened second-column row can still be clicked.
							if( level < 0 ){
								menuItemOpened = item.Opened;

								if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
									if( ShowEmotes && mciIndex < emoteIcon.Length+1 ){
										// Large emote roots are indented by four spaces, leaving
										// room for the icon drawn over them below.
										chatStr = "    "+chatStr;
									}
									if (item.IsContainer)
									{
										chatStr += "...";
									}
								}
							}
							else{
								menuItemOpened = false;
							}

							// The button is always drawn so the layout keeps its place, but a
							// click counts only when no column is animating and the row is not
							// locked open.
							if (GUILayout.Button(chatStr, buttonStyle, GUILayout.Width(chatWidth+selMenuWidthModify)) && !AnimatingGUI && !menuItemOpened)
							{
								// Containers in the first two columns open: a root slides in
								// column two and a second-column container slides in column three.
								// Leaves at any level are sent, and the menu closes.
								if( level <= 0 ){
									if (item.IsContainer)
									{
	
										ToggleSelection(item.ItemID); //Opens and Closes the MChat L2 menu
										if( ShowMenuChat ){
											// The shown list is re-measured before the slide
											// starts, because the slide coroutines read the new
											// sizes for their positions.
											RefreshListSize();
										}
										else if( ShowEmotes ){
											RefreshEmoteListSize();
										}
										
										if( level==0 ){
											StartCoroutine(AnimateMenuChatLevel2(0.4f,true));
										}
										else if( level==-1 ){
											StartCoroutine(AnimateMenuChatLevel1(0.4f,true));
										}
										
										SoundUtil.ButtonSound();
										SoundUtil.Playsound("Click_WindowSlideOut");
									}
									else
									{
										if( ShowMenuChat ){
											SendMenuChat(item);
											ClearMenuChat();
										}
										else if( ShowEmotes ){
											SendEmote(item);
											ClearEmote();
										}
										
									}
								}
								else{
									if( ShowMenuChat ){
										SendMenuChat(item);
										ClearMenuChat();
									}
									else if( ShowEmotes ){
										SendEmote(item);
										ClearEmote();
									}
								}
							}
							// Counted after the button, so below menuNum - 2 is the row's
							// zero-based index. For the third row menuNum is already 4, giving (4
							// - 2) * 18 = 36 px down.
							menuNum++; //to keep track of the current menu number
							

							if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){

								if( level<0 && ShowEmotes && mciIndex < emoteIcon.Length && null!=emoteIcon[mciIndex] ){
									// The icon is centred in a 26 px slot starting at 3: a 20 px
									// icon lands at x = 6, and for the third row at y = 6 + 36 =
									// 42.
									Rect emoteIconRect = new Rect( 3+((26-emoteIcon[mciIndex].width)/2), 6+(menuNum-2)*18, emoteIcon[mciIndex].width, emoteIcon[mciIndex].height);
									GUI.Label(emoteIconRect, emoteIcon[mciIndex]);
								}
								if( item.IsContainer && !menuItemOpened ){
									// The arrow sits 25 px in from the column's right edge, 3 px
									// above the icon line, and only on containers that are not
									// locked open.
									Rect arrowRect = new Rect( areaRect.width-25, 3+(menuNum-2)*18, 8, 14);
									GUI.Label(arrowRect, "", "nextArrow");
								}
							}
						}
					}
					
					
				}

				GUILayout.EndArea();
			}
	}
	
	/// <summary>
	/// Draws the emote columns deepest first so the root column is drawn last and over the others,
	/// then closes the menu on a mouse-down outside it.
	/// </summary>
	public void DoEmote()
	{
		if( GameFrame.myGameFrame.guiFirstUse.bDrawHint==true )
			return;

		int toppos = 0;
		int rightOffset = 0;
		int bottomOffset = 0;

		if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
			// The large style moves the columns 164 px down with a 6 px taller box and adds 28 px
			// of width; the small style adds only 8 px.
			toppos = 164;
			rightOffset = 28;
			bottomOffset = 6;
			tempChatBoxStyle = GUI.skin.GetStyle("newEmoteMenuBox");
			tempChatBoxStyle.overflow.right = -overFlowModify;

		}
		else{
			rightOffset = 8;
			bottomOffset = 0;
			tempChatBoxStyle = GUI.skin.GetStyle("chatBox");
			tempChatBoxStyle.overflow.right = -overFlowModify;
		}

		Color CurCol;

		CurCol = new Color(1,1,1,MenuChatLevel2Alpha);
		GUI.color = CurCol;
		DoCommonChat(new Rect(Level2ListPos.x, Level2ListPos.y+toppos-bottomOffset, Level2ListSize.x+rightOffset+overFlowModify, Level2ListSize.y+bottomOffset),1);

		CurCol = new Color(1,1,1,MenuChatLevel1Alpha);
		GUI.color = CurCol;
		// The second emote column is placed 50 px lower than its measured y, an offset the phrase
		// menu does not use.
		DoCommonChat(new Rect(Level1ListPos.x, Level1ListPos.y+toppos-bottomOffset+50, Level1ListSize.x+rightOffset+overFlowModify, Level1ListSize.y+bottomOffset),0);

		CurCol = new Color(1,1,1,MenuChatLevel0Alpha);
		GUI.color = CurCol;
		DoCommonChat(new Rect(Level0ListPos.x, Level0ListPos.y+toppos-bottomOffset, Level0ListSize.x+rightOffset+overFlowModify, Level0ListSize.y+bottomOffset),-1);
		
		// A width of 0 means SwapMenuChatEmotes just reset the sizes, so the columns are measured
		// now for the next pass.
		if (Level0ListSize.x == 0)
			RefreshEmoteListSize();


		if (Event.current.type == EventType.MouseDown)
		{
			// The hit test uses the measured rects without the style offsets, and the deeper
			// columns count only while an item is open at their parent level.
			Rect Level0Rect = new Rect(Level0ListPos.x, Level0ListPos.y, Level0ListSize.x, Level0ListSize.y);
			Rect Level1Rect = new Rect(Level1ListPos.x, Level1ListPos.y, Level1ListSize.x, Level1ListSize.y);
			Rect Level2Rect = new Rect(Level2ListPos.x, Level2ListPos.y, Level2ListSize.x, Level2ListSize.y);
			MenuChatItem L1MenuItem = EmoteList.Find( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == 0); } );
			MenuChatItem L2MenuItem = EmoteList.Find( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == 1); } );
			
			bool CloseMenu = true;
			if (EmoteMenuPos.Contains(Event.current.mousePosition))
			{
				CloseMenu = false;
			}
			if (Level0Rect.Contains(Event.current.mousePosition))
			{
				CloseMenu = false;
			}
			
			if (Level1Rect.Contains(Event.current.mousePosition) && L1MenuItem != null)
			{
				CloseMenu = false;
			}
			
			if (Level2Rect.Contains(Event.current.mousePosition) && L2MenuItem != null)
			{
				CloseMenu = false;
			}

			// The menu stays open while a column is animating, so a click that starts a slide does
			// not close the menu it opens.
			if( CloseMenu && false==AnimatingGUI ){
				ClearEmote();
			}
		}
	}
	
	/// <summary>
	/// Draws the phrase menu's three columns the way DoEmote draws the emote columns. A click
	/// outside the panel and the open columns closes it, except in macro chat, which keeps it open.
	/// </summary>
	public void DoMenuChat()
	{
		if( GameFrame.myGameFrame.guiFirstUse.bDrawHint==true )
			return;

		// Small-style defaults: no vertical shift and 8 px extra width.
		int toppos = 0;
		int rightOffset = 8;
		int bottomOffset = 0;

		if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
			toppos = 164;
			rightOffset = 28;
			bottomOffset = 6;
			tempChatBoxStyle = GUI.skin.GetStyle("newEmoteMenuBox");
		}
		else{
			tempChatBoxStyle = GUI.skin.GetStyle("chatBox");
		}
		// The box style's right overflow is pulled in by overFlowModify while the rect widths grow
		// by the same amount.
		tempChatBoxStyle.overflow.right = -overFlowModify;

		GUI.color = new Color(1,1,1,MenuChatLevel2Alpha);
		DoCommonChat(new Rect(Level2ListPos.x, Level2ListPos.y+toppos-bottomOffset, Level2ListSize.x+rightOffset+overFlowModify, Level2ListSize.y+bottomOffset),1);
		GUI.color = new Color(1,1,1,MenuChatLevel1Alpha);
		DoCommonChat(new Rect(Level1ListPos.x, Level1ListPos.y+toppos-bottomOffset, Level1ListSize.x+rightOffset+overFlowModify, Level1ListSize.y+bottomOffset),0);
		GUI.color = new Color(1,1,1,MenuChatLevel0Alpha);
		DoCommonChat(new Rect(Level0ListPos.x, Level0ListPos.y+toppos-bottomOffset, Level0ListSize.x+rightOffset+overFlowModify, Level0ListSize.y+bottomOffset),-1);
		// Resets the tint so that GUI drawn after the menu is not faded with the root column.
		GUI.color = Color.white;

		if (Level0ListSize.x == 0)
			RefreshListSize();

		if (Event.current.type == EventType.MouseDown && !bMacroChat)
		{
			Vector2 pos = Event.current.mousePosition;
			bool CloseMenu = !EmoteMenuPos.Contains(pos)
				&& !new Rect(Level0ListPos.x, Level0ListPos.y, Level0ListSize.x, Level0ListSize.y).Contains(pos)
				&& !(new Rect(Level1ListPos.x, Level1ListPos.y, Level1ListSize.x, Level1ListSize.y).Contains(pos) && MenuChatList.Exists( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == 0); } ))
				&& !(new Rect(Level2ListPos.x, Level2ListPos.y, Level2ListSize.x, Level2ListSize.y).Contains(pos) && MenuChatList.Exists( delegate( MenuChatItem mMCI ) { return (mMCI.Opened && mMCI.Level == 1); } ));
			if( CloseMenu && false==AnimatingGUI ){
				ClearMenuChat();
			}
		}
	}

	/// <summary>
	/// Fades the emote panel in (or out) over mTime seconds, as the column slides fade theirs.
	/// </summary>
	IEnumerator AnimateEmoteMenu(float mTime, bool mVisible)
	{
		float t = 0.0f;
		while (t < mTime)
		{
			// t / mTime runs from 0 toward 1; the loop ends before it reaches 1, so the final
			// assignment snaps the alpha to its end value.
			EmoteMenuAlpha = Mathf.Lerp(mVisible ? 0f : 1f, mVisible ? 1f : 0f, t/mTime);
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		EmoteMenuAlpha = mVisible ? 1f : 0f;
	}

	/// <summary>
	/// The large chat style lays its menu rows 18 px apart (DoCommonChat puts the emote icons and
	/// the arrows on that pitch), so the columns are measured with that row height.
	/// </summary>
	void InitLargeChatStyle()
	{
		MenuChatButtonHeight = 18;
	}

	/// <summary>
	/// Slides the root column between x = 0 and its open position and widens the shown menu's
	/// button by 10 px. Closing also clears both menu flags at the end, which is what finally hides
	/// a cleared menu.
	/// </summary>
	IEnumerator AnimateMenuChatLevel0(float mTime, bool mVisible)
	{
		AnimatingGUI = true;
		float t = 0.0f;
		
		float mGUIWidth = EmoteBoxRect.width;
		// In macro chat there is no panel box, so the column opens at EmoteMenuPos.x instead of
		// beside the box.
		if( bMacroChat ){
			mGUIWidth = 0;
		}
		
		float MChatGUIPosStart;
		float MChatGUIPosEnd;
		
		// The large style uses fixed targets: 40 for phrases and 72 for emotes. The small style
		// opens beside the box: with EmoteMenuPos.x = 10 and a 150 px box, the column slides from
		// 0 to 160.
		if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
			if (ShowMenuChat)
			{
				MChatGUIPosStart = mVisible ? 0 : 40;
				MChatGUIPosEnd = mVisible ? 40 : 0;
			}
			else
			{
				MChatGUIPosStart = mVisible ? 0 : 72;
				MChatGUIPosEnd = mVisible ? 72 : 0;
			}
		}
		else{
			MChatGUIPosStart = mVisible ? 0f : EmoteMenuPos.x+mGUIWidth;
			MChatGUIPosEnd = mVisible ? EmoteMenuPos.x+mGUIWidth : 0f;
		}
		
		bool EmoteButtonWide = false;
		bool MChatButtonWide = false;
		// When opening, the other menu's button is narrowed back only if an earlier animation had
		// widened it past the base width.
		if (mVisible)
		{
			if (EmoteButtonRect.width > MChatWidth)
				EmoteButtonWide = true;
			if (MChatButtonRect.width > MChatWidth)
				MChatButtonWide = true;
		}
		
		while (t < mTime)
		{
			if (mVisible) 
			{
				Level0ListPos.x = Mathfx.Berp(MChatGUIPosStart, MChatGUIPosEnd, t/mTime);
				if (ShowMenuChat)
				{
					MChatButtonRect.width = Mathfx.Lerp(MChatWidth, MChatWidth+10, t/mTime);
					if (EmoteButtonWide)
						EmoteButtonRect.width = Mathfx.Lerp(MChatWidth+10, MChatWidth, t/mTime);
				}
				else if (ShowEmotes)
				{
					EmoteButtonRect.width = Mathfx.Lerp(MChatWidth, MChatWidth+10, t/mTime);
					if (MChatButtonWide)
						MChatButtonRect.width = Mathfx.Lerp(MChatWidth+10, MChatWidth, t/mTime);
				}
			}
			else 
			{
				Level0ListPos.x =  Mathfx.Lerp(MChatGUIPosStart, MChatGUIPosEnd, t/mTime);
				if (ShowMenuChat)
				{
					MChatButtonRect.width = Mathfx.Lerp(MChatWidth+10, MChatWidth, t/mTime);
				}
				else if (ShowEmotes)
				{
					EmoteButtonRect.width = Mathfx.Lerp(MChatWidth+10, MChatWidth, t/mTime);
				}
			}
			
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
			
		}
		
		// Snaps to the end values because the loop stops short of t = mTime.
		if (mVisible == false)
		{
			Level0ListPos.x = MChatGUIPosEnd;
			
			ShowMenuChat = false;
			ShowEmotes = false;
			EmoteButtonRect.width = MChatWidth;
			MChatButtonRect.width = MChatWidth;
		}
		else
		{
			Level0ListPos.x = MChatGUIPosEnd;
			if (ShowMenuChat)
			{
				EmoteButtonRect.width = MChatWidth;
				MChatButtonRect.width = MChatWidth+10;
			}
			else if (ShowEmotes)
			{
				EmoteButtonRect.width = MChatWidth+10;
				MChatButtonRect.width = MChatWidth;
			}
			
		}
		
		AnimatingGUI = false;
	}


	/// <summary>
	/// Slides the second column out from the first column's right edge and fades it in, or reverses
	/// both. Level1ListVisible is set only at the end.
	/// </summary>
	IEnumerator AnimateMenuChatLevel1(float mTime, bool mVisible)
	{
		float mGUIWidth = EmoteBoxRect.width;
		if( bMacroChat ){
			mGUIWidth = 0;
		}

		AnimatingGUI = true;
		float t = 0.0f;

		float MChatGUIPosStart;
		float MChatGUIPosEnd;
		
		// Large phrase menu: x goes from 60 to 60 plus the root width. Large emote menu: opening
		// goes from 5 to 95 plus the root width, and closing ends at 95.
		if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
			if (ShowMenuChat)
			{
				MChatGUIPosStart = mVisible ? 60 : 60+Level0ListSize.x;
				MChatGUIPosEnd = mVisible ? 60+Level0ListSize.x : 60;
			}
			else
			{
				MChatGUIPosStart = mVisible ? 5 : 95+Level0ListSize.x;
				MChatGUIPosEnd = mVisible ? 95+Level0ListSize.x : 95;
			}
		}
		else
		{
			// The small style opens from the box edge to the box edge plus the root column width,
			// and closes toward 0.
			MChatGUIPosStart = mVisible ? EmoteMenuPos.x+mGUIWidth : EmoteMenuPos.x+mGUIWidth+Level0ListSize.x;
			MChatGUIPosEnd = mVisible ? EmoteMenuPos.x+mGUIWidth+Level0ListSize.x : 0f;
		}
		
		float ActiveAlpha = 0f;
		float EndAlpha = 0f;
		
		if (mVisible)
		{
			ActiveAlpha = 0.0f;
			EndAlpha = 1;
		}
		else
		{
			ActiveAlpha = 1f;
			EndAlpha = 0;
		}
		
		while (t < mTime)
		{
			if (mVisible) 
			{
				Level1ListPos.x = Mathfx.Berp(MChatGUIPosStart, MChatGUIPosEnd, t/mTime);
			}
			else 
			{
				Level1ListPos.x = Mathfx.Lerp(MChatGUIPosStart, MChatGUIPosEnd, t/mTime);
			}
			
			MenuChatLevel1Alpha = Mathf.Lerp(ActiveAlpha, EndAlpha, t/mTime);
			
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		Level1ListVisible = mVisible;
		AnimatingGUI = false;
	}
	
	/// <summary>
	/// Slides the third column past the first two columns' combined width and fades it in, or
	/// reverses both; Level2ListVisible is set at the end.
	/// </summary>
	IEnumerator AnimateMenuChatLevel2(float mTime, bool mVisible)
	{
		AnimatingGUI = true;
		float t = 0.0f;

		float mGUIWidth = EmoteBoxRect.width;
		if( bMacroChat ){
			mGUIWidth = 0;
		}

		float MChatGUIPosStart;
		float MChatGUIPosEnd;
		
		// Large style: the open position is 60 (phrases) or 95 (emotes) plus the root and
		// second-column widths, and closing returns to that base.
		if( localized.chatWindowStyle==eChatWindowStyle.eLarge ){
			if (ShowMenuChat)
			{
				MChatGUIPosStart = mVisible ? 60 : 60+Level0ListSize.x+Level1ListSize.x;
				MChatGUIPosEnd = mVisible ? 60+Level0ListSize.x+Level1ListSize.x : 60;
			}
			else
			{
				MChatGUIPosStart = mVisible ? 95 : 95+Level0ListSize.x+Level1ListSize.x;
				MChatGUIPosEnd = mVisible ? 95+Level0ListSize.x+Level1ListSize.x : 95;
			}
		}
		else
		{
			MChatGUIPosStart = mVisible ? EmoteMenuPos.x+mGUIWidth+Level0ListSize.x : EmoteMenuPos.x+mGUIWidth+Level0ListSize.x+Level1ListSize.x;
			MChatGUIPosEnd = mVisible ? EmoteMenuPos.x+mGUIWidth+Level0ListSize.x+Level1ListSize.x : 0f;
		}
		
		float ActiveAlpha = 0f;
		float EndAlpha = 0f;
		
		if (mVisible)
		{
			ActiveAlpha = 0.0f;
			EndAlpha = 1;
		}
		else
		{
			ActiveAlpha = 1f;
			EndAlpha = 0;
		}
		
		while (t < mTime)
		{
			
			if (mVisible) 
			{
				Level2ListPos.x = Mathfx.Berp(MChatGUIPosStart, MChatGUIPosEnd, t/mTime);
			}
			else 
			{
				Level2ListPos.x = Mathfx.Lerp(MChatGUIPosStart, MChatGUIPosEnd, t/mTime);
			}
			
			MenuChatLevel2Alpha = Mathf.Lerp(ActiveAlpha, EndAlpha, t/mTime);
			
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		Level2ListVisible = mVisible;
		AnimatingGUI = false;
	}
		
	/// <summary>
	/// Marks one item opened after closing the opened item at its level and every deeper item, so
	/// each level keeps one selection. The ID must exist in the shown list, because Find's result
	/// is used without a check.
	/// </summary>
	void ToggleSelection(int mChatMenuItemID){
		if (ShowMenuChat)
		{
			MenuChatItem mci_ActiveLVL = MenuChatList.Find( delegate( MenuChatItem MItem ) { return (MItem.ItemID == mChatMenuItemID); } );

			CloseMenuChat(mChatMenuItemID, mci_ActiveLVL.Level);
			mci_ActiveLVL.Opened = true;
			Logger.Log(mci_ActiveLVL.Level.ToString());
		}
		else if (ShowEmotes)
		{
			MenuChatItem mci_ActiveLVL = EmoteList.Find( delegate( MenuChatItem MItem ) { return (MItem.ItemID == mChatMenuItemID); } );
			CloseEmote(mChatMenuItemID, mci_ActiveLVL.Level);
			mci_ActiveLVL.Opened = true;
			Logger.Log(mci_ActiveLVL.Level.ToString());
		}
		
	}
		
	void CloseMenuChat(int mChatMenuItemID, int mLevel)
	{
		// Only the first opened item at mLevel is found; ToggleSelection keeps at most one per
		// level, so that one is enough.
		MenuChatItem CurrentMenuChat = MenuChatList.Find( delegate( MenuChatItem MItem ) { return (MItem.Opened && MItem.Level == mLevel); } );
		if (CurrentMenuChat != null)
			CurrentMenuChat.Opened = false;
		
		// Every item below the level is closed as well, so switching a root also closes any
		// third-column selection.
		foreach (MenuChatItem item in MenuChatList)
		{
			if (item.Level > mLevel)
				item.Opened = false;
		}
	}
	
	void CloseMenuChat()
	{
		
		foreach (MenuChatItem item in MenuChatList)
		{
			item.Opened = false;
		}
	}
	
	void CloseEmote()
	{
	
		foreach (MenuChatItem item in EmoteList)
		{
			item.Opened = false;
		}
	}
	
	void CloseEmote(int mChatMenuItemID, int mLevel)
	{
		MenuChatItem CurrentMenuChat = EmoteList.Find( delegate( MenuChatItem MItem ) { return (MItem.Opened && MItem.Level == mLevel); } );
		if (CurrentMenuChat != null)
			CurrentMenuChat.Opened = false;
		
		foreach (MenuChatItem item in EmoteList)
		{
			if (item.Level > mLevel)
				item.Opened = false;
		}
	}
	
	/// <summary>
	/// Measures the emote columns with the current skin's button style. Each column's width is its
	/// widest text plus 20 and its height is rows times MenuChatButtonHeight, counting only the
	/// children of opened items. The columns' y values are then set.
	/// </summary>
	void RefreshEmoteListSize()
	{
		GUIStyle MenuChatStyle = new GUIStyle(GUI.skin.button);
		
		Level0ListSize.y = 0;
		Level1ListSize.y = 0;
		Level2ListSize.y = 0;
		Level0ListSize.x = 0;
		Level1ListSize.x = 0;
		Level2ListSize.x = 0;
		int L0Button = 0;
		int L1Button = 0;
		int L1ButtonOpen = 0;
		int L2ButtonOpen = 0;
		foreach (MenuChatItem item in EmoteList)
		{
			if (item.ParentID == 0)
			{
				Vector2 textSize;
				textSize = MenuChatStyle.CalcSize(new GUIContent(item.ItemText));
				if (textSize.x+20 > Level0ListSize.x)
					Level0ListSize.x = textSize.x+20;
				// With 16 emote roots this gives 16 * 24 = 384 px in the small style, or 16 * 18 =
				// 288 after InitLargeChatStyle.
				Level0ListSize.y += MenuChatButtonHeight;
				if (item.Opened)
				{
					foreach (MenuChatItem child in EmoteList)
					{
						if ( child.ParentID == item.ItemID)
						{
							textSize = MenuChatStyle.CalcSize(new GUIContent(child.ItemText));
							if (textSize.x+20 > Level1ListSize.x)
								Level1ListSize.x = textSize.x+20;
							Level1ListSize.y += MenuChatButtonHeight;
							if (child.Opened)
							{
								// Both open indices record the opened item's position among its
								// siblings; L1ButtonOpen is rewritten after the child loop with
								// the same value.
								L1ButtonOpen = L0Button;
								foreach (MenuChatItem Subchild in MenuChatList)
								{
									if (Subchild.ParentID == child.ItemID)
									{
										textSize = MenuChatStyle.CalcSize(new GUIContent(Subchild.ItemText));
										if (textSize.x+20 > Level2ListSize.x)
											Level2ListSize.x = textSize.x+20;
										Level2ListSize.y += MenuChatButtonHeight;
									}
								}
								L2ButtonOpen = L1Button;
								Logger.Log("L2Button is: " + L2ButtonOpen);
							}
							L1Button++;
						}
					}
					L1ButtonOpen = L0Button;
					Logger.Log("L1Button is: " + L1ButtonOpen);
				}
				L0Button++;
			}
			
		}
		
		// Every column gets at least 30 px, even when it is empty.
		Level0ListSize.x = Mathf.Max(30, Level0ListSize.x);
		Level1ListSize.x = Mathf.Max(30, Level1ListSize.x);
		Level2ListSize.x = Mathf.Max(30, Level2ListSize.x);
		
		//Setting Vertical Position during sizing

		Level0ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level0ListSize.y + 18);
		if (Level1ListSize.y > Level0ListSize.y)
		{
			Level1ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level1ListSize.y + 18);
		}
		else
		{
			// A second column no taller than the roots starts halfway down to the opened row.
			// Example: opened root index 5 in the small style gives L0 y + (5 * 24) / 2 + 18 = L0
			// y + 78, and with 5 children (120 px) it ends at L0 y + 198, inside the root column,
			// so it stays.
			Level1ListPos.y = Level0ListPos.y + ((L1ButtonOpen*MenuChatButtonHeight)/2 + 18);
			if (Level1ListPos.y + Level1ListSize.y > Level0ListPos.y + Level0ListSize.y)
				Level1ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level1ListSize.y + 18);
		}
		if (Level2ListSize.y > Level1ListSize.y)
		{
			Level2ListPos.y = (EmoteMenuPos.y + Level1ListSize.y - Level2ListSize.y - 18);
		}
		else
		{
			// The third column is placed the same way from its opened row's index, and is moved to
			// bottom-align with the panel when that placement runs too low.
			Level2ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level1ListSize.y + (((L2ButtonOpen*MenuChatButtonHeight)/2) + 18));
			if (Level2ListPos.y + Level1ListSize.y > Level1ListPos.y + Level1ListSize.y)
				Level2ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level2ListSize.y + 18);
		}
	}

	/// <summary>
	/// Measures the phrase columns like RefreshEmoteListSize, but with ChatGUISkin's button style
	/// and with 20 px added after the widest text is found.
	/// </summary>
	void RefreshListSize()
	{
		GUIStyle MenuChatStyle = new GUIStyle(ChatGUISkin.button);
		
		Level0ListSize.y = 0;
		Level1ListSize.y = 0;
		Level2ListSize.y = 0;
		Level0ListSize.x = 0;
		Level1ListSize.x = 0;
		Level2ListSize.x = 0;
		int L0Button = 0;
		int L1Button = 0;
		int L1ButtonOpen = 0;
		int L2ButtonOpen = 0;
		string forMacroChat = "";

		if( bMacroChat ){
			// In macro chat every measured text gets a "10." prefix, so rows still fit once
			// DoCommonChat adds the "N. " number.
			forMacroChat = "10.";
		}

		foreach (MenuChatItem item in MenuChatList)
		{
			if (item.ParentID == 0)
			{
				Vector2 textSize;

				textSize = MenuChatStyle.CalcSize(new GUIContent(forMacroChat+item.ItemText));
				if (textSize.x > Level0ListSize.x)
					Level0ListSize.x = textSize.x;
				Level0ListSize.y += MenuChatButtonHeight;
				if (item.Opened)
				{
					foreach (MenuChatItem child in MenuChatList)
					{
						if ( child.ParentID == item.ItemID)
						{
							textSize = MenuChatStyle.CalcSize(new GUIContent(forMacroChat+child.ItemText));
							
							if (textSize.x > Level1ListSize.x)
								Level1ListSize.x = textSize.x;
							Level1ListSize.y += MenuChatButtonHeight;
							if (child.Opened)
							{
								L1ButtonOpen = L0Button;
								foreach (MenuChatItem Subchild in MenuChatList)
								{
									if (Subchild.ParentID == child.ItemID)
									{
										textSize = MenuChatStyle.CalcSize(new GUIContent(forMacroChat+Subchild.ItemText));
										if (textSize.x > Level2ListSize.x)
											Level2ListSize.x = textSize.x;
										Level2ListSize.y += MenuChatButtonHeight;
									}
								}
								L2ButtonOpen = L1Button;
								Logger.Log("L2Button is: " + L2ButtonOpen);
							}
							L1Button++;
						}
					}
					L1ButtonOpen = L0Button;
					Logger.Log("L1Button is: " + L1ButtonOpen);
				}
				L0Button++;
			}
			
		}

		// Example: a widest root text of 90 px gives 110, and an empty column still gets 30.
		Level0ListSize.x = Mathf.Max(30, Level0ListSize.x+20);
		Level1ListSize.x = Mathf.Max(30, Level1ListSize.x+20);
		Level2ListSize.x = Mathf.Max(30, Level2ListSize.x+20);

		//Setting Vertical Position during sizing
		
		Level0ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level0ListSize.y + 18);
		if (Level1ListSize.y > Level0ListSize.y)
		{
			Level1ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level1ListSize.y + 18);
		}
		else
		{
			Level1ListPos.y = Level0ListPos.y + ((L1ButtonOpen*MenuChatButtonHeight)/2 + 18);
			if (Level1ListPos.y + Level1ListSize.y > Level0ListPos.y + Level0ListSize.y)
				Level1ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level1ListSize.y + 18);
		}
		if (Level2ListSize.y > Level1ListSize.y) 
		{
			Level2ListPos.y = (EmoteMenuPos.y + Level1ListSize.y - Level2ListSize.y - 18);
		}
		else
		{
			Level2ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level1ListSize.y + (((L2ButtonOpen*MenuChatButtonHeight)/2) + 18));
			if (Level2ListPos.y + Level2ListSize.y > Level1ListPos.y + Level1ListSize.y)
				Level2ListPos.y = (EmoteMenuPos.y + EmoteMenuPos.height) - (Level2ListSize.y + 18);
		}
	}
	
	/// <summary>
	/// Replaces every "&amp;&amp;" in one phrase with mText; an unknown ID leaves the list
	/// unchanged.
	/// </summary>
	void UpdateMenuChatItem(int mItemID, string mText)
	{
		MenuChatItem CurItem = MenuChatList.Find( delegate( MenuChatItem MItem ) { return (MItem.ItemID == mItemID); } );
		if (CurItem != null)
			CurItem.ItemText = CurItem.ItemText.Replace("&&", mText);
	}

	/// <summary>
	/// Sixteen leaf roots with IDs 0–15, then a Dance container (16) holding five Level 1 dances
	/// (111–115).
	/// </summary>
	void  InitLargeChatEmoteList(){
		EmoteList.Clear();

		EmoteList.Add(new MenuChatItem(0, "Hello", (int)eSTATE.STATE_EMOTION_HELLO, false));	
		EmoteList.Add(new MenuChatItem(1, "Goodbye", (int)eSTATE.STATE_BYEBYE, false));					
		EmoteList.Add(new MenuChatItem(2, "Yes",(int)eSTATE.STATE_YES, false));							
		EmoteList.Add(new MenuChatItem(3, "No",(int)eSTATE.STATE_NO, false));								
		EmoteList.Add(new MenuChatItem(4, "Okay", (int)eSTATE.STATE_OKAY, false));						
		EmoteList.Add(new MenuChatItem(5, "Thanks",(int)eSTATE.STATE_THANKS, false));						

		EmoteList.Add(new MenuChatItem(6, "Happy", (int)eSTATE.STATE_POSE, false));				
		EmoteList.Add(new MenuChatItem(7, "Sad", (int)eSTATE.STATE_SIGH, false));							
		EmoteList.Add(new MenuChatItem(8, "Angry", (int)eSTATE.STATE_BOO, false));							
		EmoteList.Add(new MenuChatItem(9, "Scared", (int)eSTATE.STATE_SURPRISED, false));	
		EmoteList.Add(new MenuChatItem(10,"Love",(int)eSTATE.STATE_ADORE, false));						
		EmoteList.Add(new MenuChatItem(11, "Laugh", (int)eSTATE.STATE_LAUGHING, false));						
		EmoteList.Add(new MenuChatItem(12, "Taunt", (int)eSTATE.STATE_TEASE, false));	
		EmoteList.Add(new MenuChatItem(13, "Cheer", (int)eSTATE.STATE_CHEER, false));						
		EmoteList.Add(new MenuChatItem(14, "Clap", (int)eSTATE.STATE_CHEER_EX, false));
		EmoteList.Add(new MenuChatItem(15, "Flex", (int)eSTATE.STATE_EMOTION_HELLO2, false));						

		EmoteList.Add(new MenuChatItem(16, "Dance", (int)eSTATE.STATE_DANCING, true));					
		EmoteList.Add(new MenuChatItem(111, 16, "Hipshake", (int)eSTATE.STATE_DANCING, false, 1)); 	
		EmoteList.Add(new MenuChatItem(112, 16, "Point and Shimmy", (int)eSTATE.STATE_DANCING_SET2, false, 1));
		EmoteList.Add(new MenuChatItem(113, 16, "Break it Down", (int)eSTATE.STATE_DANCING_SET3, false, 1));	
		EmoteList.Add(new MenuChatItem(114, 16, "Rock it Out", (int)eSTATE.STATE_DANCING_SET4, false, 1));
		EmoteList.Add(new MenuChatItem(115, 16, "All Dances", (int)eSTATE.STATE_DANCING_SET5, false, 1));

		// Icon paths are built from the first 16 items' display text, so renaming one of those
		// emotes also changes which icon file it loads.
		for(int i=0;i<16;i++){
			emoteIcon[i] = AssetLoader.Load("UIAssets/UI_emoteChatIcon/"+EmoteList[i].ItemText+"Icon.png", typeof(Texture)) as Texture;
		}
	}
		
	/// <summary>
	/// The small-style order: the Dance container is item 5, and its five Level 1 children are
	/// 111–115.
	/// </summary>
	void InitEmoteList()
	{
		EmoteList.Clear();
		
		EmoteList.Add(new MenuChatItem(0, "Sad", (int)eSTATE.STATE_SIGH, false));
		EmoteList.Add(new MenuChatItem(1, "Angry", (int)eSTATE.STATE_BOO, false));
		EmoteList.Add(new MenuChatItem(2, "Scared", (int)eSTATE.STATE_SURPRISED, false));
		EmoteList.Add(new MenuChatItem(3, "Hello", (int)eSTATE.STATE_EMOTION_HELLO, false));
		EmoteList.Add(new MenuChatItem(4, "Thanks", (int)eSTATE.STATE_THANKS, false));
		EmoteList.Add(new MenuChatItem(5, "Dance", (int)eSTATE.STATE_DANCING, true));
		EmoteList.Add(new MenuChatItem(6, "Love",(int)eSTATE.STATE_ADORE, false));
		EmoteList.Add(new MenuChatItem(7, "Yes",(int)eSTATE.STATE_YES, false));
		EmoteList.Add(new MenuChatItem(8, "Laugh", (int)eSTATE.STATE_LAUGHING, false));
		EmoteList.Add(new MenuChatItem(9, "No", (int)eSTATE.STATE_NO, false));
		EmoteList.Add(new MenuChatItem(10, "Can do", (int)eSTATE.STATE_EMOTION_HELLO2, false));
		EmoteList.Add(new MenuChatItem(11, "Tease", (int)eSTATE.STATE_TEASE, false));
		EmoteList.Add(new MenuChatItem(12, "Okay", (int)eSTATE.STATE_OKAY, false));
		EmoteList.Add(new MenuChatItem(13, "Applause", (int)eSTATE.STATE_CHEER_EX, false));
		EmoteList.Add(new MenuChatItem(14, "Good", (int)eSTATE.STATE_CHEER, false));
		EmoteList.Add(new MenuChatItem(15, "Happy", (int)eSTATE.STATE_POSE, false));
		EmoteList.Add(new MenuChatItem(111, 5, "Dance 1",(int)eSTATE.STATE_DANCING, false, 1));
		EmoteList.Add(new MenuChatItem(112, 5, "Dance 2", (int)eSTATE.STATE_DANCING_SET2, false, 1));
		EmoteList.Add(new MenuChatItem(113,5, "Dance 3", (int)eSTATE.STATE_DANCING_SET3, false, 1));
		EmoteList.Add(new MenuChatItem(114, 5, "Dance 4", (int)eSTATE.STATE_DANCING_SET4, false, 1));
		EmoteList.Add(new MenuChatItem(115, 5, "Dance 5", (int)eSTATE.STATE_DANCING_SET5, false, 1));
	}
	
	/// <summary>
	/// Rebuilds the phrase tree from the chat table. Entry 0 and entries with a condition of 0 are
	/// skipped, but Index still counts them, so root IDs match table positions.
	/// </summary>
	void InitChatMenuList()
	{
		MenuChatList.Clear();

		ChatTableScript pTable = (ChatTableScript)TableContainer.GetTable((int)TableContainer.TableObject.ChatTable);
		
		int Index = 0;
		
		foreach (ChatTableElement chat in pTable.m_pFirstChatData)
		{
			if (Index == 0)
			{
				Index++;
				continue;
			}
			if (chat.m_iItemConditionNum > 0)
			{
				
				MeshNameElement pMesh = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.String, chat.m_iItemStringIndex);
				MenuChatEmoteElement	pEmote =	(MenuChatEmoteElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.MenuChatEmote, chat.m_iItemStringIndex);
				bool hasChildren = false;
				if (chat.m_iNextItem[0] != 0)
					hasChildren = true;
				MenuChatList.Add(new MenuChatItem(Index, pMesh.m_pstrMMeshModelString, (int)pEmote.m_iLinkEmoteNum, hasChildren));

				if (hasChildren)
				{
					// Children are read in order until the first 0 entry, up to 30 of them.
					// Example: the second child of root 3 gets ID 301 and ParentID 3.
					for (int i = 0; chat.m_iNextItem[i] > 0 && i < 30; i++)
					{
						
						ChatTableElement	pChat = (ChatTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.Second, chat.m_iNextItem[i]);
						hasChildren = false;
						if (pChat.m_iNextItem[0] != 0)
							hasChildren = true;
						MenuChatEmoteElement	pEmote2 = (MenuChatEmoteElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.MenuChatEmote, pChat.m_iItemStringIndex);
						MeshNameElement pMesh2 = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.String, pChat.m_iItemStringIndex);
						string addString = pMesh2.m_pstrMMeshModelString;

						// Every child is added as a Level 1 leaf, so the phrase menu is at most
						// two columns deep.
						MenuChatItem nextChat = new MenuChatItem(((Index * 100) + i), Index, addString, (int)pEmote2.m_iLinkEmoteNum, false, 1);

						// Place phrases get the Nanocom's jalvelorName in their "&&" blank.
						if (pChat.m_iItemConditionNum == (int)ChatMenuCondition.eCMC_Place)
						{
							nextChat.ItemText = nextChat.ItemText.Replace("&&", pNanocom.jalvelorName);
						}
						
						if (pChat.m_iItemConditionNum == (int)ChatMenuCondition.eCMC_Mission)
						{
							//loads the name of the mission and places it in the blanks of the dialogue
							if ( missionManager.SelectMissionTask != null 
						         && missionManager.m_ActivateMissionList.Count > 0 )
							{
								string missionName = missionManager.missionscript.m_pMissionStringData[missionManager.SelectMissionTask.GetMe().m_iHMissionName].m_pstrNameString;
								nextChat.ItemText = nextChat.ItemText.Replace("&&", missionName);
							}
							else
							{
								nextChat.ItemText = nextChat.ItemText.Replace("&&", "");
							}
							
							if (hasChildren)
							{
								ChatTableElement pChat2 = (ChatTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.Third, pChat.m_iNextItem[0]);
								MenuChatEmoteElement	pEmote3 = (MenuChatEmoteElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.MenuChatEmote, pChat2.m_iItemStringIndex);
								MeshNameElement pMesh3 = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.ChatTable, (int)ChatTableScript.Type.String, pChat2.m_iItemStringIndex);
								addString += pMesh3.m_pstrMMeshModelString;
							}
						}
						
						MenuChatList.Add(nextChat);
					}
				}
			}
			Index++;
		}
	}
	
	/// <summary>
	/// One menu row. ParentID 0 marks a root, Level is 0 for roots and 1 for their children, and
	/// Opened records the selection at that level.
	/// </summary>
	public class MenuChatItem
	{
		public int iEmoteID;
		public int ItemID;
		public int ParentID;
		public string ItemText;
		public bool IsContainer;
		public bool Opened;
		public int Level;
	
		/// <summary>
		/// Root constructor: ParentID 0 and Level 0. Constructors without an emote argument leave
		/// iEmoteID at 0.
		/// </summary>
		public MenuChatItem(int mItemID, string mItemText, bool mIsContainer)
		{
			ItemID = mItemID;
			ParentID = 0;
			ItemText = mItemText;
			IsContainer = mIsContainer;
			Level = 0;
			Opened = false;
		}

		public MenuChatItem(int mItemID, int mParentID, string mItemText, bool mIsContainer, int mLevel)
		{
			ItemID = mItemID;
			ParentID = mParentID;
			ItemText = mItemText;
			IsContainer = mIsContainer;
			Level = mLevel;
			Opened = false;
		}
		
		public MenuChatItem(int mItemID, string mItemText, int iEmote, bool mIsContainer)
		{
			ItemID = mItemID;
			ParentID = 0;
			ItemText = mItemText;
			IsContainer = mIsContainer;
			Level = 0;
			Opened = false;
			iEmoteID = iEmote;
		}
		
		/// <summary>
		/// Child constructor that also sets the emote number sent with the row.
		/// </summary>
		public MenuChatItem(int mItemID, int mParentID, string mItemText, int iEmote, bool mIsContainer, int mLevel)
		{
			ItemID = mItemID;
			ParentID = mParentID;
			ItemText = mItemText;
			IsContainer = mIsContainer;
			Level = mLevel;
			Opened = false;
			iEmoteID = iEmote;
		}
		
	}
	/// <summary>
	/// Compared with a chat table entry's condition number; InitChatMenuList gives special handling
	/// only to Place and Mission.
	/// </summary>
	private enum ChatMenuCondition
	{
		eCMC_Null = 0,
		eCMC_NoCondition,	// 1
		eCMC_Place,			// 2
		eCMC_Mission,		// 3
		eCMC_EP,			// 4
		eCMC_SingleCombat,	// 5
		eCMC_GroupCombat,	// 6
		eCMC_OtherPlayer,	// 7
		eCMC_InfectedArea,	// 8
		eCMC_Combat,		// 9
		eCMC_MissionName,	// 10
		eCMC_P2P,			// 11
		eCMC_Max			// 12
	}
}
