/*
 * Draws an immediate-mode Unity popup that describes one nano and its three tunes, and sends
 * equip, unequip and tune requests to the server as packets. OnNanoIconClicked has to run first:
 * it stores the clicked item and mode, refills curNanoInfo, and precomputes the fusion-matter and
 * item ratios and "have / need" strings that DoNanoPopup reads on every GUI event. While
 * bShowPopupWindow is set, OnGUI picks DoNanoPopup or DoNextNanoPopup from PopupWindowType. Awake
 * and Update look up the local player's status components, which the click handler and the popups
 * read. Sending any request clears bGUIEnabled, which greys out the nano popup; in this class only
 * Awake sets it back to true.
 */
using UnityEngine;


public class NanoMachineScript : MonoBehaviour
{
	public Texture texNanoPopupBG;
	/// <summary>
	/// Drawn behind the popup group, and only when the clicked nano is equipped; that layout also
	/// gets an "equipped" title.
	/// </summary>
	public Texture texNanoPupupEquippedBG;
	public GUISkin NanoSkin;
	public Texture texNextNanoPopupBG;
	/// <summary>
	/// The two gauge textures are stretched horizontally in proportion to the fusion-matter and
	/// item ratios.
	/// </summary>
	public Texture texGaugeFM;
	public Texture texGaugeItem;
	
	public enum FuncType
	{
		SetNanoMachineNPC,
		Max,
	}
	
	/// <summary>
	/// Item from the last OnNanoIconClicked call. An iOpt of -1 marks a nano the player does not
	/// own. iID indexes ownstatus.aNanoBank. IsEquipped chooses between the left (equipped) and
	/// right popup layout and between the EQUIP and UNEQUIP controls.
	/// </summary>
	public InventoryManagerScript.PlayerInventoryItem mClickItem;
	/// <summary>
	/// bShowPopupWindow and PopupWindowType are set from outside this class; OnGUI draws nothing
	/// unless the flag is true.
	/// </summary>
	public bool bShowPopupWindow;
	public InventoryManagerScript.sWindowType PopupWindowType;

	/// <summary>
	/// Only eGui_NanoMachine shows the ACTIVATE and EQUIP/UNEQUIP buttons; any other mode shows
	/// descriptions plus a text note.
	/// </summary>
	public GUIMode InvenMode;
	public Status basestatus;
	public cnOwnAvatarStatus ownstatus;
	public cnAvatarStatus avatarstatus;
	/// <summary>
	/// Stays null until UserContainer returns a player; Update keeps retrying every frame until
	/// then.
	/// </summary>
	public Transform myuser= null;		/// A Transform of the local player
	
	/// <summary>
	/// A single instance that SetData refills on each click. arrTuneInfo[0] is drawn under "current
	/// power" with no requirements. Entries 1 and 2 are the tunes the popup can activate.
	/// </summary>
	public cnNanoDisplayInfo curNanoInfo = new cnNanoDisplayInfo();
	
	/// <summary>
	/// All three arrays are indexed by nano ID. DoNextNanoPopup fills them once, and an entry stays
	/// 0 when no mission names that nano.
	/// </summary>
	public int[] NanoMissions;
	public int[] MissionGivers;
	public int[] NanoLevels;
	
	/// <summary>
	/// Guards the one-time table scan in DoNextNanoPopup so it does not repeat on every GUI event.
	/// </summary>
	public bool bLoadedMissionInfo;
	
	public enum NanoPopupMode
	{
		eNanoPopupMode_Inven = 0,
		eNanoPopupMode_NanoMachine,
		eNanoPopupMode_Max,
	}
	NanoPopupMode eMode;
	
	/// <summary>
	/// Indexed by tune slot. For an unowned nano, index 0 of the fusion-matter pair holds the
	/// creation cost; for an owned nano, indexes 1 and 2 hold the tune costs. A ratio of 1 or more
	/// means the requirement is met. For example, 150 matter against 100 needed gives 1.5.
	/// </summary>
	string[] strFMRatio = new string[3];
	string[] strItemRatio = new string[3];
	
	float[] fFMRatio = new float[3];
	float[] fItemRatio = new float[3];
	
	/// <summary>
	/// Cleared right after a packet is sent so the popup cannot send a second request. It also
	/// controls GUI.enabled for the whole nano popup.
	/// </summary>
	public bool	bGUIEnabled = true;
	
	/// <summary>
	/// Caches the player's status components. If no player exists yet, the fields stay null and
	/// Update fills them later.
	/// </summary>
	void Awake()
	{
		myuser = UserContainer.GetPlayer();
		if(myuser)
		{
			ownstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
			basestatus  = myuser.GetComponent(typeof(Status)) as Status;
			avatarstatus  = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		}
		
		bGUIEnabled = true;
	}
	
	
	/// <summary>
	/// Keeps polling until the player exists. Once myuser is set, the components are never looked
	/// up again.
	/// </summary>
	void Update()
	{
		if(myuser == null)
		{
			myuser = UserContainer.GetPlayer();
			if(myuser)
			{
				ownstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
				basestatus  = myuser.GetComponent(typeof(Status)) as Status;
				avatarstatus  = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
			}
		}
	}
	
	
	/// <summary>
	/// Runs for every IMGUI event, so both popup methods are called repeatedly every frame while
	/// the window is shown.
	/// </summary>
	void OnGUI()
	{
		if(bShowPopupWindow)	//popup window show or not
		{
			// Lower GUI.depth values are drawn on top of higher ones, which sets this popup's
			// order relative to other OnGUI scripts.
			GUI.depth = 7;
			switch(PopupWindowType)
			{
			case InventoryManagerScript.sWindowType.eWindowType_Nano:
				// GUI.enabled is set here only for the nano popup; the next-nano popup inherits
				// whatever GUI.enabled already was.
				if(bGUIEnabled)
					GUI.enabled = true;
				else
					GUI.enabled = false;
				DoNanoPopup();
				break;
			case InventoryManagerScript.sWindowType.eWindowType_NextNano:
				DoNextNanoPopup();
				break;
			default:
				break;
			}
		}
	}
		
	/// <summary>
	/// Prepares all the data the nano popup draws. It reads ownstatus and basestatus, so Awake or
	/// Update must already have found the player.
	/// </summary>
	public void OnNanoIconClicked(InventoryManagerScript.PlayerInventoryItem ClickItem, GUIMode mode)
	{
		SoundUtil.Playsound("Open_Screen");
		mClickItem = ClickItem;
		InvenMode = mode;
		
		// Opening the popup from the nano machine reports the ChoosePower condition to the
		// first-use system.
		if(InvenMode == GUIMode.eGui_NanoMachine)
			cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.ChoosePower);
		
		int	i;
		// Resets all three slots so that no text or gauge from a previously clicked nano carries
		// over; slots the branches below do not fill stay empty or zero.
		for(i=0; i<3; i++)
		{
			strItemRatio[i] = string.Empty;
			strFMRatio[i] = string.Empty;
		}
		
		// tune number related
		cnEvent	currentEvent = new cnEvent();
		
		for(i=0;i<3;i++)
		{
			fFMRatio[i] = 0.0f;
			fItemRatio[i] = 0.0f;
		}
		
		bool bNotYours = false;
		
		if(mClickItem.iOpt == -1)
			bNotYours = true;
		
		// Fills curNanoInfo from the bank entry for this nano ID, even when the nano is not owned.
		// The tune data read below comes from this call.
		curNanoInfo.SetData(19, mClickItem.iID, ownstatus.aNanoBank[mClickItem.iID].iSkillID, basestatus.iLevel, bNotYours);

		
		// Unowned nano: asks the table manager for the AvatarTable row at the player's level and
		// compares current fusion matter with the nano creation cost. For example, 300 against 600
		// gives 0.5 and "300 / 600".
		if (bNotYours)
		{
			currentEvent.Clear();
			currentEvent.iManager = (int)cnEvent.ManagerType.TableManager;
			currentEvent.FuncNumber = (int)TableContainer.FuncType.GetTableData;
			currentEvent[0] = (object)((int)TableContainer.TableObject.AvatarTable);
			currentEvent[1] = (object)1;
			currentEvent[2] = (object)basestatus.iLevel;
			cnEvent.SendEvent(currentEvent);
			
			AvatarGrowElement create_element = (AvatarGrowElement)currentEvent[0];
			
			fFMRatio[0] = (float)ownstatus.iFusionMatter / (float)create_element.m_iReqBlob_NanoCreate;
			strFMRatio[0] = string.Format("{0} / {1}", ownstatus.iFusionMatter, create_element.m_iReqBlob_NanoCreate);
			// Without a level expansion, any active mission whose type is 2 forces the creation
			// requirement to look fully met, shown as "need / need".
			if (localized.LevelExpansion == eLevelExpansion.eNone) 
			{
				GameObject manager = GlobalManager.GetManager((int)cnEvent.ManagerType.Mission);
				cnMissionManager missionmanager = manager.GetComponent(typeof(cnMissionManager)) as cnMissionManager;
				
				for(int n =0; n < missionmanager.m_ActivateMissionList.Count; n++)
				{
					cnMissionNode curNode = (cnMissionNode)missionmanager.m_ActivateMissionList[n];
					// Skips null list entries and nodes without data so GetMe() is never
					// dereferenced as null.
					if(null == curNode)
						continue;
					if(null == curNode.GetMe())
						continue;
					if(curNode.GetMe().m_iHMissionType == 2)
					{
						fFMRatio[0] = 1;
						strFMRatio[0] = string.Format("{0} / {1}", create_element.m_iReqBlob_NanoCreate, create_element.m_iReqBlob_NanoCreate);
					}
				}
			}
		}
		else
		{
			// Owned nano: each tune compares the same fusion-matter total with that tune's own
			// cost.
			fFMRatio[1] = (float)ownstatus.iFusionMatter / (float)curNanoInfo.arrTuneInfo[1].iFusionMatter;
			strFMRatio[1] = string.Format("{0} / {1}", ownstatus.iFusionMatter, curNanoInfo.arrTuneInfo[1].iFusionMatter);
			fFMRatio[2] = (float)ownstatus.iFusionMatter / (float)curNanoInfo.arrTuneInfo[2].iFusionMatter;
			strFMRatio[2] = string.Format("{0} / {1}", ownstatus.iFusionMatter, curNanoInfo.arrTuneInfo[2].iFusionMatter);
			
			// num of items
			int itemnum = 0;
			
			currentEvent.Clear();
			// SearchItem returns the first inventory slot holding the tune item, or a negative
			// number if there is none. SearchItemNext continues from the last match. Each match's
			// iItemOpt, its stack count, is added up. For example, stacks of 3 and 4 give 7.
			currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItem);
			currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
			currentEvent[1] = (object)0;
			currentEvent[2] = (object)curNanoInfo.arrTuneInfo[1].iTuneItem;
			currentEvent[3] = (object)((int)InventoryManagerScript.sItemType.eItemType_General);
			cnEvent.SendEvent(currentEvent);
			int itemSlotNumber = (int)currentEvent[0];
			
			while (itemSlotNumber > -1)
			{
				currentEvent.Clear();
				currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
				currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
				currentEvent[1] = (object)0;
				currentEvent[2] = (object)itemSlotNumber;
				cnEvent.SendEvent(currentEvent);
				OCSlotEntity itemSlot = (OCSlotEntity)currentEvent[0];
				
				// A null entity ends the scan by setting the slot number to -1, even if more
				// matches might remain.
				if (itemSlot != null) {
					itemnum += itemSlot.Item.iItemOpt;
					Logger.Log("item number :" + itemnum);
					currentEvent.Clear();
					currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItemNext);
					currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
					currentEvent[1] = (object)0;
					currentEvent[2] = (object)curNanoInfo.arrTuneInfo[1].iTuneItem;
					currentEvent[3] = (object)((int)InventoryManagerScript.sItemType.eItemType_General);
					cnEvent.SendEvent(currentEvent);
					itemSlotNumber = (int)currentEvent[0];
				}
				else
					itemSlotNumber = -1;
			}
			
			// With 7 items held and a requirement of 5, this gives 1.4 and "7 / 5", so the
			// ACTIVATE button can be enabled.
			fItemRatio[1] = (float)itemnum/(float)curNanoInfo.arrTuneInfo[1].iTuneItemCnt;
			strItemRatio[1] = string.Format("{0} / {1}", itemnum, curNanoInfo.arrTuneInfo[1].iTuneItemCnt);
			
			// Resets the count before scanning for the second tune's item, which may differ from
			// the first.
			itemnum = 0;
			
			currentEvent.Clear();
			currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItem);
			currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
			currentEvent[1] = (object)0;
			currentEvent[2] = (object)curNanoInfo.arrTuneInfo[2].iTuneItem;
			currentEvent[3] = (object)((int)InventoryManagerScript.sItemType.eItemType_General);
			cnEvent.SendEvent(currentEvent);
			itemSlotNumber = (int)currentEvent[0];
			
			while (itemSlotNumber > -1)
			{
				currentEvent.Clear();
				currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
				currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
				currentEvent[1] = (object)0;
				currentEvent[2] = (object)itemSlotNumber;
				cnEvent.SendEvent(currentEvent);
				OCSlotEntity itemSlot = (OCSlotEntity)currentEvent[0];
				
				if (itemSlot != null) {
					itemnum += itemSlot.Item.iItemOpt;
					
					currentEvent.Clear();
					currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItemNext);
					currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
					currentEvent[1] = (object)0;
					currentEvent[2] = (object)curNanoInfo.arrTuneInfo[2].iTuneItem;
					currentEvent[3] = (object)((int)InventoryManagerScript.sItemType.eItemType_General);
					cnEvent.SendEvent(currentEvent);
					itemSlotNumber = (int)currentEvent[0];
				}
				else
					itemSlotNumber = -1;
			}
			
			fItemRatio[2] = (float)itemnum/(float)curNanoInfo.arrTuneInfo[2].iTuneItemCnt;
			strItemRatio[2] = string.Format("{0} / {1}", itemnum, curNanoInfo.arrTuneInfo[2].iTuneItemCnt);
		}
	}
	
	/// <summary>
	/// Draws the nano details. Equipped nanos appear left of center with an extra background and
	/// title; others appear right of center. All rects after BeginGroup are relative to the group's
	/// top-left corner.
	/// </summary>
	void DoNanoPopup()
	{
		// The custom skin supplies the named styles used below, and the saved skin is restored
		// after EndGroup.
		GUISkin	savedSkin = GUI.skin;
		GUI.skin = NanoSkin;
		
		GUIStyle TransparentBlue = new GUIStyle("TransparentBlue");
		TransparentBlue.normal.textColor = new Color(0f, 0.2f, 0.4f);
		TransparentBlue.alignment = TextAnchor.MiddleCenter;
		
		if(mClickItem.IsEquipped)
		{
			Rect BGRect = new Rect(Screen.width/2 - 402.5f,Screen.height/2 - 315,370,640);
			GUI.Label(BGRect, texNanoPupupEquippedBG);
			
			Rect applyTitle = new Rect(Screen.width/2 - 402.5f + 13.5f,Screen.height/2 - 315 + 3,100,30);
			GUI.Label(applyTitle, TextManager.GetStr("equipped"), "popupTitle");
			
			Rect BGGroup = new Rect(Screen.width/2 - 400,Screen.height/2 - 297,360,620);
			GUI.BeginGroup(BGGroup, texNanoPopupBG);
		}
		else
		{
			Rect BGGroup = new Rect(Screen.width/2 + 100,Screen.height/2 - 310,360,620);
			GUI.BeginGroup(BGGroup, texNanoPopupBG);
		}
		
		Rect tempRect = new Rect(20,120,100,10);
		GUI.Label(tempRect,TextManager.GetStr("current power"),TransparentBlue);
		
		Rect CloseButtonRect = new Rect(327,0,32,32);
		// Closing goes through the inventory manager's PopupExit instead of clearing
		// bShowPopupWindow here.
		if(GUI.Button(CloseButtonRect, "", "exitbutton"))
		{
			cnEvent currentEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
			cnEvent.SendEvent(currentEvent);
		}

		Rect IconRect = new Rect(17,15,62,62);
		GUI.Label(IconRect, curNanoInfo.Icon);

		Rect NameRect = new Rect(88,15,200,15);
		GUI.Label(NameRect,curNanoInfo.Name, "TransparentLightBlue");

		Rect TypeRect = new Rect(88,47,100,15);
		GUI.Label(TypeRect, curNanoInfo.TypeName,"TransparentYellow");
		
		Rect DescRect = new Rect(17,85,335,27);
		GUI.Label(DescRect, curNanoInfo.Description, "TransparentBlue");

		Rect t1Rect = new Rect(18,133,35,35);
		GUI.Label(t1Rect, curNanoInfo.arrTuneInfo[0].texTuneIcon);
		
		Rect t1NameRect = new Rect(53,135,200,15);
		GUI.Label(t1NameRect, curNanoInfo.arrTuneInfo[0].strTuneName, "TransparentLightBlue");

		Rect t1TypeRect = new Rect(53,151,150,12);
		GUI.Label(t1TypeRect, curNanoInfo.arrTuneInfo[0].strTuneType, "TransparentYellowSmall");

		Rect t1DescRect = new Rect(20,173,317,27);
		GUI.Label(t1DescRect, curNanoInfo.arrTuneInfo[0].strTuneDesc, "TransparentBlue");
		
		Rect t2Rect = new Rect(16,222,35,35);
		GUI.Label(t2Rect, curNanoInfo.arrTuneInfo[1].texTuneIcon);
		
		Rect t2NameRect = new Rect(53,227,200,15);
		GUI.Label(t2NameRect, curNanoInfo.arrTuneInfo[1].strTuneName, "TransparentLightBlue");

		Rect t2TypeRect = new Rect(53,243,150,12);
		GUI.Label(t2TypeRect, curNanoInfo.arrTuneInfo[1].strTuneType, "TransparentYellowSmall");
		
		// In nano-machine mode the description is narrower to leave room for the ACTIVATE button.
		if(InvenMode == GUIMode.eGui_NanoMachine)
		{
			Rect t2DescRect = new Rect(20,261,213,40);
			GUI.Label(t2DescRect, curNanoInfo.arrTuneInfo[1].strTuneDesc, "TransparentBlue");
			
			// ACTIVATE is live only when both the fusion-matter and item ratios reach 1 and no
			// request is pending.
			if(fFMRatio[1] >= 1 && fItemRatio[1] >= 1 && bGUIEnabled)
			{
				Rect ActivateRect = new Rect(236,267,100,26);
				if(GUI.Button(ActivateRect,TextManager.GetStr("ACTIVATE")))
					TuneNano(1);
			}
			else
			{
				// Draws the same button disabled so the layout stays the same. GUI.enabled is
				// restored only when bGUIEnabled is true, so after a request the rest of the popup
				// stays greyed.
				GUI.enabled = false;

				Rect ActivateRect = new Rect(236,267,100,26);
				GUI.Button(ActivateRect,TextManager.GetStr("ACTIVATE"));
				
				if(bGUIEnabled)
					GUI.enabled = true;
			}
		}
		else
		{
			Rect t2DescRect = new Rect(20,268,310,40);
			GUI.Label(t2DescRect, curNanoInfo.arrTuneInfo[1].strTuneDesc, "TransparentBlue");
		}

		Rect t2ToRect = new Rect(70,310,250,13);
		GUI.Label(t2ToRect, TextManager.GetStr("To activate this power you need")+":", "TransparentBlue");
		
		GUIStyle TransparentBlueRight = new GUIStyle("TransparentBlue");
		TransparentBlueRight.alignment = TextAnchor.UpperRight;
		
		Rect t2FMRect = new Rect(20,328,140,13);
		GUI.Label(t2FMRect, TextManager.GetStr("FUSION MATTER"), TransparentBlueRight);

		Rect t2ItemRect = new Rect(20,345,140,13);
		GUI.Label(t2ItemRect, curNanoInfo.arrTuneInfo[1].strTuneItem, TransparentBlueRight);

		// The gauge width is 126 times the ratio, capped at the full 126 pixels. For example, a
		// ratio of 0.5 draws a 63-pixel bar.
		if(fFMRatio[1] < 1)
		{
			Rect r = new Rect(177,331,126 * fFMRatio[1],9);
			GUI.DrawTexture(r,texGaugeFM);
		}
		else
		{
			Rect r = new Rect(177,331,126,9);
			GUI.DrawTexture(r,texGaugeFM);			
		}
		if(fItemRatio[1] < 1)
		{
			Rect r = new Rect(177,348,126 * fItemRatio[1],9);
			GUI.DrawTexture(r,texGaugeItem);
		}
		else
		{
			Rect r = new Rect(177,348,126,9);
			GUI.DrawTexture(r,texGaugeItem);			
		}
		
		GUIStyle TransparentBlueCenter = new GUIStyle("TransparentBlue");
		TransparentBlueCenter.alignment = TextAnchor.MiddleCenter;
		
		Rect fmRatioRect = new Rect(177,329,129,13);
		GUI.Label(fmRatioRect, strFMRatio[1], TransparentBlueCenter);
		
		Rect itemRatioRect = new Rect(177,346,129,13);
		GUI.Label(itemRatioRect, strItemRatio[1], TransparentBlueCenter);
		
		// 3th
		Rect t3Rect = new Rect(15,383,35,35);
		GUI.Label(t3Rect, curNanoInfo.arrTuneInfo[2].texTuneIcon);
		
		Rect t3NameRect = new Rect(53,387,200,15);
		GUI.Label(t3NameRect, curNanoInfo.arrTuneInfo[2].strTuneName, "TransparentLightBlue");

		Rect t3TypeRect = new Rect(53,403,150,12);
		GUI.Label(t3TypeRect, curNanoInfo.arrTuneInfo[2].strTuneType, "TransparentYellowSmall");

		if(InvenMode == GUIMode.eGui_NanoMachine)
		{
			Rect t3DescRect = new Rect(20,423,213,40);
			GUI.Label(t3DescRect, curNanoInfo.arrTuneInfo[2].strTuneDesc, "TransparentBlue");
			
			if(fFMRatio[2] >= 1 && fItemRatio[2] >= 1 && bGUIEnabled)
			{
				Rect ActivateRect = new Rect(236,427,100,26);
				if(GUI.Button(ActivateRect,TextManager.GetStr("ACTIVATE")))
					TuneNano(2);
			}
			else
			{
				GUI.enabled = false;

				Rect ActivateRect = new Rect(236,427,100,26);
				GUI.Button(ActivateRect,TextManager.GetStr("ACTIVATE"));
				
				if(bGUIEnabled)
					GUI.enabled = true;
			}
		}
		else
		{
			Rect t3DescRect = new Rect(20,430,310,40);
			GUI.Label(t3DescRect, curNanoInfo.arrTuneInfo[2].strTuneDesc, "TransparentBlue");
		}

		Rect t3ToRect = new Rect(70,474,250,13);
		GUI.Label(t3ToRect, TextManager.GetStr("TO ACTIVATE THIS POWER YOU NEED")+":", "TransparentBlue");
		
		Rect t3FMRect = new Rect(20,493,140,13);
		GUI.Label(t3FMRect, TextManager.GetStr("FUSION MATTER"), TransparentBlueRight);

		Rect t3ItemRect = new Rect(20,509,140,13);
		GUI.Label(t3ItemRect, curNanoInfo.arrTuneInfo[2].strTuneItem, TransparentBlueRight);
		
		
		// The third-tune gauges sit one pixel left of the second tune's gauges but use the same
		// 126-pixel scale and cap.
		if(fFMRatio[2] < 1)
		{
			Rect r = new Rect(176,492,126 * fFMRatio[2],9);
			GUI.DrawTexture(r,texGaugeFM);
		}
		else
		{
			Rect r = new Rect(176,492,126,9);
			GUI.DrawTexture(r,texGaugeFM);			
		}
		if(fItemRatio[2] < 1)
		{
			Rect r = new Rect(176,509,126 * fItemRatio[2],9);
			GUI.DrawTexture(r,texGaugeItem);
		}
		else
		{
			Rect r = new Rect(176,509,126,9);
			GUI.DrawTexture(r,texGaugeItem);			
		}

		Rect fmRatioRect2 = new Rect(177,490,129,13);
		GUI.Label(fmRatioRect2, strFMRatio[2], TransparentBlueCenter);
		
		Rect itemRatioRect2 = new Rect(177,508,129,13);
		GUI.Label(itemRatioRect2, strItemRatio[2], TransparentBlueCenter);
		
		// Equip controls appear only at a nano machine. An unequipped nano gets three slot
		// buttons; an equipped one gets UNEQUIP.
		if(InvenMode == GUIMode.eGui_NanoMachine)
		{
			if(!mClickItem.IsEquipped)
			{
				Rect EquipRect = new Rect(155,540+16,55,14);
				GUI.Label(EquipRect, TextManager.GetStr("EQUIP"), "TransparentLightBlue");
			
				// Buttons 1 to 3 match zero-based slots 0 to 2. The button whose index equals
				// avatarstatus.iCurActiveNanoSlot is drawn disabled. A live button passes its
				// 1-based number to EquipNano.
				if(avatarstatus.iCurActiveNanoSlot != 0)
				{
					Rect Equip1stRect = new Rect(25,574,101,26);
					if(GUI.Button(Equip1stRect,TextManager.GetStr("NANO") + " 1"))
						EquipNano(1);
				}
				else
				{
					GUI.enabled = false;
					
					Rect Equip1stRect = new Rect(25,574,101,26);
					GUI.Button(Equip1stRect,TextManager.GetStr("NANO") + " 1");
					
					// Same pattern as the tune buttons: GUI.enabled comes back only if no request
					// is pending.
					if(bGUIEnabled)
						GUI.enabled = true;
				}
				if(avatarstatus.iCurActiveNanoSlot != 1)
				{
					Rect Equip2ndRect = new Rect(130,574,101,26);
					if(GUI.Button(Equip2ndRect,TextManager.GetStr("NANO") + " 2"))
						EquipNano(2);
				}
				else
				{
					GUI.enabled = false;
					
					Rect Equip2ndRect = new Rect(130,574,101,26);
					GUI.Button(Equip2ndRect,TextManager.GetStr("NANO") + " 2");
					
					if(bGUIEnabled)
						GUI.enabled = true;
				}
				if(avatarstatus.iCurActiveNanoSlot != 2)
				{
					Rect Equip3rdRect = new Rect(235,574,101,26);
					if(GUI.Button(Equip3rdRect,TextManager.GetStr("NANO") + " 3"))
						EquipNano(3);
				}
				else
				{
					GUI.enabled = false;
					
					Rect Equip3rdRect = new Rect(235,574,101,26);
					GUI.Button(Equip3rdRect,TextManager.GetStr("NANO") + " 3");
					
					if(bGUIEnabled)
						GUI.enabled = true;
				}
			}
			else
			{
				Rect UnEquipRect = new Rect(220,574,120,26);
				// Argument 0 tells EquipNano to send an unequip request instead of an equip
				// request.
				if(GUI.Button(UnEquipRect,TextManager.GetStr("UNEQUIP")))
					EquipNano(0);
			}
		}
		else
		{
			// Reuses DescRect for the footer note shown outside the nano machine.
			DescRect = new Rect(37,565,280,33);
			GUI.Label(DescRect, TextManager.GetStr("To equip this Nano or change its current power, you must use a Nano Station."), "TransparentLightBlueSmall");
		}
		
		GUI.EndGroup();
		
		GUI.skin = savedSkin;
	}

	/// <summary>
	/// Shows the nano's three tunes and where to get it: mission name, mission giver and minimum
	/// level. It looks these up by nano ID in tables loaded from xdtdatas.asset on every call.
	/// </summary>
	void DoNextNanoPopup()
	{
		GUISkin	savedSkin = GUI.skin;
		GUI.skin = NanoSkin;

		Rect BGGroup = new Rect(Screen.width/2 + 100,Screen.height/2 - 230,356,460);
		GUI.BeginGroup(BGGroup,texNextNanoPopupBG);
		
		Rect CloseButtonRect = new Rect(323,0,32,32);
		if(GUI.Button(CloseButtonRect, "", "exitbutton"))
		{
			cnEvent currentEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
			cnEvent.SendEvent(currentEvent);
		}

		Rect IconRect = new Rect(17,15,62,62);
		GUI.Label(IconRect, curNanoInfo.Icon);
		
		Rect NameRect = new Rect(86,13,200,15);
		GUI.Label(NameRect,curNanoInfo.Name,"TransparentLightBlue");

		Rect TypeRect = new Rect(86,48,100,15);
		GUI.Label(TypeRect, curNanoInfo.TypeName,"TransparentYellow");
		
		Rect DescRect = new Rect(12,94,335,27);
		GUI.Label(DescRect, curNanoInfo.Description, "TransparentBlue");

		Rect t1Rect = new Rect(18,139,35,35);
		GUI.Label(t1Rect, curNanoInfo.arrTuneInfo[0].texTuneIcon);
		
		Rect t1NameRect = new Rect(50,143,200,15);
		GUI.Label(t1NameRect, curNanoInfo.arrTuneInfo[0].strTuneName,"TransparentLightBlue");

		Rect t1TypeRect = new Rect(50,158,150,12);
		GUI.Label(t1TypeRect, curNanoInfo.arrTuneInfo[0].strTuneType,"TransparentYellowSmall");

		Rect t1DescRect = new Rect(20,180,317,25);
		GUI.Label(t1DescRect, curNanoInfo.arrTuneInfo[0].strTuneDesc, "TransparentBlue");
		
		Rect t2Rect = new Rect(18,221,35,35);
		GUI.Label(t2Rect, curNanoInfo.arrTuneInfo[1].texTuneIcon);
		
		Rect t2NameRect = new Rect(51,226,200,15);
		GUI.Label(t2NameRect, curNanoInfo.arrTuneInfo[1].strTuneName,"TransparentLightBlue");

		Rect t2TypeRect = new Rect(51,241,150,12);
		GUI.Label(t2TypeRect, curNanoInfo.arrTuneInfo[1].strTuneType,"TransparentYellowSmall");

		Rect t2DescRect = new Rect(20,261,315,25);
		GUI.Label(t2DescRect, curNanoInfo.arrTuneInfo[1].strTuneDesc, "TransparentBlue");
		
		Rect t3Rect = new Rect(18,304,35,35);
		GUI.Label(t3Rect, curNanoInfo.arrTuneInfo[2].texTuneIcon);
		Rect t3NameRect = new Rect(51,309,200,15);
		GUI.Label(t3NameRect, curNanoInfo.arrTuneInfo[2].strTuneName,"TransparentLightBlue");

		Rect t3TypeRect = new Rect(51,324,150,12);
		GUI.Label(t3TypeRect, curNanoInfo.arrTuneInfo[2].strTuneType,"TransparentYellowSmall");

		Rect t3DescRect = new Rect(20,345,315,25);
		GUI.Label(t3DescRect, curNanoInfo.arrTuneInfo[2].strTuneDesc, "TransparentBlue");
		
		
		XdtTableScript tmpTableScr = null;
        int i, j;
        
        // Called on every GUI event while the popup is shown, even after the lookup arrays are
        // built, because the string and NPC tables are read from it below.
        tmpTableScr = (XdtTableScript) AssetLoader.Load ("xdtdatas.asset", typeof(XdtTableScript));
		
        if (!bLoadedMissionInfo)
        {
	        // The arrays are sized by the nano table length, so any m_iSTNanoID in a mission must
	        // be smaller than that length to index them.
	        j = tmpTableScr.m_pNanoTable.m_pNanoData.Length;
	        
	        NanoMissions = new int[j];
	        MissionGivers = new int[j];
	        NanoLevels = new int[j];
	        
	        MissionElement[] tmpMission = tmpTableScr.m_pMissionTable.m_pMissionData;
	        
	        MissionElement tmpMissionElement;
	        
	        // Uses the first mission that names a given nano. A later mission is skipped because
	        // the slot is already non-zero; if that first mission's m_iHMissionName is 0, a later
	        // mission can still claim the slot.
	        for (j = tmpMission.Length, i = 0; i < j; i++)
	        {
	            tmpMissionElement = tmpMission[i];
	
	            if (tmpMissionElement.m_iSTNanoID > 0 && NanoMissions[tmpMissionElement.m_iSTNanoID] == 0)
	            {
	                NanoMissions[tmpMissionElement.m_iSTNanoID] = tmpMissionElement.m_iHMissionName;
	                MissionGivers[tmpMissionElement.m_iSTNanoID] = tmpMissionElement.m_iHJournalNPCID;
	                NanoLevels[tmpMissionElement.m_iSTNanoID] = tmpMissionElement.m_iCTRReqLvMin;
				}
			}
			
			bLoadedMissionInfo = true;
		}

        
        // When no mission names the nano, NanoMissions holds 0, so string entry 0 is read. A null
        // or empty name shows "???".
        if (tmpTableScr.m_pMissionTable.m_pMissionStringData[NanoMissions[curNanoInfo.iID]].m_pstrNameString == null ||
			tmpTableScr.m_pMissionTable.m_pMissionStringData[NanoMissions[curNanoInfo.iID]].m_pstrNameString.Length == 0)
		{
			Rect NanoMissionNameInfo = new Rect(21,390,330,13);
			GUI.Label(NanoMissionNameInfo, "Nano Mission: ???", "TransparentBlue");
			        
		}
		else
		{
			Rect NanoMissionNameInfo = new Rect(21,390,330,13);
			GUI.Label(NanoMissionNameInfo, "Nano Mission: " + tmpTableScr.m_pMissionTable.m_pMissionStringData[NanoMissions[curNanoInfo.iID]].m_pstrNameString, "TransparentBlue");        
		}
        
        
        
        // Resolves the name through a chain: giver ID to NPC data row, then its m_iNpcName to the
        // NPC string entry.
        if (tmpTableScr.m_pNpcTable.m_pNpcStringData[tmpTableScr.m_pNpcTable.m_pNpcData[MissionGivers[curNanoInfo.iID]].m_iNpcName].m_strName == null ||
			tmpTableScr.m_pNpcTable.m_pNpcStringData[tmpTableScr.m_pNpcTable.m_pNpcData[MissionGivers[curNanoInfo.iID]].m_iNpcName].m_strName.Length == 0)
		{
			Rect NanoMissionNameInfo = new Rect(21,410,330,13);
			GUI.Label(NanoMissionNameInfo, "Mission Giver: ???", "TransparentBlue");
			        
		}
		else
		{
			Rect NanoMissionNameInfo = new Rect(21,410,330,13);
			GUI.Label(NanoMissionNameInfo, "Mission Giver: " + tmpTableScr.m_pNpcTable.m_pNpcStringData[tmpTableScr.m_pNpcTable.m_pNpcData[MissionGivers[curNanoInfo.iID]].m_iNpcName].m_strName, "TransparentBlue");        
		}

		
        {
			Rect NanoMissionNameInfo = new Rect(21,430,330,13);
			// Shows the m_iCTRReqLvMin of the chosen mission, or 0 if no mission was found.
			GUI.Label(NanoMissionNameInfo, "Minimum Level: " + NanoLevels[curNanoInfo.iID], "TransparentBlue");        

        }
		
		GUI.skin = savedSkin;

		GUI.EndGroup();
	}
	
	/// <summary>
	/// iSlotNum 0 means unequip. Values 1 to 3 equip into zero-based slot iSlotNum - 1. Each packet
	/// is sized with Marshal.SizeOf, tagged with its csDefines ID, given the struct at offset 0,
	/// and passed to the network manager as argument 0.
	/// </summary>
	void EquipNano(int iSlotNum)
	{
		cnEvent currentEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		
		if(iSlotNum == 0)
		{
			// Sends an unequip only when curNanoInfo reports a slot of 0 or more. Otherwise
			// nothing is sent and bGUIEnabled stays true.
			if(curNanoInfo.iSlotNum >=0)
			{
				sP_CL2FE_REQ_NANO_UNEQUIP pkt = new sP_CL2FE_REQ_NANO_UNEQUIP();
			
				pkt.iNanoSlotNum = (short) curNanoInfo.iSlotNum;

				csSocketData tmpPacket = new csSocketData();
				tmpPacket.InitPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_UNEQUIP)), (int)csDefines.P_CL2FE_REQ_NANO_UNEQUIP);
				tmpPacket.SetStruct(pkt, 0);
				
				currentEvent[0] = tmpPacket;
				Logger.Log("sP_CL2FE_REQ_NANO_UNEQUIP");
				cnEvent.SendEvent(currentEvent);
				
				bGUIEnabled = false;
			}
		}
		else
		{
			sP_CL2FE_REQ_NANO_EQUIP	pkt = new sP_CL2FE_REQ_NANO_EQUIP();
			pkt.iNanoID = (short) curNanoInfo.iID;
			// Converts the 1-based button number to the zero-based slot index the packet carries;
			// for example, button 2 sends slot 1.
			pkt.iNanoSlotNum = (short) (iSlotNum - 1);
			 
			csSocketData tmpPacket = new csSocketData();
			tmpPacket.InitPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_EQUIP)), (int)csDefines.P_CL2FE_REQ_NANO_EQUIP);
			tmpPacket.SetStruct(pkt, 0);
			
			currentEvent[0] = tmpPacket;
			Logger.Log("sP_CL2FE_REQ_NANO_EQUIP");
			
			cnEvent.SendEvent(currentEvent);
			bGUIEnabled = false;
		}
		
	}

	/// <summary>
	/// Sends a tune request for tune 1 or 2. It lists the inventory slots whose stacks together
	/// cover the required item count.
	/// </summary>
	void TuneNano(int iWhichTune)
	{
		SoundUtil.Playsound("Add_Attribute");
		
		sP_CL2FE_REQ_NANO_TUNE pkt = new sP_CL2FE_REQ_NANO_TUNE();
		
		// Fixed 10-entry list of slot numbers; entries that are not filled stay 0.
		pkt.aiNeedItemSlotNum = new int[10];

		pkt.iNanoID = (short) curNanoInfo.iID;
		// Sends the tune's iTuneNum, not the 1 or 2 array index used on screen.
		pkt.iTuneID = (short) curNanoInfo.arrTuneInfo[iWhichTune].iTuneNum;

		int needitems = 0;
		int currentitem = 0;
		
		cnEvent currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItem);
		currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
		currentEvent[1] = (object)0;
		currentEvent[2] = (object)curNanoInfo.arrTuneInfo[iWhichTune].iTuneItem;
		currentEvent[3] = (object)((int)InventoryManagerScript.sItemType.eItemType_General);
		cnEvent.SendEvent(currentEvent);
		int itemSlotNumber = (int)currentEvent[0];
		
		while (itemSlotNumber > -1)
		{
			currentEvent.Clear();
			currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity);
			currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
			currentEvent[1] = (object)0;
			currentEvent[2] = (object)itemSlotNumber;
			cnEvent.SendEvent(currentEvent);
			OCSlotEntity itemSlot = (OCSlotEntity)currentEvent[0];
			
			if (itemSlot != null) {
				needitems += itemSlot.Item.iItemOpt;
				pkt.aiNeedItemSlotNum[currentitem] = itemSlotNumber;
				currentitem++;
				// Stops when the running total reaches the requirement. For example, if 5 are
				// needed, with 3 in slot 4 and 4 in slot 9, the list becomes [4, 9] and the scan
				// ends there.
				if (needitems >= curNanoInfo.arrTuneInfo[iWhichTune].iTuneItemCnt)
					break;
				
				currentEvent.Clear();
				currentEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItemNext);
				currentEvent[0] = (object)((int)eItemLocation.eIL_Inven);
				currentEvent[1] = (object)0;
				currentEvent[2] = (object)curNanoInfo.arrTuneInfo[iWhichTune].iTuneItem;
				currentEvent[3] = (object)((int)InventoryManagerScript.sItemType.eItemType_General);
				cnEvent.SendEvent(currentEvent);
				itemSlotNumber = (int)currentEvent[0];
			}
			else
				itemSlotNumber = -1;
		}
		
		// The packet is sent even if the scan found fewer items than needed; that cannot happen
		// through the button, which requires an item ratio of 1 or more.
		currentEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		csSocketData tmpPacket = new csSocketData();
		tmpPacket.InitPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_TUNE)), (int)csDefines.P_CL2FE_REQ_NANO_TUNE);
		tmpPacket.SetStruct(pkt, 0);
		currentEvent[0] = tmpPacket;
		Logger.Log("sP_CL2FE_REQ_NANO_TUNE");
		cnEvent.SendEvent(currentEvent);
		
		// Greys out the popup until something outside this class sets bGUIEnabled true again.
		bGUIEnabled = false;
	}
}
