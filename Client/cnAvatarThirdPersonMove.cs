/*
 * Drives the locally controlled avatar each frame through ForceUpdate, which reads input, applies
 * gravity and surface effects, moves the CharacterController and reports the result to the server
 * through MovePacket. Ramps, ropes, launchers, broomstick rides and ziplines take over movement
 * through moveType: collision callbacks raised during controller.Move reach
 * HandleControllerCollision, which fills enCol and calls StartEP, and on following frames EpUpdate
 * or SkillUpdate moves the avatar instead of walking. Grounding, water and side contact are worked
 * out after each Move and read on the next frame, so bGround, bWater, bEnableSideJump and
 * fVelocityZ carry state between calls. Packet structs are kept as fields and refilled before each
 * send.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;
using System;

#pragma warning disable 0414

public partial class cnAvatarThirdPersonMove : MonoBehaviour {

	/// <summary>
	/// Yaw-only rotation that ForceUpdate copies onto the transform whenever the avatar moves; the
	/// SetAngle methods and the tutorial slerp write it.
	/// </summary>
	Quaternion      kRotation;				// 회전각
	/// <summary>
	/// Used as the downward acceleration per second, as the fall-speed cap (-fGravity) and as the
	/// base for several thresholds (fGravity / 2, fGravity / 8, fGravity * -2).
	/// </summary>
	float           fGravity = 10.0f;		// 중력
	/// <summary>
	/// Vertical speed: ForceUpdate and EpUpdate write it into kMovement.y or the launcher vector,
	/// and Jump sets it to the jump force.
	/// </summary>
	float           fVelocityZ;				// Z축 속력
    /// <summary>
    /// Cleared every ForceUpdate before the post-Move contact check; gravity only accumulates in
    /// frames where the previous frame left it false.
    /// </summary>
    public bool      bGround;				// 땅과 붙어 있는가
	public bool     bMoveFlag;				// 이동중인가
	/// <summary>
	/// Set by SetInputEnable; gates keyboard movement, slope and rope axes, dash detection and the
	/// autorun toggle.
	/// </summary>
	bool            bInputEnable = true;    // 이속 활성화 여부
    bool            bDashTriggered;			// 대시 했는가
    /// <summary>
    /// Double-tap window used by TestForDash: the second press of the same key must come less than
    /// this many seconds after the first.
    /// </summary>
    float fDashInputThreshold = 0.2f;		// Input threshold 시간 (입력이 0.2초 이내에 들어와야함)
    int DashSpeed = VEHICLE_DASH_SPEED;			// 대시 속도
    public float fDashTime = VEHICLE_DASH_TIME;			// 대시 지속 시간
    public float fDashCoolDown = DASH_COOLDOWN;		// 대시 쿨다운
    	
    /// <summary>
    /// Time of the last directional key press recorded by TestForDash, paired with lastKeyPressed
    /// below.
    /// </summary>
    float tLastTimePressed = Time.time;		// 키보드 입력 타이밍 체크용
    /// <summary>
    /// Last directional key seen by TestForDash; AllowDashCancel also compares against it to tell
    /// the dash key from any other key.
    /// </summary>
    ConfigurableInput.Key lastKeyPressed = ConfigurableInput.Key.BACKWARD;

    /// <summary>
    /// Set in Awake to fGravity * -2 (-20 with the default gravity); it is only reached under the
    /// new controls, because the old-controls branch caps the fall at -fGravity.
    /// </summary>
    float FALL_PARTICLE_TRIGGER_VELOCITY;
    /// <summary>
    /// Seconds between two fall-particle spawns while the avatar keeps falling faster than the
    /// trigger speed.
    /// </summary>
    const float FALL_PARTICLE_TIME = 0.1f;
    public const float DASH_COOLDOWN = 3.0f;

    const float DEFAULT_DASH_TIME = 0.5f;
    const float VEHICLE_DASH_TIME = 0.75f;
    const int DEFAULT_DASH_SPEED = 20;
    const int VEHICLE_DASH_SPEED = 30;

    /// <summary>
    /// Countdown to the next fall particle; zeroed while floating so the next fast fall spawns a
    /// particle at once.
    /// </summary>
    float fFallParticleTime = 0.0f;
    
    public bool bZipline;		//집라인 모드
    
    /// <summary>
    /// Direction code sent as cKeyValue in packets; 0 means standing, walking uses
    /// AvatarUtil.GetDirNum and TestForDash writes 1, 3, 5 or 7.
    /// </summary>
    public int iMoveDirNum;     // 16방향 이동키 체크
	/// <summary>
	/// Direction code at the last sent packet; landing sets it to -1 so it differs from any real
	/// code and the next MovePacket always sends.
	/// </summary>
	int iLastMoveDirNum;
	/// <summary>
	/// Position at the last sent packet; the stop branch of MovePacket compares its height with the
	/// current one.
	/// </summary>
	Vector3 LastMovePos;		// 패킷 보낼때 이전 위치
    
	/// <summary>
	/// Time of the last sent packet; setting it to 0 makes the next MovePacket pass both interval
	/// checks.
	/// </summary>
	float fLastSendTime;		// 최근에 패킷 보냈던 시간
	/// <summary>
	/// Per-frame velocity: x and z are scaled by run speed, y holds fVelocityZ; MovePacket sends it
	/// as the velocity fields.
	/// </summary>
	Vector3 kMovement;			// 이동 벡터
	bool bJumpFlag;				// 점프중인가
	/// <summary>
	/// Cleared at the start of each ForceUpdate and set again only by a Water-tagged hit during
	/// Move or by the forced raycast, so it reflects this frame.
	/// </summary>
	bool bWater;				// 물속에 있는가

	/// <summary>
	/// MovePacket sends when this much time has passed since the last send, or earlier if direction
	/// or angle changed.
	/// </summary>
	public float fPacketSendInterval= 0.3f;		// 패킷 주기
	/// <summary>
	/// Lower bound on the time between packets in MovePacket and SkillUpdate; no packet goes out
	/// until more than this has passed since the last one.
	/// </summary>
	public float fPacketMinInterval = 0.3f;		// 최소 패킷 주기 (얘보다 늦게는 보내지 않는다)
	/// <summary>
	/// An angle change of at least this many degrees since the last packet is enough to make
	/// MovePacket send.
	/// </summary>
	public float fMinAngleInterval = 0.2f;		// 최소 각도 차이 (얘보다 각도가 차이나면 보낸다)
	public float fCurAngle;						// 현재 각도
	/// <summary>
	/// fCurAngle at the last sent packet, compared against fMinAngleInterval.
	/// </summary>
	float fLastSendAngle;						// 최근에 패킷 보냈던 각도

	Status status;
	cnAvatarStatus avstatus;                    // 캐릭터 정보
	CharacterController controller;				// Controller
	cnAvatarAnimation ani;                      // 애니매니션
	cnOwnAvatarStatus ownStatus;                // 플레이어 상태정보
	cnOwnAvatarSkill Skill;

    public bool bEnableSendPacket = true;		// 캐릭터의 위치 정보 바뀔때 패킷 보낼지 여부 

    /// <summary>
    /// Broomstick target; SetBroomStick uses the previous value to snap the avatar back when it has
    /// drifted more than 5 units away.
    /// </summary>
    Vector3 vBroomTo;		//  목표
    /// <summary>
    /// Distance to the target when it was set, used by EpUpdate as a speed per second, so a target
    /// 3 units away is covered in about one second.
    /// </summary>
    float fBroomSpeed;		// 속도
    /// <summary>
    /// Horizontal direction to the last target that was not the current position; EpUpdate turns
    /// the avatar toward -kBroomDir.
    /// </summary>
    Vector3 kBroomDir;		// 방향

    cnAvatarStatus.MoveType moveType;
    public ActorShadowCaster shadow;

    /// <summary>
    /// Slope tuning read by EpUpdate: input scaling, surface tilt and the per-frame drift rate of
    /// slopeMoveVector.
    /// </summary>
    public float slopeInputFactor = 0.3f;			// EP 관련 변수	
    public float slopeSurfaceTiltFactor = 0.135f;
    public float driftCoefficient = 0.065f;
    /// <summary>
    /// Start of the slope segment the avatar is on; its next waypoint is the segment end.
    /// </summary>
    private Waypoint currentSlopeWaypoint;
    private float currentJumppadPower;

    /// <summary>
    /// Both jumppad flags must be true in the same ForceUpdate for the pad to fire: the radius flag
    /// comes from InsideJumppadRange and the standing flag from a jumppad-tagged collision.
    /// </summary>
    private bool bInsideJumppadRadiusFlag;
    private bool bStandingOnJumppadFlag;
    /// <summary>
    /// Triggers registered through RegisterForUserInteraction; ArrayList allows duplicates and
    /// Remove takes only the first match.
    /// </summary>
    public ArrayList triggers = new ArrayList();  // 트리거 체크용

    public float slideSpeedModifier = 2.0f;
    
    /// <summary>
    /// Drift accumulator for slope movement; Jump, DoubleJump, StartSlope and
    /// ResetCollisionVariables zero it.
    /// </summary>
    Vector3 slopeMoveVector = Vector3.zero;

    /// <summary>
    /// Height recorded by the fall check, compared on the next frame to detect a fall that has
    /// stopped moving.
    /// </summary>
    private float fOldY;

    /// <summary>
    /// Found lazily on Camera.main the first time ForceUpdate needs it.
    /// </summary>
    private cnPlayerCamera PlayerCamera = null;

    Vector3 zipFrom, zipTo;
    /// <summary>
    /// The launcher keeps its horizontal velocity here; fMaxDistance and fMoveLength are also
    /// shared with rope movement.
    /// </summary>
    Vector3 zipvectorTo;
    float fMaxDistance;
    float fMoveLength;
    float fZipSpeed;
    float fZipHeight;									// 집라인 지점높이
    float fZipOldHeight;								// 이전높이

    private Transform hand;
	private Transform Toe;
	private PrintName pPrintName;
	
	/// <summary>
	/// Three textures loaded in Start.
	/// </summary>
	private Texture[] dashEff = new Texture[3];

	bool bAutoRun;
	/// <summary>
	/// Rotation the tutorial slerps kRotation toward while a tutorial event runs; otherwise it
	/// follows the current rotation.
	/// </summary>
	Quaternion kTargetAngle;
	/// <summary>
	/// Last vertical axis value applied on a rope.
	/// </summary>
	float fLastRopeDir;
	/// <summary>
	/// True only when the last Move reported side contact, which is one condition for the wall
	/// jump.
	/// </summary>
	bool bEnableSideJump;
	/// <summary>
	/// Wall normal with its height removed; while bDJumpFlag is set it replaces the input direction
	/// in ForceUpdate.
	/// </summary>
	Vector3 dJumpVector = Vector3.zero;
	bool bDJumpFlag;
	public EnvironmentCollision enCol = new EnvironmentCollision();

	/// <summary>
	/// Packet structs kept between sends; a send only overwrites the fields it sets, so the others
	/// keep their last values.
	/// </summary>
	sP_CL2FE_REQ_PC_JUMPPAD jump_pad;
	sP_CL2FE_REQ_PC_JUMP jump;
	sP_CL2FE_REQ_PC_MOVETRANSPORTATION move_transport;
	sP_CL2FE_REQ_PC_MOVEPLATFORM move_platform;
	sP_CL2FE_REQ_PC_STOP stop;
	sP_CL2FE_REQ_PC_MOVE move;
	sP_CL2FE_REQ_PC_BELT move_belt;
	/// <summary>
	/// Side of the last double jump (1 left, 2 right); MovePacket adds 50 * iJumpDir to the key
	/// value, so direction 5 on a right double jump is sent as 105.
	/// </summary>
	int iJumpDir;

	public void SetAutoRun(bool bRun) {
		bAutoRun = bRun;
	}
	public bool JumpFlag {
		get { return bJumpFlag; } 
	}
    public float JumpVelocity {
        get { return fVelocityZ; }
    }
	/// <summary>
	/// Unlike SetMoveType, this setter logs every assignment, even when the value does not change.
	/// </summary>
	public cnAvatarStatus.MoveType MoveTYPE {
		get { return moveType; }
		set { 
			moveType = value;
			Logger.Log("moveType "+moveType);
		}
	}
	
	/// <summary>
	/// Logs only when the type changes, then always stores it.
	/// </summary>
	public void SetMoveType(cnAvatarStatus.MoveType type) {
		if(moveType!=type) {
			Logger.Log("SetMoveType "+type);
		}
		moveType = type;
	}
    /// <summary>
    /// Caches sibling components; FALL_PARTICLE_TRIGGER_VELOCITY is derived here from fGravity, so
    /// changing the gravity default also moves the particle threshold.
    /// </summary>
    private void Awake() {
        status = this.GetComponent(typeof(Status)) as Status;
        avstatus = this.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        controller = this.GetComponent(typeof(CharacterController)) as CharacterController;
        ownStatus = this.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		ani = this.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
		pPrintName = this.GetComponent(typeof (PrintName)) as PrintName;
        Skill = this.GetComponent(typeof(cnOwnAvatarSkill)) as cnOwnAvatarSkill;

		FALL_PARTICLE_TRIGGER_VELOCITY = fGravity * -2.0f;
	}
    /// <summary>
    /// Register and Unregister only add to or remove from the triggers list.
    /// </summary>
    public void RegisterForUserInteraction(EpTrigger et) {
        AttachEpTrigger(et);
    }

    public void UnregisterForUserInteraction(EpTrigger et) {
        DetachEpTrigger(et);
    }

    private void AttachEpTrigger(EpTrigger et) {
        triggers.Add(et);
    }

    private void DetachEpTrigger(EpTrigger et) {
        triggers.Remove(et);
    }

	/// <summary>
	/// The event's first element carries the new enable state as a bool. On disable the move
	/// animation stops, except during autorun in the main game, where ForceUpdate's autorun branch
	/// keeps the avatar running.
	/// </summary>
	void SetInputEnable(cnEvent myevent) {
		bInputEnable = (bool)myevent[0];

        if (bInputEnable == false)
        {
            if (!(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && bAutoRun))
            {
                ani.AvatarMove(0);
            }
        }
	}

	//////////////////////////////////////////////////////////////////////////////////////////////
	// 초 기 화 Function

	// Use this for initialization
	void Start () {
		// 캐릭터 컨트롤러일 때 중력효과 적용     
		if (rigidbody) {
            rigidbody.freezeRotation = true;
		}
		kRotation = transform.rotation;
		fLastSendTime = Time.time;      // 최근에 패킷 보낸 시간 초기화
		bJumpFlag = false;				// 점프 활성화
		fCurAngle = 0.0f;				// 처음각은 정면
		fLastSendAngle = 0.0f;			// 
		dashEff[0] = AssetLoader.Load("UIAssets/UI_launcher/Launcher_00.png", typeof(Texture)) as Texture;
		dashEff[1] = AssetLoader.Load("UIAssets/UI_launcher/Launcher_01.png", typeof(Texture)) as Texture;
		dashEff[2] = AssetLoader.Load("UIAssets/UI_launcher/Launcher_02.png", typeof(Texture)) as Texture;
    }

    #region SetAngle
    /// <summary>
    /// kRotation always takes the new yaw, but the transform and fCurAngle change only while
    /// moving; otherwise ForceUpdate applies kRotation the next time the avatar moves.
    /// </summary>
    public void SetAngle(float fYaw) {
        kRotation = Quaternion.Euler(0.0f, fYaw, 0.0f);
		// 플레이어 움직일때만 합성을 한다!
		if (bMoveFlag==true) {
			fCurAngle = fYaw;
            transform.rotation = kRotation;
		}
    }

	/// <summary>
	/// Applies the yaw at once, whether or not the avatar is moving.
	/// </summary>
	public void SetAngleKey(float fYaw) {
		kRotation = Quaternion.Euler(0.0f, fYaw, 0.0f);
		fCurAngle = fYaw;
        transform.rotation = kRotation;
    }

	/// <summary>
	/// LookAt can also pitch the avatar, so only its yaw is kept and written back.
	/// </summary>
	void SetAngleKey(Vector3 kPos) {
		transform.LookAt(kPos);
		fCurAngle = transform.rotation.eulerAngles.y;
		kRotation = Quaternion.Euler(0.0f, fCurAngle, 0.0f);
        transform.rotation = kRotation;
	}

	/// <summary>
	/// Only sets the target; ForceUpdate turns toward it at a rate of deltaTime * 4 per frame while
	/// a tutorial event runs.
	/// </summary>
	void TutorialSceneAngle(float fYaw) {
		kTargetAngle = Quaternion.Euler(0.0f, fYaw, 0.0f);
	}
	void TutorialSceneAngle(Vector3 kPos)
	{
		// The rotation is saved and restored so LookAt is used only to compute the target yaw.
		Quaternion backupRotation = transform.rotation;
		transform.LookAt(kPos);
		kTargetAngle = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
		transform.rotation = backupRotation;
	}
	#endregion

	#region 빗자루 타기 관련 Function. 이동, 스피드 등.

	/// <summary>
	/// Starting keeps the current position as the old target so the drift check below does not
	/// snap. Stopping snaps to the last target if the avatar is more than 5 units from it. Each
	/// update snaps to the previous target when off by more than 5, then measures the new target.
	/// </summary>
	public void SetBroomStick(bool bFlag, Vector3 vTo, float speed) {
		if(bFlag == true)
		{
			if(moveType != cnAvatarStatus.MoveType.BroomStick) {
				vBroomTo = transform.position;
				ani.AvatarBroomStick(true);
			}
			SetMoveType(cnAvatarStatus.MoveType.BroomStick);
		}
		else
		{
			// On stop, a gap of more than 5 units from the last target is closed by teleporting; a
			// smaller gap is left as it is.
			Vector3 v = transform.position - vBroomTo;
			if(v.magnitude>5.0f) {
				transform.position = vBroomTo;
			}
			SetMoveType(cnAvatarStatus.MoveType.None);
            ani.AvatarBroomStick(false);
			return;
		}
		
		// 빗자루 위치 보정
		if((vBroomTo - this.transform.position).magnitude > 5.0f)
			this.transform.position = vBroomTo;
		
		// vTo is reused to hold the offset from the avatar to the new target, and its length
		// becomes fBroomSpeed.
		vBroomTo = vTo;
		vTo = vBroomTo - this.transform.position;
		fBroomSpeed = vTo.magnitude;

		// 기존과 다른 방향을 받았을 경우에만 갱신
		if(fBroomSpeed > 0.0001f)
		{
			kBroomDir = vTo;		// 방향벡터 계산
			kBroomDir.y = 0.0f;
		}
	}
	#endregion
	/// <summary>
	/// Moves the segment pointer to the head of the slope that enCol currently holds, if there is
	/// one.
	/// </summary>
	public void EnteredSlopeHeadWaypoint() {
		if(enCol.currentSlope) currentSlopeWaypoint = enCol.currentSlope.head;
	}

    /// <summary>
    /// Moves the own avatar while an EP element carries it, as UserMoveController.EpUpdate moves
    /// other players: down a slope segment by segment, through a launcher's arc until it hits
    /// something, along a rope with the up and down keys (leaving it past either end), or toward
    /// the broomstick's target; a zipline ride is driven by cnZipline. True while one of them moves
    /// the avatar, so ForceUpdate skips walking.
    /// </summary>
    bool EpUpdate() {
        if (moveType == cnAvatarStatus.MoveType.EpZipline)
            return true;
        if (moveType == cnAvatarStatus.MoveType.EpSlope) {
            // Without a segment end, slope mode ends and ForceUpdate walks normally in the same
            // frame.
            if (currentSlopeWaypoint == null || currentSlopeWaypoint.next == null) {
                SetMoveType(cnAvatarStatus.MoveType.None);
                return false;
            }
            Vector3 sMin = currentSlopeWaypoint.transform.position;
            Vector3 sMax = currentSlopeWaypoint.next.transform.position;
            Vector3 seg = (sMax - sMin).normalized;
            // The projection of the avatar onto the segment direction past its end point moves the
            // pointer to the next segment.
            if (Vector3.Dot(transform.position - sMax, seg) > 0)
                currentSlopeWaypoint = currentSlopeWaypoint.next;
            float fSide = bInputEnable ? ConfigurableInput.GetAxis(ConfigurableInput.Axis.Horizontal) : 0f;
            float fFore = bInputEnable ? ConfigurableInput.GetAxis(ConfigurableInput.Axis.Vertical) : 0f;
            // Drift decays per frame (normalized to 30 fps) and is pushed along the slope.
            slopeMoveVector *= 1f - driftCoefficient * Time.deltaTime * 30;
            slopeMoveVector += seg * driftCoefficient * Time.deltaTime * 30;
            // Falls back to 2 when enCol no longer holds the slope.
            float fSpeed = enCol.currentSlope ? enCol.currentSlope.speed : 2.0f;
            // slopeMoveVector converges to seg, so in steady state the forward speed is speed *
            // 0.3 * (2 + fFore): with speed 2 that is 1.2 with no input, 1.8 holding forward and
            // 0.6 holding back, so the avatar cannot stop. Side input adds up to 3 units per
            // second.
            kMovement = slopeMoveVector * fSpeed * slopeInputFactor * (2 + fFore) + transform.right * fSide * slopeInputFactor * 10f;
            // Vertical speed on a slope is a constant -fGravity rather than an accumulated fall.
            kMovement.y -= fGravity;
            // The avatar faces a point 10 units past the segment end, and the next line flattens
            // that to yaw only.
            transform.LookAt(sMax + seg * 10f);
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            fCurAngle = transform.eulerAngles.y;
            controller.Move(kMovement * Time.deltaTime);
            MovePacket(fSpeed);
            return true;
        }
        if (moveType == cnAvatarStatus.MoveType.EpLauncher) {
            // The launcher arc uses the same gravity and fall cap as walking.
            fVelocityZ -= fGravity * Time.deltaTime;
            if (fVelocityZ < -fGravity)
                fVelocityZ = -fGravity;
            Vector3 vLaun = zipvectorTo;
            vLaun.y = fVelocityZ;
            CollisionFlags flags = controller.Move(vLaun * Time.deltaTime - new Vector3(0.000001f, 0.000001f, 0.000001f));
            // Hitting anything ends the launch in a normal fall.
            if (flags != CollisionFlags.None) {
                SetMoveType(cnAvatarStatus.MoveType.None);
                bJumpFlag = true;
                ani.AvatarJump();
            }
            return true;
        }
        if (moveType == cnAvatarStatus.MoveType.EpRope && enCol.currentRope != null) {
            float fDir = bInputEnable ? ConfigurableInput.GetAxis(ConfigurableInput.Axis.Vertical) : 0f;
            // Vertical input moves along the rope length: at rope speed 2, holding up for 0.5
            // seconds adds 1 unit.
            fMoveLength += fDir * enCol.currentRope.speed * Time.deltaTime;
            // Moving past either end restores the hat, clears the rope, leaves rope mode and
            // starts a fall from rest through Jump(0).
            if (fMoveLength < 0f || fMoveLength > fMaxDistance) {
                avstatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Hat, true);
                ani.AvatarRope(-1, 0);
                enCol.currentRope = null;
                enCol.currentRopeSurface = null;
                SetMoveType(cnAvatarStatus.MoveType.None);
                Jump(0f);
                return false;
            }
            Vector3 vPos = Vector3.zero;
            Vector3 vAngle = Vector3.zero;
            if (enCol.currentRope.GetLengthPosition(fMoveLength, fMaxDistance, ref vPos, ref vAngle))
                transform.position = vPos - Vector3.up * controller.height * 1.1f;
            fLastRopeDir = fDir;
            // Animation direction code: 1 when moving up, 2 when moving down, 0 when still.
            ani.AvatarRope(enCol.currentRope.moveType, fDir > 0f ? 1 : (fDir < 0f ? 2 : 0));
            MovePacket(enCol.currentRope.speed);
            return true;
        }
        if (moveType == cnAvatarStatus.MoveType.BroomStick) {
            Vector3 vMove = vBroomTo - transform.position;
            float fDist = vMove.magnitude;
            vMove.Normalize();
            // The step is capped at the remaining distance, so the avatar never overshoots.
            vMove *= Mathf.Min(fBroomSpeed * Time.deltaTime, fDist);
            controller.Move(vMove - new Vector3(0.000001f, 0.000001f, 0.000001f));
            if (fBroomSpeed > 0.0001f)
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(-kBroomDir, Vector3.up), Time.deltaTime * 4.0f);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fetches Skill again if it is missing. In skill mode, movement goes to Skill.MoveSkill with a
    /// flag saying whether a packet may go out this frame, using the same interval rules as
    /// MovePacket; returning true makes ForceUpdate skip walking.
    /// </summary>
    bool SkillUpdate() {
        if(Skill == null) 
            Skill = this.GetComponent(typeof(cnOwnAvatarSkill)) as cnOwnAvatarSkill;
		if(MoveTYPE == cnAvatarStatus.MoveType.Skill) {
			if(localized.UserSkill==eUserSkill.eUse) {
				Logger.Log("Skill.ForceUpdate");
				Skill.ForceUpdate();
			}
			bool bSend = false;
			if( ((Time.time - fLastSendTime) > fPacketSendInterval) && ((Time.time - fLastSendTime) > fPacketMinInterval) ) {
                if (bEnableSendPacket == true)
                {
                    bSend = true;
                    fLastSendTime = Time.time;
                }
			}
			Skill.MoveSkill(bSend, controller);
			return true;
        }
        return false;
    }

    /// <summary>
    /// Detects a double tap of one directional key within fDashInputThreshold and puts the dash
    /// direction into iMoveDirNum. Only the first key pressed this frame in the order below counts.
    /// A press of any other key records that key and restarts timing; for example FORWARD at 1.00 s
    /// and again at 1.15 s gives 0.15 &lt; 0.2, so direction 5 and true.
    /// </summary>
    private bool TestForDash() 
    {
        if (!bInputEnable || ani.bWater)
            return false;

        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.BACKWARD))
        {
            float curpressTime = Time.time;

            if (lastKeyPressed == ConfigurableInput.Key.BACKWARD && (curpressTime - tLastTimePressed) < fDashInputThreshold)
            {
                iMoveDirNum = 1;
                return true;
            }
            lastKeyPressed = ConfigurableInput.Key.BACKWARD;
            tLastTimePressed = curpressTime;
            return false;
        }
        // This check sits after the BACKWARD block, so with iVehicle 2 a backward double tap is
        // still detected but the other directions are not.
        if (ani.iVehicle == 2) return false;
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.FORWARD))
        {
            float curpressTime = Time.time;

            if (lastKeyPressed == ConfigurableInput.Key.FORWARD && (curpressTime - tLastTimePressed) < fDashInputThreshold)
            {
                iMoveDirNum = 5;
                return true;
            }
            lastKeyPressed = ConfigurableInput.Key.FORWARD;
            tLastTimePressed = curpressTime;
            return false;
        }

        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.RIGHTTURN))
        {
            float curpressTime = Time.time;
            // Turn and strafe keys on the same side give the same code but are tracked as
            // different keys, so RIGHTTURN followed by RIGHTSTRAFE does not count as a double tap.
            if (lastKeyPressed == ConfigurableInput.Key.RIGHTTURN && (curpressTime - tLastTimePressed) < fDashInputThreshold)
            {
                iMoveDirNum = 3;
                return true;
            }
            lastKeyPressed = ConfigurableInput.Key.RIGHTTURN;
            tLastTimePressed = curpressTime;
            return false;
        }

        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.RIGHTSTRAFE))
        {
            float curpressTime = Time.time;
            if (lastKeyPressed == ConfigurableInput.Key.RIGHTSTRAFE && (curpressTime - tLastTimePressed) < fDashInputThreshold)
            {
                iMoveDirNum = 3;
                return true;
            }
            lastKeyPressed = ConfigurableInput.Key.RIGHTSTRAFE;
            tLastTimePressed = curpressTime;
            return false;
        }
        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.LEFTTURN))
        {
            float curpressTime = Time.time;
            if (lastKeyPressed == ConfigurableInput.Key.LEFTTURN && (curpressTime - tLastTimePressed) < fDashInputThreshold)
            {
                iMoveDirNum = 7;
                return true;
            }
            lastKeyPressed = ConfigurableInput.Key.LEFTTURN;
            tLastTimePressed = curpressTime;
            return false;
        }

        if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.LEFTSTRAFE))
        {
            float curpressTime = Time.time;
            if (lastKeyPressed == ConfigurableInput.Key.LEFTSTRAFE && (curpressTime - tLastTimePressed) < fDashInputThreshold)
            {
                iMoveDirNum = 7;
                return true;
            }
            lastKeyPressed = ConfigurableInput.Key.LEFTSTRAFE;
            tLastTimePressed = curpressTime;
            return false;
        }
        return false;
    }

    /// <summary>
    /// Zeroes fDashTime when a directional key other than the one recorded in lastKeyPressed is
    /// pressed this frame; nothing happens while any vehicle is active.
    /// </summary>
    private void AllowDashCancel() {
        // Cancel the dash if any other directional keys are pressed.

        if (ani.iVehicle > 0) return;

        if (lastKeyPressed != ConfigurableInput.Key.BACKWARD)  {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.BACKWARD)) {
                fDashTime = 0.0f;
            }
        }

        if (lastKeyPressed != ConfigurableInput.Key.FORWARD)  {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.FORWARD)) {
                fDashTime = 0.0f;
            }
        }
        if (lastKeyPressed != ConfigurableInput.Key.RIGHTSTRAFE)  {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.RIGHTSTRAFE)) {
                fDashTime = 0.0f;
            }
        }
        if (lastKeyPressed != ConfigurableInput.Key.RIGHTTURN)
        {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.RIGHTTURN))
            {
                fDashTime = 0.0f;
            }
        }

        if (lastKeyPressed != ConfigurableInput.Key.LEFTTURN)  {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.LEFTTURN)) {
                fDashTime = 0.0f;
            }
        }

        if (lastKeyPressed != ConfigurableInput.Key.LEFTSTRAFE)  {
            if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.LEFTSTRAFE)) {
                fDashTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// Runs one frame of movement for the own avatar. EP and skill movement come first and skip the
    /// rest; otherwise input sets the horizontal direction, gravity and surface rules set the
    /// vertical part, moving surfaces shift the position, controller.Move runs, a packet may be
    /// sent, and contact results after the move set ground, landing, side-jump and water state for
    /// the next frame.
    /// </summary>
    public void ForceUpdate() {
        // Last frame's water state decides whether the forced water raycast below runs.
        bool bPreWater=bWater;
		bMoveFlag = false;
		bWater = false;
        bool bVisualWater = ani.bWater;
        // Until play is ready, only the vertical speed is reset and nothing moves.
        if (!GameFrame.IsReadyForPlay())
        {
            fVelocityZ=0;
            return;
        }
        // 튜토리얼 자연스러운 각도 변경
        if(cntutorialscript.IsEvent()) {
            kRotation = Quaternion.Slerp(kRotation, kTargetAngle, Time.deltaTime * 4.0f);
            transform.rotation = kRotation;
        } else {
            // Outside tutorial events the target follows the current rotation, so the next event
            // starts turning from where the avatar faces.
            kTargetAngle = transform.rotation;
        }
        // SkillUpdate runs only if EpUpdate returns false; either way the camera, shadow, name tag
        // and container are still updated before returning.
        if (EpUpdate() || SkillUpdate()) {
            if (PlayerCamera == null)
                PlayerCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
            if (PlayerCamera)
                PlayerCamera.PositionUpdate();
            if (shadow) 
                shadow.OnUpdate();
            pPrintName.PositionUpdate();
            if (ownStatus.container != null) ownStatus.container.ForceUpdate();
            return;			
		}

		kMovement = Vector3.zero;   // 이동벡터 초기화

        // 이속 계산
        float f = CoordUtil.Distance_SToC(avstatus.CurAttrib.iRunSpeed);

		iMoveDirNum = 0;	// 16방향 이동키 초기화
		// Keyboard movement needs input enabled, no system popup, HP above 0, neither of two
		// iTimeBuffCondition values, packet sending enabled and no special move type.
		if(bInputEnable && !cnSystemMessageManager.IsSysPopUp()
			&& status.iCurHP > 0 &&  status.iTimeBuffCondition != 6 && status.iTimeBuffCondition != 5 && bEnableSendPacket && moveType == cnAvatarStatus.MoveType.None) {


			Vector3 keyInput = new Vector3(ConfigurableInput.GetAxis(ConfigurableInput.Axis.Horizontal), 0, ConfigurableInput.GetAxis(ConfigurableInput.Axis.Vertical));
           
			// The tutorial can change or clear the input before it is used.
			cntutorialscript.FilterInput(ref keyInput);

			// Outside the tutorial, autorun turns no input into full forward, and any real input
			// turns autorun off.
			if (!cntutorialscript.bTutorial)
			{
				
				// 입력이 없을 때 = 이동 X
				if (keyInput.magnitude == 0.0f)
				{
					if (bAutoRun == true)
					{
						keyInput.z = 1;
					}
				}
				else
				{
					if (bAutoRun == true)
					{
						this.bAutoRun = false;
					}
				}
			}
		

			
            // Any backward component halves the speed, for example a run speed of 6 becomes 3.
            if (keyInput.z < 0) f *= 0.5f;

			kMovement = transform.TransformDirection(keyInput);

			// During a double jump the wall-away vector replaces input, and speed is recomputed,
			// which drops any backward halving.
			if(bDJumpFlag) {
				kMovement = dJumpVector;
                f = CoordUtil.Distance_SToC(avstatus.CurAttrib.iRunSpeed);
			}

			if (kMovement.magnitude > 0.0f)
            {
				transform.rotation = kRotation;
                bMoveFlag = true;
                // Axis values are scaled by 100 to integers before picking the direction, so
                // forward (0, 1) is passed as (0, 100).
                iMoveDirNum = AvatarUtil.GetDirNum((int)(keyInput.x * 100), (int)(keyInput.z * 100));
				ani.AvatarMove(iMoveDirNum);
            }
			else {
				iMoveDirNum = 0; // 가만히 있을 땐 0
				if (status.iCurHP > 0) ani.AvatarStand();
			}			
			// Normalizing keeps diagonal input (1, 0, 1), of length about 1.41, as fast as
			// straight input before scaling by f.
			kMovement.Normalize();

            // A ground jump starts both the normal and the wall-jump cooldowns; skill input is
            // only polled when no jump starts.
            if (!bJumpFlag && !ani.bWater)
            {
                if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.JUMP)
                    && !GameCondition.IsCoolTime((int)GameCondition.CDTYPE_GLOBAL.NormalJUMP)
                    && !cntutorialscript.IsLock(cntutorialscript.eLock.Jump))
                {
                    GameCondition.SetUpdateCoolTime((int)GameCondition.CDTYPE_GLOBAL.NormalJUMP);
                    GameCondition.SetUpdateCoolTime((int)GameCondition.CDTYPE_GLOBAL.NVJUMP);
                    float j = CoordUtil.Distance_SToC(avstatus.CurAttrib.iJumpHeight);
                    dJumpVector = Vector3.zero;
                    bDJumpFlag = false;
                    Jump(j);
                }
                else if(localized.UserSkill == eUserSkill.eUse)
                {
                    Skill.ForceUpdate();
                }
            }
			else if(bJumpFlag && !ani.bWater && ConfigurableInput.GetKeyDown(ConfigurableInput.Key.JUMP) && !GameCondition.IsCoolTime((int)GameCondition.CDTYPE_GLOBAL.NVJUMP) && !cntutorialscript.IsLock(cntutorialscript.eLock.Jump)
				&& bEnableSideJump && localized.sidejump == eSideJump.eUse) {
				
				// 법선벡터의 내적 체크로 벽에 90도 수직으로 붙으면 점프가 불가능하도록.
				float fDot = Vector3.Dot(transform.forward, enCol.contactPointNormal);
				// Needs movement into the wall (negative dot with its normal) and a facing between
				// about 60 and 120 degrees from the normal, which is what |dot| < 0.5 allows, so
				// facing the wall straight on cannot wall jump.
				if(Vector3.Dot(enCol.contactPointNormal, kMovement) < 0.0f && fDot > -0.5f && fDot < 0.5f) {
			       GameCondition.SetUpdateCoolTime((int)GameCondition.CDTYPE_GLOBAL.NVJUMP);
			       float fForce = CoordUtil.Distance_SToC(avstatus.CurAttrib.iJumpHeight)+2;
				   // The sign of this cross product's y decides in DoubleJump whether the left or
				   // right animation plays.
				   Vector3 dir = Vector3.Cross(transform.forward, enCol.contactPointNormal);
				   dJumpVector = enCol.contactPointNormal;
				   dJumpVector.y = 0;
				   DoubleJump(fForce,dir);
				}
			}


        }
        else if (bAutoRun==true 
			&& !cnSystemMessageManager.IsSysPopUp()
			&& status.iCurHP > 0 &&  status.iTimeBuffCondition != 6 && status.iTimeBuffCondition != 5 && bEnableSendPacket)
		{
			if (GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame))
            {
                Vector3 keyInput = Vector3.zero;

                keyInput.z = 1;

                kMovement = transform.TransformDirection(keyInput);

                if (kMovement.magnitude > 0.0f)
                {
                    transform.rotation = kRotation;
                    bMoveFlag = true;
                    iMoveDirNum = AvatarUtil.GetDirNum((int)(keyInput.x * 100), (int)(keyInput.z * 100));
                    ani.AvatarMove(iMoveDirNum);
                }
                else
                {
                    iMoveDirNum = 0; // 가만히 있을 땐 0
                    if (status.iCurHP > 0) ani.AvatarStand();
                }
                kMovement.Normalize();
            }
            else
            {
                bAutoRun = false;
            }

        }
		// Only horizontal speed is scaled; y is overwritten with fVelocityZ below.
		kMovement.x *= f;
		kMovement.z *= f;

		// Uses the ground state left by the previous frame's Move.
		if(!bGround) {
			fVelocityZ -= fGravity * Time.deltaTime;	// 중력 가속도		
		}

		// 비행 튜브 무브먼트
		if (cnOption.displayOption.bNewControls
            && ani.iVehicle == 0 
			&& ConfigurableInput.GetKey(ConfigurableInput.Key.JUMP)
			&& fVelocityZ < -fGravity / 2.0f) 
		{
			fVelocityZ = -fGravity / 2.0f;
			ani.AvatarFloat();
			fFallParticleTime = 0.0f;
        }
        else if (cnOption.displayOption.bNewControls 
			&& ani.iVehicle == 0 
			&& !bGround 
			&& ConfigurableInput.GetKeyUp(ConfigurableInput.Key.JUMP))
        {
            ani.AvatarJump();
        }
        if (cnOption.displayOption.bNewControls)
        {
            // Falling faster than the trigger speed spawns a particle right away and then one
            // every FALL_PARTICLE_TIME seconds, attached to the avatar.
            if (fVelocityZ < FALL_PARTICLE_TRIGGER_VELOCITY)
            {
                fFallParticleTime -= Time.deltaTime;
                if (fFallParticleTime < 0.0f)
                {
                    fFallParticleTime = FALL_PARTICLE_TIME;
                    GameObject obj = EffectController.InstantiateEffect(832, transform.position, transform.rotation);
                    if (obj != null)
                        obj.transform.parent = this.transform;
                }
            }
        }
        else
        {
            if (fVelocityZ < -fGravity)  // 지형지물 위 이동보간이 늦어지기 때문에추가
            {
                fVelocityZ = -fGravity;
            }
        }

        kMovement.y = fVelocityZ;

        // Platform vectors must be ready before sliding is handled and before the moving-surface
        // deltas are added below.
        enCol.CalculatePlatformVectors(transform);

        // HandleSurfaceSliding may rewrite kMovement; when it returns true the stand animation is
        // played.
        if (enCol.HandleSurfaceSliding(controller, controller.slopeLimit, slideSpeedModifier, ref kMovement)) ani.AvatarStand();

        // Leaving the ground without a jump, such as walking off an edge (falling faster than -5)
        // or being pushed up (rising faster than 1.25), enters jump state with the current speed,
        // unless a platform is held.
        if (fVelocityZ < -fGravity/2.0f && !bJumpFlag && !bGround && enCol.currentPlatform == null)   // 점프 시작 체크
		{
			Logger.Log("Jump ");
			Jump(fVelocityZ);
		}
        else if (fVelocityZ > fGravity / 8.0f && !bJumpFlag && !bGround && enCol.currentPlatform == null)   // 점프 시작 체크
        {
			Logger.Log("Jump fVelocityZ "+fVelocityZ);
			Jump(fVelocityZ);
        }
        else if (bJumpFlag && enCol.currentPlatform != null)
        {
            // 충돌(땅에 닿음) 체크
            fVelocityZ = 0;
            bGround = true;

            if (bJumpFlag && status.iCurHP > 0)
            {
                if (bMoveFlag && !bDJumpFlag) {
		     		if(ani) ani.LandRun();
				}
				else {
					iLastMoveDirNum = -1;
				   	if(ani) ani.Landing();
				}
				fLastSendTime = 0.0f; // 점프 후 착지 시 하단 MovePacket함수 실행, DC인 경우에도 조건 통과
				
            }
            bJumpFlag = false;
            bDJumpFlag = false;
            dJumpVector = Vector3.zero;
        }
		// The jumppad fires only when both flags were set, then sends its packet and clears both
		// flags so it fires once.
		if (bStandingOnJumppadFlag && bInsideJumppadRadiusFlag)
		{
			this.Jump(currentJumppadPower);
			JumpPadPacket();
			bInsideJumppadRadiusFlag = false;
			bStandingOnJumppadFlag = false;
		}
        // Moving-surface and terrain offsets are added straight to the position, outside the
        // controller's collision step.
        transform.position += enCol.platformMoveDelta + enCol.busMoveDelta + enCol.beltMoveDelta + enCol.rotatingPlatformOffset + enCol.terrainCorrection;

        // On a bus moving more than 1 unit this frame, vertical motion is dropped.
        if (enCol.currentBus && enCol.busMoveDelta.magnitude > 1f)
        {
            kMovement.y = 0;
            fVelocityZ = 0;
        }

        // OnControllerColliderHit runs during this call, so enCol, bWater and the jumppad flag are
        // filled from this move.
        controller.Move((kMovement * Time.deltaTime) - Vector3.one * 0.000001f);
        
        // Runs after the Move above, so the collision callbacks from this move have already been
        // handled.
        enCol.ResetVariables();

		// HP가 있을 때 => 그외는 갱신X, 주변캐릭 버그 방지
        if (status.iCurHP > 0 && bEnableSendPacket)
            MovePacket(f);

		bGround = false;		// 충돌 체크를 위해 세팅
		// Value 4 is the Below bit of Unity's CollisionFlags; ground contact only counts when
		// enCol is not sliding.
		if(((int)controller.collisionFlags & 4) != 0 && !enCol.sliding) {
			fVelocityZ = 0;
			bGround = true;

            if (bJumpFlag && status.iCurHP > 0)
            {
                if (bMoveFlag && !bDJumpFlag) {
		     		if(ani) ani.LandRun();
				}
				else {
					iLastMoveDirNum = -1;
				   	if(ani) ani.Landing();
				}
				fLastSendTime = 0.0f; // 점프 후 착지 시 하단 MovePacket함수 실행, DC인 경우에도 조건 통과
				
            }
            bJumpFlag = false;
            bDJumpFlag = false;
            dJumpVector = Vector3.zero;
		}

        bEnableSideJump = false;
        // Value 1 is the Sides bit of CollisionFlags; side contact allows a wall jump on the next
        // frame.
        if (((int)controller.collisionFlags & 1) != 0)
		{
            bEnableSideJump = true;
        }

		// 별도 물체에 있지 않고, 최근에 물속에 있지 않았을 경우에 Water 태그 오브젝트 강제 체크
		if (!bGround && !bWater) {
			if(bPreWater) {
				RaycastHit hit=new RaycastHit();;
	            int nLayer = -18177;
	            float fCharHeight = 2.0f;
	            Vector3 vCharRayPos = transform.position + Vector3.up * fCharHeight;
	            if (Physics.Raycast(vCharRayPos, Vector3.down, out hit, fCharHeight +2f, nLayer))
	            {
	                if (hit.collider)
					if (hit.collider.CompareTag("Water"))
	                {
						if(hit.distance < 2.5f) {
							Logger.Log("Force set water!!!!");
	                    	bWater = true;
						}
	                }
	            }
			}
		}

		// Water animation and sounds only apply on foot; the sound compares the animation's water
		// state with the new one and plays entry or exit.
		if(ani) ani.AvatarWater(bWater && ani.iVehicle == 0);
		if(bVisualWater != bWater && status.iCurHP > 0 && ani.iVehicle == 0)
		{
			if(bWater)
			{
				SoundUtil.PlaySoundAtPoint("Sound/SFX_Landing_Water.wav", transform.position, "SFXSound"
				, false, cnOption.soundOption.GetSFXVolume());
			}
			else
			{
				SoundUtil.PlaySoundAtPoint("Sound/SFX_EmergeWater.wav", transform.position, "SFXSound"
				, false, cnOption.soundOption.GetSFXVolume());
			}
		}
		
		// 오토런
		if(bInputEnable && !cntutorialscript.bTutorial && ConfigurableInput.GetKeyDown(ConfigurableInput.Key.AUTORUN))
		{
			Logger.Log("autorun ");
			bAutoRun = !bAutoRun;
		}
		// 추락 체크
		if (bJumpFlag && fVelocityZ <= -fGravity) {
			if(fOldY==transform.position.y)
			{
				fVelocityZ = 0;
				bGround = true;

				if (bJumpFlag && status.iCurHP > 0) {
	                if (bMoveFlag) {
			     		if(ani) ani.LandRun();
					}
					else {
						iLastMoveDirNum = -1;
					   	if(ani) ani.Landing();
					}
					fLastSendTime = 0.0f; // 점프 후 착지 시 하단 MovePacket함수 실행, DC인 경우에도 조건 통과
					
	            }

	            bJumpFlag = false;
				// 비행정 땅으로 탈출했을 때 안되는 이슈
				enCol.sliding = false;
			}
			fOldY = transform.position.y;
		}

        // 카메라 이동처리
        if (PlayerCamera == null)
            PlayerCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
        if (PlayerCamera)
            PlayerCamera.PositionUpdate();

		// 이름 프린팅
		pPrintName.PositionUpdate();

        if (shadow)
            shadow.OnUpdate();

        // 스킬

        if (ownStatus.container != null) ownStatus.container.ForceUpdate();
    }

	/// <summary>
	/// Unity calls this during controller.Move; trigger colliders are ignored, and the hit normal
	/// is kept for the wall-jump test.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {
        if(hit.collider.isTrigger) return;

        // Check for terrain correction
        enCol.GetTerrainCorrection(transform.position, hit);

		enCol.contactPointNormal = hit.normal;
		HandleControllerCollision(hit.transform, hit.gameObject, hit);
	}

	/// <summary>
	/// Dispatches on the hit object's tag. Slope and belt hits count only below half a unit above
	/// the avatar's position, rope hits only more than 0.3 above it, and a jumppad hit counts only
	/// after InsideJumppadRange. Other hits reset collision state unless a priority hit happened at
	/// the current time. The water check is separate, so a Water-tagged object can also match one
	/// of the tags above.
	/// </summary>
	void HandleControllerCollision(Transform t, GameObject go, ControllerColliderHit hit) {
        if (go.CompareTag("EpPlatformTrigger")) {
            enCol.HandlePlatformCollision(t);
        }
        else if (go.CompareTag("EpSlopeTrigger") && hit.point.y < (transform.position.y + 0.5f)) {
            if (enCol.HandleSlopeCollision(t))
                StartEP(enCol.currentSlope);
        }
        else if (go.CompareTag("EpBeltTrigger") && hit.point.y < transform.position.y + 0.5f) {
            enCol.HandleBeltCollision(t);
        }
        else if (go.CompareTag("EpRopeTrigger") && hit.point.y > (transform.position.y + 0.3f)) {
            if (enCol.HandleRopeCollision(t))
                StartEP(enCol.currentRope);
        }
		else if(go.CompareTag("EpJumppadTrigger")) {
			if(bInsideJumppadRadiusFlag) {
				bStandingOnJumppadFlag = true;
				Logger.Log("EpJumppadTrigger ");
			}
			else {
				Logger.Log("EpJumppadTrigger faile");
			}
		}
		else if(go.CompareTag("Bus")) {
			enCol.HandleBusCollision(t);
		}
        else if (enCol.lastPriorityHitFrame < Time.time) ResetCollisionVariables();

        if (go.CompareTag("Water")) {
            bWater = true;
		}
	}

    /// <summary>
    /// Rope mode ignores resets completely, so a rope is only left through EpUpdate. Zipline,
    /// broomstick, dash and skill keep their move type, while other modes such as slope and
    /// launcher return to None, and all enCol surface references are cleared.
    /// </summary>
    public void ResetCollisionVariables() {

        // Clear collider references
        if (moveType == cnAvatarStatus.MoveType.EpRope)
            return;

        if (moveType != cnAvatarStatus.MoveType.EpZipline &&
            moveType != cnAvatarStatus.MoveType.BroomStick &&
            moveType != cnAvatarStatus.MoveType.Dash &&
            moveType != cnAvatarStatus.MoveType.Skill)
            SetMoveType(cnAvatarStatus.MoveType.None);

        enCol.currentSurface = null;
        enCol.currentBusSurface = null;
        enCol.currentPlatform = null;
        enCol.currentSlope = null;
        enCol.currentBus = null;
        enCol.currentRope = null;
        enCol.currentRopeSurface = null;
        enCol.currentBelt = null;
        enCol.currentBeltSurface = null;
        enCol.nonPriorityCollision = true;

		// Clear slope/platform movement velocities
		slopeMoveVector = Vector3.zero;
	}

	/// <summary>
	/// Records that the avatar is inside a jumppad's radius and the power to jump with; the jump
	/// happens in ForceUpdate once a jumppad collision is also seen.
	/// </summary>
	public void InsideJumppadRange(float power) {
		this.bInsideJumppadRadiusFlag = true;
		this.currentJumppadPower = power;
		Logger.Log("InsideJumppadRange "+this.transform.position);
	}
    #region Packet
	/// <summary>
	/// Sends the jumppad jump with position and velocity converted to server units, and an angle
	/// offset by 180 degrees, so 90 is sent as -90. Updating the last-sent state stops MovePacket
	/// from repeating it at once.
	/// </summary>
	public void JumpPadPacket() {
		if(!bEnableSendPacket) return;
		
		SoundUtil.Playsound(this.transform, "sfx_bouncetech");

		Vector3 vPos = transform.position;
		kMovement.y = fVelocityZ;

		jump_pad.iAngle = (int)fCurAngle - 180;
		jump_pad.cKeyValue = (byte)iMoveDirNum;

		// 패킷에 넣을 때는 서버 좌표로!
		CoordUtil.ClientToServer(ref jump_pad.iX, ref jump_pad.iY, ref jump_pad.iZ, ref vPos);
		CoordUtil.ClientToServer(ref jump_pad.iVX, ref jump_pad.iVY, ref jump_pad.iVZ, ref kMovement);

        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_JUMPPAD)), (int)csDefines.P_CL2FE_REQ_PC_JUMPPAD, jump_pad);

		fLastSendAngle = fCurAngle;
		fLastSendTime = Time.time;
		iLastMoveDirNum=iMoveDirNum;
		LastMovePos = transform.position;
	}

	// 
	void MovePacket(float speed) {
		if (iLastMoveDirNum != iMoveDirNum 
			|| (Time.time - fLastSendTime) > fPacketSendInterval
			|| Mathf.Abs(fCurAngle - fLastSendAngle) >= fMinAngleInterval) {
				if ((Time.time - fLastSendTime) > fPacketMinInterval) {

               	// In the air a jump packet is sent; speed goes out times 100 as an integer, so 5.5
               	// becomes 550.
               	if (bJumpFlag)
                {
					Vector3 vPos = transform.position;

					CoordUtil.ClientToServer(ref jump.iX, ref jump.iY, ref jump.iZ, ref vPos);
					CoordUtil.ClientToServer(ref jump.iVX, ref jump.iVY, ref jump.iVZ, ref kMovement);

					jump.cKeyValue = (byte)iMoveDirNum;
					jump.iAngle = (int)fCurAngle - 180;
					jump.iCliTime = 0;
					jump.iSpeed=(int)(speed*100);

					if(bDJumpFlag) {
		               	jump.cKeyValue += (byte)(50*iJumpDir);
					}

                    cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_JUMP)), (int)csDefines.P_CL2FE_REQ_PC_JUMP, jump);

				}
				else if(iMoveDirNum == 0) {
					if(enCol.currentBus != null) {
						Vector3 loc = transform.position - enCol.currentBus.transform.position;
						move_transport.iCliTime = GameFrame.uiServerTime;
						CoordUtil.ClientToServer(ref move_transport.iLcX, ref move_transport.iLcY, ref move_transport.iLcZ, ref loc);
						Vector3 vPos=transform.position;
						CoordUtil.ClientToServer(ref move_transport.iX, ref move_transport.iY, ref move_transport.iZ, ref vPos);
						move_transport.cKeyValue = (byte)iMoveDirNum;
						move_transport.iAngle = (int)fCurAngle-180;
						move_transport.iT_ID = enCol.currentBus.iD;


						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_MOVETRANSPORTATION)), (int)csDefines.P_CL2FE_REQ_PC_MOVETRANSPORTATION, move_transport);

                        Logger.Log("Bus Stop : " + loc.ToString());

					}
					else if(enCol.currentPlatform != null) {
						Vector3 loc = transform.position - enCol.currentPlatform.transform.position;
						move_platform.iCliTime = GameFrame.uiServerTime;
						CoordUtil.ClientToServer(ref move_platform.iLcX, ref move_platform.iLcY, ref move_platform.iLcZ, ref loc);
						loc = transform.position;
						CoordUtil.ClientToServer(ref move_platform.iX, ref move_platform.iY, ref move_platform.iZ, ref loc);
						move_platform.cKeyValue = (byte)iMoveDirNum;
						move_platform.iAngle = (int)fCurAngle-180;
						move_platform.iPlatformID = (uint)((EpTrigger)enCol.currentPlatform).objectId;

						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_MOVEPLATFORM)), (int)csDefines.P_CL2FE_REQ_PC_MOVEPLATFORM, move_platform);
					}
					else if(enCol.currentBelt != null) {
						Vector3 loc = transform.position - enCol.currentBelt.transform.position;
						move_belt.iCliTime = GameFrame.uiServerTime;
						CoordUtil.ClientToServer(ref move_belt.iLcX, ref move_belt.iLcY, ref move_belt.iLcZ, ref loc);
						loc = transform.position;
						CoordUtil.ClientToServer(ref move_belt.iX, ref move_belt.iY, ref move_belt.iZ, ref loc);
						move_belt.cKeyValue = (byte)iMoveDirNum;
						move_belt.iAngle = (int)fCurAngle-180;
						move_belt.iBeltID = (uint)((EpTrigger)enCol.currentBelt).objectId;
						move_belt.iSpeed = (int)(enCol.currentBelt.speed*100);
						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_BELT)), (int)csDefines.P_CL2FE_REQ_PC_BELT, move_belt);
					}
					else {
						Vector3 vPos = transform.position;
						if (iLastMoveDirNum != iMoveDirNum || Mathf.Abs(vPos.y - LastMovePos.y) > 1.0f) {
							Vector3 vStopPos = transform.position;
							CoordUtil.ClientToServer(ref stop.iX, ref stop.iY, ref stop.iZ, ref vStopPos);
							stop.iCliTime = 0;
							cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_STOP)), (int)csDefines.P_CL2FE_REQ_PC_STOP, stop);
						}
					}
				}
				else {
                    if(enCol.currentBus != null)
                    {
						Vector3 loc = transform.position - enCol.currentBus.transform.position;
						move_transport.iCliTime = GameFrame.uiServerTime;
						CoordUtil.ClientToServer(ref move_transport.iLcX, ref move_transport.iLcY, ref move_transport.iLcZ, ref loc);
						Vector3 vPos=transform.position;
						CoordUtil.ClientToServer(ref move_transport.iX, ref move_transport.iY, ref move_transport.iZ, ref vPos);
						move_transport.cKeyValue = (byte)iMoveDirNum;
						move_transport.iAngle = (int)fCurAngle-180;
						move_transport.fVX = kMovement.x;
						move_transport.fVY = kMovement.z;
						move_transport.fVZ = kMovement.y;
						move_transport.iSpeed=(int)(speed*100);
						move_transport.iT_ID = enCol.currentBus.iD;
						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_MOVETRANSPORTATION)), (int)csDefines.P_CL2FE_REQ_PC_MOVETRANSPORTATION, move_transport);
					}
					else if(enCol.currentPlatform != null) {
						Vector3 loc = transform.position - enCol.currentPlatform.transform.position;
						move_platform.iCliTime = GameFrame.uiServerTime;
						CoordUtil.ClientToServer(ref move_platform.iLcX, ref move_platform.iLcY, ref move_platform.iLcZ, ref loc);
						loc = transform.position;
						CoordUtil.ClientToServer(ref move_platform.iX, ref move_platform.iY, ref move_platform.iZ, ref loc);
						move_platform.cKeyValue = (byte)iMoveDirNum;
						move_platform.iAngle = (int)fCurAngle-180;
						move_platform.fVX = kMovement.x;
						move_platform.fVY = kMovement.z;
						move_platform.fVZ = kMovement.y;
						move_platform.iSpeed=(int)(speed*100);
						move_platform.iPlatformID = (uint)((EpTrigger)enCol.currentPlatform).objectId;
						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_MOVEPLATFORM)), (int)csDefines.P_CL2FE_REQ_PC_MOVEPLATFORM, move_platform);
					}
					else if(enCol.currentBelt != null) {
						Vector3 loc = transform.position - enCol.currentBelt.transform.position;
						move_belt.iCliTime = GameFrame.uiServerTime;
						CoordUtil.ClientToServer(ref move_belt.iLcX, ref move_belt.iLcY, ref move_belt.iLcZ, ref loc);
						loc = transform.position;
						CoordUtil.ClientToServer(ref move_belt.iX, ref move_belt.iY, ref move_belt.iZ, ref loc);
						move_belt.cKeyValue = (byte)iMoveDirNum;
						move_belt.iAngle = (int)fCurAngle-180;
						move_belt.fVX = kMovement.x;
						move_belt.fVY = kMovement.z;
						move_belt.fVZ = kMovement.y;
						move_belt.iBeltID = (uint)((EpTrigger)enCol.currentBelt).objectId;
                        move_belt.iSpeed = (int)(enCol.currentBelt.speed * 100);
						cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_BELT)), (int)csDefines.P_CL2FE_REQ_PC_BELT, move_belt);
					}
					else {
						Vector3 vPos = transform.position;
						CoordUtil.ClientToServer(ref move.iX, ref move.iY, ref move.iZ, ref vPos);
						move.fVX = kMovement.x;
						move.fVY = kMovement.z;
						move.fVZ = kMovement.y;
						move.iAngle = (int)fCurAngle-180;
						move.iSpeed=(int)(speed*100);
                        move.iCliTime = 0;
						move.cKeyValue = (byte)iMoveDirNum;
                        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_MOVE)), (int)csDefines.P_CL2FE_REQ_PC_MOVE, move);

                    }
				}

				// This bookkeeping runs even when the stop branch sent nothing, which restarts the
				// interval.
				fLastSendAngle = fCurAngle;
                fLastSendTime = Time.time;      // 최근에 해당 
                iLastMoveDirNum = iMoveDirNum;
                LastMovePos = transform.position;

			}
		}
	}


    #endregion

	/// <summary>
	/// Clears the same collision state as Jump and enters jump state with both flags set; the y
	/// sign of kUpVector picks the left or right animation and the iJumpDir that MovePacket
	/// encodes.
	/// </summary>
	void DoubleJump(float force,Vector3 kUpVector) {
        enCol.currentSurface = null;
        enCol.currentBusSurface = null;
        enCol.currentPlatform = null;
        enCol.currentSlope = null;
        enCol.currentBus = null;
        enCol.currentRope = null;
        enCol.currentRopeSurface = null;
        enCol.currentBelt = null;
        enCol.currentBeltSurface = null;
        enCol.nonPriorityCollision = true;
		slopeMoveVector = Vector3.zero;

		bMoveFlag = true;
		fVelocityZ = force;
		bJumpFlag = true;
		bDJumpFlag = true;
		// DoubleJump Ani 체크
		if(kUpVector.y < 0.0f) {
			ani.Avatar_DJumpL();
			iJumpDir = 1; //jump 패킷 방향키 체크.
		}
		else { 
        	ani.Avatar_DJumpR();
			iJumpDir = 2; //jump 패킷 방향키 체크.
		}
	}

	/// <summary>
	/// Drops all surface references so the next frame starts airborne, and sets vertical speed to
	/// force; a force of 0 starts a fall from rest, and passing the current fVelocityZ keeps the
	/// speed.
	/// </summary>
	public void Jump(float force) {
        enCol.currentSurface = null;
        enCol.currentBusSurface = null;
        enCol.currentPlatform = null;
        enCol.currentSlope = null;
        enCol.currentBus = null;
        enCol.currentRope = null;
        enCol.currentRopeSurface = null;
        enCol.currentBelt = null;
        enCol.currentBeltSurface = null;
        enCol.nonPriorityCollision = true;
		slopeMoveVector = Vector3.zero;

		bMoveFlag = true;
		fVelocityZ = force;
		bJumpFlag = true;
		ani.AvatarJump();
			
	}

    /// <summary>
    /// For example, dir (3, 8, 4) gives an upward speed of 8, a horizontal launch vector (3, 0, 4)
    /// of length 5, and an iSpeed of 800. bMoveFlag is set before SetAngle so the yaw is applied at
    /// once, and the rising animation is chosen when the upward speed is positive.
    /// </summary>
    public void StartLauncher(Vector3 pos, Vector3 dir, float rotate, float fPower) {
		SetMoveType(cnAvatarStatus.MoveType.EpLauncher);
		sP_CL2FE_REQ_PC_LAUNCHER sPacket;
		sPacket = new sP_CL2FE_REQ_PC_LAUNCHER();
		transform.position = pos;
		bMoveFlag = true;
		SetAngle(rotate);
        

		sPacket.iAngle = (int)fCurAngle-180;

		CoordUtil.ClientToServer(ref sPacket.iX, ref sPacket.iY, ref sPacket.iZ, ref pos);
		CoordUtil.ClientToServer(ref sPacket.iVX, ref sPacket.iVY, ref sPacket.iVZ, ref dir);
		sPacket.iSpeed = (int)(dir.y * 100);
		fVelocityZ = dir.y;
        zipvectorTo = dir;
		zipvectorTo.y = 0;
		fMaxDistance = zipvectorTo.magnitude;
        transform.rotation = Quaternion.Euler(0, rotate, 0);
		ani.AvatarLauncher(fVelocityZ>0);
        cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_LAUNCHER)), (int)csDefines.P_CL2FE_REQ_PC_LAUNCHER, sPacket);
    }
	
	/// <summary>
	/// Picks the waypoint nearest the avatar. If the avatar lies between it and the next one (the
	/// vectors to the two waypoints point in opposite directions), it starts from the next
	/// waypoint. Zeroing fLastSendTime forces a packet on the next MovePacket.
	/// </summary>
	void StartSlope(EpSlopeTrigger slope) {
		if (slope != null) {
			slopeMoveVector = Vector3.zero;
			
			Waypoint pos = slope.head;
			for (Waypoint startPoint = slope.head.next; startPoint != null; startPoint = startPoint.next) {
                if (Vector3.Distance(startPoint.transform.position, transform.position) < Vector3.Distance(pos.transform.position, transform.position))
					pos = startPoint;
			}

			if (pos.next != null) {
				if (Vector3.Dot(pos.transform.position - transform.position, pos.next.transform.position - transform.position) < 0)
					pos = pos.next;
			}

			fLastSendTime = 0.0f;   // 보냄

            currentSlopeWaypoint = pos;
			SetMoveType(cnAvatarStatus.MoveType.EpSlope);
		}
	}
	/// <summary>
	/// Ignored while already on a rope. Up-down ropes are probed from a point 1.2 radii ahead and
	/// one height up, other ropes from 1.1 heights up, and the avatar is moved so that point sits
	/// on the nearest rope position; fMoveLength starts at the distance that lookup returned.
	/// </summary>
	void StartRope(EpRopeTrigger slope)
    {
        if (slope != null && moveType != cnAvatarStatus.MoveType.EpRope) {
			Logger.Log("@@@Start Rope");
            Vector3 backPos = new Vector3();
            Vector3 forePos = new Vector3();
            float fDistance = 0f;
			if (slope.moveType == (int)EpRopeTrigger.eMove.eUpDown)
            {
				Vector3 pos = transform.position + transform.forward*controller.radius*1.2f
					+ Vector3.up * controller.height * 1f;
                if (slope.GetNearPosition(pos, ref backPos, ref forePos, ref fDistance))
                {
                    transform.position = forePos - transform.forward * controller.radius * 1.2f
                       - Vector3.up * controller.height * 1f;
                }
				
            }
			else {
                Vector3 pos = transform.position + Vector3.up * controller.height * 1.1f;
                if (slope.GetNearPosition(pos, ref backPos, ref forePos, ref fDistance))
                {
                    transform.position = forePos - Vector3.up * controller.height * 1.1f;
                }

				
			}
			avstatus.actorSkin.LinkObjectActive(ActorSkinCombiner.AttachName.Hat, false);
			SetMoveType(cnAvatarStatus.MoveType.EpRope);
			fMaxDistance = slope.GetTotalLength();
			fMoveLength = fDistance;
        }
    }
    /// <summary>
    /// Reuses or adds a cnZipline component and starts it with an Init event that carries the
    /// trigger in slot 0; while in zipline mode EpUpdate only returns true.
    /// </summary>
    void StartZipline(EpZiplineTrigger zipline)
    {
        if (zipline != null && moveType != cnAvatarStatus.MoveType.EpZipline) {
            cnZipline ride = GetComponent(typeof(cnZipline)) as cnZipline;
            if (ride == null)
                ride = gameObject.AddComponent(typeof(cnZipline)) as cnZipline;
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.GlobalManager, (int)GlobalManager.FuncType.GetManager, (int)cnZipline.FuncType.Init);
            ev[0] = zipline;
            ride.ReceiveEvent(ev);
            SetMoveType(cnAvatarStatus.MoveType.EpZipline);
        }
    }
    /// <summary>
    /// Only zipline, slope and rope triggers start anything; other trigger types fall through with
    /// no effect.
    /// </summary>
    public void StartEP(EpTrigger trigger)
    {
        switch ((EpTrigger.TriggerType)trigger.triggerType)
        {
            case EpTrigger.TriggerType.Zipline:
                StartZipline((EpZiplineTrigger)trigger);
                break;
            case EpTrigger.TriggerType.Slope:
                StartSlope((EpSlopeTrigger)trigger);
                break;
            case EpTrigger.TriggerType.Rope:
                StartRope((EpRopeTrigger)trigger);
                break;
        }
    }

    public void OnGUI() {
	if(MoveTYPE == cnAvatarStatus.MoveType.Skill) {
	}
   }
}
