/*
 * Drives the interaction menu shown when the player selects another character. InitMode reads the
 * target's Status and builds either NPC service buttons with mission lists or player buttons
 * (trade, group, buddy, ignore, store). Requests arrive through ReceiveEvent, which indexes
 * arrayCallFunc by FuncType, so Awake must run before any event is delivered. OnGUI draws the NPC
 * or PC window from ButtonArray, StartTaskList and CompleteTaskList, and each button starts
 * another game mode or sends a packet through cnEvent. Warps happen in stages: WarpOK validates
 * the warp and sets fWarpWaitTime, Update counts it down and sends the stored request, and
 * ReceivePacket handles the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngineInternal;
using System.Xml.Serialization;

/// <summary>
/// Holds the state of one interaction at a time. InitMode overwrites the target, flags and lists,
/// so a second target replaces the first rather than stacking on it.
/// </summary>
public class NpcIconMode : MonoBehaviour
{
    /// <summary>
    /// Signature shared by every handler in arrayCallFunc. Each handler reads its arguments from
    /// the event's indexed slots, so callers and handlers must agree on the slot order.
    /// </summary>
    public delegate void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Pairs a ButtonType value with its label. IconIndex is both the index into pButtonTex and the
    /// switch key when the button is pressed, so it must be a ButtonType value below Max.
    /// </summary>
    private class IconString
    {
        public int IconIndex;
        public string IconName;

        public IconString(int index, string name)
        {
            IconIndex = index;
            IconName = name;
        }
    }

    /// <summary>
    /// Values index pButtonTex directly, so inserting or reordering members changes which texture
    /// each button draws. Max counts the members and is never added as a button.
    /// </summary>
    public enum ButtonType
    {
        Npc_Vendor = 0,
        Npc_Bank,
        Npc_Mission,
        Npc_Warp,
        Npc_Club,
        Npc_Auction,
        Npc_Ep,
        Npc_Guide,
        Npc_Rank,
        Npc_NanoTune,
        Npc_Monkey,
        Npc_Scamp,
        User_Trade,
        User_Group,
        User_Buddy,
        User_Club,
        User_BuddyOut,
        Npc_Exit,
        Npc_TimeMachine,
        User_Store,
        Npc_Combi,
        Npc_CombiRule,
        Npc_Enchant,
        Npc_Rule,
        Max
    }
    /// <summary>
    /// ButtonArray keeps buttons in the order they were added, which is their top-to-bottom order
    /// on screen. StartTaskList holds MissionText entries the NPC can grant and CompleteTaskList
    /// those it can finish. CheckQuest rebuilds both lists, and InitMode clears all three.
    /// </summary>
    ArrayList ButtonArray = new ArrayList(), StartTaskList = new ArrayList(), CompleteTaskList = new ArrayList();
    public GUISkin pMenuSkin;
    /// <summary>
    /// Cursor lock state captured at the end of InitMode and written back by EndMode, because
    /// Update forces the cursor unlocked every frame while the menu is up.
    /// </summary>
    private bool bCursor;

    public Rect WinRect;

    /// <summary>
    /// One slot per FuncType. ReceiveEvent calls whatever is stored at the event's function number,
    /// so a new FuncType needs a matching assignment in Awake.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
    /// <summary>
    /// The order fixes the arrayCallFunc slot of each handler, and Max is the array length.
    /// </summary>
    public enum FuncType
    {
        InitMode = 0,
        ReceivePacket,
        NpcWarpOK,
        Max
    }

    public Texture[] pButtonTex;
    /// <summary>
    /// Guide missions pick their icon by m_iCSTReqGuide, Nano missions use the last element and
    /// every other type uses element 0. The array therefore needs at least one element and enough
    /// entries for every guide index the table holds.
    /// </summary>
    public Texture[] pMissionIcon;
    public Texture BlackTextue;
    /// <summary>
    /// Awake assigns this value to the GameObject's name.
    /// </summary>
    static public string OwnName = "NpcIconMode";
    public Transform pTarget;
    /// <summary>
    /// Chosen in InitMode from the NPC's service number and passed to rule mode by StartRule.
    /// </summary>
    int iRuleIndex;
    /// <summary>
    /// ID of the current target, taken from its Status. Warp, transport and recall-point requests
    /// send it as the NPC ID.
    /// </summary>
    int iID;
    /// <summary>
    /// NPC type cached from the table, so button handlers in DoNpcWindow can branch without
    /// fetching the controller again.
    /// </summary>
    int iNpctype;

    bool bVendor;
    /// <summary>
    /// Result of CheckQuest. It selects the mission layout in DoNpcWindow and the click voice in
    /// NpcGreetingBubble.
    /// </summary>
    bool bQuest;

    /// <summary>
    /// True when the PC target has an open store. DoPcWindow then grows the window from 339 to 393
    /// pixels to fit the extra button.
    /// </summary>
    bool bUserStore;
    /// <summary>
    /// Set when Update sends the warp request. While it is true the countdown is skipped, the
    /// cancel key is ignored and OnGUI disables every control. Only InitMode and NpcWarpOK reset
    /// it.
    /// </summary>
    bool bSendFlag;
    
    /// <summary>
    /// Seconds left before the stored warp request is sent. WarpOK sets it to 1.5. While it is
    /// above zero the GUI is disabled and cancel is ignored.
    /// </summary>
    float fWarpWaitTime;
    /// <summary>
    /// Set when WarpOK accepts a warp. EndMode then skips the NPC's close voice line and clears the
    /// flag.
    /// </summary>
    bool bWarpFlag;

    /// <summary>
    /// Single request struct created in Awake and reused. WarpOK fills its fields and Update sends
    /// it when the countdown ends.
    /// </summary>
    sP_CL2FE_REQ_PC_WARP_USE_NPC warp;

    /// <summary>
    /// Set when a mission completion is requested from the NPC window. While it is true the GUI is
    /// disabled. ReceivePacket refreshes the mission lists on a start or complete success only
    /// while it is set, and clears it at that point.
    /// </summary>
    bool bSendPacket;
    /// <summary>
    /// When true, the next Update clears it and calls EndMode.
    /// </summary>
    bool bEndMode;
    public string strName;
    /// <summary>
    /// Chooses DoNpcWindow (true) or DoPcWindow (false) in OnGUI.
    /// </summary>
    bool bNpcMode;
    /// <summary>
    /// Message drawn across the top black bar of the NPC window. InitMode empties it, and a
    /// successful transport registration reply fills it.
    /// </summary>
    string TopString;
    
	/// <summary>
	/// Status ID of the last PC target, also copied to the buddy system manager in InitMode.
	/// </summary>
	public int saveIDforIgnoreNew;

    /// <summary>
    /// Registers each handler in its FuncType slot; until this has run, ReceiveEvent would find
    /// empty slots. The warp struct is created once here and refilled for each warp.
    /// </summary>
    void Awake()
    {
        warp         = new sP_CL2FE_REQ_PC_WARP_USE_NPC();       
        transform.name = OwnName;
        arrayCallFunc[(int)FuncType.InitMode]         = InitMode;
        arrayCallFunc[(int)FuncType.ReceivePacket]    = ReceivePacket;
        arrayCallFunc[(int)FuncType.NpcWarpOK]        = NpcWarpOK;
    }

    void Start()
    {
    }

    /// <summary>
    /// Each frame this keeps the cursor free, runs the warp countdown, and closes the menu on
    /// cancel, on a lost target or on a deferred close request.
    /// </summary>
    void Update()
    {
        Screen.lockCursor = false;

        // Counts down only until the request is sent. Example: WarpOK sets 1.5, so at a steady 60
        // frames per second about 90 frames pass before the branch below fires, once.
        if (fWarpWaitTime > 0 && !bSendFlag)
        {
            fWarpWaitTime -= Time.deltaTime;
            if (fWarpWaitTime <= 0)
            {
                // Requires a Player-tagged object with a cnAvatarThirdPersonMove. That object's
                // movement packets are switched off before the warp is requested.
                GameObject OnwnAvatar = GameObject.FindGameObjectWithTag("Player");

                cnAvatarThirdPersonMove pMove = OnwnAvatar.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
                pMove.bEnableSendPacket = false;

                GameFrame.JalvelorReady();

                // Set before the packet goes out, so later frames skip this block and the menu
                // stays disabled until InitMode or NpcWarpOK resets it.
                bSendFlag = true;
                fWarpWaitTime = 0f;

                cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
                sendevent[0] = eFadeType.WIn;
                cnEvent.SendEvent(sendevent);

                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_WARP_USE_NPC)), (int)csDefines.P_CL2FE_REQ_PC_WARP_USE_NPC, warp);
            }
        }

        // The outer test merges two causes, and the inner test repeats the cancel condition to
        // tell them apart. A cancel key press is first offered to the main frame, and the menu
        // closes only if that handler answers iReturn 1. A missing target closes the menu
        // unconditionally.
        if ((ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) && !bSendFlag && fWarpWaitTime <= 0f && !cnSystemMessageManager.IsSysPopUp())
            || pTarget == null)
        {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) && !bSendFlag && fWarpWaitTime <= 0f && !cnSystemMessageManager.IsSysPopUp())
            {
                cnEvent quickEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
                cnEvent.SendEvent(quickEvent);

                if (quickEvent.iReturn == 1)
                    EndMode();
            }
            else
            {
                EndMode();
            }
        }

        if (bEndMode)
        {
            bEndMode = false;
            EndMode();
        }
    }

	/// <summary>
	/// Runs after every Update in the frame. While a target is selected, any combat or skill icon
	/// set on it during that frame is cleared before rendering.
	/// </summary>
	void LateUpdate()
	{
		if(pTarget)
        {
			PrintName print = pTarget.GetComponent(typeof(PrintName)) as PrintName;
			if(print)
            {
				print.SetCombatIcon(-1);
				print.SetSkillIcon(false);
			}
		}
	}
    /// <summary>
    /// Gets the vendor table through the table manager, which returns it in slot 0 of the same
    /// event. Reports whether any vendor row names this NPC's number, stopping at the first match.
    /// </summary>
    bool CheckVendor(NpcMoveController npc)
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        sendevent[0] = (int)TableContainer.TableObject.VendorTable;
        cnEvent.SendEvent(sendevent);

        VendorTableScript stable = (VendorTableScript)sendevent[0];
        foreach (VendorItemElement vendor in stable.m_pItemData)
        {
            if (vendor.m_iNpcNumber == npc.pTable.m_iNpcNumber)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Decides whether another mission of the given type may be taken. Types outside the
    /// Guide-to-Normal range return false at once. Otherwise active missions are counted per type
    /// against limits of one Guide, one Nano and four Normal.
    /// </summary>
    bool CheckMissionSlot(int iMissionType)
    {
        if (iMissionType < (int)eMissionTypeProperty.Guide || iMissionType > (int)eMissionTypeProperty.Normal)
            return false;

        cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetList);
        cnEvent.SendEvent(getevent);

        ArrayList alist = (ArrayList)getevent[0];

        int iEpslot  = 0;
        int iCombat  = 0;
        int iFlight  = 0;

        // Null nodes and nodes without mission data are skipped, so they count toward no limit.
        foreach (cnMissionNode node in alist)
        {
            if (node == null)
                continue;

            if (node.GetMe() == null)
                continue;

            int iType = node.GetMe().m_iHMissionType;
            switch (iType)
            {
                case (int)eMissionTypeProperty.Guide:
                    ++iEpslot;
                    break;

                case (int)eMissionTypeProperty.Nano:
                    ++iCombat;
                    break;

                case (int)eMissionTypeProperty.Normal:
                    ++iFlight;
                    break;
                default: break;
            }
        }

        // Example: with three Normal missions active, iFlight is 3, the test 4 <= 3 fails and the
        // result is true; a fourth makes it false. A type inside the range that is none of the
        // three falls to default and returns false.
        switch (iMissionType)
        {
            case (int)eMissionTypeProperty.Guide:
                if (1 <= iEpslot)
                    return false;
                break;

            case (int)eMissionTypeProperty.Nano:
                if (1 <= iCombat)
                    return false;
                break;

            case (int)eMissionTypeProperty.Normal:
                if (4 <= iFlight)
                    return false;
                break;
            default:
                return false;
        }
        return true;
    }
    /// <summary>
    /// Resolves the task to its mission node and returns false if StartTaskList already has that
    /// mission ID. Otherwise builds a MissionText with the NPC as giver, an icon and the localized
    /// mission name, and appends it.
    /// </summary>
    bool AddStartMissionString(int iTaskID)
    {
        cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetNode);
        getevent[0] = iTaskID;
        cnEvent.SendEvent(getevent);

        cnMissionNode node = (cnMissionNode)getevent[0];
        // This local iID shadows the field of the same name; the field is not changed here.
        int iID = node.GetMissionID();
        

        for(int i = 0, count = StartTaskList.Count; i < count; ++i)
        {
            if ((StartTaskList[i] as MissionText).Mission.m_iHMissionID == iID)
                return false;
        }

        MissionText textElement = new MissionText();
        textElement.pGiver = pTarget;
        
        textElement.Mission     = node.GetMe();
        // Example: with five icons, a Nano mission gets pMissionIcon[4] and a Normal one
        // pMissionIcon[0]. A Guide mission gets whatever index its m_iCSTReqGuide holds.
        if (textElement.Mission.m_iHMissionType == (int)eMissionTypeProperty.Guide)
        {
            textElement.MissionIcon = pMissionIcon[textElement.Mission.m_iCSTReqGuide];
        }
        else if (textElement.Mission.m_iHMissionType == (int)eMissionTypeProperty.Nano)
        {
            textElement.MissionIcon = pMissionIcon[pMissionIcon.Length - 1];
        }
        else
        {
            textElement.MissionIcon = pMissionIcon[0];
        }


        // Table lookups reuse the event. Slot 0 names the table, slot 1 the sub-table and slot 2
        // the key, and the result comes back in slot 0.
        getevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        getevent[0] = (int)TableContainer.TableObject.MissionTable;
        getevent[1] = (int)MissionTableScript.Type.String;
        getevent[2] = node.GetMe().m_iHMissionName;
        cnEvent.SendEvent(getevent);

        NameStringElement stype = (NameStringElement)getevent[0];

        textElement.MissionString = stype.m_pstrNameString;

        StartTaskList.Add(textElement);

        return true;
    }
    /// <summary>
    /// Same steps as AddStartMissionString, except the NPC is stored as terminator and the entry
    /// goes into CompleteTaskList, checked for duplicates against that list only.
    /// </summary>
    bool AddCompleteMissionString(int iTaskID)
    {
        cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetNode);
        getevent[0] = iTaskID;
        cnEvent.SendEvent(getevent);

        cnMissionNode node = (cnMissionNode)getevent[0];
        int iID = node.GetMissionID();


        for (int i = 0, count = CompleteTaskList.Count; i < count; ++i)
        {
            if ((CompleteTaskList[i] as MissionText).Mission.m_iHMissionID == iID)
                return false;
        }
        MissionText textElement    = new MissionText();
        textElement.pTerminator    = pTarget;
        
        textElement.Mission     = node.GetMe();
        if (textElement.Mission.m_iHMissionType == (int)eMissionTypeProperty.Guide)
        {
            textElement.MissionIcon = pMissionIcon[textElement.Mission.m_iCSTReqGuide];
        }
        else if (textElement.Mission.m_iHMissionType == (int)eMissionTypeProperty.Nano)
        {
            textElement.MissionIcon = pMissionIcon[pMissionIcon.Length - 1];
        }
        else
        {
            textElement.MissionIcon = pMissionIcon[0];
        }


        getevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        getevent[0] = (int)TableContainer.TableObject.MissionTable;
        getevent[1] = (int)MissionTableScript.Type.String;
        getevent[2] = node.GetMe().m_iHMissionName;
        cnEvent.SendEvent(getevent);

        NameStringElement stype = (NameStringElement)getevent[0];

        textElement.MissionString = stype.m_pstrNameString;

        CompleteTaskList.Add(textElement);

        return true;
    }
    /// <summary>
    /// Rebuilds both mission lists from the NPC's relation node. A grantable task whose grant
    /// condition reports COMEON becomes a start entry; a terminate task whose completion status
    /// reports COMEON becomes a complete entry. Returns true when at least one entry was added;
    /// entries rejected as duplicates do not count.
    /// </summary>
    bool CheckQuest(NpcMoveController npc)
    {
        StartTaskList.Clear();
        CompleteTaskList.Clear();

        cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.NPCAndMission);
        getevent[0] = npc.pTable.m_iNpcNumber;
        cnEvent.SendEvent(getevent);

        // The result of the NPCAndMission query arrives in slot 0, replacing the NPC number that
        // was sent.
        cnNPCAndMissionRelationNode relationnode = (cnNPCAndMissionRelationNode)getevent[0];

        bool bCheckMissionType = false;
        foreach (MissionElement grabber in relationnode.m_GrantTaskList)
        {
            getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GrantCondition);
            getevent[0] = grabber.m_iHTaskID;
            cnEvent.SendEvent(getevent);

            int iCheckType = (int)getevent[0];

            if (iCheckType == (int)cnMissionManager.GrantError.COMEON)
            {
                if (AddStartMissionString(grabber.m_iHTaskID) == true)
                    bCheckMissionType = true;
            }
        }

        // Sorting happens after all grants are added, so the Nano, Guide, Normal order holds in
        // the window.
        OrganizeStartMissions(StartTaskList);

        foreach (MissionElement terminator in relationnode.m_TerminateTaskList)
        {
            getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetCompleteStatus);
            getevent[0] = terminator.m_iHTaskID;
            cnEvent.SendEvent(getevent);

            int iCheckType = (int)getevent[0];
            if (iCheckType == (int)cnMissionManager.CompleteError.COMEON)
            {
                if (AddCompleteMissionString(terminator.m_iHTaskID) == true)
                    bCheckMissionType = true;
            }
        }

        // The same ordering helper is applied to the completion list.
        OrganizeStartMissions(CompleteTaskList);

        return bCheckMissionType;
    }
    /// <summary>
    /// Reorders the list in place as a stable grouping: all Nano entries first, then Guide, then
    /// Normal, each group keeping its original relative order. Example: [Normal A, Nano B, Guide C,
    /// Normal D] becomes [B, C, A, D]. Entries of any other type are dropped.
    /// </summary>
    void OrganizeStartMissions(ArrayList listToOrganize)
    {
        ArrayList arrayToOrganize = new ArrayList();

        int iCount = listToOrganize.Count;
        for (int i = 0; i < iCount; ++i)
        {
            MissionText textElement = (MissionText)listToOrganize[i];
            if (textElement.Mission.m_iHMissionType == (int)eMissionTypeProperty.Nano)
            {
                arrayToOrganize.Add(textElement);
            }
        }

        for (int i = 0; i < iCount; ++i)
        {
            MissionText textElement = (MissionText)listToOrganize[i];
            if (textElement.Mission.m_iHMissionType == (int)eMissionTypeProperty.Guide)
            {                
                arrayToOrganize.Add(textElement);
            }
        }

        for (int i = 0; i < iCount; ++i)
        {
            MissionText textElement = (MissionText)listToOrganize[i];
            if (textElement.Mission.m_iHMissionType == (int)eMissionTypeProperty.Normal)
            {
                arrayToOrganize.Add(textElement);
            }
        }

        // The caller's list object is cleared and refilled rather than replaced, so references
        // held elsewhere see the new order.
        listToOrganize.Clear();
        for (int i = 0; i < arrayToOrganize.Count; ++i)
        {
            listToOrganize.Add(arrayToOrganize[i]);
        }
    }

    /// <summary>
    /// Shows the NPC's barker chat bubble and plays its voice clip. Returns with nothing played if
    /// the target, its controller or its string table is missing. Skips only the voice when no
    /// Player object exists.
    /// </summary>
    void NpcGreetingBubble(bool bQuest)
    {
        if (pTarget == null)
            return;

        NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
        if (npc == null)
            return;

        if (npc.pStringTable == null)
            return;

        PrintName print = pTarget.GetComponent(typeof(PrintName)) as PrintName;
        if (print)
            print.SetChatBubble(npc.pStringTable.m_strComment, eChatbubbleType.Barker);

        // 음성 플레이
        GameObject OnwnAvatar = GameObject.FindGameObjectWithTag("Player");
        if (OnwnAvatar == null)
            return;

        cnOwnAvatarStatus pStatus = OnwnAvatar.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        // Checkpoint NPCs choose by race state: RaceEnd while the player is in a ring race,
        // NpcClick otherwise. Other NPCs use NpcClick1 when they have missions to offer or finish,
        // and NpcClick when not.
        if (npc.pTable.m_iNpcType == (int)ePCShapeType.Checkpoint) //Race
        {
            if (pStatus.bRingRace)//레이스 도중이라면
                AvatarUtil.CallVoicePlay(pTarget, npc.pStringTable.m_strComment2, eVoice.RaceEnd);
            else
                AvatarUtil.CallVoicePlay(pTarget, npc.pStringTable.m_strComment2, eVoice.NpcClick);
        }
        else
        {
            if (bQuest)
                AvatarUtil.CallVoicePlay(pTarget, npc.pStringTable.m_strComment2, eVoice.NpcClick1);
            else
                AvatarUtil.CallVoicePlay(pTarget, npc.pStringTable.m_strComment2, eVoice.NpcClick);
        }


    }
    /// <summary>
    /// Plays the voice named in slot 0 of the event for the current target, using its comment
    /// string. Needs a live target with an NpcMoveController.
    /// </summary>
    void NpcVoiceOut(cnEvent myevent)
    {
        eVoice e = (eVoice)myevent[0];
        NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
        AvatarUtil.CallVoicePlay(pTarget, npc.pStringTable.m_strComment2, e);
    }

    /// <summary>
    /// Tells the own avatar's status, through the user container, that icon-mode interaction has
    /// begun. Slot 0 is the icon-mode flag and slot 1 the NPC transform.
    /// </summary>
    void NpcInteraction()
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.NpcInteraction);
        sendevent[0] = true;    // bIconMode
        sendevent[1] = pTarget;     // npc Transform
        cnEvent.SendEvent(sendevent);
    }

    /// <summary>
    /// Asks the avatar status for the transport location tied to this NPC; the ID replaces the
    /// transform in slot 0. A positive ID is registered with the server as a warp for Transport
    /// NPCs and as the other transport kind otherwise. Zero or below sends nothing. The success
    /// reply sets TopString in ReceivePacket.
    /// </summary>
    void CheckTransport(int itype)
    {
        cnEvent sendevent;
        sendevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.CheckTransportation);
        sendevent[0] = pTarget; ;     // npc Transform
        cnEvent.SendEvent(sendevent);
        int tID = (int)sendevent[0];
        if (tID > 0)
        {
            //transport 위치
            sP_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION rLoc;
            rLoc = new sP_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION();
            rLoc.iLocationID = tID;
            rLoc.iNPC_ID = iID;
            if (itype == (int)ePCShapeType.Transport)
                rLoc.eTT = eTransportationType.eTT_Warp;
            else
                rLoc.eTT = eTransportationType.eTT_Wyvern;

            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION)), (int)csDefines.P_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION, rLoc);
        }
    }

    /// <summary>
    /// Points the camera at the NPC as a sub-target. The NPC's rotation turned 180 degrees about Y
    /// looks back at its front. Distance is three times its radius and height is its own height, or
    /// 2 and 2 when it has no controller. Example: radius 0.8 gives distance 2.4. A fade-in
    /// follows.
    /// </summary>
    void SetCameraAngle()
    {        
        Quaternion quat = pTarget.rotation * Quaternion.Euler(0, 180, 0);
        NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;

        cnEvent sendevent = new cnEvent();
        sendevent[0] = pTarget;
        sendevent[1] = quat;
        if (npc)
        {
            sendevent[2] = (npc.fRadius * 3);
            sendevent[3] = npc.fHeight;
        }
        else
        {
            sendevent[2] = 2.0f;    // NPC 렉돌때문에 gCheckQuad 사용불가
            sendevent[3] = 2.0f;
        }
        cnPlayerCamera playercam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
        playercam.SetSubTarget(sendevent);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
        sendevent[0] = eFadeType.In;
        cnEvent.SendEvent(sendevent);
    }

    /// <summary>
    /// Entry point for each new interaction. Slot 0 carries the target transform and slot 1 whether
    /// to play the greeting voice. All flags, lists and buttons are reset first, then the target's
    /// Status decides between an NPC menu and a PC menu. The cursor state is saved at the end for
    /// EndMode.
    /// </summary>
    void InitMode(cnEvent myevent)
    {
        bWarpFlag = false;
        TopString = "";
        bEndMode = false;
        fWarpWaitTime = 0f;

        bSendFlag = false;
        bSendPacket = false;

        pTarget = (Transform)myevent[0];
        bool bVoice = (bool)myevent[1];

        bQuest = false;
        bVendor = false;

        StartTaskList.Clear();
        CompleteTaskList.Clear();
        ButtonArray.Clear();

        // Every target must carry a Status component, whose ID is kept for later requests.
        Status status = pTarget.GetComponent(typeof(Status)) as Status;
        iID = status.iID;

        PrintName print = pTarget.GetComponent(typeof(PrintName)) as PrintName;
        if (print)
            strName = print.GetName();

        if (status.iType == (int)ECN_TYPE.NPC)
        {
            // Only friendly NPCs open a menu. Any other relation clears the target and closes
            // straight away.
            if (status.iTeam != (int)eRelationType.Friend)
            {
                pTarget = null;
                EndMode();
                return;
            }

            bNpcMode = true;

            NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            // Paired with the false call in EndMode, so the NPC's indicator is suppressed only
            // while the menu is open.
            npc.SetSmartIndicatorDelete(true);

            GameObject avatarObj = GameObject.FindGameObjectWithTag("Player");
            npc.SetForceAngle(avatarObj.transform);

            // Computed before the greeting, because the voice line depends on whether missions are
            // available.
            bQuest = CheckQuest(npc);
            bVendor = CheckVendor(npc);

            if (bVoice)
                NpcGreetingBubble(bQuest);

            NpcInteraction();


            iNpctype = npc.pTable.m_iNpcType;
            Logger.Log("contl.pTable.m_iNpcType " + npc.pTable.m_iNpcType);
            //상점맵 : 석을 화물 선단 상인에게서 구입하세요. 
            if (npc.pTable.m_iNpcNumber == 668 || npc.pTable.m_iNpcNumber == 1060 || npc.pTable.m_iNpcNumber == 1406 || 
                npc.pTable.m_iNpcNumber == 1407 || npc.pTable.m_iNpcNumber == 1409 || npc.pTable.m_iNpcNumber == 1865)
            {
                // Runs only for the NPC numbers listed in the condition above, which raise the
                // CocoEgg first-use condition.
                cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.CocoEgg);
            }

            // NPCs whose map icon value is 33 raise the ABC first-use condition.
            if (npc.pTable.m_iMapIcon == 33)
            {
                cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.ABC);
            }


            // Buttons appear top to bottom in the order they are added below, and the close button
            // is appended last.
            if (bVendor)
            {
                ButtonArray.Add(new IconString((int)ButtonType.Npc_Vendor, " " + TextManager.GetStr("ENTER STORE")));            // Vendor
            }

            // Buying, field-trader and furniture-shop NPCs all offer the nano tuning station.
            if (npc.pTable.m_iNpcType == (int)ePCShapeType.Buying_Npc || npc.pTable.m_iNpcType == (int)ePCShapeType.Field_Trader || npc.pTable.m_iNpcType == (int)ePCShapeType.Furniture_Shop)
            {
                ButtonArray.Add(new IconString((int)ButtonType.Npc_NanoTune, " " + TextManager.GetStr("NANO STATION")));    // NanoTuning                
                cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.TuneNano);
            }

            if (npc.pTable.m_iNpcType == (int)ePCShapeType.Banker)
            {
                ButtonArray.Add(new IconString((int)ButtonType.Npc_Bank, " " + TextManager.GetStr("BANK")));               // Bank
            }

            // Every type from Character_Selection up to, but not including, Sappo is a guide
            // changer. StartGuideChange turns the type into a guide number by its offset from
            // Character_Selection.
            if (npc.pTable.m_iNpcType >= (int)ePCShapeType.Character_Selection && npc.pTable.m_iNpcType < (int)ePCShapeType.Sappo)
            {
                ButtonArray.Add(new IconString((int)ButtonType.Npc_Guide, " " + TextManager.GetStr("GUIDE CHANGER")));
                cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.GuideChanger);
            }
            
            if (npc.pTable.m_iNpcType == (int)ePCShapeType.Sappo)
            {
                ButtonArray.Add(new IconString((int)ButtonType.Npc_TimeMachine, " " + TextManager.GetStr("LEAVE ACADEMY")));
            }

            // Transport NPCs register their location first. Warp2 gets the Npc_Warp button,
            // Transport gets Npc_Scamp and Transport2 gets Npc_Monkey; the last two both start
            // transport mode. A plain Warp NPC gets no button in this block.
            if (npc.pTable.m_iNpcType == (int)ePCShapeType.Warp || npc.pTable.m_iNpcType == (int)ePCShapeType.Warp2
                || npc.pTable.m_iNpcType == (int)ePCShapeType.Transport || npc.pTable.m_iNpcType == (int)ePCShapeType.Transport2)
            {
                if (npc.pTable.m_iNpcType == (int)ePCShapeType.Transport || npc.pTable.m_iNpcType == (int)ePCShapeType.Transport2)
                {
                    CheckTransport(npc.pTable.m_iNpcType);
                }
                if (npc.pTable.m_iNpcType == (int)ePCShapeType.Warp2)
                {
                    ButtonArray.Add(new IconString((int)ButtonType.Npc_Warp, " " + TextManager.GetStr("WARP")));        // warp
                    // These NPC numbers raise the WarpGates first-use condition.
                    if (npc.pTable.m_iNpcNumber == TableData.NPC_ID.IAW_WARP1 || npc.pTable.m_iNpcNumber == TableData.NPC_ID.IAW_WARP2
                        || npc.pTable.m_iNpcNumber == 1221 || npc.pTable.m_iNpcNumber == 1223)
                    {
                        //<워프 시스템>은(는) 미리 등록된 장소를 이동하는 기능이다.
                        cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.WarpGates);
                    }
                }
                else if (npc.pTable.m_iNpcType == (int)ePCShapeType.Transport)
                {
                    ButtonArray.Add(new IconString((int)ButtonType.Npc_Scamp, " " + TextManager.GetStr("WARP")));        // warp
                    //<TP 시스템>은(는) 현재 이용가능한 전송 포인트이다.
                    cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.EPWarp);
                }
                else if (npc.pTable.m_iNpcType == (int)ePCShapeType.Transport2)
                {
                    ButtonArray.Add(new IconString((int)ButtonType.Npc_Monkey, " " + TextManager.GetStr("WARP")));        // warp
                    //<TP 시스템>은(는) 현재 이용가능한 전송 포인트이다.
                    cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.EPWarp);
                }

            }

            // Checkpoint - EComCenter
            if (npc.pTable.m_iNpcType == (int)ePCShapeType.Checkpoint || npc.pTable.m_iNpcType == (int)ePCShapeType.Racing_Start || npc.pTable.m_iNpcType == (int)ePCShapeType.AG_Com)
            {
                // A recall-point NPC registers the point in StartRXCom, which closes the menu, so
                // the rest of the menu is never built.
                if (npc.pTable.m_iNpcType == (int)ePCShapeType.AG_Com)
                {
                    StartRXCom();
                    return;
                }

                GameObject OnwnAvatar = GameObject.FindGameObjectWithTag("Player");
                cnOwnAvatarStatus pStatus = OnwnAvatar.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;

                // At a checkpoint during a ring race, with no missions to show, the menu is
                // skipped. The camera is set and race mode is told to end the race.
                if (pStatus.bRingRace && npc.pTable.m_iNpcType == (int)ePCShapeType.Checkpoint && bQuest == false)
                {                        
                    SetCameraAngle();
                    StartEECom();
                    return;
                }

                // The race-start NPC offers cancel or start, depending on whether a ring race is
                // running. Both labels use Npc_Ep, which DoNpcWindow routes by NPC type.
                if (npc.pTable.m_iNpcType == (int)ePCShapeType.Racing_Start)
                {
                    if (pStatus.bRingRace)
                        ButtonArray.Add(new IconString((int)ButtonType.Npc_Ep, " " + TextManager.GetStr("CANCEL RACE")));
                    else
                        ButtonArray.Add(new IconString((int)ButtonType.Npc_Ep, " " + TextManager.GetStr("START RACE")));      // Noraml race
                    //<Ring-Race 시스템>을(를) 치르면 레이스 기록을 기반으로 해서 시즌 랭킹이 갱신된다.
                    cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.EPRaces);
                }
                // Checkpoint and race-start NPCs that reach this point also list race rankings.
                ButtonArray.Add(new IconString((int)ButtonType.Npc_Rank, " " + TextManager.GetStr("RACE RANK")));
            }

            if (npc.pTable.m_iNpcType == (int)ePCShapeType.CombiGoods)
            {
                ButtonArray.Add(new IconString((int)ButtonType.Npc_Combi, " " + TextManager.GetStr("COMBINE ITEMS")));
                cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.Combining);
            }

            if (npc.pTable.m_iNpcType == (int)ePCShapeType.Enhance_Trader)
            {
                ButtonArray.Add(new IconString((int)ButtonType.Npc_Enchant, " " + TextManager.GetStr("ENCHANT ITEMS")));
            }

            // Camera placement comes after all buttons are added. The early returns above either
            // set up the camera themselves or not at all.
            SetCameraAngle();

            // 규칙, 도움말 , 도시정보
            if (npc.pTable.m_iServiceNumber == 10)
            {
                // 콘오피스
                iRuleIndex = (int)FixedIndex.TUTORIAL;
            }
            else if (npc.pTable.m_iServiceNumber == 9)
            {
                // 콘뉴스매거진
                iRuleIndex = (int)FixedIndex.HELP;
            }
            else
            {
                // Service number 10 selects TUTORIAL, 9 selects HELP, and every other value
                // selects CITYINFO.
                iRuleIndex = (int)FixedIndex.CITYINFO;
            }

            // The rule button is added only when the chosen index compares above CITYINFO in
            // FixedIndex's numeric order; CITYINFO itself adds no button.
            if (iRuleIndex > (int)FixedIndex.CITYINFO)
            {
                // The rule row gives a string key, which is looked up in the rules string table
                // and then localized for the label.
                RulesTableElement ruleElement = (RulesTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.RulesTable, (int)RulesTableScript.Type.Data, iRuleIndex);
                StringTableElement stringElement = (StringTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.RulesTable, (int)RulesTableScript.Type.String, ruleElement.m_iString);

                ButtonArray.Add(new IconString((int)ButtonType.Npc_Rule, " " + TextManager.GetStr(stringElement.m_strName)));                     // 정보, 도움말, 규칙
            }

            // close
            ButtonArray.Add(new IconString((int)ButtonType.Npc_Exit, " " + TextManager.GetStr("CLOSE")));     //Close
        }
        else
        {
            // PC targets always get trade, group, buddy, ignore or unignore, and close, plus a
            // store button when their store is open.
            bNpcMode = false;

            // PC들...                        
            ButtonArray.Add(new IconString((int)ButtonType.User_Trade, " " + TextManager.GetStr("INVITE TO TRADE")));         // Invite Trade

            ButtonArray.Add(new IconString((int)ButtonType.User_Group, " " + TextManager.GetStr("INVITE TO GROUP")));         // Invite group

            ButtonArray.Add(new IconString((int)ButtonType.User_Buddy, " " + TextManager.GetStr("MAKE A BUDDY")));         // make a bundy
            // The label follows the buddy list's block flag for this player's unique ID;
            // StartBuddyOut toggles that same state.
            if (IsBlockedU(status.iUniqueID) == true)
            {
                ButtonArray.Add(new IconString((int)ButtonType.User_BuddyOut, " " + TextManager.GetStr("UNIGNORE PLAYER")));     // unignore
            }
            else
            {
                ButtonArray.Add(new IconString((int)ButtonType.User_BuddyOut, " " + TextManager.GetStr("IGNORE PLAYER")));     // ignore player
            }

            bUserStore = false;
            // The store button is offered only while the target reports an open store. bUserStore
            // then tells DoPcWindow to use the taller window.
            if (status.storeState == eStoreState.eStoreOpen)
            {
                ButtonArray.Add(new IconString((int)ButtonType.User_Store, " " + TextManager.GetStr("User Store")));			// User Store
                bUserStore = true;
            }

            // User - close
            ButtonArray.Add(new IconString((int)ButtonType.Npc_Exit, " " + TextManager.GetStr("CLOSE")));     //Close

            // The buddy system manager gets the same target ID as saveIDforIgnoreNew.
            GameObject nStatusManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
            cnBuddySystemManager SysManager = nStatusManager.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
            SysManager.saveIDforIgnoreNew = status.iID;

            saveIDforIgnoreNew = status.iID;
        }


        bCursor = Screen.lockCursor;
    }


    /// <summary>
    /// Closes the menu and hands control back to the main frame. While the tutorial locks mode
    /// changes, it returns without doing anything. It does not clear pTarget, so callers can still
    /// read the target afterwards, and it may be called more than once.
    /// </summary>
    void EndMode()
    {
        if (cntutorialscript.IsLock(cntutorialscript.eLock.ModeChange))
            return;

        cnPlayerCamera playercam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
        // Releases the camera sub-target set by SetCameraAngle and restores the cursor lock saved
        // in InitMode, before asking for the game-mode change.
        playercam.EndSubTarget();

        Screen.lockCursor = bCursor;

        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(sendevent);


        if (pTarget)
        {
            NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (npc)
            {
                // Undoes the indicator suppression set in InitMode.
                npc.SetSmartIndicatorDelete(false);
            }

            // The close voice is skipped after an accepted warp, for which WarpOK plays its own
            // warp voice when string data exists.
            if (npc && !bWarpFlag)
            {
                AvatarUtil.CallVoicePlay(pTarget, npc.pStringTable.m_strComment2, eVoice.CloseNpcUI);
            }

            // diplay 랑 겹쳐서 버튼이 잇을때만 밝아지게..
            if (ButtonArray.Count > 0)
            {
                // Fades in only when the menu had buttons and the NPC is not a warp or transport
                // type; the warp path fades on its own in Update. NpcWarpOK clears the buttons, so
                // closing from there never fades here.
                if (npc && npc.pTable.m_iNpcType != (int)ePCShapeType.Warp
                && npc.pTable.m_iNpcType != (int)ePCShapeType.Warp2
                && npc.pTable.m_iNpcType != (int)ePCShapeType.Transport
                && npc.pTable.m_iNpcType != (int)ePCShapeType.Transport2)
                {

                    sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
                    sendevent[0] = eFadeType.In;
                    cnEvent.SendEvent(sendevent);
                }
            }
        }

        // Cleared so the next close plays its voice again.
        bWarpFlag = false;
    }

    /// <summary>
    /// The event's function number must be a FuncType value below Max, because it indexes
    /// arrayCallFunc directly.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    /// <summary>
    /// Slot 0 holds the received socket data. Setting iReturn to 1 tells the sender this mode
    /// handled the packet; packets not listed here leave it untouched.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent)
    {
        csSocketData evtPacket = (csSocketData)myEvent[0];
        switch(evtPacket.GetPacketType())
        {
            case (int)csDefines.P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC:
                {
                    sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC iTrans = evtPacket.GetStructT<sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC>(0);
                    // The registered hub type picks the banner text shown in the NPC window's top
                    // bar.
                    if (iTrans.eTT == eTransportationType.eTT_Warp)
                    {
                        TopString = TextManager.GetStr("New warp hub registered in your NanoCom!");
                    }
                    else
                    {
                        TopString = TextManager.GetStr("New transportation hub registered in your NanoCom!");
                    }

                }
                break;

            // A successful warp closes the menu. bWarpFlag is still set at this point, so no close
            // voice plays.
            case (int)csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_SUCC:
                EndMode();
                myEvent.iReturn = 1;
                break;

            case (int)csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_FAIL:
                {
                    sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL pWarp = evtPacket.GetStructT<sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL>(0);
                    // Error codes 0 and 1 show system message 173 with the code as its argument
                    // and EndMode named as the callback. Other codes show nothing. Either way the
                    // packet is marked handled.
                    switch (pWarp.iErrorCode)
                    {
                        case 0: cnSystemMessageManager.SendSystemMessageBox(gameObject, 173, "EndMode", "", new string[] { pWarp.iErrorCode.ToString() });
                            break;
                        case 1: cnSystemMessageManager.SendSystemMessageBox(gameObject, 173, "EndMode", "", new string[] { pWarp.iErrorCode.ToString() });
                            break;
                        default:
                            break;
                    }

                    myEvent.iReturn = 1;
                }
                break;

            case (int)csDefines.P_FE2CL_REP_PC_TASK_START_SUCC:
                {
                    // Acts only while a request from this window is pending. The mission lists are
                    // rebuilt so the finished or started mission leaves the window, and bQuest may
                    // switch the layout back to plain buttons.
                    if (bSendPacket == true)
                    {
                        bSendPacket = false;

                        NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
                        bQuest = CheckQuest(npc);
                        myEvent.iReturn = 1;
                    }
                }
                break;
            case (int)csDefines.P_FE2CL_REP_PC_MISSION_COMPLETE_SUCC:
                {
                    if (bSendPacket == true)
                    {
                        bSendPacket = false;

                        NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
                        bQuest = CheckQuest(npc);
                        myEvent.iReturn = 1;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Opens vendor mode for the first vendor-table row matching this NPC, passing the NPC number
    /// twice and the target transform, and raises the Vendor first-use condition. With no match
    /// nothing opens.
    /// </summary>
    void StartVendor()
    {
        NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;

        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        sendevent[0] = (int)TableContainer.TableObject.VendorTable;
        cnEvent.SendEvent(sendevent);

        VendorTableScript stable = (VendorTableScript)sendevent[0];
        foreach (VendorItemElement vendor in stable.m_pItemData)
        {
            if (npc.pTable.m_iNpcNumber == vendor.m_iNpcNumber)
            {
                sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                cnEvent.SendEvent(sendevent, (int)eGameMode.Vendor);

                sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
                cnEvent.SendEvent(sendevent, vendor.m_iNpcNumber, vendor.m_iNpcNumber, pTarget);

                cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.Vendor);

                break;
            }
        }
    }

    /// <summary>
    /// Opens the user equipment mode and hands it 0 and the target transform; the type argument is
    /// not sent.
    /// </summary>
    void StartNanoMachine(int iType)
    {        
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        cnEvent.SendEvent(sendevent, (int)eGameMode.UserEquip);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
        cnEvent.SendEvent(sendevent, 0, pTarget);
    }
    /// <summary>
    /// Opens bank mode, sends it an element event with no arguments and raises the Bank first-use
    /// condition.
    /// </summary>
    void StartBank()
    {
		cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		cnEvent.SendEvent(sendevent, (int)eGameMode.Bank);
		
        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
        cnEvent.SendEvent(sendevent);

        cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.Bank);
    }

    void StartMission()
    {
    }

    /// <summary>
    /// Warp buttons go straight to WarpOK for the current target.
    /// </summary>
    void StartWarp()
    {
        bool IsSelectedWarpKarass = false;
        cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        getevent[0] = (int)TableContainer.TableObject.InstanceTable;
        cnEvent.SendEvent(getevent);

        InstanceTableScript warptable = (InstanceTableScript)getevent[0];

        WarpOK();


    }
    /// <summary>
    /// Starts a warp for an NPC given by table ID in slot 0, outside the button flow. Send flags
    /// and buttons are reset first. If the NPC container finds no transform the menu closes;
    /// otherwise that NPC becomes the target and WarpOK runs. With the buttons cleared, a later
    /// EndMode does not fade in.
    /// </summary>
    void NpcWarpOK(cnEvent myevent)
    {

        fWarpWaitTime = 0f;

        bSendFlag = false;
        bSendPacket = false;

        ButtonArray.Clear();

        int warpnumber = (int)myevent[0];
        cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SearchTableID);
        getevent[0] = warpnumber;
        cnEvent.SendEvent(getevent);

        // The search result replaces the table ID in slot 0; null means no NPC with that table ID
        // is present.
        if (getevent[0] != null)
        {
            pTarget = (Transform)getevent[0];

            Status status = pTarget.GetComponent(typeof(Status)) as Status;
            iID = status.iID;

            WarpOK();
        }
        else
        {
            EndMode();
        }
    }
    /// <summary>
    /// Validates and starts a warp using the first warp-table row for this NPC's number. Each check
    /// runs only if every earlier one passed, so the first failure decides the code. On success the
    /// timer starts and Update sends the request; on failure a system message shows the code. With
    /// no matching row nothing happens and the menu stays open.
    /// </summary>
    void WarpOK()
    {
        NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;

        cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        getevent[0] = (int)TableContainer.TableObject.InstanceTable;
        cnEvent.SendEvent(getevent);

        InstanceTableScript warptable = (InstanceTableScript)getevent[0];

        Transform OnwnAvatar = UserContainer.GetPlayer();
        cnOwnAvatarStatus pStatus = OnwnAvatar.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        Status pOwnStatus = OnwnAvatar.GetComponent(typeof(Status)) as Status;

        int iWarpCode = 0;

        // 테이블 돌리기
        foreach (WarpElement instance in warptable.m_pWarpData)
        {
            if (npc.pTable.m_iNpcNumber == instance.m_iNpcNumber)
            {
                // The request is filled before the checks. On failure it stays filled but is never
                // sent, because the timer is not started.
                warp.iNPC_ID    = iID;              // npc uid
                warp.iWarpID    = instance.m_iWarpNumber;                
                warp.eIL1       = eItemLocation.eIL__End;
                warp.eIL2       = eItemLocation.eIL__End;

                // Example: 100 Taros against a cost of 150 sets code 110. Every later check is
                // then skipped, because each one tests iWarpCode == 0.
                if (pStatus.iTaros < instance.m_iCost)
                {
                    //6248: You don't have enough Taros to pay the jump fee.
                    iWarpCode = 110;
                }

                if (iWarpCode == 0 && pOwnStatus.iLevel < instance.m_iLimit_Level)
                {
                    iWarpCode = 111;
                }

                if (iWarpCode == 0 && instance.m_iLimit_ItemID != 0)
                {
                    // Item search: slot 0 is the inventory (the quest inventory for quest items),
                    // slot 1 is 0, slot 2 the item ID and slot 3 its type. The slot index returned
                    // in slot 0 goes into the request, and a negative value means the item was not
                    // found.
                    getevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItem);
                    if (instance.m_iLimit_ItemType == (int)eItemType.eItemType_Quest)
                    {
                        getevent[0] = (int)eItemLocation.eIL_QInven;
                    }
                    else
                    {
                        getevent[0] = (int)eItemLocation.eIL_Inven;
                    }
                    getevent[1] = 0;    //itemType 안찾음.
                    getevent[2] = instance.m_iLimit_ItemID;
                    getevent[3] = instance.m_iLimit_ItemType;
                    cnEvent.SendEvent(getevent);
                    warp.iItemSlot1 = (int)getevent[0];
                    if (warp.iItemSlot1 < 0)
                    {
                        iWarpCode = 112;
                    }
                }

                // Same search for the second required item. A miss sets 113, and the found slot
                // fills iItemSlot2.
                if (iWarpCode == 0 && instance.m_iLimit_UseItemID != 0)
                {
                    getevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SearchItem);
                    if (instance.m_iLimit_ItemType == (int)eItemType.eItemType_Quest)
                    {
                        getevent[0] = (int)eItemLocation.eIL_QInven;
                    }
                    else
                    {
                        getevent[0] = (int)eItemLocation.eIL_Inven;
                    }
                    getevent[1] = 0;    //itemType 안찾음.
                    getevent[2] = instance.m_iLimit_UseItemID;
                    getevent[3] = instance.m_iLimit_UseItemType;
                    cnEvent.SendEvent(getevent);
                    warp.iItemSlot2 = (int)getevent[0];
                    if (warp.iItemSlot2 < 0)
                    {
                        iWarpCode = 113;
                    }
                }

                if (iWarpCode == 0 && instance.m_iLimit_TaskID != 0)
                {
                    // The mission manager answers in slot 0 whether the task requirement is met.
                    getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.CheckMission);
                    getevent[0] = instance.m_iLimit_TaskID;
                    cnEvent.SendEvent(getevent);

                    bool bcheck = (bool)getevent[0];

                    if (!bcheck)
                    {
                        // 나는 미션은 없지만
                        iWarpCode = 114;

                        // A failed task check is forgiven when any current mission node has the
                        // mission ID from the warp row, so a mission still in progress also
                        // qualifies.
                        getevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.MissionNodeList);
                        cnEvent.SendEvent(getevent);

                        ArrayList listTaskElement = (ArrayList)getevent[0];

                        foreach (cnMissionNode pTask in listTaskElement)
                        {
                            if (pTask.m_MissionElement.m_iHMissionID == instance.m_iMissionID)
                            {
                                iWarpCode = 0;
                            }
                        }
                    }
                }

                // Group warps (type 1) need every other group member within 5 units of the NPC on
                // the horizontal plane. The player's own entry is skipped by unique ID, and height
                // is ignored. Example: an offset of (3, 8, 4) measures 5 and passes, because the
                // test is strictly greater; (3, 0, 5) measures about 5.83 and sets 115.
                if (iWarpCode == 0 && instance.m_iWarpGroupType == 1)
                {
                    GameObject pManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Group);
                    cnGroupManager group = pManager.GetComponent(typeof(cnGroupManager)) as cnGroupManager;

                    for (int i = 0; i < group.m_iGroupSize; ++i)
                    {
                        if ((long)group.m_sGroupInfo[i].iPCUID == pOwnStatus.iUniqueID)
                            continue;

                        Vector3 friendposition = new Vector3();
                        // The member's server coordinates are converted into a client position
                        // written to friendposition.
                        CoordUtil.ServerToClient(ref group.m_sGroupInfo[i].iX, ref group.m_sGroupInfo[i].iY, ref group.m_sGroupInfo[i].iZ, ref friendposition);                        

                        Vector3 checkdistance = pTarget.position - friendposition; 
                        checkdistance.y = 0.0f;

                        if (checkdistance.magnitude > 5.0f)
                        {
                            //6248:그룹원중에 멀리 떨어진 멤버가 있습니다.\n모두 모이고 다시 시도해주세요.
                            iWarpCode = 115; 
                            // The first distant member decides, and the remaining members are not
                            // checked.
                            break;
                        }
                    }
                }
                if (iWarpCode == 0)
                {
                    cnPlayerCamera playercam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
                    // The camera sub-target is released now. The menu itself stays up, disabled,
                    // until the warp reply or the countdown path closes it.
                    playercam.EndSubTarget();

                    // Delay before Update sends the request. Meanwhile OnGUI disables the buttons
                    // and cancel is ignored.
                    fWarpWaitTime = 1.5f;

                    if (cntutorialscript.bTutorial)
                    {
                        // During the tutorial, the main game is sent a tutorial event carrying 6
                        // and 33 in slots 0 and 1.
                        cnEvent gevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.SendToTutorialEvent);
                        gevent[0] = 6;               //pagenumber
                        gevent[1] = 33;
                        cnEvent.SendEvent(gevent);
                    }

                    SoundUtil.Playsound(pTarget, "Dexbot_Warp");

                    // The effect loads asynchronously and is spawned at the player's position.
                    StartCoroutine(LoadWarpEffect(OnwnAvatar.transform));

                    if (pTarget)
                    {
                        NpcMoveController npcmove = (NpcMoveController)pTarget.GetComponent(typeof(NpcMoveController));
                        if (npcmove && npcmove.pStringTable != null)
                            AvatarUtil.CallVoicePlay(pTarget, npcmove.pStringTable.m_strComment2, eVoice.WarpOK);

                        // Makes EndMode skip the close voice for this warp.
                        bWarpFlag = true;
                    }
                }
                else
                {
                    Logger.Log("iWarrpCode " + iWarpCode);
                    // The failure code is passed as the message number, with EndMode named as the
                    // callback.
                    cnSystemMessageManager.SendSystemMessageBox(gameObject, iWarpCode, "EndMode");
                }
                break;
            }
        }
    }
	
	/// <summary>
	/// Preloads effect 394 and waits one frame at a time until the bundle request finishes, then
	/// spawns the effect at the avatar's position and rotation. When no request is returned, it
	/// spawns at once.
	/// </summary>
	System.Collections.IEnumerator LoadWarpEffect(Transform myuser)
	{
		AssetBundleRequest pEffect = EffectController.PreloadEffect(394);
		if (pEffect != null)
		{
			while (!pEffect.isDone)
			{
				yield return 0;
			}
		}
		
		GameObject pEffectInst = EffectController.InstantiateEffect(394, myuser.position, myuser.rotation);
	}

    /// <summary>
    /// Opens transportation mode for the current target, with false in slot 2. With no target the
    /// menu just closes.
    /// </summary>
    void StartTransport()
    {
        if (pTarget == null)
        {
            EndMode();
            return;
        }
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        sendevent[0] = (int)eGameMode.Transpotation;
        cnEvent.SendEvent(sendevent);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
        sendevent[0] = (int)eGameMode.Transpotation;
        sendevent[1] = pTarget;     // npc Transform
        sendevent[2] = false;
        cnEvent.SendEvent(sendevent);
    }
    /// <summary>
    /// Opens race ranking mode and passes the NPC's display name read in InitMode.
    /// </summary>
    void StartRank()
    {

        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        sendevent[0] = (int)eGameMode.RaceRankMode;
        cnEvent.SendEvent(sendevent);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
        sendevent[0] = (int)eGameMode.RaceRankMode;
        sendevent[1] = strName;
        cnEvent.SendEvent(sendevent);
    }

    /// <summary>
    /// Opens rule mode with the index picked in InitMode.
    /// </summary>
    void StartRule()
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        sendevent[0] = (int)eGameMode.Rule;
        cnEvent.SendEvent(sendevent);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
        sendevent[0] = iRuleIndex;
        cnEvent.SendEvent(sendevent);
    }

    /// <summary>
    /// Race mode with StartEcom and the NPC starts a race; StartEECom below sends EndEcom instead.
    /// </summary>
    void StartSECom()
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        sendevent[0] = (int)eGameMode.RaceMode;
        cnEvent.SendEvent(sendevent);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
        sendevent[0] = (int)eGameMode.RaceMode;
        sendevent[1] = cnRaceMode.Type.StartEcom;
        sendevent[2] = pTarget;
        cnEvent.SendEvent(sendevent);
    }

    void StartEECom()
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        sendevent[0] = (int)eGameMode.RaceMode;
        cnEvent.SendEvent(sendevent);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
        sendevent[0] = (int)eGameMode.RaceMode;
        sendevent[1] = cnRaceMode.Type.EndEcom;
        sendevent[2] = pTarget;
        cnEvent.SendEvent(sendevent);

    }

    /// <summary>
    /// Registers this NPC as the player's recall point when a recall nano is equipped. Three nano
    /// slots are scanned; a positive slot value indexes the nano bank for a skill ID, and that ID's
    /// skill-table row gives the type. Example: slots {0, 12, 7} skip slot 0 and look up
    /// aNanoBank[12] first. The menu always closes at the end.
    /// </summary>
    void StartRXCom()
    {
        cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.RecallMarker);

        GameObject OnwnAvatar = GameObject.FindGameObjectWithTag("Player");
        if (OnwnAvatar != null)
        {
            cnOwnAvatarStatus pStatus = OnwnAvatar.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;

			bool bnab = false;
			for (int i = 0; i < 3; ++i)
			{
				if (pStatus.iNanoSlot[i] > 0)
				{
					int id = pStatus.aNanoBank[pStatus.iNanoSlot[i]].iSkillID;

                    cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
					getevent[0] = (int)TableContainer.TableObject.SkillTable;
					getevent[1] = 0;
					getevent[2] = id;
					cnEvent.SendEvent(getevent);

                    SkillElement pList = (SkillElement)getevent[0];

                    Logger.Log("Recall Point: " + id + " " + pList.m_iSkillType);
                    if (pList.m_iSkillType == (int)eSkillType.eST_Recall || pList.m_iSkillType == (int)eSkillType.eST_Recall_Group)
                    {
						bnab = true;
						break;
					}
                }
            }
			
			if(bnab)
			{
                // Nothing is sent when this NPC is already the registered point. Otherwise a
                // confirmation is shown, the NPC's marker effect is destroyed with a success
                // sound, and the registration packet goes out.
                if(pStatus != null && pStatus.iRXCom != iID)
                {
                    cnGUINanocom.SendMessageBox(gameObject, 0, "Recall Point registered! Use your Recall Nano to return to this point.", (int)cnNanoMessage.NanoComType.eBtn_RecallPoint, OnwnAvatar, "", "");
					NpcMoveController npc = pTarget.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
                    // effect 지우기
					if(npc.pEffectGameIcon != null)
                    {
						Destroy(npc.pEffectGameIcon);
						npc.pEffectGameIcon = null;
						SoundUtil.Playsound("Action_Sucess");
					}
					
					sP_CL2FE_REQ_REGIST_RXCOM p;
					p = new sP_CL2FE_REQ_REGIST_RXCOM();
					p.iNPCID = iID;
					cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_REGIST_RXCOM)), (int)csDefines.P_CL2FE_REQ_REGIST_RXCOM, p);
                    Logger.Log("sP_CL2FE_REQ_REGIST_RXCOM" + iID);
				}
            }
            else
            {
                // Without a recall nano, a failure message is shown and nothing is sent.
                cnGUINanocom.SendMessageBox(gameObject, 0, "Unable to register. No Recall Nano Equipped.", (int)cnNanoMessage.NanoComType.eBtn_RecallPoint, OnwnAvatar, "", "");
            }
		}
        EndMode();
    }

    /// <summary>
    /// Opens guide selection or an upsell screen. The time-machine button sends accounts with
    /// payment flag 0 to upsell mode with 4, and stops there. Otherwise guide mode gets
    /// eGuideType.None for Sappo NPCs, or the type's offset from Character_Selection plus one:
    /// Character_Selection gives 1, and the next type gives 2.
    /// </summary>
    void StartGuideChange(int iType,int iButIndex)
    {
        cnEvent sendevent;
        if (iButIndex == (int)ButtonType.Npc_TimeMachine)
        {
            if (CnCharSelectionMode.iPaymentFlag == 0)
            {
                sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                cnEvent.SendEvent(sendevent, (int)eGameMode.Upsell);

                sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
                cnEvent.SendEvent(sendevent, 4);
                return;
            }
        }

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        sendevent[0] = (int)eGameMode.Guide;
        cnEvent.SendEvent(sendevent);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
        if (iType == (int)ePCShapeType.Sappo)
            sendevent[0] = (int)eGuideType.None;
        else
            sendevent[0] = iType - (int)ePCShapeType.Character_Selection + 1;
        sendevent[1] = pTarget;
        cnEvent.SendEvent(sendevent);
    }

    /// <summary>
    /// Sends a trade offer from the player to the target, with the player also as requester, then
    /// closes.
    /// </summary>
    void StartTrade()
    {
        if(pTarget == null)
        {
            return;
        }
        cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.InviteTrade);

        sP_CL2FE_REQ_PC_TRADE_OFFER pOffer;
        pOffer = new sP_CL2FE_REQ_PC_TRADE_OFFER();

        Transform OnwnAvatar = UserContainer.GetPlayer();
        Status pOnwnStatus = OnwnAvatar.GetComponent(typeof(Status)) as Status;
        Status status = pTarget.GetComponent(typeof(Status)) as Status;

        pOffer.iID_From = pOnwnStatus.iID;
        pOffer.iID_To = status.iID;
        pOffer.iID_Request = pOnwnStatus.iID;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TRADE_OFFER)), (int)csDefines.P_CL2FE_REQ_PC_TRADE_OFFER, pOffer);

        EndMode();
    }

    /// <summary>
    /// Closes first, then reads the target's ID, which still works because EndMode leaves pTarget
    /// set. Opens the target's store in user-store mode with 1 and that ID.
    /// </summary>
    void StartStore()
    {
        if (pTarget == null)
        {
            return;
        }
        EndMode();

        Status status = pTarget.GetComponent(typeof(Status)) as Status;

        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        cnEvent.SendEvent(sendevent, (int)eGameMode.UserStore);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
        cnEvent.SendEvent(sendevent, 1, status.iID);

    }

    /// <summary>
    /// Sends a group invite to the target's ID, then closes.
    /// </summary>
    void StartGroup()
    {
        if (pTarget == null)
        {
            return;
        }

        cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.InviteGroup);

        sP_CL2FE_REQ_PC_GROUP_INVITE pOffer;
        pOffer = new sP_CL2FE_REQ_PC_GROUP_INVITE();

        Status status = pTarget.GetComponent(typeof(Status)) as Status;

        pOffer.iID_To = status.iID;

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GROUP_INVITE)), (int)csDefines.P_CL2FE_REQ_PC_GROUP_INVITE, pOffer);

        EndMode();
    }

    /// <summary>
    /// Sends a buddy request unless the target's unique ID is already in the buddy list. In that
    /// case it shows an already-added or blocked message, depending on the slot's block flag, and
    /// plays a failure sound instead. Closes either way.
    /// </summary>
    void StartBuddy()
    {
        if (pTarget == null)
        {
            return;
        }

        cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.InviteBuddy);

        sP_CL2FE_REQ_REQUEST_MAKE_BUDDY pOffer;
        pOffer = new sP_CL2FE_REQ_REQUEST_MAKE_BUDDY();

        Transform OnwnAvatar = UserContainer.GetPlayer();

        Status status = pTarget.GetComponent(typeof(Status)) as Status;
        cnAvatarStatus Astatus = pTarget.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

        pOffer.iBuddyID = status.iID;
        pOffer.iBuddyPCUID = status.iUniqueID;

        int iSlot = GetBuddySlotU(status.iUniqueID);
        if (iSlot != -1)
        {
            GameObject WindowManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
            cnBuddySystemManager bManager = WindowManager.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
            // The target's name is used only when the slot's name-check flag is 1; otherwise the
            // message names the player by unique ID.
            string strNames = Astatus.szFirstName + " " + Astatus.szLastName;
            if (bManager.m_sBuddyList[iSlot].iNameCheckFlag != 1)
            {
                strNames = "Player " + bManager.m_sBuddyList[iSlot].iPCUID;
            }

            int icheck = (int)cnMessageCodeTable.Code.ENUM_BUDDY_ERR_ALREADY_ADDED;
            if (bManager.m_sBuddyList[iSlot].bBlocked != 0)
            {
                icheck = (int)cnMessageCodeTable.Code.ENUM_BUDDY_ERR_NOT_PERMITTED_BLOCKED_BUDDY_ADD;
            }

            cnGUINanocom.SendMessageBox(gameObject, 0,
                icheck, (int)cnNanoMessage.NanoComType.eBtn_BuddyDecline,
                null, "", "", new string[] { strNames });
            SoundUtil.Playsound("Action_Failure01");
        }
        else
        {
            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_REQUEST_MAKE_BUDDY)), (int)csDefines.P_CL2FE_REQ_REQUEST_MAKE_BUDDY, pOffer);
        }

        EndMode();
    }

    void StartClub()
    {
        cnSystemMessageManager.SendSystemMessageBox(gameObject, 172, "", "");
    }

	/// <summary>
	/// Scans buddy slots by unique ID, skipping empty slots (ID 0), and returns the block flag of
	/// the first match; false when the player is not listed.
	/// </summary>
	bool IsBlockedU(long iTargetUID)
    {
		GameObject kBuddyWin = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
        cnBuddySystemManager kBuddySys = kBuddyWin.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;

        for (int i = 0; i < (int)cnBuddySystemManager.NumDef.Buddy_Number_Max; ++i)
        {
			if(kBuddySys.m_sBuddyList[i].iPCUID != 0 && iTargetUID == kBuddySys.m_sBuddyList[i].iPCUID)
            {
				return (0 != kBuddySys.m_sBuddyList[i].bBlocked);
			}
		}
		return false;
	}

	/// <summary>
	/// Same scan as IsBlockedU, but keyed by the per-session ID.
	/// </summary>
	bool IsBlocked(int iTargetID)
    {
		GameObject kBuddyWin = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
        cnBuddySystemManager kBuddySys = kBuddyWin.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;

        for (int i = 0; i < (int)cnBuddySystemManager.NumDef.Buddy_Number_Max; ++i)
        {
			if(kBuddySys.m_sBuddyList[i].iID != 0 && iTargetID == kBuddySys.m_sBuddyList[i].iID)
            {
				return (0 != kBuddySys.m_sBuddyList[i].bBlocked);
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the index of the first buddy slot holding this ID, or -1.
	/// </summary>
	int GetBuddySlot(int iTargetID)
    {
		GameObject kBuddyWin = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
        cnBuddySystemManager kBuddySys = kBuddyWin.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;

        for (int i = 0; i < (int)cnBuddySystemManager.NumDef.Buddy_Number_Max; ++i)
        {
			if(kBuddySys.m_sBuddyList[i].iID != 0 && iTargetID == kBuddySys.m_sBuddyList[i].iID)
            {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the index of the first buddy slot holding this unique ID, or -1. StartBuddy and
	/// StartBuddyOut rely on -1 meaning not listed.
	/// </summary>
	int GetBuddySlotU(long iTargetUID)
    {
		GameObject kBuddyWin = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
		cnBuddySystemManager kBuddySys = kBuddyWin.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;

        for (int i = 0; i < (int)cnBuddySystemManager.NumDef.Buddy_Number_Max; ++i)
        {
			if(kBuddySys.m_sBuddyList[i].iPCUID != 0 && iTargetUID == kBuddySys.m_sBuddyList[i].iPCUID)
            {
				return i;
			}
		}
		return -1;
	}

    /// <summary>
    /// Toggles ignore for the target. A blocked buddy is removed; a listed buddy who is not blocked
    /// gets blocked in their slot; anyone not listed is blocked by ID and unique ID. Closes
    /// afterwards.
    /// </summary>
    void StartBuddyOut()
    {
        if (pTarget == null)
        {
            return;
        }

        cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.IgnorePlayer);

        Transform OnwnAvatar = UserContainer.GetPlayer();
        Status pOnwnStatus = OnwnAvatar.GetComponent(typeof(Status)) as Status;
        Status status = pTarget.GetComponent(typeof(Status)) as Status;
			
		if( IsBlockedU(status.iUniqueID) )
		{
			sP_CL2FE_REQ_REMOVE_BUDDY pOffer;
			pOffer = new sP_CL2FE_REQ_REMOVE_BUDDY();

			pOffer.iBuddyPCUID 		= status.iUniqueID;
			pOffer.iBuddySlot	    = (sbyte)GetBuddySlotU( status.iUniqueID );
            // A -1 slot stays negative after the cast, so no removal packet is sent.
            if (pOffer.iBuddySlot >= 0)
            {
                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_REMOVE_BUDDY)), (int)csDefines.P_CL2FE_REQ_REMOVE_BUDDY, pOffer);
            }
			Logger.Log("IsBlockedU");
		} else {
			GameObject kBuddyWin = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
        	cnBuddySystemManager kBuddySys = kBuddyWin.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
		
	        int i = 0;
	        for (; i < (int)cnBuddySystemManager.NumDef.Buddy_Number_Max; ++i)
	        {
				if(kBuddySys.m_sBuddyList[i].iPCUID != 0 && status.iUniqueID == kBuddySys.m_sBuddyList[i].iPCUID)
	            {
					break;
				}
			}
			
			// The loop leaves i at Buddy_Number_Max when no slot matched.
			if( i < (int)cnBuddySystemManager.NumDef.Buddy_Number_Max )
			{
	        	sP_CL2FE_REQ_SET_BUDDY_BLOCK pOffer;
				pOffer = new sP_CL2FE_REQ_SET_BUDDY_BLOCK();

				pOffer.iBuddyPCUID 		= status.iUniqueID;
				pOffer.iBuddySlot	    = (sbyte)i;

                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_SET_BUDDY_BLOCK)), (int)csDefines.P_CL2FE_REQ_SET_BUDDY_BLOCK, pOffer);
			}
			else
			{
			    sP_CL2FE_REQ_SET_PC_BLOCK pOffer;
				pOffer = new sP_CL2FE_REQ_SET_PC_BLOCK();

				pOffer.iBlock_ID		= status.iID;
				pOffer.iBlock_PCUID		= status.iUniqueID;

                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_SET_PC_BLOCK)), (int)csDefines.P_CL2FE_REQ_SET_PC_BLOCK, pOffer);
			}
		}

        EndMode();
    }

    /// <summary>
    /// Controls are drawn but disabled during a system popup, during the warp countdown, after the
    /// warp request and while a mission request is pending. The skin and depth apply to both
    /// windows.
    /// </summary>
    void OnGUI()
    {
        if (cnSystemMessageManager.IsSysPopUp() || fWarpWaitTime > 0f || bSendFlag == true || bSendPacket == true)
        {            
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }

        GUI.skin = pMenuSkin;
        GUI.depth = 8;
        if (bNpcMode)
        {
            DoNpcWindow();
        }
        else
        {
            DoPcWindow();
        }

    }

    /// <summary>
    /// Fixed-size window centered on the three-quarter line: x is three quarters of the screen
    /// width minus half the 242 width. Example at 1280×720: x = 839 and y = 360 − 169 = 191.
    /// Buttons are 48 high and step by 54 from y 50, so six buttons end at 368, inside the 393
    /// store window.
    /// </summary>
    void DoPcWindow()
    {
        Rect WinRect;
        if( localized.local == eLocal.KOREA )
        {
            WinRect = new Rect(0, 0, 242, 339);
        }
        else if (bUserStore == false)
        {
            WinRect = new Rect(0, 0, 242, 339);
        }
		else
		{
			WinRect = new Rect(0, 0, 242, 393);
		}
        WinRect.x = Screen.width * 3 / 4 - 121;
        WinRect.y = (Screen.height / 2) - 169;	//128 + 41

        int count = 0;
        GUI.BeginGroup(WinRect, GUI.skin.box);
		
        Rect TargetNameWin = new Rect(15, 10, 190, 40);        
        GUI.Label(TargetNameWin, strName);
		
        Rect CloseButton = new Rect(204, 1, 32, 32);
        if (GUI.Button(CloseButton, "", GUI.skin.GetStyle("CloseButton")))
        {
            SoundUtil.ButtonSound();
            EndMode();
        }

        foreach (IconString icon in ButtonArray)
        {
            Rect PcRect = new Rect(0, 0, 212, 48);
            PcRect.x = 15;
            PcRect.y = 50 + 54 * count++;
            // The button's type picks both its icon from pButtonTex and its action below.
            if (GUI.Button(PcRect, new GUIContent(icon.IconName, pButtonTex[icon.IconIndex])))
            {
                // usr 버튼에 대한..
                SoundUtil.ButtonSound();

                switch (icon.IconIndex)
                {
                    case (int)ButtonType.User_Trade:
                        StartTrade();
                        break;
                    case (int)ButtonType.User_Group:
                        StartGroup();
                        break;
                    case (int)ButtonType.User_Buddy:
                        StartBuddy();
                        break;
                    case (int)ButtonType.User_Club:
                        StartClub();
                        break;
                    case (int)ButtonType.User_BuddyOut:
                        StartBuddyOut();
                        break;
                    case (int)ButtonType.User_Store:
                        StartStore();
                        break;
                    case (int)ButtonType.Npc_Exit:
                        SoundUtil.ButtonSound();
                        EndMode();                        
                        break;
                    default: break;
                }
            }
        }

        GUI.EndGroup();
    }
    /// <summary>
    /// Draws the black bars, status text and either the mission layout or a plain button window,
    /// then the name, close button and service buttons.
    /// </summary>
    void DoNpcWindow()
    {
        #region 상하 검은바
        //제일 깔려있는 배경
        
        Rect BGRect1 = new Rect(0, 0, Screen.width, 0.15673982f * Screen.height);
        // Each bar is 0.15673982 of the screen height, so at 720 pixels about 112.9 pixels at the
        // top and at the bottom.
        GUI.DrawTexture(BGRect1, BlackTextue);

        Rect BGRect2 = new Rect(0, Screen.height - (0.15673982f * Screen.height), Screen.width, 0.15673982f * Screen.height);
        GUI.DrawTexture(BGRect2, BlackTextue);

        foreach (IconString icon in ButtonArray)
        {
            switch (icon.IconIndex)
            {
                case (int)ButtonType.Npc_Ep:
                    // For race-start NPCs, a red warning appears across the top bar when the
                    // player has no empty inventory slot. The check is repeated on every GUI call.
                    if (iNpctype == (int)ePCShapeType.Racing_Start)
                    {
                        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEmptySlotNums);
                        cnEvent.SendEvent(sendevent, 1, 0);

                        int iEmptySlot = (int)sendevent[0];
                        if (iEmptySlot == 0)
                        {
                            Color oldColor = GUI.color;
                            GUI.color = new Color(1f, 0f, 0f);
                            Rect FullRect = new Rect((Screen.width - 400f) / 2f, 0.15673982f * Screen.height / 2f, 400f, 30f);
                            GUI.Label(FullRect, TextManager.GetStr("YOUR INVENTORY IS FULL. YOU WILL BE UNABLE TO ACCEPT ANY ITEM REWARDS."), pMenuSkin.GetStyle("BigFont16"));
                            GUI.color = oldColor;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        // Drawn over the top bar, after the inventory warning, whenever it is set.
        if (TopString.Length > 0)
        {
            Rect DLabel = new Rect(0, 0, Screen.width, 0.15673982f * Screen.height);
            GUI.Label(DLabel, TopString, GUI.skin.GetStyle("BigFont16"));
        }
        #endregion

        #region 버튼 UI
        Rect WinRect = new Rect(0, 0, 1000, 1000);

		// Mission layout: at most four mission rows fit, and completions take priority. Height is
		// a 50-pixel header, plus 25 and 32 per row for each non-empty section, plus a footer of
		// 131 for two or more buttons or 76 for one. Example: 1 completion, 5 offers and 3 buttons
		// give 1 and 3 rows and 50+57+121+131 = 359.
		if( bQuest )
		{
			WinRect.width = 332f;
			WinRect.height = 50f;
			
			// Example: six completions show four rows and leave no start rows.
			int iCompleteCount = Mathf.Min( 4, CompleteTaskList.Count );
			int iStartCount = Mathf.Min( 4 - iCompleteCount, StartTaskList.Count );
			
			if(iStartCount > 0)
			{
				WinRect.height += 25f;
				WinRect.height += iStartCount * 32;
						
			}
			
			if(iCompleteCount > 0)
			{
				WinRect.height += 25f;
				WinRect.height += iCompleteCount * 32;
			}

            if (ButtonArray.Count > 1)
                WinRect.height += 131f;
            else
                WinRect.height += 76f;
			
			// The window is centered on the three-quarter line horizontally and on the middle of
			// the screen vertically.
			WinRect.x = Screen.width * 3 / 4 - WinRect.width / 2f;
            WinRect.y = Screen.height / 2 - WinRect.height / 2f;
			GUI.BeginGroup(WinRect);
			
			Rect pMissionTopWin = new Rect(0, 0, 332f, 50f);
			GUI.Label(pMissionTopWin, "", GUI.skin.GetStyle("M_Top"));
			
			float yPos = 50f;
			if(iCompleteCount > 0)
			{
				Rect OptionWin = new Rect(0, yPos, 332f, 20 + 32 * iCompleteCount + 5);
				GUI.Label(OptionWin, "", GUI.skin.GetStyle("mission_body"));
				
				Rect OptionWin2 = new Rect(0f, yPos, 328f, 20);
				GUI.Label(OptionWin2, TextManager.GetStr("Active missions") + ":", GUI.skin.GetStyle("Sel_bar"));
				
				yPos += 20f;
				
				for(int i = 0; i < iCompleteCount; ++i)
				{
					MissionText textMission = (MissionText)CompleteTaskList[i];
                    Rect CombatButton = new Rect(7, yPos + 5f + (i * 32), 312, 27);
                    if (GUI.Button(CombatButton, new GUIContent(" " + textMission.MissionString, textMission.MissionIcon), GUI.skin.GetStyle("m_button")))
                    {
						// During a tutorial mouse lock the press is ignored and the loop moves on.
						if(cntutorialscript.IsLock(cntutorialscript.eLock.Mouse))
							continue;
                        SoundUtil.ButtonSound();

						int iAskItemID = 0;
						// Expansion value 1 reads m_iKorSuccRewardID; other values read
						// m_iSUReward.
						if(localized.LevelExpansion == (eLevelExpansion)1)
						{
							iAskItemID = textMission.Mission.m_iKorSuccRewardID;
						}
						else
						{
							iAskItemID = textMission.Mission.m_iSUReward;
						}
						
						// A mission with a reward item opens the journal's reward view. One
						// without is completed directly through the mission manager, with
						// bSendPacket set so that the success reply rebuilds the lists.
						if(iAskItemID > 0)
						{
                            cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                            sendevent[0] = (int)eGameMode.MissionSystem;
                            cnEvent.SendEvent(sendevent);

                            sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
							sendevent[0] = (int)eGameMode.MissionSystem;
							sendevent[1] = eJournalMode.eJM_Reward;
							sendevent[2] = textMission.Mission;
							sendevent[3] = pTarget;
							cnEvent.SendEvent(sendevent);
						}
						else
						{
							bSendPacket = true;
							
							cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.SendComplete);
							sendevent[0] = textMission.Mission.m_iHTaskID;
							sendevent[1] = textMission.Mission.m_iHTerminatorNPCID;
							cnEvent.SendEvent(sendevent);
						}
                    }
				}
				yPos += 32 * iCompleteCount + 5;
			}
			
			if(iStartCount > 0)
			{
				Rect OptionWin = new Rect(0, yPos, 332f, 20 + 32 * iStartCount + 5);
				GUI.Label(OptionWin, "", GUI.skin.GetStyle("mission_body"));
				
				Rect OptionWin2 = new Rect(0, yPos, 328f, 20);
				GUI.Label(OptionWin2, TextManager.GetStr("Available missions") + ":", GUI.skin.GetStyle("Sel_bar"));
				
				yPos += 20f;
                for (int i = 0; i < iStartCount; ++i)
				{
					MissionText textMission = (MissionText)StartTaskList[i];
                    Rect CombatButton = new Rect(7, yPos + 5f + (i * 32), 312, 27);
                    // Offers open the journal in allow mode with the mission and the NPC.
                    if (GUI.Button(CombatButton, new GUIContent(" " + textMission.MissionString, textMission.MissionIcon), GUI.skin.GetStyle("m_button")))
                    {
						if(cntutorialscript.IsLock(cntutorialscript.eLock.Mouse))
							continue;
						
                        SoundUtil.ButtonSound();
						
                        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                        sendevent[0] = (int)eGameMode.MissionSystem;
                        cnEvent.SendEvent(sendevent);

                        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
                        sendevent[0] = (int)eGameMode.MissionSystem;
                        sendevent[1] = eJournalMode.eJM_Allow;
						sendevent[2] = textMission.Mission;
						sendevent[3] = pTarget;
						cnEvent.SendEvent(sendevent);
                    }
				}
				yPos += 32 * iStartCount + 5;
			}
			
			// The footer style matches the height reserved for it earlier.
			if(ButtonArray.Count > 1)
			{
				Rect OptionWin = new Rect(0, yPos, 332f, 131f);
				GUI.Label(OptionWin, "", GUI.skin.GetStyle("M_Bottom_Func"));
			}
			else
			{
				Rect OptionWin = new Rect(0, yPos, 332f, 76f);
				GUI.Label(OptionWin, "", GUI.skin.GetStyle("M_Bottom"));				
			}
		}
		else if (ButtonArray.Count > 2)
        {
            // Without missions, window height follows the button count: 228 for three or more, 171
            // for two, 114 for one. Each is centered vertically by half its height.
            WinRect = new Rect(0, 0, 242, 228f);
            WinRect.x = Screen.width * 3 / 4 - 121;
            WinRect.y = Screen.height / 2 - 114f;
            GUI.BeginGroup(WinRect, GUI.skin.GetStyle("multi_win"));
        }
        else if (ButtonArray.Count > 1)
        {
            WinRect = new Rect(0, 0, 242, 171f);
            WinRect.x = Screen.width * 3 / 4 - 121;
            WinRect.y = Screen.height / 2 - 85;
            GUI.BeginGroup(WinRect, GUI.skin.GetStyle("multi_win"));
        }
        else // 버튼이 하나.. 
        {
            WinRect = new Rect(0, 0, 242, 114f);
            WinRect.x = Screen.width * 3 / 4 - 121;
            WinRect.y = Screen.height / 2 - 57;
            GUI.BeginGroup(WinRect, GUI.skin.GetStyle("single_win"));
        }
		

		
		
        // The name label and close button are sized from whichever window width was chosen.
        Rect TargetNameWin = new Rect(15, 10, WinRect.width - 55, 40);
        GUI.Label(TargetNameWin, strName);

        Rect CloseButton = new Rect(WinRect.width - 36, 0.5f, 32, 32);
        if (GUI.Button(CloseButton, "", GUI.skin.GetStyle("CloseButton")))
        {
			if(!cntutorialscript.IsLock(cntutorialscript.eLock.Mouse))
			{
				SoundUtil.ButtonSound();
            	EndMode();
			}
        }

        int count = 0;
        foreach (IconString icon in ButtonArray)
        {
            Rect ButtonRect = new Rect(0, 0, 212, 48);
            ButtonRect.x = (WinRect.width - 212) / 2f;
            // Buttons are stacked upward from the window's bottom edge, 54 apart, leaving 10
            // below. Example: three buttons in the 228 window sit at y 56, 110 and 164, the last
            // ending at 212.
            ButtonRect.y = WinRect.height - (ButtonArray.Count * 54) + count * 54f - 10;
            count++;

			bool bPress = false;
			if(icon.IconIndex == (int)ButtonType.Npc_Exit)
            	bPress = GUI.Button(ButtonRect, new GUIContent(icon.IconName, pButtonTex[icon.IconIndex]), pMenuSkin.GetStyle("CancelButton"));
			else
            	bPress = GUI.Button(ButtonRect, new GUIContent(icon.IconName, pButtonTex[icon.IconIndex]));

			// 튜토리얼 iLock가 Mouse면 안받는다.
            if( bPress && !cntutorialscript.IsLock(cntutorialscript.eLock.Mouse) )
            {
                // Presses during a tutorial mouse lock are ignored.
                SoundUtil.ButtonSound();

                switch (icon.IconIndex)
                {
                    case (int)ButtonType.Npc_Vendor:
                        // Npc_Vendor falls back to the nano station when no vendor row was found.
                        if (bVendor)
                        {
                            StartVendor();
                        }
                        else
						{
                            StartNanoMachine(iNpctype);
						}
                        break;
                    case (int)ButtonType.Npc_NanoTune:
                        StartNanoMachine(iNpctype);
                        break;
                    case (int)ButtonType.Npc_Bank:
                        StartBank();
                        break;
                    case (int)ButtonType.Npc_Mission:
                        break;

                    // Warp NPC types start a warp; other types holding this button open transport
                    // mode.
                    case (int)ButtonType.Npc_Warp:
                        if (iNpctype == (int)ePCShapeType.Warp || iNpctype == (int)ePCShapeType.Warp2)
                        {
                            StartWarp();
                        }
                        else
                        {
                            StartTransport();
                        }
                        break;
                    case (int)ButtonType.Npc_Monkey:
					case (int)ButtonType.Npc_Scamp:
                        StartTransport();
                        break;

                    case (int)ButtonType.Npc_Club:
                        break;
                    case (int)ButtonType.Npc_Auction:
                        break;

                    // One button type serves three NPC kinds: race start, checkpoint end and
                    // recall-point registration.
                    case (int)ButtonType.Npc_Ep:
                        if (iNpctype == (int)ePCShapeType.Racing_Start)
                        {
                            StartSECom();
                        }
                        else if (iNpctype == (int)ePCShapeType.Checkpoint)
                        {
                            StartEECom();
                        }
                        else if (iNpctype == (int)ePCShapeType.AG_Com)
                        {
                            StartRXCom();
                        }                        
						
                        break;
                    case (int)ButtonType.Npc_Guide:
                    // Both buttons share StartGuideChange, which uses the button type to decide on
                    // the upsell check.
                    case (int)ButtonType.Npc_TimeMachine:
                        StartGuideChange(iNpctype, icon.IconIndex);
                        break;

                    case (int)ButtonType.Npc_Rank:
                        StartRank();
                        break;

                    case (int)ButtonType.Npc_Combi: StartCombi(); break;
                    case (int)ButtonType.Npc_CombiRule: StartCombiRule(); break;
                    case (int)ButtonType.Npc_Enchant: StartEnchant(); break;
                    case (int)ButtonType.Npc_Rule:
                        SoundUtil.ButtonSound();
                        StartRule();
                        break;

                    case (int)ButtonType.Npc_Exit:
                        SoundUtil.ButtonSound();
                        EndMode();
                        break;
                    default: break;

                }

            }
        }

        GUI.EndGroup();
        #endregion
    }
    /// <summary>
    /// Opens combine mode and sends it a mode event with no arguments after the mode number.
    /// </summary>
    void StartCombi()
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        cnEvent.SendEvent(sendevent, (int)eGameMode.Combi);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
        sendevent[0] = (int)eGameMode.Combi;
        cnEvent.SendEvent(sendevent);
    }
    /// <summary>
    /// Opens combine mode, then calls its InitCombiRuleMode function.
    /// </summary>
    void StartCombiRule()
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        cnEvent.SendEvent(sendevent, (int)eGameMode.Combi);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnCombiMode.FuncType.InitCombiRuleMode);
        sendevent[0] = (int)eGameMode.Combi;
        cnEvent.SendEvent(sendevent);
    }
    /// <summary>
    /// Opens enchant mode and sends it a mode event with no arguments after the mode number.
    /// </summary>
    void StartEnchant()
    {
        cnEvent sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        cnEvent.SendEvent(sendevent, (int)eGameMode.Enchant);

        sendevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
        sendevent[0] = (int)eGameMode.Enchant;
        cnEvent.SendEvent(sendevent);
    }
}
