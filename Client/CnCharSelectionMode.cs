/*
 * Runs the character-selection screen: it fills a four-slot character table from server packets,
 * builds avatar objects to show them, and moves the player on to creation, the tutorial or the
 * main game. Events arrive through ReceiveEvent, which picks a handler from a table indexed by
 * FuncType. InitMode must run first, because it fetches guiSelection and resets the table; after
 * that, each CHAR_INFO packet starts a SetCharacterInfo coroutine. Once all reported characters
 * are stored, names, avatars and buttons are refreshed. Play and the packet handlers then chain
 * character select, shard select, front-end connect and PC enter. iCurCharacterIndex is shared by
 * almost every method, with -1 meaning nothing chosen yet and -2 meaning the account has no
 * characters.
 */
using System.Runtime.InteropServices;
using System.Collections;
using UnityEngine;
using System.Text;
using EquipSlot = eItemType;

public class CnCharSelectionMode : MonoBehaviour {
    public static string OwnName = "CharSelectionMode";

    /// <summary>
    /// Each value is an index into arrayCallFunc, and Max sizes that array. A new entry must go
    /// before Max and get a matching assignment in Awake, or ReceiveEvent will call a null
    /// delegate.
    /// </summary>
    public enum FuncType
    {
        ReceivePacket = 0,
        InitMode,
        InitMode2,
        InitMode3,
        IncrementMaxChar,
        Max,
    }
    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Dispatch table filled in Awake and read by ReceiveEvent.
    /// </summary>
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    /// <summary>
    /// Zero-based slot index (slot number minus one) while a character is shown; -1 until
    /// SetCharacter3D picks one, and -2 when there are no characters.
    /// </summary>
    public int iCurCharacterIndex = -1;
    /// <summary>
    /// One-based slot number from the login reply; SetCharacter3D preselects this slot when
    /// iCurCharacterIndex is -1.
    /// </summary>
    public int iLastPlayedSlotNum;
    /// <summary>
    /// Indexed by slot number minus one, so server slot 1 lands in element 0.
    /// </summary>
    public sCharacterInfo[] arrCharacterInfo = new sCharacterInfo[4];
    /// <summary>
    /// Number of characters the server says the account has. SetCharacterInfo compares it with
    /// iCharsInArrCharacterInfo to know when the last character has arrived.
    /// </summary>
    public int iMaxCharacter;	
    string			strID;
    /// <summary>
    /// Static so other classes can read it. A value of 0 limits FindEmptySlot and the create button
    /// to the first two slots and blocks payzone characters in Play.
    /// </summary>
    public static int iPaymentFlag;
    public static int iPayzoneFlag;
    public int iOpenBeta;
    /// <summary>
    /// Count of slots filled by SetCharacterInfo so far; UpdateOnDelete lowers it and the rotate
    /// methods do nothing while it is 0.
    /// </summary>
    public int iCharsInArrCharacterInfo;
    CnGuiCharSelection guiSelection;
    MusicController mc;
    int iServerSelected;
    int iServerPortSelected;
    /// <summary>
    /// Multiplied by Time.smoothDeltaTime in RotateLeft and RotateRight.
    /// </summary>
    public float fSpeed;
    /// <summary>
    /// Copied from InitMode's event. When true, SetCharacter3D calls Play on the last played slot
    /// as soon as it selects it.
    /// </summary>
    bool bWarpShard = false;
    public bool isTutorial = false;

    /// <summary>
    /// Holds the character whose name was rejected in Play until the NameRejected callback uses it.
    /// </summary>
    sCharacterInfo tempInfo;
    public bool bPlayMovie = false;
    cnMoviePlayer Player;

    /// <summary>
    /// Loops over arrCharacterInfo and arrMyAvatars use this bound, so it must not exceed their
    /// length of 4.
    /// </summary>
    public int MAX_CHARACTER = 4;
    public GameObject[] arrMyAvatars = new GameObject[4];


    /// <summary>
    /// Fills the dispatch table in FuncType order and looks up the music controller, which may be
    /// absent; Update checks for that before using it.
    /// </summary>
    void Awake()
    {
        arrayCallFunc[(int)FuncType.ReceivePacket] = this.ReceivePacket;
        arrayCallFunc[(int)FuncType.InitMode] = this.InitMode;
        arrayCallFunc[(int)FuncType.InitMode2] = this.InitMode2;
        arrayCallFunc[(int)FuncType.InitMode3] = this.InitMode3;
        arrayCallFunc[(int)FuncType.IncrementMaxChar] = this.IncrementMaxChar;

        fSpeed = 100f;
        mc = FindObjectOfType(typeof(MusicController)) as MusicController;
    }

    public void ReceiveEvent(cnEvent myevent)
    {
        // ElementFuncNumber is used as a raw index, so it must lie between 0 and FuncType.Max - 1.
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }


    void Update()
    {
        // The intro movie ends early on any key press or when it finishes; both paths destroy the
        // player and ask MainWorld for lobby music.
        if (bPlayMovie)
        {
            if (Input.anyKeyDown)
            {
                bPlayMovie = false;
                Destroy(Player.gameObject);

                cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.PlayLobbyMusic);
                cnEvent.SendEvent(cpevent);
            }
            if (Player.IsDone())
            {
                bPlayMovie = false;
                Destroy(Player.gameObject);

                cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.PlayLobbyMusic);
                cnEvent.SendEvent(cpevent);
            }
        }

        // Keeps the GUI music toggle in step with the real volume: ResetMusicOff is called
        // whenever the toggle says on but the volume is 0, or says off but the volume is not 0.
        if (guiSelection.bMusic)
        {
            if (mc && mc.GetMusicVolume() == 0f) guiSelection.ResetMusicOff();
        }
        else
        {
            if (mc && mc.GetMusicVolume() != 0f) guiSelection.ResetMusicOff();
        }
    }

    /// <summary>
    /// Handles login-server and front-end replies. myEvent[0] must hold a csSocketData. A null
    /// socket returns without setting iReturn, and packet types not listed here fall through
    /// without changes.
    /// </summary>
    public void ReceivePacket(cnEvent myEvent)
    {
        csSocketData socket = (csSocketData)myEvent[0];
        if (socket == null)
        {
            return;
        }

        switch (socket.GetPacketType())
        {
            case (int)csDefines.P_LS2CL_REP_CHAR_INFO:
                {
                    sP_LS2CL_REP_CHAR_INFO sPCInfo = socket.GetStructT<sP_LS2CL_REP_CHAR_INFO>(0);
                    Logger.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! char info slot " + sPCInfo.iSlot + " level " + sPCInfo.iLevel + " x " + sPCInfo.iX + " y " + sPCInfo.iY + " z " + sPCInfo.iZ);

                    // The coroutine may pause on asset loading, so the slot is stored later than
                    // the preload call below.
                    StartCoroutine(SetCharacterInfo(sPCInfo));
                    if (sPCInfo.iSlot <= 4)
                    {
                        // World coordinates are scaled by 0.01 and divided by 512 to get a map
                        // tile; for example iX = 153600 gives 1536 / 512 = 3, so iMapX is 3.
                        int iMapX = Mathf.FloorToInt((sPCInfo.iX * 0.01f) / 512f);
                        int iMapY = Mathf.FloorToInt((sPCInfo.iY * 0.01f) / 512f);
                        // Preload index is the zero-based slot, matching arrCharacterInfo.
                        AssetPreloader.instance.GetCharInfo(iMapX, iMapY, sPCInfo.iSlot - 1);
                    }

                    myEvent.iReturn = (int)eReturnValue.A_OK;
                    break;
                }
            case (int)csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC:
                {
                    Logger.Log("P_LS2CL_REP_CHAR_SELECT_SUCC");

                    sP_CL2LS_REQ_SHARD_SELECT sP = new sP_CL2LS_REQ_SHARD_SELECT();

                    // The shard number is the server chosen at login, stored by InitMode from
                    // myEvent[2].
                    sP.ShardNum = (sbyte)iServerSelected;

                    cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
                    csSocketData sd = new csSocketData();
                    sd.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_SELECT)), (int)csDefines.P_CL2LS_REQ_SHARD_SELECT);
                    sd.SetStruct(sP, 0);
                    cpevent[0] = sd;
                    cnEvent.SendEvent(cpevent);
                    myEvent.iReturn = (int)eReturnValue.A_OK;
                    break;
                }
            case (int)csDefines.P_LS2CL_REP_CHAR_SELECT_FAIL:
                {
                    sP_LS2CL_REP_CHAR_SELECT_FAIL sP = socket.GetStructT<sP_LS2CL_REP_CHAR_SELECT_FAIL>(0);
                    string str = string.Format("sP_LS2CL_REP_CHAR_SELECT_FAIL : {0}", sP.iErrorCode);
                    Logger.Log(str);
                    // Re-enabling the GUI lets the player try another selection after a failed
                    // character select.
                    guiSelection.bGUIEnabled = true;
                    myEvent.iReturn = (int)eReturnValue.A_OK;
                    break;
                }
            case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC:
                {
                    Logger.Log("sP_LS2CL_REP_SHARD_SELECT_SUCC");
                    sP_LS2CL_REP_SHARD_SELECT_SUCC sP = socket.GetStructT<sP_LS2CL_REP_SHARD_SELECT_SUCC>(0);

                    long key = sP.iEnterSerialKey;
                    cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect);
                    // The front-end IP arrives as a byte array and is decoded with the platform
                    // default encoding.
                    Encoding enc = Encoding.Default;
                    string szIP = enc.GetString(sP.g_FE_ServerIP);
                    cpevent[0] = szIP;
                    // The port sent by the server is offset by the port chosen at login; for
                    // example 23000 + 1 connects to 23001.
                    cpevent[1] = sP.g_FE_ServerPort + iServerPortSelected;
                    cnEvent.SendEvent(cpevent);
                    // The PC-enter request goes out only if the connect returned S_OK, but the
                    // serial key is still sent to MainFrame below either way.
                    if (cpevent.iReturn == (int)eReturnValue.S_OK)
                    {
                        sP_CL2FE_REQ_PC_ENTER sPCreEnter = new sP_CL2FE_REQ_PC_ENTER();
                        sPCreEnter.szID = strID;
                        Logger.Log(sPCreEnter.szID);
                        sPCreEnter.iEnterSerialKey = key;
                        cpevent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
                        csSocketData data = new csSocketData();
                        data.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ENTER)), (int)csDefines.P_CL2FE_REQ_PC_ENTER);

                        data.SetStruct(sPCreEnter, 0);
                        cpevent[0] = data;

                        cnEvent.SendEvent(cpevent);
                    }

                    cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_SERIALKEY);
                    cpevent[0] = key;
                    cnEvent.SendEvent(cpevent);

                    myEvent.iReturn = (int)eReturnValue.A_OK;
                    break;
                }
            case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_FAIL:
                {
                    sP_LS2CL_REP_SHARD_SELECT_FAIL sP = socket.GetStructT<sP_LS2CL_REP_SHARD_SELECT_FAIL>(0);
                    string str = string.Format("sP_LS2CL_REP_SHARD_SELECT_FAIL : {0}", sP.iErrorCode);
                    Logger.Log(str);
                    // Error codes 0 to 2 show a message box whose last argument matches the name
                    // of ShardSelectFail in this class; any other code is only logged.
                    switch (sP.iErrorCode)
                    {
                        case 0: // Enter fail: Shard number error (error)
                            Logger.Log(sP.iErrorCode + " Enter fail: Shard number error");
                            cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 193, "ShardSelectFail"); // 기다렸다가 다시 로그인 화면으로 돌아간다.
                            break;
                        case 1: // Enter fail: Shard connection error
                            Logger.Log(sP.iErrorCode + " Enter fail: Shard connection error");
                            cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 194, "ShardSelectFail"); // 기다렸다가 다시 로그인 화면으로 돌아간다.
                            break;
                        case 2: // Enter fail: Selected character error
                            Logger.Log(sP.iErrorCode + " Enter fail: Selected character error");
                            cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 195, "ShardSelectFail"); // 기다렸다가 다시 로그인 화면으로 돌아간다.
                            break;
                    }
                    break;
                }
            case (int)csDefines.P_FE2CL_REP_PC_ENTER_SUCC:
                {
                    Logger.Log("P_FE2CL_REP_PC_ENTER_SUCC CharSelectionMode");



                    // The main game mode is created before the CreatePlayer event so that
                    // SEND_TO_ELEMENT has a target.
                    cnEvent cpevent3 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
                    cpevent3[0] = (int)eGameMode.MainGame;
                    cnEvent.SendEvent(cpevent3);

                    sP_FE2CL_REP_PC_ENTER_SUCC sP = socket.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);

                    cpevent3 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.CreatePlayer);
                    cpevent3[0] = sP;

                    //최근 로그인한 슬롯 기억
                    cnUpsell.iCurrentSlot = iCurCharacterIndex;

                    cnEvent.SendEvent(cpevent3);

                    // Records server time against the current client time, so later code can
                    // relate the two clocks.
                    GameFrame.uiServerTime = sP.uiSvrTime;
                    GameFrame.uiClientTime = GameFrame.ClientTime;
                    guiSelection.bGUIEnabled = true;
                    cnOption.soundOption.Apply();

                    cnEvent cpevent2 = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
                    cnEvent.SendEvent(cpevent2);

                    guiSelection.bWarpShard = false;


                    guiSelection.FreeAssets();
                    break;
                }
            case (int)csDefines.P_FE2CL_REP_PC_ENTER_FAIL:
                {
                    break;
                }
            case (int)csDefines.P_LS2CL_REP_CHAR_DELETE_SUCC:
                {
                    sP_LS2CL_REP_CHAR_DELETE_SUCC sP = socket.GetStructT<sP_LS2CL_REP_CHAR_DELETE_SUCC>(0);
                    // The packet's slot number is one-based; UpdateOnDelete subtracts one.
                    UpdateOnDelete(sP.iSlotNum);
                    break;
                }
            case (int)csDefines.P_LS2CL_REP_CHAR_DELETE_FAIL:
                {
                    break;
                }
        }
    }


    /// <summary>
    /// myEvent carries [0] the login reply, [1] the account ID, [2] the server, [3] the port
    /// offset, [4] whether the screen was reached from login and [5] the warp-shard flag.
    /// </summary>
    void InitMode(cnEvent myEvent)
    {
        isTutorial = false;

        // Every slot starts empty with 12 item entries, so DressupAvatars can read arrItems on
        // unfilled slots too.
        for (int i = 0; i < MAX_CHARACTER; i++)
        {
            sCharacterInfo tmp = new sCharacterInfo();
            tmp.arrItems = new sItemBase[12];
            tmp.bEmpty = true;
            arrCharacterInfo[i] = tmp;
        }

        iCharsInArrCharacterInfo = 0;

        guiSelection = GetComponent(typeof(CnGuiCharSelection)) as CnGuiCharSelection;
        guiSelection.bGUIEnabled = true;

        guiSelection.LoadAssets();

        iCurCharacterIndex = -1;

        sP_LS2CL_REP_LOGIN_SUCC sP = new sP_LS2CL_REP_LOGIN_SUCC();
        sP = (sP_LS2CL_REP_LOGIN_SUCC)myEvent[0];
        iLastPlayedSlotNum = sP.iSlotNum;
        iMaxCharacter = sP.iCharCount;

        // Chat is allowed only when the flag is exactly 1.
        CnGuiChat.bChatAllowed = (sP.iChatEnabled == 1) ? true : false;

        strID = (string)myEvent[1];
        iServerSelected = (int)myEvent[2];
        iServerPortSelected = (int)myEvent[3];

        iPaymentFlag = sP.iPaymentFlag;
        iOpenBeta = sP.iOpenBetaFlag;

        // With zero characters no CHAR_INFO packet arrives, and the count check in
        // SetCharacterInfo never fires. The no-characters state and the UI refresh have to happen
        // here instead.
        if (iMaxCharacter == 0)
        {
            iCurCharacterIndex = -2;
            guiSelection.SetCharNames();
            SetCharacter3D();
            UpdateCreateDeleteEnterButtonStatus();   // as when the last CHAR_INFO is in: create on, enter/delete off
        }

        myEvent.iReturn = (int)eReturnValue.A_OK;

        cnEvent cpEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_ID);
        cpEvent[0] = strID;
        cnEvent.SendEvent(cpEvent);

        cpEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_SERVERPORTNUM);

        //tcp port 받기
        cpEvent[0] = iServerPortSelected;
        cnEvent.SendEvent(cpEvent);

        bool bStartFromLogin = (bool)myEvent[4];

        bWarpShard = (bool)myEvent[5];
        guiSelection.bWarpShard = bWarpShard;

        // The intro movie plays only when arriving from login; if cnMoviePlayer.Play returns null,
        // bPlayMovie stays false and Update skips the movie checks.
        if (bStartFromLogin == true)
        {
            Player = cnMoviePlayer.Play("intro.ogv");
            if (Player != null)
            {
                bPlayMovie = true;

                cnEvent cpevent2 = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
                cnEvent.SendEvent(cpevent2);
            }
        }

        guiSelection.ResetMusicOff();
    }


    /// <summary>
    /// Returns to the screen without resetting the character table: it reuses the slots and
    /// guiSelection left by an earlier InitMode and rebuilds the avatars.
    /// </summary>
    void InitMode2(cnEvent myevent)
    {
        isTutorial = false;

        guiSelection.bGUIEnabled = true;

        SetCharacter3D();

        guiSelection.LoadAssets();

        guiSelection.ResetMusicOff();
    }

    /// <summary>
    /// Adds one newly created character to an existing table.
    /// </summary>
    void InitMode3(cnEvent myevent)
    {
        isTutorial = false;

        guiSelection.bGUIEnabled = true;

        sP_LS2CL_REP_CHAR_INFO sChar = (sP_LS2CL_REP_CHAR_INFO)myevent[0];

        // The maximum is raised before the coroutine stores the character, so the count check
        // matches: with one character already stored, the maximum becomes 2 and storing the new
        // one makes the count 2, which triggers the refresh.
        IncrementMaxChar(myevent);

        StartCoroutine(SetCharacterInfo(sChar));

        guiSelection.LoadAssets();
        guiSelection.ResetMusicOff();
    }

    /// <summary>
    /// Copies one CHAR_INFO packet into a new sCharacterInfo and stores it at slot minus one, so
    /// the slot must be 1 to 4.
    /// </summary>
    IEnumerator SetCharacterInfo(sP_LS2CL_REP_CHAR_INFO sCharInfo)
    {
        sCharacterInfo charInfo = new sCharacterInfo();

        charInfo.arrItems = new sItemBase[12];

        charInfo.bEmpty = false;
        charInfo.iLevel = sCharInfo.iLevel;
        charInfo.iSlotNumber = sCharInfo.iSlot;
        charInfo.sStyle = sCharInfo.sPC_Style;
        charInfo.sStyle2 = sCharInfo.sPC_Style2;
        charInfo.iX = sCharInfo.iX;
        charInfo.iY = sCharInfo.iY;
        charInfo.iZ = sCharInfo.iZ;
        // Characters with a nonzero payzone flag wait, checking once a second, until the asset
        // loader is ready for character selection.
        if (sCharInfo.sPC_Style2.iPayzoneFlag != 0)
        {
            Logger.LogError(sCharInfo.sPC_Style.szFirstName);
            while (!AssetLoader.IsReadyFor(AssetLoader.Mode.CharacterSelection))
            {
            yield return new WaitForSeconds(1f);
            }
        }

        // Each character lowers the shared loading counter. If others are still loading, this one
        // waits a single extra second before it continues.
        AssetLoader.iNumLoadingChars--;
        if (AssetLoader.iNumLoadingChars > 0)
        {
            yield return new WaitForSeconds(1f);
        }


        // Equip
        for (int i = 0; i < 12; i++)
        {
            charInfo.arrItems[i] = sCharInfo.aEquip[i];
            Logger.Log(charInfo.arrItems[i].iID + " " + sCharInfo.aEquip[i].iID);
        }

        arrCharacterInfo[charInfo.iSlotNumber - 1] = charInfo;
        iCharsInArrCharacterInfo++;

        // For a non-paying account holding more than two characters, if this character is the last
        // played one, the preselected slot falls back to slot 1.
        if(CnCharSelectionMode.iPaymentFlag == 0 && iCharsInArrCharacterInfo>2 && sCharInfo.iSlot == iLastPlayedSlotNum)
        {
            iLastPlayedSlotNum = 1;
        }

        // Coroutines can finish in any order, so whichever one stores the last reported character
        // runs the refresh.
        if (iCharsInArrCharacterInfo == iMaxCharacter)
        {
            guiSelection.SetCharNames();
            SetCharacter3D();
            UpdateCreateDeleteEnterButtonStatus();
        }


    }

    /// <summary>
    /// Rebuilds all avatars, then picks the character to show from iCurCharacterIndex. At -1 it
    /// uses the last played slot, or slot 1 if any character exists; at -2 it hides every avatar;
    /// otherwise it keeps the current index.
    /// </summary>
    void SetCharacter3D()
    {
        DressupAvatars();

        cnEvent cpevent2 = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.PlayLobbyMusic);
        cnEvent.SendEvent(cpevent2);

        cnSimpleCharRenderCamera simrencam = guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;

        sCharacterInfo sChar = new sCharacterInfo();

        cnAvatarStatus avatarStatus;

        if (iCurCharacterIndex == -1)
        {
            for (int i = 0; i < MAX_CHARACTER; i++)
            {
                if (i + 1 == iLastPlayedSlotNum)
                {
                    sChar = arrCharacterInfo[i];
                    iCurCharacterIndex = i;
                    // With warp-shard set, choosing the last played slot also enters the game at
                    // once.
                    if (bWarpShard) Play();
                    break;
                }
            }
            //첫 생성후 아무 캐릭도 선택 되지 않았을 때
            if (iCurCharacterIndex == -1 && iMaxCharacter > 0)
            {
                sChar = arrCharacterInfo[0];
                iCurCharacterIndex = 0;
            }
        }
        else if (iCurCharacterIndex == -2)
        {
            for (int i = 0; i < MAX_CHARACTER; i++)
            {
                arrMyAvatars[i].SetActiveRecursively(false);
            }
        }
        else
        {
            sChar = arrCharacterInfo[iCurCharacterIndex];
        }

        // Only a valid index shows avatars. The first iMaxCharacter avatars are activated with
        // their back attachment hidden, and the main camera follows the current one.
        if (iCurCharacterIndex >= 0)
        {
            guiSelection.SetCurCharNameNLevel(iCurCharacterIndex, sChar.iLevel);

            for (int i = 0; i < iMaxCharacter; i++)
            {
                arrMyAvatars[i].SetActiveRecursively(true);
                avatarStatus = arrMyAvatars[i].GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                if (avatarStatus != null && avatarStatus.actorSkin != null)
                {
                    avatarStatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Back, false);
                }

            }

            simrencam.SetAvatar(arrMyAvatars[iCurCharacterIndex].transform);
        }
        Camera carm;
        carm = guiSelection.cam.GetComponent(typeof(Camera)) as Camera;
        // The camera component is disabled here after its target is set.
        if (carm)
        {
            carm.enabled = false;
        }

    }

    /// <summary>
    /// Ignored while any character is still loading. Resetting the camera's y angle makes each
    /// newly selected character face the default direction.
    /// </summary>
    public void SetCurCharacter(int iIndex)
    {
        
        if (AssetLoader.iNumLoadingChars > 0) return;

        iCurCharacterIndex = iIndex;
        cnSimpleCharRenderCamera simrencam = guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
        simrencam.vAngle.y = 0f;

        SetCharacter3D();
    }




    /// <summary>
    /// With no valid selection it only re-enables the GUI. Otherwise the branches are checked in
    /// this order: an appearance flag of 0 sends the character to creation; name check 2 reports a
    /// rejected name; a tutorial flag of 0 starts the tutorial; any other case loads the game.
    /// </summary>
    public void Play()
    {
        if (iCurCharacterIndex < 0)
        {
            guiSelection.bGUIEnabled = true;
            return;
        }

        cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
        cnEvent.SendEvent(cpevent);

        sCharacterInfo charInfo = arrCharacterInfo[iCurCharacterIndex];

        if (charInfo.sStyle2.iAppearanceFlag == 0)
        {
            cnOption.soundOption.Apply();
            sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC sP = new sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC();
            // UID
            sP.iPC_UID = charInfo.sStyle.iPC_UID;
            sP.iSlotNum = (sbyte)(charInfo.iSlotNumber);
            sP.iGender = charInfo.sStyle.iGender;
            sP.szFirstName = charInfo.sStyle.szFirstName;
            sP.szLastName = charInfo.sStyle.szLastName;

            cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            cpevent[0] = (int)eGameMode.CharacterCreation;

            cnEvent.SendEvent(cpevent);

            cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCharCreationMode.FuncType.InitCreationMode);

            // 슬롯
            cpevent[0] = sP;
            //이름 적용 여부
            if (charInfo.sStyle.iNameCheck == 1) cpevent[1] = true;
            else cpevent[1] = false;

            // 찾기 가능 여부
            cpevent[2] = false;

            cnEvent.SendEvent(cpevent);


            // Assets are freed only after the creation mode has been created and started.
            guiSelection.FreeAssets();

        }
        else if (charInfo.sStyle.iNameCheck == 2)
        {
            Logger.Log("Name rejected!");
            tempInfo = charInfo;
            // The final argument matches NameRejected below, which reads tempInfo.
            cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 226, "NameRejected");
        }
        else if (charInfo.sStyle2.iTutorialFlag == 0)
        {
            cnOption.soundOption.Apply();
            StartTutorial();

        }
        else
        {
            iPayzoneFlag = charInfo.sStyle2.iPayzoneFlag;
            // A non-paying account cannot enter with a character whose payzone flag is 1; the GUI
            // is re-enabled so the player can pick another character.
            if (iPaymentFlag == 0 && charInfo.sStyle2.iPayzoneFlag == 1)
            {
                cnSystemMessageManager.SendSystemMessageBox(this.gameObject, (int)cnMessageCodeTable.Code.STR_RESTRICTED_PC);
                guiSelection.bGUIEnabled = true;
                return;
            }
            cnEvent cpevent3 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.LOAD_SCREEN);
            cnEvent.SendEvent(cpevent3);

            GameFrame.JalvelorReady();
            AssetLoader.bFullScreen = true;
            // The character-select request waits in the coroutine until assets are ready; its
            // reply is handled by the CHAR_SELECT_SUCC case in ReceivePacket.
            StartCoroutine(IsTotorialLoad(charInfo));
        }

    }

    /// <summary>
    /// Starts the tutorial inside a new main game mode, passing the selected avatar object and the
    /// character's UID, so iCurCharacterIndex must be valid.
    /// </summary>
    void StartTutorial()
    {
        cnEvent cpevent3 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        cpevent3[0] = (int)eGameMode.MainGame;
        cnEvent.SendEvent(cpevent3);

        cpevent3 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.InitTutorial);
        cpevent3[0] = (int)eGameMode.MainGame;
        cpevent3[1] = arrMyAvatars[iCurCharacterIndex];
        cpevent3[2] = arrCharacterInfo[iCurCharacterIndex].sStyle.iPC_UID;

        cnEvent.SendEvent(cpevent3);

        cnEvent cpevent2 = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
        cnEvent.SendEvent(cpevent2);

        SoundUtil.StopAllSound();
        Logger.Log("~~~~~~ Start Tutorial from CnCombinedCharCreationMode");
    }

    /// <summary>
    /// Polls every frame until FreeZone assets are ready, then sends the character-select request
    /// for the given character's UID.
    /// </summary>
    IEnumerator IsTotorialLoad(sCharacterInfo info)
    {
        isTutorial = true;
        while (!AssetLoader.IsReadyFor(AssetLoader.Mode.FreeZone))
        {
            yield return 0;
        }

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
        sP_CL2LS_REQ_CHAR_SELECT sP = new sP_CL2LS_REQ_CHAR_SELECT();
        sP.iPC_UID = info.sStyle.iPC_UID;

        csSocketData sd = new csSocketData();
        sd.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)), (int)csDefines.P_CL2LS_REQ_CHAR_SELECT);
        sd.SetStruct(sP, 0);
        ev[0] = sd;
        cnEvent.SendEvent(ev);
        Logger.Log("sP_CL2LS_REQ_CHAR_SELECT");
    }

    /// <summary>
    /// Deletion needs a typed confirmation. If the name check is 1, the text must equal the first
    /// name; otherwise it must be "Player". Because &amp;&amp; binds tighter than ||, the two cases
    /// are separate alternatives.
    /// </summary>
    public void DeleteCharacter(string strFirstName)
    {
        if (iCharsInArrCharacterInfo > 0)
        {
            sCharacterInfo info = arrCharacterInfo[iCurCharacterIndex];
            if (info.sStyle.iNameCheck == 1 && info.sStyle.szFirstName == strFirstName || info.sStyle.iNameCheck != 1 && strFirstName == "Player")
            {
                cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
                sP_CL2LS_REQ_CHAR_DELETE sP = new sP_CL2LS_REQ_CHAR_DELETE();
                sP.iPC_UID = info.sStyle.iPC_UID;
                csSocketData sd = new csSocketData();
                sd.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_DELETE)), (int)csDefines.P_CL2LS_REQ_CHAR_DELETE);
                sd.SetStruct(sP, 0);
                cpevent[0] = sd;
                cnEvent.SendEvent(cpevent);

                // The delete dialog stays disabled until UpdateOnDelete turns it back on.
                guiSelection.bDeleteUIEnabled = false;
            }
        }

        // The typed name is cleared whether or not a delete request was sent.
        guiSelection.strFirstName = "";
    }

    /// <summary>
    /// Runs after the server confirms a delete; iSlotNum is one-based and the texture unload uses
    /// the zero-based index.
    /// </summary>
    public void UpdateOnDelete(int iSlotNum)
    {
        arrCharacterInfo[iSlotNum-1].bEmpty = true;
            iMaxCharacter--;
            iCharsInArrCharacterInfo--;
            

        AssetPreloader.UnloadTexture(iSlotNum-1);

            // Deleting the last character switches to the -2 "no characters" state and blanks the
            // name and level labels. Otherwise the selection moves to the first filled slot.
            if (iCharsInArrCharacterInfo == 0)
            {
            iCurCharacterIndex = -2;
                guiSelection.strCurName = "";
                guiSelection.strLevel = "";
            }
            else
            {
            // Starts at 0, then moves to the first non-empty slot; for example, deleting slot 1
            // while slot 3 is filled selects index 2.
            iCurCharacterIndex = 0;
            for (int i = 0; i < MAX_CHARACTER; i++)
            {
                if (!arrCharacterInfo[i].bEmpty)
                {
                    iCurCharacterIndex = i;
                    break;
                }
            }
        }

            // Names are cleared before they are set again, so the label of the removed slot does
            // not remain.
            guiSelection.ClearCharNames();
            guiSelection.SetCharNames();
            SetCharacter3D();
            guiSelection.bDeletePressed = false;
            guiSelection.bGUIEnabled = true;
        guiSelection.bDeleteUIEnabled = true;
            UpdateCreateDeleteEnterButtonStatus();
    }

    /// <summary>
    /// Returns a one-based free slot, or 0 when none is allowed. Open beta allows slot 1 only,
    /// non-paying accounts allow slots 1 and 2, and paying accounts allow any slot; for example, a
    /// paying account with slots 1 and 2 filled gets 3.
    /// </summary>
    public int FindEmptySlot()
    {
        if (iOpenBeta == 1)
        {
            if (arrCharacterInfo[0].bEmpty)
                return 1;
        }
        else
        {
            if (iPaymentFlag == 0)
            {
                if (arrCharacterInfo[0].bEmpty)
                    return 1;
                if (arrCharacterInfo[1].bEmpty)
                    return 2;
            }
            else
            {
                for (int slot = 0; slot < MAX_CHARACTER; ++slot)
                {
                    if (arrCharacterInfo[slot].bEmpty)
                    {
                        return slot + 1;
                    }
                }
            }
        }

        return 0;
    }

    public void CreateCharacter()
    {
        int slot = FindEmptySlot();
        // A result of 0 means no slot is available, and nothing happens.
        if (slot != 0)
        {
            cnOption.soundOption.Apply();
            cnEvent cpFadeVent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);

            cpFadeVent[0] = eFadeType.In;
            cnEvent.SendEvent(cpFadeVent);

            cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            cpevent[0] = (int)eGameMode.CombinedCharacterCreation;

            cnEvent.SendEvent(cpevent);

            cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCombinedCharCreationMode.FuncType.InitMode);

            // Arguments are the slot, a name check of 0 and a UID of 0, in the same positions
            // NameRejected fills with a rejected character's values.
            cpevent[0] = slot;
            cpevent[1] = 0;
            cpevent[2] = (long)0;
            cnEvent.SendEvent(cpevent);

            cnEvent cpevent2 = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
            cnEvent.SendEvent(cpevent2);

            guiSelection = GetComponent(typeof(CnGuiCharSelection)) as CnGuiCharSelection;
            guiSelection.FreeAssets();

        }
    }

    /// <summary>
    /// Disconnects, and only if that returns S_OK goes back to the login mode.
    /// </summary>
    public void Logout()
    {
        cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
        cnEvent.SendEvent(cpevent);

        if (cpevent.iReturn == (int)eReturnValue.S_OK)
        {
            // back to login screen
            cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            cpevent[0] = (int)eGameMode.Login;
            cnEvent.SendEvent(cpevent);

            cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnLoginMode.FuncType.InitLoginMode);
            cnEvent.SendEvent(cpevent);

            // Outside the editor it also releases focus, resets music, pauses world updates and
            // calls the page's "HomePage" function.
            if (!Application.isEditor)
            {
                cnSystemMessageManager.SetFocusOUt(true);
                cpevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
                cnEvent.SendEvent(cpevent);

                WorldDataContainer.SkipUpdate(true);
                GameFrame.bSaveResolution = false;
                Application.ExternalCall("HomePage", this.gameObject);
            }
        }
    }

    /// <summary>
    /// The turn scales with Time.smoothDeltaTime, so its speed does not depend on the frame rate;
    /// at fSpeed 100 and a 0.02 second frame the angle changes by 2 per call.
    /// </summary>
    public void RotateLeft()
    {
        if (iCharsInArrCharacterInfo != 0)
        {
            cnSimpleCharRenderCamera simrencam = guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
            simrencam.vAngle.y -= Time.smoothDeltaTime * fSpeed;
        }
    }
    public void RotateRight()
    {
        if (iCharsInArrCharacterInfo != 0)
        {
            cnSimpleCharRenderCamera simrencam = guiSelection.cam.GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
            simrencam.vAngle.y += Time.smoothDeltaTime * fSpeed;
        }
    }

    /// <summary>
    /// Also used by InitMode3 before it stores a new character. Refreshing the buttons here keeps
    /// enter and delete enabled once the maximum is above 0.
    /// </summary>
    public void IncrementMaxChar(cnEvent myevent)
    {
        iMaxCharacter++;
        UpdateCreateDeleteEnterButtonStatus();
    }

    /// <summary>
    /// Every avatar is dropped to y = -1 before being shown or hidden.
    /// </summary>
    void SetAvatarRendererInstance(bool onoff)
    {
        foreach (GameObject avatarObj in arrMyAvatars)
        {
            avatarObj.transform.position = new Vector3(avatarObj.transform.position.x, -1f, avatarObj.transform.position.z);
            avatarObj.SetActiveRecursively(onoff);
        }
    }

    /// <summary>
    /// Static entry point for callers without an instance; it does nothing if no
    /// CnCharSelectionMode exists.
    /// </summary>
    public static void SetAvatarRenderer(bool onoff)
    {
        CnCharSelectionMode csm = FindObjectOfType(typeof(CnCharSelectionMode)) as CnCharSelectionMode;

        if (null != csm)
            csm.SetAvatarRendererInstance(onoff);
    }

    /// <summary>
    /// Destroys and recreates all four avatar objects, stacking them 5 units apart on y. It then
    /// dresses each filled slot from its 12 item entries and aims that slot's camera at the head
    /// bone.
    /// </summary>
    public void DressupAvatars()
    {
        for (int i = 0; i < MAX_CHARACTER; i++)
        {
            Destroy(arrMyAvatars[i]);
            string name = "myAvatar" + i;
            arrMyAvatars[i] = new GameObject(name);
            arrMyAvatars[i].transform.parent = transform;
            arrMyAvatars[i].AddComponent("cnAvatarStatus");
            arrMyAvatars[i].transform.position = new Vector3(0f, i * 5, 0f);
        }

        for (int i = 0; i < MAX_CHARACTER; i++)
        {
            for (int j = 0; j < 12; j++)
            {
                Logger.Log(arrCharacterInfo[i].arrItems[j].iID);
            }
        }

        for (int i = 0; i < MAX_CHARACTER; i++)
        {
            sCharacterInfo charInfo = arrCharacterInfo[i];

            if (!charInfo.bEmpty)
            {
                cnAvatarStatus avatarStatus = null;
                avatarStatus = arrMyAvatars[i].GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
                // Item index 2 is lower body; below, 1 is upper body, 3 foot, 0 hand, 6 back, 5
                // face and 4 head. When localized.combine is eUse and the top 16 bits of iOpt are
                // above 0, those bits replace the item ID; for example, iOpt 0x00070003 yields 7.
                int tempEquipSlot = (charInfo.arrItems[2].iOpt >> 16) & 0xFFFF;
                if (localized.combine == eCombine.eUse && tempEquipSlot > 0)
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_LowerBody] = tempEquipSlot;
                else
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_LowerBody] = charInfo.arrItems[2].iID;
                Logger.Log("EQUIP_SLOT_LOWERBODY " + avatarStatus.iEquipSlot[(int)eItemType.eItemType_LowerBody]);
                tempEquipSlot = (charInfo.arrItems[1].iOpt >> 16) & 0xFFFF;
                if (localized.combine == eCombine.eUse && tempEquipSlot > 0)
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_UpperBody] = tempEquipSlot;
                else
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_UpperBody] = charInfo.arrItems[1].iID;
                Logger.Log("EQUIP_SLOT_UPPERBODY " + avatarStatus.iEquipSlot[(int)eItemType.eItemType_UpperBody]);
                tempEquipSlot = (charInfo.arrItems[3].iOpt >> 16) & 0xFFFF;
                if (localized.combine == eCombine.eUse && tempEquipSlot > 0)
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Foot] = tempEquipSlot;
                else
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Foot] = charInfo.arrItems[3].iID;
                Logger.Log("EQUIP_SLOT_FOOT " + avatarStatus.iEquipSlot[(int)eItemType.eItemType_Foot]);
                tempEquipSlot = (charInfo.arrItems[0].iOpt >> 16) & 0xFFFF;
                if (localized.combine == eCombine.eUse && tempEquipSlot > 0)
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Hand] = tempEquipSlot;
                else
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Hand] = charInfo.arrItems[0].iID;
                Logger.Log("EQUIP_SLOT_HAND " + avatarStatus.iEquipSlot[(int)eItemType.eItemType_Hand]);
                tempEquipSlot = (charInfo.arrItems[6].iOpt >> 16) & 0xFFFF;
                if (localized.combine == eCombine.eUse && tempEquipSlot > 0)
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Back] = tempEquipSlot;
                else
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Back] = charInfo.arrItems[6].iID;
                Logger.Log("EQUIP_SLOT_BACK " + avatarStatus.iEquipSlot[(int)eItemType.eItemType_Back]);
                tempEquipSlot = (charInfo.arrItems[5].iOpt >> 16) & 0xFFFF;
                if (localized.combine == eCombine.eUse && tempEquipSlot > 0)
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Face] = tempEquipSlot;
                else
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Face] = charInfo.arrItems[5].iID;
                Logger.Log("EQUIP_SLOT_FACE " + avatarStatus.iEquipSlot[(int)eItemType.eItemType_Face]);
                tempEquipSlot = (charInfo.arrItems[4].iOpt >> 16) & 0xFFFF;
                if (localized.combine == eCombine.eUse && tempEquipSlot > 0)
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Head] = tempEquipSlot;
                else
                    avatarStatus.iEquipSlot[(int)eItemType.eItemType_Head] = charInfo.arrItems[4].iID;
                Logger.Log("EQUIP_SLOT_HEAD " + avatarStatus.iEquipSlot[(int)eItemType.eItemType_Head]);
                avatarStatus.SetLook(charInfo.sStyle);
                // Styles 2, 3 and 4 use their own idle clips; 0, 1 and any other value use
                // "stand1".
                if (avatarStatus.iAniStyle == 0)
                    avatarStatus.Model.animation.Play("stand1");
                else if (avatarStatus.iAniStyle == 1)
                    avatarStatus.Model.animation.Play("stand1");
                else if (avatarStatus.iAniStyle == 2)
                    avatarStatus.Model.animation.Play("pistolstand1");
                else if (avatarStatus.iAniStyle == 3)
                    avatarStatus.Model.animation.Play("riflestand1");
                else if (avatarStatus.iAniStyle == 4)
                    avatarStatus.Model.animation.Play("rocketstand1");
                else
                    avatarStatus.Model.animation.Play("stand1");
                // Each slot has its own portrait camera from guiSelection, aimed at the "Bip01
                // Head" bone and left disabled.
                cnSimpleCharRenderCamera simrencam = guiSelection.camMyAvatars[i].GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
                Transform boneHead = AvatarUtil.FindObjectByName(arrMyAvatars[i].transform, "Bip01 Head");
                simrencam.SetAvatar(boneHead);
                Camera carm = guiSelection.camMyAvatars[i].GetComponent(typeof(Camera)) as Camera;
                if (carm)
                {
                    carm.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// The create-button rules match FindEmptySlot. Open beta needs slot 1 empty, paying accounts
    /// need fewer than MAX_CHARACTER characters, and other accounts need slot 1 or 2 empty. Delete
    /// and enter are enabled only when at least one character exists.
    /// </summary>
    void UpdateCreateDeleteEnterButtonStatus()
    {
        if (iOpenBeta == 1)
        {
            if (arrCharacterInfo[0].bEmpty)
            {
                guiSelection.bCreateButtonEnable = true;
            }
            else
            {
                guiSelection.bCreateButtonEnable = false;
            }
        }
        else if (iPaymentFlag == 1)
        {
            if (iMaxCharacter == MAX_CHARACTER)
            {
                guiSelection.bCreateButtonEnable = false;
            }
            else
            {
                guiSelection.bCreateButtonEnable = true;
            }
        
        }
        else
        {
            if (!arrCharacterInfo[0].bEmpty && !arrCharacterInfo[1].bEmpty)
            {
                guiSelection.bCreateButtonEnable = false;
            }
            else
            {
                guiSelection.bCreateButtonEnable = true;
            }
        }

        if (iMaxCharacter == 0)
        {
            guiSelection.bDeleteButtonEnable = false;
            guiSelection.bEnterButtonEnabled = false;
        }
        else
        {
            guiSelection.bDeleteButtonEnable = true;
            guiSelection.bEnterButtonEnabled = true;
        }

    }

    /// <summary>
    /// Called by name from the shard-select failure message box; it returns to the login screen.
    /// </summary>
    void ShardSelectFail()
    {
        Logout();
    }

    /// <summary>
    /// Called by name from the rejected-name message box. It opens combined creation with the slot,
    /// name-check value and UID saved in tempInfo by Play.
    /// </summary>
    void NameRejected()
    {
        cnOption.soundOption.Apply();
        //must open creation screen because rejected name
        cnEvent cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
        cpevent[0] = (int)eGameMode.CombinedCharacterCreation;
        cnEvent.SendEvent(cpevent);

        cpevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCombinedCharCreationMode.FuncType.InitMode);

        cpevent[0] = tempInfo.iSlotNumber;
        cpevent[1] = (int)tempInfo.sStyle.iNameCheck;
        cpevent[2] = tempInfo.sStyle.iPC_UID;

        cnEvent.SendEvent(cpevent);
        guiSelection = GetComponent(typeof(CnGuiCharSelection)) as CnGuiCharSelection;
        guiSelection.FreeAssets();
    }
}
