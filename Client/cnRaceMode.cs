/*
 * Runs the race screen flow for a race NPC, driven by events and server replies. Awake maps
 * function numbers to InitMode and ReceivePacket, and ReceiveEvent dispatches to them. InitMode
 * reads the race type from the event, remembers the NPC and sends a start, cancel or end request.
 * ReceivePacket handles the replies: it clears the pending flag, swaps NPC icons, updates the
 * player's status and fills endScore, which OnEndGUI draws each frame. EndMode restores the saved
 * cursor lock and asks the main frame to change game mode.
 */
using System;
using UnityEngine;
using System.Globalization;
using System.Runtime.InteropServices;

public class cnRaceMode : MonoBehaviour
{

	/// <summary>
	/// Values match the indices of arrayCallFunc filled in Awake, and ReceiveEvent uses
	/// ElementFuncNumber as that index, so the two must stay in the same order.
	/// </summary>
	public enum FuncType
	{
		InitMode = 0,
		ReceivePacket = 1,
		Max = 2,
	}

	public delegate void ManagerFunc(cnEvent myevent);

	/// <summary>
	/// Selects what InitMode does and what OnGUI draws. Max is the value before InitMode sets it
	/// from the event.
	/// </summary>
	public enum Type
	{
		StartEcom = 0,
		EndEcom = 1,
		FailEcom = 2,
		RankEcom = 3,
		Max = 4,
	}

	/// <summary>
	/// Result of the last finished race, copied from the end-success reply and read by OnEndGUI
	/// every frame.
	/// </summary>
	private class RaceScore
	{
		public int iEpRaceTime;
		public int iEpRewardFusionMatter;
		public int iEpRing;
		public int iEpScore;
		public int iEpRank;
		public sItemBase rewarditem;
	}

	public static string OwnName = "RaceMode";
	/// <summary>
	/// Created only in InitMode on the EndEcom path while a ring race is active, and dereferenced
	/// by OnEndGUI and the end-success handler.
	/// </summary>
	private RaceScore endScore;
	public Rect StartWindowRect;

	public Rect StartButton;

	public Rect RankingRect;

	public Rect EndWindowRect;

	public Rect ResultRect;

	public Rect OkButton;

	/// <summary>
	/// Status of the NPC transform passed as event argument 1. It can stay null; only the cancel
	/// branch of StartRace checks it before use.
	/// </summary>
	private Status npcStatus;

	/// <summary>
	/// Two slots, one per FuncType value below Max.
	/// </summary>
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[2];

	public GUISkin pMenuSkin;
	public Type EcomType = Type.Max;
	/// <summary>
	/// True while a request waits for a reply. StartRace and EndRace set it; reply handlers and
	/// InitMode clear it. While it is set, OnGUI disables controls and Update ignores the cancel
	/// key.
	/// </summary>
	private bool bSend;
	/// <summary>
	/// Cursor lock state saved by InitMode before unlocking and restored by EndMode.
	/// </summary>
	private bool bCursor;
	/// <summary>
	/// Set by one reply type and reset on each EndEcom init; OnEndGUI then shows an inventory-full
	/// warning beside the reward item.
	/// </summary>
	private bool bInvenFull;
	public Texture BlackTextue;
	public Texture fmIcon;
	private cnOwnAvatarStatus owstatus;
	private GUIStyle backStyle;
	private GUIStyle backStarStyle;
	private GUIStyle StarStyle;
	private GUIStyle font1Style;
	private GUIStyle font2Style;
	private GUIStyle font3Style;
	private GUIStyle fontSmall;
	private GUIStyle bar;
	public Rect starRect;
	public Rect perfectRect;
	public Rect mybestRect;
	public Rect timeRect;
	public Rect timeDataRect;
	public Rect timePoosRect;
	public Rect timeScoreRect;
	public Rect timebestRect;
	public Rect timebestDataRect;
	public Rect timebestPoosRect;
	public Rect timebestScoreRect;
	public Rect allRect;
	public Rect allDataRect;
	public Rect rewardRect;
	public Rect itemBarRect;
	public Rect itemRect;
	public Rect ependButRect;

	private void Awake()
	{
		transform.name = OwnName;
		arrayCallFunc[0] = InitMode;
		arrayCallFunc[1] = ReceivePacket;
	}

	private void Start()
	{
		// pMenuSkin must be assigned before Start, because every style is fetched from it once
		// here.
		backStyle = pMenuSkin.GetStyle("EndRaceBack");
		backStarStyle = pMenuSkin.GetStyle("StarBack");
		StarStyle = pMenuSkin.GetStyle("Star");
		font1Style = pMenuSkin.GetStyle("font1");
		font2Style = pMenuSkin.GetStyle("font2");
		font3Style = pMenuSkin.GetStyle("font3");
		fontSmall = pMenuSkin.GetStyle("SmallFont");
		bar = pMenuSkin.GetStyle("bar");
	}

	private void Update()
	{
		// The cancel key acts only when no request is pending and no system popup is open.
		if (!ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) || bSend || cnSystemMessageManager.IsSysPopUp())
		{
			return;
		}
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
		cnEvent.SendEvent(cnEvent);
		// The mode is left only if the MainFrame handler sets iReturn to 1.
		if (cnEvent.iReturn == 1)
		{
			EndMode();
		}
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		// There is no range check; ElementFuncNumber must be 0 or 1, or the array index throws.
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}

	public void ReceivePacket(cnEvent myevent)
	{
		// The socket data arrives in event slot 0; null means there is nothing to handle.
		csSocketData csSocketData = (csSocketData)myevent[0];
		if (csSocketData == null)
		{
			return;
		}
		// Branches by packet code. The first pair runs the start handling, the second pair
		// acknowledges and leaves, one code runs the end-success handling, one only acknowledges,
		// and one sets bInvenFull. Any other code is ignored and iReturn is left unchanged.
		int packetType = (int)csSocketData.GetPacketType();
		if (packetType != 822083748 && packetType != 822083749)
		{
			if (packetType != 822083752 && packetType != 822083753)
			{
				if (packetType != 822083750)
				{
					if (packetType != 822083751)
					{
						if (packetType == 822083791)
						{
							// Only records the flag for the end screen; bSend and iReturn stay
							// untouched.
							bInvenFull = true;
						}
					}
					else
					{
						Send(false);
						myevent.iReturn = 1;
					}
					return;
				}
				// Order matters here: endScore is filled for OnEndGUI, and the old fatigue values
				// in owstatus are compared before they are overwritten below.
				sP_FE2CL_REP_EP_RACE_END_SUCC structT2 = csSocketData.GetStructT<sP_FE2CL_REP_EP_RACE_END_SUCC>(0);
				Send(false);
				myevent.iReturn = 1;
				endScore.iEpRaceTime = structT2.iEPRaceTime;
				endScore.iEpRewardFusionMatter = structT2.iEPRewardFM;
				endScore.iEpRing = structT2.iEPRingCnt;
				endScore.iEpScore = structT2.iEPScore;
				endScore.iEpRank = structT2.iEPRank;
				endScore.rewarditem = structT2.RewardItem.sItem;
				// Removes icon type 14 and restores type 13, the reverse of the start handling.
				DeleteEndECom();
				MakeStrtECom();
				SoundUtil.Playsound("RaceFinish");
				// Warns only when the level changes into 2. For example, old 1 and new 2 shows the
				// box, but old 2 and new 2 does not.
				if (owstatus.iFatigureLevel != structT2.iFatigue_Level && structT2.iFatigue_Level == 2)
				{
					cnGUINanocom.SendMessageBox(base.gameObject, 730, "Warning: your NanoCom is low on energy. You will begin to collect less Fusion Matter and fewer Taros. Take d break from playing to recharge your NanoCom.", 9, null);
				}
				// Warns only when fatigue drops from a positive value to 0.
				if (owstatus.iFatigureValue > 0 && structT2.iFatigue == 0)
				{
					cnGUINanocom.SendMessageBox(base.gameObject, 730, "Warning: your NanoCom is about to lose its charge. You will no longer be able to collect Fusion Matter and Taros. Take abreak from playing to recharge your NanoCom.", 9, null);
				}
				// These stores must stay after the comparisons above; moving them earlier would
				// stop both warnings from firing.
				owstatus.iFatigureLevel = structT2.iFatigue_Level;
				owstatus.iFatigureValue = structT2.iFatigue;
				owstatus.iFusionMatter = structT2.iFusionMatter;
				owstatus.iEpTopRecord_Rank = structT2.iEPTopRank;
				owstatus.iEpTopRecord_RingCount = structT2.iEPTopRingCount;
				owstatus.iEpTopRecord_Score = structT2.iEPTopScore;
				owstatus.iEpTopRecord_Time = structT2.iEPTopTime;
				// eIL__End marks a reply without a reward placement. Otherwise the location, 0,
				// slot number and item are forwarded to the user container's ReceiveSlot.
				if (structT2.RewardItem.eIL != eItemLocation.eIL__End)
				{
					cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 2);
					cnEvent[0] = structT2.RewardItem.eIL;
					cnEvent[1] = 0;
					cnEvent[2] = structT2.RewardItem.iSlotNum;
					cnEvent[3] = structT2.RewardItem.sItem;
					// For a negative slot, neither the slot update nor the inventory DeleteItem
					// event is sent, but CheckCondition(2) still runs.
					if (structT2.RewardItem.iSlotNum >= 0)
					{
						cnEvent.SendEvent(cnEvent);
						cnEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.DeleteItem);
						cnEvent.SendEvent(cnEvent);
					}
					cnFirstUseSysManager.CheckCondition(2);
				}
			}
			else
			{
				// Acknowledges, restores the start icon and leaves the mode without recording a
				// score.
				Send(false);
				myevent.iReturn = 1;
				DeleteEndECom();
				MakeStrtECom();
				EndMode();
			}
		}
		else
		{
			// Start handling: swaps icon 13 for 14 and leaves the mode, then plays the NPC's
			// race-start voice if the NPC and its string table exist.
			Send(false);
			myevent.iReturn = 1;
			SoundUtil.Playsound("RaceStart");
			DeleteStartECom();
			MakeEndECom();
			EndMode();
			// The bool conversion of a Unity object is false both for null and for a destroyed
			// object.
			if ((bool)npcStatus)
			{
				NpcMoveController npcMoveController = npcStatus.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
				if ((bool)npcMoveController && null != npcMoveController.pStringTable)
				{
					AvatarUtil.CallVoicePlay(npcStatus.transform, npcMoveController.pStringTable.m_strComment2, eVoice.RaceStart);
				}
			}
		}
	}

	/// <summary>
	/// These four helpers each send one Npc manager event that deletes or creates an icon type.
	/// Type 14 pairs with the End helpers and type 13 with the Start helpers.
	/// </summary>
	private void DeleteEndECom()
	{
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.DelIconType);
		cnEvent[0] = 14;
		cnEvent.SendEvent(cnEvent);
	}

	private void MakeEndECom()
	{
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.MakeIconType);
		cnEvent[0] = 14;
		cnEvent.SendEvent(cnEvent);
	}

	private void DeleteStartECom()
	{
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.DelIconType);
		cnEvent[0] = 13;
		cnEvent.SendEvent(cnEvent);
	}

	private void MakeStrtECom()
	{
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.MakeIconType);
		cnEvent[0] = 13;
		cnEvent.SendEvent(cnEvent);
	}

	private void InitMode(cnEvent myevent)
	{
		// owstatus is cached here for ReceivePacket and OnEndGUI, so the player must carry a
		// cnOwnAvatarStatus.
		Transform player = UserContainer.GetPlayer();
		owstatus = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		EcomType = (Type)myevent[0];
		// Clears any pending flag left from an earlier session.
		Send(false);
		// Saved before the unlock at the end of this method so EndMode can restore it.
		bCursor = Screen.lockCursor;
		if (myevent[1] != null)
		{
			Transform transform = (Transform)myevent[1];
			if ((bool)transform)
			{
				npcStatus = transform.GetComponent(typeof(Status)) as Status;
			}
		}
		if (Type.EndEcom == EcomType)
		{
			bInvenFull = false;
			// Returning here skips the final unlock, but EndMode has already restored the saved
			// lock state.
			if (!owstatus.bRingRace)
			{
				EndMode();
				return;
			}
			// A fresh score object per end visit, filled in when the end-success reply arrives.
			endScore = new RaceScore();
			// EndRace sets bSend, so the end screen stays disabled until a reply clears it.
			EndRace();
		}
		if (Type.FailEcom == EcomType)
		{
			cnAvatarThirdPersonMove cnAvatarThirdPersonMove = player.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
			// Turns off bEnableSendPacket on the player's move component before the system message
			// box opens.
			cnAvatarThirdPersonMove.bEnableSendPacket = false;
			cnSystemMessageManager.SendSystemMessageBox(base.gameObject, 159, "StartRace");
		}
		if (Type.StartEcom == EcomType)
		{
			cnOwnAvatarStatus cnOwnAvatarStatus = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
			// StartRace checks bRingRace again itself to choose between the cancel and start
			// requests.
			if (cnOwnAvatarStatus.bRingRace)
			{
				StartRace();
			}
			else
			{
				StartRace();
			}
		}
		Screen.lockCursor = false;
	}

	private void EndMode()
	{
		// The main camera must carry cnPlayerCamera; its sub-target is ended before control
		// returns.
		cnPlayerCamera cnPlayerCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
		cnPlayerCamera.EndSubTarget();
		Screen.lockCursor = bCursor;
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(cnEvent);
	}

	private void OnGUI()
	{
		// Nothing is drawn in StartEcom mode. Of the other types, only EndEcom draws a window.
		if (Type.StartEcom == EcomType)
		{
			return;
		}
		if (cnSystemMessageManager.IsSysPopUp() || bSend)
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		// Unity draws OnGUI scripts with lower depth on top, so 12 places this screen relative to
		// other GUI scripts.
		GUI.depth = 12;
		GUI.skin = pMenuSkin;
		if (Type.StartEcom == EcomType)
		{
			OnStartGUI();
		}
		else if (Type.EndEcom == EcomType)
		{
			OnEndGUI();
		}
	}

	private void StartRace()
	{
		Transform player = UserContainer.GetPlayer();
		cnOwnAvatarStatus cnOwnAvatarStatus = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		// With bRingRace set, a cancel request is sent with the NPC's ID, or 0 without an NPC.
		// Otherwise a start request is sent with mode 1 and ticket slot 0, which needs npcStatus
		// to be set.
		if (cnOwnAvatarStatus.bRingRace)
		{
			sP_CL2FE_REQ_EP_RACE_CANCEL packetData = default(sP_CL2FE_REQ_EP_RACE_CANCEL);
			if ((bool)npcStatus)
			{
				packetData.iStartEcomID = npcStatus.iID;
			}
			else
			{
				packetData.iStartEcomID = 0;
			}
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_EP_RACE_CANCEL)), 318767197, packetData);
		}
		else
		{
			sP_CL2FE_REQ_EP_RACE_START packetData2 = default(sP_CL2FE_REQ_EP_RACE_START);
			packetData2.iEPRaceMode = 1;
			packetData2.iEPTicketItemSlotNum = 0;
			packetData2.iStartEcomID = npcStatus.iID;
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_EP_RACE_START)), 318767195, packetData2);
		}
		// Marks the request pending until a reply handler clears the flag.
		Send(true);
	}

	private void EndRace()
	{
		// The flag is set before sending so controls are disabled from this frame on; npcStatus
		// must be set for the end ID.
		Send(true);
		sP_CL2FE_REQ_EP_RACE_END packetData = default(sP_CL2FE_REQ_EP_RACE_END);
		packetData.iEndEcomID = npcStatus.iID;
		packetData.iEPTicketItemSlotNum = 0;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_EP_RACE_END)), 318767196, packetData);
	}

	private void OnStartGUI()
	{
		Rect startWindowRect = StartWindowRect;
		// Centres a copy of StartWindowRect. Drawing inside the group then uses coordinates
		// relative to it.
		startWindowRect.x = ((float)Screen.width - startWindowRect.width) / 2f;
		startWindowRect.y = ((float)Screen.height - startWindowRect.height) / 2f;
		GUI.BeginGroup(startWindowRect);
		GUI.Box(StartWindowRect, "");
		startWindowRect = StartWindowRect;
		// Places a 30×30 close button 40 px in from the window's right edge and 10 px down.
		startWindowRect.x = startWindowRect.width - 40f;
		startWindowRect.width = 30f;
		startWindowRect.height = 30f;
		startWindowRect.y = 10f;
		if (GUI.Button(startWindowRect, "X"))
		{
			SoundUtil.ButtonSound();
			EndMode();
		}
		GUI.BeginGroup(RankingRect);
		Rect position2 = new Rect(0f, 0f, 700f, 20f);
		GUI.Label(position2, TextManager.GetStr("Rank"));
		GUI.EndGroup();
		if (GUI.Button(StartButton, TextManager.GetStr("Start")))
		{
			StartRace();
		}
		GUI.EndGroup();
	}

	private void OnEndGUI()
	{
		// Letterbox bands above and below the window, each (screen height − window height) / 2
		// tall. For example, 768 and 400 give 184 px bands, with the lower one starting at 584.
		Rect position = new Rect(0f, 0f, Screen.width, ((float)Screen.height - EndWindowRect.height) / 2f);
		GUI.DrawTexture(position, BlackTextue);
		Rect position2 = new Rect(0f, (float)Screen.height - ((float)Screen.height - EndWindowRect.height) / 2f, Screen.width, ((float)Screen.height - EndWindowRect.height) / 2f);
		GUI.DrawTexture(position2, BlackTextue);
		Rect position3 = EndWindowRect;
		// The window is right-aligned and centred vertically.
		position3.x = Screen.width - EndWindowRect.width;
		position3.y = ((float)Screen.height - position3.height) / 2f;
		GUI.BeginGroup(position3, backStyle);
		Color color = GUI.color;
		// Fetches table 5 from the table manager every frame. The table comes back in slot 0 and
		// is indexed by the player's iEp_ID.
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		cnEvent[0] = 5;
		cnEvent.SendEvent(cnEvent);
		InstanceTableScript instanceTableScript = (InstanceTableScript)cnEvent[0];
		InstanceElement instanceElement = instanceTableScript.m_pInstanceData[owstatus.iEp_ID];
		if (instanceElement != null)
		{
			// Star count is 6 − rank: rank 1 gives 5 stars and "Genius!", and rank 5 gives 1 star
			// and "Bleh!". Stars are laid out leftward from starRect, 22 px apart, over five
			// background slots.
			int num = 6 - endScore.iEpRank;
			for (int i = 0; i < 5; i++)
			{
				Rect position4 = new Rect(starRect.x - (float)(i * 22), starRect.y, starRect.width, starRect.height);
				GUI.Label(position4, "", backStarStyle);
			}
			for (int j = 0; j < num; j++)
			{
				Rect position5 = new Rect(starRect.x - (float)(j * 22), starRect.y, starRect.width, starRect.height);
				GUI.Label(position5, "", StarStyle);
			}
			Color color2 = new Color(0.8f, 1f, 1f);
			GUI.color = color2;
			if (num == 5)
			{
				GUI.Label(perfectRect, TextManager.GetStr("Genius") + "!", font3Style);
			}
			if (num == 4)
			{
				GUI.Label(perfectRect, TextManager.GetStr("Awesome") + "!", font3Style);
			}
			if (num == 3)
			{
				GUI.Label(perfectRect, TextManager.GetStr("Good"), font3Style);
			}
			if (num == 2)
			{
				GUI.Label(perfectRect, TextManager.GetStr("Not Bad"), font3Style);
			}
			if (num == 1)
			{
				GUI.Label(perfectRect, TextManager.GetStr("Bleh") + "!", font3Style);
			}
		}
		Color color3 = new Color(0.8f, 1f, 1f);
		GUI.color = color3;
		GUI.Label(timeRect, TextManager.GetStr("TIME"), font1Style);
		Rect position6 = new Rect(timeRect.x, timeRect.y + 20f, timeRect.width, timeRect.height);
		GUI.Label(position6, TextManager.GetStr("PODS"), font1Style);
		Rect position7 = new Rect(timeRect.x, timeRect.y + 50f, timeRect.width, timeRect.height);
		GUI.Label(position7, TextManager.GetStr("SCORE"), font1Style);
		Color color4 = new Color(1f, 1f, 0f);
		GUI.color = color4;
		// Splits seconds into h:mm:ss. For example, 3725 gives 3725/3600 = 1, 3725/60%60 = 2 and
		// 3725%60 = 5, so "1:02:05".
		int num2 = endScore.iEpRaceTime / 3600;
		int num3 = endScore.iEpRaceTime % 60;
		int num4 = endScore.iEpRaceTime / 60 % 60;
		string text = num2.ToString("0") + ":" + num4.ToString("00") + ":" + num3.ToString("00");
		GUI.Label(timeDataRect, text, fontSmall);
		GUI.Label(timePoosRect, endScore.iEpRing.ToString(), fontSmall);
		// The N format adds group separators and two decimals, giving 12,345.00 for 12345 under
		// comma grouping.
		text = string.Format(CultureInfo.InvariantCulture.DateTimeFormat, "{0:N}", endScore.iEpScore);
		GUI.Label(timeScoreRect, text, fontSmall);
		Color color5 = new Color(0f, 0.2f, 0.4f);
		GUI.color = color5;
		GUI.Label(mybestRect, TextManager.GetStr("MY BEST RECORD"), pMenuSkin.GetStyle("font4"));
		Color color6 = new Color(0f, 0.8f, 1f);
		GUI.color = color6;
		GUI.Label(timebestRect, TextManager.GetStr("TIME"), font1Style);
		Rect position8 = new Rect(timebestRect.x, timebestRect.y + 20f, timebestRect.width, timebestRect.height);
		GUI.Label(position8, TextManager.GetStr("PODS"), font1Style);
		Rect position9 = new Rect(timebestRect.x, timebestRect.y + 50f, timebestRect.width, timebestRect.height);
		GUI.Label(position9, TextManager.GetStr("SCORE"), font1Style);
		Color color7 = new Color(0.8f, 1f, 1f);
		GUI.color = color7;
		// The best record uses the same h:mm:ss split as the current race.
		num2 = owstatus.iEpTopRecord_Time / 3600;
		num3 = owstatus.iEpTopRecord_Time % 60;
		num4 = owstatus.iEpTopRecord_Time / 60 % 60;
		text = num2.ToString("0") + ":" + num4.ToString("00") + ":" + num3.ToString("00");
		GUI.Label(timebestDataRect, text, fontSmall);
		GUI.Label(timebestPoosRect, owstatus.iEpTopRecord_RingCount.ToString(), fontSmall);
		text = string.Format(CultureInfo.InvariantCulture.DateTimeFormat, "{0:N}", owstatus.iEpTopRecord_Score);
		GUI.Label(timebestScoreRect, text, fontSmall);
		Color color8 = new Color(0f, 0.2f, 0.4f);
		GUI.color = color8;
		GUI.Label(rewardRect, TextManager.GetStr("REWARD") + ":", font3Style);
		// Row index for the reward list, with 85 px per row. A reward item takes row 0 and pushes
		// the Fusion Matter row down by 85.
		int num5 = 0;
		GUI.color = Color.white;
		Color color9 = new Color(0.8f, 1f, 1f);
		GUI.color = color9;
		// An item ID of 0 or below means no item reward, so only the Fusion Matter row is drawn.
		if (endScore.rewarditem.iID > 0)
		{
			cnItemDisplayInfo cnItemDisplayInfo = new cnItemDisplayInfo();
			cnItemDisplayInfo.SetData(endScore.rewarditem.iType, endScore.rewarditem.iID, endScore.rewarditem.iOpt);
			Rect position10 = new Rect(itemBarRect.x, itemBarRect.y + num5 * 85, itemBarRect.width, itemBarRect.height);
			GUI.Label(position10, "", bar);
			Rect position11 = new Rect(itemRect.x, itemRect.y + num5 * 85, itemRect.width, itemRect.height);
			GUI.Label(position11, cnItemDisplayInfo.Icon);
			Rect position12 = new Rect(itemRect.x + 80f, itemRect.y + num5 * 85, 200f, 20f);
			GUI.Label(position12, cnItemDisplayInfo.Name, font3Style);
			GUI.color = Color.yellow;
			// Item types below 7 also get a LEVEL label from the display info.
			if (endScore.rewarditem.iType < 7)
			{
				Rect position13 = new Rect(itemRect.x + 80f, itemRect.y + num5 * 85, 200f, 20f);
				GUI.Label(position13, TextManager.GetStr("LEVEL") + " " + cnItemDisplayInfo.iLevel, font3Style);
			}
			if (bInvenFull)
			{
				GUI.color = Color.red;
				Rect position14 = new Rect(itemRect.x + 100f, itemRect.y + 30f, itemRect.width - 100f, 20f);
				GUI.Label(position14, TextManager.GetStr("INVENTORY FULL") + "!");
			}
			num5++;
		}
		Color color10 = new Color(0.8f, 1f, 1f);
		GUI.color = color10;
		Rect position15 = new Rect(itemBarRect.x, itemBarRect.y + num5 * 85, itemBarRect.width, itemBarRect.height);
		GUI.Label(position15, "", bar);
		Rect position16 = new Rect(itemRect.x, itemRect.y + num5 * 85, itemRect.width, itemRect.height);
		GUI.Label(position16, fmIcon);
		text = string.Format(CultureInfo.InvariantCulture.DateTimeFormat, "{0:N}\n" + TextManager.GetStr("FUSION MATTER"), endScore.iEpRewardFusionMatter);
		Rect position17 = new Rect(itemRect.x + 80f, itemRect.y + num5 * 85, 200f, 40f);
		GUI.Label(position17, text, font3Style);
		// Restores the colour saved at the start so later GUI drawing is not tinted.
		GUI.color = color;
		if (GUI.Button(ependButRect, TextManager.GetStr("ACCEPT")))
		{
			SoundUtil.ButtonSound();
			EndMode();
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Draws a centred result window whose OK button calls StartRace, which sends a new request and
	/// sets bSend.
	/// </summary>
	private void OnFailGUI()
	{
		Rect endWindowRect = EndWindowRect;
		endWindowRect.x = ((float)Screen.width - endWindowRect.width) / 2f;
		endWindowRect.y = ((float)Screen.height - endWindowRect.height) / 2f;
		GUI.BeginGroup(endWindowRect);
		endWindowRect = EndWindowRect;
		endWindowRect.x = endWindowRect.width - 40f;
		endWindowRect.width = 30f;
		endWindowRect.height = 30f;
		endWindowRect.y = 10f;
		GUI.Box(EndWindowRect, "");
		GUI.BeginGroup(ResultRect);
		Rect position = new Rect(0f, 0f, 700f, 20f);
		GUI.Label(position, TextManager.GetStr("Race Fail"));
		Rect position2 = new Rect(0f, 30f, 350f, 10f);
		GUI.Label(position2, TextManager.GetStr("press [OK] and restart race."));
		GUI.EndGroup();
		if (GUI.Button(OkButton, TextManager.GetStr("OK")))
		{
			SoundUtil.ButtonSound();
			StartRace();
		}
		GUI.EndGroup();
	}

	/// <summary>
	/// Only sets the pending flag; nothing is transmitted here.
	/// </summary>
	private void Send(bool send)
	{
		bSend = send;
	}
}
