/*
 * Stands in for the game server while bVirtualServer is on. ReceivePacket switches on each client
 * request's packet type, builds the matching reply struct, serializes it into a csSocketData, and
 * posts it to the MainFrame manager as a RECEIVE_PACKET event, so the client handles it as a
 * server reply. Update runs two timed simulations once play is ready: a heal and stamina tick
 * every 5 seconds outside combat, and an infection damage tick every 2 seconds while the dot flag
 * is 1. ReceivePacket sets bCombatMode and iDotFlag, which Update reads. Many branches also post
 * numeric tutorial codes, and attack branches call SendReward when a target's HP reaches zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;

/// <summary>
/// 로컬 서버
/// 서버에 없는 기능은 여기에 구현.
/// </summary>
public class cnVirtualServer : MonoBehaviour {

	
	/// <summary>
	/// Master switch for both timed simulations in Update. SetVSvrFlag also sets it and restarts
	/// the heal timer at the same time.
	/// </summary>
	public bool					bVirtualServer			= false;
	/// <summary>
	/// Time.time of the last heal tick, or of Start or SetVSvrFlag. Update fires the next heal only
	/// when more than 5 seconds have passed since this value.
	/// </summary>
	private float				fTimer					= 0;
	/// <summary>
	/// Copied from the iFlag of a DOT_DAMAGE_ONOFF request. Only the value 1 enables the 2-second
	/// infection tick; any other value stops it.
	/// </summary>
	private int					iDotFlag				= 0;
	/// <summary>
	/// Reset when the dot flag arrives and after each dot tick, so ticks come about 2 seconds
	/// apart.
	/// </summary>
	private float				fDotTimer				= 0;
	/// <summary>
	/// Set by COMBAT_BEGIN and cleared by COMBAT_END. While it is true the heal tick is skipped and
	/// fTimer is not advanced, so the first frame after combat ends can heal at once if 5 seconds
	/// have passed.
	/// </summary>
	private bool				bCombatMode				= false;

	// 스타일 이펙트 상성 테이블
	private const float g_fStyleMod_Tie = 1.0f;				// 속성상 비김
	/// <summary>
	/// A defender win halves damage and an attacker win raises it by half. With the base damage of
	/// 200 used for NPC attacks, the result is 100, 200 or 300.
	/// </summary>
	private const float g_fStyleMod_WinDefender = 0.5f;		// 방어자 승
	private const float g_fStyleMod_WinAttacker = 1.5f;		// 공격자 승
	/// <summary>
	/// 4x4 table read by GetStyleEffect as [attackerStyle+1, defenderStyle+1], so valid styles run
	/// from -1 to 2. Row 0 is the attacker with style -1, used when the player has no active nano;
	/// it ties only against style -1 and loses to every other style. Example: attacker style 0
	/// against defender style 2 reads [1,3] = 1.5.
	/// </summary>
	private float[,] g_afStyleEffect = new float[,] {
		// 공격:none		체력:none, 질풍:방어승, 각성:방어승, 야성:방어승
		{ g_fStyleMod_Tie, g_fStyleMod_WinDefender, g_fStyleMod_WinDefender, g_fStyleMod_WinDefender },

		// 공격:체력		체력:공격승, 질풍:none, 각성:방어승, 야성:공격승
		{ g_fStyleMod_WinAttacker, g_fStyleMod_Tie, g_fStyleMod_WinDefender, g_fStyleMod_WinAttacker },

		// 공격:질풍		체력:공격승, 질풍:공격승, 각성:none, 야성:방어승
		{ g_fStyleMod_WinAttacker, g_fStyleMod_WinAttacker, g_fStyleMod_Tie, g_fStyleMod_WinDefender },

		// 공격:각성		체력:공격승, 질풍:방어승, 각성:공격승, 야성:none
		{ g_fStyleMod_WinAttacker, g_fStyleMod_WinDefender, g_fStyleMod_WinAttacker, g_fStyleMod_Tie }
	};

	/// <summary>
	/// Shifts both styles by one to turn -1..2 into row and column indices. A style outside that
	/// range raises IndexOutOfRangeException from the array access.
	/// </summary>
	private float GetStyleEffect(int iAttackerStyle, int pDefenderStyle)
	{
		// Example: player style -1 (no nano) against NPC style 1 reads [0,2] = 0.5.
		return g_afStyleEffect[iAttackerStyle+1, pDefenderStyle+1];
	}


	/// <summary>
	/// Sets the heal timer here, so the first heal tick comes at least 5 seconds after the
	/// component starts.
	/// </summary>
	void Start() {
		fTimer = Time.time;
	}

	/// <summary>
	/// Also restarts the heal timer, so turning the mode on never heals on the same frame. Dot
	/// state and combat state are left as they were.
	/// </summary>
	public void SetVSvrFlag( bool bFlag )
	{
		bVirtualServer = bFlag;
		// Timer 초기화.
		fTimer = Time.time;
		return;
	}

	/// <summary>
	/// Does nothing unless virtual mode is on and JalvelorLoader.IsReadyForPlay() returns true. The
	/// heal and dot blocks are independent and can both fire on the same frame.
	/// </summary>
	void Update() {
		// vs 모드로 게임 실행시.
		if ( bVirtualServer && JalvelorLoader.IsReadyForPlay() ) {
			// VS 힐 처리.
			if (Time.time - fTimer > 5.0f) {
				// Skipped during combat. fTimer is reset only when a heal is actually sent.
				if ( bCombatMode == false ) {

					// 자기 정보에 직접 접근
					Transform myTrans = UserContainer .GetPlayer().transform;
					// Finds the Status and cnOwnAvatarStatus components on the player found
					// through UserContainer.
					cnOwnAvatarStatus myOwnPlayerStatus = myTrans.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
					Status myPlayerStatus = myTrans.GetComponent(typeof(Status)) as Status;

					sP_FE2CL_REP_PC_TICK PcTickSucc = new sP_FE2CL_REP_PC_TICK ();
					// Heals 200 without going over the maximum. Example: max 1000 and current 900
					// gives 1000; current 500 gives 700.
					PcTickSucc .iHP = Mathf.Min ( myPlayerStatus.iMaxHP, myPlayerStatus.iCurHP + 200 );
					// The tick reports the nano battery as 0.
					PcTickSucc .iBatteryN = 0;

					// The tick carries three nano entries, and each one reports stamina 200.
					PcTickSucc .aNano = new sNano[3];
					for ( int j=0; j<3; j++ )
					{
						PcTickSucc .aNano[j].iStamina = 200;
					}

					// Sent as if the server had sent it, with the struct's marshalled size as the
					// packet size.
					SendPacket( Marshal.SizeOf (typeof (sP_FE2CL_REP_PC_TICK)), (int)csDefines.P_FE2CL_REP_PC_TICK ,PcTickSucc );
					//Send Event
					fTimer = Time.time;
				}
			}
			// VS Dot 처리
			if ( iDotFlag == 1 && Time.time - fDotTimer > 2.0f ) {
				// Infection tick. It runs only while iDotFlag is 1 and more than 2 seconds have
				// passed since fDotTimer.
				Transform myTrans = UserContainer .GetPlayer().transform;
				cnOwnAvatarStatus myOwnPlayerStatus = myTrans.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
				Status myPlayerStatus = myTrans.GetComponent(typeof(Status)) as Status;
				// Read only for the nano stamina that the damage result reports.
				NanoContainer myNano = myTrans.GetComponent(typeof( NanoContainer ) ) as NanoContainer;

				// Header of a two-struct packet: this time-buff tick, followed by the dot damage
				// result.
				sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK TimeBuffTick = new sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK();
				TimeBuffTick .iTB_ID = (int)eCharStatusTimeBuffID .eCSTB_Infection;
				TimeBuffTick .iID 		= myPlayerStatus .iID;
				// Marks the ticked character as the player.
				TimeBuffTick .eCT					= eCharType .eCT_PC;

				sSkillResult_DotDamage TimeBuffDamage = new sSkillResult_DotDamage ();
				TimeBuffDamage.eCT = (int)eCharType.eCT_PC;
				TimeBuffDamage.bProtected = 0;
				TimeBuffDamage.bNanoDeactive = 0;
				TimeBuffDamage.iConditionBitFlag = 0;
				// Lowers HP by 100 but not below 100, and damage is the difference. Examples:
				// current 350 gives HP 250 and damage 100; current 150 gives HP 100 and damage 50;
				// current 80 gives HP 100 and damage -20.
				int iCalDamageHp = Mathf.Max (100, myPlayerStatus.iCurHP - 100);
				TimeBuffDamage.iDamage = myPlayerStatus.iCurHP - iCalDamageHp;
				TimeBuffDamage.iHP = iCalDamageHp;
				TimeBuffDamage.iID = myPlayerStatus.iID;
				// Current nano stamina, narrowed to short for the struct field.
				TimeBuffDamage.iStamina = (short)myNano .m_iStamina;
				// Adds the infection bit to the condition flags, which were cleared just above.
				TimeBuffDamage.iConditionBitFlag |= (int)csDefines.CSB_BIT_INFECTION;
				// Reset before sending, so the next tick is measured from this frame.
				fDotTimer = Time.time;
				
				csSocketData sdata = new csSocketData();
				// SendPacket handles only one struct, so the packet is built by hand. The buffer
				// is the sum of both struct sizes; the tick goes at offset 0 and the damage result
				// goes right after it.
				sdata.InitPacket(Marshal.SizeOf (typeof (sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK)) + Marshal.SizeOf (typeof (sSkillResult_DotDamage)), (int)csDefines.P_FE2CL_CHAR_TIME_BUFF_TIME_TICK );
				sdata.SetStruct(TimeBuffTick, 0);
				sdata.SetStruct(TimeBuffDamage, Marshal.SizeOf (typeof (sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK)) );
				
				// Posted the same way as SendPacket, as a RECEIVE_PACKET event to MainFrame with
				// the socket data in slot 0.
				cnEvent myEvent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET );
				myEvent[0] = sdata;
				cnEvent.SendEvent( myEvent );
			}
		}
	}

	/// <summary>
	/// Common reply path. It creates a buffer of iSize bytes with type iPackID, writes the single
	/// struct at offset 0, and posts it to MainFrame as a received packet. iSize must be at least
	/// the marshalled size of Packet.
	/// </summary>
	void SendPacket( int iSize, int iPackID, object Packet ) {
		csSocketData sdata = new csSocketData();
		sdata.InitPacket(iSize, iPackID);
		sdata.SetStruct(Packet, 0);		

		cnEvent myEvent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET );
		myEvent[0] = sdata;
		cnEvent.SendEvent( myEvent );
	}

	/// <summary>
	/// Passes the original request unchanged to the game mode through a SEND_TO_MODE event with
	/// argument 12. Slot 0 carries 6 and slot 1 carries the data, so the mode side processes the
	/// request itself.
	/// </summary>
	void SendProcessPacket( csSocketData data )
	{
		cnEvent myEvent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 12 );
		myEvent[0] = 6;
		myEvent[1] = data;
		cnEvent.SendEvent( myEvent );

		return;
	}

	/// <summary>
	/// Same SEND_TO_MODE route with argument 11. Slot 0 carries 6 and slot 1 carries the tutorial
	/// code, which the handlers below pass in as iType.
	/// </summary>
	void SendTutorialEvent(int iType)
	{
		cnEvent myEvent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 11 );
		myEvent[0] = 6;
		myEvent[1] = iType;
		cnEvent.SendEvent( myEvent );

		return;
	}

	// 튜토리얼 도우미: 미션 수행 완료
	void SendReward()
	{
		// Runs when an attacked or stunned target reaches 0 HP. It posts tutorial code 5, reads
		// the mission list, and sends a reward packet. The packet repeats the current currency,
		// adds 30 fusion matter, and includes one chest item only if some mission element has
		// m_iHMissionID 1.
		Transform myTrans = UserContainer .GetPlayer().transform;

		// 미션 클리어 알림 (텍스트)
		SendTutorialEvent( 5 );

		cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;

		// 서버에 완료된 미션 정보를 받아옴
		cnEvent eventReply = new cnEvent( (int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetList );		// offset필요없음.
		// SendEvent runs the Mission manager's GetList before it returns, and the list comes back
		// in slot 0 of the same event, which is read next.
		cnEvent.SendEvent( eventReply );
		
		ArrayList arMission = (ArrayList)eventReply[0];

		sP_FE2CL_REP_REWARD_ITEM itemReward = new sP_FE2CL_REP_REWARD_ITEM ();
		itemReward .m_iCandy    	= myOwnPlayerStatus .iTaros;
		// The extra 30 is reported whether or not the chest is given.
		itemReward .m_iFusionMatter = myOwnPlayerStatus .iFusionMatter + 30;	// 현재 파편 개수 + 양성하고 보상받은 것
		itemReward .m_iBatteryN 	= myOwnPlayerStatus .iBatteryNano;
		itemReward .m_iBatteryW 	= myOwnPlayerStatus .iBatteryWpn;

		// 미션 보상 조건
		// 1) 미션 수행 완료 여부
		bool isRewardable = false;
		// With an empty list, isRewardable stays false and no item is sent.
		if (arMission.Count > 0)
		{
			foreach (cnMissionNode mission in arMission)
			{
				MissionElement membershipMission = mission.GetMe();
				// Mission nodes with no element are skipped.
				if (membershipMission == null)
					continue;

				// 멤버쉽 완료 미션 1: 양성과 강화
				if (membershipMission.m_iHMissionID == 1)
				{
					// The loop does not break. Once one match sets the flag, later nodes cannot
					// clear it.
					isRewardable = true;
				}
			}
		}
		
		// 2) 이 클라이언트 사용자가 보상받은 적이 없음 &&
		//   (필요없음. 양성과 강화 미션 보상받을 때만, 미션완료 직후 1회 이 함수가 호출됨)

		if (!isRewardable)
		{
			// With no item, the packet is only the header struct, and a count of 0 tells the
			// receiver that nothing follows.
			itemReward .iItemCnt    = 0;
			// 보상 보냄
			SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_REWARD_ITEM ) ), (int)csDefines.P_FE2CL_REP_REWARD_ITEM, itemReward );
		}
		else
		{
			// 아이템 지급
			itemReward .iItemCnt    = 1;

			// One sItemReward follows the header. This matches iItemCnt = 1.
			sItemReward itemTo = new sItemReward ();
			itemTo .eIL      = eItemLocation.eIL_QInven;
			// Slot 1 of the quest inventory location.
			itemTo .iSlotNum  = 1;

			itemTo .sItem = new sItemBase ();
			itemTo .sItem .iType = (short)eItemType .eItemType_Chest;		// 보상 상자
			itemTo .sItem .iID   = 537;								// 보상 상자 ID
			itemTo .sItem .iOpt  = 1;								// 보상 상자 개수

            // 보상 보냄
            csSocketData sdata = new csSocketData();
            // The buffer holds the header plus exactly one item record, which is written at the
            // header's size.
            sdata.InitPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_REWARD_ITEM ) ) + Marshal.SizeOf( typeof( sItemReward )), (int)csDefines.P_FE2CL_REP_REWARD_ITEM );
            sdata.SetStruct( itemReward, 0 );
            sdata.SetStruct( itemTo, Marshal.SizeOf( typeof( sP_FE2CL_REP_REWARD_ITEM ) ) );


            cnEvent myEvent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET );
            myEvent[0] = sdata;
            cnEvent.SendEvent( myEvent );
		}
		
	}

	/// <summary>
	/// Entry point for client requests while emulating. It reads the csSocketData from event slot 0
	/// and picks a reply by packet type. Types without a case are dropped with no reply, as are the
	/// explicitly empty cases further down.
	/// </summary>
	public void ReceivePacket( cnEvent myEvent )
	{
		//서버로 패킷을 보내고 에뮬레이터는 패킷을 보낸 후 패킷에 기반을 둔 결과를 서버에서 받은 것처럼 구현한다.
		csSocketData tdata = (csSocketData)myEvent[0];

		switch ((uint)tdata.GetPacketType ()) {
		case csDefines.P_CL2FE_DOT_DAMAGE_ONOFF:
			{
				// The request struct is read from offset 0 of the payload.
				sP_CL2FE_DOT_DAMAGE_ONOFF DotFlag = tdata.GetStructT<sP_CL2FE_DOT_DAMAGE_ONOFF>(0);
				// Any flag other than 1 stops the dot ticks in Update.
				iDotFlag = DotFlag .iFlag;
				// Restarts the dot timer, so the first infection tick comes about 2 seconds after
				// it is enabled.
				fDotTimer = Time.time;
				
				Transform myTrans = UserContainer .GetPlayer().transform;
				Status myStatus = myTrans.GetComponent(typeof(Status)) as Status;
				
				sP_FE2CL_PC_BUFF_UPDATE PcBuffUpdateSucc = new sP_FE2CL_PC_BUFF_UPDATE ();
				// Flag 1 adds the infection buff with the infection condition bit. Any other value
				// removes it and sends the empty condition bit.
				if ( iDotFlag == 1 ) {
					PcBuffUpdateSucc .eTBU = eTimeBuffUpdate .eTBU_Add;
					PcBuffUpdateSucc .iConditionBitFlag = (int)csDefines.CSB_BIT_INFECTION;
				}
				else {
					PcBuffUpdateSucc .eTBU = eTimeBuffUpdate .eTBU_Del;
					PcBuffUpdateSucc .iConditionBitFlag = (int)csDefines.CSB_BIT_NONE;
				}
				PcBuffUpdateSucc .eTBT = eTimeBuffType .eTBT_None;
				PcBuffUpdateSucc .eCSTB = eCharStatusTimeBuffID .eCSTB_Infection;
				PcBuffUpdateSucc .TimeBuff = new sTimeBuff ();
				// Time limit 2 and value 0 are sent for both add and delete.
				PcBuffUpdateSucc .TimeBuff .iTimeLimit = 2;
				PcBuffUpdateSucc .TimeBuff .iValue = 0;
				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_PC_BUFF_UPDATE ) ), (int)csDefines.P_FE2CL_PC_BUFF_UPDATE ,PcBuffUpdateSucc );
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_COMBAT_BEGIN:
				// Pauses the 5-second heal tick until COMBAT_END arrives.
				bCombatMode = true;
				break;
			case csDefines.P_CL2FE_REQ_PC_COMBAT_END:
				bCombatMode = false;
				break;
			// 튜토리얼 도우미
			case csDefines.P_CL2FE_REQ_PC_NEW_COM_JUMP:
				SendTutorialEvent( 1 );
				break;
			case csDefines.P_CL2FE_REQ_PC_NEW_COM_RUN:
			// A plain move request posts the same tutorial code as NEW_COM_RUN, through the
			// grouped case labels.
			case csDefines.P_CL2FE_REQ_PC_MOVE:	// the avatar's run
				SendTutorialEvent( 1 );
				break;
			case csDefines.P_CL2FE_REQ_PC_NEW_COM_ATTACK_WEAPON:	// 이동 혹은 기본 사격
				SendTutorialEvent( 3 );
				break;
			case csDefines.P_CL2FE_REQ_NANO_SKILL_USE:
			{
				// Nano skill use. The skill ID and type come from the player's NanoContainer, not
				// from the request. Only stun and HP heal skills produce a reply packet; tutorial
				// code 4 is posted for every skill type.
				Transform myTrans = UserContainer .GetPlayer().transform;
				cnOwnAvatarStatus myOwnPlayerStatus = myTrans.GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
				NanoContainer myNano = myTrans.GetComponent( typeof( NanoContainer ) ) as NanoContainer;
				Status myStatus = myTrans.GetComponent(typeof(Status)) as Status;
				sP_CL2FE_REQ_NANO_SKILL_USE NanoSkillUse = tdata.GetStructT<sP_CL2FE_REQ_NANO_SKILL_USE>(0);
				
				sP_FE2CL_NANO_SKILL_USE_SUCC NanoSkillUseSucc = new sP_FE2CL_NANO_SKILL_USE_SUCC();
				
				NanoSkillUseSucc .iPC_ID = myStatus .iID;
				// The bullet ID is echoed so the client can match this reply to its request.
				NanoSkillUseSucc .iBulletID = NanoSkillUse .iBulletID;
				int iNanoSkillID = myNano.m_iNanoSkill;
				NanoSkillUseSucc .iSkillID = (short)iNanoSkillID;
				// For a skill ID of 0 or below, the type is treated as eST_Damage. That type
				// matches neither branch below, so no reply packet is sent.
				if ( iNanoSkillID > 0 )
				{
					SkillElement SkillInfo = (SkillElement) TableContainer .GetTableData( (int)TableContainer.TableObject.SkillTable, 0, iNanoSkillID );
					NanoSkillUseSucc .eST = (eSkillType) SkillInfo .m_iSkillType;
				}
				else
				{
					NanoSkillUseSucc .eST = eSkillType .eST_Damage;
				}
				// The target count and the three argument fields are copied from the request as
				// they are.
				NanoSkillUseSucc .iTargetCnt = NanoSkillUse .iTargetCnt;
				NanoSkillUseSucc .iArg1 = NanoSkillUse .iArg1;
				NanoSkillUseSucc .iArg2 = NanoSkillUse .iArg2;
				NanoSkillUseSucc .iArg3 = NanoSkillUse .iArg3;
				NanoSkillUseSucc .iNanoID = (short)myNano .m_iNanoID;
				// 이 로컬 에뮬레이션 클라이언트의 나노가 덱에서 꺼내져 있는 경우
				if ( myNano .m_pCurNano != null )
				{
					// Only when a nano is out: stamina is the nano's current HP minus USE_STAMINA,
					// raised to NEED_STAMINA if it falls below. With no current nano, iNanoStamina
					// keeps its default of 0.
					Status oTempStatus = (Status) myNano .m_pCurNano.GetComponent(typeof(Status)) as Status;
				
					// 사용한 만큼 나노 체력 소비
					NanoSkillUseSucc .iNanoStamina = (short)( oTempStatus.iCurHP - (int)CONST.NANO.USE_STAMINA );
					if ( NanoSkillUseSucc .iNanoStamina < (int)CONST.NANO.NEED_STAMINA )
					{
						NanoSkillUseSucc .iNanoStamina = (short)CONST.NANO.NEED_STAMINA;
					}
				}


				if ( NanoSkillUseSucc .eST == eSkillType .eST_Stun )
				{
					csSocketData sdata = new csSocketData();
					// Buffer size is the header plus one sSkillResult_Damage_N_Debuff for each
					// requested target.
					sdata.InitPacket( Marshal.SizeOf( typeof( sP_FE2CL_NANO_SKILL_USE_SUCC ) ) + Marshal.SizeOf( typeof( sSkillResult_Damage_N_Debuff ) ) * NanoSkillUse.iTargetCnt, (int)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC );

					sdata.SetStruct( NanoSkillUseSucc, 0 );

					for( int i = 0; i < NanoSkillUse .iTargetCnt; i++ )
					{
						sSkillResult_Damage_N_Debuff Target = new sSkillResult_Damage_N_Debuff();
						// Target IDs follow the request struct as a 4-byte array. The i-th ID is
						// at SizeOf(request) + 4*i.
						int iTargetID = tdata .GetStructT<int>(Marshal.SizeOf( typeof( sP_CL2FE_REQ_NANO_SKILL_USE ) ) + Marshal.SizeOf( typeof( UInt32 ) ) * i);
						Transform thisTarget = NpcContainer .SearchNpc( iTargetID );

						Target .eCT = (int)eCharType .eCT_MOB;
						Target .iID = iTargetID;
						// A stun deals no damage and only sets the stun bit, so the reported HP is
						// the NPC's current HP.
						Target .iDamage = 0;
						Target .bProtected = 0;
						Target .iConditionBitFlag = (int)csDefines.CSB_BIT_STUN;

						Status targetStatus = (Status)thisTarget.GetComponent( typeof( Status ) ) as Status;

						Target .iHP = targetStatus.iCurHP - 0;

						// 튜토리얼 도우미: 안내 텍스트
						SendTutorialEvent( 6 );

						// HP of 0 or below can occur here only if the NPC was already at 0 HP. It
						// then triggers SendReward.
						if ( Target .iHP <= 0 ) {
							Target .iHP = 0;
							// 튜토리얼 도우미: 미션 완료 알림과 보상 지급
							SendReward();
						}

						// Result i is written at the header size plus i times the result size,
						// matching the buffer laid out above.
						sdata.SetStruct( Target, Marshal.SizeOf( typeof( sP_FE2CL_NANO_SKILL_USE_SUCC ) ) + Marshal.SizeOf( typeof( sSkillResult_Damage_N_Debuff ) ) * i );

					}

					cnEvent myEvent2 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET );
					myEvent2[0] = sdata;
					cnEvent.SendEvent( myEvent2 );
				}
				else if ( NanoSkillUseSucc .eST == eSkillType .eST_Heal_HP )
				{
					// HP heal targets only the player. The request's count is set to 1, so the
					// buffer below holds a single heal result.
					NanoSkillUse.iTargetCnt = 1;

					csSocketData sdata = new csSocketData();
					sdata.InitPacket( Marshal.SizeOf( typeof( sP_FE2CL_NANO_SKILL_USE_SUCC ) ) + Marshal.SizeOf( typeof( sSkillResult_Heal_HP ) ) * NanoSkillUse.iTargetCnt, (int)csDefines.P_FE2CL_NANO_SKILL_USE_SUCC );

					sdata.SetStruct( NanoSkillUseSucc, 0 );

					{
						sSkillResult_Heal_HP Target = new sSkillResult_Heal_HP();
						Status targetStatus = (Status)myTrans.GetComponent( typeof( Status ) ) as Status;
						
						Target .eCT = (int)eCharType .eCT_PC;
						Target .iID = targetStatus.iID;
						// Heals a fixed 100. The new HP is capped at CONST.PC.HP rather than at
						// the player's own maximum HP.
						Target .iHealHP = 100;
						
						Target .iHP = targetStatus.iCurHP + 100;
						if ( Target .iHP > (int)CONST.PC.HP )
						{
							Target .iHP = (int)CONST.PC.HP;
						}

						// The single result goes directly after the header.
						sdata.SetStruct( Target, Marshal.SizeOf( typeof( sP_FE2CL_NANO_SKILL_USE_SUCC ) ) );
					}
					
					cnEvent myEvent2 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET );
					myEvent2[0] = sdata;
					cnEvent.SendEvent( myEvent2 );
				}

				// 튜토리얼 도우미: 안내 텍스트
				SendTutorialEvent( 4 );

				break;
			}
			// Weapon attack on NPCs. Each target takes 200 times the style multiplier, unless
			// tutorial no-kill mode sets the damage to 0. All results go into one reply packet.
			case csDefines.P_CL2FE_REQ_PC_ATTACK_NPCs:
			{	
				Transform myTrans = UserContainer .GetPlayer().transform;
				cnOwnAvatarStatus myOwnPlayerStatus = myTrans.GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
				NanoContainer myNano = myTrans .GetComponent( typeof( NanoContainer ) ) as NanoContainer;

				sP_CL2FE_REQ_PC_ATTACK_NPCs ReqAttck = tdata.GetStructT<sP_CL2FE_REQ_PC_ATTACK_NPCs>(0);

				// Style -1 selects row 0 of the style table. The player's style applies only while
				// a nano is out.
				int iPlayerStyle = -1;
				if ( myNano .m_pCurNano != null ) {			// 활성화 된 나노가 있는 경우에만 스타일을 적용함
					Status myStatus = (Status)myTrans.GetComponent(typeof(Status)) as Status;
					iPlayerStyle = myStatus .iStyle;
				}

				sP_FE2CL_PC_ATTACK_NPCs_SUCC PcAttckSucc = new sP_FE2CL_PC_ATTACK_NPCs_SUCC ();
				PcAttckSucc .iNPCCnt = ReqAttck .iNPCCnt;
				// Weapon battery is reported unchanged, so attacks cost nothing here.
				PcAttckSucc .iBatteryW = myOwnPlayerStatus .iBatteryWpn;

				csSocketData sdata2 = new csSocketData();
				// Buffer size is the header plus one sAttackResult for each NPC in the request.
				sdata2.InitPacket(Marshal.SizeOf( typeof( sP_FE2CL_PC_ATTACK_NPCs_SUCC ) ) + Marshal.SizeOf( typeof( sAttackResult )) * ReqAttck .iNPCCnt, (int)csDefines.P_FE2CL_PC_ATTACK_NPCs_SUCC );
				sdata2.SetStruct(PcAttckSucc, 0);

				for ( int i=0; i<ReqAttck .iNPCCnt; i++ )
				{
					sAttackResult AttackResult = new sAttackResult ();
					// NPC IDs follow the request struct as 4-byte values, read at SizeOf(request)
					// + 4*i.
					int iNpc = tdata.GetStructT<int>( Marshal.SizeOf( typeof( sP_CL2FE_REQ_PC_ATTACK_NPCs ) ) + Marshal.SizeOf( typeof( UInt32 ) ) * i);
					Transform NpcTarget = NpcContainer .SearchNpc (iNpc);

					Status NpcStatus = (Status) NpcTarget.GetComponent(typeof(Status)) as Status;

					AttackResult .iID 			= iNpc;
					// Example: player style 0 against NPC style 2 reads [1,3] = 1.5, giving damage
					// 300. With no nano, against NPC style 1, it reads [0,2] = 0.5, giving damage
					// 100.
					int iAttackDamage = (int) ( 200 * GetStyleEffect( iPlayerStyle, NpcStatus.iStyle ) );
					// 튜토리얼: 무료 장애물 데모. 혹은 튜토리얼 중에 NPC 가 죽지 않도록 하는 기능
					if ( cntutorialscript .bTutorial && cntutorialscript .bDontKill )
					{
						iAttackDamage = 0;
					}
					AttackResult.iDamage 		= iAttackDamage;
					// Can go negative, and is clamped to 0 below.
					AttackResult.iHP 			= NpcStatus  .iCurHP - iAttackDamage;
					AttackResult.bProtected 	= 0;
					AttackResult.iHitFlag 		= 0;

					// 튜토리얼 도우미: 안내 텍스트
					SendTutorialEvent( 6 );

					// Each NPC that reaches 0 HP calls SendReward on its own, so killing two in
					// one request sends two rewards.
					if ( AttackResult .iHP <= 0 ) {
						AttackResult .iHP = 0;
						// 튜토리얼 도우미: 미션 완료 알림과 보상 지급
						SendReward();
					}

					// Result i is written at the header size plus i times the sAttackResult size.
					sdata2.SetStruct( AttackResult, Marshal.SizeOf( typeof( sP_FE2CL_PC_ATTACK_NPCs_SUCC ) ) + Marshal.SizeOf( typeof( sAttackResult ) ) * i );
				}

				cnEvent myEvent2 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET );
				myEvent2[0] = sdata2;
				cnEvent.SendEvent( myEvent2 );

				break;
			}
			// Sends the chat text back under the player's own ID, then posts tutorial code 10.
			case csDefines.P_CL2FE_REQ_SEND_FREECHAT_MESSAGE:
			{
				Transform myTrans = UserContainer .GetPlayer().transform;

				cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
				Status myStatus = myTrans .GetComponent(typeof(Status)) as Status;
				sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE SendFreeChatMessage = tdata.GetStructT<sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE>(0);
				
				sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC SendFreeChatMessageSucc = new sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC ();
				SendFreeChatMessageSucc .iPC_ID = myStatus.iID;
				SendFreeChatMessageSucc .szFreeChat = SendFreeChatMessage.szFreeChat;
				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC ) ), (int)csDefines.P_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC ,SendFreeChatMessageSucc );
				//Send Event

				// 튜토리얼 도우미
				SendTutorialEvent( 10 );

				break;
			}
			// These requests are accepted and get no reply.
			case csDefines.P_CL2FE_REQ_PC_NEW_TICK:
			case csDefines.P_CL2FE_REQ_PC_NEW_JUMP:
			case csDefines.P_CL2FE_REQ_PC_NEW_RUN:
			case csDefines.P_CL2FE_REQ_PC_JUMP:
				break;
			// Equip reply repeats the nano ID and slot. bNanoDeactive is 1 only when the requested
			// slot is the currently active nano slot.
			case csDefines.P_CL2FE_REQ_NANO_EQUIP:
				{
				Transform myTrans = UserContainer .GetPlayer().transform;
				cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
				NanoContainer myNano = myTrans .GetComponent( typeof( NanoContainer ) ) as NanoContainer;
				cnAvatarStatus myAvatarStatus = myTrans .GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

				sP_CL2FE_REQ_NANO_EQUIP _NanoEquip = tdata .GetStructT<sP_CL2FE_REQ_NANO_EQUIP>(0);
				sP_FE2CL_REP_NANO_EQUIP_SUCC _NanoEquipSucc = new sP_FE2CL_REP_NANO_EQUIP_SUCC ();
				_NanoEquipSucc .iNanoID = _NanoEquip.iNanoID;
				_NanoEquipSucc .iNanoSlotNum = _NanoEquip.iNanoSlotNum;

				if(myAvatarStatus.iCurActiveNanoSlot == _NanoEquipSucc .iNanoSlotNum)
				{
					_NanoEquipSucc.bNanoDeactive = 1;
				}
				else
				{
					_NanoEquipSucc.bNanoDeactive = 0;
				}

				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_NANO_EQUIP_SUCC ) ), (int)csDefines.P_FE2CL_REP_NANO_EQUIP_SUCC ,_NanoEquipSucc );
				//Send Event

				// 튜토리얼 도우미
				SendTutorialEvent( 11 );

				break;
			}
			// Same rule as equip: the nano is reported deactivated only if the slot being cleared
			// is the active slot.
			case csDefines.P_CL2FE_REQ_NANO_UNEQUIP:
				{
					Transform myTrans = UserContainer .GetPlayer().transform;
					cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
					NanoContainer myNano = myTrans .GetComponent( typeof( NanoContainer ) ) as NanoContainer;
					cnAvatarStatus myAvatarStatus = myTrans .GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
					
					sP_CL2FE_REQ_NANO_UNEQUIP _NanoUnEquip = tdata .GetStructT<sP_CL2FE_REQ_NANO_UNEQUIP>(0);
					sP_FE2CL_REP_NANO_UNEQUIP_SUCC _NanoUnEquipSucc = new sP_FE2CL_REP_NANO_UNEQUIP_SUCC ();
					_NanoUnEquipSucc .iNanoSlotNum = _NanoUnEquip.iNanoSlotNum;

					if(myAvatarStatus.iCurActiveNanoSlot == _NanoUnEquipSucc .iNanoSlotNum)
					{
						_NanoUnEquipSucc.bNanoDeactive = 1;
					}
					else
					{
						_NanoUnEquipSucc.bNanoDeactive = 0;
					}
					
					SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_NANO_UNEQUIP_SUCC ) ), (int)csDefines.P_FE2CL_REP_NANO_UNEQUIP_SUCC ,_NanoUnEquipSucc );
					//Send Event

					// 튜토리얼 도우미
					SendTutorialEvent( 12 );

					break;
				}
			// Activation repeats the requested slot number and adds no time buff.
			case csDefines.P_CL2FE_REQ_NANO_ACTIVE:
				{
					
					sP_CL2FE_REQ_NANO_ACTIVE _NanoActive = tdata .GetStructT<sP_CL2FE_REQ_NANO_ACTIVE>(0);
					sP_FE2CL_REP_NANO_ACTIVE_SUCC _NanoActiveSucc = new sP_FE2CL_REP_NANO_ACTIVE_SUCC ();

					_NanoActiveSucc.iActiveNanoSlotNum = _NanoActive.iNanoSlotNum;
					_NanoActiveSucc.eCSTB___Add = eCharStatusTimeBuffID .eCSTB_None;

					SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_NANO_ACTIVE_SUCC ) ), (int)csDefines.P_FE2CL_REP_NANO_ACTIVE_SUCC ,_NanoActiveSucc );
					//Send Event

					// 튜토리얼 도우미
					SendTutorialEvent( 13 );

					break;
				}
			// Tuning repeats the nano and tune IDs and reports fusion matter unchanged, so it
			// costs nothing. All 10 item slot entries are set to -1.
			case csDefines.P_CL2FE_REQ_NANO_TUNE:
				{
					Transform myTrans = UserContainer .GetPlayer().transform;
					cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;

					sP_CL2FE_REQ_NANO_TUNE _REQ_NanoTune = tdata .GetStructT<sP_CL2FE_REQ_NANO_TUNE>(0);
					sP_FE2CL_REP_NANO_TUNE_SUCC _NanoTuneSucc = new sP_FE2CL_REP_NANO_TUNE_SUCC ();

					_NanoTuneSucc.iPC_FusionMatter = myOwnPlayerStatus .iFusionMatter;
					_NanoTuneSucc.iNanoID = _REQ_NanoTune.iNanoID;
					_NanoTuneSucc.iSkillID = _REQ_NanoTune.iTuneID;
					for(int i = 0; i< 10 ; i++)
					{
						// Sets entries 0 through 9 of aiItemSlotNum to -1.
						_NanoTuneSucc.aiItemSlotNum [i] = -1;
					}

					SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_NANO_TUNE_SUCC ) ), (int)csDefines.P_FE2CL_REP_NANO_TUNE_SUCC ,_NanoTuneSucc );

					break;
				}
			case csDefines.P_CL2FE_REQ_ITEM_MOVE:
			{
					// Item move. It looks up the entity at the source slot and at the destination
					// slot, then reports them swapped. Some equip moves also post tutorial codes.
					sP_CL2FE_REQ_ITEM_MOVE _REQ_ItemMove = tdata .GetStructT<sP_CL2FE_REQ_ITEM_MOVE>(0);
				
					sP_FE2CL_PC_ITEM_MOVE_SUCC _PC_ItemMoveSucc = new sP_FE2CL_PC_ITEM_MOVE_SUCC ();
					_PC_ItemMoveSucc.eFrom			= _REQ_ItemMove.eFrom;
					_PC_ItemMoveSucc.eTo				= _REQ_ItemMove.eTo;
					_PC_ItemMoveSucc.iFromSlotNum	= _REQ_ItemMove.iFromSlotNum;
					_PC_ItemMoveSucc.iToSlotNum		= _REQ_ItemMove.iToSlotNum;

                    // Asks the User manager's slot GetEntity for a location, 0 and a slot number.
                    // The call writes the entity, or null, back into slot 0 of the same event.
                    cnEvent myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity );
                    myEvent2[0] = _PC_ItemMoveSucc.eFrom;
                    myEvent2[1] = 0;
                    myEvent2[2] = _PC_ItemMoveSucc.iFromSlotNum;
                    cnEvent.SendEvent(myEvent2);
                    OCSlotEntity tempItemA = null;

                    if (myEvent2[0] != null)
                    {
                        tempItemA = (OCSlotEntity)myEvent2[0];
                    }

                    // A new event is needed because slot 0 of the first one now holds the result.
                    myEvent2 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, (int)UserSlot.FuncType.GetEntity );
                    myEvent2[0] = _PC_ItemMoveSucc.eTo;
                    myEvent2[1] = 0;
                    myEvent2[2] = _PC_ItemMoveSucc.iToSlotNum;
                    cnEvent.SendEvent(myEvent2);
                    OCSlotEntity tempItemB = null;

                    if (myEvent2[0] != null)
                    {
                        tempItemB = (OCSlotEntity)myEvent2[0];
                    }

					// Item Swap?
					if ( _PC_ItemMoveSucc.eTo == eItemLocation.eIL_Equip && tempItemB != null )
					{
						if( tempItemA != null && _PC_ItemMoveSucc.eFrom == eItemLocation.eIL_Inven && _PC_ItemMoveSucc.iToSlotNum == 0 )
						{
							SendTutorialEvent( 8 );
						}
						if( tempItemA != null && _PC_ItemMoveSucc.eFrom == eItemLocation.eIL_Inven && _PC_ItemMoveSucc.iToSlotNum == 7 )
						{
							SendTutorialEvent( 31 );
						}
						if( tempItemA != null && _PC_ItemMoveSucc.eFrom == eItemLocation.eIL_Inven && _PC_ItemMoveSucc.iToSlotNum == 4 )
						{
							SendTutorialEvent( 24 );
						}
						if( tempItemA != null && _PC_ItemMoveSucc.eFrom == eItemLocation.eIL_Equip )
						{
							// Equip-to-equip swaps post code 9 only when slot 0 is the source or
							// the destination.
							if(_PC_ItemMoveSucc.iToSlotNum == 0 || _PC_ItemMoveSucc.iFromSlotNum == 0)
							{
								SendTutorialEvent( 9 );			// 퀵슬롯하고 우측 하단 무기 슬롯하고 교환
							}
						}
					}
					// The swap is described from the receiver's side. FromSlotItem gets what was
					// at the destination, and ToSlotItem gets what was at the source. Example:
					// moving an item from inventory slot 3 to an empty equip slot leaves
					// FromSlotItem all zeros and puts the item in ToSlotItem.
					if (tempItemB != null) // 퀵슬롯에 들어옴.
					{
						_PC_ItemMoveSucc.FromSlotItem .iID   	= (short)tempItemB .Item.iItemTableID;       // 퀵 슬롯
						_PC_ItemMoveSucc.FromSlotItem .iOpt  	= tempItemB .Item .iItemOpt;       // 퀵 슬롯
						_PC_ItemMoveSucc.FromSlotItem.iType		= (short) tempItemB .Item .iItemType;      // 퀵 슬롯
					}
					else
					{
						_PC_ItemMoveSucc.FromSlotItem .iID	= 0;
						_PC_ItemMoveSucc.FromSlotItem .iOpt	= 0;
						_PC_ItemMoveSucc.FromSlotItem .iType	= 0;
					}

                    if(tempItemA != null) // 인벤에서 나감
					{
						_PC_ItemMoveSucc.ToSlotItem.iID		= (short) tempItemA.Item.iItemTableID;       	// 인벤
						_PC_ItemMoveSucc.ToSlotItem.iOpt	= tempItemA.Item.iItemOpt;				    // 인벤
						_PC_ItemMoveSucc.ToSlotItem.iType	= (short) tempItemA.Item.iItemType;       	// 인벤

					}
					else // 인벤에 들어옴.. 사실 들어 오는 건 없을 듯
					{
						_PC_ItemMoveSucc.ToSlotItem .iID	= 0;  		// 인벤
						_PC_ItemMoveSucc.ToSlotItem .iOpt	= 0;		// 인벤
						_PC_ItemMoveSucc.ToSlotItem .iType	= 0; 		// 인벤
					}

					SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_PC_ITEM_MOVE_SUCC ) ), (int)csDefines.P_FE2CL_PC_ITEM_MOVE_SUCC ,_PC_ItemMoveSucc );
					
					//Send Event
				break;
			}
			// Tutorial code 28 is posted, then the task number is sent back as a successful start.
			case csDefines.P_CL2FE_REQ_PC_TASK_START:
			{
				// 튜토리얼 도우미
				SendTutorialEvent( 28 );
				
						sP_CL2FE_REQ_PC_TASK_START	_PC_TaskStart	= tdata.GetStructT<sP_CL2FE_REQ_PC_TASK_START>(0);
						sP_FE2CL_REP_PC_TASK_START_SUCC		_PC_TaskStartSucc	= new sP_FE2CL_REP_PC_TASK_START_SUCC ();
						
						_PC_TaskStartSucc.iTaskNum = _PC_TaskStart.iTaskNum;
						
						SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_TASK_START_SUCC ) ), (int)csDefines.P_FE2CL_REP_PC_TASK_START_SUCC ,_PC_TaskStartSucc );
				
				//Send Event

				break;
			}
			// A stop request is answered with the failure packet and error code 1.
			case csDefines.P_CL2FE_REQ_PC_TASK_STOP:
			{
				sP_FE2CL_REP_PC_TASK_STOP_FAIL		_PC_TaskStopFail	= new sP_FE2CL_REP_PC_TASK_STOP_FAIL ();
				
				_PC_TaskStopFail.iErrorCode = 1;
				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_TASK_STOP_FAIL ) ), (int)csDefines.P_FE2CL_REP_PC_TASK_STOP_FAIL ,_PC_TaskStopFail );
				//Send Event

				break;
			}
			// Tutorial code 23 is posted, then the task number is sent back as a successful end.
			case csDefines.P_CL2FE_REQ_PC_TASK_END:
			{
				// 튜토리얼 도우미
				SendTutorialEvent( 23 );
				
					sP_CL2FE_REQ_PC_TASK_END	_PC_TaskEnd	= tdata.GetStructT<sP_CL2FE_REQ_PC_TASK_END>(0);
					sP_FE2CL_REP_PC_TASK_END_SUCC		_PC_TaskEndSucc	= new sP_FE2CL_REP_PC_TASK_END_SUCC ();
					
					_PC_TaskEndSucc.iTaskNum = _PC_TaskEnd.iTaskNum;
					
					SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_TASK_END_SUCC ) ), (int)csDefines.P_FE2CL_REP_PC_TASK_END_SUCC ,_PC_TaskEndSucc );
				
				//Send Event

				break;
			}
			case csDefines.P_CL2FE_REQ_PC_KILL_QUEST_NPCs:
			{
				sP_CL2FE_REQ_PC_KILL_QUEST_NPCs		_PC_KillQuest	= tdata.GetStructT<sP_CL2FE_REQ_PC_KILL_QUEST_NPCs>( 0 );
				// One NPC ID follows the request struct.
				int iNpc = tdata.GetStructT<int>(Marshal.SizeOf( typeof( sP_CL2FE_REQ_PC_KILL_QUEST_NPCs ) ) );

				sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC		_PC_KillQuestSucc	= new sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC ();

				Transform NpcTarget = NpcContainer .SearchNpc (iNpc);

				// A found NPC is reported by its table ID, not by its runtime ID.
				if( NpcTarget != null )
				{
					Status NpcStatus = (Status) NpcTarget.GetComponent(typeof(Status)) as Status;
					_PC_KillQuestSucc.iNPCID = NpcStatus.iTableID;
				}
				else
				{
					_PC_KillQuestSucc.iNPCID = 2676;	// 서버가 없으므로 고정된 NPC 로 위장한다. 잠금 해제 타이밍 때문.
				}

				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC ) ), (int)csDefines.P_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC ,_PC_KillQuestSucc );

				break;
			}


			// 튜토리얼
			case csDefines.P_CL2FE_REQ_PC_NEW_X2_END:
			{
				// Each of these tutorial requests posts only its tutorial code and gets no packet
				// reply.
				SendTutorialEvent( 18 );
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_NEW_WORLD_MOVE_END:
			{
				SendTutorialEvent( 19 );
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_NEW_POTION_USE:
			{
				SendTutorialEvent( 22 );
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_NEW_POTION_GO:
			{
				SendTutorialEvent( 20 );
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_NEW_GOOD_BAD:
			{
				SendTutorialEvent( 21 );
				break;
			}

		// These three requests are not answered here. They are passed unchanged to the game mode
		// through SendProcessPacket.
		case csDefines.P_CL2FE_REQ_PC_NEW_INV_END:
		case csDefines.P_CL2FE_REQ_PC_NEW_COM_END:
		case csDefines.P_CL2FE_REQ_ITEM_CHEST_OPEN:
			SendProcessPacket( tdata );
			break;

			// Purchase succeeds at a flat price of 10 for any item. The requested item and
			// inventory slot are sent back as they are, then tutorial code 17 is posted.
			case csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_BUY:
			{
			Transform myTrans = UserContainer .GetPlayer().transform;
			cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;

				sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY		_PC_VendorItemBuy	= tdata.GetStructT<sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY>(0);
				sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC		_PC_VendorItemBuySucc	= new sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC ();
				
				_PC_VendorItemBuySucc.iCandy = myOwnPlayerStatus .iTaros - 10;
				_PC_VendorItemBuySucc.iInvenSlotNum = _PC_VendorItemBuy.iInvenSlotNum;
				
				_PC_VendorItemBuySucc.Item.iID = _PC_VendorItemBuy.Item.iID;
				_PC_VendorItemBuySucc.Item.iType = _PC_VendorItemBuy.Item.iType;
				_PC_VendorItemBuySucc.Item.iOpt = _PC_VendorItemBuy.Item.iOpt;
				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC ) ), (int)csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC ,_PC_VendorItemBuySucc );
				
				//Send Event

				// 튜토리얼 도우미
				SendTutorialEvent( 17 );

				break;
			}
			
			// Restore-buy is answered with the failure packet and error code 0.
			case csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY:
			{
				sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL		_PC_VendorItemRestoreBuySucc	= new sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL ();
				// Error
				
				_PC_VendorItemRestoreBuySucc.iErrorCode = 0;
				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL ) ), (int)csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL ,_PC_VendorItemRestoreBuySucc );
				
				//Send Event

				break;
			}
			
			// Selling is answered with the failure packet and error code 0.
			case csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_SELL:
			{
				sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL		_PC_VendorItemSellSucc	= new sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL ();
				// Error

				_PC_VendorItemSellSucc.iErrorCode = 0;
				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL ) ), (int)csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL ,_PC_VendorItemSellSucc );
				
				//Send Event

				break;
			}
			// Refills the current nano's stamina to its maximum HP. It charges
			// CHARGE_STAMINA_NEED_BATTERY nano battery, reported as 0 if the result would be
			// negative. It reads m_pCurNano directly, so a nano must be out.
			case csDefines.P_CL2FE_REQ_CHARGE_NANO_STAMINA:
			{
				Transform myTrans = UserContainer .GetPlayer().transform;
				cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;
				NanoContainer myNano = myTrans .GetComponent( typeof( NanoContainer ) ) as NanoContainer;

				sP_FE2CL_REP_CHARGE_NANO_STAMINA		_PC_ChargeNanoStaminaSucc	= new sP_FE2CL_REP_CHARGE_NANO_STAMINA ();
				
				Status oTempStatus = (Status) myNano.m_pCurNano.GetComponent(typeof(Status)) as Status;
				
				_PC_ChargeNanoStaminaSucc.iNanoID = (short)oTempStatus.iID;
				_PC_ChargeNanoStaminaSucc.iNanoStamina = (short)oTempStatus.iMaxHP;
				_PC_ChargeNanoStaminaSucc.iBatteryN = myOwnPlayerStatus .iBatteryNano - (int)CONST.NANO.CHARGE_STAMINA_NEED_BATTERY;
				if ( _PC_ChargeNanoStaminaSucc.iBatteryN < 0 ) {
					_PC_ChargeNanoStaminaSucc.iBatteryN = 0;
				}

				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_CHARGE_NANO_STAMINA ) ), (int)csDefines.P_FE2CL_REP_CHARGE_NANO_STAMINA ,_PC_ChargeNanoStaminaSucc );
				
				//Send Event

				// 튜토리얼 도우미
				SendTutorialEvent( 15 );

				break;
			}
			// Item use is passed to the game mode unchanged, then tutorial code 25 is posted.
			case csDefines.P_CL2FE_REQ_PC_STATE_CHANGE:
			{
				// 아이템 사용
				SendProcessPacket( tdata );

				// 튜토리얼 도우미
				SendTutorialEvent( 25 );
				
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_WARP_USE_NPC:
			{
				Transform myTrans = UserContainer .GetPlayer().transform;
				cnOwnAvatarStatus myOwnPlayerStatus = myTrans .GetComponent( typeof( cnOwnAvatarStatus ) ) as cnOwnAvatarStatus;

				sP_CL2FE_REQ_PC_WARP_USE_NPC		_PC_WarpUseNPC	= tdata.GetStructT<sP_CL2FE_REQ_PC_WARP_USE_NPC>(0);
							
				// The destination comes from the warp entry of the instance table, looked up by
				// the requested warp ID.
				WarpElement	WarpList = (WarpElement)TableContainer .GetTableData( (int)TableContainer.TableObject.InstanceTable, (int)InstanceTableScript.Type.Warp, _PC_WarpUseNPC.iWarpID );
				
				

				sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC		_PC_WarpUseNPCSucc	= new sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC ();
				
				_PC_WarpUseNPCSucc.iX = WarpList .m_iToX;
				_PC_WarpUseNPCSucc.iY = WarpList .m_iToY;
				_PC_WarpUseNPCSucc.iZ = WarpList .m_iToZ;

				// Currency is reported unchanged and the item slot is empty, so the warp costs
				// nothing here.
				_PC_WarpUseNPCSucc.iCandy = myOwnPlayerStatus .iTaros;
				_PC_WarpUseNPCSucc.iItemSlotNum = 0;

				_PC_WarpUseNPCSucc.Item = new sItemBase();
								
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC ) )
							, (int)csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_SUCC ,_PC_WarpUseNPCSucc );
				//Send Event

				// 튜토리얼 도우미
				SendTutorialEvent( 32 );

				break;
			}
			// Loading-complete gets an empty success struct as its reply.
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE:
			{
				sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC		_PC_LoadingComplete	= new sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC ();
				
				SendPacket( Marshal.SizeOf( typeof( sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC ) ), (int)csDefines.P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC, _PC_LoadingComplete );
				//Send Event
				break;
			}
		}
	}

}
