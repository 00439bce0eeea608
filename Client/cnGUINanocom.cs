/*
 * Runs the in-game HUD panel anchored to the right screen edge: a queue of pop-up messages and
 * prompts, a sliding command menu, a tile-based minimap with markers, a circular fusion-matter
 * gauge with three booster icons, objective text and race timers. The static SendMessageBox
 * overloads reach the instance stored by Awake and call SetMessageBox, which queues cnNanoMessage
 * entries in MsgboxList. Update counts down the head entry, fires its second callback on expiry
 * and pops it. OnOwnGUI draws everything; SelectButton only sets bPopflag, and the next Update
 * removes the entry. Update and OnOwnGUI do nothing until LoadAssets has filled npcTables and
 * FMBar, and they use the player and manager references that SetAvatar stores.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Runtime.InteropServices;

/// <summary>
/// Single-instance HUD component. Awake stores the instance in pNanocom, so the static
/// SendMessageBox methods throw until an instance has woken.
/// </summary>
public class cnGUINanocom : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this string as the GameObject's name.
	/// </summary>
	public static string OwnName = "GameHUD";

	// HUD Colors.
	private Color FMFatigueColor = Color.white;
	
	// HUD vars.
	private float fDegree = 0.0f;

	/// <summary>
	/// Seconds per hour and per day. The booster texture getters compare remaining seconds against
	/// them.
	/// </summary>
	private const int HOUR = 3600;
	private const int DAY = 86400;

	/// <summary>
	/// Rebuilt every GUI pass in which the mouse is over an active booster icon.
	/// </summary>
	public FMBoosterMouseOver pop;
	public GUISkin boosterSkin;
	/// <summary>
	/// Localized menu labels, filled by SetAvatar in display order. RenderMenu works out which
	/// button was clicked by comparing each label with fresh TextManager lookups, so these entries
	/// must match those lookups exactly.
	/// </summary>
	private ArrayList ButtonName = new ArrayList();
	/// <summary>
	/// Minimap marker textures, indexed by table icon numbers and by fixed indices in
	/// RenderMinimap.
	/// </summary>
	public Texture[] mapIcons;
	public GUISkin pMenuSkin;
	public Texture rtBackImage;
	public Texture rtBackImage2Left;
	public Texture rtBackImage2Right;
	public Texture rtNewBackImage;
	public Texture rtAlarmImage;
	public Texture FMBar;
	public Texture FMBarRight;
	public Texture bonusFMBar;
	public Texture bonusFMBarRight;
	public Texture restFMBar;
	public Texture restFMBarRight;
	/// <summary>
	/// The twelve booster textures are private and are loaded only by the circle-gauge branch of
	/// LoadAssets.
	/// </summary>
	private Texture boostQuestFull;
	private Texture boostQuest1Day;
	private Texture boostQuest1Hour;
	private Texture boostQuestEmpty;
	private Texture boostCombatFull;
	private Texture boostCombat1Day;
	private Texture boostCombat1Hour;
	private Texture boostCombatEmpty;
	private Texture boostRaceFull;
	private Texture boostRace1Day;
	private Texture boostRace1Hour;
	private Texture boostRaceEmpty;
	public Texture boostTriLeft;
	public Texture boostTriRight;
	public Texture boostInactiveMouseOver;
	/// <summary>
	/// RenderMenu rewrites these three rects on every repaint, in menu-group coordinates.
	/// RenderMouseOver then offsets them by the window rect to hit-test the mouse.
	/// </summary>
	public Rect raceBoostRect;
	public Rect combatBoostRect;
	public Rect questBoostRect;
	public Texture backMenuTexture;
	public Texture LineEffect;
	public Material minimapMaterial;
	/// <summary>
	/// Private instance of minimapMaterial, created lazily in RenderMaps. The per-piece texture
	/// scale and offset changes go to this instance, not to the shared asset.
	/// </summary>
	private Material minimapMat;
	public Texture plusTexture;
	public Texture minusTexture;
	public Texture mailTexture;
	public Texture NanoComNPCBg;
	public Texture NanoComNanoBg;
	public Texture NanoComUserBg;
	public Texture NanoComEtcBg;
	public Texture MinimapAlpha;
	public Texture RingTexture;
	public Texture blackBack;
	public Texture EmailNoticeTexture;
	public Texture EmailNoticeTextureOver;
	public Texture TaskBustTexture;
	public Texture BoxAlpha;
	/// <summary>
	/// NewRingEvent sets this to 1 and Update counts it down. While it is positive, RenderMenu
	/// bounces the ring icon.
	/// </summary>
	private float fRingEffectTime;
	public Texture BonusTexture;
	/// <summary>
	/// Set by SetNewMail and cleared by Update once fEMailAlarmTime runs out. While it is set and
	/// the menu is closed, RenderMenu blinks the mail icon.
	/// </summary>
	private bool bNewMail;
	/// <summary>
	/// Countdown in seconds for the new-mail blink. SetNewMail starts it at 2.
	/// </summary>
	public float fEMailAlarmTime;
	public bool bViewMenu;
	/// <summary>
	/// Progress of the menu slide. It starts at 1 when the menu opens or closes and Update
	/// subtracts 2 × deltaTime, so a slide lasts about half a second. Hotkeys, the task-end timer
	/// and the objective text wait for it to reach 0.
	/// </summary>
	public float fSlideMenu;
	public bool bViewWayPoint;
	public bool bViewShiny;
	public bool bViewMob;
	public Vector3 WayPointpt;
	/// <summary>
	/// Lifetime in seconds of prompts. Types below eBtn_YesNo get half of it.
	/// </summary>
	public float fNanoMessageTime;
	public Rect minimapRect;
	public Rect WindowRect;
	public Rect MenuRect;
	public Rect FMRect;
	public Rect plusRect;
	public Rect minusRect;
	public Rect mailRect;
	public string jalvelorName;
	public Rect jalvelorRect;
	public Rect NanoComNpcBox;
	public Rect NanoComNanoBox;
	public Rect NanoComUserBox;
	public Rect NanoMessageRect;
	public Rect NanoTitleRect;
	public Rect NanoTextRect;
	public Rect NpcIconRect;
	public Rect NanoIconRect;
	public Rect NanoPopupRect;
	public Rect NanoPopupTextRect;
	public Rect NanoYesRect;
	public Rect NanoNoRect;
	public Rect NanoOkRect;
	public Rect timeMachineRect;
	public Rect timeMachineBut;
	public Rect timeMachineInBoxRect;
	public Rect edRect;
	private Rect RenderEDRect;
	private Rect ButtonRect;
	private Rect EMailRect;
	public GUISkin timeSkin;
	public Texture[] IconTexture;
	public Texture[] MapTexture;
	private GameObject myUser;
	private cnOwnAvatarStatus myOwnStatus;
	private Status myStatus;
	private cnAvatarThirdPersonMove myATP;
	/// <summary>
	/// Minimap zoom, measured in 32-unit tiles across the view. The plus and minus buttons clamp it
	/// to 4..8, and a smaller value shows less ground.
	/// </summary>
	public float fMiniMapRatio;
	public float fRotateAngleDegrees;
	public Vector2 fPivotPoint;
	private MiniMapNpc ClientNPCs;
	/// <summary>
	/// Time of the last zone-name refresh. Update refreshes once fCheckInterval seconds have passed
	/// since this time.
	/// </summary>
	private float fCheckTime;
	public float fCheckInterval;
	private NpcContainer pNpcContainer;
	private cnShinyContainer pShinyContainer;
	/// <summary>
	/// Queue of cnNanoMessage entries; only index 0 is shown. SetMessageBox appends plain messages
	/// at the tail and puts prompts ahead of the first plain message, so prompts are served before
	/// messages.
	/// </summary>
	private ArrayList MsgboxList = new ArrayList();
	/// <summary>
	/// Slide-in progress of the head message. It is reset to 1 whenever a new head appears, and
	/// Update lowers it at 2 per second down to 0. The voice line plays once it reaches 0.
	/// </summary>
	private float fNewMessagetime;
	private cnMissionManager missionManager;
	private cnGroupManager GroupManager;
	private NpcTableScript npcTables;
	private QuestItemTableScript questitemTables;
	/// <summary>
	/// Instance used by the static SendMessageBox overloads. Awake sets it.
	/// </summary>
	private static cnGUINanocom pNanocom;
	/// <summary>
	/// Set by SelectButton during the GUI pass. Update removes the head entry on its next run, so
	/// the list does not change between the GUI calls of one frame.
	/// </summary>
	private bool bPopflag;
	private bool bTimeWarp;
	private float fNewUserMailTime;
	/// <summary>
	/// Raised by ReceiveTaskEnd for a 2 second banner. Its timer runs only while the menu is closed
	/// and not sliding.
	/// </summary>
	private bool bTaskEnd;
	private float fTaskEndTimer;
	/// <summary>
	/// False from a new mail's arrival until the E-MAIL screen is opened. While false, RenderMenu
	/// overlays a notice on the E-MAIL button.
	/// </summary>
	private bool bNewMailSelect;
	/// <summary>
	/// Set when the queue reaches exactly one entry. Update then plays the slide-in sound once.
	/// </summary>
	private bool bPlaySoundFlag;
	/// <summary>
	/// Makes PlayVO play the head entry's voice only once. PlaySound clears it whenever a non-empty
	/// queue slides in.
	/// </summary>
	private bool bPlayVO;
	private GUIStyle TimePremBut;
	private GUIStyle TimePremButBack;
	private GUIStyle TimeTimeBut;
	private GUIStyle TimeTimebutBack;
	private GUIStyle TimeIcon;
	public Rect rectTimeIcon;
	private GUIStyle MenuImageWindow;
	private GUIStyle MenuImageWindow2;
	private GUIStyle MenuCenterBox;
	private GUIStyle MenuCenterBox2;
	private GUIStyle MenuBigFont70;
	private GUIStyle MenuBigFont14;
	private GUIStyle MenuMessageText;
	private GUIStyle MenuRedButton;
	private GUIStyle MenuGreenButton;
	private GUIStyle MenuButton;
	private GUIStyle MenuCloseButton;
	private GUIStyle MenuFullscreenToggleF;
	private GUIStyle MenuFullscreenToggleW;
	private GUIStyle MenuSmallFont;
	/// <summary>
	/// Latch that plays the race timer sound once per race, the first time fewer than 11 seconds
	/// remain. Update clears it when no race is running.
	/// </summary>
	private bool bPlayRaceTimeOutSound;
	/// <summary>
	/// Update rebuilds the objective title and body every frame; RenderMenu draws them.
	/// </summary>
	private string MissionTitle;
	private string MissionBody;
	/// <summary>
	/// True while the current zone name equals the local name of "The Future". It is refreshed on
	/// the check interval and gates the time machine button.
	/// </summary>
	private bool bFutureZone;
	/// <summary>
	/// Last fusion-matter value seen. Update recomputes fDegree only when the player's value
	/// differs from it.
	/// </summary>
	private int iFusionMatter;
	private Rect FusionMatterRect;
	private int iFusionMatterIdx;
	private Vector2 FusionMatterPivot;
	private Vector2 FusionMatterRot;
	public float ddd;
	/// <summary>
	/// True during OnOwnGUI while the head entry's type is strictly above eBtn_YesNo. In that case
	/// the menu, minimap zoom and zone label are drawn disabled behind the modal prompt.
	/// </summary>
	public bool bNanoComMsg;
	private Rect NanoRect;
	private Rect timeRect;
	/// <summary>
	/// RenderMaps stores the tile indices spanned by the view here. The world is cut into a 4×4
	/// grid of minimap textures.
	/// </summary>
	private int top;
	private int bottom;
	private int left;
	private int right;
	private float fnRatio;
	private Rect tnRect;
	private float fTileCoverX;
	private float fTileCoverY;
	private Rect nnRect;
	private Rect mnRect;
	private Rect nnRect2;
	private float xskip;
	private float yskip;
	private Rect mapRect;
	/// <summary>
	/// Scratch values for RenderMinimap: the player position normalized by 8192, with z copied into
	/// y.
	/// </summary>
	private Vector3 UserPosition;
	private Rect tempRect;
	private Vector2 vCenter;
	private Vector2 retPos;
	private Rect npcRect;
	/// <summary>
	/// Scratch rect that RenderMenu reuses for each panel it places.
	/// </summary>
	public Rect bkRect;
	
	/// <summary>
	/// Reads the message text from table 6 at row iStrNum and formats strlist into it with
	/// AvatarUtil.PrintF. Title and tex become the initial title and icon; SetMessageBox overwrites
	/// them for NPC, Nano and invitation types.
	/// </summary>
	public static cnNanoMessage SendMessageBox(string Title, Texture tex, GameObject pMode, int iNpc, int iStrNum, int iButtonType,
	                                    object obj, string funcName1, string funcName2, params string[] strlist)
	{
		MessageElement StringTableInfo = TableContainer.GetTableData(6, 0, iStrNum) as MessageElement;
		string OutString = StringTableInfo.m_szString;
		return pNanocom.SetMessageBox(pMode, iNpc, 0, AvatarUtil.PrintF( OutString, strlist ), iButtonType, obj, funcName1, funcName2, tex, Title);
	}
	/// <summary>
	/// Same as the table overload, but the caller supplies the format string directly.
	/// </summary>
	public static cnNanoMessage SendMessageBox(string Title, Texture tex, GameObject pMode, int iNpc, string outstring, int iButtonType,
	                                    object obj, string funcName1, string funcName2, params string[] strlist)
	{
		return pNanocom.SetMessageBox(pMode, iNpc, 0, AvatarUtil.PrintF(outstring, strlist), iButtonType, obj, funcName1, funcName2, tex, Title);
	}

    /// <summary>
    /// Table-text overload with no title or icon. The optional parameters default to no callbacks
    /// and no input object.
    /// </summary>
    public static cnNanoMessage SendMessageBox(GameObject pMode, int iNpc, int iStrNum, int iButtonType,
                                        object obj = null, string funcName1 = "", string funcName2 = "", params string[] strlist)
    {
        MessageElement StringTableInfo = TableContainer.GetTableData(6, 0, iStrNum) as MessageElement;
        string OutString = StringTableInfo.m_szString;
        return pNanocom.SetMessageBox(pMode, iNpc, 0, AvatarUtil.PrintF( OutString, strlist ), iButtonType, obj, funcName1, funcName2, null, null);
    }
    /// <summary>
    /// Caller-text overload with no title or icon and optional callbacks.
    /// </summary>
    public static cnNanoMessage SendMessageBox(GameObject pMode, int iNpc, string outstring, int iButtonType,
                                      object obj = null, string funcName1 = "", string funcName2 = "", params string[] strlist)
	{
		return pNanocom.SetMessageBox(pMode, iNpc, 0, AvatarUtil.PrintF(outstring, strlist), iButtonType, obj, funcName1, funcName2, null, null);
	}

	/// <summary>
	/// Only overload that passes a nano index, so it is the way to build eBtn_Nano messages.
	/// </summary>
	public static cnNanoMessage SendMissionMessageBox(GameObject pMode, int iNpc, int iNano, string outstring, int iButtonType,
										  object obj, string funcName1, string funcName2, params string[] strlist)
	{
		return pNanocom.SetMessageBox(pMode, iNpc, iNano, AvatarUtil.PrintF(outstring, strlist), iButtonType, obj, funcName1, funcName2, null, null);
	}
	/// <summary>
	/// Builds one message and queues it. Title, icon and voice come from the tables for NPC and
	/// Nano types, or from fixed strings for invitation types. The message is also echoed to chat.
	/// The caller gets back the queued object and can hold on to it. funcName1 is sent to pMode
	/// when the player presses Yes; funcName2 is sent on No and on timeout.
	/// </summary>
	public cnNanoMessage SetMessageBox(GameObject pMode, int iNpc, int iNano, string outstring, int iButtonType,
										  object obj, string funcName1, string funcName2, Texture tex, string Gtitle)
	{
		cnNanoMessage pNanoMessage = new cnNanoMessage();
		pNanoMessage.OutString = outstring;
		pNanoMessage.ButtonType = iButtonType;
		// Example: with fNanoMessageTime = 10, a prompt stays 10 seconds and a plain message 5
		// seconds.
		if(iButtonType >= (int)cnNanoMessage.NanoComType.eBtn_YesNo)
		{
			pNanoMessage.fMaxTimer = fNanoMessageTime;
		}
		else
		{
			pNanoMessage.fMaxTimer = fNanoMessageTime * 0.5f;
		}
		pNanoMessage.pTargetGame = pMode;
		pNanoMessage.CallFuncName[0] = funcName1;
		pNanoMessage.CallFuncName[1] = funcName2;
		pNanoMessage.IconIndex = 0;
		pNanoMessage.IconTexture = tex;
		pNanoMessage.TitleString = Gtitle;
		if(iButtonType < (int)cnNanoMessage.NanoComType.eBtn_YesNo)
		{
			// NPC messages need a positive iNpc. The icon comes from the NPC's icon entry, the
			// title from its name string, and the voice clip name from that string row's
			// m_strComment2.
			if( iNpc > 0 && iButtonType == (int)cnNanoMessage.NanoComType.eBtn_Npc )
			{
				NpcTableElement pNpcInfo = TableContainer.GetTableData(10, 0, iNpc) as NpcTableElement;
				IconElement pIcon = TableContainer.GetTableData(10, 3, pNpcInfo.m_iIcon1) as IconElement;
				pNanoMessage.IconTexture = AvatarUtil.GetIconTexture(pIcon);
				StringTableElement StringTable = TableContainer.GetTableData(10, 1, pNpcInfo.m_iNpcName) as StringTableElement;
				pNanoMessage.TitleString = StringTable.m_strName;
				pNanoMessage.soundName = StringTable.m_strComment2;
			}
			else if( iNpc > 0 && iButtonType == (int)cnNanoMessage.NanoComType.eBtn_Nano )
			{
				int iNano2 = iNano;
				// During the tutorial, nano 1 is used whatever iNano was passed.
				if(cntutorialscript.bTutorial)
				{
					iNano2 = 1;
				}
				NanoElement pNanoInfo = TableContainer.GetTableData(9, 0, iNano2) as NanoElement;
				IconElement pIcon = TableContainer.GetTableData(9, 3, pNanoInfo.m_iIcon1) as IconElement;
				pNanoMessage.IconTexture = AvatarUtil.GetIconTexture(pIcon);
				NpcTableElement pNpcInfo = TableContainer.GetTableData(10, 0, iNpc) as NpcTableElement;
				StringTableElement StringTable = TableContainer.GetTableData(10, 1, pNpcInfo.m_iNpcName) as StringTableElement;
				pNanoMessage.soundName = StringTable.m_strComment2;
				pNanoMessage.TitleString = TextManager.GetStr("New Nano Mission!");
			}

			// Invitation types replace the title with a fixed localized string. IconIndex selects
			// from IconTexture: 1 for trade, 2 for buddy, 3 for group; all other types keep 0.
			switch(iButtonType)
			{
				case (int)cnNanoMessage.NanoComType.eBtn_TradeDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_Trade:
					pNanoMessage.TitleString = TextManager.GetStr("Trade Invitation");
					pNanoMessage.IconIndex = 1;
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_BuddyDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_BuddyAccept:
				case (int)cnNanoMessage.NanoComType.eBtn_Buddy:
					pNanoMessage.TitleString = TextManager.GetStr("Buddy request");
					pNanoMessage.IconIndex = 2;
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_GroupDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_Group:
					pNanoMessage.TitleString = TextManager.GetStr("Group Invitation");
					pNanoMessage.IconIndex = 3;
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_ClubDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_Club:
					pNanoMessage.TitleString = TextManager.GetStr("Club request");
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_Skill:
					pNanoMessage.TitleString = TextManager.GetStr("Skill Message");
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_RecallPoint:
					pNanoMessage.TitleString = TextManager.GetStr("Recall Point");
					break;
			}
			
			pNanoMessage.InputObject = obj;
			
			// A message arriving in an empty queue becomes the head at once, so its slide-in
			// restarts.
			if( MsgboxList.Count == 0 )
				fNewMessagetime = 1.0f;
			
			MsgboxList.Add(pNanoMessage);
			
			// Plain messages go to chat as NPC lines; prompts go as system messages.
			CnGuiChat.AddEventString((int)CnGuiChat.eChatType.NPC, pNanoMessage.TitleString + ": " + pNanoMessage.OutString);
		}
		else
		{
			switch(iButtonType)
			{
				case (int)cnNanoMessage.NanoComType.eBtn_TradeDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_Trade:
					pNanoMessage.TitleString = TextManager.GetStr("Trade Invitation");
					pNanoMessage.IconIndex = 1;
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_BuddyDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_BuddyAccept:
				case (int)cnNanoMessage.NanoComType.eBtn_Buddy:
					pNanoMessage.TitleString = TextManager.GetStr("Buddy request");
					pNanoMessage.IconIndex = 2;
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_GroupDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_Group:
					pNanoMessage.TitleString = TextManager.GetStr("Group Invitation");
					pNanoMessage.IconIndex = 3;
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_ClubDecline:
				case (int)cnNanoMessage.NanoComType.eBtn_Club:
					pNanoMessage.TitleString = TextManager.GetStr("Club request");
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_Skill:
					pNanoMessage.TitleString = TextManager.GetStr("Skill Message");
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_RecallPoint:
					pNanoMessage.TitleString = TextManager.GetStr("Recall Point");
					break;
			}
			
			pNanoMessage.InputObject = obj;
			
			// Prompts are ordered ahead of plain messages. Example: the queue [prompt A, message
			// B, message C] with new prompt D becomes [A, D, B, C].
			if( MsgboxList.Count == 0 )
			{
				MsgboxList.Add(pNanoMessage);
				fNewMessagetime = 1.0f;
			}
			else
			{
				bool bAdd = false;
				for(int i=0; i < MsgboxList.Count; i++)
				{
					cnNanoMessage pMessageElement = (cnNanoMessage)MsgboxList[i];
					if(pMessageElement.ButtonType < (int)cnNanoMessage.NanoComType.eBtn_YesNo)
					{
						// If the insertion point is 0, the new prompt displaces a shown plain
						// message and the slide restarts. The displaced message keeps whatever
						// timer it had left.
						MsgboxList.Insert(i, pNanoMessage);
						if(i == 0)
							fNewMessagetime = 1.0f;
						bAdd = true;
						break;
					}
				}
				if(!bAdd)
					MsgboxList.Add(pNanoMessage);
			}
			
			CnGuiChat.AddEventString((int)CnGuiChat.eChatType.SystemMessage, pNanoMessage.TitleString + ": " + pNanoMessage.OutString);
		}

		// The slide-in sound is only requested when the queue goes from empty to one entry. Later
		// arrivals wait silently behind the head.
		if(MsgboxList.Count == 1)
		{
			bPlaySoundFlag = true;
		}


		return pNanoMessage;
	}

	/// <summary>
	/// Update calls this after the head changes. An emptied queue plays the slide-out sound.
	/// Otherwise the slide-in sound plays and bPlayVO is reset, so the new head's voice can play
	/// once it has slid in.
	/// </summary>
	void PlaySound()
	{
		if(MsgboxList.Count <= 0)
		{
			SoundUtil.Playsound("Comm_SlideOut");
		}
		else
		{
			SoundUtil.Playsound("Comm_SlideIn");
			bPlayVO = false;
		}
	}

	/// <summary>
	/// Plays the head entry's voice clip once per head. Update calls it only when the queue is
	/// non-empty and the slide-in has finished.
	/// </summary>
	void PlayVO()
	{
		if(bPlayVO)
			return;
		bPlayVO = true;

		cnNanoMessage aNanoMsg = (cnNanoMessage)MsgboxList[0];
		if(aNanoMsg.soundName != null)
		{
			AvatarUtil.CallVoicePlay(Camera.main.transform, aNanoMsg.soundName, eVoice.NanoComMessage);
		}
	}


						
	/// <summary>
	/// Opens or closes the menu with the animated slide and a sound.
	/// </summary>
	public void SetViewMenu(bool bView)
	{
		bViewMenu = bView;
		fSlideMenu = 1.0f;

		if(bViewMenu)
			SoundUtil.Playsound("Open_Screen");
		else
			SoundUtil.Playsound("Close_Screen");
	}
	/// <summary>
	/// Switches the menu at once, with no slide and no sound.
	/// </summary>
	public void ForceSetViewMenu(bool bView)
	{
		bViewMenu = bView;
		fSlideMenu = 0.0f;
	}

	/// <summary>
	/// Shows the task-end banner for 2 seconds. It fades during the last second.
	/// </summary>
	public void ReceiveTaskEnd()
	{
		bTaskEnd = true;
		fTaskEndTimer = 2.0f;
	}
	/// <summary>
	/// Each load is guarded by a null check, so repeated calls only fill in what is missing. The
	/// four menu styles are fetched from pMenuSkin on every call, so pMenuSkin must be assigned.
	/// </summary>
	public void LoadAssets()
	{
		// Update returns early until npcTables is set, so this lookup also switches Update on.
		if(npcTables == null)
			npcTables = TableContainer.GetTable(10) as NpcTableScript;

 		if(questitemTables == null)
			questitemTables = TableContainer.GetTable(29) as QuestItemTableScript;


		// MapTexture needs at least 16 slots. Slot i holds file number i+1, so slot 0 holds
		// all_minimap_01.
		for(int i=0; i < 16; i++)
		{
			if(MapTexture[i] == null)
			{
				MapTexture[i] = AssetLoader.Load("UIAssets/UI_minimap/all_minimap_"+(i+1).ToString("00")+".png", typeof(Texture)) as Texture;
			}
		}

		// HUD Textures.
		if( FMBar == null )
		{
			// Normal Bar.
			if( localized.expBartype == eExpBar.eCircleType )
			{
				// Texture2Ds.
				FMBar                = AssetLoader.Load("UIAssets/UI_fusionMeter/fusionmeter_regular.png", typeof(Texture)) as Texture;
				// FMBar doubles as the "HUD loaded" marker: this block runs only while it is null,
				// and OnOwnGUI draws nothing until it is set. In circle mode it also guards the
				// one-time InitCycleFMBar offsets.
				FMBarRight           = AssetLoader.Load("UIAssets/UI_fusionMeter/fusionmeter_regular_right.png", typeof(Texture)) as Texture;
				restFMBar            = AssetLoader.Load("UIAssets/UI_fusionMeter/fusionmeter_fatigued.png", typeof(Texture)) as Texture;
				restFMBarRight       = AssetLoader.Load("UIAssets/UI_fusionMeter/fusionmeter_fatigued_right.png", typeof(Texture)) as Texture;
				bonusFMBar           = AssetLoader.Load("UIAssets/UI_fusionMeter/fusionmeter_bonus.png", typeof(Texture)) as Texture;
				bonusFMBarRight      = AssetLoader.Load("UIAssets/UI_fusionMeter/fusionmeter_bonus_right.png", typeof(Texture)) as Texture;
				boostQuestFull       = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_full.png", typeof(Texture)) as Texture;
				boostQuest1Day       = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_1day.png", typeof(Texture)) as Texture;
				boostQuest1Hour      = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_1hour.png", typeof(Texture)) as Texture;
				boostQuestEmpty      = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_quest_empty.png", typeof(Texture)) as Texture;
				boostCombatFull      = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_full.png", typeof(Texture)) as Texture;
				boostCombat1Day      = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_1day.png", typeof(Texture)) as Texture;
				boostCombat1Hour     = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_1hour.png", typeof(Texture)) as Texture;
				boostCombatEmpty     = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_combat_empty.png", typeof(Texture)) as Texture;
				boostRaceFull        = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_full.png", typeof(Texture)) as Texture;
				boostRace1Day        = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_1day.png", typeof(Texture)) as Texture;
				boostRace1Hour       = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_1hour.png", typeof(Texture)) as Texture;
				boostRaceEmpty       = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_race_empty.png", typeof(Texture)) as Texture;
				boostTriLeft         = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_left_tri.png", typeof(Texture)) as Texture;
				boostTriRight        = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_right_tri.png", typeof(Texture)) as Texture;
				boostInactiveMouseOver = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_inactive_mouseover.png", typeof(Texture)) as Texture;

				// Initialize component objects.
				InitCycleFMBar();
			}
			// Classic Bar.
			else
			{
				// Classic mode loads only FMBar. RenderMenu then draws rtNewBackImage instead of
				// the gauge.
				FMBar = AssetLoader.Load("UIAssets/UI_fusionMeter/fusionmeter.psd", typeof(Texture)) as Texture;
			}
		}
		
		// Used only when no material was assigned to minimapMaterial.
		if(minimapMaterial == null)
		{
			minimapMaterial = (Material)AssetLoader.Load("UIAssets/UI_minimap/MiniMap.mat", typeof(Material));
		}

		// The menu's label styles, from its skin (as the nano wheel takes its own).
		MenuImageWindow = pMenuSkin.GetStyle("imagewindow");
		// The remaining styles in the field list are not set here.
		MenuImageWindow2 = pMenuSkin.GetStyle("imagewindow2");
		MenuCenterBox = pMenuSkin.GetStyle("centerbox");
		MenuCenterBox2 = pMenuSkin.GetStyle("centerbox2");

	}
	
	
	// HUD Init.
	void InitCycleFMBar()
	{
		// Change HUD to visual c.
		WindowRect.x = 7.0f;
		// The circle gauge uses a fixed 187×183 window rect.
		WindowRect.y = -4.0f;
		WindowRect.width = 187.0f;
		WindowRect.height = 183.0f;
		
		// Offset the minimap display.
		minimapRect.x += 12.0f;
		// These offsets are added, not assigned, so they are applied exactly once. LoadAssets
		// calls this only while FMBar is still null.
		minimapRect.y += 1.0f;

		// Offset the map text.
		jalvelorRect.x += 12.0f;
		// The zone label moves by the same offset as the minimap.
		jalvelorRect.y += 1.0f;

		// Set the point for the pivot.
		fPivotPoint.x = 99.0f;
		// Pivot in menu-group coordinates that RenderMenu rotates the gauge overlay around.
		fPivotPoint.y = 91.0f;

	}
	
	/// <summary>
	/// Stores the instance used by the static message API.
	/// </summary>
	void Awake()
	{
		// Renames the GameObject to OwnName.
		transform.name = OwnName;
		pNanocom = this;
	}

	/// <summary>
	/// Takes the player avatar's transform. It rebuilds the menu labels in the current language,
	/// caches the avatar's components and the mission, group, NPC and shiny managers, and drops any
	/// queued messages. Update and OnOwnGUI dereference these references without null checks.
	/// </summary>
	void SetAvatar(Transform tr)
	{
		// The labels are re-fetched on each call, so a language change takes effect on the next
		// avatar.
		ButtonName.Clear();
		ButtonName.Add(TextManager.GetStr("MY STUFF"));
		ButtonName.Add(TextManager.GetStr("JOURNAL"));
		ButtonName.Add(TextManager.GetStr("E-MAIL"));
		ButtonName.Add(TextManager.GetStr("MAP"));
		ButtonName.Add(TextManager.GetStr("SETTINGS"));
		ButtonName.Add(TextManager.GetStr("GAME GUIDE"));
		ButtonName.Add(TextManager.GetStr("EXIT GAME"));

		bTimeWarp = false;
		bNewMailSelect = true;

		myUser = tr.gameObject;
		myOwnStatus = myUser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		myStatus = myUser.GetComponent(typeof(Status)) as Status;
		myATP  = myUser.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
		missionManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Mission).GetComponent(typeof(cnMissionManager)) as cnMissionManager;
		GroupManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Group).GetComponent(typeof(cnGroupManager)) as cnGroupManager;
		pNpcContainer = GlobalManager.GetManager((int)cnEvent.ManagerType.Npc).GetComponent(typeof(NpcContainer)) as NpcContainer;
		pShinyContainer = GlobalManager.GetManager((int)cnEvent.ManagerType.Shiny).GetComponent(typeof(cnShinyContainer)) as cnShinyContainer;

		
		// Messages queued for a previous avatar are dropped without firing their callbacks.
		MsgboxList.Clear();
	}

	/// <summary>
	/// Plays the arrival sound, starts the 2 second blink and turns on the notice on the E-MAIL
	/// button.
	/// </summary>
	void SetNewMail(int iType)
	{
		SoundUtil.Playsound("Email_Arrived");
		bNewMail = true;
		fEMailAlarmTime = 2.0f;
		bNewMailSelect = false;
	}

	/// <summary>
	/// Starts the 1 second bounce of the race ring icon.
	/// </summary>
	public void NewRingEvent()
	{
		fRingEffectTime = 1.0f;
	}
	/// <summary>
	/// Per-frame timers, message queue expiry, hotkeys, objective text and the periodic mail check.
	/// Nothing runs until the game is ready and LoadAssets has set npcTables.
	/// </summary>
	void Update()
	{
		if(GameFrame.IsReadyForPlay() == false || npcTables == null)
		{
			return;
		}

		// The task-end banner counts down only while the menu is fully closed. Its time is frozen
		// while the menu is open or sliding.
		if(bViewMenu == false && fSlideMenu <= 0.0f)
		{
			if(bTaskEnd)
			{
				fTaskEndTimer -= Time.deltaTime;
				if(fTaskEndTimer < 0.0f)
				{
					bTaskEnd = false;
				}
			}
		}

		// Remaining race time is fRaceLimitTime minus the time since fStartTime. Example: a 60
		// second limit started 50 seconds ago leaves 10, which is under 11, so the timer sound
		// plays once.
		if(myOwnStatus && myOwnStatus.bRingRace == true)
		{
			float fCDSec = myOwnStatus.fRaceLimitTime - (Time.time - myOwnStatus.fStartTime);
			if( fCDSec < 11.0f )
			{
				if(bPlayRaceTimeOutSound == false)
				{
					bPlayRaceTimeOutSound = true;
					SoundUtil.Playsound("Timer_Race");
				}
			}
		}
		else
		{
			bPlayRaceTimeOutSound = false;
		}

		// Ends the new-mail blink after fEMailAlarmTime seconds.
		if(bNewMail)
		{
			fEMailAlarmTime -= Time.deltaTime;
			if(fEMailAlarmTime < 0.0f)
			{
				bNewMail = false;
			}
		}

		// The gauge pulses only when all boosts are active. |cos(πt/2)| swings between 0 and 1
		// every 2 seconds; otherwise the tint stays opaque.
		if( localized.expBartype == eExpBar.eCircleType )
		{
			FMFatigueColor = Color.white;
			if( UserContainer.GetPlayerContainer().AreAllBoostsActive() )
				FMFatigueColor.a = Mathf.Abs( Mathf.Cos( Time.time * 3.1415927f * 0.5f ));
			else
				FMFatigueColor.a = 1.0f;
			
			// The cast to float avoids integer division, and Mathf.Min caps the angle at a full
			// circle. Example: 750 of 1000 gives 270 degrees; 1200 of 1000 gives 360.
			if(myOwnStatus != null && iFusionMatter != myOwnStatus.iFusionMatter)
			{
				iFusionMatter = myOwnStatus.iFusionMatter;
				fDegree = 360 * Mathf.Min(1.0f, (float)iFusionMatter / myOwnStatus.iMaxFusionMatter);
			}
		}
		
		// During a scripted scene event, the queue, message slide, menu slide and zone refresh all
		// pause.
		if(!cntutorialscript.IsSceneEvent())
		{
			if(MsgboxList.Count > 0)
			{
				// The slide-in finishes in half a second.
				fNewMessagetime -= Time.deltaTime * 2.0f;
				if(fNewMessagetime < 0.0f)
				{
					fNewMessagetime = 0.0f;
				}
			}
			if( fSlideMenu > 0.0f )
			{
				fSlideMenu -= Time.deltaTime * 2.0f;
			}
			// Zone name and future-zone flag refresh at most once per fCheckInterval.
			if((Time.time - fCheckTime) > fCheckInterval)
			{
				fCheckTime = Time.time;
				jalvelorName = WorldDataContainer.GetJalvelorName();
				
				string zoneName = WorldDataContainer.GetZoneName();
				if(zoneName == WorldDataContainer.GetLocalZoneName("The Future"))
				{
					bFutureZone = true;
				}
				else
				{
					bFutureZone = false;
				}
			}

			// Honors a sound request made by SetMessageBox.
			if(bPlaySoundFlag)
			{
				PlaySound();
				bPlaySoundFlag = false;
			}

			if(MsgboxList.Count > 0)
			{
				// A Yes or No press recorded by SelectButton in the last GUI pass. The head is
				// removed here, the next entry slides in and its sound plays.
				if(bPopflag)
				{
					MsgboxList.RemoveAt(0);
					bPopflag = false;
					fNewMessagetime = 1.0f;
					PlaySound();
				}
				else
				{
					
					// Only the head entry's timer runs; entries behind it keep their full time.
					cnNanoMessage aNanoMsgInfo = ((cnNanoMessage)MsgboxList[0]);
					aNanoMsgInfo.fMaxTimer -= Time.deltaTime;
					if( aNanoMsgInfo.fMaxTimer < 0.0f )
					{
						// Timing out sends the second callback, the same one the No button sends.
						// An unanswered prompt therefore counts as declined.
						if((aNanoMsgInfo.pTargetGame != null)
						   && (aNanoMsgInfo.CallFuncName[1] != null)
						   && (aNanoMsgInfo.CallFuncName[1].Length > 0))
							aNanoMsgInfo.pTargetGame.SendMessage(aNanoMsgInfo.CallFuncName[1], aNanoMsgInfo.InputObject);
						MsgboxList.RemoveAt(0);
						fNewMessagetime = 1.0f;
						PlaySound();
					}
					else if(fNewMessagetime <= 0.0f)
					{
						// The voice plays only after the message has fully slid in.
						PlayVO();
					}
				}
			}
		}

		if(fRingEffectTime > 0 )
		{
			fRingEffectTime -= Time.deltaTime;

		}

		// Hotkeys and D-pad shortcuts work only when the menu is fully closed, no system pop-up is
		// up and the tutorial is off. The first matching branch in the else-if chain wins. The
		// D-pad threshold is 0.3 in either direction.
		if(fSlideMenu <= 0.0f && bViewMenu == false && cnSystemMessageManager.IsSysPopUp() == false && cntutorialscript.bTutorial == false )
		{
            float fJoyX = ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.XBOX_DPAD_X);
            float fJoyY = ConfigurableInput.GetAxisOnly(ConfigurableInput.Axis.XBOX_DPAD_Y);
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.INVENTORY) || fJoyX > 0.3f)
            {
				OnStatus();
			}
			else if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.HELPWINDOW) || fJoyX > 0.3f)
			{
				OnNanoBook();
            }
            else if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.TASKLIST) || fJoyX < -0.3f)
            {
				OnJournal();
			}
            else if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.MAILBOX) || fJoyY > 0.3f)
            {
				OnEMail();
			}
            else if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.INGAMEOPTION))
            {
				OnOption();
			}
            else if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.MAPWINDOW))
            {
				OnWorldMap();
			}
            // The quit key first asks MainFrame through an event. The quit menu opens only when
            // the handler sets iReturn to 1.
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.QUIT))
            {
                cnEvent pQuitMenu = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);

                cnEvent.SendEvent(pQuitMenu);

                if (pQuitMenu.iReturn == 1)
                {
                    OnQuitMenu();
                }
            }
		}


		// Objective text is rebuilt every frame while a task is selected, missions are active, the
		// option is on and the menu is not sliding. Otherwise both strings are emptied, and
		// RenderMenu draws them empty.
		if(	missionManager.SelectMissionTask != null
		   &&  missionManager.m_ActivateMissionList.Count > 0
		   && cnOption.displayOption.bCurrentObjective && fSlideMenu <= 0.0f)
		{
			MissionTitle = missionManager.missionscript.m_pMissionStringData[missionManager.SelectMissionTask.GetMe().m_iHMissionName].m_pstrNameString;
			MissionBody = missionManager.missionscript.m_pMissionStringData[missionManager.SelectMissionTask.GetMe().m_iHCurrentObjective].m_pstrNameString;

			// Timed tasks append their remaining time, truncated to a whole number.
			if(missionManager.SelectMissionTask.GetMe().m_iSTGrantTimer > 0)
			{
				int min = (int)missionManager.SelectMissionTask.m_fRemainTime;
				MissionBody += "\n" + TextManager.GetStr("Remaining time") + ": " + min;
			}

			bool bFirst = false;
			// Up to three kill targets. Progress is the number needed minus the number remaining,
			// capped at the number needed. Example: need 5 with 2 remaining shows "Name : 3/5".
			// bFirst adds one blank line before the first entry.
			for(int i=0; i < 3; i++)
			{
				if( missionManager.SelectMissionTask.GetMe().m_iCSUEnemyID[i] > 0
				   && missionManager.SelectMissionTask.GetMe().m_iCSUNumToKill[i] > 0)
				{
					int iName = npcTables.m_pNpcData[missionManager.SelectMissionTask.GetMe().m_iCSUEnemyID[i]].m_iNpcName;

					int iCurrent = missionManager.SelectMissionTask.GetMe().m_iCSUNumToKill[i] - ( missionManager.SelectMissionTask.m_aiCurrentRemainEnemyNum[i] );
					if(iCurrent > missionManager.SelectMissionTask.GetMe().m_iCSUNumToKill[i])
						iCurrent = missionManager.SelectMissionTask.GetMe().m_iCSUNumToKill[i];
					
					if(!bFirst)
					{
						MissionBody += "\n";
					}
					
					MissionBody +=  npcTables.m_pNpcStringData[iName].m_strName + " : "  
						+  Mathf.Min(iCurrent, missionManager.SelectMissionTask.GetMe().m_iCSUNumToKill[i])
							+ "/"
							+  missionManager.SelectMissionTask.GetMe().m_iCSUNumToKill[i];
					bFirst = true;
					MissionBody += "\n";
				}
			}
			
			bFirst = false;
			// Item objectives follow the same pattern. bFirst is reset, so the item block gets its
			// own leading blank line.
			for(int i=0; i < 3; i++)
			{
				if( missionManager.SelectMissionTask.GetMe().m_iCSUItemID[i] > 0
				   && missionManager.SelectMissionTask.GetMe().m_iCSUItemNumNeeded[i] > 0)
				{
					int iName = questitemTables.m_pItemData[missionManager.SelectMissionTask.GetMe().m_iCSUItemID[i]].m_iItemName;

					int iCurrent = missionManager.SelectMissionTask.GetMe().m_iCSUItemNumNeeded[i] - ( missionManager.SelectMissionTask.m_aiCurrentRemainItemNum[i] );
					if(iCurrent > missionManager.SelectMissionTask.GetMe().m_iCSUItemNumNeeded[i])
						iCurrent = missionManager.SelectMissionTask.GetMe().m_iCSUItemNumNeeded[i];

					if(!bFirst)
					{
						MissionBody += "\n";
					}
					MissionBody +=  questitemTables.m_pItemStringData[iName].m_strName + " : " 
						+ Mathf.Min(iCurrent, missionManager.SelectMissionTask.GetMe().m_iCSUItemNumNeeded[i])
							+ "/"
							+ missionManager.SelectMissionTask.GetMe().m_iCSUItemNumNeeded[i];
					bFirst = true;
					MissionBody += "\n";
				}
			}

		}
		else
		{
			MissionTitle  = "";
			MissionBody = "";
		}

		// Asks the server for mail updates every 600 seconds. The timer starts at 0, so the first
		// request goes out on the first ready frame.
		fNewUserMailTime -= Time.deltaTime;
		if(GameFrame.IsReadyForPlay() && fNewUserMailTime < 0.0f)
		{
			Logger.Log("fNewUserMailTiem ");
			fNewUserMailTime = 600.0f;
			
			sP_CL2FE_REQ_PC_EMAIL_UPDATE_CHECK pUserMailCheckPacket = new sP_CL2FE_REQ_PC_EMAIL_UPDATE_CHECK();
			cnEvent.SendPacket(Marshal.SizeOf(pUserMailCheckPacket), 318767227, pUserMailCheckPacket);
		}
	}

	/// <summary>
	/// myevent[0] is the visibility flag and myevent[1] the Vector3 target. The target is read only
	/// when visible, so hiding keeps the old point.
	/// </summary>
	public void ReceiveWayPoint(cnEvent myevent)
	{
		bViewWayPoint = (bool)myevent[0];
		if(bViewWayPoint)
		{
			WayPointpt = (Vector3)myevent[1];
		}

	}

	/// <summary>
	/// Draw order: message panel, time machine button, menu and gauge, minimap, zoom buttons and
	/// zone label, race countdown, modal prompt, booster tooltips. GUI.enabled is set in three
	/// phases. A system pop-up or bEnabled false disables everything. A modal prompt also disables
	/// the menu and minimap. The dialog phase re-enables input so the prompt's own buttons work.
	/// </summary>
	public void OnOwnGUI(bool bEnabled)
	{
		if(FMBar == null)
			return;
		if(cnSystemMessageManager.IsSysPopUp() || bEnabled == false){
			GUI.enabled = false;
		}
		else{
			GUI.enabled = true;
		}

		GUI.skin = pMenuSkin;
		NanoRect = WindowRect;
		// The panel hugs the right edge and is extended by the menu's height so it covers the menu
		// below the gauge.
		NanoRect.x = Screen.width - WindowRect.width;
		NanoRect.height += MenuRect.height;


		GUI.depth = 8;

		// Drawn before the menu, so the menu paints over it.
		RenderNanoMessage(NanoRect);

		if(MsgboxList.Count == 0)
		{
			// Shown only with an empty message queue, payment flag 0, in the future zone and
			// outside the tutorial. The clickable button exists only while the mouse is inside
			// timeMachineInBoxRect; otherwise a label draws the idle look.
			if(CnCharSelectionMode.iPaymentFlag == 0 && bFutureZone && cntutorialscript.bTutorial == false)
			{
				{
					timeRect = timeMachineRect;
					timeRect.x = Screen.width - timeMachineRect.width;
					GUI.BeginGroup(timeRect);

					if(timeMachineInBoxRect.Contains(Event.current.mousePosition))
					{
						if(GUI.Button(timeMachineBut, "", TimePremBut))
						{
							// Sends an exit packet carrying the player's ID, then runs the
							// OnPayPage teardown.
							sP_CL2FE_REQ_PC_EXIT pPacket = new sP_CL2FE_REQ_PC_EXIT();
							pPacket.iID = myStatus.iID;
							cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), 318767106, pPacket);

							OnPayPage();
						}
					}
					else
					{
						GUI.Label(timeMachineBut, "", TimePremButBack);
					}
					GUI.EndGroup();
				}
			}
		}
		
		bNanoComMsg = false;
		if(MsgboxList.Count > 0)
		{
			cnNanoMessage aNanoMsg = (cnNanoMessage)MsgboxList[0];
			// Only types strictly above eBtn_YesNo count as modal here.
			if(aNanoMsg.ButtonType > (int)cnNanoMessage.NanoComType.eBtn_YesNo)
			{
				bNanoComMsg = true;
			}
		}
		if(cnSystemMessageManager.IsSysPopUp() || bNanoComMsg || bEnabled == false){
			GUI.enabled = false;
		}
		else{
			GUI.enabled = true;
		}
		// Menu and base cycle FM bar.
		RenderMenu(NanoRect);

		// RenderMinimap draws only in Repaint events, so it is independent of GUI.enabled.
		RenderMinimap();

		Rect FMrect = NanoRect;
		GUI.BeginGroup(NanoRect);

		// Plus lowers the ratio (closer view) down to 4; minus raises it up to 8.
		if(bViewMenu)
		{
			if(GUI.Button(plusRect, plusTexture, MenuImageWindow2))
			{
				SoundUtil.ButtonSound();
				fMiniMapRatio -= 1.0f;
				if(fMiniMapRatio < 4.0f)
					fMiniMapRatio = 4.0f;
			}
			if(GUI.Button(minusRect, minusTexture, MenuImageWindow2))
			{
				SoundUtil.ButtonSound();
				fMiniMapRatio += 1.0f;
				if(fMiniMapRatio > 8.0f)
					fMiniMapRatio = 8.0f;

			}
		}

		// Drop shadow: the zone name is drawn in black one pixel down-right, then in yellow on
		// top.
		GUI.color = Color.black;
		Rect tempRect = jalvelorRect;
		tempRect.x += 1.0f;
		tempRect.y += 1.0f;

		GUI.Label(tempRect, jalvelorName, MenuCenterBox2);
		GUI.color = Color.yellow;

		GUI.Label(jalvelorRect, jalvelorName, MenuCenterBox2);
		GUI.color = Color.white;
		GUI.EndGroup();


		// Large centered countdown for the last 10 seconds of a race.
		if(myOwnStatus.bRingRace == true)
		{
			float fCDSec = myOwnStatus.fRaceLimitTime - (Time.time - myOwnStatus.fStartTime);
			if( 0.0f < fCDSec && fCDSec < 11.0f )
			{
				// Fade alpha with 0.5f increments starting at 10 seconds.
				// Fade alpha to double (i.e. 0.25, 0.75) between increments for timer "Tick" feel (quicker fade).
				// Increasing scale size for a much larger HUD countdown display.
				int iShowtime =  Mathf.FloorToInt(fCDSec);
				// Within each second, the number is full size and opaque until the half-second
				// mark, then grows and fades. Example: fCDSec 7.3 gives 7, fCDval 0.3, scale 1.2
				// and alpha 0.6. At 7.8, fCDval is capped at 0.5, giving scale 1.0 and alpha 1.0.
				float fCDval = Mathf.Min(0.5f, fCDSec - iShowtime);
				Vector2 vv1 = new Vector2( 1.5f - fCDval, 1.5f - fCDval );
				GUIUtility.ScaleAroundPivot( vv1, new Vector2( Screen.width / 2, Screen.height / 2 ));
				Color def = Color.white;
				def.a = fCDval*2.0f;
				GUI.color = def;
				Rect rc110 = new Rect( 0f, 0f, (Screen.width), (Screen.height) );
				GUI.Label(rc110, iShowtime.ToString(), MenuBigFont70);
				Vector2 vv2 = new Vector2( 1.0f / ( 1.5f - fCDval ), 1.0f / ( 1.5f - fCDval ));
				// Scaling by the reciprocal around the same pivot undoes the first scale for the
				// GUI drawn after it.
				GUIUtility.ScaleAroundPivot( vv2, new Vector2( Screen.width / 2, Screen.height / 2 ));
			}
		}

		// Re-enables input for the modal prompt even when a prompt is pending, so its buttons
		// respond.
		if(cnSystemMessageManager.IsSysPopUp() || bEnabled == false){
			GUI.enabled = false;
		}
		else{
			GUI.enabled = true;
		}
		RenderNanoDialog();


		// Gets the panel rect so the booster rects can be turned into screen coordinates.
		RenderMouseOver(FMrect);
	}
	
	/// <summary>
	/// Draws the head message sliding out from the panel's left edge. Scene events hide it.
	/// </summary>
	void RenderNanoMessage(Rect nRect)
	{

		if(cntutorialscript.IsSceneEvent())
		{
			return;
		}

		if( MsgboxList.Count > 0 )
		{
			// Squaring, then taking the squared sine, eases the slide. At fNewMessagetime 1 the
			// width is 0 and x = nRect.x + 65. At 0 the width is full and x = nRect.x − width +
			// 65. Example: width 300, nRect.x 800: from x 865, width 0, to x 565, width 300.
			float tt = fNewMessagetime * fNewMessagetime;
			cnNanoMessage aNanoMsgInfo = ((cnNanoMessage)MsgboxList[0]);
			Rect ntRect = NanoMessageRect;

			float fRatio = Mathf.Sin(tt * 3.1415926f * 0.5f);
			fRatio *= fRatio;
			ntRect.x = nRect.x - NanoMessageRect.width + 
				(fRatio * NanoMessageRect.width) + 65.0f;
			ntRect.width = (1.0f-fRatio) * NanoMessageRect.width;
			GUI.BeginGroup(ntRect);
			
			// NPC and Nano types use their own backgrounds and icon rects. Invitation types use
			// the fixed IconTexture entry and add a countdown. eBtn_Etc uses the message's own
			// icon. Anything else gets the user box without an icon.
			switch( aNanoMsgInfo.ButtonType )
			{
				case (int)cnNanoMessage.NanoComType.eBtn_Npc:
					GUI.Label(NanoComNpcBox, NanoComNPCBg);
					GUI.Label(NanoTitleRect, aNanoMsgInfo.TitleString, MenuBigFont14);
					GUI.Label(NanoTextRect, aNanoMsgInfo.OutString, MenuMessageText);
					if(aNanoMsgInfo.IconTexture != null)
						GUI.DrawTexture(NpcIconRect, (Texture)aNanoMsgInfo.IconTexture);
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_Nano:
					GUI.Label(NanoComNanoBox, NanoComNanoBg);
					GUI.Label(NanoTitleRect, aNanoMsgInfo.TitleString, MenuBigFont14);
					GUI.Label(NanoTextRect, aNanoMsgInfo.OutString, MenuMessageText);
					if(aNanoMsgInfo.IconTexture != null)
						GUI.DrawTexture(NanoIconRect, (Texture)aNanoMsgInfo.IconTexture);
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_Trade:
				case (int)cnNanoMessage.NanoComType.eBtn_Buddy:
				case (int)cnNanoMessage.NanoComType.eBtn_Group:
				case (int)cnNanoMessage.NanoComType.eBtn_Club:
				case (int)cnNanoMessage.NanoComType.eBtn_Skill:
					Rect rtTitle = NanoTitleRect;
				
					GUI.Label(NanoComNpcBox, NanoComEtcBg);
					GUI.Label(NanoTitleRect, aNanoMsgInfo.TitleString, MenuBigFont14);
					if(IconTexture[aNanoMsgInfo.IconIndex] != null)
						GUI.DrawTexture(NpcIconRect, (Texture)IconTexture[aNanoMsgInfo.IconIndex]);

					string strText = aNanoMsgInfo.OutString;
					strText += "\n\n" + TextManager.GetStr("Press Enter to accept or decline.") + "\n";
					// Remaining seconds are rounded by the "0" format; the timer comes from
					// Update's countdown.
					strText += (aNanoMsgInfo.fMaxTimer).ToString("0") + " seconds remaining. ";

					rtTitle = NanoTextRect;
					GUI.Label(rtTitle, strText, MenuMessageText);
					break;
				case (int)cnNanoMessage.NanoComType.eBtn_Etc:
					GUI.Label(NanoComNpcBox, NanoComEtcBg);
					GUI.Label(NanoTitleRect, aNanoMsgInfo.TitleString, MenuBigFont14);
					GUI.Label(NanoTextRect, aNanoMsgInfo.OutString, MenuMessageText);
					if(aNanoMsgInfo.IconTexture != null)
						GUI.DrawTexture(NpcIconRect, (Texture)aNanoMsgInfo.IconTexture);
					break;

				default:
					GUI.Label(NanoComUserBox, NanoComUserBg);
					GUI.Label(NanoTitleRect, aNanoMsgInfo.TitleString, MenuBigFont14);
					string strText3 = aNanoMsgInfo.OutString;
					GUI.Label(NanoTextRect, strText3, MenuMessageText);
					break;
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Full-screen modal prompt. It is drawn only while the menu is open and the head type is
	/// strictly above eBtn_YesNo. Other prompts stay in the side panel until their timer ends.
	/// </summary>
	void RenderNanoDialog()
	{
		
		
		if( MsgboxList.Count > 0 )
		{
			cnNanoMessage aNanoMsgInfo = ((cnNanoMessage)MsgboxList[0]);
			
			
			
			if(bViewMenu && aNanoMsgInfo.ButtonType > (int)cnNanoMessage.NanoComType.eBtn_YesNo)
			{
				// Stops auto-run while the prompt is up.
				myATP.SetAutoRun(false);
				// Dims the whole screen with blackBack at half alpha before centering the popup.
				Color color = Color.white;
				color.a = 0.5f;
				GUI.color = color;
				
				Rect r1 = new Rect(0,0, Screen.width, Screen.height);
				GUI.DrawTexture(r1, blackBack);
				GUI.color = Color.white;
				Rect wr = NanoPopupRect;
				wr.x = (Screen.width - NanoPopupRect.width) * 0.5f;
				wr.y = (Screen.height - NanoPopupRect.height) * 0.5f;
				GUI.BeginGroup(wr);
				GUI.Box(NanoPopupRect, "");
				Rect r2 = new Rect(70,30,415,87);
				GUI.Label(r2, "", "MessageArea");
				// A Unity object converts to true only when a texture is assigned.
				if(IconTexture[aNanoMsgInfo.IconIndex])
				{
					Rect r3 = new Rect(25,15,62,62);
					GUI.DrawTexture(r3, IconTexture[aNanoMsgInfo.IconIndex], ScaleMode.ScaleToFit);
				}

				string sztmp = aNanoMsgInfo.OutString;
				// Trade, buddy and group prompts get a header and an expiry line. Skill prompts
				// get only the expiry line.
				if(aNanoMsgInfo.ButtonType==(int)cnNanoMessage.NanoComType.eBtn_Trade)
				{
					Rect rttmp=new Rect(100,-5,500,50);
					GUI.Label(rttmp,TextManager.GetStr("TRADE INVITE RECEIVED"),"MessageTitle");	
					sztmp+="\n"+TextManager.GetStr("Trade will expire")+ " :" +(aNanoMsgInfo.fMaxTimer).ToString("0")+" "+TextManager.GetStr("seconds");
				}
					else if(aNanoMsgInfo.ButtonType==(int)cnNanoMessage.NanoComType.eBtn_Buddy)
				{
					Rect rttmp=new Rect(100,-5,500,50);
					GUI.Label(rttmp,TextManager.GetStr("BUDDY INVITE RECEIVED"),"MessageTitle");	
					sztmp+="\n"+TextManager.GetStr("Buddy will expire")+ " :" +(aNanoMsgInfo.fMaxTimer).ToString("0")+" "+TextManager.GetStr("seconds");
				}

				else if(aNanoMsgInfo.ButtonType==(int)cnNanoMessage.NanoComType.eBtn_Group)
				{
					Rect rttmp=new Rect(100,-5,500,50);
					GUI.Label(rttmp,TextManager.GetStr("GROUP INVITE RECEIVED"),"MessageTitle");	
					sztmp+="\n"+TextManager.GetStr("Group will expire")+ " :" +(aNanoMsgInfo.fMaxTimer).ToString("0")+" "+TextManager.GetStr("seconds");
				}
				else if(aNanoMsgInfo.ButtonType==(int)cnNanoMessage.NanoComType.eBtn_Skill)
				{
					sztmp+="\n"+TextManager.GetStr("Skill will expire")+ " :" +(aNanoMsgInfo.fMaxTimer).ToString("0")+" "+TextManager.GetStr("seconds");
				}
				
				// Multi-line text is laid out line by line. The last line, which is the expiry
				// line whenever one was added, is drawn in gray. Single-line text falls back to
				// one centered label of OutString.
				string[] args = sztmp.Split('\n');
				if(args.Length>1)
				{
					GUILayout.BeginArea(NanoPopupTextRect);
					GUILayout.Label(args[0],MenuCenterBox2);
					for(int n=1;n<args.Length;++n)
					{
						if(n==args.Length-1)
							GUI.color=Color.gray;
						GUILayout.Label(args[n],MenuCenterBox2);

					}
					GUI.color=Color.white;
					GUILayout.EndArea();
				}
				else
					GUI.Label(NanoPopupTextRect, aNanoMsgInfo.OutString, MenuCenterBox);
				
				// Decline, buddy-accept and recall types get no buttons. Such an entry leaves the
				// queue only when its timer runs out in Update.
				switch( aNanoMsgInfo.ButtonType )
				{
					case (int)cnNanoMessage.NanoComType.eBtn_BuddyDecline:
					case (int)cnNanoMessage.NanoComType.eBtn_BuddyAccept:
					case (int)cnNanoMessage.NanoComType.eBtn_GroupDecline:
					case (int)cnNanoMessage.NanoComType.eBtn_ClubDecline:
					case (int)cnNanoMessage.NanoComType.eBtn_TradeDecline:
					case (int)cnNanoMessage.NanoComType.eBtn_RecallPoint:
					break;

					case (int)cnNanoMessage.NanoComType.eBtn_Trade:
					case (int)cnNanoMessage.NanoComType.eBtn_Buddy:
					case (int)cnNanoMessage.NanoComType.eBtn_Group:
					case (int)cnNanoMessage.NanoComType.eBtn_Club:
					case (int)cnNanoMessage.NanoComType.eBtn_Skill:
						// Invitation types label the buttons Accept and Decline; all other modal
						// types use Yes and No.
						SelectButton(TextManager.GetStr("Accept"), GUI.skin.button,
						             TextManager.GetStr("Decline"),
						             MenuRedButton, aNanoMsgInfo);
					break;

					default:
						SelectButton(TextManager.GetStr("Yes"), GUI.skin.button,
						             TextManager.GetStr("No"),
						             MenuRedButton, aNanoMsgInfo);
					break;
				}
				GUI.EndGroup();
			}
		}
	}
	/// <summary>
	/// Asks the player's slots for the item in this equip slot (the boosters sit in slots 9 to 11).
	/// Returns null if it has none.
	/// </summary>
	OCSlotEntity GetItem(uint type) {
		// The slot reply is read from the event's first element right after SendEvent returns.
		cnEvent entityRequest = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
		cnEvent.SendEvent(entityRequest, new object[] {(int)eItemLocation.eIL_Equip, 0, (int)type});
		if (entityRequest[0] != null)
			return (OCSlotEntity) entityRequest[0];
		else
			return null;
	}
	/// <summary>
	/// Converts server time from milliseconds to seconds, keeps the low 32 bits as an int and
	/// subtracts that from the item's expiry time. A null entity yields 0, which the callers treat
	/// as no booster.
	/// </summary>
	int GetTimeRemaining(OCSlotEntity entity) {
		ulong utcMS = GameFrame.ServerTime / 1000;
		int utcS = (int) (utcMS & 0xFFFFFFFF);
		if (null != entity) {
			int expire = entity.Item.iItemTimeLimit;
			int time = expire - utcS;
			return time;
		}
		return 0;
	}
	/// <summary>
	/// Texture by remaining seconds: above DAY it is full; above HOUR up to DAY it is the 1-day
	/// texture; 1..HOUR it is the 1-hour texture; 0 or less it is empty. Example: 5000 seconds
	/// selects the 1-day texture.
	/// </summary>
	public Texture GetBoostQuestTexture() {
		int time = GetTimeRemaining(GetItem(csDefines.EQUIP_SLOT_QUEST));
		Texture result = boostQuestEmpty;
		if (0 < time) {
			if (DAY < time) {
				result = boostQuestFull;
			} else if (HOUR < time) {
				result = boostQuest1Day;
			} else if (0 < time) {
				result = boostQuest1Hour;
			}
		}
		return result;
	}
	/// <summary>
	/// Same thresholds as the quest texture, for the race slot.
	/// </summary>
	public Texture GetBoostRaceTexture() {
		int time = GetTimeRemaining(GetItem(csDefines.EQUIP_SLOT_RACE));
		Texture result = boostRaceEmpty;
		if (0 < time) {
			if (DAY < time) {
				result = boostRaceFull;
			} else if (HOUR < time) {
				result = boostRace1Day;
			} else if (0 < time) {
				result = boostRace1Hour;
			}
		}
		return result;
	}
	/// <summary>
	/// Same thresholds, for the slot read through EQUIP_SLOT_DROP.
	/// </summary>
	public Texture GetBoostCombatTexture() {
		int time = GetTimeRemaining(GetItem(csDefines.EQUIP_SLOT_DROP));
		Texture result = boostCombatEmpty;
		if (0 < time) {
			if (DAY < time) {
				result = boostCombatFull;
			} else if (HOUR < time) {
				result = boostCombat1Day;
			} else if (0 < time) {
				result = boostCombat1Hour;
			}
		}
		return result;
	}

	/// <summary>
	/// Either button sets bPopflag even when no callback name is set, so the entry always closes.
	/// The sound plays and the callback is sent to pTargetGame with InputObject only when a name is
	/// set.
	/// </summary>
	void SelectButton(string Yesstr, GUIStyle YesStyle,
	                  string Nostr, GUIStyle NoStyle, cnNanoMessage se)
	{
		if( GUI.Button(NanoYesRect, Yesstr, YesStyle) )
		{
			bPopflag = true;
			if(	se.pTargetGame != null && se.CallFuncName[0] != null 
			   && se.CallFuncName[0].Length > 0)
			{
				SoundUtil.Playsound("Yes_Button");
				se.pTargetGame.SendMessage(se.CallFuncName[0], se.InputObject );
			}
		}
		
		if( GUI.Button(NanoNoRect, Nostr, NoStyle) )
		{
			bPopflag = true;
			if(	se.pTargetGame != null && se.CallFuncName[1] != null 
			   && se.CallFuncName[1].Length > 0)
			{
				SoundUtil.Playsound("No_Button");
				se.pTargetGame.SendMessage(se.CallFuncName[1], se.InputObject );
			}
		}
	}
	/// <summary>
	/// Draws the view rect tRect, given in coordinates normalized by 8192, onto the screen rect
	/// nRect. Multiplying by 4 gives tile units on the 4×4 map grid. The view is at most 8 × 32 /
	/// 8192 wide, an eighth of a tile, so it spans at most two tiles per axis. Up to four pieces
	/// are drawn: one always, one more if the rows differ, one if the columns differ, and the
	/// fourth if both differ.
	/// </summary>
	void RenderMaps(Rect nRect, float fRatio, Rect tRect)
	{
		if(minimapMat == null && minimapMaterial)
		{
			minimapMat = UnityEngine.Object.Instantiate(minimapMaterial) as Material;
		}

		if(minimapMat == null)
			return;

		// Tile indices of the view's edges. Example: xMin 0.475 and xMax 0.505 give left 1 and
		// right 2.
		top = Mathf.FloorToInt(tRect.yMin*4);
		bottom = Mathf.FloorToInt(tRect.yMax*4);
		left = Mathf.FloorToInt(tRect.xMin*4);
		right = Mathf.FloorToInt(tRect.xMax*4);

		// Width of the view in tile units; it equals tnRect.width.
		fnRatio = fRatio * 4;
		tnRect = tRect;
		tnRect.x *= 4;
		tnRect.y *= 4;
		tnRect.width *= 4;
		tnRect.height *= 4;

		int i = left;
		int j = bottom;

		/// left bottom
		nnRect = tnRect;
		// nnRect is the part of tile (i, j) that the view covers, in 0..1 tile coordinates.
		// Example: a view from 1.9 to 2.02 with i 1 gives x 0.9 and width 0.1.
		nnRect.x = Mathf.Max(0.0f, tnRect.xMin - i);
		nnRect.width = Mathf.Min(1.0f, tnRect.xMax - i) - nnRect.x;
		nnRect.y = Mathf.Max(0.0f, tnRect.yMin - j);
		nnRect.height = Mathf.Min(1.0f, tnRect.yMax - j) - nnRect.y;

		mnRect = nRect;
		
		// fTileCoverX and fTileCoverY are the fractions of the view that this tile covers. The screen rectangle is
		// shrunk by the same fractions, so each piece keeps the same world-to-pixel scale.
		fTileCoverX = nnRect.width / tnRect.width;
		// Example cont.: cover 0.1 / 0.12 ≈ 0.833, so this piece takes the first 83% of the screen
		// width.
		mnRect.width -= (1.0f - fTileCoverX) * nRect.width;
		fTileCoverY = nnRect.height / tnRect.height;
		mnRect.height -= (1.0f - fTileCoverY) * nRect.height;

		Texture aMap ;
		
		
		// Rows are stored bottom-up, so the row index is flipped. Example: i 2, j 1 gives (3 − 1)
		// × 4 + 2 = 10, that is MapTexture[10], file 11. Out-of-grid tiles and a tutorial instance
		// map with episode 0 draw blackBack.
		int ldx = (3-j) * 4 + i;
		
		if(ldx < 0 || ldx >= 16 ||
		   (left >= 4 || left < 0) ||
		   (cntutorialscript.bTutorial && myOwnStatus.bInsMap && myOwnStatus.iEp_ID==0))
		{
			aMap = blackBack;
		}
		else
		{
			aMap = MapTexture[ldx];
		}
		
		// The main texture's scale is the piece's width and height in tile UVs, and its offset is
		// the covered corner. The decal mask (MinimapAlpha) is scaled to the same fraction, so the
		// mask lines up across the pieces.
		minimapMat.SetTextureScale("_MainTex", new Vector2(fnRatio * fTileCoverX, fnRatio * fTileCoverY));
		minimapMat.SetTextureOffset("_MainTex", new Vector2(nnRect.x, nnRect.y));
		minimapMat.SetTexturePivot("_MainTex", Vector2.zero);
		minimapMat.SetTextureScale("_DecalTex", new Vector2(fTileCoverX, fTileCoverY));
		minimapMat.SetTextureOffset("_DecalTex", new Vector2(0, 1.0f-fTileCoverY));
		minimapMat.SetTexturePivot("_DecalTex", Vector2.zero);
		if(MinimapAlpha != null)
			minimapMat.SetTexture("_DecalTex", MinimapAlpha);


		if(aMap!= null)
		{
			minimapMat.SetTexture("_MainTex", aMap);
			Graphics.DrawTexture(mnRect, aMap, minimapMat);
		}
		
		if(top != bottom)
		{
			/// left top
			i = left;
			// The second row. yskip moves this piece below the first piece's height share, and its
			// height is what remains of the screen rect.
			j = top;
			nnRect2 = tnRect;
			nnRect2.x = Mathf.Max(0.0f, tnRect.xMin -i);
			nnRect2.width = Mathf.Min(1.0f, tnRect.xMax - i) - nnRect2.x;
			nnRect2.y = Mathf.Max(0.0f, tnRect.yMin -j);
			nnRect2.height = Mathf.Min(1.0f, tnRect.yMax - j) - nnRect2.y;
			
			mnRect = nRect;
			
			
			fTileCoverX = nnRect2.width / tnRect.width;
			mnRect.width -= (1.0f - fTileCoverX) * nRect.width;
			fTileCoverY = nnRect2.height / tnRect.height;
			// Example: if the first row covers 70% of the view height, this piece starts 70% down
			// and takes the other 30%.
			yskip = (nnRect.height/tnRect.height) * nRect.height;
			mnRect.y += yskip;
			mnRect.height = nRect.height - yskip;
			
			ldx = (3-j) * 4 + i;
			
			if(ldx < 0 || ldx >= 16 ||
			   (left >= 4 || left < 0) ||
			   (cntutorialscript.bTutorial && myOwnStatus.bInsMap && myOwnStatus.iEp_ID==0))
			{
				aMap = blackBack;
			}
			else
			{
				aMap = MapTexture[ldx];
			}
		
			minimapMat.SetTextureScale("_MainTex", new Vector2(fnRatio * fTileCoverX, fnRatio * fTileCoverY));
			minimapMat.SetTextureOffset("_MainTex", new Vector2(nnRect2.x, nnRect2.y));
			minimapMat.SetTexturePivot("_MainTex", Vector2.zero);
			minimapMat.SetTextureScale("_DecalTex", new Vector2(fTileCoverX, fTileCoverY));
			minimapMat.SetTextureOffset("_DecalTex", new Vector2(0, 0));
			minimapMat.SetTexturePivot("_DecalTex", Vector2.zero);

			if(aMap != null)
			{
				minimapMaterial.SetTexture("_MainTex", aMap);
				Graphics.DrawTexture(mnRect, aMap, minimapMat);
			}

		}

		if(left != right)
		{
			/// right bottom
			i = right;
			// The right column. xskip moves this piece past the left piece's width share, and it
			// takes the remaining width.
			j = bottom;
			nnRect2 = tnRect;
			nnRect2.x = Mathf.Max(0.0f, tnRect.xMin - i);
			nnRect2.width = Mathf.Min(1.0f, tnRect.xMax - i) - nnRect2.x;
			nnRect2.y = Mathf.Max(0.0f, tnRect.yMin - j);
			nnRect2.height = Mathf.Min(1.0f, tnRect.yMax - j) - nnRect2.y;
			
			mnRect = nRect;
			
			
			fTileCoverX = nnRect2.width / tnRect.width;
			// Example cont.: xskip = 0.833 × width. The right piece covers tile x 0..0.02, a cover
			// of about 0.167.
			xskip = (nnRect.width/tnRect.width) * nRect.width;
			mnRect.x += xskip;
			mnRect.width = nRect.width - xskip;
			
			fTileCoverY = nnRect2.height / tnRect.height;
			mnRect.height -= (1.0f - fTileCoverY) * nRect.height;
			
			
			ldx = (3-j) * 4 + i;
			
			if(ldx < 0 || ldx >= 16 ||
			   (right >= 4 || right < 0) )
			{
				aMap = blackBack;
			}
			else
			{
				aMap = MapTexture[ldx];
			}

			minimapMat.SetTextureScale("_MainTex", new Vector2(fnRatio * fTileCoverX, fnRatio * fTileCoverY));
			minimapMat.SetTextureOffset("_MainTex", new Vector2(nnRect2.x, nnRect2.y));
			minimapMat.SetTexturePivot("_MainTex", Vector2.zero);
			// The mask uses the right-hand part, starting where the left piece's share ends, so
			// the mask has no seam.
			minimapMat.SetTextureScale("_DecalTex", new Vector2(1.0f-nnRect.width/tnRect.width, fTileCoverY));
			minimapMat.SetTextureOffset("_DecalTex", new Vector2(nnRect.width/tnRect.width, 1.0f-fTileCoverY));
			minimapMat.SetTexturePivot("_DecalTex", Vector2.zero);


			if(aMap != null)
			{
				minimapMat.SetTexture("_MainTex", aMap);
				Graphics.DrawTexture(mnRect, aMap, minimapMat);
			}

			// Corner piece, present only when the view crosses both a column and a row boundary.
			// It combines both skips.
			if(top != bottom)
			{
				/// right top
				i = right;
				j = top;
				nnRect2 = tnRect;
				nnRect2.x = Mathf.Max(0.0f, tnRect.xMin - i);
				nnRect2.width = Mathf.Min(1.0f, tnRect.xMax - i) - nnRect2.x;
				nnRect2.y = Mathf.Max(0.0f, tnRect.yMin - j);
				nnRect2.height = Mathf.Min(1.0f, tnRect.yMax - j) - nnRect2.y;
				
				mnRect = nRect;
				
				
				fTileCoverX = nnRect2.width / tnRect.width;
				mnRect.x += xskip;
				mnRect.width = nRect.width - xskip;
				fTileCoverY = nnRect2.height / tnRect.height;
				yskip =  (nnRect.height/tnRect.height) * nRect.height;
				mnRect.y += yskip;
				mnRect.height = nRect.height - yskip;
				
				ldx = (3-j) * 4 + i;
				
				if(ldx < 0 || ldx >= 16 ||
				   (right >= 4 || right < 0) ||
				   (cntutorialscript.bTutorial && myOwnStatus.bInsMap && myOwnStatus.iEp_ID==0))
				{
					aMap = blackBack;
				}
				else
				{
					aMap = MapTexture[ldx];
				}
				
				minimapMat.SetTextureScale("_MainTex", new Vector2(fnRatio * fTileCoverX, fnRatio * fTileCoverY));
				minimapMat.SetTextureOffset("_MainTex", new Vector2(nnRect2.x, nnRect2.y));
				minimapMat.SetTexturePivot("_MainTex", Vector2.zero);
				minimapMat.SetTextureScale("_DecalTex", new Vector2(1.0f-nnRect.width/tnRect.width, fTileCoverY));
				minimapMat.SetTextureOffset("_DecalTex", new Vector2(nnRect.width/tnRect.width, 0));
				minimapMat.SetTexturePivot("_DecalTex", Vector2.zero);
				
				if(aMap != null)
				{
					minimapMat.SetTexture("_MainTex", aMap);
					Graphics.DrawTexture(mnRect, aMap, minimapMat);
				}
			}
		}
	}

	void RenderMinimap()
	{
		// Graphics.DrawTexture draws only in Repaint events, so every other GUI event skips the
		// whole minimap.
		if(Event.current.type == UnityEngine.EventType.Repaint)
		{
			mapRect = minimapRect;
			mapRect.x += Screen.width - WindowRect.width;

			if(myUser != null)
			{
				// Positions are normalized by 8192, and the ground plane (x, z) is used as map x,
				// y.
				UserPosition = myUser.transform.position / 8192.0f;
				UserPosition.y = UserPosition.z;
				// The view is fMiniMapRatio tiles of 32 world units: 128 units at ratio 4, 256 at
				// ratio 8.
				float TileSize = 32.0f / 8192.0f;
				float fRatio = TileSize * fMiniMapRatio;

				// View rect centered on the player.
				tempRect = new Rect(UserPosition.x - fRatio * 0.5f,
				                         UserPosition.z - fRatio * 0.5f,
				                         fRatio,
				                         fRatio);
				RenderMaps(mapRect, fRatio, tempRect);
				
				Hashtable p = pNpcContainer.GetMember();
				
				vCenter = new Vector2(UserPosition.x, UserPosition.z);


				// The NPC container is walked on every repaint. NPCs of type 0 whose m_iSound is
				// not 2 are hidden unless bViewMob is set.
				foreach (DictionaryEntry NpcInfo in p)
				{
					Transform tr = (Transform)NpcInfo.Value;
					NpcMoveController aNpcTypeMove = (NpcMoveController)tr.GetComponent(typeof(NpcMoveController));
					if(aNpcTypeMove.pTable.m_iNpcType == 0 && aNpcTypeMove.pTable.m_iSound != 2 && bViewMob == false)
					{
						continue;
					}
					retPos.x = tr.position.x / 8192.0f;
					retPos.y = tr.position.z / 8192.0f;
					Vector2 tv = retPos - vCenter;
					// Markers are kept to the circle inscribed in the square view.
					if(tv.magnitude < fRatio / 2.0f)
					{
						npcRect = mapRect;
						npcRect.width = mapIcons[aNpcTypeMove.pTable.m_iMapIcon].width;
						npcRect.height = mapIcons[aNpcTypeMove.pTable.m_iMapIcon].height;



						retPos.x -= tempRect.x;
						retPos.y -= tempRect.y;
						// Maps a view-relative position to pixels, with y flipped so north points
						// up. Example: 25% across the view lands 25% across the rect; the icon is
						// centered by subtracting half its size.
						npcRect.x +=  retPos.x / fRatio * mapRect.width - npcRect.width/2.0f;
						npcRect.y += mapRect.height -  retPos.y / fRatio * mapRect.height - npcRect.height/2.0f;
						// A quest symbol of 451 or 452 replaces the table icon. An m_iMapIcon of 0
						// with no such symbol draws nothing.
						if(aNpcTypeMove.iQuestSymbol == 451)
						{
							Graphics.DrawTexture(npcRect, mapIcons[16]);
						}
						else if(aNpcTypeMove.iQuestSymbol == 452)
						{
							Graphics.DrawTexture(npcRect, mapIcons[15]);
						}
						else if(aNpcTypeMove.pTable.m_iMapIcon > 0)
						{
							Graphics.DrawTexture(npcRect, mapIcons[aNpcTypeMove.pTable.m_iMapIcon]);
						}

					}
				}

				if(bViewShiny)
				{
					Hashtable s = pShinyContainer.GetMember();
					
					foreach (DictionaryEntry NpcInfo in s)
					{
						Transform tr = (Transform)NpcInfo.Value;
						retPos.x = tr.position.x / 8192.0f;
						retPos.y = tr.position.z / 8192.0f;
						Vector2 tv = retPos - vCenter;
						if(tv.magnitude < fRatio / 2.0f)
						{
							npcRect = mapRect;
							npcRect.width = mapIcons[26].width;
							npcRect.height = mapIcons[26].height;
							retPos.x -= tempRect.x;
							retPos.y -= tempRect.y;
							
							npcRect.x +=  retPos.x / fRatio * mapRect.width - npcRect.width/2.0f;
							npcRect.y += mapRect.height -  retPos.y / fRatio * mapRect.height - npcRect.height/2.0f;
							Graphics.DrawTexture(npcRect, mapIcons[26]);
						}
					}
				}


				// Group members' server coordinates are converted with CoordUtil. The player's own
				// entry is skipped by comparing unique IDs.
				if( GroupManager && GroupManager.m_iGroupSize > 0 )
				{
					for(int i = 0 ; i < GroupManager.m_iGroupSize ; i++)
					{
						if(myStatus.iUniqueID == (long)GroupManager.m_sGroupInfo[i].iPCUID )
							continue;
						float fComX = CoordUtil.Distance_SToC(GroupManager.m_sGroupInfo[i].iX);
						float fComY = CoordUtil.Distance_SToC(GroupManager.m_sGroupInfo[i].iY);
						retPos.x = fComX / 8192.0f;
						retPos.y = fComY / 8192.0f;
						Vector2 tv = retPos - vCenter;
						if(tv.magnitude < fRatio / 2.0f)
						{
							npcRect = mapRect;
							npcRect.width = mapIcons[17].width;
							npcRect.height = mapIcons[17].height;
							retPos.x -= tempRect.x;
							retPos.y -= tempRect.y;
							
							npcRect.x +=  retPos.x / fRatio * mapRect.width - npcRect.width/2.0f;
							npcRect.y += mapRect.height -  retPos.y / fRatio * mapRect.height - npcRect.height/2.0f;
							Graphics.DrawTexture(npcRect, mapIcons[17]);
						}
					}
				}

				// The waypoint is shown only when it is set and the display option allows it.
				if( bViewWayPoint && cnOption.displayOption.bWayPoint)
				{
					retPos.x = WayPointpt.x / 8192.0f;
					retPos.y = WayPointpt.z / 8192.0f;
					bool bEdge = false;
					
					Vector2 tv = retPos - vCenter;
					// A waypoint outside the circle is pinned to the circle's edge in its
					// direction, and an arrow is drawn instead of the point.
					if(tv.magnitude >= fRatio / 2.0f)
					{
						retPos = tv / tv.magnitude * fRatio / 2.0f + vCenter;
						bEdge = true;
					}

					npcRect = mapRect;

					npcRect.width = mapIcons[3].width;
					npcRect.height = mapIcons[3].height;
					retPos.x -= tempRect.x;
					retPos.y -= tempRect.y;
					
					npcRect.x +=  retPos.x / fRatio * mapRect.width - npcRect.width/2.0f;
					npcRect.y += mapRect.height -  retPos.y / fRatio * mapRect.height - npcRect.height/2.0f;

					Color color = Color.gray;
					if(cntutorialscript.bTutorial && cntutorialscript.bWayPointEvent)
					{
						color.a = Mathf.Abs( Mathf.Sin( Time.time * 3.141592f ));
						GUI.color = color;
					}

					if(bEdge)
					{

						// The arrow's offset from the map center sets its rotation: the angle from
						// atan2 plus 90. Example: directly right of center gives 0 + 90 = 90
						// degrees.
						float fTileCoverX = (npcRect.x + npcRect.width/2.0f - (mapRect.x + mapRect.width/2.0f)) / mapRect.width;
						float fTileCoverY = (npcRect.y + npcRect.height/2.0f - (mapRect.y + mapRect.height/2.0f))/ mapRect.height;
						
						float fAngle =  Mathf.Atan2(fTileCoverY, fTileCoverX)*180.0f/3.14f  + 90.0f;
						
						float fang = fAngle;
						GUIUtility.RotateAroundPivot(fang, new Vector2(npcRect.x + 8.0f, npcRect.y + 8.0f));

						Graphics.DrawTexture(npcRect, mapIcons[3], new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0, color);

						float fang2 = -fAngle;
						GUIUtility.RotateAroundPivot(fang2, new Vector2(npcRect.x + 8.0f, npcRect.y + 8.0f));
					}
					else
					{
						// Inside the circle, the icon changes when the waypoint is more than 5
						// units above or below the player.
						if(WayPointpt.y > myUser.transform.position.y + 5.0f)
						{
							Graphics.DrawTexture(npcRect, mapIcons[28], new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0, color);
						}
						else if(WayPointpt.y < myUser.transform.position.y - 5.0f)
						{
							Graphics.DrawTexture(npcRect, mapIcons[29], new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0, color);
						}
						else
							Graphics.DrawTexture(npcRect, mapIcons[2], new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0, color);
					}

				}
				// Player markers are drawn last so they sit on top of the other icons.
				npcRect = mapRect;

				UserPosition.x -= tempRect.x;
				UserPosition.z -= tempRect.y;

				npcRect.x +=  UserPosition.x / fRatio * mapRect.width - mapIcons[1].width/2;
				npcRect.y += mapRect.height - UserPosition.z / fRatio * mapRect.height - mapIcons[1].height/2;

				npcRect.width = mapIcons[1].width;
				npcRect.height = mapIcons[1].height;
				vCenter.x = npcRect.x + mapIcons[1].width / 2;
				vCenter.y = npcRect.y + mapIcons[1].height / 2;
				// mapIcons[1] turns with the camera's yaw. Each rotation is undone right after its
				// draw, so later GUI is not rotated.
				Vector3 userdir = Camera.main.transform.rotation.eulerAngles;
				GUIUtility.RotateAroundPivot(userdir.y, vCenter);
				Graphics.DrawTexture(npcRect, mapIcons[1]);
				GUIUtility.RotateAroundPivot(-userdir.y, vCenter);
				

				// mapIcons[0] turns with the avatar's own yaw.
				npcRect = mapRect;
				npcRect.width = mapIcons[0].width;
				npcRect.height =  mapIcons[0].height;
				npcRect.x +=  UserPosition.x / fRatio * mapRect.width - npcRect.width/2.0f;
				npcRect.y += mapRect.height - UserPosition.z / fRatio * mapRect.height -  npcRect.height/2.0f;

				Color pointcolor = Color.gray;
				if(cntutorialscript.bTutorial && cntutorialscript.bMyPointEvent)
				{
					pointcolor.a = Mathf.Abs( Mathf.Sin( Time.time * 3.141592f ));
					GUI.color = pointcolor;
				}
				vCenter.x = npcRect.x + npcRect.width / 2.0f;
				vCenter.y = npcRect.y + npcRect.height / 2.0f;
				Vector3 dir = myUser.transform.rotation.eulerAngles;
				GUIUtility.RotateAroundPivot(dir.y, vCenter);
				Graphics.DrawTexture(npcRect, mapIcons[0], new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0, pointcolor);
				GUIUtility.RotateAroundPivot(-dir.y, vCenter);



			}
			// The overlay is drawn even when no avatar is set.
			Graphics.DrawTexture(mapRect,  LineEffect);

		}


	}
	
	/// <summary>
	/// Gives r's size at l's position plus r's offset. RenderMouseOver uses it to turn a
	/// group-local rect into screen space.
	/// </summary>
	Rect OffsetRects( Rect l, Rect r ) {
		// Return fully offset Rect.
		Rect lRect = l;
		lRect.x		+= r.x;
		lRect.y		+= r.y;
		lRect.width		= r.width;
		lRect.height	= r.height;
		return lRect;
	}
	
	/// <summary>
	/// Input.mousePosition has its origin at the bottom-left, so y is flipped to GUI coordinates.
	/// Example: screen height 768 with mouse y 700 gives 68.
	/// </summary>
	bool MouseInRect( Rect r ) {
		int X;
		int Y;
		// Gets the mouse position to update the location.
		X = (int)Input.mousePosition.x;
		Y = (int)Input.mousePosition.y;
		Y = Screen.height - Y;
		Vector2 Position = new Vector2( X, Y );
		// Draw labels if we are in the bounds of the mouse.
		if( r.Contains( Position ) )
		{
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// In panel coordinates, draws the gauge or the classic background, the combat alarm and the
	/// mail blink. It then draws, inside a horizontally sliding group, either the open menu or,
	/// when the menu is closed, the task banner, the objective text and the race panel.
	/// </summary>
	void RenderMenu(Rect nRect)
	{
		
		GUI.BeginGroup(nRect);

		bkRect = WindowRect;
		
		if( localized.expBartype == eExpBar.eCircleType )
		{
			// The gauge and booster icons are drawn only in Repaint events. The booster rects
			// stored here are what RenderMouseOver hit-tests on later frames.
			if(Event.current.type == UnityEngine.EventType.Repaint)
			{
				Rect rPBooster = bkRect;
				rPBooster.x      +=   5.0f;
				rPBooster.y      +=   7.0f;
				rPBooster.width   =   bonusFMBar.width;
				rPBooster.height  =   bonusFMBar.height;
				
				// The booster icons are chained: race at +149,+149 from the gauge, combat 19 left
				// and 14 down from race, quest 22 left and 10 down from combat.
				raceBoostRect    = rPBooster;
				raceBoostRect.x += 149.0f;
				raceBoostRect.y += 149.0f;
				raceBoostRect.width  =  22.0f;
				raceBoostRect.height =  22.0f;
				GUI.DrawTexture(raceBoostRect, GetBoostRaceTexture());
				
				combatBoostRect = raceBoostRect;
				combatBoostRect.x -=  19.0f;
				combatBoostRect.y +=  14.0f;
				GUI.DrawTexture(combatBoostRect, GetBoostCombatTexture());
				
				questBoostRect = combatBoostRect;
				questBoostRect.x -=  22.0f;
				questBoostRect.y +=  10.0f;
				GUI.DrawTexture(questBoostRect, GetBoostQuestTexture());
				
				Rect rTriLeft     = rPBooster;
				rTriLeft.x       +=  87.0f;
				rTriLeft.y       += 177.0f;
				rTriLeft.width    =  19.0f;
				rTriLeft.height   =  15.0f;
				GUI.DrawTexture(rTriLeft, boostTriLeft);
				
				Rect rTriRight    = rPBooster;
				rTriRight.x      += 156.0f;
				rTriRight.y      += 123.0f;
				rTriRight.width   =  18.0f;
				rTriRight.height  =  26.0f;
				GUI.DrawTexture(rTriRight, boostTriRight);
				
				// The fill is built in halves. A base ring is drawn and rtBackImage2Right, rotated
				// by fDegree, marks the fill's edge. Past 180 degrees the right-half fill is
				// drawn; otherwise rtBackImage2Left covers the left half. With all boosts active,
				// the bonus layer is tinted by the pulsing FMFatigueColor.
				if( UserContainer.GetPlayerContainer().AreAllBoostsActive() )
				{
					GUI.DrawTexture(rPBooster, FMBar);
					Color None = GUI.color;
					GUI.color = FMFatigueColor;
					GUI.DrawTexture(rPBooster, bonusFMBar);
					GUI.color = None;
					GUIUtility.RotateAroundPivot(fDegree, fPivotPoint);
					GUI.DrawTexture(rPBooster, rtBackImage2Right);
					GUIUtility.RotateAroundPivot(-fDegree, fPivotPoint);
					if( fDegree > 180 )
					{
						GUI.DrawTexture(rPBooster, FMBarRight);
						Color Right = GUI.color;
						GUI.color = FMFatigueColor;
						GUI.DrawTexture(rPBooster, bonusFMBarRight);
						GUI.color = Right;
					}else{
						GUI.DrawTexture(rPBooster, rtBackImage2Left);
					}
				} else {
					// Without all boosts, the fatigued ring forms the base, and the normal bar on
					// top is tinted with FMFatigueColor, which Update keeps opaque in this case.
					GUI.DrawTexture(rPBooster, restFMBar);
					Color Rest = GUI.color;
					GUI.color = FMFatigueColor;
					GUI.DrawTexture(rPBooster, FMBar);
					GUI.color = Rest;
					GUIUtility.RotateAroundPivot(fDegree, fPivotPoint);
					GUI.DrawTexture(rPBooster, rtBackImage2Right);
					GUIUtility.RotateAroundPivot(-fDegree, fPivotPoint);
					if( fDegree > 180 )
					{
						GUI.DrawTexture(rPBooster, restFMBarRight);
						Color Right = GUI.color;
						GUI.color = FMFatigueColor;
						GUI.DrawTexture(rPBooster, FMBarRight);
						GUI.color = Right;
					}else{
						GUI.DrawTexture(rPBooster, rtBackImage2Left);
					}
				}
			}
			// The background frame is drawn in every event, not only in Repaint.
			GUI.DrawTexture(WindowRect, rtBackImage);
		}
		else {
			GUI.DrawTexture(WindowRect, rtNewBackImage);
		}

		// (sin(2πt) + 1) / 2 pulses the alarm once per second, between invisible and opaque.
		if(localized.alarmtype == eAlarm.eMinimap
		   && GameCondition.IsEventCondition(eCondition.eC_Combat)
		   && cntutorialscript.IsEvent() == false)
		{
			Color Alarmcolor = Color.white;
			float ss = (Mathf.Sin(Time.time * Mathf.PI * 2)+1.0f) * 0.5f;

			Alarmcolor.a = Alarmcolor.a * ss;

			GUI.color = Alarmcolor;
			Rect alarm = new Rect(-8.0f, 0.0f, 182.0f, 182.0f);
			GUI.DrawTexture(alarm, rtAlarmImage);
			GUI.color = Color.white;
		}

		// Menu buttons are inert while the slide is running.
		if(GUI.enabled && fSlideMenu > 0.0f)
			GUI.enabled = false;

		if(bViewMenu == false && bNewMail && Event.current.type == UnityEngine.EventType.Repaint)
		{
			Color newmailcol = Color.white;

			// |cos(2πt)| blinks the mail icon twice per second.
			newmailcol.a = Mathf.Abs( Mathf.Cos( Time.time * Mathf.PI * 2.0f ));

			GUI.color = newmailcol;
			GUI.Label(mailRect, mailTexture, GUI.skin.GetStyle("imagewindow2"));
			GUI.color = Color.white;
		}
		
		GUI.EndGroup();
		float fRatio, v;
		
		// Shrinks the group from its left edge by v = sin² of the eased progress. Opening goes
		// from collapsed to full, closing from full to collapsed. Example: opening at fSlideMenu
		// 0.5 gives fRatio 0.25, sin(π/8) = 0.383 and v = 0.146, so the group shows 85% of its
		// width.
		if( fSlideMenu > 0.0f)
		{
			fRatio = fSlideMenu*fSlideMenu;
			if(bViewMenu)
			{
				v = Mathf.Sin(fRatio * Mathf.PI*0.5f);
			}
			else
			{
				v = Mathf.Sin((1.0f-fRatio) * Mathf.PI*0.5f);
			}
			v *= v;
			nRect.x += v*nRect.width;
			nRect.width -= v*nRect.width;
		}
		
		
		GUI.BeginGroup(nRect);

		// The open menu is also drawn while it slides shut.
		if( bViewMenu || fSlideMenu > 0.0f)
		{
			bkRect = MenuRect;
			bkRect.y += (WindowRect.height + 7);
			
			bkRect.x += WindowRect.width - MenuRect.width;
			bkRect.height -= 65.0f;
			// Back Menu
			GUI.DrawTexture(bkRect, backMenuTexture);

			bkRect.height += 40.0f;
			bkRect.x += 10.0f;
			bkRect.y += 15.0f;
			
			bkRect.height -= 50.0f;
			bkRect.width -= 20.0f;
	

			GUI.BeginGroup(bkRect);
			// The scene's button row (edRect), as wide as the menu less its margin on each side.
			RenderEDRect = edRect;
			// The button row is as wide as the panel less edRect.x on each side.
			RenderEDRect.width = bkRect.width - (int)edRect.x*2;

			GUIStyle os = GUI.skin.button;
			int nCnt = 0;
			ButtonRect = RenderEDRect;
			// Buttons stack downward, one row height plus 3 pixels per button. MAP is skipped in
			// the training grounds without advancing nCnt, so no gap is left.
			foreach( string sz in ButtonName )
			{
				// The red style applies from EXIT GAME onward; it is the last label.
				if(sz.Equals(TextManager.GetStr("EXIT GAME")))
				{
					os = MenuRedButton;
				}
				if(UserContainer.IsInTrainingGrounds() && sz == TextManager.GetStr("MAP"))
				{
					continue;
				}

				// Saves GUI.enabled and restores it after each button.
				bool b5 = GUI.enabled;

				ButtonRect.y = RenderEDRect.y + (RenderEDRect.height + 3)*nCnt;
				if(GUI.Button(ButtonRect, sz, os))
				{
					SoundUtil.ButtonSound();
					if(sz == TextManager.GetStr("MY STUFF"))
					{
						OnStatus();
					}
					else if(sz == TextManager.GetStr("JOURNAL"))
					{
						OnJournal();
					}
					else if(sz == TextManager.GetStr("E-MAIL"))
					{
						OnEMail();
					}
					else if(sz == TextManager.GetStr("MAP"))
					{
						OnWorldMap();
					}
					else if(sz == TextManager.GetStr("SETTINGS"))
					{
						OnOption();
					}
					else if(sz == TextManager.GetStr("GAME GUIDE"))
					{
						OnGuide();
					}
					else if(sz == TextManager.GetStr("EXIT GAME"))
					{
						OnQuitMenu();
					}
				}
				// Overlays the new-mail notice on the E-MAIL button, with a hover variant while
				// the mouse is over it.
				if(!bNewMailSelect && sz == TextManager.GetStr("E-MAIL"))
				{
					ButtonRect.y = RenderEDRect.y + (RenderEDRect.height + 3)*nCnt;
					EMailRect.x = RenderEDRect.x + 20.0f;
					EMailRect.y = RenderEDRect.y + (RenderEDRect.height + 3)*nCnt + 5.0f;
					if(!( ButtonRect.Contains (Event.current.mousePosition)))
					{
						GUI.Label(EMailRect, EmailNoticeTexture);
						
					}
					else
					{
						GUI.Label(EMailRect, EmailNoticeTextureOver);
						
					}
				}
				nCnt++;

				GUI.enabled = b5;
			}
			GUI.EndGroup();
			

			// Close button at the panel's top-right. It asks the parent object to hide the menu.
			Rect SetupRect = new Rect(MenuRect.width-17, (bkRect.y) - 10, 23, 23);
			if (GUI.Button(SetupRect, "", MenuCloseButton))
			{
				SoundUtil.ButtonSound();
				if(transform.parent)
					transform.parent.SendMessage("ShowNanoMenu", false);
			}

			// The toggle's style depends on whether the game is currently windowed.
			if(cnOption.graphicOption.bWindow)
			{
				Rect fullscreenRect = new Rect(nRect.width-45, nRect.height-35, 35, 31);
				if (GUI.Button(fullscreenRect, "", MenuFullscreenToggleF))
				{
					cnOption.ToggleScreen();
				}
			}
			else
			{
				Rect fullscreenRect = new Rect(nRect.width-45, nRect.height-35, 35, 31);
				if (GUI.Button(fullscreenRect, "", MenuFullscreenToggleW))
				{
					cnOption.ToggleScreen();
				}
			}
		}
		else if( fSlideMenu <= 0.0f)
		{
			float fLimitTime = 0.0f;
			// The banner's alpha follows the timer during its last second.
			if(bTaskEnd)
			{
				bkRect = MenuRect;
				bkRect.y += (WindowRect.height + 10);
				bkRect.x = WindowRect.width - 180;
				bkRect.width = 180;
				bkRect.height = 111.0f;
				Color taskbust = Color.white;
				
				if(fTaskEndTimer < 1.0f)
				{
					taskbust.a = fTaskEndTimer;
				}
				GUI.color = taskbust;
				// Back Menu
				GUI.DrawTexture(bkRect, TaskBustTexture);
				GUI.color = Color.white;
			}
			
			// Objective text is drawn twice, a black copy then a copy one pixel up-left, for a
			// shadow. The measured heights of title, gap and body go into fLimitTime, so the race
			// panel can sit below the text.
			if(	missionManager.SelectMissionTask != null
			   &&  missionManager.m_ActivateMissionList.Count > 0
			   && cnOption.displayOption.bCurrentObjective)
			{
				// Back Menu
				bkRect = MenuRect;
				bkRect.y += (WindowRect.height + 10 + 15);
				bkRect.x += WindowRect.width - MenuRect.width + 20;
				bkRect.height -= 30;
				bkRect.width -= 30;
				GUILayout.BeginArea(bkRect);
				GUI.color = Color.black;
				
				GUILayout.Label(MissionTitle ,MenuCenterBox);
				GUILayout.Space(10.0f);
				GUILayout.Label(MissionBody, MenuImageWindow );
				GUILayout.EndArea();
				
				bkRect.y -= 1.0f;
				bkRect.x -= 1.0f;
				GUILayout.BeginArea(bkRect);
				GUI.color = Color.yellow;
				GUILayout.Label(MissionTitle ,MenuCenterBox);
				GUILayout.Space(10.0f);
				GUI.color = Color.white;
				GUILayout.Label(MissionBody, MenuImageWindow );
				GUILayout.EndArea();
				
				fLimitTime = MenuImageWindow.CalcHeight(new GUIContent(MissionBody), bkRect.width-1);
				fLimitTime += MenuCenterBox.CalcHeight(new GUIContent(MissionTitle), bkRect.width-1) + 10f;
			}
			
			// The race panel is drawn only in Repaint events. It sits 30 pixels below the
			// objective text, or directly below the gauge when there is none.
			if(myOwnStatus.bRingRace == true && Event.current.type == UnityEngine.EventType.Repaint)
			{
				// Back Menu
				bkRect = MenuRect;
				
				bkRect.y += (WindowRect.height + 10f + fLimitTime + 30);
				bkRect.x += WindowRect.width - MenuRect.width + 10;
				bkRect.height = 100.0f;
				bkRect.width -= 20;
				
				
				GUI.BeginGroup(bkRect);
				GUI.color = Color.white;
				float dy = 0.0f;
				
				if(fRingEffectTime > 0.0f)
				{
					
					// time goes from 1 to 2 as the effect runs down. The bounce height is |sin(π/2
					// + π·time³)| × fRingEffectTime × 40 pixels. Example: right after NewRingEvent
					// that is |sin(3π/2)| × 40 = 40.
					float time = 2.0f - fRingEffectTime;
					dy = Mathf.Abs(Mathf.Sin(Mathf.PI * 0.5f + Mathf.PI*time*time*time)) * fRingEffectTime*40.0f;
				}
				Rect numRect = new Rect(0, dy, (int)RingTexture.width, (int)RingTexture.height);
				GUI.DrawTexture(numRect, RingTexture);
				
				GUI.color = Color.black;
				Rect rcLimit = new Rect(52, 12, bkRect.width-30, 30);
				GUI.Label(rcLimit, ("x " + myOwnStatus.iRingNum.ToString("000")), MenuSmallFont);
				
				GUI.color = Color.yellow;
				Rect rc = new Rect(50, 10, bkRect.width-30, 30);
				GUI.Label(rc, ("x " + myOwnStatus.iRingNum.ToString("000")), MenuSmallFont);
				
				// Elapsed race time in hundredths. Example: 125.37 seconds gives 12537. currentMin
				// becomes 125, currentHour becomes 2, then currentMin becomes 5 and fCurrentTime
				// 37. The display reads 02:05:37: minutes, seconds, hundredths.
				float fCurrentTime = (int)((Time.time-myOwnStatus.fStartTime)*100f);
				
				int currentMin = (int)(fCurrentTime/100);
				int currentHour = (int)(currentMin / 60);
				
				currentMin -= currentHour * 60;
				fCurrentTime -= (currentMin * 100) + (currentHour * 60 * 100);
				
				GUI.color = Color.black;
				Rect rcValue = new Rect(52, 27, 45, 30);
				GUI.Label(rcValue, TextManager.GetStr("Time")+":", GUI.skin.GetStyle("messagetext"));
				
				GUI.color = Color.white;
				Rect rcTime = new Rect(50, 25, 45, 30);
				GUI.Label(rcTime, TextManager.GetStr("Time")+":", GUI.skin.GetStyle("messagetext"));
				
				GUI.color = Color.black;
				Rect rcTimeClock = new Rect(82, 27, bkRect.width-70, 30);
				GUI.Label(rcTimeClock, currentHour.ToString("00") + ":" + currentMin.ToString("00") + ":" + fCurrentTime.ToString("00"), MenuSmallFont);
				
				GUI.color = Color.yellow;
				Rect rcTimeClockBack = new Rect(80, 25, bkRect.width-70, 30);
				GUI.Label(rcTimeClockBack, currentHour.ToString("00") + ":" + currentMin.ToString("00") + ":" + fCurrentTime.ToString("00"), MenuSmallFont);
				
				
				// The limit is shown as minutes:seconds. Example: 90 shows 01:30.
				currentHour = (int)(myOwnStatus.fRaceLimitTime / 60);
				
				currentMin = (int)myOwnStatus.fRaceLimitTime - currentHour * 60;
				
				GUI.color = Color.black;
				Rect rclimitClock2 = new Rect(52, 42, bkRect.width-30, 15);
				GUI.Label(rclimitClock2, TextManager.GetStr("Limit")+" : " + currentHour.ToString("00") + ":" + currentMin.ToString("00") , MenuMessageText);
				
				GUI.color = Color.red;
				Rect rclimitClock = new Rect(50, 40, bkRect.width-30, 15);
				GUI.Label(rclimitClock, TextManager.GetStr("Limit")+" : " + currentHour.ToString("00") + ":" + currentMin.ToString("00") , MenuMessageText);
				
				GUI.color = Color.white;
				
				
				GUI.EndGroup();
				
				
			}

		}

		GUI.EndGroup();
	}

	/// <summary>
	/// On each GUI pass, hit-tests the three booster icons. An active booster gets a new 274×237
	/// FMBoosterMouseOver showing the remaining time, placed to the icon's left. An inactive one
	/// gets the 249×97 inactive background.
	/// </summary>
	void RenderMouseOver(Rect nRect) {

		// 249 x 97
		Rect rPopRect = new Rect(); rPopRect.width  = 249.0f; rPopRect.height = 97.0f;
		
		// 274 x 237
		Rect popRect = new Rect(); popRect.width    = 274.0f; popRect.height  = 237.0f;
		
		// The booster rects are in panel-local coordinates, so they are offset by the panel rect
		// before the hit test.
		Rect faceToFaceBooster = OffsetRects(nRect, raceBoostRect);
		if (MouseInRect(faceToFaceBooster))
		{
			// Grab info and display the time.
			OCSlotEntity entity = GetItem(csDefines.EQUIP_SLOT_RACE);
			// Remaining time is read fresh from the slot on each hover.
			int timeRemaining = GetTimeRemaining(entity);
			if (0 < timeRemaining)
			{
				// The tooltip's right edge touches the icon, and it is shifted vertically relative
				// to the icon's centre.
				popRect.x = faceToFaceBooster.x - popRect.width;
				popRect.y = faceToFaceBooster.y - popRect.height / 2 + 84;
				pop = new FMBoosterMouseOver();
				pop.Init(timeRemaining, popRect, "Race", false, boosterSkin);
				pop.Draw();
			}
			// Draw UI background only.
			else
			{
				rPopRect.x = faceToFaceBooster.x - rPopRect.width;
				rPopRect.y = faceToFaceBooster.y - rPopRect.height / 2 + 14;
				GUI.DrawTexture(rPopRect, boostInactiveMouseOver);
			}
		}
		
		Rect combatBooster = OffsetRects(nRect, combatBoostRect);
		if (MouseInRect(combatBooster))
		{
			// Grab info and display the time.
			OCSlotEntity entity = GetItem(csDefines.EQUIP_SLOT_DROP);
			int timeRemaining = GetTimeRemaining(entity);
			if (0 < timeRemaining)
			{
				popRect.x = combatBooster.x - popRect.width;
				popRect.y = combatBooster.y - popRect.height / 2 + 84;
				pop = new FMBoosterMouseOver();
				pop.Init(timeRemaining, popRect, "Hunter", false, boosterSkin);
				pop.Draw();
			}
			// Draw UI background only.
			else
			{
				rPopRect.x = combatBooster.x - rPopRect.width;
				rPopRect.y = combatBooster.y - rPopRect.height / 2 + 14;
				GUI.DrawTexture(rPopRect, boostInactiveMouseOver);
			}
		}

		Rect questBooster = OffsetRects(nRect, questBoostRect);
		if (MouseInRect(questBooster))
		{
			// Grab info and display the time.
			OCSlotEntity entity = GetItem(csDefines.EQUIP_SLOT_QUEST);
			int timeRemaining = GetTimeRemaining(entity);
			if (0 < timeRemaining)
			{
				popRect.x = questBooster.x - popRect.width;
				popRect.y = questBooster.y - popRect.height / 2 + 84;
				pop = new FMBoosterMouseOver();
				pop.Init(timeRemaining, popRect, "Quest", false, boosterSkin);
				pop.Draw();
			}
			// Draw UI background only.
			else
			{
				rPopRect.x = questBooster.x - rPopRect.width;
				rPopRect.y = questBooster.y - rPopRect.height / 2 + 14;
				GUI.DrawTexture(rPopRect, boostInactiveMouseOver);
			}
		}
	}
	
	/// <summary>
	/// Blocked in the training grounds. Like the other screen openers, it sends CREATE_GAMEMODE
	/// with the mode, then SEND_TO_ELEMENT with argument 0 to the new mode.
	/// </summary>
	void OnWorldMap()
	{
		if(UserContainer.IsInTrainingGrounds())
		{
			return;
		}

		// First use system
		cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.Map);

		// The mode must be created before SEND_TO_ELEMENT addresses it.
		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		pEvent[0] = (int)eGameMode.WorldMap;
		cnEvent.SendEvent(pEvent);
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		cnEvent.SendEvent(pEvent);
	}
	
	/// <summary>
	/// The guide is blocked by the tutorial's inventory lock.
	/// </summary>
	void OnGuide()
	{
        if (cntutorialscript.IsLock(cntutorialscript.eLock.Inventory))
        {
            return;
        }

        cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GUIDE_PRESSED);
		cnEvent.SendEvent(pEvent);
	}
	
	/// <summary>
	/// Blocked by the tutorial's option lock. pEvent[1] is passed as true along with the mode.
	/// </summary>
	void OnQuitMenu()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Option))
		{
			return;
		}

		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		pEvent[0] = (int)eGameMode.QuitMenu;
		pEvent[1] = true;
		cnEvent.SendEvent(pEvent);
	}
	
	/// <summary>
	/// Blocked by the same lock as the quit menu.
	/// </summary>
	void OnOption()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Option))
		{
			return;
		}

		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		pEvent[0] = (int)eGameMode.Option;
		cnEvent.SendEvent(pEvent);
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		cnEvent.SendEvent(pEvent);
	}
	
	/// <summary>
	/// Opening the mail screen clears the new-mail notice on the E-MAIL button.
	/// </summary>
	void OnEMail()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Inventory))
		{
			return;
		}

		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		cnEvent.SendEvent(pEvent, new object[] {(int)eGameMode.Email});
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		cnEvent.SendEvent(pEvent);

		bNewMailSelect = true;
	}
	
	/// <summary>
	/// Opens the mission screen on the active-mission tab; the other three event slots are passed
	/// as null.
	/// </summary>
	void OnJournal()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Journal))
		{
			return;
		}

		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		pEvent[0] = (int)eGameMode.MissionSystem;
		cnEvent.SendEvent(pEvent);

		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		// Active-mission tab selector for the journal.
		pEvent[0] = eJournalMode.eJM_ActiveMission;
		pEvent[1] = null;
		pEvent[2] = null;
		pEvent[3] = null;
		cnEvent.SendEvent(pEvent);
		
	}
	
	/// <summary>
	/// Opens the equipment mode on the item tab, runs the first-use check, then has the inventory
	/// manager initialize its slots.
	/// </summary>
	void OnStatus()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Inventory))
		{
			return;
		}

		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		cnEvent.SendEvent(pEvent, new object[] {(int)eGameMode.UserEquip});
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		cnEvent.SendEvent(pEvent, new object[] {(int)eInvenMode.eInvenMode_Item});
		
		// First use system
		cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.OpenInventory);

		pEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.InitSlot);
		cnEvent.SendEvent(pEvent);
	}

	/// <summary>
	/// Same equipment mode as OnStatus, but on the nano book tab and without the slot
	/// initialization.
	/// </summary>
	void OnNanoBook()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Inventory))
		{
			return;
		}

		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		cnEvent.SendEvent(pEvent, new object[] {(int)eGameMode.UserEquip});
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		cnEvent.SendEvent(pEvent, new object[] {(int)eInvenMode.eInvenMode_NanoBook});

		cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.NanoBook);
	}
	
	// =====================================
	// Quit Code
	// On Log Out
	void OnToQuitLogOut()
	{
		// Log-out teardown, blocked by the tutorial's quit lock. It resets group counts and
		// minimap toggles, removes buses, users, NPCs, shinies and bullets, clears the first-use
		// queue, changes mode and collects garbage. Outside the editor it disconnects, stops world
		// updates and calls the page function "PageOut". In the editor it blocks the main thread
		// for 2 seconds, disconnects and returns to login.
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Quit))
		{
			return;
		}

		GroupManager.m_iGroupSize = 0;
		GroupManager.m_iNpcGroupSize = 0;

		bViewWayPoint = false;
		bViewShiny = false;
		bViewMob = false;
		
		
		// stop
		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Char
		pEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Npc
		pEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All VFX
		pEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// m_pZNotifier->Clear_queue()
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_CLEAR);
		cnEvent.SendEvent(pEvent);

		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(pEvent);
		
		// Garbage collect
		JalvelorLoader.GabageCollect();
		Logger.Log("LogOut Gabage Collect");

		if(Application.isEditor == false)
		{
			cnSystemMessageManager.SetFocusOUt(true);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
			cnEvent.SendEvent(pEvent);
			
			WorldDataContainer.SkipUpdate(true);
			
			GameFrame.bSaveResolution = false;	
			
            Application.ExternalCall("PageOut", this.gameObject);
			
		}
		else
		{
			System.Threading.Thread.Sleep(2000);
			
			// Disconnect
			pEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
			cnEvent.SendEvent(pEvent);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			pEvent[0] = (int)eGameMode.Login;
			cnEvent.SendEvent(pEvent);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
			cnEvent.SendEvent(pEvent);

			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 12);
			cnEvent.SendEvent(pEvent);
		}
		
		Screen.lockCursor = false;
	}
	// =====================================

	void OnToQuit()
	{
		
		// Same teardown as OnToQuitLogOut, with no tutorial lock check. Outside the editor it
		// calls the page function "HomePage".
		GroupManager.m_iGroupSize = 0;
		GroupManager.m_iNpcGroupSize = 0;

		bViewWayPoint = false;
		bViewShiny = false;
		bViewMob = false;
		
		
		// stop
		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Char
		pEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Npc
		pEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All VFX
		pEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// m_pZNotifier->Clear_queue()
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_CLEAR);
		cnEvent.SendEvent(pEvent);

		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(pEvent);
		
		// Garbage collect
		JalvelorLoader.GabageCollect();
		Logger.Log("Quit Gabage Collect");

		if(Application.isEditor == false)
		{
			cnSystemMessageManager.SetFocusOUt(true);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
			cnEvent.SendEvent(pEvent);
			
			WorldDataContainer.SkipUpdate(true);
			
			GameFrame.bSaveResolution = false;
			
            Application.ExternalCall("HomePage", this.gameObject);
			
		}
		else
		{
			System.Threading.Thread.Sleep(2000);
			
			// Disconnect
			pEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
			cnEvent.SendEvent(pEvent);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			pEvent[0] = (int)eGameMode.Login;
			cnEvent.SendEvent(pEvent);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
			cnEvent.SendEvent(pEvent);

			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 12);
			cnEvent.SendEvent(pEvent);
		}
		
		Screen.lockCursor = false;
	}
	
	/// <summary>
	/// Same teardown as OnToQuitLogOut, behind the quit lock. Outside the editor it calls
	/// "PayPage". The time machine button sends an exit packet and then comes here.
	/// </summary>
	public void OnPayPage()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Quit))
		{
			return;
		}

		GroupManager.m_iGroupSize = 0;
		GroupManager.m_iNpcGroupSize = 0;

		bViewWayPoint = false;
		bViewShiny = false;
		bViewMob = false;
		
		
		// stop
		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Char
		pEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Npc
		pEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All VFX
		pEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// m_pZNotifier->Clear_queue()
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_CLEAR);
		cnEvent.SendEvent(pEvent);

		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(pEvent);
		
		// Garbage collect
		JalvelorLoader.GabageCollect();
		Logger.Log("ToPay Gabage Collect");

		if(Application.isEditor == false)
		{
			cnSystemMessageManager.SetFocusOUt(true);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
			cnEvent.SendEvent(pEvent);
			
			WorldDataContainer.SkipUpdate(true);
			
			GameFrame.bSaveResolution = false;
			
			Application.ExternalCall("PayPage", this.gameObject);
			
		}
		else
		{
			System.Threading.Thread.Sleep(2000);
			
			// Disconnect
			pEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
			cnEvent.SendEvent(pEvent);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			pEvent[0] = (int)eGameMode.Login;
			cnEvent.SendEvent(pEvent);
			
			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
			cnEvent.SendEvent(pEvent);

			pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 12);
			cnEvent.SendEvent(pEvent);
		}
		
		Screen.lockCursor = false;
	}

	/// <summary>
	/// Returns to character selection. It also removes the player object, always waits 2 seconds
	/// and disconnects whether or not it runs in the editor, then sends elements 8 and 9 to the
	/// login mode instead of 8 and 12.
	/// </summary>
	void OnToCharacter()
	{
		if(cntutorialscript.IsLock(cntutorialscript.eLock.Quit))
		{
			return;
		}

		GroupManager.m_iGroupSize = 0;
		GroupManager.m_iNpcGroupSize = 0;

		bViewWayPoint = false;
		bViewShiny = false;
		bViewMob = false;
		
		
		// stop
		cnEvent pEvent = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Char
		pEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		pEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemovePlayer);
		cnEvent.SendEvent(pEvent);
		
		// Remove All Npc
		pEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		pEvent = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// Remove All VFX
		pEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(pEvent);
		
		// m_pZNotifier->Clear_queue()
		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_CLEAR);
		cnEvent.SendEvent(pEvent);
		
		System.Threading.Thread.Sleep(2000);
		// Garbage collect
		JalvelorLoader.GabageCollect();
		Logger.Log("Character Select Gabage Collect");

		// Disconnect
		pEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
		cnEvent.SendEvent(pEvent);

		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		pEvent[0] = (int)eGameMode.Login;
		cnEvent.SendEvent(pEvent);

		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 8);
		cnEvent.SendEvent(pEvent);

		pEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 9);
		cnEvent.SendEvent(pEvent);
		
		Screen.lockCursor = false;
	}
}
