/*
 * Keeps the local player's avatar state and applies server events to it, all on this component's
 * GameObject. Awake fills a table of handlers indexed by FuncType, and ReceiveEvent uses that
 * table to route each incoming cnEvent. The handlers update HP, batteries, taros, fusion matter,
 * the nano bank and the three equipped nano slots. Most nano changes end in UpdateAttrib, which
 * rebuilds attributes and cooldowns from those slots. Each frame, Update reads the nano-summon
 * keys and the map attributes under the avatar, then sends activation and damage/heal-area
 * packets. SetLoadData seeds the state once at load, and Awake must run before any event arrives.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class cnOwnAvatarStatus : MonoBehaviour
{
	public bool bInsMap;

    public bool bRingRace;
    public int iInsRaceMode;
    public int iRingNum;
    public float fStartTime;
    public float fRaceLimitTime;

    /// <summary>
    /// Instance map number. SetInstanceFlag sets it from the event's optional second slot and
    /// resets it to 0 when that slot is missing.
    /// </summary>
    public int iInsMapNum = 0;
	public int iRXCom;
	public int iBatteryWpn;
	public int iBatteryNano;
	public int iTaros;
	public int iFusionMatter;
    public int iMaxFusionMatter;
	public int iCNPoints = 0;

	public int iChangeGuideCount;
	public int iGuide;
	
	public int iWarpLocationFlag;
	public int iUserLevel;
	
	public bool bPhoenixSkill;

    /// <summary>
    /// Indexed by nano ID, not by equipped slot; ResizeNanoBank reallocates it when the define
    /// changes.
    /// </summary>
    public sNano[] aNanoBank = new sNano[csDefines.SIZEOF_NANO_BANK_SLOT];

	/// <summary>
	/// Holds the nano ID equipped in each of the three slots, where 0 means empty; it indexes
	/// aNanoBank.
	/// </summary>
	public int[] iNanoSlot = new int[3];
    /// <summary>
    /// Two 64-bit masks of unlocked locations: word 0 covers location IDs 1 to 63 and word 1 covers
    /// 64 and up (see ReceiveCheckTranspotation).
    /// </summary>
    public long[] aWyvernLocationFlag = new long[2];
    
	/// <summary>
	/// Not serialized by Unity, so it holds only what SetQuickSlots copies in at runtime.
	/// </summary>
	[System.NonSerialized]
	public sQuickSlot[] quickSlot = new sQuickSlot[8];
	
    private Status status;
    private cnAvatarStatus avatarstatus;
    public NanoContainer container;
    /// <summary>
    /// The NPC currently interacted with; ReceiveNpcInteraction sets and clears it to pair the open
    /// and close packets.
    /// </summary>
    private Transform pContactNpc;
    public bool bPoisionArea;
    public bool bHealArea;
    public int iFatigureLevel;
    public int iFatigureValue;
    private cnAvatarThirdPersonMove movecontroller;
    private cnAvatarAttack attack;
    private cnAvatarAnimation ani;
    private PrintName printName;

    public bool bRecallLock;

    public int iEp_ID;

    public int iEpTopRecord_Score;
    public int iEpTopRecord_Rank;
    public int iEpTopRecord_Time;
    public int iEpTopRecord_RingCount;
    
    public long iFirstUseFlag1;
    public long iFirstUseFlag2;
    /// <summary>
    /// Time.time of the last poison-area packet, used to throttle toggles to one per
    /// m_fMinimumCheckTimer.
    /// </summary>
    private float m_fPoisionTimer;
    private float m_fHealTimer;
    private CnLoginMode loginMode;
	
	/// <summary>
	/// Cleared through SetInputEnable; it gates nano-summon keys and the ring-race timeout check in
	/// Update.
	/// </summary>
	private bool bInputEnable = true;

    /// <summary>
    /// Each value is an index into arrayCallFunc and matches the number a cnEvent carries in
    /// ElementFuncNumber. Max is the table size, so any new entry must go before Max.
    /// </summary>
    public enum FuncType
    {
        RegenSucc,
        SetCurHP,
        PcTick,
        NanoEquip,
        NanoUnEquip,
        NanoActive,
        NanoStaminaChange,
        UpdateAttrib,
        SetPosition,
        SetTaros,
        AttackSucc,
        AttackResult,
        RocketFire,
        GrenadeFire,
        EquipItem,
        SetPCValue,
        BuffUpdate,
        NpcInteraction,
        CheckTransportation,
        Emote,
        NanoCreate,
        NanoTune,
        CashBuffUpdate,
        Hit,
        Max
    }

    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Sized by FuncType.Max; a slot with no handler assigned in Awake stays null.
    /// </summary>
    private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    /// <summary>
    /// Minimum seconds between two toggles of the poison or heal area flag.
    /// </summary>
    private float m_fMinimumCheckTimer = 1.0f;

    /// <summary>
    /// Caches sibling components and binds each FuncType to its handler. This must happen before
    /// ReceiveEvent runs, or the table lookup finds null.
    /// </summary>
    void Awake()
    {
        status = GetComponent( typeof( Status ) ) as Status;
        avatarstatus = GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus;
        container = GetComponent( typeof( NanoContainer ) ) as NanoContainer;
        movecontroller = GetComponent( typeof( cnAvatarThirdPersonMove ) ) as cnAvatarThirdPersonMove;
        attack = GetComponent( typeof( cnAvatarAttack ) ) as cnAvatarAttack;
        ani = GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
        printName = GetComponent( typeof( PrintName ) ) as PrintName;
        
        // Entries are keyed by enum value, so the order of these assignments does not matter.
        arrayCallFunc[(int)FuncType.RegenSucc] = ReceiveRegenSucc;
        arrayCallFunc[(int)FuncType.SetCurHP] = ReceiveCurrentHP;
        arrayCallFunc[(int)FuncType.PcTick] = ReceivePcTick;
        arrayCallFunc[(int)FuncType.NanoEquip] = ReceiveNanoEquip;
        arrayCallFunc[(int)FuncType.NanoUnEquip] = ReceiveNanoUnEquip;
        arrayCallFunc[(int)FuncType.NanoActive] = ReceiveNanoActive;
        arrayCallFunc[(int)FuncType.NanoStaminaChange] = ReceiveNanoStaminaChange;
        arrayCallFunc[(int)FuncType.UpdateAttrib] = UpdateAttrib;
        arrayCallFunc[(int)FuncType.SetPosition] = SetPosition;
        arrayCallFunc[(int)FuncType.SetTaros] = ReceiveCurrentTaros;
        arrayCallFunc[(int)FuncType.AttackSucc] = ReceiveAttackSucc;
        arrayCallFunc[(int)FuncType.AttackResult] = ReceiveAttackResult;
        arrayCallFunc[(int)FuncType.RocketFire] = ReceiveRocketFire;
        arrayCallFunc[(int)FuncType.GrenadeFire] = ReceiveGrenadeFire;
        arrayCallFunc[(int)FuncType.EquipItem] = EquipItem;
        arrayCallFunc[(int)FuncType.SetPCValue] = ReceiveSetPCValue;
        arrayCallFunc[(int)FuncType.BuffUpdate] = ReceiveBuffUpdate;
        arrayCallFunc[(int)FuncType.NpcInteraction] = ReceiveNpcInteraction;
        arrayCallFunc[(int)FuncType.CheckTransportation] = ReceiveCheckTranspotation;
        arrayCallFunc[(int)FuncType.Emote] = ReceiveEmote;
        arrayCallFunc[(int)FuncType.NanoTune] = ReceiveNanoTune;
        arrayCallFunc[(int)FuncType.NanoCreate] = ReceiveNanoCreate;
        arrayCallFunc[(int)FuncType.CashBuffUpdate] = ReceiveCashBuffUpdate;
        arrayCallFunc[(int)FuncType.Hit] = ReceiveHit;
                   
    }

	// Use this for initialization

	void Start() 
    {
        // Only UpdateCNPoints uses this reference, to read the account id.
        loginMode = Object.FindObjectOfType(typeof(CnLoginMode)) as CnLoginMode;

	}
    
    /// <summary>
    /// Copies as many entries as both arrays share. With 10 from the server and 8 in memory, the
    /// first 8 are copied and the error is still logged.
    /// </summary>
    public void SetQuickSlots(sQuickSlot[] qsa)
	{
		for( int i = 0;  i < quickSlot.Length && i < qsa.Length;  i++ )
			quickSlot[i] = qsa[i];
		
		if( qsa.Length != quickSlot.Length )
		{
			Logger.LogError( "Quick slot size (re)set from server and size in memory are not the same" );
		}
	}
	
	/// <summary>
	/// Returns the array itself, so a caller that writes to it changes this component's slots
	/// directly.
	/// </summary>
	public sQuickSlot[] GetQuickSlots()
	{
		return quickSlot;
	}
	
	
	
	/// <summary>
	/// Coroutine that waits until effect 710 is preloaded, spawns it at the avatar and parents it
	/// there so it moves with the avatar, then plays the sound. When the preload returns null, it
	/// skips the wait.
	/// </summary>
	public IEnumerator NanoTimeEffect()
	{
		AssetBundleRequest effectRequest = EffectController.PreloadEffect(710);
		if(effectRequest != null)
		{
			while (!effectRequest.isDone)
				yield return 0;
		}
		GameObject effectObject;
		
		effectObject = EffectController.InstantiateEffect(710, transform.position, transform.rotation);
		
		if (effectObject)
            effectObject.transform.parent = transform;
		SoundUtil.Playsound("Nano_Creation_Complete");
	}

    /// <summary>
    /// Reallocates the bank at the current define size and copies the overlapping entries.
    /// Shrinking drops the highest IDs, and growing leaves the new entries at default values.
    /// </summary>
    public void ResizeNanoBank()
    {
        Logger.Log("ResizeNanoBank");
        sNano[] tempbank = new sNano[csDefines.SIZEOF_NANO_BANK_SLOT];
        for(int i=0; i<aNanoBank.Length && i<csDefines.SIZEOF_NANO_BANK_SLOT; i++)
        {
            tempbank[i] = aNanoBank[i];
        }
        aNanoBank = tempbank;
    }


    /// <summary>
    /// Makes the skinned mesh keep updating while off screen, so it still animates and its bounds
    /// stay correct when the camera cannot see it.
    /// </summary>
    public void SetModel(Transform tr)
    {
        SkinnedMeshRenderer smr = (SkinnedMeshRenderer)tr.gameObject.GetComponent(typeof(SkinnedMeshRenderer));
        if (smr)
        {
            smr.updateWhenOffscreen = true;
        }
    }

    /// <summary>
    /// ElementFuncNumber is used directly as the table index, so it has to be a FuncType value
    /// below Max that has a bound handler.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
    }

    /// <summary>
    /// True only for 0, 1 or 2, the three equipped slots.
    /// </summary>
    private bool IsNanoSlotIndex(int slot)
    {
        return slot >= 0 && slot < iNanoSlot.Length;
    }

    /// <summary>
    /// Bounds check for a nano ID used as an aNanoBank index.
    /// </summary>
    private bool IsNanoBankIndex(int id)
    {
        return id >= 0 && id < aNanoBank.Length;
    }
    
    private void SetInputEnable(cnEvent myevent)
    {
        bInputEnable = (bool)myevent[0];
    }

    /// <summary>
    /// Sends the ring pickup only while a ring race is active; the trigger's serverId identifies
    /// the ring to the server.
    /// </summary>
    private void UseRing(EpTrigger trigger)
    {
        if (bRingRace)
        {
            sP_CL2FE_REQ_EP_GET_RING pkt = new sP_CL2FE_REQ_EP_GET_RING();

            pkt.iRingLID = trigger.serverId;

            cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_EP_GET_RING)), (int)csDefines.P_CL2FE_REQ_EP_GET_RING, pkt);
        }
    }

    private void ReceiveBuffUpdate(cnEvent myevent)
    {
        sP_FE2CL_PC_BUFF_UPDATE value = (sP_FE2CL_PC_BUFF_UPDATE)myevent[0];
        
        status.UpdateSkillBuff( value );
    }
    
    private void ReceiveCashBuffUpdate(cnEvent myevent)
    {
        sP_FE2CL_PC_CASH_BUFF_UPDATE value = (sP_FE2CL_PC_CASH_BUFF_UPDATE)myevent[0];
        
        status.UpdateCashSkillBuff( value );
    }
    
    /// <summary>
    /// A skill or a damage tick hit the own avatar (slot 0: its transform): it flinches.
    /// </summary>
    private void ReceiveHit(cnEvent myevent)
    {
        ani.DamageMotion();
    }

    private void ReceiveEmote(cnEvent myevent)
    {
        sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT send = (sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT)myevent[0];

        int emoteID = send.iEmoteCode;
        
        // do emote stuff
        ani.AvatarEmote(emoteID);
    }
    
	/// <summary>
	/// Writes chat lines about an NPC hit. Slot 0 acts as a selector: 5 and 6 each pick a fixed
	/// named-attack line, and 3 together with a positive iUseSkill looks up the skill's name. The
	/// defeat line reads status.iCurHP rather than slot 0, so SetHP must already have applied the
	/// new HP.
	/// </summary>
	public void Damage(cnEvent myevent)
	{
        // The handler needs three slots (selector, damage and the attacker's transform), so it
        // returns silently when fewer are present.
        if (myevent.GetCount() < 3)
        {
            return;
        }
        int healthRemaining = (int)myevent[0];
        int damage = (int)myevent[1];
        Transform tr = (Transform)myevent[2];
        if (tr == null)
        {
            return;
        }
        NpcMoveController npcMoveController = tr.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
        if (npcMoveController == null)
        {
            return;
        }
        
        // send special messages for BOWs.
        if (healthRemaining == 5)// corruption
        {
            CnGuiChat.AddEventString(6, string.Format("The {0} unleashed a mighty <Corruption> attack.", npcMoveController.pStringTable.m_strName));
        }
        else if (healthRemaining == 6)
        {
            CnGuiChat.AddEventString(6, string.Format("The {0} unleashed a mighty <Eruption> attack.", npcMoveController.pStringTable.m_strName));
        }
        else if (healthRemaining == 3 && npcMoveController.iUseSkill > 0)//npc skill-based attack
        {
            StringTableElement skill = (StringTableElement)TableContainer.GetTableData( (int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.String, npcMoveController.iUseSkill );
            CnGuiChat.AddEventString(6, string.Format("The {0} attack you with {1}.", npcMoveController.pStringTable.m_strName, skill.m_strName));
        }

        // A defeat message replaces the wound message; with HP above zero, a damage of 0 prints
        // nothing.
        if (status.iCurHP <= 0)
        {
            CnGuiChat.AddEventString(6, string.Format("You have been defeated by {0}", npcMoveController.pStringTable.m_strName));
        }
        else if (damage > 0)
        {
            CnGuiChat.AddEventString(6, string.Format("The {0} wounds you for {1} points of damage.", npcMoveController.pStringTable.m_strName, damage));
        }
	}
	
    /// <summary>
    /// Slot 0 is the start (true) or end (false) flag and slot 1 is the NPC transform. Any previous
    /// contact is dropped first. On an end event, an NPC whose AI type is above 0 also gets an exit
    /// packet. A start event then records the new NPC, sends the enter packet and stops the NPC in
    /// place.
    /// </summary>
    private void ReceiveNpcInteraction( cnEvent myevent )
    {
        bool bFlag = (bool)myevent[0];

        sP_CL2FE_REQ_NPC_INTERACTION send = new sP_CL2FE_REQ_NPC_INTERACTION();
        if( pContactNpc != null )
        {
            NpcMoveController npcController = pContactNpc.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
        
            // The exit packet goes out only on an end event. A start event that replaces an
            // existing contact drops the old one without sending an exit.
            if(npcController.pTable.m_iAiType > 0 && bFlag == false)
            {
                 //vendor close shop

                Status tempStatus = pContactNpc.GetComponent( typeof( Status ) ) as Status;

                send.bFlag = 0;//exit
                send.iNPC_ID = tempStatus.iID;
                cnEvent.SendPacket( Marshal.SizeOf( typeof( sP_CL2FE_REQ_NPC_INTERACTION ) ), (int)csDefines.P_CL2FE_REQ_NPC_INTERACTION, send );

            }
            pContactNpc = null;
        }

        if( bFlag == true ) // start trigger
        {
            pContactNpc = (Transform)myevent[1];
            if( pContactNpc == null )
                return;

            NpcMoveController npcMoveController = pContactNpc.GetComponent(typeof(NpcMoveController)) as NpcMoveController;

            // Only NPCs with a positive AI type take part; any other NPC is forgotten at once, so
            // no exit packet is sent for it later.
            if( npcMoveController!=null && npcMoveController.pTable.m_iAiType > 0 )
            {
                Status tempStatus = pContactNpc.GetComponent( typeof( Status ) ) as Status;

                send.bFlag = 1;
                send.iNPC_ID = tempStatus.iID;

                cnEvent.SendPacket( Marshal.SizeOf( typeof( sP_CL2FE_REQ_NPC_INTERACTION ) ), (int)csDefines.P_CL2FE_REQ_NPC_INTERACTION, send );
                // Makes the NPC move to the position it already holds, which stops it in place
                // while the interaction is open.
                npcMoveController.Goto( npcMoveController.transform.position,0 );
            }
            else
            {
                pContactNpc = null;
            }  
        }
    }

    private void SetInstanceFlag(cnEvent myevent)
    {
        bInsMap = (bool)myevent[0];
        if( myevent.GetCount() > 1 )
        {
            iInsMapNum = (int)myevent[1];
        }
        else
        {
            iInsMapNum = 0;
        }
    }
    
    /// <summary>
    /// Applies the HP from the result, then writes this transform back into slot 0 so the code that
    /// sent the event can read the avatar's transform after dispatch.
    /// </summary>
    private void ReceiveAttackResult( cnEvent myevent )
    {
        sAttackResult value = (sAttackResult)myevent[0];
        SetHP(value.iHP);
		myevent[0] = this.transform;
    }
    
    /// <summary>
    /// Applies a value set by a GM. Types 1 to 7 map to HP, weapon battery, nano battery, fusion
    /// matter, taros, run speed and jump height, and any other type is ignored.
    /// </summary>
    private void ReceiveSetPCValue( cnEvent myevent )
    {
        sP_FE2CL_GM_REP_PC_SET_VALUE data = (sP_FE2CL_GM_REP_PC_SET_VALUE)myevent[0];

        switch (data.iSetValueType)
        {
            case 1:
                SetHP(data.iSetValue);
                break;
            case 2:
                iBatteryWpn = data.iSetValue;
                break;
            case 3:
                iBatteryNano = data.iSetValue;
                break;
            case 4:
                iFusionMatter = data.iSetValue;
                break;
            case 5:
                iTaros = data.iSetValue;
                break;
            case 6:
                avatarstatus.CurAttrib.iRunSpeed = data.iSetValue;
                break;
            case 7:
                // Jump height is stored scaled by 100, so a value of 5 becomes 500.
                avatarstatus.CurAttrib.iJumpHeight = data.iSetValue * 100;
                break;


            default:
                break;
        }
    }
    
    /// <summary>
    /// Turns a confirmed rocket shot into a warhead for cnWarHeadContainer. A shot with skill 0
    /// spends weapon battery, and any other skill spends nano stamina. When the server says the
    /// nano was deactivated, the nano is cleared and attributes are recomputed.
    /// </summary>
    private void ReceiveRocketFire(cnEvent myevent)
    {
		sP_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC pkt = (sP_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC)myevent[0];
		sWarheadInfo warhead = new sWarheadInfo();

        // Computed before the battery is overwritten below, so the boost reflects the battery as
        // it was before this shot.
        warhead.bWpnBoost = iBatteryWpn > 0;
		if( pkt.iSkillID == 0 )
		{
			iBatteryWpn = pkt.iBatteryW;
		}
		else
		{
			container.SetCurrentStamina( pkt.iNanoStamina );
        }

		// Deactivation puts the container in the no-nano state (ID -1) and drops the nano's
		// bonuses from the attributes.
		if( pkt.bNanoDeactive != 0 )
		{
			avatarstatus.iCurActiveNanoSlot = -1;
			sNanoInfo nanoInfo = new sNanoInfo();
			nanoInfo.iNanoID = -1;
			container.AddNano( nanoInfo );
			
			UpdateAttrib( null );
		}
		
		warhead.iSkillID = pkt.iSkillID;
		warhead.iType= pkt.Bullet.iID;
		warhead.iID = pkt.iBulletID;
		
		warhead.bUpdate = true;
			
		// A plain weapon shot starts at the "Gtag01" child when one exists and flattens the target
		// to that height. Without that child, it keeps the server start position. A skill shot
		// starts 0.8 units above the avatar's origin instead.
		if(warhead.iSkillID == 0)
		{
            CoordUtil.ServerToClient(ref pkt.iX, ref pkt.iY, ref pkt.iZ, ref warhead.kStartPos);
            Transform tr = AvatarUtil.FindObjectByName(transform, "Gtag01");

            CoordUtil.ServerToClient(ref pkt.iToX, ref pkt.iToY, ref pkt.iToZ, ref warhead.kToPos);
		    if(tr)
		    {
			    warhead.kStartPos = tr.position;
			    warhead.kToPos.y = warhead.kStartPos.y;
            }
		}
		else
		{
			warhead.kStartPos = transform.position;
			warhead.kStartPos.y += 0.8f;
            CoordUtil.ServerToClient(ref pkt.iToX, ref pkt.iToY, ref pkt.iToZ, ref warhead.kToPos);
        }
		
		// False marks the warhead as the local player's own.
		warhead.bOther = false;
		
		cnWarHeadContainer whc = GetComponent( typeof( cnWarHeadContainer ) ) as cnWarHeadContainer;
		whc.AddWarHead( warhead );

    }

    /// <summary>
    /// Same battery, stamina and deactivation steps as ReceiveRocketFire. Every grenade starts 0.8
    /// units above the avatar, and only the server target is converted.
    /// </summary>
    private void ReceiveGrenadeFire(cnEvent myevent)
    {
		sP_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC pkt = (sP_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC)myevent[0];
		sWarheadInfo warhead = new sWarheadInfo();
		
		warhead.bWpnBoost = (iBatteryWpn>0);
		if( pkt.iSkillID == 0 )
		{
			iBatteryWpn = pkt.iBatteryW;
		}
		else
		{
			container.SetCurrentStamina( pkt.iNanoStamina );
		}
		
		if( pkt.bNanoDeactive != 0 )
		{
			avatarstatus.iCurActiveNanoSlot = -1;
			sNanoInfo nanoInfo = new sNanoInfo();
			nanoInfo.iNanoID = -1;
			container.AddNano( nanoInfo );
			
			UpdateAttrib( null );
		}
		
		warhead.iSkillID = pkt.iSkillID;
		warhead.iType= pkt.Bullet.iID;
		warhead.iID = pkt.iBulletID;
		
		warhead.bUpdate = true;
            	
		CoordUtil.ServerToClient(ref pkt.iToX, ref pkt.iToY, ref pkt.iToZ, ref warhead.kToPos);
		
		warhead.kStartPos = transform.position;	
		warhead.kStartPos.y += 0.8f;
		
		warhead.bOther = false;
		
		cnWarHeadContainer whc = GetComponent( typeof( cnWarHeadContainer ) ) as cnWarHeadContainer;
		whc.AddWarHead( warhead );

    }

    private void ReceiveCurrentHP(cnEvent myevent)
    {
        SetHP((int)myevent[0]);
    }
    
    private void ReceiveCurrentTaros(cnEvent myevent)
	{
        iTaros = (int)myevent[0];
	}
	
	/// <summary>
	/// Collision state is reset before the teleport so it is not carried over to the new position.
	/// </summary>
	private void SetPosition(cnEvent myevent)
	{
		movecontroller.ResetCollisionVariables();

		Vector3 value = (Vector3)myevent[0];

        // warp portal...
        transform.position = value;
	}
	
	/// <summary>
	/// Stores HP and refreshes the name plate. At zero or below, outside Launcher mode, it switches
	/// to Resurrect mode, plays the death animation, tells the current nano "Sad" and ends combat
	/// with the server. This runs on every call with HP at or below zero, not only when HP first
	/// reaches zero.
	/// </summary>
	public void SetHP( int iHP )
	{
        status.iCurHP = iHP;
		printName.SetHP(status.iCurHP);
		
		if( status.iCurHP <= 0 )
        {
            if (GameFrame.myGameFrame.IsGameMode(eGameMode.Launcher))
            {
                return;
            }

            cnFirstUseSysManager.CheckCondition(29);

			// The current mode is read before Resurrect is created, because it is then handed to
			// the Resurrect mode in slot 1.
			cnEvent e = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE );
			cnEvent.SendEvent( e );
			int curMode = (int)e[0];

            e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
            e[0] = (int)eGameMode.Resurrect;
            cnEvent.SendEvent(e);
			
			e = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0 );
			e[0] = (int)eGameMode.Resurrect;
			e[1] = curMode;
			cnEvent.SendEvent( e );
			
			ani.AvatarDead();
            if (container.m_pCurNano)
            {            
                container.m_pCurNano.SendMessage("Sad", SendMessageOptions.DontRequireReceiver);
            }

			// The combat-end packet goes out only while the combat condition is set, and the
			// condition is cleared first.
			if( GameCondition.IsEventCondition( eCondition.eC_Combat ) )
			{
				GameCondition.SetGameCondition( eCondition.eC_Combat, false );
				sP_CL2FE_REQ_PC_COMBAT_END pkt = new sP_CL2FE_REQ_PC_COMBAT_END();
				pkt.iPC_ID = status.iID;
				cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_COMBAT_END)),(int)csDefines.P_CL2FE_REQ_PC_COMBAT_END, pkt );
			}

		}
	}
	
    /// <summary>
    /// Rebuilds attributes from the base stats, then adds power, accuracy, protection and dodge for
    /// each slot with a nano ID above 0. The defense rating grows by protection plus dodge. The
    /// same loop sets each slot's special cooldown from its skill, scaled by 0.1 (50 becomes 5.0).
    /// After that it sets the fusion-matter cap for the current level, re-equips items and updates
    /// the animation speed.
    /// </summary>
    public void UpdateAttrib( cnEvent myevent )
    {
		avatarstatus.UpdateAttribute();

		for( uint i = 0; i < 3; i++ )
		{
            NanoElement nanoElement;
            if (iNanoSlot[i] > 0)
            {
                nanoElement = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, 0, iNanoSlot[i]);//skip nanoid 0
                avatarstatus.CurAttrib.iPower += nanoElement.m_iPower;
                avatarstatus.CurAttrib.iAccuracy += nanoElement.m_iAccuracy;
                avatarstatus.CurAttrib.iProtection += nanoElement.m_iProtection;
                avatarstatus.CurAttrib.iDodge += nanoElement.m_iDodge;
                avatarstatus.CurAttrib.iDefenseRat = avatarstatus.CurAttrib.iDefenseRat + nanoElement.m_iProtection + nanoElement.m_iDodge;

                // Only IDs inside the bank's defined size have a bank entry to read a skill from;
                // any other ID is logged and gets no cooldown.
                if (iNanoSlot[i] < csDefines.SIZEOF_NANO_BANK_SLOT && iNanoSlot[i] >= 0)
                {
                    SkillElement skilltable = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, aNanoBank[iNanoSlot[i]].iSkillID);
                    // Slot index 0, 1 or 2 selects which of the three nano special cooldowns
                    // receives the maximum.
                    if (i == 0)
                    {
                        GameCondition.SetCoolTimeMax((int)eCoolTime.eCoolTime_NanoSpecial_1, skilltable.m_iCoolTime * 0.1f);
                    }
                    if (i == 1)
                    {
                        GameCondition.SetCoolTimeMax((int)eCoolTime.eCoolTime_NanoSpecial_2, skilltable.m_iCoolTime * 0.1f);
                    }
                    if (i == 2)
                    {
                        GameCondition.SetCoolTimeMax((int)eCoolTime.eCoolTime_NanoSpecial_3, skilltable.m_iCoolTime * 0.1f);
                    }
                }
                else
                {
                    Logger.Log("UpdateAttrib Failed, Nanoslot: " + iNanoSlot[i]);
                }
            }
		}

        // Row type 1 of the avatar table at the current level supplies the fusion matter needed to
        // create a nano.
        AvatarGrowElement ate = (AvatarGrowElement)TableContainer.GetTableData((int)TableContainer.TableObject.AvatarTable, 1, status.iLevel);
        iMaxFusionMatter = ate.m_iReqBlob_NanoCreate;

		cnAvatarAttack aa = (cnAvatarAttack)GetComponent( typeof( cnAvatarAttack ) );
		aa.EquipItems();
		ani.ChangeAniSpeed();
    }

    /// <summary>
    /// Rejects out-of-range slots before writing, stores the equipped nano ID, clears the active
    /// nano only when bNanoDeactive is exactly 1, and then recomputes attributes.
    /// </summary>
    private void ReceiveNanoEquip(cnEvent myevent)
    {
        sP_FE2CL_REP_NANO_EQUIP_SUCC pkt = (sP_FE2CL_REP_NANO_EQUIP_SUCC)myevent[0];
        if (!IsNanoSlotIndex(pkt.iNanoSlotNum))
        {
            Logger.LogError("Nano Equip: invalid slot " + pkt.iNanoSlotNum);
            return;
        }
        iNanoSlot[pkt.iNanoSlotNum] = pkt.iNanoID;
        Logger.Log("iNanoSlot[" + pkt.iNanoSlotNum + "] = " + iNanoSlot[pkt.iNanoSlotNum]);
        if (pkt.bNanoDeactive == 1)
        {
            avatarstatus.iCurActiveNanoSlot = -1;
            sNanoInfo nanoInfo = new sNanoInfo();
            nanoInfo.iNanoID = -1;
            container.AddNano(nanoInfo);
            Logger.Log("Nano Equip: " + nanoInfo.iNanoID + " " + nanoInfo.iNanoSkillID + " " + nanoInfo.iNanoStamina);
        }
        UpdateAttrib(myevent);
    }
    
    /// <summary>
    /// Stores the weapon battery left after the attack, then puts this transform in slot 0 for the
    /// code that sent the event.
    /// </summary>
    private void ReceiveAttackSucc(cnEvent myevent)
    {
    	sP_FE2CL_PC_ATTACK_NPCs_SUCC value = (sP_FE2CL_PC_ATTACK_NPCs_SUCC)myevent[0];

		iBatteryWpn = value.iBatteryW;
		
		myevent[0] = this.transform;
    }
    
    /// <summary>
    /// Empties the slot by writing 0, clears the active nano when the server asks for it, and
    /// recomputes attributes.
    /// </summary>
    private void ReceiveNanoUnEquip(cnEvent myevent)
    {
        sP_FE2CL_REP_NANO_UNEQUIP_SUCC pkt = (sP_FE2CL_REP_NANO_UNEQUIP_SUCC)myevent[0];
        if (!IsNanoSlotIndex(pkt.iNanoSlotNum))
        {
            Logger.LogError("Nano UnEquip: invalid slot " + pkt.iNanoSlotNum);
            return;
        }
        iNanoSlot[pkt.iNanoSlotNum] = 0;
        if (pkt.bNanoDeactive != 0)
        {
            avatarstatus.iCurActiveNanoSlot = -1;
            sNanoInfo nanoInfo = new sNanoInfo();
            nanoInfo.iNanoID = -1;
            container.AddNano(nanoInfo);
        }

        UpdateAttrib(myevent);
    }
	
	/// <summary>
	/// A negative slot number means no active nano, so the container receives ID -1. For a valid
	/// slot, the nano ID in that slot is activated, with skill and stamina read from the bank. An
	/// empty slot gives ID 0, which reads bank entry 0 and leaves the passive flag unchanged.
	/// </summary>
	private void ReceiveNanoActive( cnEvent myevent )
	{
		Logger.Log( "ReceiveNanoActive" );
    	int skillID = 0;
        
    	sP_FE2CL_REP_NANO_ACTIVE_SUCC value = (sP_FE2CL_REP_NANO_ACTIVE_SUCC)myevent[0];

		// Only the upper bound is rejected here, because a negative slot is a legal request to
		// deactivate.
		if( value.iActiveNanoSlotNum >= iNanoSlot.Length )
		{
			Logger.LogError( "Nano Active: invalid slot " + value.iActiveNanoSlotNum );
			return;
		}

		if( value.iActiveNanoSlotNum <  0 )
        {
            skillID = -1;
            avatarstatus.iCurActiveNanoSlot = value.iActiveNanoSlotNum;
        }
        else
		{
            avatarstatus.iCurActiveNanoSlot = value.iActiveNanoSlotNum;
			// Despite the name skillID, this is the nano ID in the chosen slot, and it indexes
			// aNanoBank below.
			skillID = iNanoSlot[value.iActiveNanoSlotNum];

			UpdateAttrib( myevent );
        }
         
        sNanoInfo nanoInfo = new sNanoInfo();
		nanoInfo.iNanoID = skillID;
		
		if( skillID >= 0 && IsNanoBankIndex( skillID ) )
  		{
			nanoInfo.iNanoSkillID = aNanoBank[nanoInfo.iNanoID].iSkillID;
			nanoInfo.iNanoStamina = aNanoBank[nanoInfo.iNanoID].iStamina;
		}

		container.AddNano( nanoInfo );


        // Only a real nano (ID above 0) updates the passive state: a time buff in eCSTB___Add
        // turns it on, and None turns it off.
        if (nanoInfo.iNanoID > 0)
        {
            if (value.eCSTB___Add == eCharStatusTimeBuffID.eCSTB_None)
            {
                
                container.SetPassiveSkill(false);

            }
           else
            {
                container.SetPassiveSkill( true );
            }


        }

	}
	
	
	/// <summary>
	/// The nano battery is stored before the ID is checked, so a bad nano ID still updates the
	/// battery.
	/// </summary>
	private void ReceiveNanoStaminaChange(cnEvent myevent)
	{
		sP_FE2CL_REP_CHARGE_NANO_STAMINA value = (sP_FE2CL_REP_CHARGE_NANO_STAMINA)myevent[0];
		
		iBatteryNano = value.iBatteryN;
		if( !IsNanoBankIndex( value.iNanoID ) )
		{
			Logger.LogError( "Nano Stamina: invalid nano " + value.iNanoID );
			return;
		}
		aNanoBank[value.iNanoID].iStamina = value.iNanoStamina;
		SoundUtil.Playsound("Nano_Potion");

		container.SetCurrentStamina( value.iNanoID, value.iNanoStamina );
	}
	
	
	
	/// <summary>
	/// Handles respawn. It clears the phoenix flag, loads the area at the new position before
	/// moving there, restores the active slot and the equipped nanos' stamina, and refreshes HP.
	/// </summary>
	private void ReceiveRegenSucc( cnEvent myevent )
	{
        sP_FE2CL_REP_PC_REGEN_SUCC pkt = (sP_FE2CL_REP_PC_REGEN_SUCC)myevent[0];
        bPhoenixSkill = false;
        Vector3 pos = new Vector3();
        CoordUtil.ServerToClient(ref pkt.PCRegenData.iX, ref pkt.PCRegenData.iY, ref pkt.PCRegenData.iZ, ref pos);

        JalvelorLoader.LoadPosition(pos);
        transform.position = pos;
        avatarstatus.iCurActiveNanoSlot = pkt.PCRegenData.iActiveNanoSlotNum;//current nano slot
        // -1 from the server means no active nano, so the container is cleared the same way as on
        // deactivation.
        if (pkt.PCRegenData.iActiveNanoSlotNum == -1)//no nano
        {
            sNanoInfo nanoInfo = new sNanoInfo();
            nanoInfo.iNanoID = -1;
            container.AddNano(nanoInfo);
        }
        // Regen entry i belongs to equipped slot i, and slots whose nano ID is outside the bank
        // are skipped.
        for (int i = 0; i < 3 && i < pkt.PCRegenData.Nanos.Length; i++)
        {
            if (IsNanoBankIndex(iNanoSlot[i]))
            {
                aNanoBank[iNanoSlot[i]].iStamina = pkt.PCRegenData.Nanos[i].iStamina;
            }
        }

        if (container.m_pCurNano)
        {
            container.m_pCurNano.SendMessage("Happy", SendMessageOptions.DontRequireReceiver);
        }

        // HP is written directly rather than through SetHP, so neither the name plate nor the
        // death handling runs here.
        status.iCurHP = pkt.PCRegenData.iHP;
        movecontroller.Jump(0);

        // The fusion matter from the packet is applied only when the death penalty is in use.
        if (localized.deadPenalty == eDeathPenalty.eUse)
        {
            iFusionMatter = pkt.iFusionMatter;
        }
	}
	
    private void ReceivePcTick(cnEvent myevent )
    {
        sP_FE2CL_REP_PC_TICK playertick = (sP_FE2CL_REP_PC_TICK)myevent[0];

        PCTick(playertick);
    }
    
    /// <summary>
    /// Applies a periodic server tick: HP through SetHP, the nano battery, and each equipped nano's
    /// stamina. An active nano whose stamina reached 0 is switched off, and this path sends nano ID
    /// 0 to the container, not -1.
    /// </summary>
    public void PCTick(sP_FE2CL_REP_PC_TICK tick)
    {
        SetHP(tick.iHP);
        iBatteryNano  = tick.iBatteryN;

        for (int i = 0; i < 3 && i < tick.aNano.Length; i++)
        {
            if (IsNanoBankIndex(iNanoSlot[i]))
            {
                aNanoBank[iNanoSlot[i]].iStamina = tick.aNano[i].iStamina;
            }
        }
        // Tick entries are indexed by equipped slot, so the active slot picks its own stamina from
        // the tick.
        if( avatarstatus.iCurActiveNanoSlot >= 0 && avatarstatus.iCurActiveNanoSlot < tick.aNano.Length )
        {
            if( tick.aNano[avatarstatus.iCurActiveNanoSlot].iStamina > 0 )
            {
            	container.SetCurrentStamina( tick.aNano[avatarstatus.iCurActiveNanoSlot].iStamina );
            }
            else
            {
            	avatarstatus.iCurActiveNanoSlot = -1;
				sNanoInfo nanoInfo = new sNanoInfo();
				nanoInfo.iNanoID = 0;
				container.AddNano( nanoInfo );
            }
        }
    }
	
	/// <summary>
	/// Asks the server to toggle the switch identified by the trigger's serverId.
	/// </summary>
	private void SwitchOn( EpTrigger trigger )
	{
		sP_CL2FE_REQ_IM_CHANGE_SWITCH_STATUS pkt = new sP_CL2FE_REQ_IM_CHANGE_SWITCH_STATUS();
		pkt.iSwitchLID = trigger.serverId;

		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_IM_CHANGE_SWITCH_STATUS)),(int)csDefines.P_CL2FE_REQ_IM_CHANGE_SWITCH_STATUS, pkt );
	}
	
	/// <summary>
	/// A zipline hands control to the move controller. A launcher creates Launcher mode and then
	/// sends it Init with the trigger, which must be an EpLauncherTrigger or the cast throws. Other
	/// trigger types do nothing.
	/// </summary>
	public void UseEp(EpTrigger trigger)
	{
		switch( trigger.triggerType )
		{
		case EpTrigger.TriggerType.Zipline:
			movecontroller.StartEP( trigger );
		break;
		case EpTrigger.TriggerType.Launcher:
			cnEvent gmEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			cnEvent.SendEvent( gmEvent, (int)eGameMode.Launcher );

			gmEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnLauncher.FuncType.Init);
			cnEvent.SendEvent( gmEvent, (EpLauncherTrigger)trigger );
		break;
		}
	}
    
	/// <summary>
	/// Seeds all state from the load packet. Attributes are recomputed only after the nano slots
	/// and HP are set, because UpdateAttrib reads iNanoSlot and status.
	/// </summary>
	public void SetLoadData(sPCLoadData2CL data)
	{
		avatarstatus.SetLoadData( data );


		
		iTaros = data.iCandy;
		iFusionMatter = data.iFusionMatter;
        iBatteryWpn = data.iBatteryW;
        iBatteryNano = data.iBatteryN;

      	iChangeGuideCount = data.iMentorCount;
      	iGuide = data.iMentor;
      	
      	iWarpLocationFlag = data.iWarpLocationFlag;
      	iUserLevel = data.iUserLevel;
    	
    	// The old fatigue values are compared before they are overwritten below. Moving to level 2
    	// from any other level, including the initial 0, shows the first warning, and a fatigue
    	// value that drops from positive to 0 shows the second.
    	if( iFatigureLevel != data.iFatigue_Level && data.iFatigue_Level == 2 )
    	{
    		cnGUINanocom.SendMessageBox( gameObject, 730, "Warning: your NanoCom is low on energy. You will begin to collect less Fusion Matter and fewer Taros. Take d break from playing to recharge your NanoCom.", (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", null );
 
    	}
    	
    	if( iFatigureValue > 0 && data.iFatigue == 0)
    	{
    		cnGUINanocom.SendMessageBox( gameObject, 730, "Warning: your NanoCom is about to lose its charge. You will no longer be able to collect Fusion Matter and Taros. Take abreak from playing to recharge your NanoCom.", (int)cnNanoMessage.NanoComType.eBtn_OK, null, "", "", null );

		}
    	
    	iFatigureLevel = data.iFatigue_Level;
    	iFatigureValue = data.iFatigue;
    	
    	iFirstUseFlag1 = data.iFirstUseFlag1;
    	iFirstUseFlag2 = data.iFirstUseFlag2;
    	
        // The first-use flags are mirrored into the static fields of cnFirstUseSysManager.
        cnFirstUseSysManager.iFirstUseFlag1 = iFirstUseFlag1;
        cnFirstUseSysManager.iFirstUseFlag2 = iFirstUseFlag2;

        for (long i = 0; i < 2; i++)
        {
            aWyvernLocationFlag[i] = data.aWyvernLocationFlag[i];

        }

       

        // Fills exactly three slots from the packet, matching iNanoSlot's size.
        for( long i = 0; i < 3; i++ )
        {
            iNanoSlot[i] = data.aNanoSlots[i];
            Logger.Log("iNanoSlot[" + i + "] = " + iNanoSlot[i]);
        }
        
        
        Status tempCA = GetComponent( typeof( Status ) ) as Status;
        
        tempCA.iSkillconditionBitFlag = data.iConditionBitFlag;
        

        SetHP(data.iHP);
        
        UpdateAttrib( null );
		attack.ChangeWpn();
		
		// When a "shadow" child exists, its ActorShadowCaster is given attack.CheckHit as its
		// hit-check callback.
		Transform tr = transform.Find( "shadow" );
		ActorShadowCaster asc = null;
		
		if( tr != null )
		{
			asc = transform.Find( "shadow" ).GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster;
			if( asc )
			{
				asc.overhit = new ActorShadowCaster.CheckOverHit( attack.CheckHit );
			}
			
		}
		
    }



    /// <summary>
    /// Runs only once the game frame is ready. Nano keys are read only when input is allowed, no
    /// system popup is open, the avatar is alive, not stunned or asleep, not in a special move, and
    /// not locked by the tutorial. Area checks run every frame anyway.
    /// </summary>
    private void Update()
    {
        if (!GameFrame.IsReadyForPlay())
        {
            return;
        }

        int nanoID = 0;

		if( bInputEnable == true &&  cnSystemMessageManager.IsSysPopUp()== false && status.iCurHP > 0 && 
			status.iTimeBuffCondition!= (int)eBuffCondition.Stun &&
			status.iTimeBuffCondition!= (int)eBuffCondition.Sleep && 
            movecontroller.MoveTYPE == cnAvatarStatus.MoveType.None && 
            cntutorialscript.IsLock(cntutorialscript.eLock.NanoActive) == false)
        {	
        	// Holding the macro-chat key, when macro chat is in use, suppresses all three summon
        	// keys.
        	bool bMacroChat = localized.MacroChat == eMacroChat.eUse && Input.GetKey( localized.MacroChatKey ) == true;

            if( bMacroChat == false )
            {
                // The keys map to nanoID 1 to 3, which is slot index plus one, with 0 meaning no
                // request. A later key in the same frame overrides an earlier one, and being on a
                // vehicle cancels the request with a failure sound.
                if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.SUMNANO0) == true)
                {
                    nanoID = 1;
                    if(ani.iVehicle > 0)
                    {
                    	nanoID = 0;
                    	SoundUtil.Playsound("Nano_FailSummon");
                    }
                }
                
                
                if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.SUMNANO1) == true)
                {
                    nanoID = 2;
                    if(ani.iVehicle > 0)
                    {
                    	nanoID = 0;
                    	SoundUtil.Playsound("Nano_FailSummon");
                    }
                }
                
                if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.SUMNANO2) == true)
                {
                    nanoID = 3;
                    if(ani.iVehicle > 0)
                    {
                    	nanoID = 0;
                    	SoundUtil.Playsound("Nano_FailSummon");
                    }
                }
            }
        }

        // poison room damage
        byte attributes = MapAttributeTable.GetAttributes(transform.position);
        // In the map attribute byte, bit value 8 marks damage and bit value 16 marks healing, but
        // only when the whole byte is below 64. Either one applies only near the ground (in water,
        // or less than 0.5 units from the map height) and when not on a vehicle.
        bool damageArea = false;
        bool healArea = false;
        
        float height = MapAttributeTable.GetHeight(transform.position);
        
        bool nearGround = ani.bWater || Mathf.Abs(transform.position.y - height) < 0.5f;
        
        if( ((attributes & 8) != 0) && (attributes < 64) )
        {
			if( nearGround )
				damageArea = (ani.iVehicle==0);
        }
        
        if( ((attributes & 16) != 0) && (attributes < 64) )
        {
			if( nearGround )
				healArea = (ani.iVehicle==0);
        }
        
        // Both calls run every frame, so leaving an area also sends an off packet.
        EnterHealArea(healArea);
        EnterPoisonArea(damageArea);
		
        // A request is ignored while the nano-change cooldown runs. Pressing a slot other than the
        // active one requests that slot, and pressing the active slot requests deactivation with
        // slot -1.
        if( nanoID > 0 && GameCondition.IsCoolTime( (int)eCoolTime.eCoolTime_NanoChange ) == false )
        {
        	bool bActive;
            sP_CL2FE_REQ_NANO_ACTIVE pkt = new sP_CL2FE_REQ_NANO_ACTIVE();
        	bActive = false;
            if( avatarstatus.iCurActiveNanoSlot != nanoID - 1 )
            {	
            	pkt.iNanoSlotNum = (short)(nanoID - 1);
				// An empty slot (nano ID 0) sends nothing and plays no sound.
				if( iNanoSlot[pkt.iNanoSlotNum] > 0 )
				{
					

					int iNanoID = iNanoSlot[pkt.iNanoSlotNum];
					int iBattery = 0;
					int iStamina = aNanoBank[iNanoID].iStamina;
					
					NanoElement nanoElement;
		            nanoElement = (NanoElement)TableContainer.GetTableData((int)TableContainer.TableObject.NanoTable, 0, iNanoID);
		            iBattery = nanoElement.m_iNanoBattery1;
					
					
					// Stamina must be more than 20% of the nano's battery. With a battery of 100,
					// stamina 30 gives 0.3 and is sent, while stamina 20 gives exactly 0.2 and
					// fails with a sound.
					if( iBattery > 0 && ( (float)iStamina / (float)iBattery ) > 0.2f )
					{
						bActive = true;
					}
					else
					{
						SoundUtil.PlayUISoundAtPoint("ui sound/Nano_FailSummon.wav", Camera.main.transform.position + Camera.main.transform.forward, "SFXSound", false, cnOption.soundOption.GetSFXVolume()*.7f );
					}
				}
              
            }
            else
            {
                pkt.iNanoSlotNum = -1;
                // Deactivation is sent only when a nano is actually active.
                if( avatarstatus.iCurActiveNanoSlot >= 0  )
                {
                	bActive = true;
                	Logger.Log("nano deactive");
                }
            }

            // The cooldown starts only when a packet is actually sent.
            if( bActive )
            {
				cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_ACTIVE)),(int)csDefines.P_CL2FE_REQ_NANO_ACTIVE, pkt );
				
				GameCondition.SetUpdateCoolTime( (int)eCoolTime.eCoolTime_NanoChange );
			}
		}
		
        // Fails the race once the elapsed time exceeds the limit. With a start at 100 and a limit
        // of 60, this happens from time 160 onward. Nothing in this method clears bRingRace, so
        // the check repeats every frame while it holds.
        if (bRingRace && fRaceLimitTime < (Time.time - fStartTime) && bInputEnable)
        {
        	cnEvent len = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE );
        	cnEvent.SendEvent(len);
        	int curMode = (int)len[0];

            // Returns unless the current mode is RaceMode or the reply carries more than one
            // entry.
            if (curMode != (int)eGameMode.RaceMode && len.GetCount() <= 1)
            {
                return;
            }
            
			cnEvent e = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE );
			e[0] = (int)eGameMode.RaceMode;
			cnEvent.SendEvent( e );
			
			// Sends FailEcom to RaceMode; slot 2 is set to null.
			e = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0 );
			e[0] = (int)eGameMode.RaceMode;
			e[1] = cnRaceMode.Type.FailEcom;
			e[2] = null;
			cnEvent.SendEvent( e );
			
		}


    }

	/// <summary>
	/// Sends a packet only when the flag changes, and at most once per m_fMinimumCheckTimer. A
	/// change that arrives too soon is not lost: the flags still differ, so it is retried on a
	/// later frame.
	/// </summary>
	void EnterPoisonArea(bool bFlag)
	{
		if( bFlag != bPoisionArea && (Time.time - m_fPoisionTimer) > m_fMinimumCheckTimer )
		{
			m_fPoisionTimer = Time.time;
			sP_CL2FE_DOT_DAMAGE_ONOFF pkt = new sP_CL2FE_DOT_DAMAGE_ONOFF();
			bPoisionArea = bFlag;
			if( bPoisionArea )
                pkt.iFlag = 1;
			else
                pkt.iFlag = 0;
			
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_DOT_DAMAGE_ONOFF)),(int)csDefines.P_CL2FE_DOT_DAMAGE_ONOFF, pkt );
		}
	}
	
	/// <summary>
	/// Same change-only, throttled toggle as EnterPoisonArea, using its own timer and flag.
	/// </summary>
	void EnterHealArea(bool bFlag)
	{
		if( bFlag != bHealArea  && (Time.time - m_fHealTimer) > m_fMinimumCheckTimer )
		{
			m_fHealTimer = Time.time;
			sP_CL2FE_DOT_HEAL_ONOFF pkt = new sP_CL2FE_DOT_HEAL_ONOFF();
			bHealArea = bFlag;
			if( bHealArea )
                pkt.iFlag = 1;
			else
                pkt.iFlag = 0;
			
			cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_DOT_HEAL_ONOFF)),(int)csDefines.P_CL2FE_DOT_HEAL_ONOFF, pkt );
		}
	}
	
	/// <summary>
	/// Slot 0 is the equipment slot and slot 1 is the item. Attributes are recomputed after every
	/// equip, and slot 0 also refreshes the weapon animation and attack.
	/// </summary>
	private void EquipItem( cnEvent myevent )
	{
		cnAvatarStatus carstatus = GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus;

		

		if( carstatus != null )
		{
			carstatus.EquipItem( (int)myevent[0], (sItemBase)myevent[1] );
		}


		UpdateAttrib( null );

		if( (int)myevent[0] == 0 )
		{
			if( ani ){
			    ani.ChangeWpn( 0 );
			}
			attack.ChangeWpn();
		}
	}
	
	/// <summary>
	/// Slot 0 carries the contact NPC's transform in and is replaced by the result: -1 when no
	/// table entry matches, 0 when the location is already unlocked, and otherwise the location ID
	/// still to unlock. When several entries match, the last one wins.
	/// </summary>
	private void ReceiveCheckTranspotation( cnEvent myevent )// for current location in Roadmap 
	{
		Transform tr = (Transform) myevent[0];//contact npc transform
		if( tr == null )
			return;
		
		TransportationTableScript tts = (TransportationTableScript)TableContainer.GetTable( (int)TableContainer.TableObject.TransportationTable );

		myevent[0] = -1;		

		NpcMoveController npcMoveController = tr.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
		

        // NPCs of type Transport2 are checked against the broomstick table and the wyvern masks,
        // and every other NPC against the warp table and iWarpLocationFlag.
        if (npcMoveController.pTable.m_iNpcType == (int)ePCShapeType.Transport2)
        {
            foreach (TransportLocationElement tle in tts.m_pBroomstickLocation)
            {
                if (tle.m_iNPCID == npcMoveController.pTable.m_iNpcNumber)
                {
                    // IDs above 63 use word 1 at bit ID-64, so 70 checks bit 6. IDs 1 to 63 use
                    // word 0 at bit ID-1, so 5 checks bit 4. ID 0 leaves the result unchanged.
                    if (tle.m_iLocationID != 0 && tle.m_iLocationID > 63)
                    {
                        if ((aWyvernLocationFlag[1] & (1L << (tle.m_iLocationID - 64))) != 0)
                        {
                            myevent[0] = 0;
                        }
                        else
                        {
                            myevent[0] = tle.m_iLocationID;
                        }
                    }
                    else if (tle.m_iLocationID != 0)
                    {
                        if ((aWyvernLocationFlag[0] & 1L << (tle.m_iLocationID - 1)) != 0)
                        {
                            myevent[0] = 0;
                        }
                        else
                        {
                            myevent[0] = tle.m_iLocationID;
                        }
                    }


                }
            }
		}
        else
        {
            foreach (TransportLocationElement tle in tts.m_pTransportationWarpLocation)
            {
                if (tle.m_iNPCID == npcMoveController.pTable.m_iNpcNumber)
                {
                    if (tle.m_iLocationID != 0)
                    {
                        // Warp location N is bit N-1 of iWarpLocationFlag, so location 3 tests the
                        // mask 4.
                        if ((iWarpLocationFlag & 1 << (tle.m_iLocationID - 1)) != 0)
                        {
                            myevent[0] = 0;
                        }
                        else
                        {
                            myevent[0] = tle.m_iLocationID;
                        }
                    }
                }
            }
		}

	}
	
	/// <summary>
	/// Fusion matter is applied before the nano ID is checked. The created nano then replaces its
	/// bank entry by ID, and the avatar level is updated.
	/// </summary>
	private void ReceiveNanoCreate(cnEvent myevent)
	{
		Logger.Log("ReceiveNanoCreate");
		sP_FE2CL_REP_PC_NANO_CREATE_SUCC pkt = (sP_FE2CL_REP_PC_NANO_CREATE_SUCC)myevent[0];

		iFusionMatter = pkt.iPC_FusionMatter;
		if( !IsNanoBankIndex( pkt.Nano.iID ) )
		{
			Logger.LogError( "Nano Create: invalid nano " + pkt.Nano.iID );
			return;
		}
		aNanoBank[pkt.Nano.iID] = pkt.Nano;

        Status tempStatus = GetComponent(typeof(Status)) as Status;
        tempStatus.iLevel = pkt.iPC_Level;

        // Without level expansion, the cap comes from the grow table. Level 0 counts as 1 and
        // levels are capped at 36, so 40 reads row 36; during the tutorial, row 1 is always used.
        // The table manager returns the row in e[0].
        if (localized.LevelExpansion == eLevelExpansion.eNone)
        {
            cnEvent e = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
            e[0] = TableContainer.TableObject.AvatarTable;
            e[1] = AvatarTableScript.Type.Grow;
            e[2] = Mathf.Min(36, (tempStatus.iLevel == 0) ? tempStatus.iLevel + 1 : tempStatus.iLevel);
            if (cntutorialscript.bTutorial)
            {
                e[2] = 1;
            }
            cnEvent.SendEvent(e);
            AvatarGrowElement ate = (AvatarGrowElement)e[0];
            iMaxFusionMatter = ate.m_iReqBlob_NanoCreate;

        }
	}
	
	/// <summary>
	/// Stores the nano's new skill, checks a first-use condition that depends on the skill's
	/// battery drain type, and then pushes the returned items into the user's slots.
	/// </summary>
	private void ReceiveNanoTune(cnEvent myevent)
	{
		Logger.Log("ReceiveNanoTune");
		sP_FE2CL_REP_NANO_TUNE_SUCC pkt = (sP_FE2CL_REP_NANO_TUNE_SUCC)myevent[0];

		iFusionMatter = pkt.iPC_FusionMatter;
		if( !IsNanoBankIndex( pkt.iNanoID ) )
		{
			Logger.LogError( "Nano Tune: invalid nano " + pkt.iNanoID );
			return;
		}
		aNanoBank[pkt.iNanoID].iSkillID = pkt.iSkillID;
        SkillElement skillTable = (SkillElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, 0, pkt.iSkillID);

        if (skillTable.m_iBatteryDrainType == (int)eSkillBatteryDrainType.eSBDT_Tick)
        {
            cnFirstUseSysManager.CheckCondition(14);
        }
        else if (skillTable.m_iBatteryDrainType == (int)eSkillBatteryDrainType.eSBDT_Use)
        {
            cnFirstUseSysManager.CheckCondition(94);
        }

		cnEvent e = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.SetEntity);
		e[0] = 1;
		e[1] = 0;
		// One event object is reused: slots 2 and 3 are overwritten for each of the 10 entries,
		// and entries with slot -1 are skipped.
		for( int i = 0; i < 10; i++ )
		{
			if( pkt.aiItemSlotNum[i] != -1 )
			{
				e[2] = pkt.aiItemSlotNum[i];
				e[3] = pkt.aItem[i];
				cnEvent.SendEvent(e);
			}
		}
		

	}
	
	/// <summary>
	/// Coroutine that fetches the account balance as XML. It waits for the request, then reads
	/// status/code. Only "SUCCESS" followed by an integer user/balance updates iCNPoints; a balance
	/// that does not parse is logged and leaves the old value.
	/// </summary>
	public IEnumerator UpdateCNPoints()
	{
		string url = CnLoginMode.strCashmallBaseUrl + "/transactions/user_balance/" + loginMode.GetTEGid() + ".xml?key=YOUR_API_KEY";
		
		
		WWW www = new WWW(url);
		yield return www;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		// With a null resolver, LoadXml does not fetch external resources that the document refers
		// to.
		doc.XmlResolver = null;
		doc.LoadXml(www.data);

		System.Xml.XmlNode root = doc.DocumentElement;
		System.Xml.XmlNode status = root.SelectSingleNode("status");
		System.Xml.XmlNode code = status.SelectSingleNode("code");
		
		if (code.InnerText == "SUCCESS")
		{
			System.Xml.XmlNode user = root.SelectSingleNode("user");
			System.Xml.XmlNode balance = user.SelectSingleNode("balance");
			int temp = 0;
			if (int.TryParse(balance.InnerText, out temp))
			{
				iCNPoints = temp;
			}
			else
			{
				Logger.Log("CN points could not be parse to integer.");
			}
		}
		
	}
}
