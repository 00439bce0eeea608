/*
 * Runs a destination-picking warp screen. InitMode is reached through ReceiveEvent; it reads
 * whether an item or an NPC opened the screen, picks a world map texture from the player's zone,
 * loads the transportation table and builds TransportList through GetWarpList. OnGUI draws a
 * centered window whose left list and right map share iSelectTrans, which only SelectTrans sets.
 * Pressing the go button runs Trans, which checks the row and the player's Taros, then sets bWarp
 * and a start time. Update sends the request packet 1.5 seconds later, sets bSend and fades, and
 * the GUI stays hidden while either flag is set. ReceivePacket ends the mode through Exit on
 * success, or shows a message and clears bSend on failure so the player can choose again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
internal partial class cnTrans : MonoBehaviour {
    // 자신의 이름
    public static string OwnName = "TransportMode";
    //외부 전달변수.
    public Texture WorldMap;
    /// <summary>
    /// Drawn over the whole map rect on every repaint, after the destination icons.
    /// </summary>
    public Texture LineMap;
    /// <summary>
    /// Needs at least two textures: index 0 and index 1 are each swept down the map at their own
    /// speed in DoWindow.
    /// </summary>
    public Texture[] LineEffect;
    /// <summary>
    /// Instantiated once in Awake. In NPC mode the copy receives SetAvatar with the NPC transform,
    /// and its Camera is drawn in the list header when iTransType is 1.
    /// </summary>
    public GameObject pCameraPrefab;
    private GameObject pCamera;

    // Exterior
    private cnOwnAvatarStatus ownstatus;
    /// <summary>
    /// Becomes GUI.skin in OnGUI; DoWindow and DoLeft look up styles such as left_box, sel_box and
    /// right_back by name, so the skin must contain them.
    /// </summary>
    public GUISkin pMenuSkin;
    /// <summary>
    /// Set in InitMode only for NPC use, and only when the NPC transform is non-null; GetWarpList,
    /// Trans and Update read it on the NPC paths.
    /// </summary>
    private Status Npcstatus;

    /// <summary>
    /// Saved in InitMode before Update starts forcing the cursor unlocked each frame, and restored
    /// by Exit.
    /// </summary>
    private bool bCursor;					// 시스템 커서
    /// <summary>
    /// Set by Trans and cleared by Update once the request packet is sent; while true, the GUI is
    /// hidden and the mode key cannot close the screen.
    /// </summary>
    private bool bWarp;

    //Packet통신 관련
    private bool bSend;

    // 자체 제작 리소스.
    public Texture BackWindow;
    /// <summary>
    /// Map icon for registered destinations outside mode 2, and the start marker in those modes.
    /// </summary>
    public Texture RegWarpIcon;
    public Texture SelWarpIcon;
    public Texture UnRegWarpIcon;
    /// <summary>
    /// Drawn 26 pixels to the right of the start marker by RenderMyIcon.
    /// </summary>
    public Texture StartIcon;
    public Texture BloomSelectIcon;
    public Texture BloomIcon;
    /// <summary>
    /// Mode 2 map icon for destinations whose wyvern flag bit is not set.
    /// </summary>
    public Texture BlommIconU;
    /// <summary>
    /// Header image for modes 2 and 3, placed so that its bottom edge sits at y 124 whatever its
    /// height.
    /// </summary>
    public Texture Monkey;
    public Texture Bubble;

    //Extra InitParam
    private bool isItemUse;
    /// <summary>
    /// Cast to eItemLocation and sent with iSlotNum in every request packet, including NPC
    /// requests.
    /// </summary>
    private int eIL;
    private int iSlotNum;

    //function
    public enum FuncType
    {
        InitMode = 0,
        ReceivePacket,
        IsFuture,
        /// <summary>
        /// Max sizes arrayCallFunc, so any new function value must come before it and be registered
        /// in Awake.
        /// </summary>
        Max,
    }
    /// <summary>
    /// Each handler takes the incoming event, reads its arguments from numbered slots and may write
    /// results back into them.
    /// </summary>
    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Indexed by FuncType; ReceiveEvent calls the entry matching the event's function number.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    #region Map 관련 변수
    /// <summary>
    /// The part of the map texture currently shown, in 0..1 texture coordinates, eased toward
    /// TargetWorldMapRect on each repaint; RenderMyIcon also uses it to place icons. Starting from
    /// the default zero rect, its width after n repaints is 1 - 0.8^n, for example 0.488 after
    /// three.
    /// </summary>
    private Rect WorldMapRect;
    /// <summary>
    /// Only SelectTrans sets this, always to the full texture (0, 0, 1, 1).
    /// </summary>
    private Rect TargetWorldMapRect;
    #endregion

    #region Mode Var
    /// <summary>
    /// Only the width and height are used; OnGUI recomputes x and y each frame to center the
    /// window.
    /// </summary>
    public Rect WindowRect;
    public Rect close_butRect;    // 닫기 버튼.
    /// <summary>
    /// Screen rect inside the window group where the map, line overlay and icons are drawn;
    /// RenderMyIcon skips any icon that would cross its edges.
    /// </summary>
    public Rect map_picRect;
    public Rect gotoRect;

    /// <summary>
    /// Scroll view rect passed to DoLeft for the destination list.
    /// </summary>
    public Rect SelectRect;

    /// <summary>
    /// These rects are in world X/Z units: the player's position and each destination's vPos are
    /// tested against them directly.
    /// </summary>
    private Rect FutureZoneRect;
    private Rect DarkZoneRect;
    private Rect TutorialRect;

    /// <summary>
    /// Taken from the NPC's X/Z position in NPC mode; SelectTrans falls back to it when no row is
    /// selected.
    /// </summary>
    private Vector2 kStartPos;
    private Vector2 kTargetPos;

    // 클라이언트 데이터

    private ArrayList TransportList = new ArrayList();
    /// <summary>
    /// Transportation table fetched in InitMode; GetWarpList leaves the list empty when it is null.
    /// </summary>
    private TransportationTableScript tScript;

    /// <summary>
    /// Index into TransportList, or -1 for no selection; Trans and the selected-row drawing check
    /// it before indexing.
    /// </summary>
    private int iSelectTrans;
    private float fStartTimer;

    /// <summary>
    /// GetWarpList sets it, DoLeft picks the header image from it, and in DoWindow value 2 switches
    /// the map to broomstick icons without zone filtering.
    /// </summary>
    private int iTransType; //1 : npc  2:WYVERN  3:item
    
    #endregion

    #region Map1 관련 데이터.
    /// <summary>
    /// Phase of the LineEffect[0] sweep, advanced by 0.15 per second; fDeltaTime2 advances by 0.5
    /// per second and wraps at 1, so one LineEffect[1] pass lasts two seconds.
    /// </summary>
    private float fDeltaTime;
    private float fDeltaTime2;
    #endregion

    // 클라에서만 임시로 사용하는 자원들.
    public Texture tempIcon;
    public Texture TarosIcon;

    /// <summary>
    /// Both flags are chosen in InitMode. Outside the future zone, bDarkZone decides whether the
    /// map shows only dark-zone destinations or only the rest.
    /// </summary>
    private bool bDarkZone;
    private bool bFuture;

    #region 클래스
    /// <summary>
    /// One destination row, shared by the list and the map.
    /// </summary>
    private class TransportEl
    {
        /// <summary>
        /// Source of cost, vehicle id and end location; in item mode GetWarpList builds this
        /// element itself instead of taking it from the table.
        /// </summary>
        public TransportationElement element;
        public string name;
        public string region;
        /// <summary>
        /// Cost as display text; item mode stores "0".
        /// </summary>
        public string Taros;
        /// <summary>
        /// True when the player has registered the end location; disabled rows are drawn faded and
        /// cannot be selected in DoLeft.
        /// </summary>
        public bool bEnable;
        public Texture Icon;
        public Texture MapIcon;
        /// <summary>
        /// World X/Z of the end location, converted from table units with CoordUtil.Distance_SToC.
        /// </summary>
        public Vector2 vPos;
    }

    /// <summary>
    /// Position of the start marker: the table's start location in NPC modes, or the player's
    /// position in item mode.
    /// </summary>
    private Vector2 vStartLocation;
    #endregion

    /// <summary>
    /// Update subtracts the clamped mouse wheel value times 75; GUI.BeginScrollView in DoLeft keeps
    /// it in range.
    /// </summary>
    private Vector2 scrollPos;

    /// <summary>
    /// Registers the handlers before any event can arrive through ReceiveEvent, and creates the
    /// preview camera once for the life of this object.
    /// </summary>
    void Awake()
    {
        transform.name = OwnName;
        arrayCallFunc[(int)FuncType.InitMode] = new ManagerFunc(InitMode);
        arrayCallFunc[(int)FuncType.ReceivePacket] = new ManagerFunc(ReceivePacket);
        arrayCallFunc[(int)FuncType.IsFuture] = new ManagerFunc(IsFuture);
        pCamera = Instantiate(pCameraPrefab) as GameObject;
    }
    // Use this for initialization
    void Start()
    {
    }
    #region Mode 관련 수행 함수
    private void InitMode(cnEvent myevent)
    {
        // Slot 1 must hold a bool. With item use, slots 2 and 3 hold the item location and slot
        // number; otherwise slot 0 holds the NPC transform.
        isItemUse = (bool)myevent[1];

        if (isItemUse)
        {
            eIL = (int)myevent[2];
            iSlotNum = (int)myevent[3];
        }
        else
        {
            eIL = 4; // none
            iSlotNum = 0;
        }

        // The user manager fills slot 0 with the player transform during SendEvent, which is read
        // right after.
        cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
        cnEvent.SendEvent(tempEvent);

        Transform myAvt = (Transform)tempEvent[0];
        Vector2 pPos = new Vector2(myAvt.position.x, myAvt.position.z);

        // Future is tested first, and the tutorial area also counts as future; the dark-zone test
        // only runs outside it.
        if (IsFuture())
        {
            bFuture = true;
            WorldMap = AssetLoader.Load("UIAssets/UI_map/freezone_002.psd", typeof(Texture)) as Texture;
        }
        else
        {
            bFuture = false;
            if (DarkZoneRect.Contains(pPos))     // 어둠의 땅이면..
            {
                bDarkZone = true;
                WorldMap = AssetLoader.Load("UIAssets/UI_map/darkland_002.psd", typeof(Texture)) as Texture;

                
            }
            else
            {
                bDarkZone = false;
                WorldMap = AssetLoader.Load("UIAssets/UI_map/payzone_004.psd", typeof(Texture)) as Texture;
            }
        }

        // The table manager puts the transportation table script in slot 0.
        tempEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        cnEvent.SendEvent(tempEvent, TableContainer.TableObject.TransportationTable);

        tScript = (TransportationTableScript)tempEvent[0];

        bCursor = Screen.lockCursor;

        bWarp = false;

        // Clears the in-flight flag left by any earlier use, so OnGUI draws again.
        Send(false);

        if (!isItemUse)
        {
            Transform tObject;
            tObject = (Transform)myevent[0];

            if (tObject)
            {
                Npcstatus = tObject.GetComponent(typeof(Status)) as Status;
            }

            if (pCamera)
            {
                // Points the preview camera at the NPC for the mode 1 header.
                pCamera.SendMessage("SetAvatar", tObject);
            }

            kStartPos.x = tObject.transform.position.x;
            kStartPos.y = tObject.transform.position.z;

            kTargetPos = kStartPos;
        }
        
        // Trans and DoLeft read iTaros from this, and GetWarpList reads the registration flags.
        ownstatus = myAvt.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;

        // Must come after isItemUse, Npcstatus, tScript and ownstatus are set, because GetWarpList
        // reads all four.
        GetWarpList();// 이동 경로 리스트를 갱신한다

        // Starts with nothing selected, so the target falls back to the start position and the map
        // target is the full texture.
        iSelectTrans = -1; SelectTrans(-1);

        //웹 리소스
        if (BackWindow == null)
        {
            // Loaded again on each open after FreeAssets has dropped it.
            BackWindow = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
           
        }
    }

    /// <summary>
    /// Lets other managers ask the same question; the answer is written into slot 0 of their event.
    /// </summary>
    private void IsFuture(cnEvent myevent)
    {
        myevent[0] = IsFuture();
    }
    /// <summary>
    /// Queries the player's position again instead of using cached state, so the answer reflects
    /// where the player is now.
    /// </summary>
    private bool IsFuture()
    {
        cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
        cnEvent.SendEvent(tempEvent);

        Transform myAvt = (Transform)tempEvent[0];
        Vector2 pPos = new Vector2(myAvt.position.x, myAvt.position.z);

        if (FutureZoneRect.Contains(pPos) || TutorialRect.Contains(pPos))
        {
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Drops the background reference so the loader's collect can release it; Exit calls this last.
    /// </summary>
    public void FreeAssets()
    {

        if (BackWindow != null)
        {
            BackWindow = null;
        }
        
        JalvelorLoader.GabageCollect();
        Logger.Log("cnTrans Gabage Collect");
    }

    /// <summary>
    /// ElementFuncNumber must be a FuncType value below Max, otherwise the array index fails.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)// 메니저 호출 if(IsMine) Receive
    {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    /// <summary>
    /// Slot 0 holds the socket data; setting iReturn to 1 marks the packet as handled by this mode.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent) // 자기 자신이 해당 모드에서 받아야 할 패킷 수신.
    {
        csSocketData data = (csSocketData)myEvent[0];
        if (data != null)
        {
            switch (data.GetPacketType())
            {
                // Success closes the screen through Exit; bSend is left set because the mode is
                // ending.
                case (int)csDefines.P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC:
                    Exit();
                    myEvent.iReturn = 1;
                    SoundUtil.Playsound("Action_Sucess");
                    break;
                case (int)csDefines.P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL:
                    sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL comFail = data.GetStructT<sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL>(0);

                    // Each listed error code shows its own system message; any other code falls to
                    // the last branch.
                    if (comFail.iErrorCode == 5)   //경로 걸림
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 161, "", "", null);
                    }
                    else if (comFail.iErrorCode == 7)  //택 없음
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 116);
                    }
                    else if (comFail.iErrorCode == 8)  //1홉 소환불가존
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 162, "", "", null);
                    }
                    else    //모름
                    {
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, 163, "", "", null);
                    }
                    // Re-enables the GUI and the mode key so another destination can be tried.
                    Send(false);
                    myEvent.iReturn = 1;
                    break;
            }
        }
    }

    void Update()
    {
        // Keeps the cursor free for the whole time the screen is open; Exit puts back the state
        // saved in bCursor.
        Screen.lockCursor = false;
        // The request waits 1.5 seconds after Trans so the warp effect and sound can play first.
        // The bSend test keeps it from being sent twice, and Trans only sets bWarp after
        // confirming a selection, so iSelectTrans is valid here.
        if (bWarp && bSend == false)        // 워프 시작.
        {
            if (Time.time - fStartTimer > 1.5f)
            {
                TransportEl tTrans = (TransportEl)TransportList[iSelectTrans];

                if (isItemUse)
                {
                    // In item mode m_iEndLocation goes in the transportation id field, matching
                    // the element GetWarpList built for that location.
                    SendTrans(0, tTrans.element.m_iEndLocation);    //특정 아이템을 사용해서 이동하는것이면.....   npc번호 0을 줌
                }
                else
                {
                    SendTrans(Npcstatus.iID, tTrans.element.m_iVehicleID);
                }

                // Hides the GUI and blocks the mode key until ReceivePacket answers.
                Send(true);
                bWarp = false;

                cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
                tempEvent[0] = eFadeType.WIn;
                cnEvent.SendEvent(tempEvent);
            }

        }

        // The mode key closes the screen only when the main frame reports 1, no warp is pending or
        // in flight, and no system popup is open.
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.mode))
        {
            cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
            cnEvent.SendEvent(tempEvent);

            if ((int)(tempEvent).iReturn == 1)
            {
                if (bWarp == false && bSend == false && cnSystemMessageManager.IsSysPopUp() == false)
                {
                    Exit();
                }
            }
        }

        // The wheel input is clamped to plus or minus 1, so one frame scrolls at most 75 pixels; a
        // wheel value of 0.1 moves scrollPos.y by 7.5 toward the top.
        scrollPos.y -= Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1.0f, 1.0f) * 75.0f;
    }

    /// <summary>
    /// Selects row i of the destination list (-1 for none); the target is that destination, or the
    /// start when nothing is selected, and the map shows the whole zone texture.
    /// </summary>
    void SelectTrans(int i)
    {
        iSelectTrans = i;
        // Values of -1 or past the end of the list fall back to the start position.
        kTargetPos = (i >= 0 && i < TransportList.Count) ? ((TransportEl)TransportList[i]).vPos : kStartPos;
        TargetWorldMapRect = new Rect(0, 0, 1, 1);
    }

    /// <summary>
    /// Checks run in order: a selection exists, the row is registered, and the player has enough
    /// Taros. Only then is the warp armed for Update.
    /// </summary>
    public void Trans()	// 이동 메세지를 전달한다
    {
        if (iSelectTrans < 0)
            return;

        TransportEl tTrans = (TransportEl)TransportList[iSelectTrans];

        // DoLeft already refuses clicks on disabled rows, and this repeats that guard for any
        // other caller.
        if (!tTrans.bEnable)
        {
            cnSystemMessageManager.SendSystemMessageBox(gameObject, 161, "", "", null);
            return;
        }

        if (ownstatus.iTaros < tTrans.element.m_iCost)
        {
            cnSystemMessageManager.SendSystemMessageBox(gameObject, 116);
            return;
        }

        GameCondition.SetUpdateCoolTime(14);
        // Update compares Time.time against fStartTimer to send the request 1.5 seconds later.
        bWarp = true;
        fStartTimer = Time.time;

        //카메라 시점 고정 풀어줌 
        cnPlayerCamera tcam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
        // Releases the camera's sub-target before the warp effect starts.
        tcam.EndSubTarget();
        // Runs as a coroutine because the effect must finish preloading before it can be created.
        StartCoroutine(LoadWarpEffect(ownstatus.transform));

        // Only NPC use has an NPC; it plays that NPC's move confirmation voice, if the NPC has a
        // string table, and the warp sound at its position.
        if (Npcstatus)
        {
            NpcMoveController tAI;
            tAI = Npcstatus.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (tAI && tAI.pStringTable != null)
            {
                AvatarUtil.CallVoicePlay(Npcstatus.transform, tAI.pStringTable.m_strComment2, eVoice.MoveOK);
            }
            SoundUtil.Playsound(Npcstatus.transform, "Transportation_Warp");
        }
    }

    /// <summary>
    /// Waits for effect 394 to preload, then spawns it at the user's current position and rotation.
    /// </summary>
    IEnumerator LoadWarpEffect(Transform myuser)
    {
        yield return EffectController.PreloadEffect(394);
        GameObject tOskyEffect = EffectController.InstantiateEffect(394, myuser.position, myuser.rotation);
    }


    /// <summary>
    /// The packet size comes from Marshal.SizeOf of the struct. Item location and slot are taken
    /// from the fields InitMode set.
    /// </summary>
    public void SendTrans(int npcID, int iTransID)
    {
        sP_CL2FE_REQ_PC_WARP_USE_TRANSPORTATION pkt;
        pkt.iNPC_ID = npcID;	//select NPC_ID
        pkt.iTransporationID = iTransID;// select iTransportation_ID
        pkt.iSlotNum = iSlotNum;
        pkt.eIL = (eItemLocation)eIL;
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_WARP_USE_TRANSPORTATION)), (int)csDefines.P_CL2FE_REQ_PC_WARP_USE_TRANSPORTATION, pkt);


        cnAvatarThirdPersonMove ptrOwnCtrl;
        ptrOwnCtrl = ownstatus.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
        // Stops the avatar controller from sending its own packets while the warp request is
        // pending.
        ptrOwnCtrl.bEnableSendPacket = false;
    }

    /// <summary>
    /// Builds TransportList in one of three ways: from broomstick data for NPC type 16 (mode 2),
    /// from every zone 2 or 3 broomstick location for item use (mode 3), or from warp data for
    /// other NPCs (mode 1).
    /// </summary>
    public void GetWarpList()	// 이동 경로 리스트를 갱신한다. 
    {
        // Item use never replaces this default element; the !isItemUse test below keeps its type
        // from being read.
        NpcTableElement tNpc = new NpcTableElement();	// NPC 테이블 엘리먼트

        if (!isItemUse)
        {
            cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            // Looks up the NPC's row by its table id; slot 0 receives the element.
            cnEvent.SendEvent(tempEvent, TableContainer.TableObject.NpcTable, NpcTableScript.Type.Data, Npcstatus.iTableID);

            tNpc = (NpcTableElement)tempEvent[0];

        }


        // Cleared before the null table check, so a missing table leaves an empty list.
        TransportList.Clear();

        Texture temp = null;

        if (tScript == null)
        {
            return;
        }

        if (!isItemUse && tNpc.m_iNpcType == 16)
        {
            iTransType = 2;
            foreach (TransportationElement ee in tScript.m_pTransportationData)
            {
                // Only rows for this NPC become destinations. vStartLocation is overwritten on
                // each match, so the last matching row's start location is used.
                if (ee.m_iNPCID == Npcstatus.iTableID)
                {
                    // The icon is found by end location, then that location's icon index, then the
                    // icon table.
                    temp = AvatarUtil.GetIconTexture(tScript.m_pTransIcon[tScript.m_pBroomstickLocation[ee.m_iEndLocation].m_iIcon]);
                    vStartLocation.x = CoordUtil.Distance_SToC(tScript.m_pBroomstickLocation[ee.m_iStartLocation].m_iXpos);
                    vStartLocation.y = CoordUtil.Distance_SToC(tScript.m_pBroomstickLocation[ee.m_iStartLocation].m_iYpos);

                    TransportEl tEl = new TransportEl();
                    tEl.element = ee;
                    tEl.name = tScript.m_pBroomstickString[ee.m_iEndLocation].m_pstrLocationName;
                    tEl.Taros = ee.m_iCost.ToString();
                    tEl.bEnable = false;
                    if (temp)
                    {
                        tEl.Icon = temp;
                    }
                    else
                    {
                        tEl.Icon = tempIcon;
                    }
                    tEl.vPos = new Vector2();
                    tEl.vPos.x = CoordUtil.Distance_SToC(tScript.m_pBroomstickLocation[ee.m_iEndLocation].m_iXpos);
                    tEl.vPos.y = CoordUtil.Distance_SToC(tScript.m_pBroomstickLocation[ee.m_iEndLocation].m_iYpos);

                    {
                        // The world manager turns vPos into a region name in slot 1.
                        cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.GetPtJalvelorName);
                        tempEvent[0] = tEl.vPos;
                        cnEvent.SendEvent(tempEvent);

                        tEl.region = (string)tempEvent[1];

                        // Registration is a bit set split over two longs: locations 1 to 63 use
                        // bit (id - 1) of word 0, and 64 and up use bit (id - 64) of word 1.
                        // Location 5 tests bit 4 of word 0, location 70 tests bit 6 of word 1, and
                        // location 0 is never enabled.
                        if (ee.m_iEndLocation > 63)
                        {
                            if ((ownstatus.aWyvernLocationFlag[1] & (1L << (ee.m_iEndLocation - 64))) != 0)
                            {
                                tEl.bEnable = true;
                            }
                        }
                        else if (ee.m_iEndLocation > 0 && (ownstatus.aWyvernLocationFlag[0] & (1L << (ee.m_iEndLocation - 1))) != 0)
                        {
                            tEl.bEnable = true;
                        }
                        
                    }


                    if (tEl.bEnable)
                    {
                        tEl.MapIcon = BloomIcon;
                    }
                    else
                    {
                        tEl.MapIcon = BlommIconU;
                    }

                    TransportList.Add(tEl);

                }
                // Reset so that a non-matching entry never carries over the previous icon.
                temp = null;
            }
        }
        else
        {


            if (isItemUse)
            {
                iTransType = 3;
                foreach (TransportLocationElement ee in tScript.m_pBroomstickLocation)
                {

                    // Item use offers every broomstick location in zone 2 or 3, not just one NPC's
                    // routes.
                    if (ee.m_iZone == 2 || ee.m_iZone == 3)
                    {
                        temp = AvatarUtil.GetIconTexture(tScript.m_pTransIcon[ee.m_iIcon]);
                        {
                            // The start marker is the player's own position, fetched again for
                            // each location.
                            cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);

                            cnEvent.SendEvent(tempEvent);

                            Transform myAvt = (Transform)tempEvent[0];

                            vStartLocation.x = myAvt.position.x;
                            vStartLocation.y = myAvt.position.z;
                        }
                        // A synthetic element with cost 0, vehicle id 1 and the location id as its
                        // end, so the cost checks pass and Update can send the location id.
                        TransportationElement tEle = new TransportationElement();
                        TransportEl tEl = new TransportEl();
                        tEle.m_iCost = 0;
                        tEle.m_iVehicleID = 1;
                        tEle.m_iEndLocation = ee.m_iLocationID;
                        tEl.element = tEle;
                        tEl.name = tScript.m_pBroomstickString[ee.m_iLocationID].m_pstrLocationName;
                        tEl.Taros = "0";
                        tEl.bEnable = false;
                        if (temp)
                        {
                            tEl.Icon = temp;
                        }
                        else
                        {
                            tEl.Icon = tempIcon;
                        }
                        tEl.vPos = new Vector2();
                        tEl.vPos.x = CoordUtil.Distance_SToC(ee.m_iXpos);
                        tEl.vPos.y = CoordUtil.Distance_SToC(ee.m_iYpos);

                        {
                            cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.GetPtJalvelorName);
                            tempEvent[0] = tEl.vPos;
                            cnEvent.SendEvent(tempEvent);

                            tEl.region = (string)tempEvent[1];

                            // Same two-word registration test as the NPC broomstick path, applied
                            // to the synthesized end location.
                            if (tEle.m_iEndLocation > 63)
                            {
                                if ((ownstatus.aWyvernLocationFlag[1] & (1L << (tEle.m_iEndLocation - 64))) != 0)
                                {
                                    tEl.bEnable = true;
                                }
                            }
                            else if (tEle.m_iEndLocation > 0 && (ownstatus.aWyvernLocationFlag[0] & (1L << (tEle.m_iEndLocation - 1))) != 0)
                            {
                                tEl.bEnable = true;
                            }
                        }

                        if (tEl.bEnable)
                        {
                            tEl.MapIcon = RegWarpIcon;
                        }
                        else
                        {
                            tEl.MapIcon = UnRegWarpIcon;
                        }

                        TransportList.Add(tEl);

                    }
                    temp = null;
                }


            }
            else
            {
                // Mode 1: each transportation row for this NPC uses the warp location and warp
                // string tables.
                iTransType = 1;
                foreach (TransportationElement ee in tScript.m_pTransportationData)
                {
                    if (ee.m_iNPCID == Npcstatus.iTableID)
                    {
                        temp = AvatarUtil.GetIconTexture(tScript.m_pTransIcon[tScript.m_pTransportationWarpLocation[ee.m_iEndLocation].m_iIcon]);
                        vStartLocation.x = CoordUtil.Distance_SToC(tScript.m_pTransportationWarpLocation[ee.m_iStartLocation].m_iXpos);
                        vStartLocation.y = CoordUtil.Distance_SToC(tScript.m_pTransportationWarpLocation[ee.m_iStartLocation].m_iYpos);

                        TransportEl tEl = new TransportEl();
                        tEl.element = ee;
                        tEl.name = tScript.m_pTransportationWarpString[ee.m_iEndLocation].m_pstrLocationName;
                        tEl.Taros = ee.m_iCost.ToString();
                        tEl.bEnable = false;
                        if (temp)
                        {
                            tEl.Icon = temp;
                        }
                        else
                        {
                            tEl.Icon = tempIcon;
                        }
                        tEl.vPos = new Vector2();
                        tEl.vPos.x = CoordUtil.Distance_SToC(tScript.m_pTransportationWarpLocation[ee.m_iEndLocation].m_iXpos);
                        tEl.vPos.y = CoordUtil.Distance_SToC(tScript.m_pTransportationWarpLocation[ee.m_iEndLocation].m_iYpos);

                        {
                            cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.GetPtJalvelorName);
                            tempEvent[0] = tEl.vPos;
                            cnEvent.SendEvent(tempEvent);

                            tEl.region = (string)tempEvent[1];

                            // A single int bit set: bit (id - 1) marks location id as registered,
                            // so location 3 tests mask 4, and location 0 is never enabled.
                            if (ee.m_iEndLocation > 0 && (ownstatus.iWarpLocationFlag & (1 << (ee.m_iEndLocation - 1))) != 0)
                            {
                                tEl.bEnable = true;
                            }
                        }


                        if (tEl.bEnable)
                        {
                            tEl.MapIcon = RegWarpIcon;
                        }
                        else
                        {
                            tEl.MapIcon = UnRegWarpIcon;
                        }
                        TransportList.Add(tEl);
                        Logger.Log("add transportation");
                    }
                    temp = null;
                }
            }
        }
    }

    /// <summary>
    /// Releases the camera, restores the saved cursor lock, asks the main frame to change game
    /// mode, then drops assets.
    /// </summary>
    public void Exit()
    {
        Logger.Log("end transport");
        cnPlayerCamera tcam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
        tcam.EndSubTarget();
        Screen.lockCursor = bCursor;
        cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(tempEvent);
        FreeAssets();
    }

    /// <summary>
    /// Nothing is drawn while a warp is pending or a request is in flight.
    /// </summary>
    void OnGUI()
    {
        if (bWarp || bSend)
        {
            return;
        }

        // A 1920 by 1440 background centered on screen; on a 1280 by 720 screen its origin is
        // (-320, -360).
        Rect BackPos = new Rect((Screen.width - 1920) / 2, (Screen.height - 1440) / 2, 1920, 1440);
        GUI.DrawTexture(BackPos, BackWindow, ScaleMode.ScaleToFit);

        // A system popup disables every control in the window until it closes.
        if (cnSystemMessageManager.IsSysPopUp() || bWarp)
        {
            GUI.enabled = false;
        }
        else
        {
            GUI.enabled = true;
        }
        GUI.skin = pMenuSkin;
        GUI.depth = 9;

        Rect fPos = new Rect();
        fPos = WindowRect;
        // Centers the window; a 1040-wide window on a 1920-wide screen gets x = 440.
        fPos.x = (Screen.width - WindowRect.width) / 2;
        fPos.y = (Screen.height - WindowRect.height) / 2;

        DoWindow(fPos);

    }

    /// <summary>
    /// Runs inside DoWindow's group, so every rect here is relative to the window, and the list
    /// rows are relative to the scroll view.
    /// </summary>
    void DoLeft(Rect wRect)
    {
        // box 출력. 
        Rect tempPos = new Rect(17, 65, 343, 577);	// 만들어야 할뜸
        GUI.Label(tempPos, "", GUI.skin.GetStyle("left_box"));

        //좌측 상단이미지 출력.
        if (iTransType == 1)
        {
            Rect iconPos = new Rect(20, 34, 90, 90);
            AvatarUtil.DrawCamera(iconPos, pCamera.GetComponent(typeof(Camera)) as Camera);
        }
        else
        {
            Rect iconPos = new Rect(20, 124 - Monkey.height, Monkey.width, Monkey.height);
            GUI.DrawTexture(iconPos, Monkey);
        }

        // 말풍선 
        Rect talkBox = new Rect(127, 53, 200, 44);
        GUI.DrawTexture(talkBox, Bubble);

        ///// 말풍선안 글자
        GUI.color = Color.black;

        Rect talkboxPos = new Rect(182, 65, 140, 20);
        GUI.Label(talkboxPos, TextManager.GetStr("WHERE TO?"), GUI.skin.GetStyle("bigfont16"));
        GUI.color = Color.white;
        // Content height is 82 pixels per row plus 10, so 5 rows give 420; 18 pixels of width are
        // left for the scrollbar.
        scrollPos = GUI.BeginScrollView(wRect, scrollPos, new Rect(0, 0, wRect.width - 18, 82 * TransportList.Count + 10));

        bool isClicked;
        TransportEl tEl;
        int i = 0;
        foreach (object element in TransportList)
        {
            tEl = (TransportEl)element;
            // Registered rows get a clickable button; the selected one gets a frame, and its name
            // and region are drawn in yellow.
            if (tEl.bEnable)
            {
                Rect pPos = new Rect(10, i * 82 + 5, 295, 75);
                isClicked = GUI.Button(pPos, "", GUI.skin.GetStyle("sel_box"));
                GUI.color = Color.white;
                
                if (i == iSelectTrans)
                {
                    Rect selPos = new Rect(9, i * 82 - 1 + 5, 297, 77);
                    GUI.Label(selPos, "", GUI.skin.GetStyle("sel_frame"));
                    GUI.color = Color.yellow;
                }


                Rect namePos = new Rect(93, 14 + i * 82 + 5, 200, 20);
                GUI.Label(namePos, tEl.name, GUI.skin.GetStyle("bigfont14"));

                Rect regionPos = new Rect(93, 34 + i * 82 + 5, 200, 20);
                GUI.Label(regionPos, tEl.region, GUI.skin.GetStyle("bigfont14"));


                // The cost turns red when the player cannot afford it; cost and Taros icon are
                // shown only for NPC use, since item moves cost 0.
                if (ownstatus.iTaros < tEl.element.m_iCost)
                {
                    GUI.color = Color.red;
                }
                else
                {
                    GUI.color = Color.white;
                }
                if (!isItemUse)
                {
                    Rect TarosxPos = new Rect(143, 50 + i * 82 + 5, 130, 25);
                    GUI.Label(TarosxPos, tEl.Taros, GUI.skin.GetStyle("rightText"));
                }
                // Resets the tint so the icon label after it is drawn unshaded.
                GUI.color = Color.white;

                if (!isItemUse)
                {
                    Rect TarosiconPos = new Rect(273, 50 + i * 82, 31, 31);
                    GUI.Label(TarosiconPos, TarosIcon, GUI.skin.GetStyle("rightText"));
                }

                Rect iconPos = new Rect(18, i * 82 + 5 + 5, 64, 64);
                GUI.Label(iconPos, tEl.Icon, GUI.skin.GetStyle("icon_box"));
            }
            else
            {
                // Unregistered rows are drawn at half alpha with "Unregistered" in place of the
                // cost, and their button result is discarded so they cannot be selected.
                Color remain = Color.white;
                remain.a = 0.5f;
                GUI.color = remain;
                Rect pPos = new Rect(10, i * 82 + 5, 295, 75);
                GUI.Button(pPos, "", GUI.skin.GetStyle("sel_box"));

                Rect namePos = new Rect(93, 14 + i * 82 + 5, 200, 20);
                GUI.Label(namePos, tEl.name, GUI.skin.GetStyle("bigfont14"));

                Rect regionPos = new Rect(93, 34 + i * 82 + 5, 200, 20);
                GUI.Label(regionPos, tEl.region, GUI.skin.GetStyle("bigfont14"));

                Rect TarosxPos = new Rect(143, 50 + i * 82 + 5, 130, 25);
                GUI.Label(TarosxPos, TextManager.GetStr("Unregistered"), GUI.skin.GetStyle("rightText"));

                Rect iconPos = new Rect(18, i * 82 + 5 + 5, 64, 64);
                GUI.Label(iconPos, tEl.Icon, GUI.skin.GetStyle("icon_box"));
                GUI.color = Color.white;
                isClicked = false;
            }



            // Clicking the already selected row does nothing; any other registered row becomes the
            // selection.
            if (isClicked && i != iSelectTrans)
            {
                SelectTrans(i);
            }

            i++;
        }
        GUI.EndScrollView();

        // With nothing selected the button only shows a message and a failure sound; otherwise
        // Trans may still refuse for cost or registration.
        if (GUI.Button(gotoRect, TextManager.GetStr("GO NOW") + "!"))
        {
            if (iSelectTrans == -1)
            {
                cnSystemMessageManager.SendSystemMessageBox(gameObject, 148);
                SoundUtil.Playsound("Action_Failure01");
            }
            else
            {
                SoundUtil.Playsound("Transportation_Warp");
                Trans();
            }
        }
    }

    /// <summary>
    /// Draws both halves of the window inside one GUI group, so every inner rect is relative to
    /// wRect.
    /// </summary>
    void DoWindow(Rect wRect)
    {
        GUI.BeginGroup(wRect);

        // ########################################## 오른쪽 뒷배경 ################################
        Rect BgPos = new Rect(379, 0, 658, 652);
        GUI.Label(BgPos, "", GUI.skin.GetStyle("right_back"));

        // ######################## 왼쪽 뒷배경 #######################
        BgPos = new Rect(0, 0, 380, 652);
        GUI.Label(BgPos, "", GUI.skin.GetStyle("left_back"));

        Rect nickPos = new Rect(10, 10, 300, 30);
        GUI.Label(nickPos, TextManager.GetStr("TRANSPORTATION"), GUI.skin.GetStyle("bigfont16"));

        // Shows "name - region" of the selection in the title area.
        if (iSelectTrans >= 0 && iSelectTrans < TransportList.Count)
        {
            TransportEl tEl = (TransportEl)TransportList[iSelectTrans];
            Rect currentPos = new Rect(10, 25, 300, 20);
            GUI.Label(currentPos, tEl.name + " - " + tEl.region, GUI.skin.GetStyle("bigfont14"));
        }

        Rect krcfPos = wRect;
        krcfPos.x = 0;
        krcfPos.y = 0;


        if (GUI.Button(close_butRect, "", GUI.skin.GetStyle("Closebutton")))
        {
            SoundUtil.ButtonSound();
            Exit();
        }



        // Map drawing and easing run only on Repaint events, because Graphics.DrawTexture inside
        // OnGUI draws only then; the easing therefore advances once per repaint.
        if (Event.current.type == EventType.Repaint)
        {
            // Moves 20 percent of the remaining distance toward the target on each repaint.
            WorldMapRect.x = TargetWorldMapRect.x * 0.2f + WorldMapRect.x * 0.8f;
            WorldMapRect.y = TargetWorldMapRect.y * 0.2f + WorldMapRect.y * 0.8f;

            WorldMapRect.width = TargetWorldMapRect.width * 0.2f + WorldMapRect.width * 0.8f;
            WorldMapRect.height = TargetWorldMapRect.height * 0.2f + WorldMapRect.height * 0.8f;

            // Draws the visible part of the map texture, given as a 0..1 source rect, tinted gray.
            Graphics.DrawTexture(map_picRect, WorldMap, WorldMapRect, 0, 0, 0, 0, Color.gray);

            // Outside the future zone, a dark-zone map shows only destinations inside
            // DarkZoneRect, and any other map shows only those outside it.
            foreach (object TransEl in TransportList)
            {
                TransportEl el = (TransportEl)TransportList[TransportList.IndexOf(TransEl)];

                if (bFuture == false)
                {
                    if (bDarkZone)
                    {
                        if (DarkZoneRect.Contains(el.vPos) == false)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (DarkZoneRect.Contains(el.vPos))
                        {
                            continue;
                        }
                    }
                }

                // Dividing by 8192 turns world units into map coordinates; (4096, 2048) becomes
                // (0.5, 0.25).
                RenderMyIcon(el.vPos / 8192f, el.MapIcon, false);
            }

            // Mode 2 draws the start and the selected destination with broomstick icons and no
            // zone filter.
            if (iTransType == 2)
            {
                RenderMyIcon(vStartLocation / 8192f, BloomIcon, true);
                if (iSelectTrans >= 0 && iSelectTrans < TransportList.Count)
                {
                    TransportEl el = (TransportEl)TransportList[iSelectTrans];
                    RenderMyIcon(el.vPos / 8192f, BloomSelectIcon, false);
                }
            }
            else
            {
                // The selected-destination highlight follows the same zone filter as the list
                // icons above.
                RenderMyIcon(vStartLocation / 8192f, RegWarpIcon, true);
                if (iSelectTrans >= 0 && iSelectTrans < TransportList.Count)
                {
                    TransportEl el = (TransportEl)TransportList[iSelectTrans];

                    if (bFuture == false)
                    {
                        if (bDarkZone)
                        {
                            if (DarkZoneRect.Contains(el.vPos))
                            {
                                RenderMyIcon(el.vPos / 8192f, SelWarpIcon, false);
                            }
                        }
                        else
                        {
                            if (!DarkZoneRect.Contains(el.vPos))
                            {
                                RenderMyIcon(el.vPos / 8192f, SelWarpIcon, false);
                            }
                        }
                    }

                }
            }

            Graphics.DrawTexture(map_picRect, LineMap);

            Rect destRect = map_picRect;
            destRect.width = map_picRect.width;
            destRect.height = LineEffect[0].height;
            // The first strip advances 0.15 per second and wraps only after it has fully left the
            // bottom, at 1 + h/H. With H = 600 and h = 60 it wraps at 1.1, about 7.3 seconds per
            // pass.
            fDeltaTime += Time.deltaTime * 0.15f;

            if (fDeltaTime > 1f + destRect.height / map_picRect.height)
            {
                fDeltaTime = 0f;
            }

            // 범위를 벗어나는 사각형 부분 보정
            float tvv = (fDeltaTime * map_picRect.height - destRect.height);
            Rect ttRect = new Rect(0, 0, 1, 1);

            if (tvv < 0)
            {
                ttRect.y -= tvv / destRect.height;
                ttRect.height += tvv / destRect.height;
                destRect.height += tvv;
                tvv = 0;
            }

            // Near the bottom the strip is cut so it never passes the map's lower edge: tvv 570 on
            // a 600-high map leaves t = 30 pixels and a source height ratio of 0.5.
            if (tvv > (map_picRect.height - destRect.height))
            {
                float t = map_picRect.height - tvv;
                ttRect.height = t / destRect.height;
                destRect.height = t;
            }

            destRect.y += tvv;

            Graphics.DrawTexture(destRect, LineEffect[0], ttRect, 0, 0, 0, 0);

            destRect = map_picRect;
            destRect.width = map_picRect.width;
            destRect.height = LineEffect[1].height;
            // The second strip wraps at phase 1, and its offset is capped at H - h, so it sticks
            // to the bottom until the wrap.
            fDeltaTime2 += Time.deltaTime * 0.5f;

            if (fDeltaTime2 > 1)
            {
                fDeltaTime2 = 0;
            }
            tvv = Mathf.Min((map_picRect.height - destRect.height), fDeltaTime2 * map_picRect.height);

            destRect.y += tvv;
            Graphics.DrawTexture(destRect, LineEffect[1]);
        }

        DoLeft(SelectRect);

        GUI.EndGroup();
    }
    /// <summary>
    /// vPos is in 0..1 map coordinates. Icons outside the visible part of the map are skipped, and
    /// the rest are mapped to pixels with y flipped so that larger world y is drawn higher. A
    /// 36-pixel icon is centered on the point and skipped if any edge leaves map_picRect. With the
    /// full map shown and map_picRect at (400, 50, 600, 600), (0.5, 0.25) lands at (682, 482).
    /// </summary>
    void RenderMyIcon(Vector2 vPos, Texture Icon, bool bStart)
    {
        if (WorldMapRect.Contains(vPos))
        {
            Rect s_pos = new Rect(map_picRect.x, map_picRect.y, 36, 36);
            vPos.x -= WorldMapRect.x;
            vPos.y -= WorldMapRect.y;

            s_pos.x += vPos.x / WorldMapRect.width * map_picRect.width - s_pos.width / 2;
            s_pos.y += map_picRect.height - vPos.y / WorldMapRect.height * map_picRect.height - s_pos.height / 2;

            if (s_pos.xMax > map_picRect.xMax)
            {
                return;
            }
            if (s_pos.yMax > map_picRect.yMax)
            {
                return;
            }

            if (s_pos.xMin < map_picRect.xMin)
            {
                return;
            }
            if (s_pos.yMin < map_picRect.yMin)
            {
                return;
            }

            Graphics.DrawTexture(s_pos, Icon);

            if (bStart)
            {
                // The start marker's extra icon sits 26 pixels right of the location icon and is
                // skipped if it would cross the right edge.
                s_pos.x += 26;

                if (s_pos.xMax > map_picRect.xMax)
                {
                    return;
                }

                Graphics.DrawTexture(s_pos, StartIcon);
            }
        }

    }

    /// <summary>
    /// bSend is true from the moment the request packet goes out until a failure reply arrives;
    /// OnGUI and the mode key check it.
    /// </summary>
    void Send(bool send)
    {
        bSend = send;
    }
}
