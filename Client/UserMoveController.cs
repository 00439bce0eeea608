/*
 * Drives another player's avatar on this client from server packets. ReceiveEvent routes each
 * cnEvent by its ElementFuncNumber to a handler that Awake registers. The movement handlers
 * convert server coordinates, snap the transform, store heading, speed and vertical velocity
 * through GotoDir, record a MoveType and any matching platform, belt, bus, rope or slope in enCol,
 * and start an animation. ForceUpdate then advances the avatar each frame: EpUpdate handles the
 * special MoveTypes; otherwise speed, gravity and platform or bus carry go into one
 * CharacterController.Move. Awake must run before any event arrives, because it fills the dispatch
 * table and caches the components.
 */
using UnityEngine;
using System.Collections;
using System;

public class UserMoveController : MonoBehaviour {
	private PrintName pPrintName;
	/// <summary>
	/// Used both as downward acceleration in units per second squared and as the cap on falling
	/// speed, so vertical velocity never drops below -10.
	/// </summary>
	private float fGravity = 10.0f;
	/// <summary>
	/// Horizontal speed for normal movement, overwritten by every GotoDir call; ForceUpdate
	/// multiplies the unit kMoveDir by it.
	/// </summary>
	private float fMoveSpeed = 6.0f;
	/// <summary>
	/// Vertical velocity. GotoDir takes it from the y part of a direction, and ForceUpdate or the
	/// launcher branch pulls it down by gravity each frame.
	/// </summary>
	private float fVelocityZ = 0.0f;
	/// <summary>
	/// Horizontal heading with y always 0 and length 1 or 0, as set by GotoDir; ForceUpdate zeroes
	/// it when no key is held.
	/// </summary>
	private Vector3 kMoveDir = new Vector3();
	/// <summary>
	/// Key code from the last packet. 0 means no key, and then ForceUpdate stops counting fMoveTime
	/// and clears kMoveDir; EpUpdate maps other values to a direction or a dash animation.
	/// </summary>
	private byte MoveDirNum = 0;

	/// <summary>
	/// Each value is an index into arrayCallFunc, so the order must match the ElementFuncNumber
	/// values that senders put in a cnEvent. Max (22) is the table size, not an event.
	/// </summary>
	public enum FuncType {
		Move,
		MovePlatform,
		MoveTransport,
		MoveSlope,
		Stop,
		Jump,
		JumpPad,
		NanoActive,
		Attack,
		AttackResult,
		RocketFire,
		GrenadeFire,
		WarHeadHit,
		EquipChange,
		Emote,
		MoveZipline,
		BroomStickMove,
		MoveLauncher,
		Regen,
		PcEvent,
		MoveRope,
		MoveBelt,
		Max
	}
	/// <summary>
	/// Largest hand-to-toe height seen during the current zipline ride; each zipline packet resets
	/// it to 0.
	/// </summary>
	private float fOldZipHeight = 0.0f;
public NanoContainer nanocontainer;

public delegate void ManagerFunc( cnEvent myevent );


	private Vector3 vBroomTo;
	private float fBroomSpeed;
	private Vector3 vBroomDir;
	private bool bWater = false;
	public ActorShadowCaster shadow;


	/// <summary>
	/// The field and the MoveType property hold the same value. GotoDir writes the field directly
	/// when it switches to Dash.
	/// </summary>
	private cnAvatarStatus.MoveType moveType = cnAvatarStatus.MoveType.None;
	cnAvatarStatus.MoveType MoveType
	{
		get
		{
			return moveType;
		}
		set
		{
			moveType = value;
		}
	}

	private CharacterController controller;
	private cnAvatarAnimation ani;
	cnAvatarStatus avatarstatus;

	/// <summary>
	/// Dispatch table filled in Awake, with one delegate for each FuncType below Max.
	/// </summary>
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	void Awake() 
    {
		arrayCallFunc[(int)FuncType.Move] = new ManagerFunc( ReceiveMove );
		arrayCallFunc[(int)FuncType.MoveSlope] = new ManagerFunc( ReceiveMoveSlope );
		arrayCallFunc[(int)FuncType.Jump] = new ManagerFunc( ReceiveJump );
		arrayCallFunc[(int)FuncType.Stop] = new ManagerFunc( ReceiveStop );
		arrayCallFunc[(int)FuncType.NanoActive] = new ManagerFunc( ReceiveNanoActive );
		arrayCallFunc[(int)FuncType.Attack] = new ManagerFunc( ReceiveAttack );	
		arrayCallFunc[(int)FuncType.AttackResult] = new ManagerFunc( ReceiveAttackResult );	
		arrayCallFunc[(int)FuncType.RocketFire] = new ManagerFunc( ReceiveRocketFire );
		arrayCallFunc[(int)FuncType.GrenadeFire] = new ManagerFunc( ReceiveGrenadeFire );
		arrayCallFunc[(int)FuncType.WarHeadHit] = new ManagerFunc( ReceiveWarHeadHit );
		arrayCallFunc[(int)FuncType.EquipChange] = new ManagerFunc( ReceiveEquipChage );
		arrayCallFunc[(int)FuncType.MovePlatform] = new ManagerFunc( ReceiveMovePlatform );
		arrayCallFunc[(int)FuncType.MoveTransport] = new ManagerFunc( ReceiveMoveTransportation );
		arrayCallFunc[(int)FuncType.JumpPad] = new ManagerFunc( ReceiveJumpPad );
		arrayCallFunc[(int)FuncType.MoveZipline] = new ManagerFunc( ReceiveMoveZipline );
		arrayCallFunc[(int)FuncType.BroomStickMove] = new ManagerFunc( ReceiveBroomStick );
		arrayCallFunc[(int)FuncType.MoveLauncher] = new ManagerFunc( ReceiveMoveLauncher );
		arrayCallFunc[(int)FuncType.Regen] = new ManagerFunc( ReceiveRegen );
		arrayCallFunc[(int)FuncType.Emote] = new ManagerFunc( ReceiveEmote );
		arrayCallFunc[(int)FuncType.PcEvent] = new ManagerFunc( ReceivePcEvent );
		arrayCallFunc[(int)FuncType.MoveBelt] = new ManagerFunc( ReceiveMoveBelt );
		arrayCallFunc[(int)FuncType.MoveRope] = new ManagerFunc( ReceiveMoveRope );

            // Components are cached here and used without null checks in every handler, so the
            // object must carry a CharacterController, cnAvatarAnimation, PrintName and
            // cnAvatarStatus.
            controller = GetComponent( typeof( CharacterController ) ) as CharacterController;
            // Maps the controller's slope limit in degrees to a 0..1 value; for example a 45°
            // limit gives 1 - 0.5 = 0.5.
            slideAngleLimit = 1f - ( controller.slopeLimit / 90f );

			ani = GetComponent( typeof( cnAvatarAnimation ) ) as cnAvatarAnimation;
			pPrintName = GetComponent( typeof( PrintName ) ) as PrintName;
			avatarstatus = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
	}

	/// <summary>
	/// A speed at or above this switches GotoDir into Dash mode and makes Move play the dash
	/// animation; for example a converted speed of 25 dashes and one of 6 walks.
	/// </summary>
	private float fMinDashSpeed = 20.0f;
	/// <summary>
	/// Seconds a held key may go without a fresh movement packet before ForceUpdate stops the
	/// avatar.
	/// </summary>
	public float MoveTimeDelta = 0.7f;
	
	public void SetModel(Transform tr)
	{
		// Turns the given transform half a turn about Y. The handlers below also add 180° to the
		// root after LookAt.
		tr.localRotation = Quaternion.Euler( 0, 180, 0 );
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		// No bounds check: an ElementFuncNumber outside 0..21 throws, and the payload slots each
		// handler reads must hold the types it casts to.
		arrayCallFunc[myevent.ElementFuncNumber]( myevent );
	}

    public float slideSpeedModifier = 2f;
    private float slideAngleLimit = 0.55f;

    private Vector3 slopeMoveVector = Vector3.zero;
    public float slopeInputFactor = 0.3f;
    public float slopeSurfaceTiltFactor = 0.135f;
    public float driftCoefficient = 0.065f;

    private EnvironmentCollision enCol = new EnvironmentCollision();

	void Start () 
    {
        // Only set when a Rigidbody is present; without this, physics could tip the avatar.
        if (rigidbody)
            rigidbody.freezeRotation = true;
	}

	// 재생성되었을때 자신이 있으므로
	void ReceiveRegen(cnEvent myevent)
	{
		// Unlike most handlers, which read slot 1, this one reads its payload from slot 0 of the
		// event.
		sP_FE2CL_PC_REGEN RegenInfo = (sP_FE2CL_PC_REGEN)myevent[0];

		Status pStatus = GetComponent( typeof( Status ) ) as Status;
		pStatus.iCurHP = RegenInfo.PCRegenDataForOtherPC.iHP;
		pStatus.iSkillconditionBitFlag = RegenInfo.PCRegenDataForOtherPC.iConditionBitFlag;
		pStatus.iSpecialState = RegenInfo.PCRegenDataForOtherPC.iSpecialState;
		pStatus.UpdateSkillBuff();

		// 위치 이동
		Vector3 pos = Vector3.zero;
		// Server coordinates are converted into the client's frame before the avatar is teleported
		// to its respawn point.
		CoordUtil.ServerToClient(ref RegenInfo.PCRegenDataForOtherPC.iX, ref RegenInfo.PCRegenDataForOtherPC.iY, ref RegenInfo.PCRegenDataForOtherPC.iZ, ref pos);
		transform.position = pos;
		// 스탠드로 설정, kMove = 0, MoveDirNum = 0
		GotoDir(Vector3.zero, 0);
		
		// 날아가는 중일수도 있으니 착지
		ani.AvatarJump();
	}

	void ReceiveEquipChage(cnEvent myevent)
	{
		// pAvatarStatus is fetched again here rather than taken from the cached avatarstatus; both
		// point to the same component.
		sP_FE2CL_PC_EQUIP_CHANGE ChangeInfo = (sP_FE2CL_PC_EQUIP_CHANGE)myevent[1];
		cnAvatarStatus pAvatarStatus = ( cnAvatarStatus )GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus;
		Logger.Log( "ReceiveEquipChage " + ChangeInfo.iEquipSlotNum );
		Logger.Log( "ReceiveEquipChage ID " + ChangeInfo.EquipSlotItem.iID + " " + pAvatarStatus.iEquipSlot[ChangeInfo.iEquipSlotNum] );
		// 교체할 필요가 없으면 out
		if( pAvatarStatus.iEquipSlot[ChangeInfo.iEquipSlotNum] == ChangeInfo.EquipSlotItem.iID )
			return;
		// 배틀 가방에 있는 아이템을 착용하면, 인벤에 안 넣어짐,[cb] 인벤에 못 넣어지는 아이템으로 서버 처리.
		if( ChangeInfo.iEquipSlotNum == 7 )
		{
			// A slot-7 change is applied as an empty item (id 0) in slot 0. It then falls into the
			// weapon branch and resets the weapon animation.
			ChangeInfo.iEquipSlotNum = 0;
			ChangeInfo.EquipSlotItem.iID = 0; //교체가 끝나면 무기 착용.
		}
		pAvatarStatus.EquipItem( (int)ChangeInfo.iEquipSlotNum, ChangeInfo.EquipSlotItem );
		if( ChangeInfo.iEquipSlotNum == 0 ) // weapon
		{
			ani.ChangeWpn( 0 );
		}
	}
	void ReceiveEmote(cnEvent myevent)
	{
		sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT Req = (sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT)myevent[1];
		int aniTypeNum = Req.iEmoteCode;
		ani.AvatarEmote( aniTypeNum );
	}
	void ReceiveAttack(cnEvent myevent)
	{
		// Payload layout: slot 2 holds the target kind and slot 3 the attack result. The handler
		// writes its outputs back into slots 0 (this transform) and 1 (bullet count) so the sender
		// can read them.
		sAttackResult result = (sAttackResult)myevent[3];
		int type = (int)myevent[2];
		myevent[0] = transform;
		cnAvatarStatus pAvatarStatus = ( cnAvatarStatus )GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus; 
		myevent[1] = ( System.Object ) Attack( result, type);
		
		ani.AvatarAttack( true );
	}
	
	/// <summary>
	/// Turns toward the target and returns the current bullet count. Type 2 looks the target up
	/// among players; any other value looks it up among NPCs.
	/// </summary>
	public int Attack( sAttackResult result, int type )
	{
		Transform tr;
		if( type == 2 )
			tr = UserContainer.SearchPlayer( result.iID );
		else
			tr = NpcContainer.SearchNpc( result.iID );
		if( tr )
		{
			Vector3 look = tr.position;
			// Keeping the avatar's own height in the look point limits LookAt to a yaw turn with
			// no tilt.
			look.y = transform.position.y;
			transform.LookAt( look );
			// After LookAt the root faces the target; the extra half turn points its back at the
			// target.
			transform.Rotate( 0,180,0 );
		}

		cnAvatarStatus pAvatarStatus = ( cnAvatarStatus )GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus; 

		ani.AvatarAttack( true );
		return pAvatarStatus.iBulletNum;
	}

	void ReceiveAttackResult(cnEvent myevent)
	{
		sAttackResult result = (sAttackResult)myevent[1];
		Status pStatus = ( Status ) GetComponent( typeof( Status ) ) as Status;
		// HP comes straight from the server. Any value at or below 0, for example -5, plays the
		// death animation; the server stays in charge of HP.
		pStatus.iCurHP = result.iHP;
		
		if( pStatus.iCurHP <= 0 )
		{
			ani.AvatarDead();
		}
		
		// Hands this transform back to the sender through slot 0.
		myevent[0] = transform;
	}
	
	/// <summary>
	/// Does the same as ReceiveAttackResult without the cnEvent wrapper, for callers that already
	/// hold an sAttackResult.
	/// </summary>
	public void AttackResult( sAttackResult result )
	{
		Status pStatus = ( Status ) GetComponent( typeof( Status ) ) as Status;
		pStatus.iCurHP = result.iHP;
		
		if( pStatus.iCurHP <= 0 )
		{
			ani.AvatarDead();
		}
	}

	// 나노 정보 
	void ReceiveNanoActive(cnEvent myevent)
	{
		sP_FE2CL_NANO_ACTIVE NanoActive = (sP_FE2CL_NANO_ACTIVE)myevent[1];
		nanocontainer = (NanoContainer)GetComponent(typeof(NanoContainer));

		sNanoInfo NanoInfo = new sNanoInfo();
		// The server's -1 and 0 are swapped on the way into sNanoInfo: server -1 becomes 0, server
		// 0 becomes -1, and any other id such as 7 passes through as is.
		if( NanoActive.Nano.iID == -1 )
			NanoInfo.iNanoID = 0;
		else if( NanoActive.Nano.iID == 0 ) 
			NanoInfo.iNanoID = -1;
		else
			NanoInfo.iNanoID = NanoActive.Nano.iID;
		NanoInfo.iNanoSkillID = NanoActive.Nano.iSkillID;
		NanoInfo.iNanoStamina = NanoActive.Nano.iStamina;
		nanocontainer.AddNano(NanoInfo);
		// The passive skill is turned on whenever the packet adds any time buff other than
		// eCSTB_None.
		nanocontainer.SetPassiveSkill(NanoActive.eCSTB___Add != eCharStatusTimeBuffID.eCSTB_None);
		cnAvatarStatus pAvatarStatus = ( cnAvatarStatus )GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus; 
		// The slot stores the raw server id, before the swap above.
		pAvatarStatus.iCurActiveNanoSlot = NanoActive.Nano.iID;

		Status pStatus = ( Status ) GetComponent( typeof( Status ) ) as Status;
		pStatus.iSkillconditionBitFlag = NanoActive.iConditionBitFlag;
		pStatus.UpdateSkillBuff();

		// 감정표현 중에 나노 활성화.
		if( ani && ani.bEmote == true )
		{
			ani.EndEmote();
			ani.AvatarStand();
		}
		// Searches the whole scene for the info panel on every nano change, and only hides its
		// nano rendering if one exists.
		CnGuiMonster_info monsterinfo = (CnGuiMonster_info)FindObjectOfType( typeof( CnGuiMonster_info ) );
		if( monsterinfo )
			monsterinfo.RenderNano = false;
	}
	// 로켓계열 공격
	void ReceiveRocketFire(cnEvent myevent)
	{
		sP_FE2CL_PC_ROCKET_STYLE_FIRE Bullet = (sP_FE2CL_PC_ROCKET_STYLE_FIRE)myevent[1];

		// A shot that turns the nano off clears the active slot to -1 and adds an empty nano entry
		// with id -1.
		if (Bullet.bNanoDeactive != 0)
		{
			cnAvatarStatus pAvatarStatus = ( cnAvatarStatus )GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus; 
			pAvatarStatus.iCurActiveNanoSlot = -1; 
			sNanoInfo	nano	= new sNanoInfo();
			nano.iNanoID = -1;
			NanoContainer nanocontainer = (NanoContainer)GetComponent(typeof(NanoContainer));
			nanocontainer.AddNano(nano);
		}

		sWarheadInfo warhead = new sWarheadInfo();
		// The skill id is kept only for skill attacks and is 0 otherwise. iType always gets the
		// bullet's table id.
		if ( Bullet.Bullet.eAT == eAttackType.eAT_Skill )
		{
			warhead.iSkillID = Bullet.Bullet.iID;
		}
		else
		{
			warhead.iSkillID = 0;
		}
		warhead.iType = Bullet.Bullet.iID;
		warhead.iID = Bullet.iBulletID;
		warhead.bUpdate = true;
		CoordUtil.ServerToClient (ref Bullet.iX, ref Bullet.iY, ref Bullet.iZ, ref warhead.kStartPos);
		CoordUtil.ServerToClient (ref Bullet.iToX, ref Bullet.iToY, ref Bullet.iToZ, ref warhead.kToPos);

		warhead.bOther = true;
		cnWarHeadContainer pWarheadContainer = (cnWarHeadContainer)GetComponent(typeof(cnWarHeadContainer));
		// Non-skill shots start from the "Gtag01" muzzle if the model has one, and the target is
		// leveled to that height so the shot flies flat. Skill shots keep the server start raised
		// by 0.8.
		if (warhead.iSkillID == 0)
		{
			Transform guntag = AvatarUtil.FindObjectByName (transform, "Gtag01");
			if (guntag)
			{
				warhead.kStartPos = guntag.position;
				warhead.kToPos.y = warhead.kStartPos.y;
			}
		}
		else
		{
			warhead.kStartPos.y += 0.8f;
		}
		pWarheadContainer.AddWarHead (warhead);

		// From here kToPos only sets the avatar's facing. Leveling it to the avatar's height keeps
		// the turn horizontal.
		warhead.kToPos.y = transform.position.y;
		Vector3 look = warhead.kToPos;
		transform.LookAt( look );
		// After LookAt, 180° is added to the yaw and pitch and roll are dropped, so the root's
		// back faces the target.
		Quaternion qRotate = Quaternion.Euler(0, transform.rotation.eulerAngles.y + 180f, 0);
		transform.rotation = qRotate;
		
		ani.AvatarAttack( true );
	}

	// 병사 계열 공격
	void ReceiveGrenadeFire(cnEvent myevent)
	{
		sP_FE2CL_PC_GRENADE_STYLE_FIRE Bullet = (sP_FE2CL_PC_GRENADE_STYLE_FIRE)myevent[1];

		if (Bullet.bNanoDeactive != 0)
		{
			cnAvatarStatus pAvatarStatus = ( cnAvatarStatus )GetComponent( typeof( cnAvatarStatus ) ) as cnAvatarStatus; 
			pAvatarStatus.iCurActiveNanoSlot = -1; 
			sNanoInfo	nano	= new sNanoInfo();
			nano.iNanoID = -1;
			NanoContainer nanocontainer = (NanoContainer)GetComponent(typeof(NanoContainer));
			nanocontainer.AddNano(nano);
		}

		sWarheadInfo warhead = new sWarheadInfo();
		if ( Bullet.Bullet.eAT == eAttackType.eAT_Skill )
			warhead.iSkillID = Bullet.Bullet.iID;
		else
			warhead.iSkillID = 0;
		warhead.iType = Bullet.Bullet.iID;
		warhead.iID = Bullet.iBulletID;
		warhead.bUpdate = true;
		// Grenades always start 0.8 above the avatar's own position; the server start coordinates
		// are not used.
		warhead.kStartPos = transform.position;
		warhead.kStartPos.y += 0.8f;
		CoordUtil.ServerToClient (ref Bullet.iToX, ref Bullet.iToY, ref Bullet.iToZ, ref warhead.kToPos);

		warhead.bOther = true;
		cnWarHeadContainer pWarheadContainer = (cnWarHeadContainer)GetComponent(typeof(cnWarHeadContainer));
		pWarheadContainer.AddWarHead (warhead);

		warhead.kToPos.y = transform.position.y;
		Vector3 look = warhead.kToPos;

		transform.LookAt( warhead.kToPos );
		Quaternion qRotate = Quaternion.Euler(0, transform.rotation.eulerAngles.y + 180f, 0);
		transform.rotation = qRotate;

		ani.AvatarAttack( true );
	}

	/// <summary>
	/// Waits for the effect's asset bundle request to finish, polling once per frame, then spawns
	/// it. If PreloadEffect returns null, it spawns at once. The spawned effect's particles are
	/// scaled and, if pRoot is given, parented to it.
	/// </summary>
	IEnumerator LoadEffect(int iNum, Vector3 pos, Quaternion qR, float scale, Transform pRoot) 
	{
		AssetBundleRequest effect = EffectController.PreloadEffect(iNum);
		if (effect != null)
		{
			while (!effect.isDone)
			{
				yield return 0;
			}
		}

		GameObject obj = EffectController.InstantiateEffectPriority(iNum, pos, qR, 2);
		if (obj != null)
		{
			(obj.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController).SetParticleScale(scale);
			if (pRoot)
				obj.transform.parent = pRoot;
		}
	}

	// 명중 알림
	void ReceiveWarHeadHit(cnEvent myevent)
	{
		// Payload layout: slot 1 is the warhead index, slot 2 the bullet, and slots 3 onward the
		// transforms that were hit.
		int wh = (int)myevent[1];
		cnWarHeadContainer pWarheadContainer = (cnWarHeadContainer)GetComponent(typeof(cnWarHeadContainer));
		
		int iTargetEffectNum;
		sPCBullet Bullet = (sPCBullet)myevent[2];
		if ( Bullet.eAT == eAttackType.eAT_Skill )
		{
			// Skill bullets read their hit effect from table 12 (m_iTargetEffect) and item bullets
			// from table 25 (m_iEffect1). Both look up the row by the bullet's id.
			SkillElement element = (SkillElement)TableContainer.GetTableData( 12, 0, Bullet.iID );
			iTargetEffectNum = element.m_iTargetEffect;
		}
		else
		{
			ItemElement element = (ItemElement)TableContainer.GetTableData( 25, 0, Bullet.iID );
			iTargetEffectNum = element.m_iEffect1;
		}
		BulletElement BulletEffect = BulletContainer.GetTableData(iTargetEffectNum);

		// The impact effect plays where the warhead is and is parented to the shooter, then the
		// warhead object is destroyed. If that slot is already empty, both steps are skipped.
		if (pWarheadContainer.pWarHead[wh] != null)
		{
			Transform tr = pWarheadContainer.pWarHead[wh].transform;
			//effect 출력
			if (BulletEffect != null)
				StartCoroutine(LoadEffect(BulletEffect.m_iSuccScript, tr.position, tr.rotation, BulletEffect.m_fSuccModelScale, transform));
			Destroy (pWarheadContainer.pWarHead[wh]);
		}
		// Targets are only told of damage when a bullet effect row was found.
		if (BulletEffect != null)
		{
			for ( int i = 3 ; i < myevent.GetCount() ; ++i )
			{
				Transform attacked = (Transform)myevent[i];
				if (attacked == null)
					continue;
				// Each target gets a "Damage" message carrying zeros in slots 0 and 1 and this
				// shooter in slot 2. Targets without a Damage receiver are skipped without an
				// error.
				cnEvent myEvent = new cnEvent();
				myEvent[0] = 0;
				myEvent[1] = 0;
				myEvent[2] = transform;
				attacked.SendMessage("Damage", myEvent, SendMessageOptions.DontRequireReceiver);
				// The hit effect on a target sits 1 unit above its pivot at half the success
				// scale, and follows the target.
				StartCoroutine( LoadEffect(BulletEffect.m_iSuccScript, attacked.position + new Vector3(0f, 1f, 0f), attacked.rotation, BulletEffect.m_fSuccModelScale * 0.5f, attacked) );
			}
		}
		
	}
	
	void ReceiveMove(cnEvent myevent)
	{
		sP_FE2CL_PC_MOVE move = (sP_FE2CL_PC_MOVE)myevent[1];
		Move(move);
	}
	void ReceiveMovePlatform(cnEvent myevent)
	{
		sP_FE2CL_PC_MOVEPLATFORM move = (sP_FE2CL_PC_MOVEPLATFORM)myevent[1];
		MovePlatform( move );
	}
	void ReceiveMoveBelt(cnEvent myevent)
	{
		sP_FE2CL_PC_BELT move = (sP_FE2CL_PC_BELT)myevent[1];
		MoveBelt( move );
	}
	void ReceiveMoveRope(cnEvent myevent)
	{
		sP_FE2CL_PC_ROPE move = (sP_FE2CL_PC_ROPE)myevent[1];
		MoveRope( move );
	}
	void ReceiveMoveSlope(cnEvent myevent)
	{
		sP_FE2CL_PC_SLOPE move = (sP_FE2CL_PC_SLOPE)myevent[1];
		MoveSlope( move );
	}
	void ReceiveMoveTransportation(cnEvent myevent)
	{
		sP_FE2CL_PC_MOVETRANSPORTATION move = (sP_FE2CL_PC_MOVETRANSPORTATION)myevent[1];
		MoveTransportation( move );
	}
	void ReceiveStop(cnEvent myevent)
	{
		sP_FE2CL_PC_STOP stop = (sP_FE2CL_PC_STOP)myevent[1];
		Stop(stop);
	}
	void ReceiveJump(cnEvent myevent)
	{
		sP_FE2CL_PC_JUMP jump = (sP_FE2CL_PC_JUMP)myevent[1];
		Jump( jump );
	}
	void ReceiveJumpPad(cnEvent myevent)
	{
		sP_FE2CL_PC_JUMPPAD jump = (sP_FE2CL_PC_JUMPPAD)myevent[1];
		JumpPad( jump );
	}
	public void Move(sP_FE2CL_PC_MOVE move)
	{
		Vector3 pos = new Vector3();
		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		transform.position = pos;
		float speed = CoordUtil.Distance_SToC (move.iSpeed);

		Vector3 dir = Vector3.zero;
		// Server Z is the vertical axis. So fVZ becomes client y and fVY becomes client z; for
		// example fVX 1, fVY 2, fVZ 3 gives dir (1, 3, 2).
		dir.x = move.fVX; dir.y = move.fVZ; dir.z = move.fVY;
		fVelocityZ = move.fVZ;
		// The heading is only taken from the packet when there is movement, so a zero-velocity
		// update keeps the current facing.
		if (dir.magnitude > 0) 
			SetAngle(move.iAngle);
		GotoDir( dir, speed );
		// Resetting fMoveTime restarts the lag timer in ForceUpdate; every movement handler does
		// this.
		fMoveTime = 0;
		MoveDirNum = move.cKeyValue;

		// The speed alone picks dash or walk animation, matching the Dash switch inside GotoDir.
		if( speed >= fMinDashSpeed )
			ani.AvatarDash( (AvatarUtil.DirNum)MoveDirNum );
		else
			ani.AvatarMoveForce( MoveDirNum );
	}
	
	public void MovePlatform( sP_FE2CL_PC_MOVEPLATFORM move)
	{
		Vector3 pos = new Vector3();
		// Both the absolute position and the platform-local position arrive. The absolute one is
		// used if no platform with iPlatformID is found in the scene.
		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		Vector3 lPos = new Vector3();
		CoordUtil.ServerToClient (ref move.iLcX, ref move.iLcY, ref move.iLcZ, ref lPos);
		transform.position = pos;
		// Searches by tag on every packet and takes the first trigger whose objectId matches.
		GameObject[] platformObs = GameObject.FindGameObjectsWithTag("EpPlatformTrigger");
		foreach (GameObject platformOb in platformObs)
		{
			EpPlatformTrigger platformTrigger = platformOb.GetComponent(typeof(EpPlatformTrigger)) as EpPlatformTrigger;
			if (platformTrigger != null && platformTrigger.objectId == move.iPlatformID)
			{
				// Local server architecture: actual position is the player's local position + the platform's server position.
				transform.position = lPos + platformTrigger.transform.position;
				
				// Instant wrap to platform.
				enCol.currentPlatform = platformTrigger;
				// Stores the platform's position now, so carry deltas computed later start from
				// this frame and not from an older one.
				enCol.platformPosition = platformTrigger.transform.position;
				break;
			}
		}

		float speed = CoordUtil.Distance_SToC (move.iSpeed);
		Vector3 dir = Vector3.zero;
		dir.x = move.fVX; dir.y = move.fVZ; dir.z = move.fVY;
		fVelocityZ = move.fVZ;
		// Unlike Move, the heading is always taken from the packet here, even at zero velocity.
		SetAngle(move.iAngle);
		GotoDir( dir, speed );
		fMoveTime = 0;
		MoveDirNum = move.cKeyValue;
		ani.AvatarMoveForce(MoveDirNum);
	}
	
	public void MoveBelt( sP_FE2CL_PC_BELT move)
	{
		Vector3 pos = new Vector3();
		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		Vector3 lPos = new Vector3();
		CoordUtil.ServerToClient (ref move.iLcX, ref move.iLcY, ref move.iLcZ, ref lPos);
		transform.position = pos;
		GameObject[] beltObs = GameObject.FindGameObjectsWithTag("EpBeltTrigger");
		foreach (GameObject beltOb in beltObs)
		{
			EpBeltTrigger beltTrigger = beltOb.GetComponent(typeof(EpBeltTrigger)) as EpBeltTrigger;
			// Same lookup as MovePlatform. Only the belt reference is kept, with no position
			// snapshot.
			if (beltTrigger != null && beltTrigger.objectId == move.iBeltID)
			{
				// Local server architecture: actual position is the player's local position + the platform's server position.
				transform.position = lPos + beltTrigger.transform.position;
				
				enCol.currentBelt = beltTrigger;
				break;
			}
		}

		float speed = CoordUtil.Distance_SToC (move.iSpeed);
		Vector3 dir = Vector3.zero;
		dir.x = move.fVX; dir.y = move.fVZ; dir.z = move.fVY;
		fVelocityZ = move.fVZ;
		SetAngle(move.iAngle);
		GotoDir( dir, speed );
		fMoveTime = 0;
		MoveDirNum = move.cKeyValue;
		ani.AvatarMoveForce(MoveDirNum);
	}
	
	public void MoveRope( sP_FE2CL_PC_ROPE move)
	{
		Vector3 pos = new Vector3();
		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		transform.position = pos;

        // Uses the same axis swap as Move. EpUpdate moves along RopeVector at RopeSpeed each
        // frame; GotoDir is not called, so kMoveDir and the Dash switch are left alone.
        RopeVector.x = move.fVX; RopeVector.y = move.fVZ; RopeVector.z = move.fVY;
        RopeSpeed = CoordUtil.Distance_SToC(move.iSpeed);

		iRopeDir = move.cKeyValue;
		
		GameObject[] RopeObs = GameObject.FindGameObjectsWithTag("EpRopeTrigger");
		foreach (GameObject RopeOb in RopeObs)
		{
			EpRopeTrigger RopeTrigger = RopeOb.GetComponent(typeof(EpRopeTrigger)) as EpRopeTrigger;
			if (RopeTrigger != null && RopeTrigger.objectId == move.iRopeID)
			{
				enCol.currentRope = RopeTrigger;
				break;
			}
		}
		
		SetAngle(move.iAngle);
		fMoveTime = 0;

		// Set after the lookup. The rope branch of EpUpdate also requires enCol.currentRope to be
		// non-null, otherwise the avatar falls back to normal movement.
		MoveType = cnAvatarStatus.MoveType.EpRope;
			if (enCol.currentRope)
		ani.AvatarRope( enCol.currentRope.moveType, iRopeDir );
	}
	
	public void MoveSlope( sP_FE2CL_PC_SLOPE move)
	{
		Vector3 pos = new Vector3();
		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		// Cleared first, so an iSlopeID with no matching trigger leaves it null, and EpUpdate then
		// slides toward the avatar's own forward direction.
		enCol.currentSlope = null;
		transform.position = pos;

		fSlopSpeed = CoordUtil.Distance_SToC (move.iSpeed);
		fMoveTime = 0;
		MoveDirNum = move.cKeyValue;

		// Starting drift vector, with server Z as height; EpUpdate decays and steers it each
		// frame.
		slopeMoveVector.x = move.fVX; slopeMoveVector.y = move.fVZ; slopeMoveVector.z = move.fVY;
		
		GameObject[] SlopeObs = GameObject.FindGameObjectsWithTag("EpSlopeTrigger");
		foreach (GameObject SlopeOb in SlopeObs)
		{
			EpSlopeTrigger SlopeTrigger = SlopeOb.GetComponent(typeof(EpSlopeTrigger)) as EpSlopeTrigger;
			if (SlopeTrigger != null && SlopeTrigger.objectId == move.iSlopeID)
			{
				enCol.currentSlope = SlopeTrigger;
				break;
			}
		}

		SetAngle(move.iAngle);
		// Set after all other steps because nothing in this method resets MoveType afterwards,
		// unlike in GotoDir.
		MoveType = cnAvatarStatus.MoveType.EpSlope;
		ani.AvatarSlope(2);
	}
	
	public void MoveTransportation( sP_FE2CL_PC_MOVETRANSPORTATION move)
	{
		Vector3 pos = new Vector3();
		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		Vector3 lPos = new Vector3();
		CoordUtil.ServerToClient (ref move.iLcX, ref move.iLcY, ref move.iLcZ, ref lPos);
		cnBusMoveController pBus = cnBusContainer.SearchBus(move.iT_ID);
		// If the bus is found, the local offset is applied to the bus's current client position
		// and the bus is recorded for carry. Otherwise the absolute position is used.
		if (pBus)
		{
			transform.position = pBus.transform.position + lPos;
			enCol.currentBus = pBus;
			enCol.busPosition = pBus.transform.position;
		}
		else
		{
			transform.position = pos;
		}

		float speed = CoordUtil.Distance_SToC (move.iSpeed);
		Vector3 dir = Vector3.zero;
		dir.x = move.fVX; dir.y = move.fVZ; dir.z = move.fVY;
		SetAngle(move.iAngle);
		GotoDir( dir, speed );
		fMoveTime = 0;
		MoveDirNum = move.cKeyValue;
		ani.AvatarMoveForce(MoveDirNum);
	}
	public void Stop(sP_FE2CL_PC_STOP stop)
	{
		Vector3 pos = Vector3.zero;
		CoordUtil.ServerToClient(ref stop.iX, ref stop.iY, ref stop.iZ, ref pos);
		transform.position = pos;
		MoveDirNum = 0;
		// Zero speed and direction also clear Dash and any slope or zipline mode through GotoDir.
		GotoDir(Vector3.zero, 0);
		
		ani.AvatarStandForce();
	}
	public void Jump(sP_FE2CL_PC_JUMP jump)
    {
        Vector3 pos = new Vector3();
        CoordUtil.ServerToClient(ref jump.iX, ref jump.iY, ref jump.iZ, ref pos);
        transform.position = pos;

        float speed = CoordUtil.Distance_SToC(jump.iSpeed);
        Vector3 dir = Vector3.zero;
        // Jump velocities arrive as integers in server units and are converted, unlike the float
        // velocities of Move.
        dir.x = CoordUtil.Distance_SToC(jump.iVX);
        dir.y = CoordUtil.Distance_SToC(jump.iVZ);
        dir.z = CoordUtil.Distance_SToC(jump.iVY);
        SetAngle(jump.iAngle);
        GotoDir(dir, speed);
        fMoveTime = 0;
        MoveDirNum = jump.cKeyValue;

        // Key codes of 50 and up also carry a double-jump side in multiples of 50. For example 53
        // gives side 1 (left) and key 3, and 103 gives side 2 and key 3; any side other than 1
        // plays the right animation.
        if (MoveDirNum >= 50)
        {
            int direction = MoveDirNum / 50;
            MoveDirNum -= (byte) (direction * 50);
            DJump(direction);
        }
        else
        {
            Jump();
        }
    }
	
	public void JumpPad(sP_FE2CL_PC_JUMPPAD jump)
	{
		Vector3 pos = new Vector3();
		CoordUtil.ServerToClient(ref jump.iX, ref jump.iY, ref jump.iZ, ref pos);
		transform.position = pos;

		Vector3 dir = Vector3.zero;
		dir.x = CoordUtil.Distance_SToC (jump.iVX);
		dir.y = CoordUtil.Distance_SToC (jump.iVZ);
		dir.z = CoordUtil.Distance_SToC (jump.iVY);
		// Speed is the horizontal length only; for example dir (3, 10, 4) gives speed 5 and leaves
		// 10 as vertical velocity in GotoDir.
		Vector3 dir2 = dir;
		dir2.y = 0;
		float speed = dir2.magnitude;
		SetAngle(jump.iAngle);
		GotoDir( dir, speed );
		fMoveTime = 0;
		MoveDirNum = jump.cKeyValue;

		Jump();
		ani.AvatarJumpPad();
	}
	
	/// <summary>
	/// Leaves any attached mode: MoveType becomes None and the slope, platform and bus references
	/// are dropped so no carry applies in the air.
	/// </summary>
	private void Jump()
    {
        MoveType = cnAvatarStatus.MoveType.None;
        enCol.currentSlope = null;
        enCol.currentPlatform = null;
        enCol.currentBus = null;
		ani.AvatarJump();
		avatarstatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Zipline, false);
    }

    /// <summary>
    /// Clears the same state as Jump() but plays a side-specific double-jump animation instead of
    /// AvatarJump.
    /// </summary>
    private void DJump(int i)
    {
        MoveType = cnAvatarStatus.MoveType.None;
        enCol.currentSlope = null;
        enCol.currentPlatform = null;
        enCol.currentBus = null;
        if (i == 1)
        {
            ani.Avatar_DJumpL();
        }
        else
        {
            ani.Avatar_DJumpR();
        }
    }
	void ReceiveMoveZipline(cnEvent myevent)
	{
		sP_FE2CL_PC_ZIPLINE move = (sP_FE2CL_PC_ZIPLINE)myevent[1];
		Vector3 pos = new Vector3();
		zipFrom = new Vector3();

		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		CoordUtil.ServerToClient(ref move.iStX, ref move.iStY, ref move.iStZ, ref zipFrom);
		// The travel direction uses the float conversion, while position and start use the integer
		// one.
		CoordUtil.ServerToClientF(ref move.fVX, ref move.fVY, ref move.fVZ, ref zipvectorTo);

		transform.position = pos; //라인 끝 작은 턱에 부드럽게 쳐박혔다 조금씩 오르는 이슈 방지.
		fOldZipHeight = 0;
		// The ride ends when the moved distance equals the maximum or the server sets bDown. The
		// avatar then drops into a normal jump with the pistol shown.
		if( move.fMaxDistance == move.fMovDistance || move.bDown == 1 )
		{
			// 도착위치(라인 끝 또는 서버 tick time에 dist max)에 도달하면, 서버가 down=1주고, 클라는 중단.
			transform.position = pos;
			MoveType = cnAvatarStatus.MoveType.None;
			ani.AvatarZipline(0);
			ani.ShowPistol();
			ani.AvatarJump();
			
			avatarstatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Zipline, false);

			fOldZipHeight = 0;
		}
		else
		{
			// 아직 도착하지 않은 경우, 이동 중 update.
			fMoveLength = move.fMovDistance;
			fZipSpeed = CoordUtil.Distance_SToC (move.iSpeed);

			// GotoDir resets MoveType to None, so EpZipline must be set after it. It passes the
			// current fMoveSpeed; the EpZipline branch of EpUpdate moves by zipvectorTo times
			// fZipSpeed instead.
			GotoDir(zipvectorTo, fMoveSpeed);
            MoveType = cnAvatarStatus.MoveType.EpZipline;
            ani.AvatarZipline(2);

			avatarstatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Zipline, false);
		}
	}
	//사용자 낙하산
	void ReceiveMoveLauncher(cnEvent myevent)
	{
		sP_FE2CL_PC_LAUNCHER move = (sP_FE2CL_PC_LAUNCHER)myevent[1];
		Vector3 pos = new Vector3();
		zipFrom = new Vector3();
		
		CoordUtil.ServerToClient(ref move.iX, ref move.iY, ref move.iZ, ref pos);
		CoordUtil.ServerToClient(ref move.iVX, ref move.iVY, ref move.iVZ, ref zipvectorTo);
        // Only for the JPN locale and an iCliTime whose remainder by 1000 is 1, fDashTime is taken
        // from iCliTime scaled by 0.000001 before the common steps below.
        if (localized.local == eLocal.JPN && move.iCliTime % 1000 == 1)
        {
            fVelocityZ = CoordUtil.Distance_SToC(move.iSpeed);
            transform.position = pos;
            SetAngle(move.iAngle);
            MoveType = cnAvatarStatus.MoveType.Dash;
            fDashTime = move.iCliTime * 0.000001f;
        }
		fVelocityZ = CoordUtil.Distance_SToC(move.iSpeed);
		transform.position = pos;
		SetAngle(move.iAngle);
		// A zero launch vector ends the launch at once as a jump. Otherwise EpUpdate flies the
		// avatar with gravity; fVelocityZ greater than 0 selects the rising launcher animation.
		if (zipvectorTo.magnitude == 0)
		{
			MoveType = cnAvatarStatus.MoveType.None;
			ani.ShowPistol();
			ani.AvatarJump();
		}
		else
		{

			ani.HidePistol();
            MoveType = cnAvatarStatus.MoveType.EpLauncher;
                ani.AvatarLauncher(fVelocityZ > 0);
		}
	}
	/// <summary>
	/// Sets an absolute yaw in degrees and clears pitch and roll.
	/// </summary>
	public void SetAngle(float fYaw)
	{
		transform.rotation = Quaternion.Euler(0, fYaw, 0);
	}

	/// <summary>
	/// Leaving zipline mode here re-shows the pistol and the back attachment. Every call resets
	/// MoveType to None and drops the slope, so callers that need a special mode must set it
	/// afterwards.
	/// </summary>
	public void GotoDir( Vector3 vDir, float fSpeed) 
	{
		if (moveType == cnAvatarStatus.MoveType.EpZipline)
		{
			ani.ShowPistol();
			avatarstatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Back, true);
		}

        MoveType = cnAvatarStatus.MoveType.None;
        enCol.currentSlope = null;

		fMoveSpeed = fSpeed;
		kMoveDir = vDir;

		// calc fVelocityZ : don't y axix component
		fVelocityZ = kMoveDir.y;
		kMoveDir.y = 0;
		kMoveDir.Normalize();

		if( fSpeed >= fMinDashSpeed )
		{
			moveType = cnAvatarStatus.MoveType.Dash;
			fDashSpeed = fSpeed;
		}
	}
	Vector3 zipFrom;
	Vector3 zipvectorTo;
	float fMoveLength;
	float fZipSpeed;
	float fSlopSpeed;
	float fDashSpeed;
	
	bool bLagMove = false;
	float fMoveTime = 0;
	float fDashTime = 0;
	Transform hand;
	Transform Toe;
	/// <summary>
	/// Used unchanged as the key code given to AvatarRope each frame.
	/// </summary>
	private int iRopeDir;		//현재 이동키 정보. 로프타기 시 감속/가속/지상이동/정지 구분방법으로 쓰임.
	private Vector3 RopeVector; //로프 타기 방향.
	private float RopeSpeed;	//로프 이동 스피드.

	void ReceiveBroomStick(cnEvent myevent)
	{
		// Payload layout: slot 1 is the on/off flag, slot 2 the target and slot 3 a speed.
		SetBroomStick((bool)myevent[1], (Vector3)myevent[2], (float)myevent[3]);
	}
	public void SetBroomStick( bool bFlag , Vector3 vTo, float speed)
	{
		if( bFlag == true )
		{
			// On entry the first target is the current position, so the avatar first holds still;
			// later packets supply real targets.
			if (moveType != cnAvatarStatus.MoveType.BroomStick)
			{
				vTo = transform.position;// PrintName 표시 좌표 오류 방지.
				vBroomTo = vTo;
				ani.AvatarBroomStick(true);
			}
			MoveType = cnAvatarStatus.MoveType.BroomStick;

		}
		else
		{
			// Turning the broom off teleports to the last target before releasing the mode.
			transform.position = vBroomTo;
			MoveType = cnAvatarStatus.MoveType.None;
			ani.AvatarBroomStick(false);
		}

		// If the avatar is more than 5 units from the previous target, it jumps there before
		// heading for the new one.
		if( (vBroomTo - transform.position).magnitude > 5.0f )
		{
			// 직선가속, 안정화 대기 안쓰고 위치값 변경
			transform.position = vBroomTo;
		}
		vBroomTo = vTo;
		fBroomSpeed = speed;
		
		// 이동방향 벡터
		vTo = vBroomTo - transform.position;
		// The speed argument is replaced by the distance to the new target, so a broom move takes
		// about one second. For example, a target 3 units away gives 3 units per second.
		fBroomSpeed = vTo.magnitude;
		if( fBroomSpeed > 0.0001f )
		{
			vBroomDir = vTo;
			vBroomDir.y = 0;
		}
    }

    // cnFELocalAvatarController.cs와 모두 적용 when updating
	bool EpUpdate()
	{
		if( moveType == cnAvatarStatus.MoveType.EpSlope )
		{
			float fSpeed = 2.0f;
			Vector3 sMin = Vector3.zero;
			Vector3 sMax = Vector3.zero;
			if( enCol.currentSlope )
			{
				// Walks the slope's waypoint list. It picks the closest waypoint with a successor
				// whose direction from the avatar opposes the segment direction, which means the
				// avatar is already past it. That segment's ends become sMin and sMax.
				Waypoint wp = enCol.currentSlope.head;
				fSpeed = enCol.currentSlope.speed;
                float fMinDist = float.MaxValue;
				for( ; wp != null ; wp = wp.next )
				{
                    Vector3 vToPlayer = wp.transform.position - transform.position;
					float fDist = vToPlayer.magnitude;
                    if (fMinDist > fDist && wp.next != null)
					{
						Vector3 v1 = wp.transform.position;
						Vector3 v2 = wp.next.transform.position;
						Vector3 vToWall = v2 - v1;
						vToPlayer.Normalize();
						vToWall.Normalize();
                        if (Vector3.Dot(vToPlayer, vToWall) < 0)
						{
							fMinDist = fDist;
							sMin = v1;
							sMax = v2;
						}
					}

				}
			}
			else
			{
				sMin = transform.position;
				sMax = transform.position + transform.rotation * Vector3.forward * 2;
			}

			Vector3 dir = AvatarUtil.GetDirToVector(MoveDirNum);
			// The drift decays each frame; at 30 fps (deltaTime 1/30) the factor is 1 - 0.065 =
			// 0.935.
			slopeMoveVector *= 1f - driftCoefficient * Time.deltaTime * 30;

            // Only while the controller touches something (flags above None) is drift pushed along
            // the chosen segment.
            if (controller.collisionFlags > CollisionFlags.None)
			{
                slopeMoveVector += (sMax - sMin).normalized * driftCoefficient * Time.deltaTime * 30;
			}

			// Forward input speeds the slide and back input slows it: dir.z of 1 gives a factor of
			// 3, of 0 gives 2, and of -1 gives 1.
			Vector3 vMoveMent = new Vector3(fSlopSpeed * fSpeed * slopeInputFactor * (2 + dir.z) * slopeMoveVector.x, 
			                                fSlopSpeed * fSpeed * slopeInputFactor * (2 + dir.z) * slopeMoveVector.y, 
			                                fSlopSpeed * fSpeed * slopeInputFactor * (2 + dir.z) * slopeMoveVector.z);

            // The yaw eases toward the segment direction plus up to 35° for sideways input. LookAt
            // is only used to read that target yaw.
            float yRot = transform.eulerAngles.y;
            // to avoid JUMP.
            transform.LookAt( sMax + (sMax - sMin).normalized * 10f );

            transform.rotation = Quaternion.Euler(0, Mathf.LerpAngle(yRot, transform.eulerAngles.y + dir.x * 35, 1.8f * Time.deltaTime), 0);
            Vector3 sideDir = transform.right * dir.x * slopeInputFactor * 10f;
			// for airborne at the lower end of the slide
            vMoveMent = vMoveMent + sideDir;
			// Gravity is a fixed downward speed of 10 here, not an accumulated velocity.
			vMoveMent.y = vMoveMent.y - fGravity;
			controller.Move(vMoveMent * Time.deltaTime);
			return true;
		}
		else if( moveType == cnAvatarStatus.MoveType.EpZipline )
		{
			//zipHeight 변화 구간이 0이면 (디딜 발판이 없는 경우) 매달림으로 간주하고  zipHeight는 0이 되며, 그럴 경우
			//hand.position.y - toe.position.y = zipHeight인데, 사람이 매달렸을때 hand가 toe보다 항상 높으므로
			//zipHeight가 항상 0보다 크게 되므로, zipheight = 0이면 매달림 상황으로 강제 인식한다.
			//이것은 처음에 zipHeight =0인 상황을 처리하지 못함으로써 생기는 현상을 막기 위해 넣는다.
            //디딜 발판이 있는 경우에는 zipHeight >= oldzipHeight로 비교해도 되지만, 없는 경우에는 매달려 있는 (손-발의 높이차는 일정한)
            //상황이므로 zipHeight가 일정해도 상관없다.
            avatarstatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Zipline, true);
			// Hand and toe bones are looked up once and cached for later frames.
			if (hand == null)
			{
				hand = AvatarUtil.FindObjectByName(avatarstatus.Model, "Bip01 L Hand");
			}

			if (Toe == null)
			{
				Toe = AvatarUtil.FindObjectByName(avatarstatus.Model, "Bip01 L Toe0");
			}

			float zipHeight = (hand.position - Toe.position).y;

			float fFallingHR = 0.0f;
			// fOldZipHeight only rises, tracking the largest hand-to-toe height during the ride.
			if (fOldZipHeight < zipHeight)
			{
				fFallingHR = zipHeight - fOldZipHeight;
				fOldZipHeight = zipHeight;
			}
			Vector3 vZip = zipvectorTo * fZipSpeed;
		    controller.Move(vZip * Time.deltaTime - new Vector3(0.000001f,0.000001f,0.000001f) );
			if (vZip.magnitude > 0.1f)
			{
				vZip.y = 0;
				// The root turns to face against the travel direction, easing in at 4 times
				// deltaTime per frame.
				transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(-vZip,Vector3.up), Time.deltaTime * 4.0f );
			}
			return true;
		}
		else if( moveType == cnAvatarStatus.MoveType.EpRope && enCol.currentRope != null){
			Vector3 newstartPos = new Vector3();
			Vector3 nearestPos = new Vector3();
			float nearestPosVParam = 0;
		if (enCol.currentRope.moveType == 2)
		{
			// Rope type 2 probes a point ahead of and above the avatar; other types probe straight
			// overhead. The avatar is then placed back from the nearest rope point by the same
			// offset.
			Vector3 target2 = transform.position + transform.forward * controller.radius * 1.1f + Vector3.up * controller.height * 1.0f ;
			if(enCol.currentRope.GetNearPosition(target2, ref newstartPos, ref nearestPos, ref nearestPosVParam)== true)
			{
				transform.position = nearestPos - transform.forward * controller.radius * 1.1f - Vector3.up * controller.height * 1.0f;
			}
		}
		else
		{
			Vector3 target = transform.position + Vector3.up * controller.height * 1.1f;
			if(enCol.currentRope.GetNearPosition(target, ref newstartPos, ref nearestPos, ref nearestPosVParam)== true)
			{
				transform.position = nearestPos - Vector3.up * controller.height * 1.1f;
			}
		}
			Vector3 axisY = Vector3.up;
			
		if(enCol.currentRope.moveType != 2)
		{
			// For types other than 2, the avatar faces along the cross product of the rope point
			// and up. Type 0 and type 1 face opposite ways.
			Vector3 axisX = Vector3.Cross(newstartPos, axisY);
			if(enCol.currentRope.moveType == 0)
			{
			transform.LookAt(-axisX + transform.position);
			}
			else 
			{
			transform.LookAt(axisX + transform.position);
			}
		}
		
			ani.AvatarRope(enCol.currentRope.moveType, iRopeDir);
		    Vector3 vMove = RopeVector * RopeSpeed * Time.deltaTime;
		    controller.Move(vMove);
			return true;
		}
		else if( moveType == cnAvatarStatus.MoveType.BroomStick )
		{
			Vector3 vMove = vBroomTo - transform.position;
			float fDist = vMove.magnitude;
			vMove.Normalize();
			// The step is clamped to the remaining distance, so the avatar stops on the target and
			// does not overshoot.
			vMove *= Mathf.Min( fBroomSpeed * Time.deltaTime, fDist );
			controller.Move( vMove - new Vector3(0.000001f,0.000001f,0.000001f) );
			//회전
			if( fBroomSpeed > 0.0001f )
			{
				vMove.y = 0;
				transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(-vBroomDir,Vector3.up), Time.deltaTime * 4.0f );
			}
			return true;
		}
		else if( moveType == cnAvatarStatus.MoveType.EpLauncher )
		{
			Vector3 vLaun = zipvectorTo;
			// Gravity builds up from the launch speed and is capped at -10; for example a start of
			// 5 reaches 0 after 0.5 s and the cap after 1.5 s.
			fVelocityZ -= fGravity * Time.deltaTime;
			if (fVelocityZ < -fGravity)
			{
				fVelocityZ = -fGravity;
			}
			vLaun.y = fVelocityZ;
			CollisionFlags collisionFlags = controller.Move(vLaun * Time.deltaTime - new Vector3(0.000001f,0.000001f,0.000001f)); 
			if (vLaun.magnitude > 0.1f)
			{
				vLaun.y = 0;
				transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation(vLaun,Vector3.up), Time.deltaTime * 4.0f );
			}

			// Touching anything on any side ends the launch and hands over to the jump animation.
			if ((collisionFlags & CollisionFlags.CollidedSides) != 0 || (collisionFlags & CollisionFlags.CollidedAbove) != 0 || (collisionFlags & CollisionFlags.CollidedBelow) != 0)
			{
				MoveType = cnAvatarStatus.MoveType.None;
				ani.AvatarJump();
			}
			return true;
		}
        else if (moveType == cnAvatarStatus.MoveType.Dash)
        {
            
			Vector3 vMove = Vector3.zero;
			
			// MoveDirNum only picks the dash animation: 1, 8 and 2 forward, 5 back, 3 left and 7
			// right.
			if( MoveDirNum == 1 || MoveDirNum == 8 || MoveDirNum == 2 )
            {
                vMove.z = 1;
                ani.AvatarDash(AvatarUtil.DirNum.UP);
            }
			else if( MoveDirNum == 5 )
            {
                vMove.z = -1;
                ani.AvatarDash(AvatarUtil.DirNum.DOWN);
            }
			else if( MoveDirNum == 3 )
            {
                vMove.x = -1;
                ani.AvatarDash(AvatarUtil.DirNum.LEFT);
            }
			else if( MoveDirNum == 7 )
            {
                vMove.x = 1;
                ani.AvatarDash(AvatarUtil.DirNum.RIGHT);
            }
			
            kMoveDir.Normalize();
            // The dash follows the heading set by GotoDir at fDashSpeed, with no gravity.
            kMoveDir *= fDashSpeed;
            controller.Move(kMoveDir * Time.deltaTime - new Vector3(0.000001f,0.000001f,0.000001f));
            return true;
			
			
        }
		
		return false;
	}

	/// <summary>
	/// Clearing MoveDirNum also stops fMoveTime from growing, so the lag stop fires only once per
	/// stall.
	/// </summary>
	void LagMoveStop()
	{
		MoveDirNum = 0;
		ani.LagMoveStop();
	}

    /// <summary>
    /// The per-frame step. It runs special modes through EpUpdate, otherwise applies speed,
    /// gravity, sliding and platform or bus carry in one controller move, then updates the name
    /// label, shadow and nano.
    /// </summary>
    public void ForceUpdate()
    {
    	// Collision callbacks during this frame's controller.Move can set bWater again, so it must
    	// be cleared before the move and read after it.
    	bWater = false;
		// Copied before the no-key check below, so this frame still moves along the old heading,
		// and the zeroing affects later frames.
		Vector3 TempkMoveDir = kMoveDir;

		// MoveDirNum은 FE.cs에서 타자가 아니면 변경함. 기본값으로 돌아옴.
		if (0 != MoveDirNum)
		{
			fMoveTime += Time.deltaTime;
		}
			

		// 입력이 늦게 들어오면 skip, 각도유지
		// 타자는 별도 체크 필요(MoveDirNum=0으로 바뀌는 것은 FE에서 공용 처리하므로,
		if( fMoveTime > MoveTimeDelta && !bLagMove)
		{
			bLagMove = true;
			LagMoveStop();
		}
		else if( fMoveTime < MoveTimeDelta )
		{
			bLagMove = false;
		}

		if (MoveDirNum == 0)
			kMoveDir = Vector3.zero;


		if( EpUpdate() == true )
		{
			if (shadow != null) { shadow.OnUpdate(); }
			pPrintName.PositionUpdate();
			if (nanocontainer != null)
			{
				nanocontainer.ForceUpdate();
			}
			return;
		}
            
		TempkMoveDir.x = TempkMoveDir.x * fMoveSpeed;
		TempkMoveDir.z = TempkMoveDir.z * fMoveSpeed;
	
		if(GameFrame.IsReadyForPlay())
		{
			// Gravity only acts once the game is ready to play. With deltaTime 0.1 the velocity
			// drops by 1 per frame until it reaches -10.
			fVelocityZ -= fGravity * Time.deltaTime;
			if (fVelocityZ < -fGravity)
			{
				fVelocityZ = -fGravity;
			}

			TempkMoveDir.y = fVelocityZ;
		}

		enCol.CalculatePlatformVectors(transform);

		// Sliding on a steep surface can rewrite the move vector and switch the avatar to the
		// stand animation.
		if (enCol.HandleSurfaceSliding(controller, controller.slopeLimit, slideSpeedModifier, ref TempkMoveDir))
		{
			ani.AvatarStand();
		}

		// Carry from platforms, buses, rotation and terrain correction is added to the position
		// directly. ResetVariables runs only after the move, once these deltas have been used.
		transform.position += enCol.platformMoveDelta + enCol.busMoveDelta + enCol.rotatingPlatformOffset + enCol.terrainCorrection;
       	CollisionFlags collisionFlags = controller.Move(TempkMoveDir * Time.deltaTime - new Vector3(0.000001f,0.000001f,0.000001f) );
        enCol.ResetVariables();
       
		// Hitting a ceiling cancels upward velocity so the jump does not keep pushing into it.
		if ((collisionFlags & CollisionFlags.CollidedAbove) != 0)
		{
			fVelocityZ = 0f;
		}

		if( ani )
			ani.AvatarWater( bWater && ani.iVehicle == 0 );//탈 경우 헤엄치자세 방지
		pPrintName.PositionUpdate();
		if (shadow != null) { shadow.OnUpdate(); }
		if (nanocontainer != null)
		{
			nanocontainer.ForceUpdate();
		}
	}
	/// <summary>
	/// Called during controller.Move, so the terrain correction and contact normal saved here are
	/// for the next frame's ForceUpdate.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		enCol.GetTerrainCorrection(transform.position, hit);
		enCol.contactPointNormal = hit.normal;
		HandleControllerCollision(hit.transform, hit.gameObject);
	}
	void HandleControllerCollision(Transform t, GameObject go)
	{
		if (go.CompareTag("EpPlatformTrigger"))
		{
			enCol.HandlePlatformCollision(t);
		}
		else if (go.CompareTag("Bus"))
		{
			enCol.HandleBusCollision(t);
		}
		else if (enCol.lastPriorityHitFrame < Time.time)
		{
			ResetCollisionVariables();
		}
		// Checked separately from the branches above, so any Water-tagged hit sets the flag.
		if (go.CompareTag("Water"))
		{
			bWater = true;
		}
	}
	void ResetCollisionVariables()
	{
		// Zipline and broom modes survive a plain collision; every other mode returns to None.
		if (moveType != cnAvatarStatus.MoveType.EpZipline && moveType != cnAvatarStatus.MoveType.BroomStick)
		MoveType = cnAvatarStatus.MoveType.None;
		enCol.currentSurface = null;
		enCol.currentBusSurface = null;

		enCol.currentPlatform = null;
		enCol.currentSlope = null;
		enCol.currentBus = null;
		
		enCol.nonPriorityCollision = true;
		
		slopeMoveVector = Vector3.zero;
	}

	void ReceivePcEvent( cnEvent revent )
	{
		sP_FE2CL_PC_EVENT Req = (sP_FE2CL_PC_EVENT)revent[1];

		// Event id 1 and event id 2 each play a fixed effect on the avatar. Any other id does
		// nothing.
		if (Req.iEventID == 1L)
		{
			StartCoroutine(LoadEffect(710, transform.position, transform.rotation, 1f, transform));//Surprised
		}
		else if (Req.iEventID == 2L)
		{
			StartCoroutine(LoadEffect(705, transform.position, transform.rotation, 1f, transform));//Cheer
		}
	}
}
