/*
 * Acts as the client's central hub. Awake matches each game-mode prefab to a scene object of the
 * same name, creating one when none exists. It then records each mode's ReceiveEvent and
 * ReceivePacket handlers in arrays indexed by eGameMode. Events aimed at this frame arrive through
 * ReceiveEvent and are dispatched by FuncNumber into arrayCallFunc, whose handlers are only
 * registered in Awake, so nothing can be dispatched earlier. Update drives fades, screen-mode
 * saving, first-use hints, the once-per-load loading-complete packet and an idle timeout that
 * sends an exit packet. SetAvatar must run before that timeout can fire, because the exit packet
 * reads the cached Status.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
// This file contains all the game states and the game Modes that handles those states

public partial class GameFrame : MonoBehaviour
{
    public const int MAX_LEVEL = 120;
    /// <summary>
    /// One slot per eGameMode value. Awake first fills it from the inspector fields and then swaps
    /// each prefab for its scene instance.
    /// </summary>
    private GameObject[] GameModes = new GameObject[32];
    /// <summary>
    /// Per mode, the bound component's ReceiveEvent handler. A slot stays null when its mode has no
    /// object.
    /// </summary>
    private ManagerFunc[] arrayModeCallFunc = new ManagerFunc[32];
    /// <summary>
    /// Per mode, the bound component's ReceivePacket handler, filled alongside arrayModeCallFunc.
    /// </summary>
    private ManagerFunc[] arrayReceiveCallFunc = new ManagerFunc[32];
    /// <summary>
    /// Handlers for this frame's own events, indexed by cnGameModeEvent. ReceiveEvent calls into it
    /// by FuncNumber, so every event number used must be below 29 and registered in Awake.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[29];
    /// <summary>
    /// Assigned at the end of Awake, after every handler is bound.
    /// </summary>
    public static GameFrame myGameFrame;
    /// <summary>
    /// When set, Update saves the current resolution whenever the stored window flag stops matching
    /// the screen.
    /// </summary>
    public static bool bSaveResolution;
    static public ePVPMode iPVPMode;
    public int iExitType;
    public GameObject LoginMode;
    public GameObject CharacterSelection;
    public GameObject CharacterCreation;
    public GameObject NameCreation;
    public GameObject CombinedCharacterCreation;
    public GameObject MainGame;
    public GameObject UserEquip;
    public GameObject Mission;
    public GameObject Vendor;
    public GameObject Pc2Pc;
    public GameObject NpcIcon;
    public GameObject Bank;
    public GameObject Option;
    public GameObject Launcher;
    public GameObject Resurrect;
    public GameObject WorldMap;
    public GameObject RaceMode;
    public GameObject RaceRankMode;
    public GameObject Email;
    public GameObject Transportation;
    public GameObject Guide;
    public GameObject DexterScene;
    public GameObject NanoFreeTuning;
    public GameObject QuitMenu;
    public GameObject Upsell;
    public GameObject Combi;
    public GameObject ServerSelection;
    public GameObject Cashmall;
    public GameObject UserStore;
    public GameObject Enchant;
    public GameObject Rule;
    public GameObject FirstUse;
    public cnGuiFirstUse guiFirstUse;
    public Texture CombatTexture;
    public Texture LoadTexture;
    public Texture BackTexture;
    public Texture WhiteTexture;

    // Setting combat mode
    public float fMaxCombatTime = 5;
    /// <summary>
    /// Components of the player's avatar, cached by SetAvatar. Update reads myani, myavstatus,
    /// nanoContainer and mystatus from them.
    /// </summary>
    cnOwnAvatarStatus myowstatus;
    cnAvatarStatus myavstatus;
    Status mystatus;
    cnAvatarThirdPersonMove mymove;
    NanoContainer nanoContainer;
    cnAvatarAnimation myani;
    Transform myuser;

    /// <summary>
    /// Fade progress. It runs from 1 down to 0 for In and WIn, and from 0 up to 1 for Out and WOut,
    /// at two units per second.
    /// </summary>
    float fFadeTimer;
    eFadeType FadeType;

    /// <summary>
    /// -1 means no mode. Update compares it with eGameMode values to skip work in the Option and
    /// pre-game modes.
    /// </summary>
    int iCurMode = -1;
    int iLinkMode = -1;
    /// <summary>
    /// CurrentMode and LinkGameMode are compared with the MainGame and UserStore slots to decide
    /// whether the idle timeout runs.
    /// </summary>
    GameObject CurrentMode;
    GameObject LinkGameMode;
    /// <summary>
    /// A server timestamp in milliseconds, paired with the ClientTime reading that elapsed time is
    /// measured from. ServerTime combines the two.
    /// </summary>
    public static ulong uiServerTime;
    public static ulong uiClientTime;
    /// <summary>
    /// Milliseconds since 1970-01-01, read from the UTC clock. For example, one second after that
    /// instant it returns 1000.
    /// </summary>
    public static ulong ClientTime
    {
        get
        {
            System.DateTime epochStart = System.DateTime.UtcNow; // 산출 시각
            System.TimeSpan timeSpan;
            // This DateTime has Kind Unspecified, and subtraction ignores Kind, so the difference
            // is plain UTC-now minus the epoch.
            System.DateTime unixStart = new System.DateTime(1970, 1, 1);
            timeSpan = epochStart - unixStart;
            ulong crntTime = (ulong)timeSpan.TotalMilliseconds;
            return crntTime;
        }
    }
    /// <summary>
    /// Estimates current server time by adding the client milliseconds elapsed since uiClientTime
    /// to uiServerTime. With uiServerTime 1,000,000, uiClientTime 500,000 and ClientTime 500,250,
    /// it returns 1,000,250. Both values are ulong, so ClientTime must not be below uiClientTime.
    /// </summary>
    public static ulong ServerTime
    {
        get
        {
            ulong servTime = uiServerTime + (ClientTime - uiClientTime);
            return servTime;
        }
    }
    long iSerialKey;
    int iServerPortNum;
    string strID;
    /// <summary>
    /// Awake renames this object's transform to this value.
    /// </summary>
    public static string OwnName = "GameFrame";
    /// <summary>
    /// While true, Update unlocks the cursor for as long as IsReadyForPlay is false.
    /// </summary>
    public bool Loading = false;
    private bool bHelpKeyDown = false;
    /// <summary>
    /// Update calls UpdateHelp on it every frame while bHelp is set, so it must be assigned before
    /// bHelp turns true.
    /// </summary>
    public cnHelpMode helpMode = null;
    public static bool bHelp = false;
    public static bool bNanoUp = false;
    public static int iMaxNano = 4;

    private bool bTradeComnfirmCancel = false;

    /// <summary>
    /// Seconds without input before Update sends the exit packet; 900 seconds is fifteen minutes.
    /// </summary>
    private float _NoInputTimeOut = 900.0f;
    private float fNoInputTime = 0.0f;
    /// <summary>
    /// Idle seconds at which Update next runs JalvelorLoader.GabageCollect. It doubles after each
    /// run and returns to 350 only when play is not ready.
    /// </summary>
    private float fGabageTime = 350.0f;
    private float fTime = 0.0f;
    /// <summary>
    /// Toggled by the Break key and passed to OnFocusChange.
    /// </summary>
    private bool bFocus = true;
    /// <summary>
    /// Latches once the exit packet is sent, so the timeout fires only once.
    /// </summary>
    private bool bTimeOut = false;

    public static bool bHack = false;
    // local media
    public static System.UInt64 enterTime = 0;
    public static long localTime;
    /// <summary>
    /// Raised by SetLocalState; Awake polls it.
    /// </summary>
    private static bool bSetLocalState = false;
    private cnGUINanocom pGUINanocom;
    private bool bVehicleExpirationFirstuse = false;

    // 던전 진입,마을 진입시 Map이 Ready 되니까 체크를 해서 Ready되지 않았을대 체크를 하지 않기 위해서
    private bool bJalvelorReady = false;

    // 입장 Jalvelor Ready시 2번 보내지 않기 위해 
    static bool bJalvelorReadySucc = false;

    // 사운드 오브젝트.
    public GameObject SoundObj;

    // MakoBomb 만료 시간 텍스쳐.
    public Texture vExpireTex;

    /// Awake
    /// 
    /// Connects the event handlers and the game modes.
    void Awake()
    {
        // StartCoroutine runs the coroutine body up to its first yield before returning.
        // SetLocalState raises the flag before yielding, so local state is already loaded when the
        // rest of Awake runs.
        StartCoroutine(SetLocalState());
        int i = 0;
        // Sleeps the main thread one second per pass while the flag is clear; the counter ends the
        // loop after a single pass.
        while (!bSetLocalState)
        {
            i++;
            System.Threading.Thread.Sleep(1000);
            if (i > 0)
                break;
        }

        transform.name = OwnName;

        // GameMode Call send (Event List)
        arrayCallFunc[(int)cnGameModeEvent.CREATE_GAMEMODE] = new ManagerFunc(CreateGameMode);
        // Each entry binds one cnGameModeEvent value to a handler. An event whose slot is left
        // null would fail when ReceiveEvent invokes it.
        arrayCallFunc[(int)cnGameModeEvent.CHANGE_GAMEMODE] = new ManagerFunc(ChangeGameMode);
        arrayCallFunc[(int)cnGameModeEvent.GET_CURRENT_MODE] = new ManagerFunc(GetCurrentMode);
        arrayCallFunc[(int)cnGameModeEvent.SEND_TO_ELEMENT] = new ManagerFunc(SendToElement);
        arrayCallFunc[(int)cnGameModeEvent.SEND_TO_MODE] = new ManagerFunc(SendToMode);
        arrayCallFunc[(int)cnGameModeEvent.RECEIVE_PACKET] = new ManagerFunc(ReceivePacket);

        arrayCallFunc[(int)cnGameModeEvent.SET_ID] = new ManagerFunc(SetId);
        arrayCallFunc[(int)cnGameModeEvent.SET_SERIALKEY] = new ManagerFunc(SetSerialKey);
        arrayCallFunc[(int)cnGameModeEvent.SET_SERVERPORTNUM] = new ManagerFunc(SetServerPortNum);

        arrayCallFunc[(int)cnGameModeEvent.GET_ID] = new ManagerFunc(GetId);
        arrayCallFunc[(int)cnGameModeEvent.GET_SERIALKEY] = new ManagerFunc(GetSerialKey);
        arrayCallFunc[(int)cnGameModeEvent.GET_SERVERPORTNUM] = new ManagerFunc(GetServerPortNum);
        arrayCallFunc[(int)cnGameModeEvent.LOAD_SCREEN] = new ManagerFunc(LoadScreen);

        arrayCallFunc[(int)cnGameModeEvent.RECEIVE_SET_COMBAT_MODE] = new ManagerFunc(ReceiveSetCombatMode);
        arrayCallFunc[(int)cnGameModeEvent.SET_AVATAR] = new ManagerFunc(SetAvatar);

        arrayCallFunc[(int)cnGameModeEvent.FADE_IN_OUT] = new ManagerFunc(ReceiveFadeInOut);

        arrayCallFunc[(int)cnGameModeEvent.FIRST_USE_ADD] = new ManagerFunc(ReceiveAddFirstUse);
        arrayCallFunc[(int)cnGameModeEvent.FIRST_USE_CLEAR] = new ManagerFunc(ReceiveClearFirstUse);

        arrayCallFunc[(int)cnGameModeEvent.GUIDE_PRESSED] = new ManagerFunc(ReceiveGameGuidePressed);
        arrayCallFunc[(int)cnGameModeEvent.INIT_HELP_GUIDE] = new ManagerFunc(ReceiveInitHelp);
        arrayCallFunc[(int)cnGameModeEvent.DISABLE_HELP_GUIDE] = new ManagerFunc(ReceiveDisableHelp);
        arrayCallFunc[(int)cnGameModeEvent.INIT_HELP_GUIDE_ACADEMY] = new ManagerFunc(ReceiveInitHelp2);
        arrayCallFunc[(int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT] = new ManagerFunc(ReceiveInitHelp3);
        arrayCallFunc[(int)cnGameModeEvent.GET_HELP_ONOFF] = new ManagerFunc(ReceiveGetHelpOnOff);
        arrayCallFunc[(int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS] = new ManagerFunc(RecieveCloseFirstUseComputress);
        arrayCallFunc[(int)cnGameModeEvent.SET_NANOUP] = new ManagerFunc(RecieveNanoUP);

        arrayCallFunc[(int)cnGameModeEvent.SEND_TO_ELEMENT_CALLFUNC] = new ManagerFunc(ReceiveSendToElementCallFunc);

        arrayCallFunc[(int)cnGameModeEvent.GET_EXIT_TYPE] = new ManagerFunc(RecieveGetExitType);
        arrayCallFunc[(int)cnGameModeEvent.SET_EXIT_TYPE] = new ManagerFunc(RecieveSetExitType);

        // Game Mode List
        GameModes[(int)eGameMode.MainGame] = MainGame;
        // Slots for modes whose inspector field is unassigned stay null, and the loops below skip
        // them.
        GameModes[(int)eGameMode.Login] = LoginMode;
        GameModes[(int)eGameMode.CharacterSelection] = CharacterSelection;
        GameModes[(int)eGameMode.CharacterCreation] = CharacterCreation;
        GameModes[(int)eGameMode.NameCreation] = NameCreation;
        GameModes[(int)eGameMode.CombinedCharacterCreation] = CombinedCharacterCreation;
        GameModes[(int)eGameMode.UserEquip] = UserEquip;
        GameModes[(int)eGameMode.MissionSystem] = Mission;
        GameModes[(int)eGameMode.Vendor] = Vendor;
        GameModes[(int)eGameMode.Pc2pc] = Pc2Pc;
        GameModes[(int)eGameMode.NpcIcon] = NpcIcon;
        GameModes[(int)eGameMode.Bank] = Bank;
        GameModes[(int)eGameMode.Option] = Option;
        GameModes[(int)eGameMode.Launcher] = Launcher;
        GameModes[(int)eGameMode.Resurrect] = Resurrect;
        GameModes[(int)eGameMode.RaceMode] = RaceMode;
        GameModes[(int)eGameMode.RaceRankMode] = RaceRankMode;
        GameModes[(int)eGameMode.Email] = Email;
        GameModes[(int)eGameMode.Transpotation] = Transportation;
        GameModes[(int)eGameMode.Guide] = Guide;
        GameModes[(int)eGameMode.WorldMap] = WorldMap;
        GameModes[(int)eGameMode.DexterScene] = DexterScene;
        GameModes[(int)eGameMode.NanoFreeTuning] = NanoFreeTuning;
        GameModes[(int)eGameMode.QuitMenu] = QuitMenu;
        GameModes[(int)eGameMode.Upsell] = Upsell;
        GameModes[(int)eGameMode.Combi] = Combi;
        GameModes[(int)eGameMode.ServerSelection] = ServerSelection;
        GameModes[(int)eGameMode.Cashmall] = Cashmall;
        GameModes[(int)eGameMode.UserStore] = UserStore;
        GameModes[(int)eGameMode.Enchant] = Enchant;
        GameModes[(int)eGameMode.Rule] = Rule;

        // A prefab is instantiated only when no scene object already has its name. Either way,
        // every later lookup goes through the slot, so the scene instance replaces the prefab
        // reference, including when an object with that name already exists in the scene.
        for (int iMode = 0; iMode < GameModes.Length; iMode++)
        {
            if (GameModes[iMode] != null)
            {
                GameObject _findObj = GameObject.Find(GameModes[iMode].name);
                if (_findObj == null)
                {
                    // The clone receives Unity's "(Clone)" suffix in its name, so a later Find by
                    // the prefab's name would not match it.
                    _findObj = Instantiate(GameModes[iMode]) as GameObject;
                }
                GameModes[iMode] = _findObj;
            }
        }
        // FirstUse is matched to a scene object the same way as the modes, but it is kept out of
        // GameModes and gets no mode handlers.
        if (FirstUse != null)
        {
            GameObject _findObj = GameObject.Find(FirstUse.name);
            if (_findObj == null)
            {
                _findObj = Instantiate(FirstUse) as GameObject;
            }
            FirstUse = _findObj;
        }
        
        // Load in the modes that has a game object
        if (GameModes[(int)eGameMode.MainGame])
        {
            // Each if relies on Unity's object-to-bool test, which is false for null or destroyed
            // objects. The mode object must carry the matching component, whose ReceiveEvent and
            // ReceivePacket are bound at the mode's eGameMode index. The same pattern repeats for
            // every mode below.
            cnMainGame mycomp = GameModes[(int)eGameMode.MainGame].GetComponent(typeof(cnMainGame)) as cnMainGame;
            arrayModeCallFunc[(int)eGameMode.MainGame] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.MainGame] = new ManagerFunc(mycomp.ReceivePacket);       
        }
        if (GameModes[(int)eGameMode.Login])
        {
            CnLoginMode mycomp = GameModes[(int)eGameMode.Login].GetComponent(typeof(CnLoginMode)) as CnLoginMode;
            arrayModeCallFunc[(int)eGameMode.Login] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Login] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.CharacterSelection])
        {
            CnCharSelectionMode mycomp = GameModes[(int)eGameMode.CharacterSelection].GetComponent(typeof(CnCharSelectionMode)) as CnCharSelectionMode;
            arrayModeCallFunc[(int)eGameMode.CharacterSelection] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.CharacterSelection] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.CharacterCreation])
        {
            CnCharCreationMode mycomp = GameModes[(int)eGameMode.CharacterCreation].GetComponent(typeof(CnCharCreationMode)) as CnCharCreationMode;
            arrayModeCallFunc[(int)eGameMode.CharacterCreation] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.CharacterCreation] = new ManagerFunc(mycomp.ReceivePacket);
        }

        if (GameModes[(int)eGameMode.NameCreation])
        {
            CnCharNameCreationMode mycomp = GameModes[(int)eGameMode.NameCreation].GetComponent(typeof(CnCharNameCreationMode)) as CnCharNameCreationMode;
            arrayModeCallFunc[(int)eGameMode.NameCreation] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.NameCreation] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.CombinedCharacterCreation])
        {
            CnCombinedCharCreationMode mycomp = GameModes[(int)eGameMode.CombinedCharacterCreation].GetComponent(typeof(CnCombinedCharCreationMode)) as CnCombinedCharCreationMode;
            arrayModeCallFunc[(int)eGameMode.CombinedCharacterCreation] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.CombinedCharacterCreation] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.UserEquip])
        {
            CnEquip mycomp = GameModes[(int)eGameMode.UserEquip].GetComponent(typeof(CnEquip)) as CnEquip;
            arrayModeCallFunc[(int)eGameMode.UserEquip] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.UserEquip] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.MissionSystem])
        {
            cnMissionJournal mycomp = GameModes[(int)eGameMode.MissionSystem].GetComponent(typeof(cnMissionJournal)) as cnMissionJournal;
            arrayModeCallFunc[(int)eGameMode.MissionSystem] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.MissionSystem] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Vendor])
        {
            cnVendor mycomp = GameModes[(int)eGameMode.Vendor].GetComponent(typeof(cnVendor)) as cnVendor;
            arrayModeCallFunc[(int)eGameMode.Vendor] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Vendor] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Pc2pc])
        {
            cnTrade mycomp = GameModes[(int)eGameMode.Pc2pc].GetComponent(typeof(cnTrade)) as cnTrade;
            arrayModeCallFunc[(int)eGameMode.Pc2pc] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Pc2pc] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.NpcIcon])
        {
            NpcIconMode mycomp = GameModes[(int)eGameMode.NpcIcon].GetComponent(typeof(NpcIconMode)) as NpcIconMode;
            arrayModeCallFunc[(int)eGameMode.NpcIcon] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.NpcIcon] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Bank])
        {
            cnBank mycomp = GameModes[(int)eGameMode.Bank].GetComponent(typeof(cnBank)) as cnBank;
            arrayModeCallFunc[(int)eGameMode.Bank] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Bank] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Option])
        {
            cnOptionMode mycomp = GameModes[(int)eGameMode.Option].GetComponent(typeof(cnOptionMode)) as cnOptionMode;
            arrayModeCallFunc[(int)eGameMode.Option] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Option] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Launcher])
        {
            cnLauncher mycomp = GameModes[(int)eGameMode.Launcher].GetComponent(typeof(cnLauncher)) as cnLauncher;
            arrayModeCallFunc[(int)eGameMode.Launcher] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Launcher] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Resurrect])
        {
            ResurrectMode mycomp = GameModes[(int)eGameMode.Resurrect].GetComponent(typeof(ResurrectMode)) as ResurrectMode;
            arrayModeCallFunc[(int)eGameMode.Resurrect] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Resurrect] = new ManagerFunc(mycomp.ReceivePacket);
        }

        if (GameModes[(int)eGameMode.RaceMode])
        {
            cnRaceMode mycomp = GameModes[(int)eGameMode.RaceMode].GetComponent(typeof(cnRaceMode)) as cnRaceMode;
            arrayModeCallFunc[(int)eGameMode.RaceMode] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.RaceMode] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.RaceRankMode])
        {
            cnRaceRankMode mycomp = GameModes[(int)eGameMode.RaceRankMode].GetComponent(typeof(cnRaceRankMode)) as cnRaceRankMode;
            arrayModeCallFunc[(int)eGameMode.RaceRankMode] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.RaceRankMode] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Email])
        {
            EmailMode mycomp = GameModes[(int)eGameMode.Email].GetComponent(typeof(EmailMode)) as EmailMode;
            arrayModeCallFunc[(int)eGameMode.Email] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Email] = new ManagerFunc(mycomp.ReceivePacket);
        }      
        if (GameModes[(int)eGameMode.Transpotation])
        {
            cnTrans mycomp = GameModes[(int)eGameMode.Transpotation].GetComponent(typeof(cnTrans)) as cnTrans;
            arrayModeCallFunc[(int)eGameMode.Transpotation] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Transpotation] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Guide])
        {
            cnGuideMode mycomp = GameModes[(int)eGameMode.Guide].GetComponent(typeof(cnGuideMode)) as cnGuideMode;
            arrayModeCallFunc[(int)eGameMode.Guide] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Guide] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.WorldMap])
        {
            WorldMapMode mycomp = GameModes[(int)eGameMode.WorldMap].GetComponent(typeof(WorldMapMode)) as WorldMapMode;
            arrayModeCallFunc[(int)eGameMode.WorldMap] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.WorldMap] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.DexterScene])
        {
            cnDexterShipEventScene mycomp = GameModes[(int)eGameMode.DexterScene].GetComponent(typeof(cnDexterShipEventScene)) as cnDexterShipEventScene;
            arrayModeCallFunc[(int)eGameMode.DexterScene] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.DexterScene] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.NanoFreeTuning])
        {
            NanoFreeTuningMode mycomp = GameModes[(int)eGameMode.NanoFreeTuning].GetComponent(typeof(NanoFreeTuningMode)) as NanoFreeTuningMode;
            arrayModeCallFunc[(int)eGameMode.NanoFreeTuning] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.NanoFreeTuning] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.QuitMenu])
        {
            cnQuit mycomp = GameModes[(int)eGameMode.QuitMenu].GetComponent(typeof(cnQuit)) as cnQuit;
            arrayModeCallFunc[(int)eGameMode.QuitMenu] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.QuitMenu] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Upsell])
        {
            cnUpsell mycomp = GameModes[(int)eGameMode.Upsell].GetComponent(typeof(cnUpsell)) as cnUpsell;
            arrayModeCallFunc[(int)eGameMode.Upsell] = new ManagerFunc(mycomp.ReceiveEvent);
			arrayReceiveCallFunc[(int)eGameMode.Upsell] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.Combi])
        {
            cnCombiMode mycomp = GameModes[(int)eGameMode.Combi].GetComponent(typeof(cnCombiMode)) as cnCombiMode;
            arrayModeCallFunc[(int)eGameMode.Combi] = new ManagerFunc(mycomp.ReceiveEvent);
			arrayReceiveCallFunc[(int)eGameMode.Combi] = new ManagerFunc(mycomp.ReceivePacket);
        }
        if (GameModes[(int)eGameMode.ServerSelection])
        {
            CnServerSelectionMode mycomp = GameModes[(int)eGameMode.ServerSelection].GetComponent(typeof(CnServerSelectionMode)) as CnServerSelectionMode;
            arrayModeCallFunc[(int)eGameMode.ServerSelection] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.ServerSelection] = new ManagerFunc(mycomp.ReceivePacket);
        }

        if (GameModes[(int)eGameMode.Cashmall])
        {
            Logger.Log("CashMallEvent in GameFrame");
            cnCashmallMode mycomp = GameModes[(int)eGameMode.Cashmall].GetComponent(typeof(cnCashmallMode)) as cnCashmallMode;
            arrayModeCallFunc[(int)eGameMode.Cashmall] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.Cashmall] = new ManagerFunc(mycomp.ReceivePacket);
        }

	    if (GameModes[(int)eGameMode.UserStore])
	    {			
		    cnStore mycomp = GameModes[(int)eGameMode.UserStore].GetComponent(typeof(cnStore)) as cnStore;
		    arrayModeCallFunc[(int)eGameMode.UserStore] = new ManagerFunc(mycomp.ReceiveEvent);
            arrayReceiveCallFunc[(int)eGameMode.UserStore] = new ManagerFunc(mycomp.ReceivePacket);
	    }

		if( GameModes[(int)eGameMode.Enchant] )
		{
			cnEnchantMode mycomp = GameModes[(int)eGameMode.Enchant].GetComponent(typeof(cnEnchantMode)) as cnEnchantMode;
			arrayModeCallFunc[(int)eGameMode.Enchant] = new ManagerFunc(mycomp.ReceiveEvent);
			arrayReceiveCallFunc[(int)eGameMode.Enchant] = new ManagerFunc(mycomp.ReceivePacket);
		}

		if (GameModes[(int)eGameMode.Rule])
		{
			cnRule mycomp = GameModes[(int)eGameMode.Rule].GetComponent(typeof(cnRule)) as cnRule;
			arrayModeCallFunc[(int)eGameMode.Rule] = new ManagerFunc(mycomp.ReceiveEvent);
			arrayReceiveCallFunc[(int)eGameMode.Rule] = new ManagerFunc(mycomp.ReceivePacket);
		}

        if( FirstUse != null )
        {
            // guiFirstUse stays null when there is no FirstUse object, and Update then skips the
            // first-use updates.
            guiFirstUse = FirstUse.GetComponent(typeof(cnGuiFirstUse)) as cnGuiFirstUse;
        }
        

        // Published only after all handlers are bound, so static access through myGameFrame sees a
        // fully wired frame.
        myGameFrame = this;

        // Found by type anywhere in the scene; it is null when no cnGUINanocom exists.
        pGUINanocom = FindObjectOfType(typeof(cnGUINanocom)) as cnGUINanocom;
    }

    // Started by Awake: loads the local state, then lets Awake's wait loop go on.
    System.Collections.IEnumerator SetLocalState()
    {
        // The flag is raised whether or not LoadSetLocalState succeeds, so Awake never waits on a
        // failed or skipped load.
        LoadSetLocalState();
        bSetLocalState = true;
        yield break;
    }

    /// <summary>
    /// Fetches local.php and passes its text to localized.SetLocalState, returning true only in
    /// that case. Other platforms than the Windows and OS X web players make no request. They
    /// switch localized to editor mode when AssetLoader.UseWWW is false, and return false.
    /// </summary>
    bool LoadSetLocalState()
    {
        string url;
        if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            url = "local.php";      
	    }
        else
        {
            if (AssetLoader.UseWWW() == false)
            {
                localized.SetEditerMode();
            }
            return false;
        }

        Logger.Log("Connecting to " + url);
        WWW web = new WWW(url);
        int i = 0;
        // Recreates the request while its error is set, giving up after the sixth retry. The last
        // request is used whatever its state.
        while (web.error != null)
        {
            i++;
            web = new WWW(url);
            if ( i > 5 )
                break;
        }
        // Empty content counts as failure, and localized is left untouched.
        if (web.data.Length == 0 )
        {
            Logger.LogError("local.php has a zero length.  Using default login server info");
            return false;
        }        
        Logger.Log("local data " + web.data);
        localized.SetLocalState(web.data);

        return true;
    }
    // Dispatches the event to the registered handler
    public void ReceiveEvent(cnEvent myevent)
    {
        // FuncNumber indexes arrayCallFunc directly. A value of 29 or more throws
        // IndexOutOfRangeException, and an unregistered slot throws when the null delegate is
        // invoked.
        arrayCallFunc[myevent.FuncNumber](myevent);
    }

    void Start()
    {
        StartCoroutine(LoadEffect());
    }
         
    /// <summary>
    /// Clearing bJalvelorReadySucc here makes IsReadyForPlay false until it is set again. That in turn
    /// holds off the idle timeout below.
    /// </summary>
    public static void JalvelorReady()
    {
        bJalvelorReadySucc = false;
    }

    /// <summary>
    /// Update also clears this flag on every frame in which JalvelorLoader is not ready.
    /// </summary>
    public static bool IsReadyForPlay()
    {
        return bJalvelorReadySucc;
    }
   
    void Update()
    {
        GameCondition.UpdateGameCondition();

        // Advances the fade started by ReceiveFadeInOut. For example, an In fade from 1 with
        // deltaTime 0.25 goes 0.5, then 0.0 (not yet below 0), then -0.5, when FadeType returns to
        // None.
        switch (FadeType)
        {
            case eFadeType.In:
                fFadeTimer -= Time.deltaTime * 2;
                if (fFadeTimer < 0)
                    FadeType = eFadeType.None;
                break;
            case eFadeType.Out:
                fFadeTimer += Time.deltaTime * 2;
                if (fFadeTimer > 1)
                    FadeType = eFadeType.None;
                break;
            case eFadeType.WIn:
                fFadeTimer -= Time.deltaTime * 2;
                if (fFadeTimer < 0)
                    FadeType = eFadeType.None;
                break;
            case eFadeType.WOut:
                fFadeTimer += Time.deltaTime * 2;
                if (fFadeTimer > 1)
                    FadeType = eFadeType.None;
                break;
        }
        // bWindow equal to Screen.fullScreen means the saved windowed flag no longer matches the
        // screen. The current size and mode are stored then, except while the Option mode is
        // current.
        if ( (cnOption.graphicOption.bWindow == Screen.fullScreen) && (iCurMode != (int)eGameMode.Option) && bSaveResolution)
        {
            cnOption.graphicOption.SetResolution(Screen.width, Screen.height, !Screen.fullScreen);
            cnOption.graphicOption.Save();
        }

	    if(Input.GetKeyDown(KeyCode.F9) )
	    {
		    cnOption.ToggleScreen();
	    }

        // The Break key flips the focus flag by hand and applies the change through OnFocusChange.
        if (Input.GetKeyDown(KeyCode.Break))
        {
            bFocus = !bFocus;
            OnFocusChange(bFocus);
        }
        // Destroys the vehicle object when the animation reports no vehicle but the status still
        // holds one. The bool checks also skip this until SetAvatar has cached the components.
        if (myani && myavstatus && myani.iVehicle == 0 && myavstatus.VehicleObj)
        {
            Destroy(myavstatus.VehicleObj);
        }
        // First-use hints update only outside login, character selection and creation, name
        // creation and the Dexter scene, and only once the map reports ready.
        if (guiFirstUse != null && iCurMode != (int)eGameMode.Login && 
            iCurMode != (int)eGameMode.CharacterSelection && iCurMode != (int)eGameMode.CharacterCreation &&
            iCurMode != (int)eGameMode.NameCreation && iCurMode != (int)eGameMode.CombinedCharacterCreation &&
            iCurMode != (int)eGameMode.DexterScene &&
            JalvelorLoader.IsReadyForPlay() )
        {
            guiFirstUse.UpdateFirstUse();
        }

        // While help is showing, the guide key is not checked.
        if (bHelp)
        {
            helpMode.UpdateHelp();
        }
        else if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.GuidePlus))
        {
            OnGuide();
        }

        if (JalvelorLoader.IsReadyForPlay())
        {
            // The loading-complete packet is sent once, on the first frame where JalvelorLoader
            // reports ready. bJalvelorReady then stays true until readiness drops, so the packet is
            // not repeated every frame.
            if (bJalvelorReady == false)
            {
                sP_CL2FE_REQ_PC_LOADING_COMPLETE info;
                info = new sP_CL2FE_REQ_PC_LOADING_COMPLETE();
                info.iPC_ID = 0;

                // The packet length comes from Marshal.SizeOf on the struct, so its marshalled
                // layout decides what is sent.
                cnEvent.SendPacket(Marshal.SizeOf(info),(int)csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE,(object)info);
                Logger.LogWarning("@@ SEND sP_CL2FE_REQ_PC_LOADING_COMPLETE  ");

				// Tells the avatar's nano container that the map has loaded, only if SetAvatar has
				// cached one.
				if( nanoContainer ) nanoContainer.MapLoadComplet();
            }
           
            bJalvelorReady = true;

            // Checked only on a ready frame, so a pending vehicle-expiration hint waits until
            // loading ends.
            if (bVehicleExpirationFirstuse == true)
            {
                cnFirstUseSysManager.CheckCondition(71);
                bVehicleExpirationFirstuse = false;
            }
        }
        else
        {
            // Clearing both flags makes the next ready frame send the loading-complete packet
            // again. It also stops the idle timeout until bJalvelorReadySucc is set again.
            bJalvelorReady                                          = false;
            bJalvelorReadySucc                                      = false;
        }

        

        // Timeout
        if (GameModes[(int)eGameMode.MainGame] != null)
        {
            // The timeout runs while MainGame is the current or linked mode, but not while
            // UserStore is current.
            if ( ( CurrentMode == GameModes[(int)eGameMode.MainGame] ||  LinkGameMode == GameModes[(int)eGameMode.MainGame] )
				&& CurrentMode != GameModes[(int)eGameMode.UserStore] )
            {                   
                if (IsReadyForPlay() == true )
                {
                    // bInputUpdate marks input seen during the frame, and any input resets the
                    // idle time to zero.
                    if (ConfigurableInput.bInputUpdate == false)
                    {
                        fNoInputTime += Time.deltaTime;

                        // Each collection doubles the threshold. With no input, collections run at
                        // 350 and 700 idle seconds, and the next would wait until 1400, after the
                        // 900-second timeout. Input does not reset the threshold; only a not-ready
                        // frame does.
                        if (fGabageTime < fNoInputTime)
                        {
                            fGabageTime += fGabageTime;
                            JalvelorLoader.GabageCollect();
                        }
                    }
                    else
                    {
                        fNoInputTime = 0.0f;
                    }

                    // The exit request carries the ID from the Status cached by SetAvatar. A
                    // message box then tells the player, and bTimeOut stops a repeat.
                    if (fNoInputTime > _NoInputTimeOut && bTimeOut == false)
                    {
                        sP_CL2FE_REQ_PC_EXIT packetData;
                        packetData = new sP_CL2FE_REQ_PC_EXIT();
                        packetData.iID = mystatus.iID;
                        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), (int)csDefines.P_CL2FE_REQ_PC_EXIT,
                                           (object)packetData);
                        bTimeOut = true;
                        cnSystemMessageManager.SendSystemMessageBox(gameObject, (int)cnMessageCodeTable.Code.InputTimeOut, "InputTimeOut","", null);
                    }

                    // Cleared each frame, so the next frame counts only input that arrives after
                    // this point.
                    ConfigurableInput.bInputUpdate = false;
                }
                else
                {
                    // While not ready, both timers restart, so loading time never counts as idle.
                    fNoInputTime = 0.0f;
                    fGabageTime = 350.0f;
                }
            }
        }
    
        if (Loading)
        {
            // Keeps the cursor free while loading has not finished.
            if (!IsReadyForPlay())
                Screen.lockCursor = false;
        }
    }

    /// <summary>
    /// Reads the fade type from the first event argument and sets the timer at its starting end;
    /// Update then moves it toward the other end. A type outside these four leaves the timer as it
    /// was, and Update ignores it.
    /// </summary>
    void ReceiveFadeInOut(cnEvent myevent)
    {
        FadeType = (eFadeType)myevent[0];
        switch (FadeType)
        {
            case eFadeType.In:
                fFadeTimer = 1;
                break;
            case eFadeType.Out:
                fFadeTimer = 0;
                break;
            case eFadeType.WIn:
                fFadeTimer = 1;
                break;
            case eFadeType.WOut:
                fFadeTimer = 0;
                break;
        }
    }

    /// <summary>
    /// Regaining focus locks the cursor and sends CHANGE_GAMEMODE to the main frame. Losing it
    /// sends CREATE_GAMEMODE with the arguments 24 and false.
    /// </summary>
    void OnFocusChange(bool hasFocus)
    {
        if (hasFocus == true)
        {
            Screen.lockCursor = true;
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
            cnEvent.SendEvent(myevent);
        }
        else
        {
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            myevent[0] = 24;
            myevent[1] = false;
            cnEvent.SendEvent(myevent);
        }
    }

    /// <summary>
    /// The first event argument must be the avatar Transform. Every component is looked up on that
    /// object alone, so a missing one leaves its field null.
    /// </summary>
    void SetAvatar(cnEvent myevent)
    {
        myuser = (Transform)myevent[0];
        mymove = myuser.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
        myowstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        myavstatus = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        mystatus = myuser.GetComponent(typeof(Status)) as Status;
        nanoContainer = myuser.GetComponent(typeof(NanoContainer)) as NanoContainer;
        myani = myuser.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
    }

    /// <summary>
    /// Enables or disables every Behaviour and every Renderer on the object itself, leaving its
    /// active state and its children unchanged.
    /// </summary>
    void EnAbleComponent(GameObject obj, bool bEnable)
    {
        Component[] compArray = obj.GetComponents(typeof(Behaviour));
        foreach (Behaviour comp in compArray)
        {
            comp.enabled = bEnable;
        }

        compArray = obj.GetComponents(typeof(Renderer));
        foreach (Renderer comp in compArray)
        {
            comp.enabled = bEnable;
        }
    }

    /// <summary>
    /// Applies EnAbleComponent to the object and then, depth first, to every descendant, with one
    /// recursive call per child.
    /// </summary>
    void ActiveObjects(GameObject obj, bool bFlag)
    {
        EnAbleComponent(obj, bFlag);
        
        Transform transList = obj.transform;

        for (int i = 0; i < transList.GetChildCount(); i++)
        {
            ActiveObjects(transList.GetChild(i).gameObject, bFlag);
        }
    }
}
