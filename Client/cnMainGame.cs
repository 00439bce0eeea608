/*
 * Acts as the main-game hub. It takes cnEvent messages and runs a handler picked by the event's
 * ElementFuncNumber from a table built in Awake, and each handler forwards the work to HUD
 * components, the map-name display, the tutorial script or other managers through
 * cnEvent.SendEvent. Awake reuses or instantiates the HUD, then caches its GUI parts for OnGUI and
 * the handlers. The fields bInputEnable, bMenuMode and iHideMainMenu link the menu handlers to
 * Update, which sets the cursor lock every frame and restores a hidden HUD after Return presses.
 * myowstatus is assigned only in ReceiveCreatePlayer, which also turns on cnUpsell.bDisplayUpsell,
 * the flag CheckUpsell tests before reading it.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections;

public class cnMainGame : MonoBehaviour {

	/// <summary>
	/// Awake renames this GameObject to this value, so the object's scene name is fixed whatever
	/// the prefab is called.
	/// </summary>
	public static string OwnName = "MainGame";

	/// <summary>
	/// Each value is an index into arrayCallFunc, and Max is the array length, so a new entry must
	/// go before Max and get a matching assignment in Awake.
	/// </summary>
	public enum FuncType
	{
		HideMenu,			//0
		ShowMenu,			//1
		InputEnable,		//2
		SetWayPoint,		//3
		CreatePlayer,		//4
		ReceivePacket,		//5
		NewMapName,			//6
		MobInfo,			//7
		MiniMapViewMob,		//8
		MiniMapViewShiny,	//9
		MiniMapViewWaypt,	//10
		SendToTutorialEvent,//11
		SendToTutorialPacket,//12
		InitTutorial,		//13
		RewardItem,			//14
		RewardFM,			//15
		UpdateSkillBuffIcon,//16
		UpdateSkillCashBuffIcon,//17
		UpdateSkillBuffIconForNPC,//18
		SetNewMail,			//19
		HideMainMenu,		//20
		ShinyPickupSucc,	//21
		QuestItemDisplay,	//22
		ForceShowNanoMenu,	//23
		ToQuitLogOut,		//24
		ToCharacter,		//25
		ToQuit,				//26
		TaskEnd,			//27
		NanoWheelGumBallUpdate, //28	nano wheel gum ball update
		NanoWheelUpdate,		//29
		UpsellCall,		//30
		ToTimeOutQuit,			//31	Logout when no hearbeat packet
		ToDuplicateOut,			// 32 Double Login Kick
		Max
	};
	/// <summary>
	/// Every handler in the dispatch table has this shape: one cnEvent in, results written back
	/// into the event.
	/// </summary>
	public delegate void ManagerFunc( cnEvent myevent);


	/// <summary>
	/// Awake fills every slot from HideMenu to ToDuplicateOut. ReceiveEvent indexes it directly, so
	/// a function number of Max or more throws IndexOutOfRangeException.
	/// </summary>
	ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	/// <summary>
	/// HideMenu clears this and ShowMenu sets it. Update only manages the cursor lock while it is
	/// true.
	/// </summary>
	bool	bInputEnable = true;

	void Awake()
	{
		transform.name = OwnName;

		// The serialized HUD field starts as a prefab reference. An object with that name already
		// in the scene is reused; otherwise a copy of the prefab is created.
		GameObject HUDobj = GameObject.Find( HUD.name);
		if(HUDobj == null) {
			HUDobj = Instantiate(HUD) as GameObject;
		}
		// From here on HUD is the scene instance, parented under this object, and every later
		// HUD.GetComponent or SendMessage goes to it.
		HUD = HUDobj;
		HUD.transform.parent = this.transform;

		// mapName and tutorial come from this object. The other four are read from the HUD root
		// object itself, so those components must sit there and not on a child.
		mapName = GetComponent( typeof( cnDisplayMapName)) as cnDisplayMapName;
		mobinfo = HUD.GetComponent( typeof( CnGuiMonster_info)) as CnGuiMonster_info;
		nanowheel = HUD.GetComponent( typeof( cnNanoWheel)) as cnNanoWheel;
		chat_ui = HUD.GetComponent( typeof( CnGuiChat)) as CnGuiChat;
		char_info = HUD.GetComponent( typeof( CnGuiCharacter_info)) as CnGuiCharacter_info;

		tutorial = GetComponent( typeof( cntutorialscript)) as cntutorialscript;

		// Each assignment binds one FuncType slot to its handler. A slot assigned twice or skipped
		// would route events to the wrong method or to null.
		arrayCallFunc[(int)FuncType.HideMenu]			= new ManagerFunc( HideMenu);		// 0
		arrayCallFunc[(int)FuncType.ShowMenu]			= new ManagerFunc( ShowMenu);		// 1
		arrayCallFunc[(int)FuncType.InputEnable]		= new ManagerFunc( ReceiveInputEnable);					// 2
		arrayCallFunc[(int)FuncType.SetWayPoint]		= new ManagerFunc( ReceiveWayPoint);		// 3
		arrayCallFunc[(int)FuncType.CreatePlayer]		= new ManagerFunc( ReceiveCreatePlayer);						// 4
		arrayCallFunc[(int)FuncType.ReceivePacket]		= new ManagerFunc( ReceivePacket);						//5
		arrayCallFunc[(int)FuncType.NewMapName]			= new ManagerFunc( ReceiveNewMapName);						//6
		arrayCallFunc[(int)FuncType.MobInfo]			= new ManagerFunc( ReceiveMobInfo);						//7
		arrayCallFunc[(int)FuncType.MiniMapViewMob]		= new ManagerFunc( ReceiveMinimapMob);						//8
		arrayCallFunc[(int)FuncType.MiniMapViewShiny]	= new ManagerFunc( ReceiveMinimapShiny);						//9
		arrayCallFunc[(int)FuncType.MiniMapViewWaypt]	= new ManagerFunc( ReceiveMinimapWayPoint);						//10
		arrayCallFunc[(int)FuncType.SendToTutorialEvent]	= new ManagerFunc( ReceiveSendToTutorial);						//11
		arrayCallFunc[(int)FuncType.SendToTutorialPacket]	= new ManagerFunc( ReceiveSendToTutorialPacket);						//12
		arrayCallFunc[(int)FuncType.InitTutorial]		= new ManagerFunc( ReceiveInitTutorial);						//13
		arrayCallFunc[(int)FuncType.RewardItem]			= new ManagerFunc( ReceiveRewardItem);						//14
		arrayCallFunc[(int)FuncType.RewardFM]			= new ManagerFunc( ReceiveRewardFM);						//15
		arrayCallFunc[(int)FuncType.UpdateSkillBuffIcon]	= new ManagerFunc( ReceiveUpdateSkillBuff);						//16
		arrayCallFunc[(int)FuncType.UpdateSkillCashBuffIcon]	= new ManagerFunc( ReceiveUpdateSkillCashBuff);						//17
		arrayCallFunc[(int)FuncType.UpdateSkillBuffIconForNPC]	= new ManagerFunc( ReceiveUpdateSkillBuffForNPC);						//18
		arrayCallFunc[(int)FuncType.SetNewMail]			= new ManagerFunc( ReceiveNewMail);						//19
		arrayCallFunc[(int)FuncType.HideMainMenu]		= new ManagerFunc( HideMainMenu);						//20
		arrayCallFunc[(int)FuncType.ShinyPickupSucc]		= new ManagerFunc( ReceiveShiny);						//21
		arrayCallFunc[(int)FuncType.QuestItemDisplay]		= new ManagerFunc( ReceiveQuestItem);						//22
		arrayCallFunc[(int)FuncType.ForceShowNanoMenu]		= new ManagerFunc( ReceiveForceShowNanoMenu);				//23
		arrayCallFunc[(int)FuncType.ToQuitLogOut]		= new ManagerFunc( ReceiveToQuitLogOut);					// 24
		arrayCallFunc[(int)FuncType.ToCharacter]		= new ManagerFunc( ReceiveToCharacter);					// 25
		arrayCallFunc[(int)FuncType.ToQuit]				= new ManagerFunc( ReceiveToQuit);					// 26
		arrayCallFunc[(int)FuncType.TaskEnd]			= new ManagerFunc( ReceiveTaskEnd);						// 27
		arrayCallFunc[(int)FuncType.NanoWheelGumBallUpdate]	= new ManagerFunc( ReceiveNanoWheelGumBallUpdate);			// 28
		arrayCallFunc[(int)FuncType.NanoWheelUpdate]	= new ManagerFunc( ReceiveNanoWheelUpdate);				// 29
		arrayCallFunc[(int)FuncType.UpsellCall]	= new ManagerFunc( CheckUpsell);							// 30
		arrayCallFunc[(int)FuncType.ToTimeOutQuit]		= new ManagerFunc( ReceiveToTimeOutQuit);					// 31
		arrayCallFunc[(int)FuncType.ToDuplicateOut]		= new ManagerFunc( ReceiveToDuplicateOut);					// 32
	}

	/// <summary>
	/// Draws the map name always, and the chat and character panels only while enabled, so
	/// HideMenu's disabling also stops their drawing. GUI.enabled and GUI.color are reset between
	/// calls so state left by one panel does not tint or disable the next.
	/// </summary>
	void OnGUI() {
		GUI.enabled = true;
		GUI.depth = 10;
		GUI.color = Color.white;
		mapName.OnOwnGUI();
		GUI.enabled = true;
		GUI.color = Color.white;
		if(chat_ui.enabled) {
			chat_ui.OnOwnGUI();
		}
		GUI.enabled = true;
		GUI.color = Color.white;
		GUI.depth = 10;
		
		if(char_info.enabled)
		{
			char_info.OnOwnGUI();
		}
		GUI.enabled = true;
		GUI.color = Color.white;
	}

	void ReceiveTaskEnd( cnEvent myevent)
	{
		// This local cnGUINanocom shadows the cnNanoWheel field of the same name and is looked up
		// on every call.
		cnGUINanocom nanowheel = HUD.GetComponent( typeof( cnGUINanocom)) as cnGUINanocom;
		nanowheel.ReceiveTaskEnd();
	}

	void ReceiveRewardItem( cnEvent myevent)
	{
		// An event with at least one entry carries an sItemReward in slot 0. An empty event shows
		// the full-inventory notice instead.
		if(myevent.GetCount() > 0)
		{
			sItemReward rewarditem = (sItemReward)myevent[0]; 
			mapName.RewardItem(rewarditem);
		} else {
			mapName.RewardFull();
		}
	}

	void ReceiveQuestItem( cnEvent myevent)
	{
		// Slots 0, 1 and 2 must all hold ints and are passed to QuestItem in that order.
		mapName.QuestItem( (int)myevent[0], (int)myevent[1], (int)myevent[2]);
	}

	void ReceiveShiny( cnEvent myevent)
	{
		sP_FE2CL_REP_SHINY_PICKUP_SUCC rewarditem = (sP_FE2CL_REP_SHINY_PICKUP_SUCC)myevent[0];
		// This is the same component Awake cached in mapName, fetched again here.
		cnDisplayMapName mapObj = GetComponent( typeof( cnDisplayMapName)) as cnDisplayMapName;
		mapObj.ShinyIcon( rewarditem);
	}

	void ReceiveRewardFM( cnEvent myevent)
	{
		sP_FE2CL_REP_REWARD_ITEM rewarditem = (sP_FE2CL_REP_REWARD_ITEM)myevent[0]; 
		mapName.RewardFM(rewarditem);
	}

	void ReceiveInitTutorial( cnEvent myevent)
	{
		// After the tutorial starts, the buddy list count on the buddy manager taken from
		// GlobalManager is reset to 0.
		cntutorialscript tutorialScr = GetComponent( typeof( cntutorialscript)) as cntutorialscript;
		tutorialScr.InitTutorial( myevent);
		GameObject BuddyObj = GlobalManager.GetManager(14);
		cnBuddySystemManager bssManager = BuddyObj.GetComponent( typeof( cnBuddySystemManager)) as cnBuddySystemManager;
		bssManager.m_iBuddyListNum = 0;

	}

	void ReceiveSendToTutorial( cnEvent myevent)
	{
		// Tutorial events arriving while no tutorial runs are dropped.
		if(cntutorialscript.bTutorial)
		{
			cntutorialscript tutorialScr = GetComponent( typeof( cntutorialscript)) as cntutorialscript;
			tutorialScr.RecieveEvent( myevent);
		}
	}

	void ReceiveSendToTutorialPacket( cnEvent myevent)
	{
		if(cntutorialscript.bTutorial)
		{
			cntutorialscript tutorialScr = GetComponent( typeof( cntutorialscript)) as cntutorialscript;
			tutorialScr.ReceiveProcessPacket( myevent);
		}		
	}
	
	void ReceiveNewMail( cnEvent myevent)
	{
		// The sound plays first, then slot 0 is passed as an int to the HUD's SetNewMail.
		SoundUtil.Playsound("Email_Arrived");
		HUD.SendMessage( "SetNewMail", (int)myevent[0]); 
	}

	/// <summary>
	/// Disables every Behaviour on the HUD root object and blocks camera and avatar input. Clearing
	/// bInputEnable also stops Update from relocking the cursor.
	/// </summary>
	void HideMenu( cnEvent myevent)
	{
		/// 다른 그룹원 초대 같은 비주얼 UI를 처리하지 못했다.  비활성 시키지 못한 기능을 처리하도록 강제 처리.
		bInputEnable = false;
		
		Component[] components = HUD.GetComponents( typeof( Behaviour));

		foreach( Behaviour component in components)
		{
			component.enabled = false;
		}

		SetAvatarInputEnable( false);
	}

	/// <summary>
	/// Re-enables every Behaviour on the HUD root object. Avatar input comes back only when the
	/// nano menu is closed, because the menu keeps input off while bMenuMode is true.
	/// </summary>
	void ShowMenu( cnEvent myevent)
	{
		/// 다른 그룹원 초대 같은 비주얼 UI를 처리하지 못했다.  비활성 시키지 못한 기능을 처리하도록 강제 처리.
		bInputEnable = true;
		
		Component[] components = HUD.GetComponents( typeof( Behaviour));
		
		foreach( Behaviour component in components)
		{
			component.enabled = true;
		}

		if(!bMenuMode)
			SetAvatarInputEnable( true);
	}

	/// <summary>
	/// Hides the HUD behaviours without touching input or bInputEnable. Setting iHideMainMenu to 1
	/// lets Update bring the HUD back after Return key releases.
	/// </summary>
	void HideMainMenu( cnEvent myevent)
	{
		/// 미니게임 관련하여 그룹원 이미지 화면을 가렸다.
		Component[] components = HUD.GetComponents( typeof( Behaviour));

		foreach( Behaviour component in components)
		{
			component.enabled = false;
		}
		iHideMainMenu = 1;
	}

    /// <summary>
    /// Calls the handler for the event's function number synchronously, so values a handler writes
    /// into the event, such as iReturn, are there when this returns.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent) {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

	void ReceiveNewMapName(cnEvent myevent)
	{
		// Unity's null check, so the event is ignored if the cnDisplayMapName component is missing
		// or destroyed.
		if(mapName) {
			mapName.ReceiveNewMapName( myevent);
		}
	}

	/// <summary>
	/// Slot 0 must be a bool. It switches mob markers on the nano map on or off.
	/// </summary>
	void ReceiveMinimapMob( cnEvent myevent)
	{
		cnGUINanocom nano = HUD.GetComponent( typeof( cnGUINanocom)) as cnGUINanocom;
		nano.bViewMob = (bool)myevent[0];
	}

	void ReceiveMinimapShiny( cnEvent myevent)
	{
		cnGUINanocom nano = HUD.GetComponent( typeof( cnGUINanocom)) as cnGUINanocom;
		nano.bViewShiny = (bool)myevent[0];
	}

	/// <summary>
	/// Slot 1 is read as a Vector3 only when slot 0 is true. When it is false the last stored
	/// WayPointpt is kept and still sent on.
	/// </summary>
	void ReceiveMinimapWayPoint( cnEvent myevent)
	{
		cnGUINanocom nano = HUD.GetComponent( typeof( cnGUINanocom)) as cnGUINanocom;
		nano.bViewWayPoint = (bool)myevent[0];

		if(nano.bViewWayPoint)
		{
			nano.WayPointpt = (Vector3)myevent[1];
		}

		// 지도에 표시된 마커 토글 이벤트
		cnEvent minimap_mChange = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 1);
		minimap_mChange[0] = 16;
		minimap_mChange[1] = nano.bViewWayPoint;
		minimap_mChange[2] = nano.WayPointpt;
		cnEvent.SendEvent( minimap_mChange);

	}

	void ReceiveInputEnable( cnEvent myevent)
	{
		// Slot 0 must be a bool. The same flag goes to both the camera and the player.
		SetAvatarInputEnable( (bool)myevent[0]);
	}

	void ReceiveWayPoint( cnEvent myevent)
	{
		cnGUINanocom nano = HUD.GetComponent( typeof( cnGUINanocom)) as cnGUINanocom;
		nano.ReceiveWayPoint( myevent);
		// Sets iReturn to 1 on the caller's event after the nano component has taken the waypoint.
		myevent.iReturn = 1;
	}
	/// <summary>
	/// Player transform set by ReceiveCreatePlayer and read later by the DelayLoadAssets coroutine.
	/// </summary>
	Transform myuser;
	/// <summary>
	/// Creates the player through the User manager, then gives the new transform to the camera,
	/// platform triggers, mission, map name, group, sound and world managers. Afterwards it starts
	/// HUD asset loading and caches the player's status components.
	/// </summary>
	void ReceiveCreatePlayer( cnEvent FromEvent)
	{
		FromEvent.iReturn = 1;
		
		// A fresh event with only a false flag turns the waypoint marker off. Slot 1 is never read
		// in that case.
		cnEvent incrosshair = new cnEvent();
		incrosshair[0] = false;
		
		ReceiveMinimapWayPoint( incrosshair);
		
		cnEvent createuser = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.CreatePlayer);
		createuser[0] = FromEvent[0];
		cnEvent.SendEvent( createuser);
		
		// 추가되는 부분을 처리한다. 
		myuser = (Transform)createuser[0];
		
		Camera.main.SendMessage( "SetAvatar", myuser); 
		// 따로 코딩해야 할 곳은 추가적으로 메시지 셋을 실행한다.
		EpPlatformTrigger.SetPlayer( myuser);
		
		cnEvent mapnamec = new cnEvent( (int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.SetAvatar);
		mapnamec[0] = myuser;
		cnEvent.SendEvent( mapnamec);

		mapName.SetAvatar( myuser);
		
		cnEvent expc = new cnEvent( (int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.SetAvatar);
		expc[0] = myuser;
		cnEvent.SendEvent( expc);
		
		SoundUtil.SetPlayer(myuser);
		
		cnEvent effectc = new cnEvent( (int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.SetAvatar);
		effectc[0] = myuser;
		cnEvent.SendEvent( effectc);

		// The coroutine is started by name. Renaming DelayLoadAssets without changing this string
		// makes the start fail at run time.
		StartCoroutine( "DelayLoadAssets");
		
		myStatus = myuser.GetComponent( typeof( Status)) as Status;
		myowstatus = myuser.GetComponent( typeof( cnOwnAvatarStatus)) as cnOwnAvatarStatus;

		cnUpsell.bDisplayUpsell = true;
	}
    /// <summary>
    /// Checks once per frame until the FreeZone assets are ready. The HUD is then told to load its
    /// assets before it gets the avatar, and that order is kept.
    /// </summary>
    IEnumerator DelayLoadAssets()
    {
        while( !AssetLoader.IsReadyFor( AssetLoader.Mode.FreeZone))
            yield return 0; /// 게임 모드 변경과 관련 없는 이벤트이므로 yield랑 0시키기.

        HUD.SendMessage( "LoadAssets");
        HUD.SendMessage( "SetAvatar", myuser);
    }
	/// <summary>
	/// An empty event clears the monster info panel by passing null.
	/// </summary>
	void ReceiveMobInfo( cnEvent myevent)
	{
		Transform targetobject;
		if ( myevent.GetCount() > 0)
		{
			targetobject = (Transform)myevent[0];
		} else {
			targetobject = null;
		}

		mobinfo.MobInfo( targetobject);
		cnEvent sendevent = new cnEvent();
		sendevent[0] = targetobject;

		myevent.iReturn = 1;
	}

	/// <summary>
	/// Slot 0 must hold a csSocketData. Its packet type chooses the handler, and types not matched
	/// below go to the tutorial.
	/// </summary>
	public void ReceivePacket( cnEvent myEvent)
	{
		csSocketData getPacket = (csSocketData)myEvent[0];
		uint dwPacketID =  getPacket.GetPacketType();

		switch (dwPacketID)
		{
		case (uint)csDefines.P_FE2CL_REP_CHANNEL_INFO : // 전체 채널 정보 제공 성공
			HUD.SendMessage("ReceiveChannelInfo", getPacket);
			break;
		case (uint)csDefines.P_FE2CL_REP_PC_CHANNEL_NUM : // current channel
			{			
				sP_FE2CL_REP_PC_CHANNEL_NUM sData = getPacket.GetStructT<sP_FE2CL_REP_PC_CHANNEL_NUM>(0);
				string chnmsg = "current channel: " + sData.iChannelNum;
				HUD.SendMessage("ReceiveSystem", chnmsg);
			}
			break;
		case (uint)csDefines.P_FE2CL_REP_PC_WARP_CHANNEL_FAIL : //current channel fail
			cnSystemMessageManager.SetFocusOUt(false);
			sP_FE2CL_REP_PC_WARP_CHANNEL_FAIL sData1 = getPacket.GetStructT<sP_FE2CL_REP_PC_WARP_CHANNEL_FAIL>(0);
			string errmsg = "";
			// Error codes 1 to 4 get a text. Any other code leaves errmsg empty, and the message
			// box is still shown with that empty text.
			switch(sData1.iErrorCode)
			{
			case 1:
				errmsg = "this code can only be used in freezone.";
				break;
			case 2:
				errmsg = "you're already in the channel.";
				break;
			case 3:
				errmsg = "the channel number is invalid.";
				break;
			case 4:
				errmsg = "the channel is full.";
				break;
			}
			cnGUINanocom.SendMessageBox( gameObject, 0, errmsg, 7, null, "", "", new string[0]);
			break;
		// On a successful channel warp, all users, NPCs, buses and shinies are removed from the
		// client, in that order.
		case (uint)csDefines.P_FE2CL_REP_PC_WARP_CHANNEL_SUCC : // warp channel succ
			cnSystemMessageManager.SetFocusOUt(false);
			sP_FE2CL_REP_PC_WARP_CHANNEL_SUCC channel = new sP_FE2CL_REP_PC_WARP_CHANNEL_SUCC();
			channel = getPacket.GetStructT<sP_FE2CL_REP_PC_WARP_CHANNEL_SUCC>(0);  
			cnEvent evtmsg = new cnEvent( (int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll ); 
			cnEvent.SendEvent( evtmsg );
			evtmsg = new cnEvent( (int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll );
			cnEvent.SendEvent( evtmsg );
			evtmsg = new cnEvent( (int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll );
			cnEvent.SendEvent( evtmsg );
			evtmsg = new cnEvent( (int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll );
			cnEvent.SendEvent( evtmsg );
			break;
		case (uint)csDefines.P_FE2CL_TEXT_MESSAGE:
			sP_FE2CL_TEXT_MESSAGE sData2 = getPacket.GetStructT<sP_FE2CL_TEXT_MESSAGE>(0);
			// For example, a text of hello becomes "Text Message : [ hello ]", added to the chat
			// event list under index 5.
			string str = "Text Message : ";
			str += "[ ";
			str += sData2.wszText;
			str += " ]";
			int index = 5;
			
			CnGuiChat.AddEventString(index, str);
			myEvent.iReturn = 1;
			break;
		case (uint)csDefines.P_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC:
			sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC FREECHAT_SUCC = getPacket.GetStructT<sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC>(0);
			chat_ui.ReceiveChat(FREECHAT_SUCC);
			myEvent.iReturn = 1;
			break;
		case (uint)csDefines.P_FE2CL_REP_SEND_FREECHAT_MESSAGE_FAIL:
			sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_FAIL FREECHAT_FAIL = getPacket.GetStructT<sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_FAIL>(0);
			chat_ui.ReceiveChatFail(FREECHAT_FAIL);
			myEvent.iReturn = 1;
			break;
		case (uint)csDefines.P_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC:
			sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC MENUCHAT_SUCC = getPacket.GetStructT<sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC>(0);
			HUD.SendMessage("ReceiveMenuChat", MENUCHAT_SUCC);
			break;
		case (uint)csDefines.P_FE2CL_PC_MOTD_LOGIN:
			sP_FE2CL_PC_MOTD_LOGIN MOTD = getPacket.GetStructT<sP_FE2CL_PC_MOTD_LOGIN>(0);
			HUD.SendMessage("ReceiveMOTD", MOTD);
			myEvent.iReturn = 1;
			break;
		case (uint)csDefines.P_FE2CL_GM_REP_REWARD_RATE_SUCC:
			sP_FE2CL_GM_REP_REWARD_RATE_SUCC sData3 = getPacket.GetStructT<sP_FE2CL_GM_REP_REWARD_RATE_SUCC>(0);
			string[] strOut = new string[5];
			strOut[0] = "All"; strOut[1] = "Combat"; strOut[2] = "Quest"; strOut[3] = "Shiny"; strOut[4] = "EPRace";
			// The loop starts at 1, so strOut[0] is never printed. With five rates it prints four
			// lines, Combat through EPRace, each with its Taros and fusion matter rate.
			for(int i = 1; i < sData3.afRewardRate_Taros.Length; i++)
			{
				CnGuiChat.AddEventString(1, "RewardRate " + strOut[i] + " Taros: " 
				                    + sData3.afRewardRate_Taros[i] + ", FF: " + sData3.afRewardRate_FusionMatter[i]);
			}
			break;

		// A raw packet type with no csDefines name. It only sends NewRingEvent to the HUD.
		case 822083754:
			HUD.SendMessage("NewRingEvent");
			break;

		case (uint)csDefines.P_FE2CL_ERROR :
			sP_FE2CL_ERROR erpacket = getPacket.GetStructT<sP_FE2CL_ERROR>(0);

			// Each code is tested on its own. A code with no branch here shows nothing.
			if(erpacket.iErrorCode == 2){
				HUD.SendMessage("ReceiveSystem", "Error : Race already started");
			}
			if(erpacket.iErrorCode == 3){
				HUD.SendMessage("ReceiveSystem", "Error : No race map info");
			}
			if(erpacket.iErrorCode == 4){
				HUD.SendMessage("ReceiveSystem", "Error : Race NOT started");
			}
			if(erpacket.iErrorCode == 5){
				HUD.SendMessage("ReceiveSystem", "Error : Race Ring's local ID error");
			}
			if(erpacket.iErrorCode == 6){
				HUD.SendMessage("ReceiveSystem", "Error : Race Ring is not there");
			}
			if(erpacket.iErrorCode == 7){
				HUD.SendMessage("ReceiveSystem", "Error : Race Ring is too far away");
			}
			if(erpacket.iErrorCode == 8){
				HUD.SendMessage("ReceiveSystem", "Error : Race impossible. You are in a group");
			}
			if(erpacket.iErrorCode == 9){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target search type error");
			}
			if(erpacket.iErrorCode == 10){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target PC is null.");
			}
			if(erpacket.iErrorCode == 11){
				HUD.SendMessage("ReceiveSystem", "Error : GM :Map coord. error.");
			}
			if(erpacket.iErrorCode == 12){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target search type error");
			}
			if(erpacket.iErrorCode == 13){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target search type error");
			}
			if(erpacket.iErrorCode == 14){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target search type error");
			}
			if(erpacket.iErrorCode == 15){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target search type error");
			}
			if(erpacket.iErrorCode == 16){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target search type error");
			}
			if(erpacket.iErrorCode == 17){
				HUD.SendMessage("ReceiveSystem", "Error : GM : Target search type error");
			}

			break;

		// These raw packet types all refresh the nano wheel icons and set iReturn to 1.
		case 822083618:
		case 822083620:
		case 822083622:
		case 822083623:
		case 822083624:
		case 822083625:
		case 822083627:
		case 822083634:
		case 822083635:
		case 822083711:
			nanowheel.CheckNanoIcon();
			myEvent.iReturn = 1;
			break;

		// Packets not matched above reach the tutorial only while a tutorial is running. Otherwise
		// they are ignored.
		default:
			if(cntutorialscript.bTutorial)
			{
				cntutorialscript tutorialScr = GetComponent( typeof( cntutorialscript)) as cntutorialscript;
				tutorialScr.ReceivePacket( myEvent);
			}
			break;
		}
	}

	/// <summary>
	/// Set in the inspector to the HUD prefab, and replaced in Awake by the scene instance.
	/// </summary>
	public GameObject	HUD;

	/// <summary>
	/// Wraps the flag in one event and sends it to the main camera and, if there is one, to the
	/// object tagged Player. myStatus is refreshed from that player each time, so it can be set
	/// before ReceiveCreatePlayer runs.
	/// </summary>
	void SetAvatarInputEnable( bool bFlag)
	{
		cnEvent enablec = new cnEvent();
		enablec[0] = bFlag;

		// Camera를 컨트롤하도록 처리 
		Camera.main.SendMessage( "SetInputEnable", enablec);	// 카메라는 UpdateCamera에서 처리 

		// 캐릭터 또한 컨트롤 처리 
		GameObject player = GameObject.FindGameObjectWithTag( "Player");

		if(player != null)
		{
			player.SendMessage( "SetInputEnable", enablec);
			myStatus = player.GetComponent( typeof( Status)) as Status;
		}
	}

	cnNanoWheel		nanowheel;
	cntutorialscript tutorial;

	/// <summary>
	/// Assigned in Start from the GlobalManager tag when not already set.
	/// </summary>
	GameObject		pGManager;
	/// <summary>
	/// True while the nano menu is open. It keeps avatar input off and, through Update, keeps the
	/// cursor unlocked.
	/// </summary>
	bool			bMenuMode;
	/// <summary>
	/// 0 means the HUD is not hidden by HideMainMenu. Otherwise Update counts Return releases, as
	/// traced there.
	/// </summary>
	int				iHideMainMenu;

	CnGuiMonster_info mobinfo;
	CnGuiCharacter_info char_info;
	Status			myStatus;
	cnOwnAvatarStatus myowstatus;
	CnGuiChat		chat_ui;
	cnDisplayMapName mapName;
	/// <summary>
	/// Runs after Awake, so mobinfo is already cached. It clears the monster panel, locks the
	/// cursor and asks the inventory manager to dress the avatar.
	/// </summary>
	void Start()
	{
		if(pGManager == null) {
			pGManager = GameObject.FindGameObjectWithTag( "GlobalManager");
		}

		mobinfo.MobInfo( null);

		//Cursor locking
		Screen.lockCursor = true;

		cnEvent roomFinder = new cnEvent( (int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.SetAvatarClothes);
		cnEvent.SendEvent( roomFinder);

	}

	/// <summary>
	/// Does nothing when the flag matches the current state. Opening unlocks the cursor and blocks
	/// input; closing relocks and restores input. The HUD is told last.
	/// </summary>
	void ShowNanoMenu( bool bFlag)
	{
		// 마우스는 HUD에 전달해 주고, 마우스를 표시해 준다.
		if(bMenuMode == bFlag)
			return;

		bMenuMode = bFlag;


		if(bMenuMode == true)
		{
			Screen.lockCursor = false;
			SetAvatarInputEnable( false);
		} else {
			Screen.lockCursor = true;
			SetAvatarInputEnable( true);
		}
		HUD.SendMessage("SetViewMenu", bMenuMode);
	}

	/// <summary>
	/// Same state change as ShowNanoMenu, but the HUD gets ForceSetViewMenu instead of SetViewMenu.
	/// </summary>
	void ForceShowNanoMenu( bool bFlag)
	{
		// 마우스는 HUD에 전달해 주고, 마우스를 표시해 준다.
		if(bMenuMode == bFlag)
			return;
		
		bMenuMode = bFlag;
		
		
		if(bMenuMode == true)
		{
			Screen.lockCursor = false;
			SetAvatarInputEnable( false);
		} else {
			Screen.lockCursor = true;
			SetAvatarInputEnable( true);
		}
		HUD.SendMessage("ForceSetViewMenu", bMenuMode);
	}
	
	// Update is called once per frame
	void Update () {
		// While in main-game mode and outside the tutorial, CheckUpsell runs every frame.
		if(GameFrame.myGameFrame.IsGameMode( eGameMode.MainGame))
		{
			if( cntutorialscript.bTutorial == false) {
				CheckUpsell(null);
			}
		}

		// The lock is set again every frame, so a change to Screen.lockCursor made elsewhere lasts
		// only until the next Update while input is enabled and no system popup is open. Help mode
		// always unlocks.
		if(	bInputEnable &&
			!cnSystemMessageManager.IsSysPopUp())
		{ // TUTOINPUT
			if(GameFrame.bHelp) {
				Screen.lockCursor = false;
			} else {
				Screen.lockCursor = !bMenuMode;
			}
		}

		// Editor-only keys 1 to 4 on the keypad fire sample reward, fusion matter, full-inventory
		// and shiny displays without a server.
		if(Input.GetKeyDown( KeyCode.Keypad1) && Application.isEditor)
		{
			sItemReward reward = new sItemReward();
			reward.eIL = eItemLocation.eIL_Inven;
			reward.sItem = new sItemBase();
			reward.sItem.iType = 9;
			mapName.RewardItem( reward);
		}

		if(Input.GetKeyDown( KeyCode.Keypad2) && Application.isEditor)
		{
			sP_FE2CL_REP_REWARD_ITEM reward = new sP_FE2CL_REP_REWARD_ITEM();
			reward.m_iBatteryN = 100;
			reward.m_iBatteryW = 100;
			reward.m_iCandy = 1000;
			reward.m_iFusionMatter = 2000;
			mapName.RewardFM( reward);
		}

		if(Input.GetKeyDown( KeyCode.Keypad3) && Application.isEditor)
		{
			mapName.RewardFull();
		}

		if(Input.GetKeyDown( KeyCode.Keypad4) && Application.isEditor)
		{
			sP_FE2CL_REP_SHINY_PICKUP_SUCC shiny = new sP_FE2CL_REP_SHINY_PICKUP_SUCC();
			shiny.iSkillID = 1;
			shiny.eCSTB = eCharStatusTimeBuffID.eCSTB_UpMoveSpeed;
			mapName.ShinyIcon( shiny);
		}

		// The Return key-up is read from Input, which is valid in Update.
		if(cnSystemMessageManager.IsSysPopUp() == false && 
			Input.GetKeyUp( KeyCode.Return) &&
			iHideMainMenu > 0 && enabled) // 툴팁, 미니게임 UI활성화 관련
		{ // short time code
			// Starting from 1 after HideMainMenu, the first Return release raises the counter to
			// 2. The second re-enables the HUD behaviours, sets 0 and then increments, leaving the
			// counter at 1.
			if(iHideMainMenu > 1)
			{
				// 미니게임 관련하여 그룹원 이미지 화면을 가렸다.
				Component[] components = HUD.GetComponents( typeof( Behaviour));
				
				foreach( Behaviour component in components)
				{
					component.enabled = true;
				}
				iHideMainMenu = 0;
			}
			iHideMainMenu++;
		} // end of short time code
	}

	void ReceiveUpdateSkillBuff(cnEvent myevent) {
		CnGuiSkillBuffIcon buffObj = HUD.GetComponent( typeof( CnGuiSkillBuffIcon)) as CnGuiSkillBuffIcon;
		buffObj.UpdateIconList();
	}

	void ReceiveUpdateSkillCashBuff(cnEvent myevent) {
		CnGuiSkillBuffIcon buffObj = HUD.GetComponent( typeof( CnGuiSkillBuffIcon)) as CnGuiSkillBuffIcon;
		buffObj.UpdateCashIconList();
	}

	void ReceiveUpdateSkillBuffForNPC(cnEvent myevent) {
		Transform mobAvatar = (Transform)myevent[0];
		CnGuiSkillBuffIcon buffObj = HUD.GetComponent( typeof( CnGuiSkillBuffIcon)) as CnGuiSkillBuffIcon;
		// NPC buff icons refresh only when this mob is the one shown in the monster panel and the
		// panel shows a mob.
		if(buffObj && mobAvatar == mobinfo.InfoAvatar && mobinfo.displaytype == AvatarType.eMOB)
			buffObj.UpdateIconListForNPC(mobAvatar);
	}

	/// <summary>
	/// obj must be a boxed int. Sends a WARP_USE_RECALL request with that group member id, plays
	/// the recall sound and effect on the player, then clears the recall lock and turns movement
	/// packets back on.
	/// </summary>
	void RecallOk(object obj)
	{
		int iID = (int)obj;
		// 회수 오케이 되었을 때 회수를 진행 시킨다.
		cnEvent reqevent	= new cnEvent( (int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		sP_CL2FE_REQ_WARP_USE_RECALL S;
		S.iGroupMemberID = iID;

		csSocketData SendData = new csSocketData();

		SendData.InitPacket( Marshal.SizeOf(typeof(sP_CL2FE_REQ_WARP_USE_RECALL)), (uint)csDefines.P_CL2FE_REQ_WARP_USE_RECALL);
		SendData.SetStruct( S, 0);

		reqevent[0] = SendData;
		cnEvent.SendEvent( reqevent);
		SoundUtil.Playsound("Recall_Warp");
		Transform Player = UserContainer.GetPlayer();
		if(Player){	// 만일 취소라는 이벤트가 되었을 때
			Status playerStatus = Player.GetComponent( typeof( Status)) as Status;
			AvatarUtil.MakeBullet(Player, Player, playerStatus.iRecallEffectBullet , 0);
			cnOwnAvatarStatus myStatus = Player.GetComponent( typeof( cnOwnAvatarStatus)) as cnOwnAvatarStatus;
			myStatus.bRecallLock = false;
			cnAvatarThirdPersonMove avatarmove = Player.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
			avatarmove.bEnableSendPacket = true;
		}
	}

	/// <summary>
	/// Sends the same recall request with member id 0 and no sound or effect, then clears the
	/// recall lock and turns movement packets back on like RecallOk.
	/// </summary>
	void RecallNo(object obj)
	{
		int iID = (int)obj;
		cnEvent reqevent	= new cnEvent( (int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		sP_CL2FE_REQ_WARP_USE_RECALL S;
		S.iGroupMemberID = 0;
		
		csSocketData SendData = new csSocketData();
		
		SendData.InitPacket( Marshal.SizeOf(typeof(sP_CL2FE_REQ_WARP_USE_RECALL)), (uint)csDefines.P_CL2FE_REQ_WARP_USE_RECALL);
		SendData.SetStruct( S, 0);
		
		reqevent[0] = SendData;
		cnEvent.SendEvent( reqevent);
		Transform Player = UserContainer.GetPlayer();
		if(Player){	// 만일 취소라는 이벤트가 되었을 때
			Status playerStatus = Player.GetComponent( typeof( Status)) as Status;
			cnOwnAvatarStatus myStatus = Player.GetComponent( typeof( cnOwnAvatarStatus)) as cnOwnAvatarStatus;
			myStatus.bRecallLock = false;
			cnAvatarThirdPersonMove avatarmove = Player.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
			avatarmove.bEnableSendPacket = true;
		}
	}

	void ReceiveForceShowNanoMenu(cnEvent myevent) {
		bool bFlag = (bool)myevent[0];
		ForceShowNanoMenu(bFlag);
	}

	/// <summary>
	/// Checks MainFrame's exit type right away, then every 0.05 seconds, until slot 0 reads 11000,
	/// and only then sends funcName to the HUD. If the first reply is already 11000, the message
	/// goes out in the same frame.
	/// </summary>
	IEnumerator SendMessage(string funcName)
	{
		cnEvent param = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_EXIT_TYPE);
		cnEvent.SendEvent( param);

		int recvType = (int)param[0];

		while(recvType != 11000) {
			cnEvent.SendEvent( param);
			recvType = (int)param[0];
			yield return new WaitForSeconds(0.05f);
		}

		HUD.SendMessage(funcName);
	}
	/// <summary>
	/// Sets exit type 10001 on MainFrame, sends an exit request with the player id from myStatus
	/// and resets the chat tab. The coroutine then waits before the HUD runs OnToQuitLogOut.
	/// myStatus must already be set.
	/// </summary>
	void ReceiveToQuitLogOut(cnEvent myevent) {

		cnEvent holdCL = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_EXIT_TYPE);
		cnEvent.SendEvent(holdCL, 10001);

		// P_FE2CL_REP_PC_EXIT_SUCC will out player channel.
		sP_CL2FE_REQ_PC_EXIT expacket = new sP_CL2FE_REQ_PC_EXIT();
		expacket.iID =  myStatus.iID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), (uint)csDefines.P_CL2FE_REQ_PC_EXIT, expacket);		
		
		chat_ui.ResetTab();
		StartCoroutine(SendMessage("OnToQuitLogOut"));

	}
	/// <summary>
	/// Same exit sequence as ReceiveToQuitLogOut, ending with OnToCharacter on the HUD.
	/// </summary>
	void ReceiveToCharacter(cnEvent myevent) {

		cnEvent holdCL = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_EXIT_TYPE);
		cnEvent.SendEvent(holdCL, 10001);

		// P_FE2CL_REP_PC_EXIT_SUCC will out player channel.
		sP_CL2FE_REQ_PC_EXIT expacket = new sP_CL2FE_REQ_PC_EXIT();
		expacket.iID =  myStatus.iID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), (uint)csDefines.P_CL2FE_REQ_PC_EXIT, expacket);		
		
		chat_ui.ResetTab();
		StartCoroutine(SendMessage("OnToCharacter"));
	}

	/// <summary>
	/// Has no FuncType slot. It runs the same sequence as ReceiveToCharacter and also ends with
	/// OnToCharacter.
	/// </summary>
	void ReceiveToShardWarp(cnEvent myevent) {

		cnEvent holdCL = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_EXIT_TYPE);
		cnEvent.SendEvent(holdCL, 10001);
		
		// P_FE2CL_REP_PC_EXIT_SUCC will out player channel.
		sP_CL2FE_REQ_PC_EXIT expacket = new sP_CL2FE_REQ_PC_EXIT();
		expacket.iID =  myStatus.iID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), (uint)csDefines.P_CL2FE_REQ_PC_EXIT, expacket);		
		
		chat_ui.ResetTab();
		StartCoroutine(SendMessage("OnToCharacter"));
	}

	/// <summary>
	/// Same exit sequence, ending with OnToQuit on the HUD.
	/// </summary>
	void ReceiveToQuit(cnEvent myevent) {

		cnEvent holdCL = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_EXIT_TYPE);
		cnEvent.SendEvent(holdCL, 10001);

		// P_FE2CL_REP_PC_EXIT_SUCC will out player channel.
		sP_CL2FE_REQ_PC_EXIT expacket = new sP_CL2FE_REQ_PC_EXIT();
		expacket.iID =  myStatus.iID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), (uint)csDefines.P_CL2FE_REQ_PC_EXIT, expacket);		
		
		chat_ui.ResetTab();
		StartCoroutine(SendMessage("OnToQuit"));
	}

	/// <summary>
	/// Unlike the handlers above, this sends no exit packet, sets no exit type and does not wait.
	/// The HUD gets OnToQuit at once.
	/// </summary>
	void ReceiveToTimeOutQuit(cnEvent myevent) {

		HUD.SendMessage("OnToQuit");		
	}

	/// <summary>
	/// Also sends no exit packet and does not wait. The HUD gets OnToQuitLogOut at once.
	/// </summary>
	void ReceiveToDuplicateOut(cnEvent myevent) {

		HUD.SendMessage("OnToQuitLogOut");		
	}

	void ReceiveNanoWheelGumBallUpdate( cnEvent myevent)
	{
		// call nano wheel gum to gum bubble.
		nanowheel.SetNanoGumBallEffect( (int)myevent[0]); // 0: clear, 1: blink.
	}

	/// <summary>
	/// The event's contents are not read. It only refreshes the nano wheel icons.
	/// </summary>
	void ReceiveNanoWheelUpdate( cnEvent myevent)
	{
		nanowheel.CheckNanoIcon();
	}

	/// <summary>
	/// Called each frame from Update and also through the UpsellCall slot, whose event is ignored.
	/// When upsell is on and the player is outside an instance map, it creates game mode 25 and
	/// sends the player's level to element 0.
	/// </summary>
	public void CheckUpsell(cnEvent mevent)
	{
		if (localized.Upsell == eLocalSysInOut.eLocalSysOut) {
						return;
				}

		// The && stops before myowstatus is read whenever bDisplayUpsell is false, as it can be
		// before ReceiveCreatePlayer sets it.
		if( (cnUpsell.bDisplayUpsell == true) && 
		   (myowstatus.bInsMap == false) ) {
			
			cnEvent eventOpen = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE );			
			cnEvent.SendEvent( eventOpen, 25 );
			
			cnEvent upsellcall = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
			cnEvent.SendEvent(upsellcall, myStatus.iLevel);
		}
	}
}
