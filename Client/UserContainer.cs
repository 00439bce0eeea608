/*
 * Keeps the local player's avatar and a Hashtable of other players' avatars keyed by id, and
 * builds both from server appearance or load data. Other managers reach it through ReceiveEvent,
 * which indexes a delegate table filled in Awake, or through static wrappers on the singleton
 * ms_userContainer. Awake must run before any of these, because it sets that singleton and the
 * table. Once the own avatar exists, OnPlayerInit caches its components in static fields for the
 * getters, and OnPlayerExit clears them. Range, cone and nearest-store queries walk the member
 * table, and a coroutine loads queued avatar looks one at a time, nearest first.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Unity component used as a singleton: Awake stores the running instance in ms_userContainer, and
/// every static helper below goes through that field, so a later Awake on a second instance takes
/// over.
/// </summary>
public class UserContainer : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every remote avatar in CreateClone and for the preview built by
    /// CreateDummy.
    /// </summary>
    public Transform pOtherUserPrefab;
    /// <summary>
    /// Prefab cloned only by CreateOwnClone for the local player.
    /// </summary>
    public Transform pOwnUserPrefab;

    /// <summary>
    /// Supplies the skin and hair color tables read by GetSkinColor, GetHairColor and their event
    /// handlers; LoadAssets fills it only when nothing was assigned.
    /// </summary>
    public bsddata bsdManager;

    /// <summary>
    /// After Awake this refers to the scene object with the same name as the assigned object, or to
    /// a fresh instance when none was found.
    /// </summary>
    public GameObject userSlot;
    /// <summary>
    /// UserSlot component of userSlot; slot events, inventory updates and the own player's entity
    /// array are all forwarded to it.
    /// </summary>
    public UserSlot slotscript;

    /// <summary>
    /// The four textures below are picked by GetMainSpec and GetSubSpec: the first pair when
    /// localized.specRamp is eNone, the Not pair for any other ramp.
    /// </summary>
    public Texture m_pMainSpec = null;
    public Texture m_pSubSpec = null;
    public Texture m_pNotMainSpec = null;
    public Texture m_pNotSubSpec = null;

    /// <summary>
    /// Cached model assets, filled on first use by CreateClone or CreateOwnClone with automatic
    /// animation playback turned off; each avatar gets its own Instantiate copy, so the cache
    /// itself is never parented or moved.
    /// </summary>
    private GameObject mKFM = null;
    private GameObject wKFM = null;

    /// <summary>
    /// Maps an int player id to that remote player's UserMoveController. The own avatar is never
    /// stored here. The loops that enumerate it do not add or remove entries while the enumerator
    /// is live; RemoveAll destroys objects during the walk and clears the table only afterwards.
    /// </summary>
    private Hashtable member = new Hashtable();

    /// <summary>
    /// Root of the local player's avatar, set by ReceiveCreatePlayer. Checks such as if (pOwnUser)
    /// use Unity's object test, which also reads false once the object has been destroyed.
    /// </summary>
    private Transform pOwnUser;
    private cnAvatarThirdPersonMove pOwnMove;

    /// <summary>
    /// Assigned to the GameObject name in Awake.
    /// </summary>
    public static string OwnName = "UserManager";

    /// <summary>
    /// Set in Awake before any delegate is registered; the static wrappers dereference it without a
    /// null check, so calling them before Awake throws.
    /// </summary>
    [System.NonSerialized]
    public static UserContainer ms_userContainer;

    /// <summary>
    /// The static component caches below are filled by OnPlayerInit and reset to null by
    /// OnPlayerExit, so their getters return null before the own player exists and after it is
    /// removed.
    /// </summary>
    [System.NonSerialized]
    public static Transform playerTransform;
    [System.NonSerialized]
    public static cnOwnAvatarStatus playerOwnAvatarStatus;
    [System.NonSerialized]
    public static cnAvatarStatus playerAvatarStatus;
    [System.NonSerialized]
    public static cnAvatarThirdPersonMove playerCamera;
    [System.NonSerialized]
    public static Status playerStatus;
    [System.NonSerialized]
    public static NanoContainer playerNanoContainer;
    [System.NonSerialized]
    public static cnAvatarAnimation playerAnimation;

    /// <summary>
    /// Sign encodes the outcome: 0 pending or never requested, positive success, negative failure.
    /// RequestPlayerPersist resets it to 0 and SetPlayerPersistedState records the result.
    /// </summary>
    [System.NonSerialized]
    public int persistedState = 0;//0, NOT YET, >0 SUCCEED, <0 FAIL
    /// <summary>
    /// Same sign encoding for the reload round trip started by RequestPlayerReload.
    /// </summary>
    [System.NonSerialized]
    public int playerReloadedState = 0; // Same as above for avatar state

    public void SetPlayerPersistedState(int state)
    {
        this.persistedState = state;
    }

    /// <summary>
    /// True while the value is 0, which also covers the initial state before any request has been
    /// sent.
    /// </summary>
    public bool IsPlayerPersisedtStateRequested()
    {
        return 0 == this.persistedState;
    }

    public bool IsPlayerPersistedStateFailed()
    {
        return 0 > this.persistedState;
    }

    public bool IsPlayerPersistedStateSuccess()
    {
        return 0 < this.persistedState;
    }

    
    /// <summary>
    /// RequestPlayerReload resets this to 0; the result sign is recorded through this setter and
    /// read back by the three checks below.
    /// </summary>
    public void SetPlayerReloadedState(int state)
    {
        this.playerReloadedState = state;
    }

    public bool IsPlayerReloadedStateRequested()
    {
        return 0 == this.playerReloadedState;
    }

    public bool IsPlayerReloadedStateFailed()
    {
        return 0 > this.playerReloadedState;
    }

    public bool IsPlayerReloadedStateSuccess()
    {
        return 0 < this.playerReloadedState;
    }
    

    /// <summary>
    /// Static lookup through the singleton; with eNone this returns m_pMainSpec, with any other
    /// ramp value it returns m_pNotMainSpec.
    /// </summary>
    public static Texture GetMainSpec()
    {
        if (localized.specRamp == eSpecRamp.eNone)
            return ms_userContainer.m_pMainSpec;
        return ms_userContainer.m_pNotMainSpec;
    }

    /// <summary>
    /// Same selection as GetMainSpec, applied to the sub textures.
    /// </summary>
    public static Texture GetSubSpec()
    {
        if (localized.specRamp == eSpecRamp.eNone)
            return ms_userContainer.m_pSubSpec;
        return ms_userContainer.m_pNotSubSpec;
    }

    /// <summary>
    /// Each value is an index into arrayCallFunc and is carried as cnEvent.FuncNumber; Max only
    /// sizes the array. Awake registers a handler for every value except SetViewName and Max.
    /// </summary>
    public enum FuncType
    {
        Delete,
        Add,
        Search,
        GetNearList,
        GetConeList,
        GetSkillConeList,
        SetViewName,
        RemoveAll,
        SendToElement,
        SendToPlayer,
        GetPlayer,
        CreatePlayer,
        CreateDummy,
        GetSkinColor,
        GetHairColor,
        GetEmptySlot,
        ReceiveSlot,
        RemoveGroup,
        AddGroup,
        SetShadow,
        RemovePlayer,
        SearchStore,
        Max
    }

    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Dispatch table with one slot per FuncType value; ReceiveEvent calls the slot named by the
    /// event.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    /// <summary>
    /// Queue of cnAvatarStatus objects whose look still has to be loaded; AddLoadList appends,
    /// LoadUserModel drains it in nearest-first order, and RemoveAll empties it.
    /// </summary>
    ArrayList LoadModelList = new ArrayList();

    /// <summary>
    /// Loads the color data only when the field is still null, so repeated calls keep the first
    /// asset.
    /// </summary>
    public void LoadAssets()
    {
        if (bsdManager == null)
        {
            bsdManager = AssetLoader.Load("male.bsd.asset", typeof(bsddata)) as bsddata;
        }
    }

    /// <summary>
    /// Must run after pOwnUser is set, as ReceiveCreatePlayer does; each cache is read from the
    /// current avatar, and any component the avatar lacks leaves its field null.
    /// </summary>
    public static void OnPlayerInit()
    {
        playerTransform = ms_userContainer.pOwnUser;
        playerOwnAvatarStatus = GetPlayer().GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        playerAvatarStatus = GetPlayer().GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        playerCamera = GetPlayer().GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
        playerStatus = GetPlayer().GetComponent(typeof(Status)) as Status;
        playerNanoContainer = GetPlayer().GetComponent(typeof(NanoContainer)) as NanoContainer;
        playerAnimation = GetPlayer().GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
    }

    /// <summary>
    /// Called by ReceiveRemovePlayer before the avatar is destroyed, so the static getters stop
    /// handing out the old components.
    /// </summary>
    public static void OnPlayerExit()
    {
        playerTransform = null;
        playerOwnAvatarStatus = null;
        playerAvatarStatus = null;
        playerCamera = null;
        playerStatus = null;
        playerNanoContainer = null;
        playerAnimation = null;
    }

    /// <summary>
    /// False when no zone address is known; otherwise the address must have x equal to 0 and y
    /// between 2 and 4 inclusive, so (0,3) passes while (1,3) and (0,5) do not.
    /// </summary>
    public static bool IsInTrainingGrounds()
    {
        return ( WorldDataContainer.HasPlayerZoneAddress()
                 && IsInTrainingGrounds( WorldDataContainer.GetPlayerZoneAddress() ) );
    }

    
    private static bool IsInTrainingGrounds( Vector2 Zone )
    {
        return (  ( 0.0f == Zone.x )
                  && ( ( 2.0f <= Zone.y ) && ( 4.0f >= Zone.y ) ) );
    }

    /// <summary>
    /// Compares whole-number coordinates with the float address exactly, so (3,7) matches only an
    /// address of (3.0,7.0); returns false when the player has no zone address.
    /// </summary>
    public static bool IsInZone( int x, int y )
    {
        bool bIsInZone = false;
        if ( WorldDataContainer.HasPlayerZoneAddress() )
        {
            Vector2 ZoneAddress = WorldDataContainer.GetPlayerZoneAddress();
            bIsInZone = ( x == ZoneAddress.x ) && ( y == ZoneAddress.y );
        }
        return bIsInZone;        
    }

    /// <summary>
    /// Reads the live field, whereas GetPlayerTransform returns the static copy taken in
    /// OnPlayerInit; the two differ before init and after OnPlayerExit.
    /// </summary>
    public static Transform GetPlayer()
    {
        return UserContainer.ms_userContainer.pOwnUser;
    }

    public static Transform GetPlayerTransform()
    {
        return playerTransform;
    }

    public static cnOwnAvatarStatus GetPlayerOwnAvatarStatus()
    {
        return playerOwnAvatarStatus;
    }
    public static cnAvatarThirdPersonMove GetPlayerCamera()
    {
        return playerCamera;
    }
    public static cnAvatarStatus GetPlayerAvatarStatus()
    {
        return playerAvatarStatus;
    }
    public static Status GetPlayerStatus()
    {
        return playerStatus;
    }

    /// <summary>
    /// Requires both a cached NanoContainer and a positive nano id; a null container or an id of 0
    /// or less reports no active nano.
    /// </summary>
    public static bool HasActiveNano()
    {
        return ( null != playerNanoContainer )
                && ( 0 < playerNanoContainer.m_iNanoID );
    }

    public static NanoContainer GetActiveNano()
    {
        return playerNanoContainer;
    }

    public static cnAvatarAnimation GetPlayerAnimation()
    {
        return playerAnimation;
    }

    public static UserContainer GetPlayerContainer()
    {
        return UserContainer.ms_userContainer;
    }

    public static UserSlot GetPlayerInventories()
    {
        return UserContainer.GetPlayerContainer().slotscript;
    }

    /// <summary>
    /// Resets the state to pending first, so IsPlayerPersisedtStateRequested reads true until a
    /// result is set. The request carries the player's id from playerStatus, so OnPlayerInit must
    /// have run. The packet is sized from the marshalled struct, the struct is written at offset 0,
    /// and the packet travels in slot 0 of a SendPacket event to the network manager.
    /// </summary>
    public void RequestPlayerPersist()
    {
        SetPlayerPersistedState( 0 );

        sP_CL2FE_REQ_PERSIST_CHAR pinfo = new sP_CL2FE_REQ_PERSIST_CHAR();
        pinfo.PCID = playerStatus.iID;

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);

        csSocketData packet = new csSocketData();
        packet.InitPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PERSIST_CHAR)),
                    (int)csDefines.P_CL2FE_REQ_PERSIST_CHAR);
        packet.SetStruct(pinfo, 0);

        ev[0] = packet;
        cnEvent.SendEvent(ev);
    }

    /// <summary>
    /// Same send path as RequestPlayerPersist, using the reload request struct and resetting the
    /// reload state instead.
    /// </summary>
    public void RequestPlayerReload()
    {
        SetPlayerReloadedState(0);

        sP_CL2FE_REQ_RELOAD_CHAR pinfo = new sP_CL2FE_REQ_RELOAD_CHAR();
        pinfo.PCID = playerStatus.iID;

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);

        csSocketData packet = new csSocketData();
        packet.InitPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_RELOAD_CHAR)),
                    (int)csDefines.P_CL2FE_REQ_RELOAD_CHAR);
        packet.SetStruct(pinfo, 0);

        ev[0] = packet;
        cnEvent.SendEvent(ev);
    }

    /// <summary>
    /// Acts only on a reply whose PCID matches the own player's id; any other reply just logs a
    /// warning.
    /// </summary>
    public void OnPlayerReload(sP_FE2CL_REP_RELOAD_CHAR reply)
    {
        if (playerStatus.iID == reply.PCID)
        {
            // Inventory arrays arrive in wire form and are turned into sItemBase arrays by
            // DataConverter before use.
            UserSlot slots = GetPlayerInventories();

            sItemBase[] equipped = DataConverter.Convert(reply.aEquip);
            sItemBase[] carried = DataConverter.Convert(reply.aInven);
            sItemBase[] current = DataConverter.Convert(reply.aQInven);
            sItemBase[] bank = DataConverter.Convert(reply.aBank);
            sNano[] nanobank = reply.aNanoBank;
            short[] nanoequip = reply.aNanoSlots;
            sQuickSlot[] quickbar = reply.aQuickSlot;

            Logger.Log("Equipped slot=" + equipped.Length);
            // Replaces the carried inventory held by the UserSlot component with the converted
            // array.
            slots.SetInventory(carried);
            Logger.Log("Inventories updated ... i hope.");


        }
        else
        {
            Logger.LogWarning("Player reload is broadcast to the wrong player?");
        }
    }

    /// <summary>
    /// The premium and free checks are exact complements on iPaymentFlag: any non-zero value counts
    /// as premium.
    /// </summary>
    public bool IsPremiumMember()
    {
        return ( 0 != CnCharSelectionMode.iPaymentFlag );
    }

    public bool IsFreePlayer()
    {
        return ( 0 == CnCharSelectionMode.iPaymentFlag );
    }

    /// <summary>
    /// Only values 0 and 1 of iPayzoneFlag are recognized, so any other value makes both this and
    /// IsTrainingComplete false.
    /// </summary>
    public bool IsTraining()
    {
        return ( 0 == CnCharSelectionMode.iPayzoneFlag );
    }

    public bool IsTrainingComplete()
    {
        return ( 1 == CnCharSelectionMode.iPayzoneFlag );
    }

    /// <summary>
    /// Starts at 1.0 and scales free players to two thirds, so a free player gets about 0.667 and a
    /// paying player 1.0.
    /// </summary>
    public double GetBaseRewardRate()
    {
        double rate = 1.0;

        if ( IsFreePlayer() )
        {
            rate *= 2.0 / 3.0;
        }

        return rate;
    }

    /// <summary>
    /// A boost counts as active when its equip slot holds a non-zero value on the cached avatar
    /// status; with no avatar status every boost check returns false.
    /// </summary>
    public bool IsQuestBoostActive()
    {
        cnAvatarStatus self = GetPlayerAvatarStatus();
        return ( null != self )
               && ( 0 != self.iEquipSlot[(int)csDefines.EQUIP_SLOT_QUEST] );
    }

    public bool IsDropBoostActive()
    {
        cnAvatarStatus self = GetPlayerAvatarStatus();
        return ( null != self )
               && ( 0 != self.iEquipSlot[(int)csDefines.EQUIP_SLOT_DROP ]);
    }

    public bool IsRaceBoostActive()
    {
        cnAvatarStatus self = GetPlayerAvatarStatus();
        return ( null != self )
               && ( 0 != self.iEquipSlot[(int)csDefines.EQUIP_SLOT_RACE] );
    }

    /// <summary>
    /// True only when all three boost slots are non-zero on the same avatar status.
    /// </summary>
    public bool AreAllBoostsActive()
    {
        cnAvatarStatus self = GetPlayerAvatarStatus();
        return ( null != self )
               && ( 0 != self.iEquipSlot[(int)csDefines.EQUIP_SLOT_QUEST] )
               && ( 0 != self.iEquipSlot[(int)csDefines.EQUIP_SLOT_DROP] )
               && ( 0 != self.iEquipSlot[(int)csDefines.EQUIP_SLOT_RACE] );
    }

    /// <summary>
    /// Slots outside the QUEST to RACE range are never looked up and always yield 1.0. Inside it, a
    /// non-zero equipped slot raises the rate by half, so slot 10 holding an item gives 1.5 and an
    /// empty slot 10 gives 1.0.
    /// </summary>
    public double GetBoostRewardRate( uint boostSlot )
    {
        double rate = 1.0;

        if ( csDefines.EQUIP_SLOT_QUEST <= boostSlot	// >= 9
            && csDefines.EQUIP_SLOT_RACE >= boostSlot )	// <= 11
        {
            cnAvatarStatus self = GetPlayerAvatarStatus();
            if ( null != self && 0 != self.iEquipSlot[ boostSlot ] )
            {
                rate *= 3.0 / 2.0;
            }
        }

        return rate;
    }

    /// <summary>
    /// Indices at or above the hair color count return white instead of reading the table.
    /// </summary>
    public static Color GetHairColor(int idx)
    {
        if (idx >= (int)ePC_STYLE_INDEX.PC_STYLE_HAIR_COLOR_MAX)
            return Color.white;

        return ms_userContainer.bsdManager.cHairColor.hairColor[idx];
    }
    
    /// <summary>
    /// Indices at or above the skin color count return white instead of reading the table.
    /// </summary>
    public static Color GetSkinColor(int idx)
    {
        if (idx >= (int)ePC_STYLE_INDEX.PC_STYLE_SKIN_COLOR_MAX)
            return Color.white;
        return ms_userContainer.bsdManager.cSkinColor.skinColor[idx];
    }
    
    
    /// <summary>
    /// The four static wrappers below forward to the singleton instance, so they work only after
    /// Awake.
    /// </summary>
    public static void AddPlayer( sPCAppearanceData Data )
    {
        UserContainer.ms_userContainer.Add( Data );
    }
    
    public static void DeletePlayer( int id )
    {
        UserContainer.ms_userContainer.Delete( id );
    }
    
    public static void DelayDeletePlayer(int id)
    {
        UserContainer.ms_userContainer.DelayDelete(id);
    }
    
    public static Transform SearchPlayer( int id )
    {
        return UserContainer.ms_userContainer.Search( id );
    }

    // Use this for initialization
    void Awake()
    {
        // The singleton is set first, so that code reached from the rest of Awake can already use
        // the static helpers.
        UserContainer.ms_userContainer = this;
        name = UserContainer.OwnName;

        // Looks up an existing object by the assigned object's name before instantiating, so a
        // scene that already holds the slot object reuses it.
        GameObject userslotobj = GameObject.Find(userSlot.name);
        if (userslotobj == null)
            userslotobj = (GameObject)GameObject.Instantiate(userSlot);
        userSlot = userslotobj;
        slotscript = userSlot.GetComponent(typeof(UserSlot)) as UserSlot;

        // Every handler must be registered here before the first ReceiveEvent call, because an
        // unregistered slot holds a null delegate.
        arrayCallFunc[(int)FuncType.Delete] = ReceiveDelete;
        arrayCallFunc[(int)FuncType.Add] = ReceiveAdd;
        arrayCallFunc[(int)FuncType.Search] = ReceiveSearch;
        arrayCallFunc[(int)FuncType.GetNearList] = ReceiveNearListAnyTeam;
        arrayCallFunc[(int)FuncType.GetConeList] = ReceiveConeList;
        arrayCallFunc[(int)FuncType.GetSkillConeList] = ReceiveSkillConeList;
        arrayCallFunc[(int)FuncType.SendToElement] = SendToElement;
        arrayCallFunc[(int)FuncType.RemoveAll] = RemoveAll;
        arrayCallFunc[(int)FuncType.GetPlayer] = ReceivePlayer;
        arrayCallFunc[(int)FuncType.SendToPlayer] = SendToPlayer;
        arrayCallFunc[(int)FuncType.CreatePlayer] = ReceiveCreatePlayer;
        arrayCallFunc[(int)FuncType.CreateDummy] = ReceiveCreateDummy;
        arrayCallFunc[(int)FuncType.GetSkinColor] = ReceiveGetSkinColor;
        arrayCallFunc[(int)FuncType.GetHairColor] = ReceiveGetHairColor;
        arrayCallFunc[(int)FuncType.GetEmptySlot] = ReceiveGetEmptySlot;
        arrayCallFunc[(int)FuncType.ReceiveSlot] = ReceiveSlot;
        arrayCallFunc[(int)FuncType.RemoveGroup] = ReceiveRemoveGroup;
        arrayCallFunc[(int)FuncType.AddGroup] = ReceiveAddGroup;
        arrayCallFunc[(int)FuncType.SetShadow] = SetShadow;
        arrayCallFunc[(int)FuncType.RemovePlayer] = ReceiveRemovePlayer;
        arrayCallFunc[(int)FuncType.SearchStore] = ReceiveSearchStore;
        
        // Starts the half-second polling loop; Start separately launches the model loading loop.
        StartCoroutine(CheckUserLod());
    }
    /// <summary>
    /// Polls twice a second and does work only while the own avatar exists.
    /// </summary>
    IEnumerator CheckUserLod()
    {
        while(true)
        {
            if(pOwnUser != null)
            {
                Vector3 CheckPos = pOwnUser.transform.position;

                DictionaryEntry myEntry;
                // Members without a Status, those that are invisible or stealthed, and those
                // without a CharacterController are skipped before their distance to the own
                // avatar is measured.
                IDictionaryEnumerator myEnumerator = member.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    myEntry = (DictionaryEntry)myEnumerator.Current;
                    UserMoveController tempmove = (UserMoveController)myEntry.Value;

                    Status tempstatus = tempmove.GetComponent(typeof(Status)) as Status;

                    if (null == tempstatus)
                        continue;
                    if (tempstatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE))
                        continue;
                    if (tempstatus.CheckSkillBitFlag((int)csDefines.CSB_BIT_UP_STEALTH))
                        continue;

                    CharacterController tempcontroller = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
                    if (!tempcontroller)
                        continue;

                    Vector3 tempos = tempmove.transform.position;
                    float tempdist = (tempos - CheckPos).magnitude;
                }
            }
        
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Uses the string overload, which lets the coroutine be addressed by name.
    /// </summary>
    void Start()
    {
        StartCoroutine("LoadUserModel");
    }
    
    /// <summary>
    /// Reads the player-shadow option once per avatar and applies it to every remote DamageMotion.
    /// The own avatar receives it through SendMessage with DontRequireReceiver, so an avatar
    /// without a VisibleShadow receiver is not an error.
    /// </summary>
    public void SetShadow(cnEvent myevent)
    {
        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            Transform mytransform = ((UserMoveController)myEntry.Value).transform;

            DamageMotion tdmgm = mytransform.GetComponent(typeof(DamageMotion)) as DamageMotion;

            if ((tdmgm != null))
            {
                tdmgm.VisibleShadow(cnOption.graphicOption.GetPlayerShadows());
            }
        }

        if( pOwnUser )
            pOwnUser.SendMessage("VisibleShadow", cnOption.graphicOption.GetPlayerShadows(), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// An event with no values resets the name color of every remote member to Normal. Otherwise
    /// only the listed ids are reset, looked up through Search, which can also match the own
    /// avatar.
    /// </summary>
    public void ReceiveRemoveGroup(cnEvent myevent)
    {
        if (myevent.GetCount() == 0) //all
        {
            DictionaryEntry myEntry;
            IDictionaryEnumerator myEnumerator = member.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                myEntry = (DictionaryEntry)myEnumerator.Current;

                UserMoveController entitymove = (UserMoveController)myEntry.Value;
                PrintName tempprint = entitymove.GetComponent(typeof(PrintName)) as PrintName;
                tempprint.ChangeColor((int)PrintName.ColorType.Normal);
            }
        }
        else
        {
            foreach (int iID in myevent.ValueList)
            {
                Transform entity = Search(iID);
                if (entity)
                {
                    PrintName tempprint = entity.GetComponent(typeof(PrintName)) as PrintName;
                    tempprint.ChangeColor((int)PrintName.ColorType.Normal);
                }
            }
        }

    }
    
    /// <summary>
    /// Uses SearchController, so only remote members are recolored to Modal and an id matching the
    /// own player is ignored.
    /// </summary>
    public void ReceiveAddGroup(cnEvent myevent)
    {
        foreach (int iID in myevent.ValueList)
        {
            UserMoveController entity = SearchController(iID);
            if (entity)
            {
                PrintName tempprint = entity.GetComponent(typeof(PrintName)) as PrintName;
                tempprint.ChangeColor((int)PrintName.ColorType.Modal);
            }
        }
    }

    /// <summary>
    /// Both slot handlers below forward the event unchanged to the UserSlot component.
    /// </summary>
    public void ReceiveGetEmptySlot(cnEvent myevent)
    {
        slotscript.ReceiveGetEmptySlot(myevent);
    }

    public void ReceiveSlot(cnEvent myevent)
    {
        slotscript.ReceiveEvent(myevent);
    }

    /// <summary>
    /// Each value in the event is treated as a player id; ids not in the table are ignored by
    /// Delete.
    /// </summary>
    public void ReceiveDelete(cnEvent myevent)
    {
        foreach (int iID in myevent.ValueList)
        {
            Delete(iID);
        }
    }

    /// <summary>
    /// Builds a preview avatar from a style record and replies by replacing slot 0 with the new
    /// Transform and setting iReturn to S_OK.
    /// </summary>
    public void ReceiveCreateDummy(cnEvent myevent)
    {
        sPCStyle data = (sPCStyle)myevent[0];
        Transform ret = CreateDummy(data, pOtherUserPrefab, (int)SelfDefine.eAvatarType.AVATAR_OTHER);
        myevent[0] = ret;
        myevent.iReturn = (int)eReturnValue.S_OK;
    }

    /// <summary>
    /// Deleting the id first means a repeated add replaces the old avatar, whereas Hashtable.Add
    /// would throw on a duplicate key. A failed clone leaves the id out of the table.
    /// </summary>
    public void ReceiveAdd(cnEvent myevent)
    {
        Logger.Log("pc add");
        sPCAppearanceData data = (sPCAppearanceData)myevent[0];
        Delete(data.iID);
        UserMoveController controller = CreateClone(data, pOtherUserPrefab, (int)SelfDefine.eAvatarType.AVATAR_OTHER);

        if (controller != null)
            member.Add(data.iID, controller);

    }
    
    /// <summary>
    /// Same replace-then-insert sequence as ReceiveAdd, used by the static AddPlayer.
    /// </summary>
    private void Add(sPCAppearanceData Data)
    {
        Delete(Data.iID);
        UserMoveController controller = CreateClone(Data, pOtherUserPrefab, (int)SelfDefine.eAvatarType.AVATAR_OTHER);

        if (controller != null)
            member.Add(Data.iID, controller);
    }

    /// <summary>
    /// Any existing own avatar and its current nano object are destroyed before the new one is
    /// built. Unity defers Destroy to the end of the frame, so the old object can still exist
    /// briefly alongside the new one.
    /// </summary>
    public void ReceiveCreatePlayer(cnEvent myevent)
    {
        sP_FE2CL_REP_PC_ENTER_SUCC data = (sP_FE2CL_REP_PC_ENTER_SUCC)myevent[0];

        if (pOwnUser != null)
        {
			NanoContainer nano = pOwnUser.GetComponent(typeof(NanoContainer)) as NanoContainer;
			if (nano && nano.m_pCurNano)
			{
				GameObject.Destroy(nano.m_pCurNano.gameObject);
			}
            GameObject.Destroy(pOwnUser.gameObject);
        }
        
        // Announces the load screen with the enter data before the avatar is created.
        cnEvent LockEV = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.LOAD_SCREEN );
        LockEV[0] = data;
        cnEvent.SendEvent( LockEV );

        pOwnUser = CreateOwnClone(data, pOwnUserPrefab, (int)SelfDefine.eAvatarType.AVATAR_OWN);
        pOwnMove = pOwnUser.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;

        // The component caches are taken only after pOwnUser has been reassigned, so they refer to
        // the new avatar.
        OnPlayerInit();

        // The event is reused as the reply and carries the new avatar in slot 0.
        myevent.Clear();
        myevent[0] = pOwnUser;

        cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_AVATAR);
        ev[0] = pOwnUser;
        cnEvent.SendEvent(ev);

        // After SET_AVATAR hands the avatar to the main frame, input is re-enabled through a
        // SEND_TO_ELEMENT event carrying true.
        cnEvent tempEventStatus = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.InputEnable);
        tempEventStatus[0] = true;
        cnEvent.SendEvent(tempEventStatus);

        // Records the server time from the enter data together with the current client time, so
        // the two clocks can be related later.
        GameFrame.uiServerTime = data.uiSvrTime;
        GameFrame.uiClientTime = GameFrame.ClientTime;

        cnAvatarAttack attack = pOwnUser.GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
        attack.ChangeWpn();
    }

    /// <summary>
    /// The statics are cleared before destruction so no getter returns the dying components. Sound
    /// is stopped even when no own avatar exists.
    /// </summary>
    private void ReceiveRemovePlayer(cnEvent myevent)
    {
        if (pOwnUser)
        {
            OnPlayerExit();

			NanoContainer nano = pOwnUser.GetComponent(typeof(NanoContainer)) as NanoContainer;
			if (nano && nano.m_pCurNano)
			{
				GameObject.Destroy(nano.m_pCurNano.gameObject);
			}
			GameObject.Destroy(pOwnUser.gameObject);
        }

        SoundUtil.StopAllSound();
    }

    /// <summary>
    /// Replaces the id in slot 0 with the matching Transform, which is null when no avatar has that
    /// id.
    /// </summary>
    public void ReceiveSearch(cnEvent myevent)
    {
        int iID = (int)myevent[0];
        myevent[0] = Search(iID);
    }
    
    /// <summary>
    /// The point and radius are read out before Clear empties the event; the matches are then
    /// written straight into the event's ValueList.
    /// </summary>
    public void ReceiveNearListAnyTeam(cnEvent myevent)
    {
        Vector3 kPt = (Vector3)myevent[0];
        float fNear = (float)myevent[1];
        myevent.Clear();
        GetNearListAnyTeam(ref myevent.ValueList, kPt, fNear);
    }

    /// <summary>
    /// Leaves at most one Transform in the cleared ValueList: the closest member with a ready or
    /// open store.
    /// </summary>
    public void ReceiveSearchStore(cnEvent myevent)
    {
        Vector3 kPt = (Vector3)myevent[0];
        myevent.Clear();
        GetNearStore(ref myevent.ValueList, kPt);
    }

    /// <summary>
    /// The caller passes the two result lists inside the event; they are filled in place and the
    /// event itself is not cleared.
    /// </summary>
    public void ReceiveConeList(cnEvent myevent)
    {
        ArrayList n1 = (ArrayList)myevent[0];
        ArrayList n2 = (ArrayList)myevent[1];
        Transform obj = (Transform)myevent[2];
        GetConeList(ref n1, ref n2, obj);
    }

    /// <summary>
    /// Slots 0 to 3 carry the result list, the cone angle in degrees, the reach and the origin
    /// Transform.
    /// </summary>
    void ReceiveSkillConeList(cnEvent myevent)
    {
        ArrayList list = (ArrayList)myevent[0];
        float fAngle = (float)myevent[1];
        float fDist = (float)myevent[2];
        Transform obj = (Transform)myevent[3];
        GetSkillConeList(ref list, fAngle, fDist, obj);
    }

    /// <summary>
    /// Replies with the own avatar in slot 0, which is null or a destroyed object when no player is
    /// active.
    /// </summary>
    public void ReceivePlayer(cnEvent myevent)
    {
        myevent.Clear();
        myevent[0] = pOwnUser;
    }

    /// <summary>
    /// FuncNumber indexes the table directly, so a value outside 0 to Max-1 throws an index
    /// exception.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.FuncNumber](myevent);
    }
    
    /// <summary>
    /// The index comes in slot 0 and is replaced by the color; indices at or above the skin color
    /// count answer white. iReturn is set to S_OK in both cases.
    /// </summary>
    public void ReceiveGetSkinColor(cnEvent myevent)
    {
        if ((int)myevent[0] >= (int)ePC_STYLE_INDEX.PC_STYLE_SKIN_COLOR_MAX)
            myevent[0] = Color.white;
        else
            myevent[0] = bsdManager.cSkinColor.skinColor[(int)myevent[0]];

        myevent.iReturn = (int)eReturnValue.S_OK;
    }
    
    public void ReceiveGetHairColor(cnEvent myevent)
    {
        if ((int)myevent[0] >= (int)ePC_STYLE_INDEX.PC_STYLE_HAIR_COLOR_MAX)
            myevent[0] = Color.white;
        else
            myevent[0] = bsdManager.cHairColor.hairColor[(int)myevent[0]];

        myevent.iReturn = (int)eReturnValue.S_OK;
    }
    
    /// <summary>
    /// Starts the removal effect on the avatar and on its current nano but leaves the entry in the
    /// table; Delete still has to be called to destroy the objects.
    /// </summary>
    public void DelayDelete(int ID)
    {
        if (member.ContainsKey(ID))
        {
            UserMoveController entity = (UserMoveController)member[ID];

            AppearEffect tempeffect = entity.GetComponent(typeof(AppearEffect)) as AppearEffect;
            if (tempeffect)
            {
                tempeffect.Delete();
            }

			NanoContainer nano = entity.GetComponent(typeof(NanoContainer)) as NanoContainer;
			if (nano && nano.m_pCurNano)
			{
				tempeffect = nano.m_pCurNano.GetComponent(typeof(AppearEffect)) as AppearEffect;
				if (tempeffect)
				{
					tempeffect.Delete();
				}
			}
        }
    }

    /// <summary>
    /// Removes the entry before destroying, so later lookups in the same frame no longer return the
    /// dying avatar. The current nano object is destroyed along with the avatar, and an unknown id
    /// does nothing.
    /// </summary>
    public void Delete(int ID)
    {
        if (member.ContainsKey(ID))
        {
            UserMoveController entity = (UserMoveController)member[ID];
            member.Remove(ID);

			NanoContainer nano = entity.GetComponent(typeof(NanoContainer)) as NanoContainer;
			if (nano && nano.m_pCurNano)
			{
				GameObject.Destroy(nano.m_pCurNano.gameObject);
			}
			GameObject.Destroy(entity.gameObject);
        }

    }

    /// <summary>
    /// Objects are destroyed during the walk, while the table is cleared only afterwards, so the
    /// enumerator never sees a modified Hashtable. Pending model loads are dropped too; the own
    /// avatar is left alone.
    /// </summary>
    public void RemoveAll(cnEvent myevent)
    {
        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController entitymove = (UserMoveController)myEntry.Value;

			NanoContainer nano = entitymove.GetComponent(typeof(NanoContainer)) as NanoContainer;
			if (nano && nano.m_pCurNano)
			{
				GameObject.Destroy(nano.m_pCurNano.gameObject);
			}
			GameObject.Destroy(entitymove.gameObject);
        }

        member.Clear();

        LoadModelList.Clear();
    }

    /// <summary>
    /// Checks the own avatar's Status id first, then the remote table, so an id shared by both
    /// resolves to the own player.
    /// </summary>
    public Transform Search(int iID)
    {
        if (pOwnUser != null)
        {
            Status tempstatus = pOwnUser.GetComponent(typeof(Status)) as Status;
            if (tempstatus != null)
            {
                if (tempstatus.iID == iID)
                {
                    return pOwnUser;
                }
            }
        }


        if (member.ContainsKey(iID))
        {
            UserMoveController entity = (UserMoveController)member[iID];
            return entity.transform;
        }
        return null;
    }

    /// <summary>
    /// Looks only in the remote table, never at the own avatar.
    /// </summary>
    public UserMoveController SearchController(int iID)
    {
        if (member.ContainsKey(iID))
        {
            UserMoveController entity = (UserMoveController)member[iID];
            return entity;
        }
        return null;
    }

    /// <summary>
    /// The origin is raised from the feet to the body center: by half the CharacterController
    /// height, by NpcMoveController.fHeight for NPCs, or else by 0.8.
    /// </summary>
    public void GetSkillConeList(ref ArrayList n1, float angle, float distance, Transform obj)
    {
        Vector3 v1 = obj.position;
        CharacterController cc = obj.GetComponent(typeof(CharacterController)) as CharacterController;

        if (cc != null)
        {
            v1.y += cc.height * 0.5f;
        }
        else
        {
            NpcMoveController tempnmove = obj.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (tempnmove)
            {
                v1.y += tempnmove.fHeight;
            }
            else
            {
                v1.y += 0.8f;
            }
        }
        Vector3 direction = new Vector3(0, 0, 1);

        Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, obj.rotation, Vector3.one);
        direction = rotation.MultiplyVector(direction);
        // The y part is zeroed after rotation, so the forward vector is projected onto the XZ
        // plane. The cone angle compared below is therefore taken against that facing.
        direction.y = 0;
        direction.Normalize();

        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        // Skips members with no Status, dead members, invisible or stealthed members, and members
        // without a CharacterController.
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;

            Status tempstatus = tempmove.GetComponent(typeof(Status)) as Status;

            if (tempstatus == null) continue;
            if (!(tempstatus.IsLive())) continue;

            if ((tempstatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)))
                continue;

            if ((tempstatus.CheckSkillBitFlag((int)csDefines.CSB_BIT_UP_STEALTH)))
            {
                continue;
            }

            CharacterController cc1 = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc1 == null) continue;

            // The target point is taken half its own height above its feet, measured from the
            // raised origin.
            Vector3 v2 = tempmove.transform.position - v1;
            v2.y += cc1.height * 0.5f;
            Vector3 look = v2;
            look.Normalize();
            float cosovertheta = Vector3.Dot(look, direction);
            float theta = Mathf.Acos(cosovertheta);

            // The distance is stored on every member that passed the filters, including those that
            // end up outside the cone.
            tempstatus.SetDistance(v2.magnitude);
            // The angle is converted from degrees to radians, so 30 gives about 0.523. The reach
            // is extended by the larger of radius and half height: height 2, radius 0.5 and reach
            // 5 give 6, so the squared length must be below 36.
            if (theta <= (angle / 180f * 3.14f))
            {
                float distancefix = cc1.radius > cc1.height * 0.5f ? cc1.radius : cc1.height * 0.5f;
                distancefix += distance;
                if (v2.sqrMagnitude < (distancefix) * (distancefix))
                {
                    n1.Add(tempmove.transform);
                }
            }
        }

        // The ArrayList result is ordered with AvatarUtil.SortAvatar.
        AvatarUtil.SortAvatar(n1);
    }

    /// <summary>
    /// Same selection as the ArrayList overload, but it fills a SearchList and orders it with that
    /// list's own Sort.
    /// </summary>
    public void GetSkillConeList(SearchList n1, float angle, float distance, Transform obj)
    {
        Vector3 v1 = obj.position;
        CharacterController cc = obj.GetComponent(typeof(CharacterController)) as CharacterController;

        if (cc != null)
        {
            v1.y += cc.height * 0.5f;
        }
        else
        {
            NpcMoveController tempnmove = obj.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (tempnmove)
            {
                v1.y += tempnmove.fHeight;
            }
            else
            {
                v1.y += 0.8f;
            }
        }
        Vector3 direction = new Vector3(0, 0, 1);

        Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, obj.rotation, Vector3.one);
        direction = rotation.MultiplyVector(direction);
        direction.y = 0;
        direction.Normalize();

        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;

            Status tempstatus = tempmove.GetComponent(typeof(Status)) as Status;

            if (tempstatus == null) continue;
            if (!(tempstatus.IsLive())) continue;
            if ((tempstatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)))
                continue;

            if ((tempstatus.CheckSkillBitFlag((int)csDefines.CSB_BIT_UP_STEALTH)))
            {
                continue;
            }

            CharacterController cc1 = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc1 == null) continue;

            Vector3 v2 = tempmove.transform.position - v1;
            v2.y += cc1.height * 0.5f;
            Vector3 look = v2;
            look.Normalize();
            float cosovertheta = Vector3.Dot(look, direction);
            float theta = Mathf.Acos(cosovertheta);

            tempstatus.SetDistance(v2.magnitude);
            if (theta <= (angle / 180f * 3.14f))
            {
                float distancefix = cc1.radius > cc1.height * 0.5f ? cc1.radius : cc1.height * 0.5f;
                distancefix += distance;
                if (v2.sqrMagnitude < (distancefix) * (distancefix))
                {
                    n1.Add(tempmove.transform);
                }
            }
        }

        n1.Sort();
    }

    /// <summary>
    /// Facing comes from the main camera's rotation, not from obj. Without a cnAvatarStatus on obj
    /// the method returns before either list is touched.
    /// </summary>
    public void GetConeList(SearchList n1, SearchList n2, Transform obj)
    {
        Vector3 v1 = obj.position;
        CharacterController cc = obj.GetComponent(typeof(CharacterController)) as CharacterController;

        if (cc != null)
        {
            v1.y += cc.height * 0.5f;
        }
        else
        {
            NpcMoveController tempnmove = obj.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (tempnmove)
            {
                v1.y += tempnmove.fHeight;
            }
            else
            {
                v1.y += 0.8f;
            }
        }

        Vector3 direction = new Vector3(0, 0, 1);

        Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, Camera.main.transform.rotation, Vector3.one);
        direction = rotation.MultiplyVector(direction);
        direction.y = 0;
        direction.Normalize();

		cnAvatarStatus myself = obj.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		if (myself == null) return;

        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;

            Status tempstatus = tempmove.GetComponent(typeof(Status)) as Status;

            // Combat and skill icons are cleared on every member with a Status before the live,
            // invisible and stealth filters, so dead or hidden members also lose their icons.
            if (tempstatus == null) continue;

            PrintName tempprint = tempmove.GetComponent(typeof(PrintName)) as PrintName;
            tempprint.SetCombatIcon(-1);
            tempprint.SetSkillIcon(false);

            if (!(tempstatus.IsLive())) continue;

            if ((tempstatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)))
                continue;

            if ((tempstatus.CheckSkillBitFlag((int)csDefines.CSB_BIT_UP_STEALTH)))
            {
                continue;
            }

            CharacterController cc1 = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc1 == null) continue;

            // The target point is clamped into the target's vertical span. An origin inside the
            // span gives a level line; an origin below the feet keeps the feet; an origin above
            // the top uses the top. With the origin at 5, feet at 0 and height 2, the point lands
            // at 2.
            Vector3 v2 = tempmove.transform.position;

			if (v2.y < v1.y && v1.y < (tempmove.transform.position.y + cc1.height))
				v2.y = v1.y;
			else if (v2.y > v1.y)
				v2.y = tempmove.transform.position.y;
			else if (tempmove.transform.position.y + cc1.height < v1.y)
				v2.y = tempmove.transform.position.y + cc1.height;

            v2 -= v1;
            // Halving the vertical part after the subtraction weakens height differences in both
            // the angle and the range test, so a drop of 3 counts as 1.5.
            v2.y *= 0.5f;

            {
                Vector3 look = v2;
                look.Normalize();
                float cosovertheta = Vector3.Dot(look, direction);
                float theta = Mathf.Acos(cosovertheta);

                tempstatus.SetDistance(v2.magnitude);
                // n1 uses the view angle with half the converted view distance; n2 uses the attack
                // angle with a strict comparison and the full converted attack range. Both reaches
                // grow by the larger of the target's radius and half height.
                if (theta <= CoordUtil.DegreeToRad(myself.iViewAnge))
                {
                    float distmax = cc1.radius > cc1.height * 0.5f ? cc1.radius : cc1.height * 0.5f;
                    distmax += CoordUtil.Distance_SToC(myself.iViewDistance) * 0.5f;
                    if (v2.sqrMagnitude < (distmax) * (distmax))
                    {
                        n1.Add(tempmove.transform);
                    }
                }
                if (theta < CoordUtil.DegreeToRad(myself.CurAttrib.iAttackAngle))
                {
                    float distmax = cc1.radius > cc1.height * 0.5f ? cc1.radius : cc1.height * 0.5f;
                    distmax += CoordUtil.Distance_SToC(myself.CurAttrib.iAttackRange);
                    if (v2.sqrMagnitude < (distmax) * (distmax))
                    {
                        n2.Add(tempmove.transform);
                    }
                }

            }
        }

        n1.Sort();
        n2.Sort();
    }

    /// <summary>
    /// Same as the SearchList overload, except that the vertical part is not halved and both lists
    /// are ordered with AvatarUtil.SortAvatar.
    /// </summary>
    public void GetConeList(ref ArrayList n1, ref ArrayList n2, Transform obj)
    {
        Vector3 v1 = obj.position;
        CharacterController cc = obj.GetComponent(typeof(CharacterController)) as CharacterController;

        if (cc != null)
        {
            v1.y += cc.height * 0.5f;
        }
        else
        {
            NpcMoveController tempnmove = obj.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (tempnmove)
            {
                v1.y += tempnmove.fHeight;
            }
            else
            {
                v1.y += 0.8f;
            }
        }

        Vector3 direction = new Vector3(0, 0, 1);

        Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, Camera.main.transform.rotation, Vector3.one);
        direction = rotation.MultiplyVector(direction);
        direction.y = 0;
        direction.Normalize();

		cnAvatarStatus myself = obj.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		if (myself == null) return;

        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;

            Status tempstatus = tempmove.GetComponent(typeof(Status)) as Status;
            if (tempstatus == null) continue;

            PrintName tempprint = tempmove.GetComponent(typeof(PrintName)) as PrintName;
            tempprint.SetCombatIcon(-1);
            tempprint.SetSkillIcon(false);

            if (!(tempstatus.IsLive())) continue;

            if ((tempstatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)))
                continue;

            if ((tempstatus.CheckSkillBitFlag((int)csDefines.CSB_BIT_UP_STEALTH)))
            {
                continue;
            }

            CharacterController cc1 = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc1 == null) continue;

            Vector3 v2 = tempmove.transform.position;

            if (v2.y < v1.y && v1.y < (tempmove.transform.position.y + cc1.height))
                v2.y = v1.y;
            else if (v2.y > v1.y)
                v2.y = tempmove.transform.position.y;
            else if (tempmove.transform.position.y + cc1.height < v1.y)
                v2.y = tempmove.transform.position.y + cc1.height;

            v2 -= v1;

            {
                Vector3 look = v2;
                look.Normalize();
                tempstatus.SetDistance(v2.magnitude);
                float cosovertheta = Vector3.Dot(look, direction);
                float theta = Mathf.Acos(cosovertheta);
                if (theta <= CoordUtil.DegreeToRad(myself.iViewAnge))
                {
                    float distmax = cc1.radius > cc1.height * 0.5f ? cc1.radius : cc1.height * 0.5f;
                    distmax += CoordUtil.Distance_SToC(myself.iViewDistance) * 0.5f;
                    if (v2.sqrMagnitude < (distmax) * (distmax))
                    {
                        n1.Add(tempmove.transform);
                    }
                }
                if (theta < CoordUtil.DegreeToRad(myself.CurAttrib.iAttackAngle))
                {
                    float distmax = cc1.radius > cc1.height * 0.5f ? cc1.radius : cc1.height * 0.5f;
                    distmax += CoordUtil.Distance_SToC(myself.CurAttrib.iAttackRange);
                    if (v2.sqrMagnitude < (distmax) * (distmax))
                    {
                        n2.Add(tempmove.transform);
                    }
                }
            }
        }

        AvatarUtil.SortAvatar(n1);
        AvatarUtil.SortAvatar(n2);
    }

    /// <summary>
    /// Applies no team test. Each member's center (feet plus half height) is measured to kPt, and
    /// it is kept when closer than fNear plus the larger of its radius and half height; height 1.8,
    /// radius 0.4 and fNear 3 give a limit of 3.9.
    /// </summary>
    public void GetNearListAnyTeam(ref ArrayList nearlist, Vector3 kPt, float fNear)
    {
        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;

            Status mystatus = tempmove.GetComponent(typeof(Status)) as Status;
            if (mystatus == null) continue;

            if (!(mystatus.IsLive())) continue;

            if ((mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)))
                continue;

            if ((mystatus.CheckSkillBitFlag((int)csDefines.CSB_BIT_UP_STEALTH)))
            {
                continue;
            }

            CharacterController cc = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc == null) continue;

            Vector3 v1 = tempmove.transform.position;
            v1.y += cc.height * 0.5f;
            v1 -= kPt;

            mystatus.SetDistance(v1.magnitude);
            float distmax = cc.radius > cc.height * 0.5f ? cc.radius : cc.height * 0.5f;
            distmax += fNear;
            if (v1.sqrMagnitude < distmax * distmax)
            {
                nearlist.Add(tempmove.transform);
            }
        }

        AvatarUtil.SortAvatar(nearlist);
    }

    /// <summary>
    /// The threshold starts at 1e8 and is compared with squared lengths, so only stores within
    /// 10000 units qualify. Each closer store clears the list and becomes its only entry; when no
    /// store qualifies, the list is returned untouched.
    /// </summary>
    public void GetNearStore(ref ArrayList nearlist, Vector3 kPt)
    {
        float maxdist = 100000000.0f;
        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;

            Status mystatus = tempmove.GetComponent(typeof(Status)) as Status;
            if (mystatus == null) continue;

            if (!(mystatus.IsLive())) continue;

            // No invisibility or stealth filter is applied here; only liveness and the store state
            // decide.
            if ((mystatus.storeState == eStoreState.eStoreReady) ||
                (mystatus.storeState == eStoreState.eStoreOpen))
            {
                Vector3 v1 = tempmove.transform.position;
                v1 -= kPt;
                if (v1.sqrMagnitude < maxdist)
                {
                    nearlist.Clear();
                    nearlist.Add(tempmove.transform);
                    maxdist = v1.sqrMagnitude;
                }
            }
        }
    }

    /// <summary>
    /// Same test as the ArrayList overload, ordered with the SearchList's own Sort.
    /// </summary>
    public void GetNearListAnyTeam(SearchList nearlist, Vector3 kPt, float fNear)
    {
        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;

            Status mystatus = tempmove.GetComponent(typeof(Status)) as Status;
            if (mystatus == null) continue;

            if (!(mystatus.IsLive())) continue;

            if ((mystatus.CheckSpecialState((sbyte)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE)))
                continue;

            if ((mystatus.CheckSkillBitFlag((int)csDefines.CSB_BIT_UP_STEALTH)))
            {
                continue;
            }

            CharacterController cc = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc == null) continue;

            Vector3 v1 = tempmove.transform.position;
            v1.y += cc.height * 0.5f;
            v1 -= kPt;

            mystatus.SetDistance(v1.magnitude);
            float distmax = cc.radius > cc.height * 0.5f ? cc.radius : cc.height * 0.5f;
            distmax += fNear;
            if (v1.sqrMagnitude < distmax * distmax)
            {
                nearlist.Add(tempmove.transform);
            }
        }

        nearlist.Sort();
    }

    /// <summary>
    /// Built at the world origin with no rotation. The model is loaded on every call instead of
    /// through the mKFM and wKFM caches. SetModel and SetLook are sent without DontRequireReceiver,
    /// so Unity logs an error when the prefab has no receiver for them.
    /// </summary>
    public Transform CreateDummy(sPCStyle Data, Transform pPrefab, int iAvatarType)
    {
        Vector3 v1 = new Vector3();

        Transform clone = (Transform)Instantiate(pPrefab, v1, Quaternion.Euler(0, 0f, 0));

        GameObject tempkfm = null;

        if (Data.iGender == (int)eGender.MALE)
        {
            tempkfm = (GameObject)Instantiate(AssetLoader.Load("Actor/m.kfm", typeof(GameObject)), v1, Quaternion.identity);
        }
        else if (Data.iGender == (int)eGender.FEMALE)
        {
            tempkfm = (GameObject)Instantiate(AssetLoader.Load("Actor/w.kfm", typeof(GameObject)), v1, Quaternion.identity);
        }
        tempkfm.transform.parent = clone;

        clone.SendMessage("SetModel", tempkfm.transform);
        clone.SendMessage("SetLook", Data);

        return clone;
    }

    /// <summary>
    /// The new collider ignores collisions with every remote CharacterController and with the own
    /// avatar's, skipping itself; a null collider does nothing.
    /// </summary>
    void SetCollision(Collider collider)
    {
        if (collider == null) return;

        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;
            CharacterController cc = tempmove.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc != null && cc != collider)
            {
                Physics.IgnoreCollision(collider, cc);
            }
        }
        if (pOwnUser != null)
        {
            CharacterController cc = pOwnUser.GetComponent(typeof(CharacterController)) as CharacterController;
            if (cc != null && cc != collider)
            {
                Physics.IgnoreCollision(collider, cc);
            }
        }
    }

    /// <summary>
    /// Server coordinates are converted to client space and raised by one unit. The root faces
    /// iAngle while the model copy is turned a further 180 degrees and parented to the root.
    /// </summary>
    public UserMoveController CreateClone(sPCAppearanceData Data, Transform pPrefab, int iAvatarType)
    {
        Vector3 v1 = new Vector3();
        CoordUtil.ServerToClient(ref Data.iX, ref Data.iY, ref Data.iZ, ref v1);
        v1.y += 1f;

        Transform clone = (Transform)Instantiate(pPrefab, v1, Quaternion.Euler(0, Data.iAngle, 0));
        GameObject tempkfm = null;
        GameObject objkfm = null;
        if (Data.PCStyle.iGender == (int)eGender.MALE)
        {
            if (!mKFM)
            {
                mKFM = AssetLoader.Load("Actor/m.kfm", typeof(GameObject)) as GameObject;
                if (mKFM)
                {
                    if (mKFM.animation)
                    {
                        mKFM.animation.playAutomatically = false;
                    }
                }
            }
            tempkfm = mKFM;
        }
        else if (Data.PCStyle.iGender == (int)eGender.FEMALE)
        {
            if (!wKFM)
            {
                wKFM = AssetLoader.Load("Actor/w.kfm", typeof(GameObject)) as GameObject;
                if (wKFM)
                {
                    if (wKFM.animation)
                    {
                        wKFM.animation.playAutomatically = false;
                    }
                }
            }
            tempkfm = wKFM;
        }
        objkfm = (GameObject)Instantiate(tempkfm, v1, Quaternion.Euler(0, Data.iAngle + 180, 0));
        objkfm.transform.parent = clone;

        // Each component that exists on the prefab receives the model Transform individually;
        // missing ones are skipped.
        cnAvatarStatus entitystatus = clone.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        if (entitystatus)
        {
            entitystatus.SetModel(objkfm.transform);
        }

        cnAvatarAnimation tempanimation = clone.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
        if (tempanimation)
        {
            tempanimation.SetModel(objkfm.transform);
        }

        UserMoveController usermove = clone.GetComponent(typeof(UserMoveController)) as UserMoveController;
        if (usermove)
        {
            usermove.SetModel(objkfm.transform);
        }

        DamageMotion tempdmgmotion = clone.GetComponent(typeof(DamageMotion)) as DamageMotion;
        if (tempdmgmotion)
        {
            tempdmgmotion.SetModel(objkfm.transform);
        }

        VisibleNpc vnpc = clone.GetComponent(typeof(VisibleNpc)) as VisibleNpc;
        if (vnpc)
        {
            vnpc.SetModel(objkfm.transform);
        }

        Status tempstatus = clone.GetComponent(typeof(Status)) as Status;
        if (tempstatus)
        {
            tempstatus.SetModel(objkfm.transform);
        }

		NanoContainer nano = clone.GetComponent(typeof(NanoContainer)) as NanoContainer;

		// Every remote avatar starts as Friend with style -1; level, id, special state, condition
		// flags and unique id are copied from the appearance data.
		Status status = clone.GetComponent(typeof(Status)) as Status;
		if (null != status)
		{
			status.iType = iAvatarType;
			status.iTeam = (int)eRelationType.Friend;
			status.iLevel = Data.iLv;
            status.iSpecialState = Data.iSpecialState;
			status.iID = Data.iID;
			status.iStyle = -1;
			status.iSkillconditionBitFlag = Data.iConditionBitFlag;
			status.iUniqueID = Data.PCStyle.iPC_UID;
		}
        
		entitystatus.container = this;
        entitystatus.SetAppearanceData(Data);

		usermove.nanocontainer = nano;

        // Collision is set up only after the name is enabled and the movement is primed, once the
        // avatar is fully assembled.
        SetViewName(clone);
        UserMoveController tempmove = clone.GetComponent(typeof(UserMoveController)) as UserMoveController;
        if (tempmove)
            tempmove.GotoDir(new Vector3(0.0f, 0.0f, 0.0f), 6.0f);

        SetCollision(clone.GetComponent(typeof(CharacterController)) as CharacterController);

        if (status)
        {
            // Maximum HP comes from the avatar grow table row for the avatar's level, while
            // current HP is taken from the appearance data.
            AvatarGrowElement data1 =
                (AvatarGrowElement)TableContainer.GetTableData((int)TableContainer.TableObject.AvatarTable, (int)AvatarTableScript.Type.Grow, Data.iLv);
            status.iMaxHP = data1.m_iMaxHP;
            status.iCurHP = Data.iHP;
			status.UpdateSkillBuff();
			status.SetSpecialState(Data.iSpecialState);
            status.SetStreetStore(Data.iPCState);
        }


        // The returned controller is what ReceiveAdd and Add store; a null return keeps the id out
        // of the table.
        return tempmove;
    }

    /// <summary>
    /// Queues an avatar status for LoadUserModel; nothing is loaded right away.
    /// </summary>
    public void AddLoadList(cnAvatarStatus status)
    {
        LoadModelList.Add(status);
    }

    IEnumerator LoadUserModel()
    {
        // Loads queued looks one at a time and sleeps half a second whenever the queue is empty.
        while (true)
        {
            float maxdist = 1000000f;
            while (LoadModelList.Count > 0)
            {
                float fLoadTime = 0f;

                cnAvatarStatus temp = (cnAvatarStatus)LoadModelList[0];
                cnAvatarStatus find = null;
                // With an own avatar present, the queued entry closest to it is taken next:
                // entries at 10, 3 and 7 units load the one at 3 first. Null entries are skipped
                // during the scan.
                if (pOwnUser)
                {
                    Vector3 v1 = pOwnUser.transform.position;
                    maxdist = 1000000f;
                    int i = 0;
                    int idx = 0;
                    while (i < LoadModelList.Count)
                    {
                        cnAvatarStatus comp = (cnAvatarStatus)LoadModelList[i];
                        if (comp == null) { i++; continue; }
                        float tempdist = (comp.transform.position - v1).magnitude;
                        if (tempdist < maxdist)
                        {
                            maxdist = tempdist;
                            find = comp;
                            idx = i;
                        }
                        i++;
                    }
                    if (find)
                    {
                        LoadModelList.RemoveAt(idx);
                        temp = find;
                    }
                }
                // When no own avatar exists, or every entry is null, the front entry is removed
                // instead, so each pass shrinks the queue by one.
                if (find == null)
                    LoadModelList.RemoveAt(0);

                if (temp)
                {
                    // Starts SetLook on the avatar's own component, then waits frame by frame
                    // until it reports completion, the object disappears or the timeout hits.
                    fLoadTime = Time.time;
                    temp.StartCoroutine(temp.SetLook());
                    while (temp && temp.gameObject && (!temp.bLoadComplete))
                    {
                        // The timer restarts while the game is not ready for play, so the 15
                        // second timeout counts only ready time.
                        if (!GameFrame.IsReadyForPlay())
                            fLoadTime = Time.time;
                        if (Time.time - fLoadTime > 15f)
                        {
                            Logger.Log("UserModel Load time out time " + Time.time + " fLoadTime " + fLoadTime);
                            break;
                        }
                        yield return 0;
                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Fills the slot component with the load data first, so inventory exists before the avatar is
    /// built.
    /// </summary>
    public Transform CreateOwnClone(sP_FE2CL_REP_PC_ENTER_SUCC Data, Transform pPrefab, int iAvatarType)
    {
        if (userSlot != null)
        {
            cnEvent ev = new cnEvent();
            ev[0] = Data.PCLoadData2CL;
            slotscript.ReceiveSetEntityArray(ev);
        }
        Vector3 v1 = new Vector3();
        CoordUtil.ServerToClient(ref Data.PCLoadData2CL.iX, ref Data.PCLoadData2CL.iY, ref Data.PCLoadData2CL.iZ, ref v1);
        // Music is reset and JalvelorLoader.LoadPosition receives the spawn point before the
        // avatar is instantiated.
        cnEvent ev1 = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
        cnEvent.SendEvent(ev1);

        JalvelorLoader.LoadPosition(v1);
        Transform clone = null;
        // Unlike CreateClone there is no one-unit lift, and the root itself is turned iAngle +
        // 180; the move component's fCurAngle is set to the same value.
        clone = (Transform)Instantiate(pPrefab, v1, Quaternion.Euler(0, Data.PCLoadData2CL.iAngle + 180, 0));
        cnAvatarThirdPersonMove tempmove = clone.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;

        tempmove.fCurAngle = Data.PCLoadData2CL.iAngle + 180;

        GameObject tempkfm = null;
        GameObject objkfm = null;
        if (Data.PCLoadData2CL.PCStyle.iGender == (int)eGender.MALE)
        {
            if (!mKFM)
            {
                mKFM = AssetLoader.Load("Actor/m.kfm", typeof(GameObject)) as GameObject;
                if (mKFM)
                {
                    if (mKFM.animation)
                    {
                        mKFM.animation.playAutomatically = false;
                    }
                }
            }
            tempkfm = mKFM;
        }
        else if (Data.PCLoadData2CL.PCStyle.iGender == (int)eGender.FEMALE)
        {
            if (!wKFM)
            {
                wKFM = AssetLoader.Load("Actor/w.kfm", typeof(GameObject)) as GameObject;
                if (wKFM)
                {
                    if (wKFM.animation)
                    {
                        wKFM.animation.playAutomatically = false;
                    }
                }
            }
            tempkfm = wKFM;
        }
        objkfm = (GameObject)Instantiate(tempkfm, v1, Quaternion.Euler(0, Data.PCLoadData2CL.iAngle + 180, 0));
        objkfm.transform.parent = clone;

        // SetModel is broadcast to every component with DontRequireReceiver, rather than called on
        // chosen components one by one as in CreateClone.
        clone.SendMessage("SetModel", objkfm.transform, SendMessageOptions.DontRequireReceiver);

        Status status = clone.GetComponent(typeof(Status)) as Status;
        if (null != status)
        {
            status.iType = iAvatarType;
            status.iTeam = (int)eRelationType.Friend;
            status.iLevel = Data.PCLoadData2CL.iLevel;
            status.iID = Data.iID;
            status.iStyle = -1;
            status.iSkillconditionBitFlag = Data.PCLoadData2CL.iConditionBitFlag;
            status.iUniqueID = Data.PCLoadData2CL.PCStyle.iPC_UID;
        }

        // The full load data goes to cnOwnAvatarStatus, which the prefab must carry, since the
        // result is used without a check.
        cnOwnAvatarStatus ownstatus = clone.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        ownstatus.SetLoadData(Data.PCLoadData2CL);

        SetViewName(clone);
        SetCollision(clone.GetComponent(typeof(CharacterController)) as CharacterController);

        if (status)
        {
            AvatarGrowElement data1 =
                (AvatarGrowElement)TableContainer.GetTableData((int)TableContainer.TableObject.AvatarTable, (int)AvatarTableScript.Type.Grow, Data.PCLoadData2CL.iLevel);
            status.iMaxHP = data1.m_iMaxHP;
            status.iCurHP = Data.PCLoadData2CL.iHP;
            status.UpdateSkillBuff();
            status.SetSpecialState(Data.PCLoadData2CL.iSpecialState);
        }

        // Only the own avatar gets an attack component bound to the model, after HP and special
        // state are set.
        cnAvatarAttack attack = clone.GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
        if (attack) attack.SetModel(objkfm.transform);

        return clone;
    }

    /// <summary>
    /// Turns name drawing on when the avatar has a PrintName; avatars without one are left as they
    /// are.
    /// </summary>
    private void SetViewName(Transform clone)
    {
        PrintName tempprint = clone.GetComponent(typeof(PrintName)) as PrintName;
        if (null != tempprint)
        {
            tempprint.bDrawName = true;
        }
    }

    /// <summary>
    /// The target id is in slot 0. The whole event goes to that member's controller; an unknown id
    /// clears the event so the caller receives an empty reply.
    /// </summary>
    public void SendToElement(cnEvent myevent)
    {
        int iID = (int)myevent[0];
        UserMoveController moveController = SearchController(iID);

        if (moveController != null)
        {
            moveController.ReceiveEvent(myevent);
        }
        else
            myevent.Clear();
    }

    /// <summary>
    /// Forwards to cnOwnAvatarStatus on the own avatar; with no avatar the event is returned
    /// unchanged.
    /// </summary>
    public void SendToPlayer(cnEvent myevent)
    {
        if (pOwnUser)
        {
            cnOwnAvatarStatus ownstatus = pOwnUser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
            ownstatus.ReceiveEvent(myevent);
        }
    }

    public static void OnOwnGUI()
    {
        UserContainer.ms_userContainer.DrawAll();
    }

    /// <summary>
    /// Draws only during Repaint. All names are drawn first, remote before own, and all barkers
    /// after, so every barker is painted over every name.
    /// </summary>
    void DrawAll()
    {
        if (Event.current.type == EventType.Repaint)
        {
            DictionaryEntry myEntry;
            IDictionaryEnumerator myEnumerator = member.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                myEntry = (DictionaryEntry)myEnumerator.Current;

                UserMoveController tempmove = (UserMoveController)myEntry.Value;

                PrintName tempprint = tempmove.GetComponent(typeof(PrintName)) as PrintName;
                tempprint.DrawAll();
            }
            if (pOwnUser)
            {
                PrintName tempprint = pOwnUser.GetComponent(typeof(PrintName)) as PrintName;
                tempprint.DrawAll();
            }

            myEnumerator = member.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                myEntry = (DictionaryEntry)myEnumerator.Current;

                UserMoveController tempmove = (UserMoveController)myEntry.Value;

                PrintName tempprint = tempmove.GetComponent(typeof(PrintName)) as PrintName;
                tempprint.DrawBarker();
            }
            if (pOwnUser)
            {
                PrintName tempprint = pOwnUser.GetComponent(typeof(PrintName)) as PrintName;
                tempprint.DrawBarker();
            }
        }
    }

    /// <summary>
    /// Bus containers are updated first, then each remote mover, then the own avatar's movement,
    /// all in the late update after regular Update calls.
    /// </summary>
    void LateUpdate()
    {
        cnBusContainer.ForceAllUpdate();

        DictionaryEntry myEntry;
        IDictionaryEnumerator myEnumerator = member.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            myEntry = (DictionaryEntry)myEnumerator.Current;

            UserMoveController tempmove = (UserMoveController)myEntry.Value;
            tempmove.ForceUpdate();
        }
        if (pOwnUser)
        {
            cnAvatarThirdPersonMove tempmove = pOwnUser.GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
            tempmove.ForceUpdate();
        }
    }
}
