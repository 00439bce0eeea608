/*
 * Runs a two-player trade window drawn with Unity's immediate-mode GUI. ShowWindow resets the
 * ready flags and the slide-in, fetches the inventory manager and loads the background textures,
 * and SetUser binds both avatars to face cameras, reads the partner's name and Status and clears
 * money and chat; both must run before OnGUI draws. Each OnGUI pass draws the background and
 * slide-in, then both offer boxes, the Submit/Accept button, the chat box and a status line. Items
 * come from the shared PlayerInventoryList, filtered by trade slot type and slot IDs 0 to 4.
 * Submit, Accept and OkMoney report to the trade logic through cnEvent messages.
 */
using UnityEngine;
using System.Collections;

public partial class Panel_Trade : MonoBehaviour
{
	/// <summary>
	/// Replaced in ShowWindow by the manager that GlobalManager returns; the inventory script is
	/// read from it there.
	/// </summary>
	public GameObject mInventoryManager;
	
	#region UITabs
	/// <summary>
	/// Vendor tab indices; eTabMax is the count of real tabs, not a tab.
	/// </summary>
	private enum eVendorTab
	{
		eWepTab,
		eCloTab,
		eBatTab,
		eResTab,
		eTabMax,
	};
	
	/// <summary>
	/// Stored as an int so it can be set as a plain number, starting on the weapon tab.
	/// </summary>
	public int iTabMode = (int)eVendorTab.eWepTab;
	#endregion
	
	// inventory slot types of the trade boxes
	private const int	iOwnTradeSlotType = 8;
	/// <summary>
	/// Only the own box builds placeholder items with its slot type for empty slots; the other box
	/// draws nothing where a slot is empty.
	/// </summary>
	private const int	iOtherTradeSlotType = 13;
	
	#region UI Positions
	/// <summary>
	/// Only its width and height are used, as the size of one item cell. Cells step right by width
	/// plus 5 and down by width.
	/// </summary>
	public Rect	rectStart;
	public Rect rectWindow;
	public Rect rectBack;
	
	/// <summary>
	/// Own-side rects are relative to rectOwnTradeBox once its group is open; the money string and
	/// Taros icon are relative to rectOwnMoneyBox, which is nested inside it.
	/// </summary>
	public Rect rectOwnTradeBox;
	public Vector2 vecOwnItemPos;
	public Rect rectOwnMoneyBox;
	public Rect rectOwnMoneyStr;
	public Rect rectTarosBut;
	public Rect rectOwnFaceBack;
	public Rect rectOwnFace;	
	public Rect rectOwnName;
	
	public Rect rectTradeBox;
	public Vector2 vecItemPos;
	public Rect rectMoneyBox;
	public Rect rectMoneyStr;
	public Rect rectFaceBack;
	public Rect rectFace;
	public Rect rectName;
	/// <summary>
	/// Hold prefabs until Awake, then the instantiated cameras that render each avatar's face.
	/// </summary>
	public GameObject ownCamera;
	public GameObject userCamera;

	public Rect	rectComm1;
	public Rect rectComm2;
	
	public Rect rectBut;	
	
	/// <summary>
	/// Every chat rect except rectChatBox is relative to the chat box group.
	/// </summary>
	public Rect rectChatBox;
	public Rect rectMenuChatBut;
	public Rect rectChatList;
	public Rect rectChatListBox;
	public Rect rectChat;
	public Rect rectChatSendBut;
	
	public Rect rectMenuPos;
	public Vector2 vecMenuPos;
	
	/// <summary>
	/// Positions of the status line, relative to rectWindow.
	/// </summary>
	public Rect rectAccName;
	public Rect rectAccSubject;
	#endregion
	
	/// <summary>
	/// Set by SetUser and used for the face cameras and the free-chat icons.
	/// </summary>
	Transform	tOwn;
	Transform	tUser;
	
	Status		statusOwn;
	Status		statusUser;

	#region Chat
	GUIStyle	textBack;
	GUIStyle	faceBack;
	GUIStyle	moneyBack;
	GUIStyle	rightLabel;
	GUIStyle	tradeBack;
	GUIStyle	chatBox;
	GUIStyle	ownBox;
	GUIStyle	ownBoxReady;
	GUIStyle	userBox;
	GUIStyle	userBoxReady;
	GUIStyle	leftLabel;

	/// <summary>
	/// Scroll offset of the chat list. ReceiveMenuChat moves it to the newest line and Scroll
	/// shifts it.
	/// </summary>
	Vector2		scrollpos;
	
	/// <summary>
	/// Chat history. Before an add, the oldest line is dropped once Count exceeds ChatMax * 10
	/// (40), so the list settles at 41 lines.
	/// </summary>
	ArrayList	ChatStrings = new ArrayList();
	int			ChatMax = 4;
	
	// messages
	string		userName;
	/// <summary>
	/// Text field contents, limited to 64 characters and cleared after every send attempt.
	/// </summary>
	string		freeChat = "";
	#endregion
	
	// check ready
	public 	bool		bSend = false;
	/// <summary>
	/// The partner has submitted. This switches the button to Accept and starts the pulse in
	/// Update.
	/// </summary>
	public 	bool		bUserReady = false;
	public 	bool		bownReady = false;

	/// <summary>
	/// Setting either value restarts the pulse at fButtonFade 0, which gives a fully opaque
	/// overlay. The pulse only runs while the value is true.
	/// </summary>
	public bool UserReady
    {
        get { return bUserReady; }
		set {
			bFadeOn = true;
			fButtonFade = 0.0f;
			bUserReady = value;
        }
    }
	
	public bool OwnReady
	{
		get { return bownReady; }
		set {
			bownReady = value;
		}
	}
	
	/// <summary>
	/// Direction and phase (0 to 1) of the Accept button pulse driven by Update.
	/// </summary>
	private bool	bFadeOn = false;
	private	float	fButtonFade = 0.0f;
	
	/// <summary>
	/// Recomputed on every RenderChat pass from the mouse position.
	/// </summary>
	public	bool	bInArea = false;
	public	bool	bHide = false;
	
	/// <summary>
	/// iOwnMoney changes only through OkMoney. Both amounts are zeroed by SetUser.
	/// </summary>
	public 	long	iOwnMoney = 0;
	public	long	iOtherMoney = 0;
	
	public	int		iMaxMoney = 0;
	
	InventoryManagerScript	mInventoryManagerScript;
	
	public Texture	backFillImage;
	public Texture	backImage;
	
	/// <summary>
	/// Slide-in progress from 0 to 1. fScrollFos is the rate for both the slide-in and the button
	/// pulse; at 5, each takes 0.2 s.
	/// </summary>
	private float	fWindowScroll;
	public	float	fScrollFos = 5.0f;

	/// <summary>
	/// While its first-level list is visible, the trade panel is drawn disabled.
	/// </summary>
	public MenuChatScript pMenuChat;

	/// <summary>
	/// Swaps the camera prefab fields for parented instances, so SetUser later configures the
	/// instances, not the prefabs.
	/// </summary>
	void Awake()
	{
		userCamera = Instantiate(userCamera) as GameObject;
		userCamera.transform.parent = transform;
		
		ownCamera = Instantiate(ownCamera) as GameObject;
		ownCamera.transform.parent = transform;
	}
	
	/// <summary>
	/// Moves fButtonFade back and forth between 0 and 1 while the partner is ready. At fScrollFos 5
	/// and 0.02 s frames it changes by 0.1 per frame, reaches 1 after 10 frames, is clamped and
	/// turns back.
	/// </summary>
	void Update()
	{
		if (bUserReady)	
		{
			if (bFadeOn)
			{
				fButtonFade += Time.deltaTime * fScrollFos;
			}
			else
			{
				fButtonFade -= Time.deltaTime * fScrollFos;
			}
			if (fButtonFade > 1.0f)
			{
				bFadeOn = false;
				fButtonFade = 1.0f;
			}
			else if (fButtonFade < 0.0f)
			{
				bFadeOn = true;
				fButtonFade = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Takes the amount from the inventory script's iOptCount and sends it in a SetTrade event; the
	/// long is cast to int for the event.
	/// </summary>
	void OkMoney()
	{
		iOwnMoney = mInventoryManagerScript.iOptCount;
		
		// send money event
		cnEvent	Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnTrade.FuncType.SetTrade);
		cnEvent.SendEvent(Event, 0, 0, 0, (int)iOwnMoney, 0);
	}
	
	void Cancel()
	{
	}
	
	/// <summary>
	/// Draws the player's five offer slots, money, the Add Taros button, the label and face. iCount
	/// only resets when it equals 5, and that check comes after the fifth slot, so all five share
	/// one row (iHalfCount stays 0).
	/// </summary>
	void RenderOwnTrade()
	{
		//////////////////////////////////////
		// Own Trade
		bool bPreEnable = GUI.enabled;
	
		if (!bownReady)
			GUI.BeginGroup(rectOwnTradeBox, ownBox);
		else
			GUI.BeginGroup(rectOwnTradeBox, ownBoxReady);
		
		int	iCount = 0;
		int	iHalfCount = 0;
		
		for (int i = 0; i < 5; ++i)
		{
			// With no inventory list it logs and returns, and nothing else in the own box is
			// drawn.
			if(mInventoryManagerScript.PlayerInventoryList == null)
			{
				Logger.Log("mInventoryManagerScript null");
				return ;
			}
			InventoryManagerScript.PlayerInventoryItem inventoryItem = mInventoryManagerScript.PlayerInventoryList.Find(delegate (InventoryManagerScript.PlayerInventoryItem PII)  {
				return (PII.iSlotType == iOwnTradeSlotType && PII.SlotID == i); });
			
			if (inventoryItem != null)
			{
				GUIStyle	style = mInventoryManagerScript.FFSlot;
				// Red marks an equippable type (up to Back, or Vehicle) that EnableEquip rejects.
				// Otherwise premium gives gold and beats cash, which gives silver.
				if ((((int)inventoryItem.ItemType <= (int)InventoryManagerScript.sItemType.eItemType_Back) ||
					(inventoryItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)) &&
					!mInventoryManagerScript.EnableEquip((int)inventoryItem.ItemType, inventoryItem.iID, inventoryItem.iOpt,inventoryItem.serialNumber))
				{
					style = mInventoryManagerScript.redItemBox;
				}
				else
				{
					bool	bItemCash = false;
					bool	bItemPrimium = false;
					
					bItemCash = inventoryItem.serialNumber.IsCashItem();
					bItemPrimium = inventoryItem.serialNumber.IsPremiumMemberItem();
					if(bItemPrimium)
					{
						style = mInventoryManagerScript.goldItemBox;
					}
					else if(bItemCash)
					{
						style = mInventoryManagerScript.silverItemBox;
					}
				}
	
				mInventoryManagerScript.DragButton(new Rect(vecOwnItemPos.x + iCount * (rectStart.width + 5.0f), vecOwnItemPos.y + iHalfCount * (rectStart.width), rectStart.width, rectStart.height),
																new GUIContent(inventoryItem.icon),
																style, inventoryItem, true ,true);
				// General items show their iOpt count, offset 5 px into the cell.
				if (inventoryItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
				{
					Rect	rectOpt = new Rect(vecOwnItemPos.x + iCount * (rectStart.width + 5.0f) + 5.0f, vecOwnItemPos.y + iHalfCount * (rectStart.width) + 5.0f, rectStart.width, rectStart.height);
					GUI.Label(rectOpt, inventoryItem.iOpt.ToString());
				}
			}
			else
			{
				// Empty slots get a placeholder item with the own trade slot type and slot ID i,
				// so the DragButton still knows which box and slot it represents.
				GUIStyle	style = mInventoryManagerScript.FFSlotEmpty;
				mInventoryManagerScript.DragButton(new Rect(vecOwnItemPos.x + iCount * (rectStart.width + 5.0f), vecOwnItemPos.y + iHalfCount * (rectStart.width), rectStart.width, rectStart.height),
													new GUIContent(""), style,
													new InventoryManagerScript.PlayerInventoryItem(iOwnTradeSlotType, i, "",0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false),
													false, true);			
			}
			
			if (iCount == 5)
			{
				iCount = 0;
				++iHalfCount;
			}
			else
				iCount++;
		}
	
		// Nested group; the Taros icon is placed from the money string rect's width plus 2 px.
		GUI.BeginGroup(rectOwnMoneyBox);

		// Styles				
		GUIStyle	moneyStyle = new GUIStyle(rightLabel);
		moneyStyle.font = GUI.skin.GetStyle("label").font;
			
		GUI.Label(rectOwnMoneyStr, iOwnMoney.ToString(),moneyStyle);
		Rect	rectTaros = new Rect(rectOwnMoneyStr.width + 2.0f,0,32,32);
		GUI.DrawTexture(rectTaros, mInventoryManagerScript.TarosIcon);
		
		GUI.EndGroup();
		
		if(GUI.Button(rectTarosBut, TextManager.GetStr("ADD TAROS")))
		{
			SoundUtil.ButtonSound();
			// A cash-type item with slot type -1 carries the player's current Taros in iOpt into
			// the trade popup.
			InventoryManagerScript.PlayerInventoryItem inventoryItem = new InventoryManagerScript.PlayerInventoryItem(-1, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Cash, false);
			inventoryItem.iOpt = mInventoryManagerScript.ownstatus.iTaros;
			PopupControll.Popup((int)GUIMode.eGui_Trade, inventoryItem.iSlotType, new Rect(-1, -1, 0, 0), 2, inventoryItem, null, mInventoryManagerScript);
		}
		
		// name
		GUIStyle nameStyle = new GUIStyle(GUI.skin.GetStyle("label"));
		nameStyle.alignment = TextAnchor.MiddleRight;				
		GUI.Label(rectOwnName, TextManager.GetStr("MY OFFER"), nameStyle);

		// draw user face		
		AvatarUtil.DrawCamera(rectOwnFace, ownCamera.camera);
		
		// The 18×14 free-chat icon sits on the face's top-left corner when CheckSpecialState
		// reports false for the mute flag.
		if(! statusOwn.CheckSpecialState((int)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
		{
			Rect rectProhibition = new Rect(rectOwnFace.x, rectOwnFace.y, 18f, 14f);
			GUI.DrawTexture(rectProhibition, mInventoryManagerScript.FreeChatIcon);
		}
		
		GUI.EndGroup();
		
		// Restores the enabled state captured on entry.
		GUI.enabled = bPreEnable;
	}
	
	/// <summary>
	/// Same layout as RenderOwnTrade for slot type 13. Empty slots draw nothing, and filled ones
	/// pass false as DragButton's first flag.
	/// </summary>
	void RenderOtherTrade()
	{		
		//////////////////////////////////////
		// Other Trade

		if (!bUserReady)
			GUI.BeginGroup(rectTradeBox, userBox);
		else
			GUI.BeginGroup(rectTradeBox, userBoxReady);
		
		int	iCount = 0;
		int	iHalfCount = 0;
		GUIStyle	style;
		
		for (int i = 0; i < 5; ++i)
		{
			InventoryManagerScript.PlayerInventoryItem inventoryItem = mInventoryManagerScript.PlayerInventoryList.Find(delegate (InventoryManagerScript.PlayerInventoryItem PII)  {
				return (PII.iSlotType == iOtherTradeSlotType && PII.SlotID == i); });
			
			if (inventoryItem != null)
			{
				style = mInventoryManagerScript.FFSlot;
				if ((((int)inventoryItem.ItemType <= (int)InventoryManagerScript.sItemType.eItemType_Back) ||
						(inventoryItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)) &&
						!mInventoryManagerScript.EnableEquip((int)inventoryItem.ItemType, inventoryItem.iID, inventoryItem.iOpt, inventoryItem.serialNumber))
				{
					style = mInventoryManagerScript.redItemBox;
				}
				else
				{
					bool	bItemCash = false;
					bool	bItemPrimium = false;
					bItemCash = inventoryItem.serialNumber.IsCashItem();
					bItemPrimium = inventoryItem.serialNumber.IsPremiumMemberItem();
					if(bItemPrimium)
					{
						style = mInventoryManagerScript.goldItemBox;
					}
					else if(bItemCash)
					{
						style = mInventoryManagerScript.silverItemBox;
					}
				}
			
				mInventoryManagerScript.DragButton(new Rect(vecItemPos.x + iCount * (rectStart.width + 5.0f), vecItemPos.y + iHalfCount * (rectStart.width), rectStart.width, rectStart.height),
																new GUIContent(inventoryItem.icon),
																style, inventoryItem, false, true);
				if (inventoryItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
				{
					Rect	rectOpt = new Rect(vecItemPos.x + iCount * (rectStart.width + 6.0f) + 5.0f, vecItemPos.y + iHalfCount * (rectStart.width) + 5.0f, rectStart.width, rectStart.height);
					GUI.Label(rectOpt, inventoryItem.iOpt.ToString());
				}
			}
			
			if (iCount == 5)
			{
				iCount = 0;
				++iHalfCount;
			}
			else
				iCount++;
		}
		
		GUI.BeginGroup(rectMoneyBox);

		// Styles
		GUIStyle	moneyStyle = new GUIStyle(rightLabel);
		moneyStyle.font = GUI.skin.GetStyle("label").font;
		GUI.Label(rectMoneyStr, iOtherMoney.ToString(),moneyStyle);
		
		Rect	rectTaros = new Rect(rectMoneyStr.width + 2.0f,0,32,32);
		GUI.DrawTexture(rectTaros, mInventoryManagerScript.TarosIcon);
		
		GUI.EndGroup();
		// The partner's name is uppercased before it is put into the "%s" template.
		GUI.Label(rectName, TextManager.GetStr("%s's OFFER", new string[]{userName.ToUpper()}));

		// draw user face		
		AvatarUtil.DrawCamera(rectFace, userCamera.camera);
		
		if(! statusUser.CheckSpecialState((int)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT))
		{
			Rect rectProhibition = new Rect(rectFace.x, rectFace.y, 18f, 14f);
			GUI.DrawTexture(rectProhibition, mInventoryManagerScript.FreeChatIcon);
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Looks up the sender by sending a User Search event; the handler replaces Event[0], the PC
	/// ID, with the sender's Transform. The line is labeled with the sender's first and last name,
	/// or the localized "none" when there is no cnAvatarStatus.
	/// </summary>
	void ReceiveMenuChat(sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC chat)
    {
		cnEvent	Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.Search);
		Event[0] = chat.iPC_ID;
		cnEvent.SendEvent(Event);
		
		Transform	trans = (Transform)Event[0];
		cnAvatarStatus status = trans.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		
		if(ChatStrings.Count > ChatMax * 10)
		{
			ChatStrings.RemoveAt(0);
		}

		if(status != null)
			ChatStrings.Add(status.szFirstName + " " + status.szLastName + ": " + chat.szFreeChat);
		else
			ChatStrings.Add(TextManager.GetStr("none") + ": " + chat.szFreeChat);
		
		// Once more than three lines exist, the view jumps to the bottom. Lines are 15 px, so 10
		// lines give y = 150.
		if(ChatStrings != null && ChatStrings.Count > ChatMax - 1)
		{
			scrollpos.y = ChatStrings.Count * 15;
		}
    }	
	
	/// <summary>
	/// Draws the chat history, the input field and the Send button inside rectChatBox. Enter or
	/// Send submits the text.
	/// </summary>
	void RenderChat()
	{
		bInArea = false;
		if(rectChatBox.Contains(Event.current.mousePosition))
		{
			bInArea = true;
		}

		GUI.BeginGroup(rectChatBox, chatBox);

		// Lines are 15 px tall, plus 16 px of padding for the last line.
		float	fChatTotalHeight = ChatStrings.Count * 15 + 16;
		// background
		GUI.Box(rectChatListBox, "", GUI.skin.GetStyle("textfield"));
		
		scrollpos = GUI.BeginScrollView(rectChatList, scrollpos, 
            new Rect(0, 0, rectChatList.width - 30, fChatTotalHeight));
        
		int	j;
		for (j = 0; j < ChatStrings.Count; ++j)
		{
			if ((j) * 15 + 16 > scrollpos.y)
				break;
		}	

		GUI.color = cnOption.arrayColor[(int)cnOption.textOption.iGeneral];
	
		for (; j < ChatStrings.Count; ++j)
		{
			string ChatString = (string) ChatStrings[j];
			Rect rectText = new Rect(0, j * 15, rectChatListBox.width - 16, j * 15 + 16);
			{
				GUI.Label(rectText, ChatString, leftLabel);
			}
		}
		
		GUI.color = Color.white;
		
        GUI.EndScrollView();

		// The field is not drawn for the Return key event, so Return sends the text instead of
		// going into the field.
		if (Event.current.keyCode != KeyCode.Return)
	    {
		    freeChat = GUI.TextField(rectChat, freeChat, 64, GUI.skin.GetStyle("pc2pcchatbar"));
		}

		if (GUI.Button(rectChatSendBut, TextManager.GetStr("SEND"), GUI.skin.GetStyle("pc2pcchatsendbut")) ||
			(Event.current.keyCode == KeyCode.Return))
	    {
			// strip Enter before sending freeChat
			freeChat = CoordUtil.StringSplit(freeChat, '\n');
			// Empty text and text that CheckCheatKey flags are never sent, but the field is still
			// cleared below.
			if ((freeChat.Length > 0) && (!CheckCheatKey(freeChat)))
			{		
				if(mInventoryManagerScript.baseStatus.CheckSpecialState((int)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT)) // chat is prohibited
				{
					freeChat = "";
					return;
				}

				cnEvent	Event = new cnEvent();
				Event[0] = freeChat;
				Logger.Log("chat message " + freeChat);
	
				// Unity's SendMessage calls FreeChat on the components of this GameObject, passing
				// the text in Event[0].
				SendMessage("FreeChat", Event);
			}
			
	        freeChat = "";
	    }
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Returns true when the message must not be sent as chat. That happens when the first
	/// space-separated word is one of the listed commands (for example "/warp 10 20"), or when the
	/// Player-tagged object's Status has the free-chat mute flag set.
	/// </summary>
	bool	CheckCheatKey(string str)
	{
		GameObject	player = GameObject.FindGameObjectWithTag("Player");
		Status	baseStatus = player.GetComponent(typeof(Status)) as Status;
		cnOwnAvatarStatus status = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		string[]  words = str.Split(' ');
		switch (words[0])
		{
		case "/emote":
		case "/dance":
		case "/motd":
		case "/announce":
		case "/bcast":
		case "/nano_equip":
		case "/nano_unequip":
		case "nano_active":
		case "/speed":
		case "/jump":
		case "/warp":
		case "/goto":
		case "/warptopc":
		case "/itemN":
		case "/itemQ":
		case "/mapwarp":
		case "/nano":
		case "/nanoArr":
		case "/summon":
		case "/groupsummon":
		case "/summonshiny":
		case "/unsummon":
		case "/nanoskill":
		case "/mission":
		case "/task":
		case "/unstick_n":
		case "/unstick_i":
		case "/unstick_ui":
		case "/locate_i":
		case "/locate_ui":
		case "/locate_n":
		case "/teleport2me_n":
		case "/teleport2me_i":
		case "/teleport2me_ui":
		case "/teleportXYZ_i":
		case "/teleportXYZ_ui":
		case "/teleportXYZ_n":
		case "/teleportMapXYZ_i":
		case "/teleportMapXYZ_n":
		case "/teleportMapXYZ_ui":
		case "/teleport_i_i":
		case "/teleport_ui_ui":
		case "/teleport_i_n":
		case "/teleport_n_n":
		case "/kick_i":
		case "/kick_ui":
		case "/kick_n":
		case "/invisible":
		case "/invulnerable":
		case "/health":
		case "/batteryW":
		case "/batteryN":
		case "/fusionmatter":
		case "/taros":
		case "/gmmarker":
		case "/equipitem":
		case "/viewloc":
		case "/mute_i_on":
		case "/mute_i_off":
		case "/mute_ui_on":
		case "/mute_ui_off":
		case "/mute_n_on":
		case "/mute_n_off":
		case "/hideui":
		case "/viewcol":
		case "/unstick":
		case "/rateF":
		case "/rateT":
			return true;
		}
		
		if(baseStatus.CheckSpecialState((int)csDefines.CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT)) // chat is prohibited
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Shows Accept once the partner is ready. Otherwise it shows Submit, disabled after the player
	/// submits. Both buttons send the same Confirm event.
	/// </summary>
	void RenderButton()
	{
		if (bUserReady)
		{		
			if (GUI.Button(rectBut, TextManager.GetStr("ACCEPT")))
			{
				SoundUtil.Playsound("Yes_Button");
			
				cnEvent	Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnTrade.FuncType.Confirm);
				cnEvent.SendEvent(Event);
			}
		
			// Overlay alpha follows a sine of the pulse: fade 0 gives 1, fade 0.5 gives about 0.29
			// and fade 1 gives 0.
			float alpha = 1.0f - Mathf.Sin(Mathf.PI/2 * fButtonFade);
			Color origin = GUI.color;
			Color newColor = new Color(1.0f, 1.0f, 1.0f, alpha);
	        	GUI.color = newColor;

			GUIStyle style = new GUIStyle(mInventoryManagerScript.FFGuiSkin.button);
			style.normal = mInventoryManagerScript.FFGuiSkin.button.onHover;
			// Draws the hover look over the real button so the pulse is visible without affecting
			// its clicks.
			style.Draw(rectBut, TextManager.GetStr("ACCEPT"), true, false, true, false);

			GUI.color = origin;
		}
		else if (bownReady)
		{
			bool	bTempEnable = GUI.enabled;
			GUI.enabled = false;
			
			GUI.Button(rectBut, TextManager.GetStr("SUBMIT"));
			GUI.enabled = bTempEnable;
			
		}	
			
		else if (GUI.Button(rectBut, TextManager.GetStr("SUBMIT")))
		{
			bownReady = true;
			SoundUtil.Playsound("Yes_Button");
			
			cnEvent	Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnTrade.FuncType.Confirm);
			cnEvent.SendEvent(Event);
		}		
	}
	
	void OnGUI()
	{
		// The enabled state is reset every pass, and each disabling condition below only turns it
		// off.
		GUI.enabled = true;
		
		if(bHide)
		{
			return;
		}
		
		if(bSend || GameFrame.bHelp || pMenuChat.Level1ListVisible)
		{
			GUI.enabled = false;
		}
		
		#region BackGround
		GUISkin	backSkin = GUI.skin;
		// The panel's skin is used for all drawing and restored at the end.
		GUI.skin = mInventoryManagerScript.FFGuiSkin;
		
		GUI.depth = 9;
				
		// Centers a fixed 1920×1440 fill on the screen using integer math. At 1280×720 it starts
		// at (-320, -360).
		Rect ScreenRect = new Rect((Screen.width - 1920)/2, (Screen.height - 1440)/2, 1920, 1440);
		GUI.DrawTexture(ScreenRect, backFillImage, ScaleMode.ScaleToFit);
		
		Rect rectBackImagePos = new Rect((Screen.width - 1036)/2, (Screen.height - 653)/2, 585, 653);
		GUI.DrawTexture(rectBackImagePos, backImage, ScaleMode.ScaleToFit);
		
		// Runs before the window is drawn, so until the slide-in finishes everything below is
		// disabled.
		ScrollWindow();
		#endregion

		if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup())
		{
			GUI.enabled = false;
		}
		
		GUI.BeginGroup(rectWindow);
		GUI.Label(rectBack, "", tradeBack);
		
		RenderOwnTrade();
		RenderOtherTrade();
		
		RenderButton();

		RenderChat();
	
		// The own-ready text wins over the partner-ready text. Its width is measured from the full
		// "Waiting For name" string, then the green template and yellow name are centered between
		// flexible spaces.
		if (bownReady)
		{
			GUIStyle	newStyle = new GUIStyle(leftLabel);
			GUIStyle styleWaiting = GUI.skin.GetStyle("cacubut");
			newStyle.font = styleWaiting.font;
			
			float fMin, fMax;
			
			string str = TextManager.GetStr("Waiting For %s", new string[]{userName});
			newStyle.CalcMinMaxWidth(new GUIContent(str), out fMin, out fMax);
			
			Rect	rect = new Rect(rectAccName.x, rectAccName.y, fMax, rectAccName.height);

			GUILayout.BeginArea(rect);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUI.color = Color.green;
			GUILayout.Label(TextManager.GetStr("Waiting For %s", new string[]{" "}), newStyle);
			GUILayout.Space( 5 );
			GUI.color = Color.yellow;
			GUILayout.Label(userName, newStyle);
			GUILayout.FlexibleSpace();					
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			GUI.color = Color.green;
			GUI.Label(rectAccSubject, " " + TextManager.GetStr("to accept your offer."), newStyle);
			
			GUI.color = Color.white;
		}
		else if (bUserReady)
		{
			GUIStyle	newStyle = new GUIStyle(leftLabel);
			GUIStyle styleWaiting = GUI.skin.GetStyle("cacubut");
			newStyle.font = styleWaiting.font;
			GUI.color = Color.yellow;
			GUI.Label(rectAccName, userName, newStyle);
			GUI.color = Color.green;
			GUI.Label(rectAccSubject, TextManager.GetStr("WOULD LIKE YOU TO ACCEPT THIS TRADE."), newStyle);
			GUI.color = Color.white;
		}
		
		GUI.EndGroup();
		
		GUI.skin = backSkin;
		GUI.color = Color.white;
	}
	
	/// <summary>
	/// Each step is clamped to ±30 px. A positive value scrolls up: 45 becomes 30 and the offset
	/// drops by 30.
	/// </summary>
	public void Scroll(float fVal)
	{
		fVal = Mathf.Clamp(fVal, -30.0f, 30.0f);
		scrollpos.y -= fVal;	
	}
	
	/// <summary>
	/// Must run before OnGUI, since every render method uses mInventoryManagerScript. It restarts
	/// the slide-in and clears both ready flags.
	/// </summary>
	public void ShowWindow()
	{
		fWindowScroll = 0.0f;
		bownReady = false;
		bUserReady = false;
		mInventoryManager = GlobalManager.GetManager(11);
		mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
		if(backFillImage == null)
		{
			backFillImage = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
		}
		if(backImage == null)
		{
			backImage = AssetLoader.Load( "UIAssets/UI_backgrounds/tradeback.psd", typeof(Texture)) as Texture;
		}
	}
	
	/// <summary>
	/// Dropping the references makes ShowWindow load the textures again next time.
	/// </summary>
	public void FreeAssets()
	{
		if(backFillImage != null)
		{
			backFillImage = null;
		}
		
		if(backImage != null)
		{
			backImage = null;
		}
		
		JalvelorLoader.GabageCollect();
		Logger.Log("Panel_Trade Gabage Collect");
	}
	
	// User Set
	public void SetUser(Transform own, Transform user)
	{
		// Binds the two avatars to their face cameras, and only the partner's camera is activated
		// here. It also resets both offered amounts and the chat history for the new trade.
		tOwn = own;
		tUser = user;
		
		userCamera.active = true;
		
		cnCharRenderCamera	rcamera = userCamera.GetComponent(typeof(cnCharRenderCamera)) as cnCharRenderCamera;
		rcamera.SetAvatar(tUser);

		rcamera = ownCamera.GetComponent(typeof(cnCharRenderCamera)) as cnCharRenderCamera;
		rcamera.SetAvatar(tOwn);

		// User Name		
		cnAvatarStatus	userStatus;
		
		userStatus = tUser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		// Used by the partner's offer label and the status lines.
		userName = userStatus.szFirstName + " " + userStatus.szLastName;
		
		iOtherMoney = iOwnMoney = 0;

		// status
		statusOwn = own.GetComponent(typeof(Status)) as Status;
		statusUser = user.GetComponent(typeof(Status)) as Status;
		
		ChatStrings.Clear();
	}
	
	/// <summary>
	/// Returns the button to Submit; the pulse phase is left as it is.
	/// </summary>
	public void CancelSubmit()
	{
		bUserReady = false;
		bownReady = false;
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
			// Snaps to fully shown on arrival or when the speed is 0 or less. Until then
			// GUI.enabled stays false for the rest of this OnGUI pass.
			if (fWindowScroll >= 1f || fScrollFos <= 0f)
				fWindowScroll = 1f;
			else
				GUI.enabled = false;
		}
	}
}
