/*
 * Drives a mission journal screen drawn with Unity's immediate-mode GUI. It offers missions, takes
 * reward picks when a mission is completed, and lists active and completed missions. Other
 * managers reach it through ReceiveEvent, which dispatches to InitMode to open the screen or to
 * ReceivePacket for server replies. InitMode loads the tables, picks the shown mission with
 * SetCurrentMission, and loads and buckets the list through SetActiveMode and SetActive. Each
 * frame OnGUI draws the detail pane, the list and an item popup. Accept, complete and delete set a
 * pending flag through Send until a matching reply clears it, and EndMode or EndModeToTarget leave
 * the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class cnMissionJournal : MonoBehaviour
{
    /// <summary>
    /// Row buckets filled by SortMission, one per mission type. They are cleared and rebuilt on
    /// every reload, so the same three lists hold active missions on the active tab and completed
    /// missions on the completed tab. Missions whose type is none of the three are left out of
    /// every bucket.
    /// </summary>
    private ArrayList GuideArray = new ArrayList();
    private ArrayList NanoArray = new ArrayList();
    private ArrayList NormalArray = new ArrayList();
    /// <summary>
    /// The ordinal of each entry is an index into arrayCallFunc, and Max sizes that array. Adding a
    /// handler therefore means adding a name before Max and filling the new slot in Awake.
    /// </summary>
    public enum FuncType
    {
        InitMode,
        ReceivePacket,
        Max,
    };
    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Handler table with one slot per FuncType. Awake fills both slots and ReceiveEvent calls
    /// through it by index.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)(FuncType.Max)];

    /// <summary>
    /// Header icons for the list sections. The code reads index 4 for the default guide header, 5
    /// for nano, 6 for world, and iGuide - 1 for a player with a guide value, so the inspector
    /// array needs at least seven entries.
    /// </summary>
    public Texture[] pMissionIcon;
    /// <summary>
    /// Banner drawn at the top of the detail pane. Guide missions pick an entry from their required
    /// guide value, and fixed entries 5 and 6 serve the other types, so at least seven textures are
    /// needed.
    /// </summary>
    public Texture[] GuideBannerTex;
    public Texture SkillIconBack;

    /// <summary>
    /// Remaining time of the slide animation. While bSlideFlag is true, Update counts it down and
    /// derives the angle and scale from it, and OnGUI applies that transform before the window
    /// group is opened.
    /// </summary>
    float fSlideTime;
    bool bSlideFlag;
    /// <summary>
    /// Size of the completed list after the last sort, checked by SortCompleteMissionArrayList to
    /// skip sorting when the size has not changed.
    /// </summary>
    int sortedCompleteMissionCount = 0;

    public bool bAcceptMode;
    public GUISkin pMenuSkin;
    public GUISkin pMenuRSkin;

    /// <summary>
    /// Mission shown in the detail pane. When it is null, DoWindowLeft draws only the empty-state
    /// box, and no reward, NPC or nano data is shown.
    /// </summary>
    MissionElement currentMission;
    /// <summary>
    /// Last task of the shown mission's chain. Its reward columns choose the row of the reward
    /// table that currentReward points at.
    /// </summary>
    MissionElement finalMission;
    /// <summary>
    /// Reward row for the shown mission. SetCurrentMission clears it first and sets it only when
    /// the mission's task node is found, and SetPopupItem returns early while it is null.
    /// </summary>
    RewardElement currentReward;
    NpcTableElement MissionNpc;
    NpcTableScript NpcTable;
    MessageTableScript sysMessage;

    public Texture TarosIcon;
    public Texture FMIcon;

    /// <summary>
    /// Full-screen backdrop loaded on the first InitMode and reused on later openings until
    /// FreeAssets drops the reference.
    /// </summary>
    Texture backFillImage;
    /// <summary>
    /// Display names for the four slots of each reward box, written by GetItemIcon through its ref
    /// parameter. The drawing code splits each one on a line break into a name line and a second
    /// line.
    /// </summary>
    string[] RewardItemNames1 = new string[4];
    string[] RewardItemNames2 = new string[4];
    string NanoName;
    string NanoAttrib;
    string NanoDescription;
    /// <summary>
    /// NPC transform passed as the optional third InitMode argument. When it is set, leaving the
    /// journal returns to NPC icon mode for that NPC instead of changing the game mode.
    /// </summary>
    Transform pTarget;
    /// <summary>
    /// Decides what the screen shows: offer (eJM_Allow), reward claim (eJM_Reward), active list or
    /// completed list. SetActive switches only between the two list modes and never leaves offer or
    /// reward mode.
    /// </summary>
    public eJournalMode CurrentMode;
    MissionTableScript missionTableScript;
    /// <summary>
    /// Per-slot picks for the two reward boxes. InitMode clears them, the reward toggles set them,
    /// CheckRewards counts them, and CheckComplete packs them into bit masks for the end request.
    /// </summary>
    bool[] bReward1 = new bool[4];
    bool[] bReward2 = new bool[4];

    /// <summary>
    /// Only the width and height are used directly. OnGUI recomputes x and y every frame to centre
    /// the window, and the other layout rects are relative to that window group.
    /// </summary>
    public Rect WindowRect;
    public Rect LeftBox;
    public Rect RightBox;
    public Rect rectStatusLabel;
    Rect rectOneLabel;
    Rect rectGroupLabel;
    Rect rectDefenseLabel;

    /// <summary>
    /// Cursor lock state saved by InitMode and written back on every exit path, so the journal can
    /// unlock the cursor while it is open.
    /// </summary>
    bool bCursor;
    /// <summary>
    /// Tab flags. After SetActiveMode, exactly one of the two is true, with index 0 for the active
    /// tab and 1 for the completed tab, and iSelectTab holds the same index.
    /// </summary>
    bool[] bActiveMode = new bool[2];
    int iSelectTab;
    public string OwnName;
    /// <summary>
    /// True while a start, end or stop request waits for its reply. Only Send changes it. While it
    /// is true, keyboard handling is skipped and both panes draw disabled.
    /// </summary>
    bool bSendPacket;

    /// <summary>
    /// Texts from the journal table row, chosen by CurrentMode in SetCurrentMission. Description is
    /// the summary or details text, and TaskDescription is the body of the detail or notes scroll
    /// area.
    /// </summary>
    string Description;
    string TaskDescription;
    string MissionName;
    string MissionDifficulty;
    string NpcAJalvelorName;
    /// <summary>
    /// Node the mission manager reports as the selected mission. It is refreshed from the manager,
    /// so it can differ from currentMission. Progress text and the "make current" button depend on
    /// whether the two match.
    /// </summary>
    cnMissionNode SelectMission;
    /// <summary>
    /// One scroll position shared by the notes, details and summary areas, so switching missions
    /// keeps the previous offset.
    /// </summary>
    Vector2 vSubScrollPos;
    cnOwnAvatarStatus ownStatus;

    /// <summary>
    /// Offset added to every detail-pane rect in offer and reward modes, so one set of inspector
    /// rects serves both the list layout and the offer layout.
    /// </summary>
    public Vector2 offerskipvec;
    public Rect rectactivedlg;
    public Rect rectactivebarrer;
    public Rect rectofferdlg;
    public Rect rectofferbarrer;
    public Rect rectenddlg;
    public Rect rectmissionbar;
    public Rect rectmissionname;
    public Rect rectmissionlavel;
    public Rect rectNpcBox;
    public Rect rectNpcName;
    public Rect rectNpcPos;
    public Rect rectmissionDet;
    public Rect rectmissionsub;
    public Rect rectrewards;
    public Rect rectrewardswin;
    public Rect rectrewarscrollbox;
    public Rect rectdelMissionBut;
    public Rect rectMakeCurBut;
    public Rect rectmynote;
    public Rect rectnotesub;
    public Rect rectendreward;
    public Rect rectendrewardwin;
    public Rect rectoffrewarwin;

    /// <summary>
    /// True while the item detail popup is open. OnGUI then disables both panes, and Space or
    /// Escape closes only the popup.
    /// </summary>
    bool bPopMenu;

    /// <summary>
    /// The three popup panels: the reward item, the item currently equipped in that slot, and a
    /// backup item. A panel whose Icon is null is skipped when the popup is laid out and drawn.
    /// </summary>
    cnItemDisplayInfo rewardItem = new cnItemDisplayInfo();
    cnItemDisplayInfo equipItem = new cnItemDisplayInfo();
    cnItemDisplayInfo backupItem = new cnItemDisplayInfo();

    public Texture PopupBackTexture;
    public Texture PopupSmallBack;
    public Texture equipTexture;
    public Rect ItemPopRect;
    public Rect ItemPopRectSmall;
    public Rect exitButtonRect;
    public Rect TitleRect;
    public Rect IconRect;
    public Rect NameRect;
    public Rect DescriptRect;
    public Rect InfoRect;

    /// <summary>
    /// Packet type numbers. ReceivePacket compares GetPacketType against the reply ids, and the two
    /// request ids are passed to SendPacket as the outgoing type.
    /// </summary>
    const int REP_PC_TASK_START_SUCC = 822083612;
    const int REP_PC_TASK_START_FAIL = 822083613;
    const int REP_PC_TASK_END_SUCC = 822083614;
    const int REP_PC_TASK_END_FAIL = 822083615;
    const int REP_PC_TASK_STOP_SUCC = 822083629;
    const int REP_PC_TASK_STOP_FAIL = 822083630;
    const int REQ_PC_TASK_END = 318767116;
    const int REQ_PC_TASK_STOP = 318767122;

    /// <summary>
    /// Renames the GameObject to OwnName, then registers InitMode and ReceivePacket in the handler
    /// table so ReceiveEvent can dispatch to them.
    /// </summary>
    void Awake()
    {
        transform.name = OwnName;
        arrayCallFunc[(int)FuncType.InitMode] = new ManagerFunc(InitMode);
        arrayCallFunc[(int)FuncType.ReceivePacket] = new ManagerFunc(ReceivePacket);
    }

    void Update()
    {
        // Keys are ignored while a request is pending, during the slide animation, or while a
        // system popup is open. Space closes the journal only when the state machine reports 1.
        // Escape closes it in any state. If an item popup is open, either key closes only the
        // popup.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Space) || ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
        {
            if (!bSendPacket && !bSlideFlag && !cnSystemMessageManager.IsSysPopUp())
            {
                if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Space))
                {

                    cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame,
                                             (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);

                    cnEvent.SendEvent(ev);

                    if (ev.iReturn == 1)
                    {
                        if (bPopMenu)
                        {
                            bPopMenu = false;
                        }
                        else
                        {
                            EndMode();
                        }
                    }
                }
                else
                {
                    if (bPopMenu)
                    {
                        bPopMenu = false;
                    }
                    else
                    {
                        EndMode();
                    }
                }
            }
        }

        if (bSlideFlag)
        {
            fSlideTime -= Time.deltaTime;
            if (fSlideTime < 0)
            {
                bSlideFlag = false;
            }
            // fSlideTime counts down. The angle is two turns per second of remaining time, and the
            // scale grows by 2 per second around the screen centre.
            fAngle = fSlideTime * 360 * 2;
            fScale += Time.deltaTime * 2;
            // The pivot is recomputed every frame of the animation, so it follows the current
            // screen size.
            SlidePivot.x = Screen.width / 2;
            SlidePivot.y = Screen.height / 2;
        }

        // The mouse wheel scrolls the mission list 75 pixels per notch, clamped to one notch per
        // frame.
        pointScroll.y -= Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1f, 1f) * 75f;
    }

    public void ReceiveEvent(cnEvent myevent)
    {
        // ElementFuncNumber indexes the FuncType table, so only InitMode (0) and ReceivePacket (1)
        // are valid.
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }
    /// <summary>
    /// Clears both tab flags, sets the one for idx, and then calls SetActive(false). For example,
    /// in ActiveMission mode, SetActiveMode(1) derives CompletedMission, which differs from
    /// CurrentMode, so CurrentMode switches and the completed list loads. If the derived mode
    /// equals CurrentMode, nothing is reloaded.
    /// </summary>
    void SetActiveMode(int idx)
    {
        for (int i = 0; i < 2; i++)
        {
            bActiveMode[i] = false;
        }
        bActiveMode[idx] = true;
        iSelectTab = idx;
        SetActive(false);
    }

    /// <summary>
    /// Slot 0 of the event holds the socket data. Packet types not listed in the switch fall
    /// through without any effect.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent)
    {
        csSocketData csPacket = (csSocketData)myEvent[0];
        int iPacketId = (int)csPacket.GetPacketType();

        switch (iPacketId)
        {
            case REP_PC_TASK_START_SUCC:
                {
                    sP_FE2CL_REP_PC_TASK_START_SUCC p =
                        csPacket.GetStructT<sP_FE2CL_REP_PC_TASK_START_SUCC>(0);
                    // Replies for any other task number are dropped, so an old reply cannot close
                    // the journal for a different request. The input lock stays on until the
                    // matching reply arrives.
                    if (p.iTaskNum != iSendTaskID)
                        return;
                    // The pending flag is cleared before leaving. If the tutorial lock makes
                    // EndModeToTarget return early, the journal stays open but accepts input
                    // again.
                    Send(false, 0);
                    EndModeToTarget();
                }
                break;

            case REP_PC_TASK_START_FAIL:
                {
                    sP_FE2CL_REP_PC_TASK_START_FAIL p =
                        csPacket.GetStructT<sP_FE2CL_REP_PC_TASK_START_FAIL>(0);
                    if (p.iTaskNum != iSendTaskID)
                        return;
                    // The failure box is shown only while a request is still pending. The box's
                    // callback is named EndModeToTarget, so closing it leaves the journal.
                    if (bSendPacket)
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 158, "EndModeToTarget", "", null);
                    }
                }
                break;

            case REP_PC_TASK_END_SUCC:
                {
                    sP_FE2CL_REP_PC_TASK_END_SUCC p =
                        csPacket.GetStructT<sP_FE2CL_REP_PC_TASK_END_SUCC>(0);
                    if (p.iTaskNum != iSendTaskID)
                        return;
                    // Same order as the start reply: unlock first, then leave toward the NPC or
                    // the game mode.
                    Send(false, 0);
                    EndModeToTarget();
                }
                break;

            case REP_PC_TASK_END_FAIL:
                {
                    sP_FE2CL_REP_PC_TASK_END_FAIL p =
                        csPacket.GetStructT<sP_FE2CL_REP_PC_TASK_END_FAIL>(0);
                    if (p.iTaskNum != iSendTaskID)
                        return;
                    // An END failure leaves the journal directly, with no message box, but only
                    // while a request is still pending.
                    if (bSendPacket)
                    {
                        EndModeToTarget();
                    }
                }
                break;

            // Unlike the start and end replies, the stop replies are not matched against
            // iSendTaskID. Any stop reply clears the pending request.
            case REP_PC_TASK_STOP_SUCC:
                {
                    sP_FE2CL_REP_PC_TASK_STOP_SUCC p =
                        csPacket.GetStructT<sP_FE2CL_REP_PC_TASK_STOP_SUCC>(0);
                    Send(false, 0);
                    // Forcing list mode lets SetActive treat the screen as the active list, even
                    // if the stop was sent from another mode.
                    CurrentMode = eJournalMode.eJM_ActiveMission;
                    // If the abandoned task is the one being shown, the view falls back to the
                    // selected or default mission. Otherwise only the selected-mission node is
                    // refreshed.
                    if(currentMission.m_iHTaskID == p.iTaskNum)
                    {
                        SetCurrentMission(null);
                    }
                    else
                    {
                        GetSelectMission();
                    }
                    // SetActiveMode calls SetActive(false), which reloads the list only when the
                    // mode differs. The following SetActive(true) forces the mission list to be
                    // fetched and sorted again after the stop.
                    SetActiveMode(0);
                    SetActive(true);
                }
                break;

            // A stop failure is logged only while a request is pending. The pending flag is
            // cleared on every stop failure, so the journal never stays locked after one.
            case REP_PC_TASK_STOP_FAIL:
                {
                    if (bSendPacket)
                    {
                        Logger.Log("task stop fail");
                    }
                    Send(false, 0);
                }
                break;
        }
    }

    /// <summary>
    /// Fetches the mission, NPC and message tables once. The early return makes repeat calls cheap,
    /// which is why InitMode can call it twice. Each request puts the table id in slot 0 and reads
    /// the table object back from the same slot.
    /// </summary>
    void InitTables()
    {
        if (missionTableScript != null)
            return;

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager,
                                 (int)TableContainer.FuncType.GetTable);

        ev[0] = (int)TableContainer.TableObject.MissionTable;
        cnEvent.SendEvent(ev);
        missionTableScript = (MissionTableScript)ev[0];

        ev = new cnEvent((int)cnEvent.ManagerType.TableManager,
                                 (int)TableContainer.FuncType.GetTable);

        ev[0] = (int)TableContainer.TableObject.NpcTable;
        cnEvent.SendEvent(ev);

        NpcTable = (NpcTableScript)ev[0];

        ev = new cnEvent((int)cnEvent.ManagerType.TableManager,
                         (int)TableContainer.FuncType.GetTable);

        ev[0] = (int)TableContainer.TableObject.MessageTable;
        cnEvent.SendEvent(ev);

        sysMessage = (MessageTableScript)ev[0];
    }

    /// <summary>
    /// Opens the journal. Tables load before SetCurrentMission because it reads them, and
    /// CurrentMode is set first because the description texts depend on it. After the tab is
    /// chosen, SetActive(true) reloads the list. In ActiveMission mode that reload calls
    /// SetCurrentMission(null) again, so the selected or default mission replaces the one passed
    /// in. Completed mode shows the first completed node instead. Only offer and reward modes keep
    /// the passed mission.
    /// </summary>
    void InitMode(cnEvent myevent)
    {
        Transform player = UserContainer.GetPlayer();

        // ownStatus supplies the guide value used to pick the guide section icon. DoWindowRight
        // falls back to the default icon when it is null.
        ownStatus = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;

        if (backFillImage == null)
        {
            backFillImage = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
        }

        // The cursor lock state is saved here and restored on exit by EndMode and EndModeToTarget.
        bCursor = Screen.lockCursor;
        Screen.lockCursor = false;

        InitTables();

        // Reward picks from an earlier opening are cleared so they cannot carry into a new
        // completion request.
        for (int i = 0; i < 4; i++)
        {
            bReward1[i] = false;
            bReward2[i] = false;
        }

        bPopMenu = false;
        // Clears any pending request and task id left from a previous opening, so an old lock
        // cannot block input.
        Send(false, 0);

        pTarget = null;

        InitTables();
        // Slot 0 carries the mode as an eJournalMode value and slot 1 the MissionElement, which
        // may be null to fall back to the selected or default mission.
        CurrentMode = (eJournalMode)myevent[0];

        // myevent carries the mode and mission, with an optional NPC transform third. With a
        // target, closing returns to NPC interaction instead of ending the UI mode.
        SetCurrentMission((MissionElement)myevent[1]);

        if (myevent.GetCount() > 2)
        {
            pTarget = (Transform)myevent[2];
        }

        if (CurrentMode == eJournalMode.eJM_CompletedMission)
        {
            SetActiveMode(1);
        }
        else
        {
            SetActiveMode(0);
        }
        SetActive(true);
    }

    /// <summary>
    /// Drops the cached backdrop reference and asks JalvelorLoader to collect. The next InitMode
    /// loads the backdrop again.
    /// </summary>
    public void FreeAssets()
    {
        if (backFillImage != null)
        {
            backFillImage = null;
        }

        JalvelorLoader.GabageCollect();
    }

    /// <summary>
    /// Used when no mission is passed in. It prefers the mission manager's selected mission.
    /// Otherwise it takes the last entry in the mission list.
    /// </summary>
    void SetDefaultMission()
    {
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetSelectedMission);
        cnEvent.SendEvent(ev);

        if (ev[0] != null)
        {
            cnMissionNode mn = (cnMissionNode)ev[0];
            SelectMission = mn;
            currentMission = mn.GetMe();
            // mn was already dereferenced on the line above, so the else branch cannot be reached
            // with a null mn.
            if (mn != null)
            {
                // For the selected node, the reward comes from the last task of its chain, taken
                // directly from the node rather than looked up by mission id as in the fallback
                // branch.
                finalMission = mn.GetFinalTask().GetMe();
                // The reward id comes from a different column depending on the level expansion
                // setting. Keep this in step with the other two reward lookups.
                if (localized.LevelExpansion == eLevelExpansion.eUse)
                {
                    currentReward = missionTableScript.m_pRewardData[finalMission.m_iKorSuccRewardID];
                }
                else
                {
                    currentReward = missionTableScript.m_pRewardData[finalMission.m_iSUReward];
                }
            }
            else
            {
                Logger.LogError("can not found mission" + currentMission.m_iHMissionID);
            }
        }
        else
        {
            // No mission is selected, so the fallback uses the manager's mission list.
            Logger.Log("default mission set#2");

            ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetMissionList);
            cnEvent.SendEvent(ev);

            ArrayList mission = (ArrayList)ev[0];

            // An empty list leaves currentMission null, because SetCurrentMission cleared it
            // before calling here, so the detail pane shows its empty state.
            if (mission.Count > 0)
            {
                currentMission = ((cnMissionNode)mission[mission.Count - 1]).GetMe();

                // GetCompleteTask takes the mission id in slot 0 and returns the matching task
                // node in the same slot, or null.
                ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetCompleteTask);
                ev[0] = currentMission.m_iHMissionID;
                cnEvent.SendEvent(ev);

                cnMissionNode mn = (cnMissionNode)ev[0];

                if (mn != null)
                {
                    finalMission = mn.GetFinalTask().GetMe();
                    if (localized.LevelExpansion == eLevelExpansion.eUse)
                    {
                        currentReward = missionTableScript.m_pRewardData[finalMission.m_iKorSuccRewardID];
                    }
                    else
                    {
                        currentReward = missionTableScript.m_pRewardData[finalMission.m_iSUReward];
                    }
                }
                else
                {
                    Logger.LogError("can not found mission" + currentMission.m_iHMissionID);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes SelectMission from the mission manager without touching currentMission. It is used
    /// after the selection changes and after a stop reply.
    /// </summary>
    void GetSelectMission()
    {
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetSelectedMission);
        cnEvent.SendEvent(ev);

        if (ev[0] != null)
        {
            cnMissionNode mn = (cnMissionNode)ev[0];
            SelectMission = mn;
        }
        else
        {
            SelectMission = null;
        }
    }

    /// <summary>
    /// Rebuilds every display field for one mission. It refreshes SelectMission, clears the
    /// mission, reward and description, resolves the mission from the argument or
    /// SetDefaultMission, and resets the NPC and nano display. Then it builds the name, difficulty,
    /// texts, location line, reward icons and the nano preview. Each step reads the fields set by
    /// the steps before it, so their order matters.
    /// </summary>
    void SetCurrentMission(MissionElement me)
    {

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetSelectedMission);
        cnEvent.SendEvent(ev);
        if (ev[0] != null)
        {
            cnMissionNode mn1 = (cnMissionNode)ev[0];
            SelectMission = mn1;
        }
        else
        {
            SelectMission = null;
        }

        // These are cleared first, so a mission whose task node cannot be found keeps
        // currentReward null and the reward-icon block below is skipped.
        currentMission = null;
        currentReward = null;
        Description = "";

        if (me != null)
        {
            cnMissionNode mn;
            currentMission = me;

            // The task node for the mission id provides the final task, whose reward columns
            // select the reward row.
            ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetCompleteTask);
            ev[0] = currentMission.m_iHMissionID;
            cnEvent.SendEvent(ev);

            mn = (cnMissionNode)ev[0];
            if (mn != null)
            {
                finalMission = mn.GetFinalTask().GetMe();
                if (localized.LevelExpansion == eLevelExpansion.eUse)
                {
                    currentReward = missionTableScript.m_pRewardData[finalMission.m_iKorSuccRewardID];
                }
                else
                {
                    currentReward = missionTableScript.m_pRewardData[finalMission.m_iSUReward];
                }
            }
            else
            {
                Logger.LogError("can not found mission" + currentMission.m_iHMissionID);
            }

        }
        else
        {
            SetDefaultMission();
        }

        // Reset here so that a mission without a journal NPC or without a nano shows empty slots
        // instead of the previous mission's icon and texts.
        NpcTexture = null;
        MissionNpcName = "";

        NanoTexture = null;
        NanoName = "";
        NanoDescription = "";
        if (currentMission != null)
        {
            switch (currentMission.m_iHMissionType)
            {
                // Mission types 1 to 3 take their prefix from message rows 6 to 8, and the
                // mission's own name is appended below. For example, type 2 gives row 7's text
                // followed by " : " and the name.
                case 1: MissionName = sysMessage.m_pMessageData[6].m_szString; break;
                case 2: MissionName = sysMessage.m_pMessageData[7].m_szString; break;
                case 3: MissionName = sysMessage.m_pMessageData[8].m_szString; break;
            }
            if (localized.LevelExpansion == eLevelExpansion.eUse)
            {
                // For example, a minimum level of 12 with difficulty type 1 gives the "Level"
                // text, " 12", a space, and message row 14.
                MissionDifficulty = TextManager.GetStr("Level") + " " + currentMission.m_iKorStReqLvlMin;
            }
            else
            {
                MissionDifficulty = TextManager.GetStr("Level") + " " + currentMission.m_iCTRReqLvMin;
            }
            switch (currentMission.m_iHDifficultyType)
            {
                case 0: MissionDifficulty += " " + sysMessage.m_pMessageData[13].m_szString; break;
                case 1: MissionDifficulty += " " + sysMessage.m_pMessageData[14].m_szString; break;
                case 2: MissionDifficulty += " " + sysMessage.m_pMessageData[15].m_szString; break;
            }

            MissionName += " : " + missionTableScript.m_pMissionStringData[currentMission.m_iHMissionName].m_pstrNameString;

            // A journal NPC id of 0 or less leaves the NPC portrait and name empty.
            if (currentMission.m_iHJournalNPCID > 0)
            {
                NpcTableElement npc = NpcTable.m_pNpcData[currentMission.m_iHJournalNPCID];
                NpcTexture = AvatarUtil.GetIconTexture(NpcTable.m_pNpcIconData[npc.m_iIcon1]);
                MissionNpcName = NpcTable.m_pNpcStringData[npc.m_iNpcName].m_strName;
            }
            // The texts depend on the mode. Completed mode uses the complete summaries for both
            // texts. Reward mode uses the detailed complete summary and the task description.
            // Offer mode uses the mission description for both. Active mode uses the mission
            // description and the task description. A journal id of 0 skips this block, leaving
            // Description empty.
            if (currentMission.m_iSTJournalIDAdd > 0)
            {
                JournalElement me1 = missionTableScript.m_pJournalData[currentMission.m_iSTJournalIDAdd];
                if (CurrentMode == eJournalMode.eJM_CompletedMission)
                {
                    Description = missionTableScript.m_pMissionStringData[me1.m_iDetaileMissionCompleteSummary].m_pstrNameString;
                    TaskDescription = missionTableScript.m_pMissionStringData[me1.m_iMissionCompleteSummary].m_pstrNameString;
                }
                else
                {
                    if (CurrentMode == eJournalMode.eJM_Reward)
                    {
                        Description = missionTableScript.m_pMissionStringData[me1.m_iDetaileMissionCompleteSummary].m_pstrNameString;
                    }
                    else
                    {
                        Description = missionTableScript.m_pMissionStringData[me1.m_iDetaileMissionDesc].m_pstrNameString;
                    }

                    if (CurrentMode == eJournalMode.eJM_Allow)
                    {
                        TaskDescription = missionTableScript.m_pMissionStringData[me1.m_iDetaileMissionDesc].m_pstrNameString;
                    }
                    else
                    {
                        TaskDescription = missionTableScript.m_pMissionStringData[me1.m_iDetailedTaskDesc].m_pstrNameString;
                    }
                }
            }

            ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetCompleteTask);
            ev[0] = currentMission.m_iHMissionID;
            cnEvent.SendEvent(ev);

            cnMissionNode mn = (cnMissionNode)ev[0];

            if (mn != null)
            {
                // The location line names the NPC of the first child task, the next step in the
                // chain, which is where the player is sent next.
                cnMissionNode next = mn.GetChildByIndex(0);

                // ClientNpcJalvelorName takes an NPC id in slot 0 and returns two strings in slots
                // 0 and 1, joined as "first - second".
                ev = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ClientNpcJalvelorName);

                // The NPC shown is the next task's NPC when it has one, and otherwise the journal
                // NPC. Names containing "unknown" are blanked.
                if (next.GetMe().m_iHNPCID > 0)
                {
                    ev[0] = next.GetMe().m_iHNPCID;
                }
                else
                {
                    ev[0] = currentMission.m_iHJournalNPCID;
                }

                cnEvent.SendEvent(ev);

                NpcAJalvelorName = (string)ev[0];
                NpcAJalvelorName += " - " + (string)ev[1];

                if (NpcAJalvelorName.Contains("unknown")) NpcAJalvelorName = " ";

            }
        }
        if (currentReward != null)
        {
            // GetItemIcon returns null for an id of 0 or less, so empty reward slots get null
            // icons, and the drawing code skips those slots. Both inspector icon arrays need at
            // least four entries.
            for (int i = 0; i < 4; i++)
            {
                pRewardIcon[i] = GetItemIcon(currentReward.m_iMissionRewarItemType[i],
                                             currentReward.m_iMissionRewardItemID[i],
                                             ref RewardItemNames1[i]);

                pSelectRewadIcon[i] = GetItemIcon(currentReward.m_iMissionRewardItemType2[i],
                                                    currentReward.m_iMissionRewardItemID2[i],
                                                    ref RewardItemNames2[i]);
            }

            // Type 2 missions render a nano preview. The object is created once, parked far
            // off-screen at z = -3000, and drawn by cmNano into the journal.
            if (currentMission.m_iHMissionType == 2)
            {
                ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                ev[0] = (int)TableContainer.TableObject.NanoTable;
                cnEvent.SendEvent(ev);

                NanoTableScript nt = (NanoTableScript)ev[0];

                ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
                ev[0] = (int)TableContainer.TableObject.SkillTable;
                cnEvent.SendEvent(ev);

                SkillTableScript skit = (SkillTableScript)ev[0];

                NanoElement ne = nt.m_pNanoData[currentMission.m_iSTNanoID];

                string name = "";
                // This call fills name, and its texture is replaced a few lines below by the icon
                // from the nano table's own icon data.
                NanoTexture = GetItemIcon(19, currentMission.m_iSTNanoID, ref name);

                sNanoInfo nInfo = new sNanoInfo();
                nInfo.iNanoID = currentMission.m_iSTNanoID;


                // The preview object is created once and reused for later missions. Only its nano
                // type and pose are reset.
                if (Nano == null)
                {
                    Nano = new GameObject("ownNano");

                    Nano.AddComponent(typeof(NanoAnimation));
                    Nano.AddComponent(typeof(NanoMoveControllerClone));
                }

                NanoAnimation na = Nano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
                NanoMoveControllerClone nm = Nano.GetComponent(typeof(NanoMoveControllerClone)) as NanoMoveControllerClone;

                nm.SetType(nInfo);

                Nano.transform.position = new Vector3(0, 0, -3000);

                na.SetStandMotion();

                cnSimpleCharRenderCamera nRender =
                    cmNano.GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;

                // The GameObject is active but the Camera component is disabled, so the camera
                // does not render on its own. DoWindowLeft draws it through AvatarUtil.DrawCamera.
                cmNano.gameObject.active = true;
                nRender.Distance = 1.1f;
                nRender.fHeight = 0.3f;
                nRender.SetAvatar(Nano.transform);
                cmNano.enabled = false;


                string[] skill = name.Split('/');
                // The name, attribute line and description all come from one string-table row
                // picked by the nano's name id.
                NanoName = nt.m_pNanoStringData[ne.m_iNanoName].m_strName;
                NanoAttrib = nt.m_pNanoStringData[ne.m_iNanoName].m_strComment1;
                NanoDescription = nt.m_pNanoStringData[ne.m_iNanoName].m_strComment;
                NanoTexture = AvatarUtil.GetIconTexture(nt.m_pNanoIconData[ne.m_iIcon1]);

                // Exactly three tune slots are read per nano. SkillTexture must be sized to at
                // least 3 in the inspector.
                for (int i = 0; i < 3; i++)
                {
                    NanoTuneElement nte = nt.m_pNanoTuneData[ne.m_iTune[i]];
                    SkillElement si = skit.m_pSkillData[nte.m_iSkillID];

                    SkillTexture[i] = AvatarUtil.GetIconTexture(skit.m_pSkillIconData[si.m_iIcon]);
                    SkillName[i] = nt.m_pNanoTuneStringData[nte.m_iTuneName].m_strName;
                    SkillTypeName[i] = nt.m_pNanoTuneStringData[nte.m_iTuneName].m_strComment1;
                    SkillDescription[i] = nt.m_pNanoTuneStringData[nte.m_iTuneName].m_strComment;
                }
            }
        }

    }

    /// <summary>
    /// Fills name with "item name\nLevel N" for equipment, with "name\n" for most other types, and
    /// with "name/comment:comment1" for nanos. Callers split on '\n' and read part [1], so the line
    /// break must stay. Returns null for an id of 0 or less.
    /// </summary>
    Texture GetItemIcon(int iType, int iID, ref string name)
    {
        if (iID <= 0)
        {
            return null;
        }
        // The branches fill these three values, and one icon lookup at the end uses them: the
        // table to search, the string type (2 for item tables, 3 for nano and NPC), and the icon
        // index from the item row.
        int iTableIndex = 0;
        int iStringType = 0;
        int iIconIndex = 0;

        // Equipment types are everything up to chest, plus nano equipment. The numbers in the
        // switch select the lookup table used for that slot.
        if (iType <= (int)eItemType.eItemType_Back || iType == (int)eItemType.eItemType_Vehicle)
        {
            int iEquipType = 0;
            switch ((eItemType)iType)
            {
                case eItemType.eItemType_Hand: iEquipType = 25; break;
                case eItemType.eItemType_UpperBody: iEquipType = 23; break;
                case eItemType.eItemType_LowerBody: iEquipType = 22; break;
                case eItemType.eItemType_Foot: iEquipType = 24; break;
                case eItemType.eItemType_Head: iEquipType = 20; break;
                case eItemType.eItemType_Face: iEquipType = 19; break;
                case eItemType.eItemType_Back: iEquipType = 17; break;
                case eItemType.eItemType_Vehicle: iEquipType = 26; break;
            }

            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            // The extra SendEvent arguments fill the request slots in order: table id, data or
            // string part, and row id. The second request looks up the item's name row.
            cnEvent.SendEvent(ev, iEquipType, (int)EquipmentItemTableScript.Type.Data, iID);

            ItemElement item = (ItemElement)ev[0];
            ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, iEquipType, (int)EquipmentItemTableScript.Type.String, item.m_iItemName);

            StringTableElement strItem = (StringTableElement)ev[0];
            // For example, a name of "Cap" with a minimum level of 5 gives "Cap", a line break,
            // the "Level" text and " 5".
            name = strItem.m_strName + "\n" + TextManager.GetStr("Level") + " " + item.m_iMinReqLev;

            iTableIndex = iEquipType;
            iStringType = 2;
            iIconIndex = item.m_iIcon;
        }
        else if (iType == (int)eItemType.eItemType_Quest)
        {
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            ev[0] = (int)TableContainer.TableObject.QuestItemTable;
            ev[1] = (int)QuestItemTableScript.Type.Data;
            ev[2] = iID;

            cnEvent.SendEvent(ev);

            QuestItemElement qie = (QuestItemElement)ev[0];

            ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, (int)TableContainer.TableObject.QuestItemTable, (int)QuestItemTableScript.Type.String, qie.m_iItemName);

            StringTableElement strItem = (StringTableElement)ev[0];
            name = strItem.m_strName + "\n";

            iTableIndex = (int)TableContainer.TableObject.QuestItemTable;
            iStringType = 2;
            iIconIndex = qie.m_iIcon;
        }
        else if (iType == (int)eItemType.eItemType_Chest)
        {
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            ev[0] = (int)TableContainer.TableObject.ChestItemTable;
            ev[1] = (int)ChestItemTableScript.Type.Data;
            ev[2] = iID;
            cnEvent.SendEvent(ev);

            ChestItemElement cie = (ChestItemElement)ev[0];

            ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, (int)TableContainer.TableObject.ChestItemTable, (int)ChestItemTableScript.Type.String, cie.m_iItemName);

            StringTableElement strItem = (StringTableElement)ev[0];
            name = strItem.m_strName + "\n";

            iTableIndex = (int)TableContainer.TableObject.ChestItemTable;
            iStringType = 2;
            iIconIndex = cie.m_iIcon;
        }
        else if (iType == (int)eItemType.eItemType_Nano)
        {
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            ev[0] = (int)TableContainer.TableObject.NanoTable;
            ev[1] = (int)NanoTableScript.Type.Data;
            ev[2] = iID;
            cnEvent.SendEvent(ev);

            NanoElement ne = (NanoElement)ev[0];

            ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, (int)TableContainer.TableObject.NanoTable, (int)NanoTableScript.Type.String, ne.m_iNanoName);

            StringTableElement strItem = (StringTableElement)ev[0];
            name = strItem.m_strName;
            name += "/" + strItem.m_strComment + ":" + strItem.m_strComment1;
            iTableIndex = (int)TableContainer.TableObject.NanoTable;
            iStringType = 3;
            iIconIndex = ne.m_iIcon1;

        }
        else if (iType == (int)eItemType.eItemType_Npc)
        {
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            ev[0] = (int)TableContainer.TableObject.NpcTable;
            ev[1] = (int)NpcTableScript.Type.Data;
            ev[2] = iID;
            cnEvent.SendEvent(ev);

            NpcTableElement ne = (NpcTableElement)ev[0];

            iTableIndex = (int)TableContainer.TableObject.NpcTable;
            iStringType = 3;
            iIconIndex = ne.m_iIcon1;
        }
        else
        {
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            ev[0] = (int)TableContainer.TableObject.GeneralItemTable;
            ev[1] = (int)GeneralItemTableScript.Type.Data;
            ev[2] = iID;

            cnEvent.SendEvent(ev);

            GeneralItemElement qie = (GeneralItemElement)ev[0];

            ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            cnEvent.SendEvent(ev, (int)TableContainer.TableObject.GeneralItemTable, (int)GeneralItemTableScript.Type.String, qie.m_iItemName);

            StringTableElement strItem = (StringTableElement)ev[0];
            name = strItem.m_strName + "\n";

            iTableIndex = (int)TableContainer.TableObject.GeneralItemTable;
            iStringType = 2;
            iIconIndex = qie.m_iIcon;
        }

        // The final request asks for an icon row by table, string type and index. A missing row
        // returns a null texture instead of throwing.
        cnEvent ev1 = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
        ev1[0] = iTableIndex;
        ev1[1] = iStringType;
        ev1[2] = iIconIndex;
        cnEvent.SendEvent(ev1);

        IconElement ie = (IconElement)ev1[0];
        if (ie != null)
        {
            return AvatarUtil.GetIconTexture(ie);
        }

        return null;
    }

    /// <summary>
    /// Icons used by the fusion matter and taros buttons in the reward area.
    /// </summary>
    public Texture tarosIcon;
    public Texture fmIcon;
    string MissionNpcName;
    public Texture NpcTexture;

    /// <summary>
    /// Reward icons for the first and second box, indexed by slot 0 to 3. A null entry hides the
    /// slot, and null in slot 0 or 2 also removes that row's height from the scroll content.
    /// </summary>
    public Texture[] pRewardIcon;
    public Texture[] pSelectRewadIcon;

    /// <summary>
    /// Preview object created on demand for nano missions and kept for later openings.
    /// </summary>
    GameObject Nano;
    public Camera cmNano;
    public Texture NanoTexture;

    /// <summary>
    /// Icons and texts for the three tune slots of a nano mission, filled together in
    /// SetCurrentMission and drawn as three rows in DoWindowLeft.
    /// </summary>
    public Texture[] SkillTexture;
    string[] SkillName = new string[3];
    string[] SkillTypeName = new string[3];
    string[] SkillDescription = new string[3];

    /// <summary>
    /// Task number of the request in flight. Start and end replies for any other number are
    /// ignored.
    /// </summary>
    int iSendTaskID;

    /// <summary>
    /// Does nothing while the tutorial locks mode changes.
    /// </summary>
    void EndMode()
    {
        if (cntutorialscript.IsLock(cntutorialscript.eLock.ModeChange))
            return;

        // A truthy pTarget means the journal was opened from an NPC, so leaving goes back to that
        // NPC's icon mode.
        if (pTarget)
        {
            EndModeToTarget();
        }
        else
        {
            cnPlayerCamera mainCam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
            mainCam.EndSubTarget();
            Screen.lockCursor = bCursor;
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
            cnEvent.SendEvent(ev);
        }

        // FreeAssets runs after both branches, but it does not run when the tutorial lock returns
        // early, because the method exits before reaching it.
        FreeAssets();
    }

    /// <summary>
    /// Leaves the journal without freeing the backdrop. With a target, it creates the NpcIcon game
    /// mode and sends its InitMode the target with false in slot 1. Without a target, it ends the
    /// camera sub-target, restores the cursor and requests CHANGE_GAMEMODE.
    /// </summary>
    void EndModeToTarget()
    {
        if (cntutorialscript.IsLock(cntutorialscript.eLock.ModeChange))
            return;
        Screen.lockCursor = bCursor;
        if (pTarget)
        {
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            ev[0] = (int)eGameMode.NpcIcon;
            cnEvent.SendEvent(ev);

            ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)NpcIconMode.FuncType.InitMode);
            ev[0] = pTarget;
            ev[1] = false;

            cnEvent.SendEvent(ev);
        }
        else
        {
            cnPlayerCamera mainCam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
            mainCam.EndSubTarget();
            Screen.lockCursor = bCursor;
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
            cnEvent.SendEvent(ev);
        }
    }

    void OnGUI()
    {
        GUI.skin = pMenuSkin;
        GUI.depth = 9;

        // A 1920 by 1440 backdrop centred on the screen. For example, a 1280 by 720 screen places
        // it at (-320, -360), so its edges are cropped.
        Rect FullRect = new Rect((Screen.width - 1920) / 2, (Screen.height - 1440) / 2, 1920, 1440);

        if (backFillImage)
        {
            GUI.DrawTexture(FullRect, backFillImage, ScaleMode.ScaleToFit);
        }

        // Input is disabled under system popups, pending requests, the slide animation and help.
        // The popup area is then enabled again unless a system popup or request is active.
        if (cnSystemMessageManager.IsSysPopUp() || bSendPacket || bSlideFlag || GameFrame.bHelp)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }

        Rect apprect = WindowRect;

        // For example, a 1920-pixel-wide screen and a 1000-pixel-wide window give x = 460.
        apprect.x = (Screen.width - WindowRect.width) / 2.0f;
        apprect.y = (Screen.height - WindowRect.height) / 2.0f;

        if (CurrentMode == eJournalMode.eJM_Allow || CurrentMode == eJournalMode.eJM_Reward)
        {
            GUI.Box(apprect, "");
        }
        else
        {
            GUI.Box(apprect, TextManager.GetStr("Mission Journal"));
        }

        // The slide transform is applied before the window group opens, so everything drawn
        // afterwards scales and rotates around the screen centre.
        if (bSlideFlag)
        {
            Vector2 vScale = new Vector2(fScale, fScale);

            GUIUtility.ScaleAroundPivot(vScale, SlidePivot);
            GUIUtility.RotateAroundPivot(fAngle, SlidePivot);
        }

        GUI.BeginGroup(apprect);

        // An open popup disables both panes. GUI.enabled is then set again from the popup
        // conditions alone, so the popup's close button stays usable.
        if (bPopMenu)
        {
            GUI.enabled = false;
        }

        DoWindowLeft();
        DoWindowRight();

        if (cnSystemMessageManager.IsSysPopUp() || bSendPacket)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        DoWindowPopUP();

        GUI.EndGroup();

    }

    /// <summary>
    /// Returns true when m_iBox1Choice is 0, so with no limit every pick is kept. Otherwise it
    /// compares the stored picks with the allowed count.
    /// </summary>
    bool GetSelectedReward1()
    {
        if (currentReward.m_iBox1Choice == 0)
        {
            return (true);
        }

        int iCount = 0;
        for (int i = 0; i < 4; i++)
        {
            if (bReward1[i])
            {
                iCount++;
            }
        }

        // Used while toggling. A pick is kept only if the total, including this one, does not
        // exceed the allowed count. Extra picks are rejected rather than replacing an earlier one.
        if (iCount <= currentReward.m_iBox1Choice)
        {
            return (true);
        }

        return (false);
    }

    /// <summary>
    /// Used before a completion request. Each box with a choice count of 1 or more must have
    /// exactly that many picks. For example, a choice count of 2 with one pick returns false. A box
    /// with a count of 0 is not checked, and its picks are still packed into the request.
    /// </summary>
    bool CheckRewards()
    {
        if (currentReward.m_iBox1Choice >= 1)
        {
            int iCount = 0;
            for (int i = 0; i < 4; i++)
            {
                if (bReward1[i])
                {
                    iCount++;
                }
            }

            if (iCount != currentReward.m_iBox1Choice)
            {
                return (false);
            }
        }

        if (currentReward.m_iBox2Choice >= 1)
        {
            int iCount = 0;
            for (int i = 0; i < 4; i++)
            {
                if (bReward2[i])
                {
                    iCount++;
                }
            }

            if (iCount != currentReward.m_iBox2Choice)
            {
                return (false);
            }
        }

        return (true);
    }

    /// <summary>
    /// Second-box version of GetSelectedReward1, with the same rule against m_iBox2Choice.
    /// </summary>
    bool GetSelectedReward2()
    {
        if (currentReward.m_iBox2Choice == 0)
        {
            return (true);
        }

        int iCount = 0;
        for (int i = 0; i < 4; i++)
        {
            if (bReward2[i])
            {
                iCount++;
            }
        }

        if (iCount <= currentReward.m_iBox2Choice)
        {
            return (true);
        }

        return (false);
    }

    void DoWindowLeft()
    {
        GUI.skin = pMenuSkin;
        Rect contectRect = LeftBox;

        // The empty state returns before any group is opened, so no EndGroup call is needed on
        // this path.
        if (currentMission == null)
        {
            GUI.Box(contectRect, TextManager.GetStr("No mission selected"), GUI.skin.GetStyle("EmptyBox"));
            return;
        }

        // Each mode branch opens exactly one group, which the EndGroup at the end of the method
        // closes. Offer and reward modes use the offer dialog style and a title that depends on
        // whether the mission is type 3.
        if (CurrentMode == eJournalMode.eJM_Allow)
        {
            GUI.BeginGroup(rectofferdlg, pMenuSkin.GetStyle("offerdlg"));

            if (currentMission.m_iHMissionType == 3)
            {
                Rect backrect = new Rect(16, 2, 567, 630);
                GUI.Box(backrect, TextManager.GetStr("WORLD MISSION OFFER"), GUI.skin.GetStyle("OfferBack"));
            }
            else
            {
                Rect backrect = new Rect(16, 2, 567, 630);
                GUI.Box(backrect, TextManager.GetStr("GUIDE MISSION OFFER"), GUI.skin.GetStyle("OfferBack"));
            }
        }
        else if (CurrentMode == eJournalMode.eJM_Reward)
        {
            GUI.BeginGroup(rectofferdlg, pMenuSkin.GetStyle("offerdlg"));
            if (currentMission.m_iHMissionType == 3)
            {
                Rect backrect = new Rect(16, 2, 567, 630);
                GUI.Box(backrect, TextManager.GetStr("WORLD MISSION COMPLETION"), GUI.skin.GetStyle("OfferBack"));
            }
            else
            {
                Rect backrect = new Rect(16, 2, 567, 630);
                GUI.Box(backrect, TextManager.GetStr("GUIDE MISSION COMPLETION"), GUI.skin.GetStyle("OfferBack"));
            }
        }
        else if (CurrentMode == eJournalMode.eJM_CompletedMission)
        {
            GUI.BeginGroup(rectactivedlg, pMenuSkin.GetStyle("enddlg"));
        }
        else
        {
            GUI.BeginGroup(rectactivedlg, pMenuSkin.GetStyle("activedlg"));
        }

        Rect barrect;
        Rect namerect;
        Rect lavelrect;
        Rect Npcbarrect;
        Rect NpcNamerect;
        Rect NpcPosrect;
        Rect DetailMissionrect;
        Rect DetailMissionSubrect;
        Rect MissionRewardrect;
        Rect MissionRewardSubrect;

        // In offer and reward modes each rect is shifted by offerskipvec. The reward scroll area
        // takes its position from rectrewardswin but its size from rectoffrewarwin.
        if (CurrentMode == eJournalMode.eJM_Allow || CurrentMode == eJournalMode.eJM_Reward)
        {
            barrect = rectofferbarrer;
            namerect = new Rect(rectmissionname.x + offerskipvec.x,
                                                                rectmissionname.y + offerskipvec.y,
                                                                rectmissionname.width,
                                                                rectmissionname.height);

            lavelrect = new Rect(rectmissionlavel.x + offerskipvec.x,
                                 rectmissionlavel.y + offerskipvec.y,
                                 rectmissionlavel.width,
                                 rectmissionlavel.height);

            Npcbarrect = new Rect(rectNpcBox.x + offerskipvec.x,
                                  rectNpcBox.y + offerskipvec.y,
                                  rectNpcBox.width,
                                  rectNpcBox.height);

            NpcNamerect = new Rect(rectNpcName.x + offerskipvec.x,
                                   rectNpcName.y + offerskipvec.y,
                                   rectNpcName.width,
                                   rectNpcName.height);

            NpcPosrect = new Rect(rectNpcPos.x + offerskipvec.x,
                                  rectNpcPos.y + offerskipvec.y,
                                  rectNpcPos.width,
                                  rectNpcPos.height);

            DetailMissionrect = new Rect(rectmissionDet.x + offerskipvec.x,
                                         rectmissionDet.y + offerskipvec.y,
                                         rectmissionDet.width,
                                         rectmissionDet.height);

            DetailMissionSubrect = new Rect(rectmissionsub.x + offerskipvec.x,
                                            rectmissionsub.y + offerskipvec.y,
                                            rectmissionsub.width,
                                            rectmissionsub.height);

            MissionRewardrect = new Rect(rectrewards.x + offerskipvec.x,
                                         rectrewards.y + offerskipvec.y,
                                         rectrewards.width,
                                         rectrewards.height);

            MissionRewardSubrect = new Rect(rectrewardswin.x + offerskipvec.x,
                                            rectrewardswin.y + offerskipvec.y,
                                            rectoffrewarwin.width,
                                            rectoffrewarwin.height);
        }
        else
        {
            barrect = rectactivebarrer;
            namerect = rectmissionname;
            lavelrect = rectmissionlavel;
            Npcbarrect = rectNpcBox;
            NpcNamerect = rectNpcName;
            NpcPosrect = rectNpcPos;
            DetailMissionrect = rectmissionDet;
            DetailMissionSubrect = rectmissionsub;
            // The active list uses the normal reward rects, and the completed list uses the
            // smaller end-reward rects.
            if (CurrentMode == eJournalMode.eJM_ActiveMission)
            {
                MissionRewardrect = rectrewards;
                MissionRewardSubrect = rectrewardswin;
            }
            else
            {
                MissionRewardrect = rectendreward;
                MissionRewardSubrect = rectendrewardwin;
            }
        }

        if (currentMission.m_iHMissionType == 1)
        {
            // The guide banner index is m_iCSTReqGuide - 1, so a guide value of 0 would index -1.
            // Index 5 is used for type 2 and index 6 for all others.
            GUI.DrawTexture(barrect, GuideBannerTex[currentMission.m_iCSTReqGuide - 1]);
        }
        else if (currentMission.m_iHMissionType == 2)
        {
            GUI.DrawTexture(barrect, GuideBannerTex[5]);
        }
        else
        {
            GUI.DrawTexture(barrect, GuideBannerTex[6]);
        }

        // The colour is saved here and restored at the end, because the pane changes GUI.color
        // many times.
        Color oldcolor = GUI.color;

        GUI.color = Color.yellow;

        GUI.Label(namerect, MissionName, GUI.skin.GetStyle("BigFont16"));

        Color rectname = new Color(0.8f, 1.0f, 1.0f);
        GUI.color = rectname;
        GUI.Label(lavelrect, MissionDifficulty, GUI.skin.GetStyle("TextArea"));

        // A copy of the style is changed, so the alignment change does not alter the shared skin
        // style.
        GUIStyle gs = new GUIStyle(GUI.skin.GetStyle("TextArea"));
        gs.alignment = TextAnchor.UpperLeft;

        if (CurrentMode == eJournalMode.eJM_CompletedMission)
        {
            Color csubmissionback = new Color(0.0f, 0.4f, 0.6f);
            GUI.color = csubmissionback;
            GUI.Label(rectmynote, TextManager.GetStr("MY NOTES") + ":", gs);

            GUILayout.BeginArea(rectnotesub);
            Color view = new Color(0.0f, 0.19f, 0.4f);
            GUI.color = view;

            vSubScrollPos = GUILayout.BeginScrollView(vSubScrollPos,
                                GUILayout.Width(rectnotesub.width),
                                GUILayout.Height(rectnotesub.height));

            string Maintask = TaskDescription + "\n";
            GUILayout.Label(Maintask);
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
        else
        {
            if (CurrentMode == eJournalMode.eJM_ActiveMission)
            {
                Color csubmissionback = new Color(0.0f, 0.4f, 0.6f);
                GUI.color = csubmissionback;
                GUI.Label(DetailMissionrect, TextManager.GetStr("MISSION DETAILS") + ":", gs);

                GUILayout.BeginArea(DetailMissionSubrect);
                Color view = new Color(0.0f, 0.19f, 0.4f);
                GUI.color = view;

                vSubScrollPos = GUILayout.BeginScrollView(vSubScrollPos,
                                    GUILayout.Width(DetailMissionSubrect.width),
                                    GUILayout.Height(DetailMissionSubrect.height));

                string Maintask;

                // Live progress is shown only when the displayed mission is the selected one,
                // because remaining counts and time are read from the SelectMission node.
                if (SelectMission != null && SelectMission.GetMe().m_iHMissionID == currentMission.m_iHMissionID)
                {
                    Maintask = missionTableScript.m_pMissionStringData[SelectMission.GetMe().m_iHCurrentObjective].m_pstrNameString;
                    if (SelectMission.GetMe().m_iSTGrantTimer > 0)
                    {
                        // The int cast truncates the remaining time, so 12.9 shows as 12.
                        int ltime = (int)SelectMission.m_fRemainTime;
                        Maintask += "\n" + TextManager.GetStr("Remaining time") + ": " + ltime;
                    }

                    // iCount only makes sure one blank line comes before the first entry of each
                    // block. For example, one kill target gives a line break, "Name : 7/10" and
                    // another line break.
                    short iCount = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        if (SelectMission.GetMe().m_iCSUEnemyID[i] <= 0) continue;
                        if (SelectMission.GetMe().m_iCSUNumToKill[i] <= 0) continue;

                        int iEnemyID = NpcTable.m_pNpcData[SelectMission.GetMe().m_iCSUEnemyID[i]].m_iNpcName;
                        // Progress is the required count minus the remaining count, capped at the
                        // required count. For example, 10 to kill with 3 left shows 7/10.
                        int iNum = SelectMission.GetMe().m_iCSUNumToKill[i] - SelectMission.m_aiCurrentRemainEnemyNum[i];

                        if (iNum > SelectMission.GetMe().m_iCSUNumToKill[i])
                        {
                            iNum = SelectMission.GetMe().m_iCSUNumToKill[i];
                        }

                        if (iCount == 0)
                        {
                            Maintask += "\n";
                        }
                        Maintask += NpcTable.m_pNpcStringData[iEnemyID].m_strName + " : " + Mathf.Min(iNum, SelectMission.GetMe().m_iCSUNumToKill[i]) + "/" + SelectMission.GetMe().m_iCSUNumToKill[i];
                        iCount = 1;
                        Maintask += "\n";
                    }

                    iCount = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        if (SelectMission.GetMe().m_iCSUItemID[i] <= 0) continue;
                        if (SelectMission.GetMe().m_iCSUItemNumNeeded[i] <= 0) continue;

                        // A quest item's display name takes two lookups: the item row for its name
                        // id, then the string row for the text.
                        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                        ev[0] = (int)TableContainer.TableObject.QuestItemTable;
                        ev[1] = (int)QuestItemTableScript.Type.Data;
                        ev[2] = SelectMission.GetMe().m_iCSUItemID[i];
                        cnEvent.SendEvent(ev);

                        QuestItemElement qi = (QuestItemElement)ev[0];

                        int iItemID = qi.m_iItemName;
                        int iNum = SelectMission.GetMe().m_iCSUItemNumNeeded[i] - SelectMission.m_aiCurrentRemainItemNum[i];

                        if (iNum > SelectMission.GetMe().m_iCSUItemNumNeeded[i])
                        {
                            iNum = SelectMission.GetMe().m_iCSUItemNumNeeded[i];
                        }

                        if (iCount == 0)
                        {
                            Maintask += "\n";
                        }
                        cnEvent ev1 = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
                        cnEvent.SendEvent(ev1, (int)TableContainer.TableObject.QuestItemTable, (int)QuestItemTableScript.Type.String, iItemID);
                        StringTableElement ste1 = (StringTableElement)ev1[0];
                        Maintask += ste1.m_strName + " : " + Mathf.Min(iNum, SelectMission.GetMe().m_iCSUItemNumNeeded[i]) + "/" + SelectMission.GetMe().m_iCSUItemNumNeeded[i];
                        iCount = 1;
                        Maintask += "\n";
                    }
                    // Two blank lines separate the live progress lines from the task description.
                    Maintask += "\n\n";
                    Maintask += TaskDescription + "\n";
                }
                else
                {
                    Maintask = TaskDescription + "\n";
                }

                GUILayout.Label(Maintask);
                GUILayout.EndScrollView();
                GUILayout.EndArea();
            }
            else
            {
                Color csubmissionback = new Color(0.0f, 0.4f, 0.6f);
                GUI.color = csubmissionback;

                if (CurrentMode == eJournalMode.eJM_Allow)
                {
                    GUI.Label(DetailMissionrect, TextManager.GetStr("MISSION OFFER") + ":", gs);
                }
                else
                {
                    GUI.Label(DetailMissionrect, TextManager.GetStr("MISSION SUMMARY") + ":", gs);
                }

                GUILayout.BeginArea(DetailMissionSubrect);
                Color view = new Color(0.0f, 0.19f, 0.4f);
                GUI.color = view;

                vSubScrollPos = GUILayout.BeginScrollView(vSubScrollPos,
                                GUILayout.Width(DetailMissionSubrect.width),
                                GUILayout.Height(DetailMissionSubrect.height));

                string Maintask;
                if (CurrentMode == eJournalMode.eJM_Allow)
                {
                    Maintask = TaskDescription + "\n";
                }
                else
                {
                    Maintask = Description + "\n";
                }

                GUILayout.Label(Maintask);
                GUILayout.EndScrollView();
                GUILayout.EndArea();
            }
        }

        GUI.color = Color.white;

        GUI.Label(Npcbarrect, NpcTexture, GUI.skin.GetStyle("npcicon"));

        GUI.color = Color.yellow;
        GUI.Label(NpcNamerect, MissionNpcName, GUI.skin.GetStyle("TextArea"));

        Color npcposrect = new Color(0.8f, 1.0f, 1.0f);
        GUI.color = npcposrect;
        GUI.Label(NpcPosrect, NpcAJalvelorName, GUI.skin.GetStyle("BigFont14"));


        // Nano missions show the nano panel instead of the reward list. The panel starts 27 pixels
        // lower on the completed tab.
        if (currentMission.m_iHMissionType == 2)
        {
            if (iSelectTab == 0)
            {
                Color csubmissionback = new Color(0.0f, 0.19f, 0.4f);
                GUI.color = csubmissionback;

                Rect rect = new Rect(15, 290, 200, 30);
                GUI.Label(rect, TextManager.GetStr("NANO") + ":", GUI.skin.GetStyle("BigFont14"));
                GUI.color = Color.white;

                Rect subRect = new Rect(5, 307, 555, 245);
                GUI.BeginGroup(subRect);
            }
            else
            {
                Color csubmissionback = new Color(0.0f, 0.19f, 0.4f);
                GUI.color = csubmissionback;

                Rect rect = new Rect(15, 317, 200, 30);
                GUI.Label(rect, TextManager.GetStr("NANO") + ":", GUI.skin.GetStyle("BigFont14"));
                GUI.color = Color.white;

                Rect subRect = new Rect(5, 334, 555, 245);
                GUI.BeginGroup(subRect);
            }

            // Shifts the portrait, name and description column down by 45 pixels inside the nano
            // group.
            int iNanContainerY = 45;

            if (NanoTexture)
            {
                Rect pos = new Rect(25, 15 + iNanContainerY, 128, 128);
                AvatarUtil.DrawCamera(pos, cmNano);
            }

            Rect nameRect = new Rect(10, 150 + iNanContainerY, 160, 20);
            GUI.Label(nameRect, NanoName, GUI.skin.GetStyle("bigfont14"));

            nameRect = new Rect(10, 165 + iNanContainerY, 160, 20);
            GUI.Label(nameRect, NanoAttrib, GUI.skin.GetStyle("bigfont8"));

            Color desc = new Color(0.0f, 1.0f, 1.0f);
            GUI.color = desc;

            nameRect = new Rect(10, 175 + iNanContainerY, 160, 50);
            GUI.Label(nameRect, NanoDescription, GUI.skin.GetStyle("bigfont8"));

            // The three tune rows are 80 pixels apart, so row i's box starts at y = 10 + 80 * i.
            for (int i = 0; i < 3; i++)
            {
                Rect gw = new Rect(206, (i * 80) + 5 + 5, 330, 75);
                GUI.Box(gw, "", GUI.skin.GetStyle("NanoBox"));

                Rect tex = new Rect(210, (i * 80) + 10 + 5, 28, 28);
                GUI.DrawTexture(tex, SkillIconBack);
                tex = new Rect(208, (i * 80) + 8 + 5, 32, 32);
                GUI.DrawTexture(tex, SkillTexture[i]);


                Rect TextR = new Rect(248, (i * 80) + 13 + 5, 230, 20);
                GUI.Label(TextR, SkillName[i], GUI.skin.GetStyle("bigfont14"));

                TextR = new Rect(248, (i * 80) + 27 + 5, 230, 15);
                GUI.Label(TextR, SkillTypeName[i], GUI.skin.GetStyle("bigfont8"));

                TextR = new Rect(216, (i * 80) + 45 + 5, 310, 25);
                GUI.Label(TextR, SkillDescription[i]);
            }

            GUI.EndGroup();
        }
        else
        {
            Color allowskill = new Color(0.0f, 0.19f, 0.4f);
            GUI.color = allowskill;
            GUI.Label(MissionRewardrect, TextManager.GetStr("Reward") + ":", GUI.skin.GetStyle("BigFont14"));

            Color rewardcol = new Color(0.0f, 0.4f, 0.6f);
            GUI.color = rewardcol;

            // The content height matches how far the drawing code advances iY. For example, both
            // first-box rows, a currency row and one second-box row give 110 + 80 + 80 + 110 =
            // 380.
            Rect widerect = new Rect(0, 0, 530, 0);

            if (pRewardIcon[0] != null)
            {
                widerect.height += 110;
            }

            if (pRewardIcon[2] != null)
            {
                widerect.height += 80;
            }

            // Both currencies share one 80-pixel row. The extra height is reserved when either one
            // is present, matching the drawing code, which advances iY by 80 in that case.
            if (currentReward.m_iCash > 0 || currentReward.m_iFusionMatter > 0)
            {
                widerect.height += 80;
            }

            if (pSelectRewadIcon[0] != null)
            {
                widerect.height += 110;
            }

            if (pSelectRewadIcon[2] != null)
            {
                widerect.height += 80;
            }

            pointReward = GUI.BeginScrollView(MissionRewardSubrect, pointReward, widerect);

            int iY = 0;

            // The inventory manager supplies the FFSlot style drawn as the frame behind each icon.
            GameObject manager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
            InventoryManagerScript invenMan = (InventoryManagerScript)manager.GetComponent(typeof(InventoryManagerScript));

            if (pRewardIcon[0] != null)
            {
                // The heading depends only on the choice count: 0 or less means everything listed
                // is given, and more means the player must pick.
                if (currentReward.m_iBox1Choice <= 0)
                {
                    Rect textRect = new Rect(10, 5, 500, 20);
                    GUI.Label(textRect, TextManager.GetStr("You will receive the following items") + ":");
                }
                else
                {
                    Rect textRect = new Rect(10, 5, 500, 20);
                    GUI.Label(textRect, TextManager.GetStr("You can choose one the following items") + ":");
                }

                GUI.color = Color.white;
                iY += 30;

                for (int i = 0; i < 4; i++)
                {
                    GUI.color = Color.white;
                    // The four slots form a 2 by 2 grid. Slot i sits in column i % 2 and row i /
                    // 2, so slot 3 is at x = 270 and y = iY + 80.
                    int iX = i % 2;
                    int iLine = i / 2;
                    if (pRewardIcon[i])
                    {
                        Rect bgRect = new Rect((iX * 260) + 10, (iLine * 80) + iY, 250, 76);

                        Rect rect = new Rect((iX * 260) + 20, (iLine * 80) + iY + 6, 64, 64);

                        if (CurrentMode == eJournalMode.eJM_Reward && currentReward.m_iBox1Choice > 0)
                        {
                            Rect rect1 = new Rect((iX * 260) + 223, (iLine * 80) + iY + 48, 22, 22);
                            bool bToggle = GUI.Toggle(rect1, bReward1[i], "", pMenuRSkin.GetStyle("IconToggle"));

                            if (bToggle != bReward1[i])
                            {
                                SoundUtil.ButtonSound();
                            }

                            // A new pick is written only when the toggle turns on.
                            // GetSelectedReward1 counts the stored flags, which do not yet include
                            // slot i, so the check allows exactly m_iBox1Choice picks.
                            if (bToggle && CurrentMode == eJournalMode.eJM_Reward)
                            {
                                bReward1[i] = GetSelectedReward1();
                            }
                        }

                        // In the first box the whole slot background is the button that opens the
                        // item popup for that slot.
                        if (GUI.Button(bgRect, "", GUI.skin.GetStyle("TextField")))
                        {
                            SoundUtil.ButtonSound();
                            SetPopupItem(0, i);
                        }

                        GUI.Label(rect, "", invenMan.FFSlot);
                        GUI.Label(rect, pRewardIcon[i], GUI.skin.GetStyle("IconButton"));

                        // Expects a '\n' in the name. Names built for nano and NPC types have
                        // none, and name[1] would then be out of range.
                        string[] name = RewardItemNames1[i].Split('\n');
                        Rect textRect = new Rect((iX * 260) + 20 + 70, (iLine * 80) + iY + 6, 170, 40);
                        GUI.Label(textRect, name[0], GUI.skin.GetStyle("BigFont14"));

                        GUI.color = Color.yellow;

                        textRect = new Rect((iX * 260) + 20 + 70, (iLine * 80) + iY + 50, 170, 40);
                        GUI.Label(textRect, name[1], GUI.skin.GetStyle("TextArea"));
                        GUI.color = Color.white;
                        if (CurrentMode == eJournalMode.eJM_Reward && currentReward.m_iBox1Choice > 0)
                        {
                            Rect rect1 = new Rect((iX * 260) + 223, (iLine * 80) + iY + 48, 22, 22);
                            // The toggle is drawn again after the background button so it shows on
                            // top. Its return value is ignored here, so this draw cannot change
                            // the selection.
                            GUI.Toggle(rect1, bReward1[i], "", pMenuRSkin.GetStyle("IconToggle"));
                        }
                    }
                }

                if (pRewardIcon[0] != null)
                {
                    iY += 80;
                }

                if (pRewardIcon[2] != null)
                {
                    iY += 80;
                }
            }

            GUI.color = Color.white;
            if (currentReward.m_iCash > 0 || currentReward.m_iFusionMatter > 0)
            {

                int iSpecX = 0;

                // Fusion matter takes the left column when present, and taros then moves to the
                // right column. Taros alone stays on the left.
                if (currentReward.m_iFusionMatter > 0)
                {
                    Rect bgRect = new Rect((iSpecX * 260) + 10, iY, 250, 76);
                    GUI.Label(bgRect, "", GUI.skin.GetStyle("TextField"));

                    Rect rect = new Rect((iSpecX * 260) + 20, iY + 6, 64, 64);
                    GUI.Label(rect, "", invenMan.FFSlot);
                    if (GUI.Button(rect, fmIcon, GUI.skin.GetStyle("IconButton")))
                    {
                        SoundUtil.ButtonSound();
                    }

                    double iVal = currentReward.m_iFusionMatter;
                    double fVal = UserContainer.GetPlayerContainer().GetBaseRewardRate();
                    double bVal = UserContainer.GetPlayerContainer().GetBoostRewardRate((byte)csDefines.EQUIP_SLOT_QUEST);

                    // Each multiplier is applied with floor after it. For example, 105 with a base
                    // rate of 1.5 and a boost of 1.2 gives floor(157.5) = 157, then floor(188.4) =
                    // 188.
                    iVal = System.Math.Floor(System.Math.Floor(iVal * fVal) * bVal);
                    int iFuMa = (int)iVal;

                    Rect textRect = new Rect((iSpecX * 260) + 20 + 70, iY + 6, 170, 40);
                    GUI.Label(textRect, iFuMa.ToString(), GUI.skin.GetStyle("BigFont14"));

                    textRect = new Rect((iSpecX * 260) + 20 + 70, iY + 16, 170, 40);
                    GUI.Label(textRect, TextManager.GetStr("FUSION MATTER"), GUI.skin.GetStyle("TextArea"));

                    iSpecX = 1;
                }

                if (currentReward.m_iCash > 0)
                {
                    Rect bgRect = new Rect((iSpecX * 260) + 10, iY, 250, 76);
                    GUI.Label(bgRect, "", GUI.skin.GetStyle("TextField"));

                    Rect rect = new Rect((iSpecX * 260) + 20, iY + 6, 64, 64);
                    GUI.Label(rect, "", invenMan.FFSlot);
                    if (GUI.Button(rect, tarosIcon, GUI.skin.GetStyle("IconButton")))
                    {
                        SoundUtil.ButtonSound();
                    }

                    Rect textRect = new Rect((iSpecX * 260) + 20 + 70, iY + 6, 170, 40);
                    // Taros are shown as stored, without the rate scaling applied to fusion
                    // matter.
                    GUI.Label(textRect, currentReward.m_iCash.ToString(), GUI.skin.GetStyle("BigFont14"));

                    textRect = new Rect((iSpecX * 260) + 20 + 70, iY + 16, 170, 40);
                    GUI.Label(textRect, TextManager.GetStr("TAROS"), GUI.skin.GetStyle("TextArea"));
                }

                iY += 80;
            }

            if (pSelectRewadIcon[0] != null)
            {
                if (currentReward.m_iBox2Choice <= 0)
                {
                    Rect textRect = new Rect(5, 5 + iY, 500, 20);
                    GUI.Label(textRect, TextManager.GetStr("You will receive the following items") + ":");
                }
                else
                {
                    Rect textRect = new Rect(5, 5 + iY, 500, 20);
                    GUI.Label(textRect, TextManager.GetStr("You can choose one the following items") + ":");
                }

                iY += 30;

                for (int i = 0; i < 4; i++)
                {
                    int iX = i % 2;
                    int iLine = i / 2;
                    if (pSelectRewadIcon[i])
                    {
                        Rect bgRect = new Rect((iX * 260) + 10, (iLine * 80) + iY, 250, 76);
                        GUI.Label(bgRect, "", GUI.skin.GetStyle("TextField"));

                        Rect rect = new Rect((iX * 260) + 20, (iLine * 80) + iY + 6, 64, 64);
                        GUI.Label(rect, "", invenMan.FFSlot);

                        if (CurrentMode == eJournalMode.eJM_Reward && currentReward.m_iBox2Choice > 0)
                        {
                            Rect rect1 = new Rect((iX * 260) + 223, (iLine * 80) + iY + 48, 22, 22);
                            bool bToggle = GUI.Toggle(rect1, bReward2[i], "", pMenuRSkin.GetStyle("IconToggle"));

                            if (bToggle != bReward2[i])
                            {
                                SoundUtil.ButtonSound();
                            }

                            if (bToggle && CurrentMode == eJournalMode.eJM_Reward)
                            {
                                bReward2[i] = GetSelectedReward2();
                            }
                        }

                        // In the second box only the icon itself opens the popup. The background
                        // is a plain label.
                        if (GUI.Button(rect, pSelectRewadIcon[i], GUI.skin.GetStyle("IconButton")))
                        {
                            SoundUtil.ButtonSound();
                            SetPopupItem(1, i);
                        }

                        string[] name = RewardItemNames2[i].Split('\n');

                        Rect textRect = new Rect((iX * 260) + 20 + 70, (iLine * 80) + iY + 6, 170, 40);
                        GUI.Label(textRect, name[0], GUI.skin.GetStyle("BigFont14"));

                        GUI.color = Color.yellow;

                        textRect = new Rect((iX * 260) + 20 + 70, (iLine * 80) + iY + 50, 170, 40);
                        GUI.Label(textRect, name[1], GUI.skin.GetStyle("TextArea"));
                        GUI.color = Color.white;
                        if (CurrentMode == eJournalMode.eJM_Reward && currentReward.m_iBox2Choice > 0)
                        {
                            Rect rect1 = new Rect((iX * 260) + 223, (iLine * 80) + iY + 48, 22, 22);
                            GUI.Toggle(rect1, bReward2[i], "", pMenuRSkin.GetStyle("IconToggle"));
                        }
                    }
                }
            }

            GUI.EndScrollView();
        }

        // Each mode has its own buttons. Offer mode has decline and accept, the active tab has
        // delete and make current, and reward mode has cancel and complete. Completed mode has
        // none.
        switch (CurrentMode)
        {
            case eJournalMode.eJM_Allow:
                {
                    GUI.color = Color.white;
                    Rect declinerect = new Rect(16, 578, 190, 25);
                    if (GUI.Button(declinerect,TextManager.GetStr("DECLINE"),pMenuSkin.GetStyle("RedButton")))
                    {
                        // During the tutorial, decline does nothing, so the player cannot leave
                        // the offer.
                        if (!cntutorialscript.bTutorial)
                        {
                            SoundUtil.Playsound("Mission_Decline");
                            EndMode();
                        }
                    }

                    Rect acceptrect = new Rect(339, 551, 218, 85);

                    if (GUI.Button(acceptrect, TextManager.GetStr("ACCEPT MISSION"), pMenuSkin.GetStyle("acceptbut")))
                    {
                        if (!cntutorialscript.IsLock(cntutorialscript.eLock.Mouse))
                        {
                            // A full category shows message 156 and returns at once. No request is
                            // sent and the pending flag stays clear.
                            if (!CheckMissionSlot(currentMission.m_iHMissionType))
                            {
                                cnSystemMessageManager.SendSystemMessageBox(gameObject, 156, "", "", null);
                                return;
                            }

                            // The pending flag and task number are set before StartTask is sent,
                            // so the START reply can be matched. StartTask receives the task id
                            // and the offering NPC id.
                            Send(true, currentMission.m_iHTaskID);

                            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.StartTask);
                            ev[0] = currentMission.m_iHTaskID;
                            ev[1] = currentMission.m_iHNPCID;
                            cnEvent.SendEvent(ev);
                            SoundUtil.Playsound("Mission_Accepted");
                        }
                    }
                }
                break;

            case eJournalMode.eJM_ActiveMission:
                if (iSelectTab == 0)
                {
                    GUI.color = Color.white;

                    // The delete button appears only when the payzone flag is 1. The confirmation
                    // box is given "DeleteMission" as its callback name, along with the mission
                    // name in its text.
                    if (CnCharSelectionMode.iPayzoneFlag == 1)
                    {
                        if (GUI.Button(rectdelMissionBut, TextManager.GetStr("DELETE MISSION"), pMenuSkin.GetStyle("RedButton")))
                        {
                            if (!cntutorialscript.bTutorial)
                            {
                                SoundUtil.Playsound("Abandon_Mission");
                                cnSystemMessageManager.SendSystemMessageBox(
                                    cnSystemMessageElement.Type.eMsg_DeleteMission, gameObject, "DeleteMission", "",
                                    "Delete\n " + MissionName + "\nThis mission will no longer appear in your mission journal,\nbut you can get it again later by visiting the mission giver.");
                            }
                        }
                    }

                    // Shown only while the displayed mission is not the selected one. After the
                    // selection is sent, GetSelectMission refreshes SelectMission, so the button
                    // is gone on the next frame.
                    if (SelectMission == null || SelectMission.GetMe().m_iHMissionID != currentMission.m_iHMissionID)
                    {
                        if (GUI.Button(rectMakeCurBut, TextManager.GetStr("MAKE CURRENT MISSION")))
                        {
                            SoundUtil.ButtonSound();

                            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission,
                                                         (int)cnMissionManager.FuncType.SetSelectedMission);
                            ev[0] = currentMission.m_iHMissionID;
                            cnEvent.SendEvent(ev);
                            GetSelectMission();
                        }
                    }
                }
                break;

            case eJournalMode.eJM_Reward:
                {
                    Rect completerect = new Rect(16, 578, 190, 25);

                    if (GUI.Button(completerect, TextManager.GetStr("CANCEL"), pMenuSkin.GetStyle("CancelButton")))
                    {
                        if (!cntutorialscript.bTutorial)
                        {
                            SoundUtil.ButtonSound();
                            EndMode();
                        }
                    }

                    Rect alertrect = new Rect(319, 551, 233, 70);

                    if (GUI.Button(alertrect, TextManager.GetStr("COMPLETE MISSION"), GUI.skin.GetStyle("acceptbut")))
                    {
                        if (!cntutorialscript.IsLock(cntutorialscript.eLock.Mouse))
                        {
                            // Completion goes through CheckComplete, which validates the reward
                            // picks before any request is sent.
                            CheckComplete();
                        }
                    }
                }
                break;
        }

        GUI.EndGroup();

        GUI.color = oldcolor;
    }

    /// <summary>
    /// Capacity is one guide mission, one nano mission and four world missions. Types outside the
    /// guide-to-normal range are refused.
    /// </summary>
    private bool CheckMissionSlot(int iMissionType)
    {
        if (iMissionType < (int)eMissionTypeProperty.Guide ||
            iMissionType > (int)eMissionTypeProperty.Normal)
        {
            return false;
        }

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission,
                                (int)cnMissionManager.FuncType.GetMissionList);
        cnEvent.SendEvent(ev);
        ArrayList mission = (ArrayList)ev[0];

        int iCountN = 0;
        int iCountG = 0;
        int iCountW = 0;

        // Counts the current missions per category, skipping null nodes and nodes without data.
        // For example, four world missions make the next world offer return false.
        foreach (cnMissionNode node in mission)
        {
            if (node == null) continue;
            if (node.GetMe() == null) continue;

            switch (node.GetMe().m_iHMissionType)
            {
                case (int)eMissionTypeProperty.Guide: iCountG++; break;
                case (int)eMissionTypeProperty.Nano: iCountN++; break;
                case (int)eMissionTypeProperty.Normal: iCountW++; break;
            }
        }

        switch ((eMissionTypeProperty)iMissionType)
        {
            case eMissionTypeProperty.Guide:
                {
                    if (1 <= iCountG)
                        return false;
                }
                break;

            case eMissionTypeProperty.Nano:
                {
                    if (1 <= iCountN)
                        return false;
                }
                break;

            case eMissionTypeProperty.Normal:
                {
                    if (4 <= iCountW)
                        return false;
                }
                break;

            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Sends a stop request for every list entry whose mission id matches the one shown. The input
    /// lock is set before each send.
    /// </summary>
    void DeleteMission()
    {
        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission,
                                (int)cnMissionManager.FuncType.GetMissionList);
        cnEvent.SendEvent(ev);
        ArrayList mission = (ArrayList)ev[0];

        foreach (cnMissionNode cnm in mission)
        {
            if (cnm.GetMissionID() == currentMission.m_iHMissionID)
            {
                Send(true, currentMission.m_iHTaskID);
                // The stop request carries only the task number. The reply arrives as one of the
                // stop packets, and ReceivePacket handles those without matching the task number.
                sP_CL2FE_REQ_PC_TASK_STOP ds = new sP_CL2FE_REQ_PC_TASK_STOP();
                ds.iTaskNum = currentMission.m_iHTaskID;
                cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TASK_STOP)),
                                   REQ_PC_TASK_STOP,
                                   ds);
            }
        }
    }

    void CheckComplete()
    {
        // CheckRewards requires exactly m_iBox1Choice and m_iBox2Choice picks whenever those are 1
        // or more. Otherwise message 90 is shown and nothing is sent.
        if (CheckRewards())
        {
            sP_CL2FE_REQ_PC_TASK_END p = new sP_CL2FE_REQ_PC_TASK_END();
            p.iTaskNum = currentMission.m_iHTaskID;

            // SearchTableID takes an NPC table id and returns a transform in slot 0. The
            // terminating NPC's Status id goes into iNPC_ID, and the field keeps its default when
            // no NPC is found.
            cnEvent c1 = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SearchTableID);
            c1[0] = currentMission.m_iHTerminatorNPCID;
            cnEvent.SendEvent(c1);

            if (c1[0] != null)
            {
                Transform target = (Transform)c1[0];

                if (target)
                {
                    Status st = target.GetComponent(typeof(Status)) as Status;
                    p.iNPC_ID = st.iID;
                }
            }

            // Escort defence tasks also report the escorted NPC's id, but only when its table id
            // is positive and a Status component is found on it.
            if (currentMission.m_iHTaskType == (int)eTaskTypeProperty.EscortDefence &&
                0 < currentMission.m_iCSUDEFNPCID)
            {
                cnEvent c11 = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SearchTableID);
                c11[0] = currentMission.m_iCSUDEFNPCID;
                cnEvent.SendEvent(c11);

                if (c11[0] != null)
                {
                    Transform target = (Transform)c11[0];

                    Status st = target.GetComponent(typeof(Status)) as Status;

                    if (null != st)
                    {
                        p.iEscortNPC_ID = st.iID;
                    }
                }
            }

            // Each toggled slot sets bit i of the choice mask. For example, slots 0 and 2 give
            // 0b0101, which is 5. Only four slots are used, so the value fits in an sbyte.
            for (int i = 0; i < 4; i++)
            {
                if (bReward1[i])
                {
                    p.iBox1Choice = (sbyte)(p.iBox1Choice | (1 << i));
                }
                if (bReward2[i])
                {
                    p.iBox2Choice = (sbyte)(p.iBox2Choice | (1 << i));
                }
            }

            // The pending flag is set just before the packet goes out, so the END reply can be
            // matched by task number.
            Send(true, currentMission.m_iHTaskID);
            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TASK_END)),
                               REQ_PC_TASK_END, p);
        }
        else
        {
            cnSystemMessageManager.SendSystemMessageBox(gameObject, 90, "", "", null);
        }
    }

    /// <summary>
    /// One list row: the journal NPC icon, mission name, summary text, and the node used for
    /// selection and for matching task ids.
    /// </summary>
    class MissionJournalElement
    {
        public Texture pIcon;
        public Texture pGuideIcon;
        public string MissionName;
        public string MissionDescription;
        public cnMissionNode mission;
    }

    /// <summary>
    /// Rebuilds the three type buckets from a node list. Each row takes its name from the mission
    /// string table and its summary through the journal row's summary id.
    /// </summary>
    void SortMission(ArrayList mission)
    {
        GuideArray.Clear();
        NanoArray.Clear();
        NormalArray.Clear();

        foreach (cnMissionNode cmn in mission)
        {
            MissionElement me = cmn.GetMe();
            MissionJournalElement mje = new MissionJournalElement();

            mje.mission = cmn;
            mje.MissionName = missionTableScript.m_pMissionStringData[me.m_iHMissionName].m_pstrNameString;
            mje.MissionDescription = missionTableScript.m_pMissionStringData[missionTableScript.m_pJournalData[me.m_iSTJournalIDAdd].m_iMissionSummary].m_pstrNameString;

            string name = "";

            if (me.m_iHJournalNPCID > 0)
            {
                mje.pIcon = GetItemIcon((int)eItemType.eItemType_Npc, me.m_iHJournalNPCID, ref name);
            }
            switch (me.m_iHMissionType)
            {
                case (int)eMissionTypeProperty.Guide: GuideArray.Add(mje); break;
                case (int)eMissionTypeProperty.Nano: NanoArray.Add(mje); break;
                case (int)eMissionTypeProperty.Normal: NormalArray.Add(mje); break;
            }
        }
    }

    /// <summary>
    /// Expand state of the three completed-tab sections. SetActive sets all three to true on every
    /// reload.
    /// </summary>
    bool bNormalExpand;
    bool bNanoExpand;
    bool bGuideExpand;

    void DoWindowRight()
    {
        GUI.skin = pMenuRSkin;
        Rect rightBackRect = RightBox;

        // The close button sits 40 pixels in from the window's right edge and ends the journal
        // through EndMode.
        Rect closerect = new Rect(WindowRect.width - 40, rightBackRect.y, 32, 32);
        if (GUI.Button(closerect, "", GUI.skin.GetStyle("CloseButton")))
        {
            SoundUtil.ButtonSound();
            EndMode();
        }

        Rect helpRect = new Rect(WindowRect.width - 50, 608, 30, 30);

        if (GUI.Button(helpRect, ""))
        {
            SoundUtil.ButtonSound();
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame,
                                        (int)cnGameModeEvent.INIT_HELP_GUIDE);
            // The help guide is opened with a fixed argument, and the journal stays open behind
            // it.
            cnEvent.SendEvent(ev, 46);
        }

        // Offer and reward modes show the list under a plain box with no tabs. In list modes the
        // other tab is drawn as a toggle whose stored value is false, so it returns true only when
        // clicked.
        if (CurrentMode == eJournalMode.eJM_Allow ||
            CurrentMode == eJournalMode.eJM_Reward)
        {
            GUI.Box(RightBox, TextManager.GetStr("Active Mission List"), GUI.skin.GetStyle("AllowTab"));
        }
        else if (bActiveMode[0])
        {
            Rect toggleRect = new Rect(680, 11, 100, 30);
            if (GUI.Toggle(toggleRect, bActiveMode[1], TextManager.GetStr("Completed"), GUI.skin.GetStyle("Tab2")))
            {
                SoundUtil.Playsound("Tab_Click01");
                SetActiveMode(1);
            }

            GUI.Box(RightBox, TextManager.GetStr("Active"), GUI.skin.GetStyle("Active_Tab"));
        }
        else
        {
            Rect toggleRect = new Rect(597, 11, 100, 30);
            if (GUI.Toggle(toggleRect, bActiveMode[0], TextManager.GetStr("Active"), GUI.skin.GetStyle("Tab1")))
            {
                SoundUtil.Playsound("Tab_Click01");
                SetActiveMode(0);
            }

            GUI.Box(RightBox, TextManager.GetStr("Completed"), GUI.skin.GetStyle("Compl_Tab"));
        }

        GUI.BeginGroup(RightBox);

        if (iSelectTab == 0)
        {
            Rect scrollRect = new Rect(0, 0, 350, 0);
            scrollRect.height += 110;

            // Empty slots are 42 pixels tall and filled ones 71, so each section reserves its
            // fixed capacity. For example, 2 world missions give 2*71 + 2*42 = 226. A count above
            // the capacity makes the second term negative.
            scrollRect.height += (NanoArray.Count * 71);
            scrollRect.height += (1 - NanoArray.Count) * 42;

            scrollRect.height += (GuideArray.Count * 71);
            scrollRect.height += (1 - GuideArray.Count) * 42;

            scrollRect.height += (NormalArray.Count * 71);
            scrollRect.height += (4 - NormalArray.Count) * 42;

            int iY = 5;

            // The list viewport is fixed at 368 by 558 pixels. Its scroll position is shared with
            // the mouse-wheel handling in Update.
            Rect listRect = new Rect(11, 40, 368, 558);
            pointScroll = GUI.BeginScrollView(listRect, pointScroll, scrollRect);

            Rect titlerect = new Rect(5, iY, 300, 24);
            GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("NANO MISSION"), pMissionIcon[5]), GUI.skin.GetStyle("BigFont16"));

            titlerect = new Rect(290, iY, 100, 20);
            GUI.Label(titlerect, NanoArray.Count + "/" + (1).ToString(), GUI.skin.GetStyle("BigFont16"));
            iY += 20;

            iY = RenderActive(NanoArray, iY, 1);

            // With a guide value, the section icon is the entry at iGuide - 1. Without one, or
            // without a status, entry 4 is used.
            if (ownStatus == null || ownStatus.iGuide == 0)
            {
                titlerect = new Rect(5, iY, 300, 24);
                GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("GUIDE MISSION"), pMissionIcon[4]), GUI.skin.GetStyle("BigFont16"));
            }
            else
            {
                titlerect = new Rect(5, iY, 300, 24);
                GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("GUIDE MISSION"), pMissionIcon[ownStatus.iGuide - 1]), GUI.skin.GetStyle("BigFont16"));
            }

            titlerect = new Rect(290, iY, 100, 20);
            GUI.Label(titlerect, GuideArray.Count + "/" + (1).ToString(), GUI.skin.GetStyle("BigFont16"));
            iY += 20;

            iY = RenderActive(GuideArray, iY, 1);

            titlerect = new Rect(5, iY, 300, 24);
            GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("WORLD MISSIONS"), pMissionIcon[6]), GUI.skin.GetStyle("BigFont16"));

            titlerect = new Rect(290, iY, 100, 20);
            GUI.Label(titlerect, NormalArray.Count + "/" + (4).ToString(), GUI.skin.GetStyle("BigFont16"));
            iY += 20;

            iY = RenderActive(NormalArray, iY, 4);

            GUI.EndScrollView();
        }
        else
        {
            // The base of 140 covers the three headers and gaps. Each expanded section adds 71
            // pixels per mission, and collapsed sections add nothing.
            Rect scrollRect = new Rect(0, 0, 350, 0);
            scrollRect.height += 140;

            if (bNanoExpand)
            {
                scrollRect.height += (NanoArray.Count * 71);
            }

            if (bGuideExpand)
            {
                scrollRect.height += (GuideArray.Count * 71);
            }

            if (bNormalExpand)
            {
                scrollRect.height += (NormalArray.Count * 71);
            }

            int iY = 5;

            Rect listRect = new Rect(11, 40, 368, 558);
            pointScroll = GUI.BeginScrollView(listRect, pointScroll, scrollRect);

            Rect toggleRect = new Rect(5, iY, 22, 22);
            bool btemp = GUI.Toggle(toggleRect, bNanoExpand, "");

            if (btemp != bNanoExpand)
            {
                SoundUtil.ButtonSound();
                bNanoExpand = btemp;
            }

            Rect titlerect = new Rect(30, iY, 250, 24);
            GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("NANO MISSION"), pMissionIcon[5]), GUI.skin.GetStyle("BigFont16"));

            titlerect = new Rect(290, iY, 100, 20);
            GUI.Label(titlerect, NanoArray.Count.ToString(), GUI.skin.GetStyle("BigFont16"));
            iY += 30;

            // Sections advance y only when expanded, plus a fixed 10-pixel gap between sections.
            if (bNanoExpand) iY = RenderComplete(NanoArray, iY);
            iY += 10;

            toggleRect = new Rect(5, iY, 22, 22);
            btemp = GUI.Toggle(toggleRect, bGuideExpand, "");

            if (btemp != bGuideExpand)
            {
                SoundUtil.ButtonSound();
                bGuideExpand = btemp;
            }

            if (ownStatus == null || ownStatus.iGuide == 0)
            {
                titlerect = new Rect(30, iY, 250, 24);
                GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("GUIDE MISSION"), pMissionIcon[4]), GUI.skin.GetStyle("BigFont16"));
            }
            else
            {
                titlerect = new Rect(30, iY, 250, 24);
                GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("GUIDE MISSION"), pMissionIcon[ownStatus.iGuide - 1]), GUI.skin.GetStyle("BigFont16"));
            }

            titlerect = new Rect(290, iY, 100, 20);
            GUI.Label(titlerect, GuideArray.Count.ToString(), GUI.skin.GetStyle("BigFont16"));
            iY += 30;

            if (bGuideExpand) iY = RenderComplete(GuideArray, iY);
            iY += 10;

            toggleRect = new Rect(5, iY, 22, 22);
            btemp = GUI.Toggle(toggleRect, bNormalExpand, "");

            if (btemp != bNormalExpand)
            {
                SoundUtil.ButtonSound();
                bNormalExpand = btemp;
            }

            titlerect = new Rect(30, iY, 250, 24);
            GUI.Label(titlerect, new GUIContent(" " + TextManager.GetStr("WORLD MISSIONS"), pMissionIcon[6]), GUI.skin.GetStyle("BigFont16"));

            titlerect = new Rect(290, iY, 100, 20);
            GUI.Label(titlerect, NormalArray.Count.ToString(), GUI.skin.GetStyle("BigFont16"));
            iY += 30;

            if (bNormalExpand) iY = RenderComplete(NormalArray, iY);
            GUI.EndScrollView();
        }
        // The frame is drawn after the list, so it lies over the list edges.
        Rect boxrect = new Rect(5, 32, 350, 571);
        GUI.Box(boxrect, "", GUI.skin.GetStyle("window"));

        GUI.EndGroup();
    }

    /// <summary>
    /// Draws one section's rows and returns the y where the next section starts. The selected
    /// mission gets a focus bar and an extra 10 pixels. The shown mission is drawn expanded with
    /// its NPC portrait, and other rows are compact. Unused capacity is filled with placeholders.
    /// </summary>
    int RenderActive(ArrayList arList, int y, int max)
    {
        Color prevColor = GUI.color;

        int iCount = 0;

        foreach (MissionJournalElement mje in arList)
        {
            bool bSelected = false;

            // The selected row draws the current-mission bar above itself and pushes its contents
            // down by 10 pixels.
            if (SelectMission != null && SelectMission.GetMe().m_iHMissionID == mje.mission.GetMe().m_iHMissionID)
            {
                bSelected = true;
                Rect FocusBox = new Rect(5, y, 126, 19);
                GUI.DrawTexture(FocusBox, CurrentMissionTex);

                y += 10;
            }

            string title = missionTableScript.m_pMissionStringData[mje.mission.GetMe().m_iHCurrentObjective].m_pstrNameString;

            // The mission shown on the left is drawn as an expanded 101-pixel entry with the NPC
            // icon. Every other entry advances 71 pixels.
            if (mje.mission.GetMe().m_iHTaskID == currentMission.m_iHTaskID)
            {
                if (CurrentMode == eJournalMode.eJM_ActiveMission || CurrentMode == eJournalMode.eJM_CompletedMission)
                {
                    Rect ToggleRect = new Rect(311, y + 32, 22, 22);
                    bool btemp = GUI.Toggle(ToggleRect, bSelected, "", GUI.skin.GetStyle("IconToggle"));

                    Rect joinrect = new Rect(6, y, 330, 86);

                    if (GUI.Button(joinrect, "", GUI.skin.GetStyle("MissionBack")))
                    {
                        // Clicking the expanded row sets it as the shown mission again, which
                        // reloads every display field.
                        SetCurrentMission(mje.mission.GetMe());
                        SoundUtil.ButtonSound();
                    }

                    Rect rect = new Rect(3, y - 3, 336, 92);
                    GUI.Box(rect, "", GUI.skin.GetStyle("TextArea"));

                    rect = new Rect(10, y + 10, 68, 68);
                    GUI.Label(rect, NpcTexture, GUI.skin.GetStyle("npcicon"));

                    rect = new Rect(85, y + 5, 200, 35);
                    GUI.Label(rect, mje.MissionName, GUI.skin.GetStyle("Box"));

                    rect = new Rect(85, y + 35, 200, 50);
                    GUI.Label(rect, title);

                    ToggleRect = new Rect(311, y + 32, 22, 22);
                    GUI.Toggle(ToggleRect, bSelected, "", GUI.skin.GetStyle("IconToggle"));

                    // A toggle can only make a mission current. Clicking an already-current
                    // mission's toggle does not clear the selection.
                    if (btemp != bSelected)
                    {
                        // 선택됨.
                        SoundUtil.ButtonSound();

                        if (btemp && !bSelected)
                        {
                            SelectMission = mje.mission;
                            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission,
                                                        (int)cnMissionManager.FuncType.SetSelectedMission);
                            ev[0] = mje.mission.GetMe().m_iHMissionID;
                            cnEvent.SendEvent(ev);
                        }
                    }

                    // The pointer arrow is drawn only when its row lies inside the 0 to 528 pixel
                    // visible part of the scroll view.
                    if (y + 30 - pointScroll.y < 528 && y + 30 - pointScroll.y > 0)
                    {
                        Rect focusrect = new Rect(-23, 30 + y, 30, 22);
                        GUI.DrawTexture(focusrect, currectPointTex);
                    }
                    y += 71 + 30;
                    iCount = iCount + 1;
                    continue;
                }
            }

            Rect toggleRect = new Rect(311, y + 20, 22, 22);
            bool bTemp = GUI.Toggle(toggleRect, bSelected, "", GUI.skin.GetStyle("IconToggle"));

            Rect joinRect = new Rect(6, y, 330, 56);

            if (GUI.Button(joinRect, "", GUI.skin.GetStyle("MissionBack")))
            {
                // Compact rows change the shown mission only in list modes. In offer and reward
                // modes a click only plays the sound.
                if (CurrentMode == eJournalMode.eJM_ActiveMission || CurrentMode == eJournalMode.eJM_CompletedMission)
                {
                    SetCurrentMission(mje.mission.GetMe());
                }
                SoundUtil.ButtonSound();
            }


            if (bSelected)
            {
                Rect rect = new Rect(3, y - 3, 336, 62);
                GUI.Box(rect, "", GUI.skin.GetStyle("TextField"));
            }

            Rect titlerect = new Rect(15, y + 5, 280, 25);
            GUI.Label(titlerect, mje.MissionName, GUI.skin.GetStyle("BigFont14"));

            titlerect = new Rect(15, y + 25, 280, 30);
            GUI.Label(titlerect, title);

            toggleRect = new Rect(311, y + 20, 22, 22);
            GUI.Toggle(toggleRect, bSelected, "", GUI.skin.GetStyle("IconToggle"));

            if (bTemp != bSelected)
            {
                // 선택됨.
                if (CurrentMode == eJournalMode.eJM_ActiveMission || CurrentMode == eJournalMode.eJM_CompletedMission)
                {
                    SoundUtil.ButtonSound();

                    if (bTemp && !bSelected)
                    {
                        SelectMission = mje.mission;

                        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission,
                                                     (int)cnMissionManager.FuncType.SetSelectedMission);

                        ev[0] = mje.mission.GetMe().m_iHMissionID;

                        cnEvent.SendEvent(ev);
                    }
                }
            }
            y += 71;
            iCount++;
        }

        // Unused slots up to the category maximum are drawn as dimmed placeholders, each taking 42
        // pixels.
        while (iCount < max)
        {
            Color ccol = Color.white;
            ccol.a = 0.5f;
            GUI.color = ccol;
            Rect rect = new Rect(6, y, 330, 27);
            GUI.Box(rect, "", GUI.skin.GetStyle("MissionBack"));
            GUI.color = Color.white;
            iCount++;
            y += 42;
        }

        return y;
    }

    /// <summary>
    /// Rebuilds the list ordered by minimum level and then by name, using the default string
    /// comparer. For example, (3, "B"), (1, "C") and (1, "A") become A, C, B. Rows are moved back
    /// into the same ArrayList.
    /// </summary>
    void SortCompleteMissionArrayList(ref ArrayList missionList)
    {
        // The sorted count is shared by all three completed lists. A list whose size equals the
        // last sorted list's size is left unsorted.
        if (sortedCompleteMissionCount == missionList.Count)
        {
            return;
        }


        SortedList<int, SortedList<string, MissionJournalElement>> tempList = new SortedList<int, SortedList<string, MissionJournalElement>>();

        int level = 0;

        foreach (MissionJournalElement mission in missionList)
        {
            level = mission.mission.GetMe().m_iCTRReqLvMin;

            if (tempList.ContainsKey(level))
            {
                // Missions are ordered by minimum level, then by name. SortedList.Add throws if
                // two missions share both level and name.
                tempList[level].Add(mission.MissionName, mission);
            }
            else
            {
                SortedList<string, MissionJournalElement> innerList = new SortedList<string, MissionJournalElement>();
                innerList.Add(mission.MissionName, mission);
                tempList.Add(level, innerList);
            }
        }


        missionList.Clear();


        foreach (SortedList<string, MissionJournalElement> innerList in tempList.Values)
        {
            foreach (MissionJournalElement mission in innerList.Values)
            {
                missionList.Add(mission);
            }
        }

        sortedCompleteMissionCount = missionList.Count;
    }

    /// <summary>
    /// Completed rows have no selection toggles and no placeholders. The row of the shown mission
    /// is drawn expanded with its portrait and summary, and other rows are compact.
    /// </summary>
    int RenderComplete(ArrayList arList, int y)
    {
        // Sorting works on the same ArrayList instance in place. The ref parameter only rebinds
        // the local variable.
        SortCompleteMissionArrayList(ref arList);

        foreach (MissionJournalElement mje in arList)
        {
            if (mje.mission.GetMe().m_iHTaskID == currentMission.m_iHTaskID)
            {
                if (CurrentMode == eJournalMode.eJM_ActiveMission || CurrentMode == eJournalMode.eJM_CompletedMission)
                {
                    Rect joinRect = new Rect(6, y, 330, 86);

                    if (GUI.Button(joinRect, "", GUI.skin.GetStyle("MissionBack")))
                    {
                        SetCurrentMission(mje.mission.GetMe());
                        SoundUtil.ButtonSound();
                    }

                    Rect rect = new Rect(3, y - 3, 336, 92);
                    GUI.Box(rect, "", GUI.skin.GetStyle("TextArea"));

                    rect = new Rect(10, y + 10, 68, 68);
                    GUI.Label(rect, NpcTexture, GUI.skin.GetStyle("npcicon"));

                    rect = new Rect(85, y + 5, 200, 30);
                    GUI.Label(rect, " " + mje.MissionName, GUI.skin.GetStyle("BigFont14"));

                    rect = new Rect(85, y + 35, 200, 50);
                    GUI.Label(rect, mje.MissionDescription);

                    if (y + 30 - pointScroll.y < 528 && y + 30 - pointScroll.y > 0)
                    {
                        Rect focusrect = new Rect(-23, 30 + y, 30, 22);
                        GUI.DrawTexture(focusrect, currectPointTex);
                    }

                    y += 71 + 30;
                    continue;
                }
            }

            Rect joinButton = new Rect(6, y, 330, 56);

            if (GUI.Button(joinButton, "", GUI.skin.GetStyle("MissionBack")))
            {
                if (CurrentMode == eJournalMode.eJM_ActiveMission || CurrentMode == eJournalMode.eJM_CompletedMission)
                {
                    SetCurrentMission(mje.mission.GetMe());
                }
                SoundUtil.ButtonSound();
            }

            Rect titlerect = new Rect(15, y + 5, 280, 30);
            GUI.Label(titlerect, " " + mje.MissionName, GUI.skin.GetStyle("BigFont14"));

            titlerect = new Rect(15, y + 25, 280, 30);
            GUI.Label(titlerect, mje.MissionDescription);

            y += 71;
        }

        return y;
    }

    /// <summary>
    /// bForce keeps CurrentMode unchanged while still reloading the list. This matters for offer
    /// and reward modes, which must not be switched to a list mode.
    /// </summary>
    void SetActive(bool bForce)
    {
        eJournalMode currentMode = eJournalMode.eJM_ActiveMission;

        if (iSelectTab == 1)
        {
            currentMode = eJournalMode.eJM_CompletedMission;
        }

        if (currentMode != CurrentMode || bForce)
        {
            if (CurrentMode == eJournalMode.eJM_ActiveMission || CurrentMode == eJournalMode.eJM_CompletedMission)
            {
                if (!bForce)
                {
                    CurrentMode = currentMode;
                }
            }

            if (iSelectTab == 0)
            {
                cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission,
                                            (int)cnMissionManager.FuncType.GetMissionList);
                cnEvent.SendEvent(ev);
                ArrayList mission = (ArrayList)ev[0];

                SortMission(mission);

                if (CurrentMode == eJournalMode.eJM_ActiveMission)
                {
                    Logger.Log("active");
                    SetCurrentMission(null);
                }
            }
            else
            {
                cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Mission,
                                            (int)cnMissionManager.FuncType.GetCompleteMissionNodeArray);
                cnEvent.SendEvent(ev);

                ArrayList mission = (ArrayList)ev[0];

                SortMission(mission);

                if (CurrentMode == eJournalMode.eJM_CompletedMission)
                {
                    // In the completed tab, the first completed mission is shown. With none, the
                    // left pane shows "No mission selected".
                    if (mission.Count > 0)
                    {
                        cnMissionNode mission1 = (cnMissionNode)mission[0];
                        SetCurrentMission(mission1.GetMe());
                    }
                    else
                    {
                        currentReward = null;
                        currentMission = null;
                    }
                }
            }

            bNormalExpand = true;
            bNanoExpand = true;
            bGuideExpand = true;
        }
    }
    /// <summary>
    /// Slide animation state: the pivot and angle are set by Update, and the scale grows in Update
    /// while the slide flag is on.
    /// </summary>
    Vector2 SlidePivot;
    float fAngle;
    float fScale;
    /// <summary>
    /// Scroll positions of the reward area and the mission list. pointScroll is also moved by the
    /// mouse wheel and is read when deciding whether the pointer arrow is visible.
    /// </summary>
    Vector2 pointReward = Vector2.zero;
    Vector2 pointScroll = Vector2.zero;
    /// <summary>
    /// CurrentMissionTex is the bar drawn over the selected mission, and currectPointTex is the
    /// arrow pointing at the shown mission.
    /// </summary>
    public Texture CurrentMissionTex;
    public Texture currectPointTex;

    void DoWindowPopUP()
    {
        GUI.skin = pMenuSkin;

        if (bPopMenu == false)
        {
            return;
        }

        // Equipment and vehicles use the large panel size. Every other type uses the small panel,
        // so the centring math is repeated for each size.
        Rect InfoRect = ItemPopRect;

        // Up to three item panels are centred side by side with 15-pixel gaps. For example, three
        // panels take 3 * width + 30 pixels.
        if (rewardItem.iType <= (int)eItemType.eItemType_Back ||
            rewardItem.iType == (int)eItemType.eItemType_Vehicle)
        {
            InfoRect.y = (WindowRect.height - ItemPopRect.height) / 2;

            if (rewardItem.Icon && equipItem.Icon && backupItem.Icon)
            {
                InfoRect.x = (WindowRect.width - (ItemPopRect.width * 3 + 30)) / 2;
            }
            else if (rewardItem.Icon && (equipItem.Icon || backupItem.Icon))
            {
                InfoRect.x = (WindowRect.width - (ItemPopRect.width * 2 + 15)) / 2;
            }
            else
            {
                InfoRect.x = (WindowRect.width - ItemPopRect.width) / 2;
            }
        }
        else
        {
            InfoRect = ItemPopRectSmall;
            InfoRect.y = (WindowRect.height - ItemPopRectSmall.height) / 2;

            if (rewardItem.Icon && equipItem.Icon && backupItem.Icon)
            {
                InfoRect.x = (WindowRect.width - (ItemPopRectSmall.width * 3 + 30)) / 2;
            }
            else if (rewardItem.Icon && (equipItem.Icon || backupItem.Icon))
            {
                InfoRect.x = (WindowRect.width - (ItemPopRectSmall.width * 2 + 15)) / 2;
            }
            else
            {
                InfoRect.x = (WindowRect.width - ItemPopRectSmall.width) / 2;
            }
        }

        // Only the reward panel is compared, against the equipped item. The equipped and backup
        // panels are drawn with no comparison, so their stats stay white.
        DoInfo(rewardItem, equipItem, InfoRect, TextManager.GetStr("Reward"));

        if (equipItem.Icon)
        {
            InfoRect.x += InfoRect.width + 15;
            DoInfo(equipItem, null, InfoRect, TextManager.GetStr("Equipped"));
        }

        if (backupItem.Icon)
        {
            InfoRect.x += InfoRect.width + 15;
            DoInfo(backupItem, null, InfoRect, TextManager.GetStr("Backup"));
        }
    }

    /// <summary>
    /// Draws one popup panel inside its own group. It returns at once when the item has no icon.
    /// Equipment and vehicles get the large background and a stats block, and other types show only
    /// the icon, name and description.
    /// </summary>
    void DoInfo(cnItemDisplayInfo item, cnItemDisplayInfo tempitem, Rect wRect, string title)
    {
        if (item.Icon == null)
        {
            return;
        }

        Rect backgroundIcon;

        if (item.iType <= (int)eItemType.eItemType_Back ||
            item.iType == (int)eItemType.eItemType_Vehicle)
        {
            backgroundIcon = new Rect(wRect.x + 2, wRect.y + 170, 305, 84);
            GUI.DrawTexture(wRect, PopupBackTexture);
            // Vehicles share the large panel but skip the equipment backdrop texture.
            if (item.iType != (int)eItemType.eItemType_Vehicle)
            {
                GUI.DrawTexture(backgroundIcon, equipTexture);
            }
        }
        else
        {
            GUI.DrawTexture(wRect, PopupSmallBack);
        }

        GUI.BeginGroup(wRect);

        if (GUI.Button(exitButtonRect, "", GUI.skin.GetStyle("CloseButton")))
        {
            SoundUtil.ButtonSound();
            bPopMenu = false;
        }

        GameObject manager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
        InventoryManagerScript invenMan = (InventoryManagerScript)manager.GetComponent(typeof(InventoryManagerScript));

        GUI.color = Color.black;
        GUI.Label(TitleRect, title, GUI.skin.GetStyle("bigfont14"));
        GUI.color = Color.white;
        GUI.Label(IconRect, "", invenMan.FFSlot);
        GUI.Label(IconRect, item.Icon);

        if (item.iType <= (int)eItemType.eItemType_Head)
        {
            // The high 16 bits of iOpt hold the combine type. The low 16 bits hold the enchant
            // value, and the level shown is that value minus 1, so 3 shows "+2".
            short gumType = (short)((item.iOpt & 0xffff0000) >> 16);
            if (localized.combine == eCombine.eUse && gumType > 0)
            {
                Rect Rect5 = new Rect(IconRect.x + 36, IconRect.y + 36, 26, 26);
                GUI.Label(Rect5, "", (GUIStyle)"combi");
            }

            // The enchant badge needs the low half to be at least 2, so a value of 1 draws
            // nothing.
            if (localized.korEnchant == eKorEnchant.eUse && (item.iOpt & 0x0000ffff) > 1)
            {
                int enchantLevel = (item.iOpt & 0x0000ffff);
                enchantLevel -= 1;

                Rect Rect5 = new Rect(IconRect.x, IconRect.y + 52, 25, 12);
                GUI.Label(Rect5, "+" + enchantLevel.ToString(), (GUIStyle)"enchantlevel");
            }
        }

        GUILayout.BeginArea(NameRect);
        GUILayout.Label(item.Name, GUI.skin.GetStyle("bigfont14"));

        if (item.iType <= (int)eItemType.eItemType_Back ||
            item.iType == (int)eItemType.eItemType_Vehicle)
        {
            GUI.color = Color.yellow;
            GUILayout.Label(TextManager.GetStr("level") + " " + item.iLevel, GUI.skin.GetStyle("bigfont14"));
            GUI.color = Color.white;
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndArea();

        GUI.Label(DescriptRect, item.Description);

        if (item.iType <= (int)eItemType.eItemType_Back ||
            item.iType == (int)eItemType.eItemType_Vehicle)
        {
            GUIStyle gs = new GUIStyle(GUI.skin.GetStyle("bigfont14"));
            gs.alignment = TextAnchor.MiddleCenter;

            // Stats are compared against the equipped item. Red means the equipped item is higher
            // and green means the reward is higher. -1000 means there is nothing to compare.
            if (tempitem != null && tempitem.Icon != null)
            {
                SetColor(tempitem.iPointRat, item.iPointRat);
            }
            else
            {
                SetColor(-1000, item.iPointRat);
            }
            GUI.Label(rectOneLabel, item.iPointRat.ToString(), gs);

            if (tempitem != null && tempitem.Icon != null)
            {
                SetColor(tempitem.iGroupRat, item.iGroupRat);
            }
            else
            {
                SetColor(-1000, item.iGroupRat);
            }
            GUI.Label(rectGroupLabel, item.iGroupRat.ToString(), gs);

            if (tempitem != null && tempitem.Icon != null)
            {
                SetColor(tempitem.iDefenseRat, item.iDefenseRat);
            }
            else
            {
                SetColor(-1000, item.iDefenseRat);
            }

            GUI.Label(rectDefenseLabel, item.iDefenseRat.ToString(), gs);

            GUI.color = Color.white;
            GUI.Label(rectStatusLabel, TextManager.GetStr("Info"), GUI.skin.GetStyle("bigfont14"));

            GUILayout.BeginArea(InfoRect);
            GUILayout.Label(TextManager.GetStr("STATS"), GUI.skin.GetStyle("bigfont14"));

            DrawInfo(TextManager.GetStr("Type"), item.TypeName);
            DrawInfo(TextManager.GetStr("Range"), item.RateOfFire);
            DrawInfo(TextManager.GetStr("Rarity"), item.Rarity);

            DrawInfo(TextManager.GetStr("Trade availability"), item.Trade);

            GUILayout.EndArea();
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Any comparison value above -1000 counts as real. For example, an equipped value of 10
    /// against a reward value of 12 gives green, and equal values give white.
    /// </summary>
    void SetColor(int iTempNum, int iNum)
    {
        if (iTempNum > -1000)
        {
            if (iTempNum > iNum)
            {
                GUI.color = Color.red;
            }
            else if (iTempNum == iNum)
            {
                GUI.color = Color.white;
            }
            else
            {
                GUI.color = Color.green;
            }
        }
        else
        {
            GUI.color = Color.white;
        }
    }

    /// <summary>
    /// Draws one stat row with a 130-pixel label and a 160-pixel value, using the same colour rule
    /// as SetColor, and resets the colour afterwards.
    /// </summary>
    void DrawStat(string name, int iTempNum, int iNum)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(name, GUI.skin.GetStyle("RightLabel"),
                        GUILayout.Width(130),
                        GUILayout.Height(20));

        if (iTempNum > -1000)
        {
            if (iTempNum > iNum)
            {
                GUI.color = Color.red;
            }
            else if (iTempNum == iNum)
            {
                GUI.color = Color.white;
            }
            else
            {
                GUI.color = Color.green;
            }
        }
        else
        {
            GUI.color = Color.white;
        }

        GUILayout.Label(iNum.ToString(), GUI.skin.GetStyle("CenterLabel"),
                        GUILayout.Width(160),
                        GUILayout.Height(20));

        GUI.color = Color.white;
        GUILayout.EndHorizontal();
    }

    void DrawInfo(string name, string info)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(name, GUI.skin.GetStyle("RightLabel"),
                        GUILayout.Width(130),
                        GUILayout.Height(20));

        // A value equal to the localized "N/A" text is drawn in blue, and the colour is reset
        // after the row.
        if (info == TextManager.GetStr("N/A"))
        {
            GUI.color = Color.blue;
        }

        GUILayout.Label(info, GUI.skin.GetStyle("CenterLabel"),
                        GUILayout.Width(160),
                        GUILayout.Height(20));

        GUI.color = Color.white;
        GUILayout.EndHorizontal();

    }
    /// <summary>
    /// Opens the popup for slot iSlot of box 0 or box 1. It fills the reward panel, and for
    /// equipment or vehicles it also fills the equipped item from the avatar's slot. Both
    /// comparison icons are cleared first, so panels from an earlier popup do not remain.
    /// </summary>
    void SetPopupItem(int iRewardType, int iSlot)
    {
        if (currentReward == null) return;
        bPopMenu = true;

        int itemid;
        int itemtype;
        if (iRewardType == 0)
        {
            itemid = currentReward.m_iMissionRewardItemID[iSlot];
            itemtype = currentReward.m_iMissionRewarItemType[iSlot];
        }
        else
        {
            itemid = currentReward.m_iMissionRewardItemID2[iSlot];
            itemtype = currentReward.m_iMissionRewardItemType2[iSlot];
        }

        equipItem.Icon = null;
        backupItem.Icon = null;

        rewardItem.SetData(itemtype, itemid, 1);

        Transform player = UserContainer.GetPlayer();
        cnAvatarStatus status = player.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

        if (itemtype <= (int)eItemType.eItemType_Back ||
            itemtype == (int)eItemType.eItemType_Vehicle)
        {
            // iEquipAttri holds the equipped template id per slot, and GetItemTypeToSlotNumber
            // maps the reward's item type to that slot. An id of 0 means nothing is equipped, so
            // the equipped panel stays hidden.
            int iEquipTempID = status.iEquipAttri[AvatarUtil.GetItemTypeToSlotNumber(itemtype)];

            if (iEquipTempID > 0)
            {
                cnEvent c = new cnEvent((int)cnEvent.ManagerType.User,
                                        (int)UserContainer.FuncType.ReceiveSlot,
                                        (int)UserSlot.FuncType.GetEntity);

                // The slot entity supplies the equipped item's option value, so its combine and
                // enchant badges match the worn item.
                cnEvent.SendEvent(c, 0, 0, itemtype);

                OCSlotEntity itemSlot = (OCSlotEntity)c[0];

                equipItem.SetData(itemtype, iEquipTempID, itemSlot.Item.iItemOpt);
            }

            // For a hat reward, the panel also reads the BACKPACK slot. The value read is shown in
            // the third "Backup" panel, using the hat's item type.
            if (itemtype == (int)eItemType.eItemType_Hand)
            {
                iEquipTempID = status.iEquipAttri[(int)csDefines.EQUIP_SLOT_HAND_EX];

                cnEvent c = new cnEvent((int)cnEvent.ManagerType.User,
                                (int)UserContainer.FuncType.ReceiveSlot,
                                (int)UserSlot.FuncType.GetEntity);

                cnEvent.SendEvent(c, 0, 0, (int)csDefines.EQUIP_SLOT_HAND_EX);

                OCSlotEntity itemSlot = (OCSlotEntity)c[0];
                if (iEquipTempID > 0)
                {
                    backupItem.SetData(itemtype, iEquipTempID, 1);
                }
            }
        }
    }

    /// <summary>
    /// Records which task is awaiting a server reply and whether a request is in flight. While
    /// bSendPacket is true, Update ignores Space and Escape and OnGUI disables input. Call
    /// Send(false, 0) on every reply path, or the journal stays locked.
    /// </summary>
    void Send(bool send, int iTaskID)
    {
        iSendTaskID = iTaskID;
        bSendPacket = send;
    }
}
