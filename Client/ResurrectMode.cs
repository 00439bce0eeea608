/*
 * Runs the death screen: it dims the view, counts down, and asks the server to revive the player.
 * InitMode starts each death. It resets the timer and the sent flag, turns on the grayscale camera
 * effect, and looks for a resurrection item in inventory row 0. The Init coroutine waits for the
 * player and loads the phoenix icons. Update and OnGUI then send one revival request, either when
 * the countdown runs out or when a button is pressed. bSendPacket blocks any second request.
 * ReceivePacket handles the server's regen success and returns the client to normal play.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class ResurrectMode : UnityEngine.MonoBehaviour
{
	public static string OwnName = "Resurrect";

	public UnityEngine.GUISkin pMenuSkin;

	public UnityEngine.Rect WindowRect;
	public UnityEngine.Rect ResurectButton;
	public UnityEngine.Rect PhoenixButton;
	public UnityEngine.Rect UseItemButton;
	public UnityEngine.Rect TextLabel;
	public UnityEngine.Rect GrimPos;
	public UnityEngine.Rect PhoenixSkill;
	public UnityEngine.Rect PhoenixSkillBack;
	/// <summary>
	/// Countdown length in seconds, measured from fStartTime. Once it passes, Update sends the XCom
	/// revival by itself.
	/// </summary>
	public float fResurrectTime;
	float fStartTime;
	public UnityEngine.Texture GrimTexture;
	public UnityEngine.Texture IconTexture;
	public UnityEngine.Texture SkillIconBack;
	public UnityEngine.Texture blackBack;
	UnityEngine.Texture PhoenixSelfIcon;
	UnityEngine.Texture PhoenixGroupIcon;

	/// <summary>
	/// Becomes true once a revival request has been sent. Only InitMode clears it. While it is
	/// true, Update sends nothing more and OnGUI disables every button.
	/// </summary>
	bool bSendPacket;

	bool bPhoenixGroup;
	bool bPhoenixSelf;
	bool bNanoSelect;

	UnityEngine.Transform myuser;

	int iPheonixSelfIconNum;
	int iPheonixGroupIconNum;
	/// <summary>
	/// Inventory column of a resurrection item, or -1 if none was found. OnGUI shows the item
	/// button only when this is 0 or more.
	/// </summary>
	int iResuItemSlot;

	void Awake()
	{
		name = OwnName;

		// Registers the handlers in the order of FuncType's values. ReceiveEvent indexes by those
		// values, so each enum value needs a delegate here.
		arrayCallFunc[(int)FuncType.InitMode] += InitMode;
		arrayCallFunc[(int)FuncType.ReceivePacket]	+= ReceivePacket;
	}

	public enum FuncType { InitMode = 0, ReceivePacket = 1, Max };

	public delegate void ManagerFunc(cnEvent myevent);

	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	public void ReceiveEvent(cnEvent myevent)
	{
		// A function number of FuncType.Max or above throws IndexOutOfRangeException, because the
		// array holds only the registered handlers.
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}

	public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData csPacket = (csSocketData)myEvent[0];
		if (csPacket == null)
			return;

		uint uiPacketType = csPacket.GetPacketType();
		switch (uiPacketType)
		{
			case csDefines.P_FE2CL_REP_PC_REGEN_SUCC:     // PC에게 부활하라는 명령
				{
					// Reports the packet as handled; other packet types leave iReturn unchanged.
					myEvent.iReturn = 1;

					cnEvent ShowWindowEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);   // back to the main game's screen
					cnEvent.SendEvent(ShowWindowEvent);

					UnityEngine.Screen.lockCursor = true;

					// Set in InitMode only when the death began in NanoFreeTuning mode, so the
					// nano menu is forced open again only in that case.
					if (bNanoSelect == true)
					{
						cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.ForceShowNanoMenu); myevent[0] = true;
						cnEvent.SendEvent(myevent);
					}

					GrayscaleEffect mEffect = UnityEngine.Camera.main.GetComponent(typeof(GrayscaleEffect)) as GrayscaleEffect;
					// Undoes the grayscale that InitMode switched on.
					mEffect.enabled = false;
				}
				break;
		}
	}

	void SendRevivalPacket( int iReviveType )
	{
		sP_CL2FE_REQ_PC_REGEN myPacket;
		myPacket = new sP_CL2FE_REQ_PC_REGEN();

		myPacket.iRegenType = iReviveType;

		// The nearest XCom index is the default target. GetXCom reads myuser, so this requires the
		// player to be found; both callers check that first.
		myPacket.iIndex = GetXCom();

		// For regen type 6 the index means something else: it becomes the inventory slot found in
		// InitMode, with the item location set to the inventory.
		if (iReviveType == 6)
		{
			myPacket.eIL = (eItemLocation)eItemLocation.eIL_Inven;
			myPacket.iIndex = iResuItemSlot;
		}

		csSocketData mysocket = new csSocketData();
		mysocket.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_REGEN)), csDefines.P_CL2FE_REQ_PC_REGEN);
		mysocket.SetStruct(myPacket);

		cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		myevent[0] = mysocket;
		cnEvent.SendEvent(myevent);

		// Set only after the send, so a second request cannot go out on a later frame.
		bSendPacket = true;
	}

	/// <summary>
	/// Picks the XCom table index to revive at, in two passes. Table index 0 and entries whose
	/// m_iXpos is 0 are never picked. If nothing qualifies, it returns 0.
	/// </summary>
	int GetXCom()
	{
		bool bFirstWarp = false;

		float fDistance = 0.0f;
		float fShortDistance = 0.0f;

		int iResult = 0;

		cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		myevent[0] = TableContainer.TableObject.XComTable;
		cnEvent.SendEvent(myevent);
		XComTableScript XComTable = (XComTableScript)myevent[0];

		cnOwnAvatarStatus OwnAvatarStatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;

		UnityEngine.Vector2 v2dPos;
		v2dPos = new UnityEngine.Vector2();

		int iJalvelorName = 0;

		if (localized.xcomPos == eXcomPos.eInJalvelor)
		{
			Logger.Log("localized.local == eLocal.KOREA");
			myevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.GetJalvelorName);
			v2dPos.x = myuser.position.x;
			v2dPos.y = myuser.position.z;
			myevent[0] = v2dPos;
			cnEvent.SendEvent(myevent);

			JalvelorNameData JalvelorName = (JalvelorNameData)myevent[0];
			if (JalvelorName == null)
				iJalvelorName = 0;
			else
			{
				// Turns the area's minimum corner into 512-unit grid cells: cell x times 100 plus
				// cell y. For example, xMin 1024 and yMin 1536 give 2*100 + 3 = 203.
				iJalvelorName = (int)(JalvelorName.Area.xMin / 512) * 100 + (int)(JalvelorName.Area.yMin / 512);
				// 레드너 인식 에러 예외 수정 : 캠프 키드니 주변
				if (JalvelorName.Area.xMin != (int)(iJalvelorName / 100) * 512 && JalvelorName.JalvelorName.IndexOf("Camp Kidney") >= 0)
					iJalvelorName = 910;
			}

			Logger.Log("iJalvelorName " + iJalvelorName);

			if (iJalvelorName != 0)
			{
				for (int i = 1; i < XComTable.m_pXComData.Length; ++i)
				{
					XComElement myXCom = XComTable.m_pXComData[i];
					UnityEngine.Vector3 pos = new UnityEngine.Vector3();

					if (myXCom.m_iXpos != 0)
					{
						// Inside an instance map, the first entry whose zone equals the instance
						// number wins; the area code plays no part there.
						if (OwnAvatarStatus.bInsMap == true)
						{
							if (myXCom.m_iZone == 0)
								continue;

							if (myXCom.m_iZone != OwnAvatarStatus.iInsMapNum)
								continue;

							// 인던일떈 시작 지점 뽑아서 해당 지점 반환
							if (myXCom.m_iZone == OwnAvatarStatus.iInsMapNum)
							{
								iResult = i;
								return iResult;
							}
						}
						else
						{
							if (myXCom.m_iZone != 0)
								continue;

							// Outside instances, only zone-0 entries whose warp number equals the
							// area code match.
							if (iJalvelorName == myXCom.m_iWarpNumber)
							{
								iResult = i;
								return iResult;
							}
						}
					}
				}
			}
		}

		// Fallback when the area lookup finds nothing or is not used. It picks the eligible entry
		// nearest to the player. Entries are filtered by zone the same way as in the first pass.
		for (int i = 1; i < XComTable.m_pXComData.Length; ++i)
		{
			XComElement myXCom = XComTable.m_pXComData[i];
			UnityEngine.Vector3 pos = new UnityEngine.Vector3();

			if (myXCom.m_iXpos != 0)
			{
				CoordUtil.ServerToClient(ref myXCom.m_iXpos, ref myXCom.m_iYpos, ref myXCom.m_iZpos, ref pos);

				if (OwnAvatarStatus.bInsMap == true)
				{
					if (myXCom.m_iZone == 0)
						continue;

					if (myXCom.m_iZone != OwnAvatarStatus.iInsMapNum)
						continue;
				}
				else
				{
					if (myXCom.m_iZone != 0)
						continue;
				}

				// The first eligible entry sets the baseline distance. After that, an entry
				// replaces it only when strictly closer, so on a tie the earlier index stays.
				if (bFirstWarp == true)
				{
					UnityEngine.Vector3 distvec = pos - myuser.position;
					fDistance = distvec.magnitude;

					if (fDistance < fShortDistance)
					{
						iResult = i;
						fShortDistance = fDistance;
					}
				}
				else
				{
					iResult = i;
					fDistance = (pos - myuser.position).magnitude;
					fShortDistance = fDistance;
					bFirstWarp = true;
				}
			}
		}

		return iResult;
	}

	System.Collections.IEnumerator Init(cnEvent myEvent)
	{
		// Polls once per frame until the player exists, resetting fStartTime each time. The
		// countdown therefore starts only after the player appears.
		while(myuser == null)
		{
			fStartTime = UnityEngine.Time.time;
			myuser = UserContainer.GetPlayer();

			yield return 0;
		}

		if (myuser == null)
		{
			Logger.Log("myuser == null");
		}
		else
		{
			Logger.Log("myuser != null");
		}

		cnAvatarAnimation AvatarAnimation = myuser.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
		// A player who dies in inventory mode has it switched off here, and the server is told the
		// state changed.
		if (AvatarAnimation != null && AvatarAnimation.bInvenMode == true)
		{
			Status OwnStatus = myuser.GetComponent(typeof(Status)) as Status;

			AvatarAnimation.SetInvenMode(false);

			sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH sPacket = new sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH();
			//강제로 비행모드 해제
			sPacket.iPC_ID = OwnStatus.iID;
			sPacket.iSpecialStateFlag = (int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE;   // inventory mode's flag, as GameFrame sends it
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH)), csDefines.P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH, sPacket);
		}

		myEvent.iReturn = 1;
		UnityEngine.Screen.lockCursor = false;

		cnPlayerCamera myPlayerCamera = UnityEngine.Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
		myPlayerCamera.EndSubTarget();

		IconElement Icontable;

		// The phoenix icons come from skill table column 2. OnGUI draws no buttons until
		// PhoenixGroupIcon is loaded.
		Icontable = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 2, iPheonixSelfIconNum);
		PhoenixSelfIcon = AvatarUtil.GetIconTexture(Icontable);

		Icontable = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 2, iPheonixGroupIconNum);
		PhoenixGroupIcon = AvatarUtil.GetIconTexture(Icontable);
	}

	void InitMode(cnEvent myEvent)
	{
		cnSystemMessageManager.SetFocusOUt(false);
		CnGuiChat.ResetWarp();

		// The caller passes the previous game mode in slot 0. Only NanoFreeTuning is checked.
		int iKind = (int)myEvent[0];

		if (iKind == (int)eGameMode.NanoFreeTuning)
			bNanoSelect = true;
		else
			bNanoSelect = false;

		fStartTime = UnityEngine.Time.time;
		bSendPacket = false;
		GrayscaleEffect mEffect = UnityEngine.Camera.main.GetComponent(typeof(GrayscaleEffect)) as GrayscaleEffect;
		mEffect.enabled = true;

		// The coroutine runs on later frames, so the inventory scan below runs before the player
		// has been found.
		StartCoroutine(Init(myEvent));

		// 죽었을 때 귀혼석 있는지 확인하는 용도
		// GetStaticInven의 0번 인벤토리는 귀혼석.
		OCSlotEntity[] StaticInven = null;
		cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntityArray);   // (eIL_Inven, row 0)
		cnEvent.SendEvent(myevent, 1, 0);

		StaticInven = (OCSlotEntity[])myevent[0];
		// Starts as -1, meaning no item. If several slots hold a resurrection item, the one found
		// last in array order sets the column.
		iResuItemSlot = -1;

		foreach (OCSlotEntity Slot in StaticInven)
		{
			if (Slot == null || Slot.Empty == true)
				continue;

			if (Slot.Item.iItemType != (int)InventoryManagerScript.sItemType.eItemType_General)
				continue;

			// Each general item is looked up in GeneralItemTable by its table ID to check whether
			// its type is resurrect.
			myevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
			cnEvent.SendEvent(myevent, (int)TableContainer.TableObject.GeneralItemTable, 0, Slot.Item.iItemTableID);
			GeneralItemElement GeneralItem = (GeneralItemElement)myevent[0];


			if (GeneralItem != null && GeneralItem.m_iItemType == (int)eGIType.eGI_Resurrect)
				iResuItemSlot = Slot.Colum;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		// Forced every frame so the cursor stays free while the death window is shown.
		UnityEngine.Screen.lockCursor = false;

		// The countdown is frozen while the game is not ready: the start time keeps moving with
		// the clock.
		if (GameFrame.IsReadyForPlay() == false)
			fStartTime = UnityEngine.Time.time;

		if (myuser != null)
		{
			cnOwnAvatarStatus OwnAvatarStatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
			bPhoenixGroup = OwnAvatarStatus.bPhoenixSkill;

			Status OwnStatus = myuser.GetComponent(typeof(Status)) as Status;
			// The phoenix flags are refreshed every frame, so the REVIVE button appears or
			// disappears as the player's status changes.
			bPhoenixSelf = OwnStatus.CheckSkillBitFlag(16);

			// Example: with fResurrectTime 10 and a start at time 100, the request goes out on the
			// first frame after time 110.
			if (UnityEngine.Time.time - fStartTime > fResurrectTime && bSendPacket == false)
			{
				SendRevivalPacket((int)ePCRegenType.ePCRegenType_Xcom);
			}
		}
	}

	void OnGUI()
	{
		UnityEngine.Color guiColor = UnityEngine.Color.white;
		// A half-transparent black texture covers the whole screen behind the window.
		guiColor.a = 0.5f;

		UnityEngine.GUI.color = guiColor;
		UnityEngine.Rect Backrect = new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		UnityEngine.GUI.DrawTexture(Backrect, blackBack);

		UnityEngine.GUI.color = UnityEngine.Color.white;

		// Drawing continues while a system popup is open or a request is pending, but the buttons
		// cannot be clicked.
		if (cnSystemMessageManager.IsSysPopUp() == true || bSendPacket == true)
		{
			UnityEngine.GUI.enabled = false;
		}
		else
		{
			UnityEngine.GUI.enabled = true;
		}

		UnityEngine.GUI.skin = pMenuSkin;
		UnityEngine.GUI.depth = 7;

		UnityEngine.Rect Realrect = WindowRect;
		// Centers the window. For example, a 1920-wide screen with a 600-wide window gives x =
		// 660.
		Realrect.x = ( UnityEngine.Screen.width - WindowRect.width ) / 2;
		Realrect.y = ( UnityEngine.Screen.height - WindowRect.height ) / 2;

		UnityEngine.GUI.BeginGroup(Realrect);
		UnityEngine.GUI.Box(WindowRect, "");


		UnityEngine.GUILayout.BeginArea(TextLabel);
		UnityEngine.GUILayout.Label(TextManager.GetStr("You have been defeated!"));
		UnityEngine.GUILayout.Label(TextManager.GetStr("Would you like to proceed to the nearest Resurrect 'Em?"), UnityEngine.GUI.skin.GetStyle("imagewindow"));
  		UnityEngine.GUILayout.Space(10);
		UnityEngine.GUI.color =  UnityEngine.Color.red;
		// Rounds the remaining time down. With 10 seconds and 3.4 elapsed, it shows 6.
		UnityEngine.GUILayout.Label(TextManager.GetStr("You will go automatically in") + " : " + UnityEngine.Mathf.FloorToInt(fResurrectTime - (UnityEngine.Time.time - fStartTime)) + " " + TextManager.GetStr("seconds") + ".", UnityEngine.GUI.skin.GetStyle("imagewindow"));
		UnityEngine.GUI.color =  UnityEngine.Color.white;
		UnityEngine.GUILayout.EndArea();

		UnityEngine.GUI.DrawTexture(GrimPos, GrimTexture);

		UnityEngine.Rect rrect = new UnityEngine.Rect(60, 27, 62, 62);
		UnityEngine.GUI.DrawTexture(rrect, IconTexture, UnityEngine.ScaleMode.ScaleToFit);

		// No buttons are drawn until Init has found the player and loaded the group icon.
		if(myuser != null && SkillIconBack != null && PhoenixGroupIcon != null)
		{
			if( UnityEngine.GUI.Button(ResurectButton, TextManager.GetStr("GO")) )
			{
				SendRevivalPacket((int)ePCRegenType.ePCRegenType_Xcom);
			}

			// The group phoenix takes priority: when both flags are set, only the group button and
			// icon are shown.
			if( bPhoenixGroup == true )
			{
				if( UnityEngine.GUI.Button( PhoenixButton, TextManager.GetStr("REVIVE")))
				{
					SendRevivalPacket((int)ePCRegenType.ePCRegenType_HereByPhoenixGroup);
				}
				UnityEngine.GUI.DrawTexture( PhoenixSkillBack, SkillIconBack );
				UnityEngine.GUI.DrawTexture(PhoenixSkill, PhoenixGroupIcon);
			}
			else if( bPhoenixSelf == true )
			{
				if (UnityEngine.GUI.Button(PhoenixButton, TextManager.GetStr("REVIVE")))
				{
					SendRevivalPacket((int)ePCRegenType.ePCRegenType_HereByPhoenix);
				}
				UnityEngine.GUI.DrawTexture(PhoenixSkillBack, SkillIconBack);
				UnityEngine.GUI.DrawTexture(PhoenixSkill, PhoenixSelfIcon);
			}

			// resu item
			if (iResuItemSlot >= 0 && UnityEngine.GUI.Button(UseItemButton, TextManager.GetStr("USE ITE")))
			{
				SendRevivalPacket((int)ePCRegenType.ePCRegenType_HereByPhoenixItem);
			}
		}

		UnityEngine.GUI.EndGroup();
	}
}
