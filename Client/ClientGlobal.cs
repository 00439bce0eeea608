using System;
using System.Runtime.InteropServices;
using UnityEngine;

public enum eUserAniSta
{
	// 1부터.. 0번은 None에 해당
	eAniSta_none=0,
	eAniSta_death=1,		// 죽은후 누워 있는거
	eAniSta_die,			// 죽을 때의 modification - 얼굴모습은 보이나 몸체는 사라짐
	eAniSta_knockdown,		// maxim의 경우 shotgun으로 맞으면 넘어진후 네발로 기어다닌다.
	eAniSta_stun,			// cant handle
	eAniSta_lunchar,		// 실제 액션시 옆으로 쓰러진채로 있다가 올라와서 걷는 사용하진 않지만 남겨둔다.
	eAniSta_luncharfly,		// 발라버렸을때 날아가는 액션..?
	eAniSta_slide,			// 시도가 있었지만 게임에서 사용하지 않는다
	eAniSta_ropedown,		// 밧줄로 내려와 지는 모션.. 사용은 되어지지만 모션은 없다..
	eAniSta_spellomni,		// (nanoya/monstro랑 매직 시전할때 사용)
	eAniSta_readyspell,		// (nanoya/monstro랑 공격태세를 취하고 있을때 )(공격과 attack2, attack2upper의 공격형태의 차이는 에니메이션이미 다른다)
	eAniSta_angry,			// (다른사람을 마구 공격할때.. swearing한다??)
	eAniSta_kiss,
	eAniSta_shocked,		// got damaged mode?
	eAniSta_thanks,
	eAniSta_inven,  // 인벤토리가 열려있는 상황에서 캐릭터가 머리를 숙이고 있는 action
	eAniSta_mount1, // 탈 것을 타고 있는 상황에서 캐릭터가 머리를 숙이고 있는 action
	eAniSta_mount2, // 탈 것을 타고 있는 상황에서 캐릭터가 머리를 숙이고 있는 action
	eAniSta_agree,
	eAniSta_applaud, // 박수(emote)를 치고 있는 에니메이션
	eAniSta_cheer, // 볼 응원 (emote)를 하고 있는 에니메이션
	eAniSta_cry,   // 우는 (emote) 에니메이션
	eAniSta_dance, // 춤추는 (emote) 에니메이션
	eAniSta_flex,	//  몸부림 (emote) 에니메이션
	eAniSta_hello,  // 인사하는 (emote) 에니메이션
	eAniSta_laugh,	// 웃는 (emote) 에니메이션
	eAniSta_no,     // 아니다 (emote) 에니메이션
	eAniSta_ok,	    // 오케이 (emote) 에니메이션
	eAniSta_tease,	 // 놀리는 (emote) 에니메이션
	
	// Hand
	eAniSta_stand1,					//hand weapon의 standing 1 그룹
	eAniSta_stand2,					//hand weapon의 standing 2 그룹	
	eAniSta_stand3,					//hand weapon의 standing 3 그룹
	eAniSta_stand4,					//hand weapon의 standing 4 그룹	//
	eAniSta_dodge,		
	eAniSta_dodgeupper,	//hand : upper
	eAniSta_jump,					// Target이 없을때		//
	eAniSta_jumpend,				// Target이 없을때		//
	eAniSta_jumplandrun,			// Target이 있을때		//
	eAniSta_jumpstart,				// Target이 있을때		//
	eAniSta_run,
	eAniSta_runback,
	eAniSta_runpose,
	eAniSta_runbackpose,
	eAniSta_ready,
	eAniSta_attack1,
	eAniSta_attack1upper,	//hand : upper
	eAniSta_attack2,
	eAniSta_attack2upper,	//hand : upper
	eAniSta_sniper,   //원거리 공격시 바꿔야 할 것을 표시한 것인가
	eAniSta_sniperattack1,
	eAniSta_wound,
	eAniSta_woundupper,   //hand : upper
	eAniSta_swim,   // 수영
	eAniSta_swimback,   // 뒤로 수영
	eAniSta_swimidle,   // 수영중 가만히 있는거
	eAniSta_swimleft,   // 왼쪽으로 수영
	eAniSta_swimright,  // 오른쪽으로 수영
	
	// MeleeWeapon 기준.
	eAniSta_stickstand1,			//standing 1 그룹
	eAniSta_stickstand2,			//standing 2 그룹	
	eAniSta_stickstand3,			//standing 3 그룹
	eAniSta_stickstand4,			//standing 4 그룹	//
	eAniSta_stickdodge,		
	eAniSta_stickdodgeupper,
	eAniSta_stickjump,					// Target이 없을때		//
	eAniSta_stickjumpend,				// Target이 없을때		//
	eAniSta_stickjumplandrun,			// Target이 있을때		//
	eAniSta_stickjumpstart,				// Target이 있을때		//
	eAniSta_stickrun,
	eAniSta_stickrunback,
	eAniSta_stickrunpose,
	eAniSta_stickrunbackpose,
	eAniSta_stickready,				//쥐꼬리 꼬나쥐기..
	eAniSta_stickattack1,
	eAniSta_stickattack1upper,
	eAniSta_stickattack2,
	eAniSta_stickattack2upper,
	eAniSta_sticksniper,
	eAniSta_sticksniperattack1,
	eAniSta_stickwound,
	eAniSta_stickwoundupper,
	eAniSta_stickswim,
	eAniSta_stickswimback,
	eAniSta_stickswimidle,
	eAniSta_stickswimleft,
	eAniSta_stickswimright,
	
	// pistol 기준.
	eAniSta_pistolstand1,			//standing 1 그룹
	eAniSta_pistolstand2,			//standing 2 그룹	
	eAniSta_pistolstand3,			//standing 3 그룹
	eAniSta_pistolstand4,			//standing 4 그룹	//
	eAniSta_pistoldodge,		
	eAniSta_pistoldodgeupper,
	eAniSta_pistoljump,					// Target이 없을때		//
	eAniSta_pistoljumpend,				// Target이 없을때		//
	eAniSta_pistoljumplandrun,			// Target이 있을때		//
	eAniSta_pistoljumpstart,				// Target이 있을때		//
	eAniSta_pistolrun,
	eAniSta_pistolrunback,
	eAniSta_pistolrunpose,
	eAniSta_pistolrunbackpose,
	eAniSta_pistolready,				//쥐꼬리 꼬나쥐기..
	eAniSta_pistolattack1,
	eAniSta_pistolattack1upper,
	eAniSta_pistolattack2,
	eAniSta_pistolattack2upper,
	eAniSta_pistolsniper,
	eAniSta_pistolsniperattack1,
	eAniSta_pistolwound,
	eAniSta_pistolwoundupper,
	eAniSta_pistolswim,
	eAniSta_pistolswimback,
	eAniSta_pistolswimidle,
	eAniSta_pistolswimleft,
	eAniSta_pistolswimright,

	// rifle 기준.
	eAniSta_riflestand1,			//standing 1 그룹
	eAniSta_riflestand2,			//standing 2 그룹	
	eAniSta_riflestand3,			//standing 3 그룹
	eAniSta_riflestand4,			//standing 4 그룹	//
	eAniSta_rifledodge,		
	eAniSta_rifledodgeupper,
	eAniSta_riflejump,					// Target이 없을때		//
	eAniSta_riflejumpend,				// Target이 없을때		//
	eAniSta_riflejumplandrun,			// Target이 있을때		//
	eAniSta_riflejumpstart,				// Target이 있을때		//
	eAniSta_riflerun,
	eAniSta_riflerunback,
	eAniSta_riflerunpose,
	eAniSta_riflerunbackpose,
	eAniSta_rifleready,				//쥐꼬리 꼬나쥐기..
	eAniSta_rifleattack1,
	eAniSta_rifleattack1upper,
	eAniSta_rifleattack2,
	eAniSta_rifleattack2upper,
	eAniSta_riflesniper,
	eAniSta_riflesniperattack1,
	eAniSta_riflewound,
	eAniSta_riflewoundupper,
	eAniSta_rifleswim,
	eAniSta_rifleswimback,
	eAniSta_rifleswimidle,
	eAniSta_rifleswimleft,
	eAniSta_rifleswimright,
	
	// bomb 기준.
	eAniSta_bombstand1,			//standing 1 그룹
	eAniSta_bombstand2,			//standing 2 그룹	
	eAniSta_bombstand3,			//standing 3 그룹
	eAniSta_bombstand4,			//standing 4 그룹	//
	eAniSta_bombdodge,		
	eAniSta_bombdodgeupper,
	eAniSta_bombjump,					// Target이 없을때		//
	eAniSta_bombjumpend,				// Target이 없을때		//
	eAniSta_bombjumplandrun,			// Target이 있을때		//
	eAniSta_bombjumpstart,				// Target이 있을때		//
	eAniSta_bombrun,
	eAniSta_bombrunback,
	eAniSta_bombrunpose,
	eAniSta_bombrunbackpose,
	eAniSta_bombready,				//쥐꼬리 꼬나쥐기..
	eAniSta_bombattack1,
	eAniSta_bombattack1upper,
	eAniSta_bombattack2,
	eAniSta_bombattack2upper,
	eAniSta_bombsniper,
	eAniSta_bombsniperattack1,
	eAniSta_bombwound,
	eAniSta_bombwoundupper,
	eAniSta_bombswim,
	eAniSta_bombswimback,
	eAniSta_bombswimidle,
	eAniSta_bombswimleft,
	eAniSta_bombswimright,
	
	// Rocket Launcher 기준.
	eAniSta_rocketstand1,			//standing 1 그룹
	eAniSta_rocketstand2,			//standing 2 그룹	
	eAniSta_rocketstand3,			//standing 3 그룹
	eAniSta_rocketstand4,			//standing 4 그룹	//
	eAniSta_rocketdodge,		
	eAniSta_rocketdodgeupper,
	eAniSta_rocketjump,					// Target이 없을때		//
	eAniSta_rocketjumpend,				// Target이 없을때		//
	eAniSta_rocketjumplandrun,			// Target이 있을때		//
	eAniSta_rocketjumpstart,				// Target이 있을때		//
	eAniSta_rocketrun,
	eAniSta_rocketrunback,
	eAniSta_rocketrunpose,
	eAniSta_rocketrunbackpose,
	eAniSta_rocketready,				//쥐꼬리 꼬나쥐기..
	eAniSta_rocketattack1,
	eAniSta_rocketattack1upper,
	eAniSta_rocketattack2,
	eAniSta_rocketattack2upper,
	eAniSta_rocketsniper,
	eAniSta_rocketsniperattack1,
	eAniSta_rocketwound,
	eAniSta_rocketwoundupper,
	eAniSta_rocketswim,
	eAniSta_rocketswimback,
	eAniSta_rocketswimidle,
	eAniSta_rocketswimleft,
	eAniSta_rocketswimright,
	

	/// <summary>
	/// Max is 197. It is defined before the explicit values that follow, so it is not affected by
	/// them.
	/// </summary>
	eAniSta_Max,		// 한계값
	/// <summary>
	/// Values 0 through 28 form the shared block (none..tease), 29 entries in all, which is what
	/// this size records.
	/// </summary>
	eAniSta_public_size = 29,
	/// <summary>
	/// Each weapon block from stand1 through swimright holds 28 entries, so hand starts at 29,
	/// stick at 57, pistol at 85, rifle at 113, bomb at 141, rocket at 169, and Max lands at 197.
	/// Adding or removing one entry in any block shifts every later value and breaks this count.
	/// </summary>
	eAniSta_private_size = 28,

	/// <summary>
	/// The numbering restarts here, so these names share values with earlier members: hand equals
	/// none (0), Stick equals death (1), and so on. A switch over this enum cannot list both names
	/// of a pair.
	/// </summary>
	eAniSta_hand = 0,
	eAniSta_Stick,
	/// <summary>
	/// For hand, Stick, pistol and rifle the value equals the position of that weapon's block. For
	/// example, stickattack1 is 29 + 1*28 + 15 = 72, where 15 is attack1's place within its block.
	/// </summary>
	eAniSta_pistol,
	eAniSta_rifle,
	eAniSta_rocket,
	eAniSta_scooter,
	eAniSta_bomb,
 };
/////////////////////////////////////////////////////////////////
// tutorial

/// <summary>
/// 튜토리얼에 들어 갈 기본 음성들이다.
/// </summary>
public enum eVoice
{
	Tutorial,			//!< 튜토리얼
	NpcClick,			//!< 엔피씨를 클릭하라고하는 음성
	NpcClick1,			//!< 엔피씨를 클릭하라고하는 음성 텅구리 워리어
	CloseNpcUI,			//!< 엔피씨 대화창을 닫으라는 음성
	QuestAcce,			//!< 퀘스트를 받는다
	QuestEnd,			//!< 퀘스트를 완료한다
	NanoComMessage,		//!< 나노컴 확인
	QuestStartEscort,	//!< 호위퀘스트를 시작한다.
	WarpOK,				//!< 워프를 시작한다. 
	MoveOK,				//!< move 를 시작한다.
	RaceStart,			//!< 레이스를 시작한다.
	RaceEnd,			//!< 레이스를 완료한다.
}


//참조하는 파일 : WeaponTargetCOntrol.cs, CharWeaponModeSelectUI.cs
//WeaponTargetCOntrol에서 tEquip정보, Manager_Character.conf에서 값을 받아옴, CharWeaponModeSelectUI에 무기 모드 세팅.
// weapon mode는 weapon type, weapont target control, ui를 다 바꾸어 줘야 한다
// weapontypeperform.asset의 순서를 가지고 만들었다.
// 가이드를 보고 미리 맞춤형 데이터를 form에 넣어야 쓰기 편하다.
// 해당 무기모드의 무기 muzzle은 인터페이스에 맞게 짜여있다 따라서 필요하다면 무기모드 순서 상관없이 추가하면 된다
// Hand가 가장 먼저 무기모드 변경에 들어 간다, Melee는 hand는 없애고 path는 위에서 부터 자리를 찾아 들어가야 한다
public enum eWeaponTargetMode
{
	Hand,    //!< 소총,유탄런쳐 등 Hand 계열 장비
	Melee,	 //!< 몽둥이 등의 Melee 계열 장비
	Pistol,	 //!< 권총등의 Pistol 계열 장비
	Shotgun, //!< 샷건 계열의 2손 무기
	Sniper,	 //!< 저격소총 등의 소모성 2손무기
	Rocket,	 //!< 바주카포+유도탄의 Rocket 계열 장비
	Grenade, //!< 수류탄
};
/// <summary>
/// 무기의 타입. 1,2가 충돌할수 있으니 숫자 그대로 유지
/// </summary>
internal enum eWeaponType
{
	/// <summary>
	/// These values run 0 through 11 in order. Inserting a member in the middle renumbers
	/// everything after it.
	/// </summary>
	eWeqpon_Hand			= 0,			//!< 손 장비.
	eWeapon_OneHandSword	= 1,			//!< 한손 무기의 라벨 표시 없었다 삭제해도 무방할 듯
	eWeapon_OneHandStick,					//!< 몽둥이 등의 한손 무기
	eWeapon_Pistol,							//!< 권총등의 한손 무기
	eWeapon_OneHandShotGun,					//!< OneHand  샷건 계열의 한손 무기 : //히트맵 표시만 하더라도 손무기 결과값이 무조건 나옴
	eWeapon_OneHandThrow,					//!< 수류탄 등의 한손 무기
	// 1 핸드
	
	eWeapon_TwoHandSword,					//!< 한손 무기의 라벨 표시 없었다 삭제해도 무방할 듯
	eWeapon_TwoHandStick,					//!< 몽둥이 등의 두손 무기
	eWeapon_TwoHandPistol,					//!< 권총등의 두손 무기
	eWeapon_TwoHandShotGun,					//!< shotgun, TwoHand 샷건 계열의 2손 무기
	eWeapon_TwoHandThrow,					//!< 수류탄 등의 2손 무기
	// 2 핸드.
	eWeapon_TewHandBazooka,					//!< 바주카포+유도탄 등의 수류탄 등의 2손 무기
 };
// 존 구분자
internal enum eZone
{
	/// <summary>
	/// The numbers are set explicitly, so reordering the members does not change their values.
	/// </summary>
	eZone_Test		= 0,		/// <summary>테스트 존구분자 </summary>
	eZone_Future	= 1,		/// <summary>현종족 존구분자 </summary>
	eZone_Past		= 2,		/// <summary>노종족 존구분자</summary>
	eZone_Expansion = 3,		/// <summary>확장팩 존구분자</summary>
 }
/// <summary>
/// 인벤이나 장비칸의 아이템 정보를 저장해놓기 위한 구조체
/// </summary>
public struct qItemInfo
{
	/// <summary>
	/// This holds a Unity object reference and has no layout attribute, so it is meant for
	/// client-side use only and not for marshaling.
	/// </summary>
	public Texture t;
	public bool bEmpty;
};

/// <summary>
/// 공격에 대한 처리결과 정보를 담아 놓는 구조체
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 24)]
// [MarshalAs(UnmanagedType.I4)] --> 요녀석들은 32비트짜리 INT형이다, [MarshalAs(UnmanagedType.I1)] --> ??비트 부호없는 형(sbyte) [MarshalAs(UnmanagedType.ByValTStr)]
//100%BIT WISE의 엔진에 맞추기 때문에 이렇게 바이트를 다 막아놓음, .net이 C++ 기반이 아니라 C#기반에서 만들어졌기 때문에 반드시 확인해야함.
public struct sAttackResult   // [ATKH] Attack Header 의 short단위..... 어떤 것은 byte어떤 것은 dword대체 왜..
{
	/// <summary>
	/// The layout is five 4-byte ints (bytes 0-19), then one sbyte at byte 20. The declared Size of
	/// 24 pads the remaining 3 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;			    // COMMAND_TYPE dw12 // int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iID;            // target id dw0	// int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;      // 001 : toggle dw1A0/AC // int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iDamage;        // damage dw15 8/16 // int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iHP;             // aHPStat hp : dw16 8/16 // int(4byte)
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iHitFlag;      // signed char ????
};

/// <summary>
/// 특정 대상의 정보를 저장하기 위해 사용하는 struct
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 72)]
public struct sBuddyBaseInfo
{
	/// <summary>
	/// The int takes bytes 0-3. With Pack 4, the Int64 follows directly at byte 4 with no 8-byte
	/// alignment and ends at 12.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iID;
	[MarshalAs(UnmanagedType.I8)]
	public Int64 iPCUID;

	/// <summary>
	/// The three sbytes fill bytes 12-14. The first string then aligns to byte 16.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public sbyte bBlocked;						/// <summary> 차단크리쳐:TRUE 차단당한 크리쳐:FALSE </summary>
	[MarshalAs(UnmanagedType.I1)]
	public sbyte bFreeChat;						/// <summary> TRUE: 크리쳐와 자유롭게 대화 FALSE: 파티신청 받았음 그러나 동의하지 않음 </summary>
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iPCState;						/// <summary> 크리쳐의 상태.eCSTAT_HIDE, eCSTAT_PEACE </summary>
	/// <summary>
	/// Under CharSet.Unicode each char is 2 bytes, so 9 chars take 18 bytes (16-33) and 17 chars
	/// take 34 bytes (34-67). SizeConst includes the terminating null, so at most 8 and 16 visible
	/// characters fit; longer names are truncated.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
	public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string szLastName;

	/// <summary>
	/// The two trailing sbytes sit at bytes 68-69. Size 72 pads the struct to a 4-byte multiple.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iGender;						/// <summary> 성별. 0:Male 1=Female </summary>
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iNameCheckFlag;					/// <summary> name check flag </summary>
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 268)]
public struct sBuddyStyleInfo
{
	/// <summary>
	/// The equipment array below takes 12 * 16 = 192 of the 268 bytes, and this style struct fills
	/// the space in front of it.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sPCStyle sBuddyStyle;
	/// <summary>
	/// ByValArray marshals exactly 12 entries. The managed array must have that length when the
	/// struct is written out.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray,SizeConst = 12)]
	public sItemBase[] aEquip;
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 20)]  //size : 12, 16, 20<= 총 사이즈 크기
public struct sBulletAppearanceData // struct name
{
	/// <summary>
	/// Five 4-byte ints make exactly the declared 20 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iBullet_ID; // blot id
	[MarshalAs(UnmanagedType.I4)]
	public int iX; // X
	[MarshalAs(UnmanagedType.I4)]
	public int iY; // Y
	[MarshalAs(UnmanagedType.I4)]
	public int iZ; // Z

	[MarshalAs(UnmanagedType.I4)]
	public int iAngle; // angle
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 40)]  //size : 40<= 총 사이즈 크기
public struct sCAttackResult // struct name
{
	/// <summary>
	/// The five ints fill bytes 0-19 and the sbyte sits at byte 20. The short aligns to byte 22,
	/// and the int after it starts at byte 24.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;			    // Client Command Type     //int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iID;             // 대상의 ID(dw0) //int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;      // 이펙트 출력 유무(?)	 //int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iDamage;        // 가한 대미지(?)			//int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iHP;             // 결과 HP(없을 수도있다)		//int(4byte)

	[MarshalAs(UnmanagedType.I1)]
	public sbyte iHitFlag;      // 치명타 여부			//char(1byte)

	[MarshalAs(UnmanagedType.I2)]
	public short iActiveNanoSlotNum; //활성화된 나노 슬롯 번호		//short(2byte)
	[MarshalAs(UnmanagedType.I4)]
	public int bNanoDeactive;// 나노 비활성화 발동 여부    //int(4byte)

	/// <summary>
	/// The two shorts take bytes 28-31, and the last two ints take bytes 32-39, which adds up to
	/// the declared 40.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoID;       // 대상 나노 ID       //short(2byte)
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoStamina;  // 대상 나노 스트미나   //short(2byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iConditionBitFlag; //!< 상태 비트 플래그  //int(4byte)

	[MarshalAs(UnmanagedType.I4)]
	public int eCSTB___Del; //!< 대상 전투 상태.eCSTB 사망 판정 위해 송신 //int(4byte)
};

/// <summary>
/// 노점 아이템 정보를 저장하는 구조체
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 24)]  //size : 20, 24<= 총 사이즈 크기
public struct sCNStreetStall_ItemInfo_for_Client  // structure name
{
	[MarshalAs(UnmanagedType.I4)]
	public int iListNum; // int(4)

	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item; // structure

	[MarshalAs(UnmanagedType.I4)]
	public int iPrice; // int(4)
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 8)]  //size : 4, 8<= 총 사이즈 크기
public struct sChannelInfo // struct name
{
	/// <summary>
	/// Two ints make exactly 8 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iChannelNum; // channel num

	[MarshalAs(UnmanagedType.I4)]
	public int iCurrentUserCnt; // current user count
};


/// <summary>
/// This struct has no layout attribute and uses an unsized array, so it is built on the client side
/// and not read straight from a packet.
/// </summary>
public struct sCharacterInfo
{
	public sPCStyle sStyle;
	public sPCStyle2 sStyle2;

	public sItemBase[] arrItems;

	public int iLevel;
	public int iSlotNumber;
	public int iX;
	public int iY;
	public int iZ;
	public bool bEmpty;
};

///	<summary>
///	각 맵존의 이벤트(비주얼적)과 관련된 맵툴에 저장되는 element
///	</summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 36)]  //size : 36<= 총 사이즈 크기
public struct sEPElement			// Effect&Performance Element		// struct name
{
	/// <summary>
	/// Nine 4-byte ints make the declared 36 bytes. Any new field must grow Size to match.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iLID;			// Local Element ID (고유번호) // int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iGID;			// Global MOB ID			  // int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iType;			// Element type(Temp/Trigger/Performance/Effect) // int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetGID;		// Target Global MOB ID			// int(4byte)

	[MarshalAs(UnmanagedType.I4)]
	public int iX; //x축		// int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iY; //y축		// int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iZ; //z축		// int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iEnable;			// 사용 Flag	// int(4byte)
	[MarshalAs(UnmanagedType.I4)]
	public int iONOFF;			// On Off값 이 숫자를 사용하여 Anim의 Speed&OnOff 결정// int(4byte)

};

/// <summary>
/// Pack 2 lets the last short start at byte 4 right after the two sbytes, which gives 6 bytes total
/// with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Unicode, Size = 6)]  //size : 6<= 총 사이즈 크기
public struct sEPRecord // struct name
{
	[MarshalAs(UnmanagedType.I2)]
	public short uiScore; // short(2)
	[MarshalAs(UnmanagedType.I1)]
	public sbyte uiRank; // char(1)
	[MarshalAs(UnmanagedType.I1)]
	public sbyte uiRing; // char(1)
	[MarshalAs(UnmanagedType.I2)]
	public short uiTime; // short(2)
};

/// <summary>
/// 메일 정보를 담는 구조체
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 204)]  //size : 204<= 총 사이즈 크기
public struct sEmailInfo  // structure name
{
	/// <summary>
	/// With Pack 4, the two longs fill bytes 0-15 without extra alignment.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex; //long long(8)
	[MarshalAs(UnmanagedType.I8)]
	public long iFromPCUID; //long long(8)
	/// <summary>
	/// The Unicode strings take 18, 34 and 64 bytes (bytes 16-131). The read flag then sits at byte
	/// 132, before the two time structs.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
	public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string szLastName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string szSubject;
	[MarshalAs(UnmanagedType.I4)]
	public int iReadFlag; //int(4)
	[MarshalAs(UnmanagedType.Struct)]
	public sSYSTEMTIME SendTime;
	[MarshalAs(UnmanagedType.Struct)]
	public sSYSTEMTIME DeleteTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iItemCandyFlag; //int(4)
};

/// <summary>
/// s email item info from cl structure 
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 20)]  //size : 16, 20<= 총 사이즈 크기
public struct sEmailItemInfoFromCL // struct name
{
	/// <summary>
	/// The int plus the 16-byte sItemBase gives exactly 20 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum; // int(4)
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase ItemInven; //struct location(16)
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 44)]  //size : 32, 36, 40, 44<= 총 사이즈 크기
public struct sGroupNPCLocationData // struct name
{
	/// <summary>
	/// Six ints take 24 bytes, and the 5-element int array adds 20 more, which gives 44.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iGroupType; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iX; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iY; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iZ; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iRoute; // int(4)

	/// <summary>
	/// Exactly 5 IDs are marshaled. The managed array must hold 5 entries when the struct is
	/// written.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[] aGroupNPCIDs;
};

/// <summary>
/// This struct carries managed strings and a Texture with no layout attribute, so it is for UI use
/// only.
/// </summary>
public struct sHelpPageElement
{
	public int iType;
	public string strDescOrFilename;
	public string strStylename;
	public int iUIHeight;

	public Texture texScreenShot;
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 16)]  //size : 16<= 총 사이즈 크기
public struct sItemBase  // structure name
{
	/// <summary>
	/// The fields are laid out as 2+2+4+4+4 = 16 bytes. Other structs embed this one and count on
	/// those 16 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)]
	public short iType; // short(2)
	[MarshalAs(UnmanagedType.I2)]
	public short iID; // short(2)
	[MarshalAs(UnmanagedType.I4)]
	public int iOpt; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iTimeLimit; // int
	[MarshalAs(UnmanagedType.I4)]
	public int iSerial; // int(4)
	
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 16)]  //size : 16<= 총 사이즈 크기
public struct sItemInven     // structure name
{
	/// <summary>
	/// The fields are laid out as 2+2+4 and then an 8-byte serial at byte 8, which gives 16. With
	/// Pack 4 there is no padding before the Int64.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)]
	public short iType; // short(2)
	[MarshalAs(UnmanagedType.I2)]
	public short iID; // short(2)
	[MarshalAs(UnmanagedType.I4)]
	public int iOpt; // int(4)
	[MarshalAs(UnmanagedType.I8)]
	public Int64 iSN; // long long(8)
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 24)]  //size : 24<= 총 사이즈 크기
public struct sItemReward //보상 가능성이 있는 아이템        // structure name
{
	/// <summary>
	/// The 16-byte item comes first. The enum is marshaled as a 4-byte int at byte 16, and the slot
	/// follows at 20, which gives 24.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase sItem; // structure location(16)
	[MarshalAs(UnmanagedType.I4)]
	public eItemLocation eIL;  // enum
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum; // int(4)
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 16)]  //size : 16<= 총 사이즈 크기
public struct sItemTrade     // structure name
{
	/// <summary>
	/// The fields are laid out as 2+2+4+4+4 = 16 bytes, the same shape as sItemBase but with
	/// inventory and slot numbers in place of the time limit and serial.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)]
	public short iType; // short(2)
	[MarshalAs(UnmanagedType.I2)]
	public short iID; // short(2)
	[MarshalAs(UnmanagedType.I4)]
	public int iOpt; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iInvenNum; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum; // int(4)
};
// 상점갯수 만큼 배열로아이템< 연결해놨으니 한번만 읽어들이면 된다
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 28)]  //size : 28<= 총 사이즈 크기
public struct sItemVendor // structure name
{
	/// <summary>
	/// The layout is 4 + 4 + 16 + 4 = 28 bytes. The float is marshaled as R4 and keeps its 4-byte
	/// IEEE form.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iVendorID; // int(4) = NPC ID ---> 간혹 iVendorID, NPC ID 동일하지 않을 수 있음 E_R
	[MarshalAs(UnmanagedType.R4)]
	public float fBuyCost;// float
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase item; // structure location(16)
	[MarshalAs(UnmanagedType.I4)]
	public int iSortNum; // int(4)
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 36)]  //size : 36<= 총 사이즈 크기
public struct sNPCAppearanceData // structure name
{
	/// <summary>
	/// Nine 4-byte ints make the declared 36 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_ID; // NPC의 ID(dw0) ; int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iNPCType; // NPC o r Mob(?) ; int(4)

	[MarshalAs(UnmanagedType.I4)]
	public int iHP; // NPC의 현재 체력(?)(dw12)
	[MarshalAs(UnmanagedType.I4)]
	public int iConditionBitFlag; //!< 상태 비트 플래그(dw13)

	[MarshalAs(UnmanagedType.I4)]
	public int iX; // NPC 위치(dw14)
	[MarshalAs(UnmanagedType.I4)]
	public int iY; // NPC 위치(dw15)
	[MarshalAs(UnmanagedType.I4)]
	public int iZ; // NPC 위치(dw16)
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle; // NPC 바라보는 방향

	[MarshalAs(UnmanagedType.I4)]
	public int iBarkerType;
};
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 16)]  //size : 16<= 총 사이즈 크기
public struct sNPCBullet // structure name
{
	/// <summary>
	/// Both enums are marshaled as 4-byte ints, so the struct is four 4-byte fields, 16 bytes in
	/// total.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eAttackType eAT; // enum
	[MarshalAs(UnmanagedType.I4)]
	public int iID;	// int((4)
	[MarshalAs(UnmanagedType.I4)]
	public int bCharged; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public eSkillType eST; // enum
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode, Size = 32)]  //size : 24, 32<= 총 사이즈 크기
public struct sNPCGroupMemberInfo // structure name
{
	/// <summary>
	/// Eight 4-byte ints make the declared 32 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_ID; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_Type; // int(4)

	[MarshalAs(UnmanagedType.I4)]
	public int iHP; // int(4)

	[MarshalAs(UnmanagedType.I4)]
	public int iMapType; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iMapNum; // int(4)

	[MarshalAs(UnmanagedType.I4)]
	public int iX; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iY; // int(4)
	[MarshalAs(UnmanagedType.I4)]
	public int iZ; // int(4)
};
