/// <summary>
/// Declares the client's shared enumerations, starting with the email data mode, whose EEDM_Max is
/// 3 after three implicitly numbered modes. Many enums number their members from zero and end in a
/// Max, __End or MAX member equal to the count before it, so arrays and loops can be sized by that
/// member. Several put extra members after that end marker, where counted ranges do not reach them.
/// Others hold single-bit values and their combinations (area types, condition masks, character
/// types). A few give two names the same number.
/// </summary>
public enum ENUM_EMAIL_DATA_MODE
{
	EEDM_None,
	EEDM_MISSION,
	EEDM_NORMAL,
	EEDM_Max
}

public enum GUIMode
{
	/// <summary>
	/// Every value is given explicitly from 0 to 11, so reordering these lines does not change any
	/// stored or compared number.
	/// </summary>
	eGui_Equip = 0,
	eGui_Bank = 1,
	eGui_Trade = 2,
	eGui_Vendor = 3,
	eGui_Email = 4,
	eGui_NanoMachine = 5,
	eGui_Store = 6,
	eGui_Combi = 7,
	eGui_Enchant = 8,
	eGui_EnchantPreview = 9,
	eGui_Cashmall = 10,
	eGui_Exit = 11
}

public enum ePopupType
{
	/// <summary>
	/// The order here is not GUIMode's: eBank is 1 and eEquip 2, while GUIMode has Equip at 0 and
	/// Bank at 1. A numeric cast between the two enums does not map like-named members, and
	/// eReVendor has no GUIMode counterpart.
	/// </summary>
	ePopupNone = 0,
	eBank,
	eEquip,
	eVendor,
	eReVendor,
	eTrade,
	eEmail,
	eStroe,
	eCombi,
	eEnchant,
	eEnchantPreview,
	eCashmall
}

public enum NameColor
{
	eUSER,
	eOTHERUSER,
	eGROUP,
	eNPC,
	eMOB,
	/// <summary>
	/// MAX is 5, the count of the five colour kinds before it.
	/// </summary>
	MAX
}

/// <summary> Character의 현재 상태를 비트 값으로 표현해서 Character Object와 관련된 처리에
///         활용한다. 
///         상태 체크는 충돌 검사 / 점프키 검사 / Diff Time 처리 / 이벤트 지오 메트리 활용</summary>
/// <remarks>
///     하나의 캐릭터가 복수 개의 상태를 가질 수 있다.
/// </remarks>
public enum SpecialState : byte
{
	/// <summary>특수 : GM 캐릭터 </summary>
	ePrintGM = 0x00000001,

	/// <summary>특수 : 투명화 </summary>
	eInvisible = 0x00000002,

	/// <summary>특수 : 무적</summary>
	eInVulerale = 0x00000004,

	/// <summary>특수 : 채팅 상태 플래그</summary>
	eFullUI = 0x00000010,

	/// <summary>특수 : 전투 상태 플래그</summary>
	eCombat = 0x00000020
}

public enum UpsellState
{
	SponsorScreen,
	HelpfulHintsScreen,
	ExitUpsell
}

public enum eAniType
{
	eAniType_Move,
	eAniType_Attack
}

public enum eAreaType
{
	/// <summary>
	/// Each value is a bit or an OR of bits, so an area can be tested with a bitwise AND.
	/// </summary>
	SAFETY_AREA = 1,
	WATER_AREA = 4,
	DOT_AREA = 8,
	SLUG_DOT_AREA = 0x10,
	CLEAR_AREA = 0x20,
	/// <summary>
	/// The compound areas are ORs of the single bits. POISON_WATER_AREA is 0x0C = WATER_AREA 4 |
	/// DOT_AREA 8, TAR_AREA is 0x14 = 4 | 0x10, and CLEAR_WATER_AREA is 0x24 = 4 | 0x20.
	/// </summary>
	POISON_WATER_AREA = 0x0C,
	TAR_AREA = 0x14,
	CLEAR_WATER_AREA = 0x24,
	/// <summary>
	/// Shift areas use base bit 0x40 plus direction bits 1 left, 2 right, 4 up and 8 down. For
	/// example, LEFT_UP_SHIFT_AREA 0x45 = 0x40 | 1 | 4. Because 4 and 8 are also the WATER_AREA and
	/// DOT_AREA bits, a bare test for those bits also matches up or down shift values, so check
	/// 0x40 first.
	/// </summary>
	SHIFT_AREA = 0x40,
	LEFT_SHIFT_AREA = 0x41,
	RIGHT_SHIFT_AREA = 0x42,
	UP_SHIFT_AREA = 0x44,
	DOWN_SHIFT_AREA = 0x48,
	LEFT_UP_SHIFT_AREA = 0x45,
	RIGHT_UP_SHIFT_AREA = 0x46,
	LEFT_DN_SHIFT_AREA = 0x49,
	RIGHT_DN_SHIFT_AREA = 0x4A
}

public enum eAttackType
{
	eAT_None, 
	eAT_Weapon, 
	eAT_Skill,
	/// <summary>
	/// eAT__End is 3, the count of None, Weapon and Skill.
	/// </summary>
	eAT__End
}

enum eAvatarLookType
{
	eAvatarLookType_HairStyle,
	eAvatarLookType_HairColor,
	eAvatarLookType_EyeColor,
	eAvatarLookType_SkinFaceStyle,
	eAvatarLookType_SkinColor,
	eAvatarLookType_UpperBody,
	eAvatarLookType_LowerBody,
	eAvatarLookType_Foot,
	eAvatarLookType_Face,
	eAvatarLookType_Backpack,
	eAvatarLookType_Head,
	eAvatarLookType_Hand
}

enum eAvatarParts
{
	eAvatarParts_Foot,
	eAvatarParts_LowerBody,
	eAvatarParts_UpperBody,
	eAvatarParts_SkinFace,
	eAvatarParts_Hair,
	eAvatarParts_EquipHead,
	eAvatarParts_EquipFace,
	eAvatarParts_EquipBackpack,
	eAvatarParts_EquipRHand,
	eAvatarParts_EquipLHand,
	eAvatarParts_Broomstick,
	eAvatarParts_Max
}

public enum eBatteryType
{
	/// <summary>
	/// Numbering starts at 3, so eBatteryType__End is 5 and the two battery kinds are indexed by
	/// subtracting 3 rather than from zero.
	/// </summary>
	eBatteryType_Weapon = 3,
	eBatteryType_Nano,
	eBatteryType__End
}

public enum eBuffCondition
{
	Normal = 0,
	NormalSwim = 1,
	Ep = 2,
	EpLaunch = 3,
	EpJump = 4,
	Stun = 5,
	Sleep = 6,
	KnockDown = 7
}

public enum eBulletMoveStyle
{
	eBMS_Rocket,
	eBMS_Granade,
	eBMS__end
}

public enum eCN_DEV_AIScriptCommand
{
	/// <summary>
	/// eNone sits below zero, so eMax is 5 and counts only the five commands from eCompile.
	/// </summary>
	eNone = -1,
	eCompile = 0,
	eReload,
	eSet,
	eGet,
	eGetListing,
	eMax
}

public enum eCN_GM_TargetSearchBy
{
	eCN_GM_TargetSearchBy__PC_ID = 0,
	eCN_GM_TargetSearchBy__PC_Name,
	eCN_GM_TargetSearchBy__PC_UID
}

public enum eCN_GM_TeleportType
{
	eCN_GM_TeleportMapType__XYZ = 0,
	eCN_GM_TeleportMapType__MapXYZ,
	eCN_GM_TeleportMapType__MyLocation,
	eCN_GM_TeleportMapType__SomeoneLocation,
	eCN_GM_TeleportMapType__Unstick
}

public enum eCharEPMoveType
{
	/// <summary>
	/// Slope through Jumppad take 1 to 5 here, in eCharState and in eEPElementType alike, so those
	/// values keep their meaning under a numeric cast; above 5 the three enums diverge.
	/// </summary>
	eCEPMT_Normal = 0,
	eCEPMT_Slope,
	eCEPMT_Zipline,
	eCEPMT_Launcher,
	eCEPMT_MovePlatform,
	eCEPMT_Jumppad,
	eCEPMT_Rope,
	eCEPMT_Belt,
	eCEPMT__End
}

public enum eCharState
{
	eCS_Normal = 0,
	eCS_EP_Slope,
	eCS_EP_Zipline,
	eCS_EP_Launcher,
	eCS_EP_MovePlatform,
	eCS_EP_Jumppad,
	eCS_StreetStall_Ready,
	eCS_StreetStall_OnSale,
	eCS_Vehicle,
	eCS__End
}

public enum eCharStatusLevelType
{
	/// <summary>
	/// Apart from Base and Current, members come in pairs, a plain entry followed by its _P entry.
	/// Current is 9 and __End is 10.
	/// </summary>
	eCSLT_Base = 0,
	eCSLT_Buff,
	eCSLT_Buff_P,
	eCSLT_Debuff,
	eCSLT_Debuff_P,
	eCSLT_ItemBuff,
	eCSLT_ItemBuff_P,
	eCSLT_ItemDebuff,
	eCSLT_ItemDebuff_P,
	eCSLT_Current,
	eCSLT__End
}

public enum eCharStatusTimeBuffID
{
	eCSTB_None = 0,
	eCSTB_UpMoveSpeed,
	eCSTB_UpSwimSpeed,
	eCSTB_UpJumpHeight,
	eCSTB_UpStealth,
	eCSTB_Phoenix,
	eCSTB_ProtectBattery,
	eCSTB_ProtectInfection,
	eCSTB_DnMoveSpeed,
	eCSTB_DnAttackSpeed,
	eCSTB_Stun,
	eCSTB_Sleep,
	eCSTB_KnockDown,
	eCSTB_MiniMapEnemy,
	eCSTB_MiniMapTresure,
	eCSTB_RewardBlob,
	eCSTB_RewardCash,
	eCSTB_Infection,
	eCSTB_Freedom,
	eCSTB_BoundingBall,
	eCSTB_Invulnerable,
	eCSTB_StimPakSlot1,
	eCSTB_StimPakSlot2,
	eCSTB_StimPakSlot3,
	eCSTB_Heal,
	eCSTB_ExtraBank,
	/// <summary>
	/// eCSTB__End is 26, so the two members after it take 27 and 28 and fall outside any range
	/// bounded by __End.
	/// </summary>
	eCSTB__End,
	// Status's own effect slots, with no condition bit from the server.
	eCSTB_UpGruState,
	eCSTB_Bdrain_H
}

public enum eCharStatusType
{
	eCST_None = 0,
	eCST_Power,
	eCST_Accuracy,
	eCST_Protect,
	eCST_Dodge,
	eCST_MoveSpeed,
	eCST_SwimSpeed,
	eCST_JumpHeight,
	eCST_DelayTime,
	eCST_EffectArea,	// sphere radius
	eCST_AddFusionMatter,
	eCST_AddCandy,
	eCST__End
}

public enum eCharType
{
	eCT_None = 0,
	/// <summary>
	/// PC, NPC and MOB are separate bits 1, 2 and 4, and eCT_ALL 0xFF has all eight low bits set,
	/// so ANDing any combination with eCT_ALL keeps it.
	/// </summary>
	eCT_PC = 1,
	eCT_NPC = 2,
	eCT_MOB = 4,
	eCT__End = 5,
	eCT_ALL = 0xFF
}

/// <summary>
///  NPC 주변에 나타나는 말풍선의 Type을 나누는 enum.
///  Bitmap 숫자에 대응됩니다.(미션)
/// </summary>
public enum eChatbubbleType
{
	MenuChat = 0,
	FreeChat = 1,
	Barker = 2,
	QuestChat = 3,
}

public enum eCheckCondition
{
	eCC_Combat = 0,
	eCC_Messenger,
	eCC_Chat,
	eCC_Trade,
	eCC_Group,
	eCC_BuddyWarp,
	eCC_Wyvern,
	eCC_Logout,
	eCC_Stealth,
	eCC_Swim,
	eCC_Poision,
	/// <summary>
	/// eCC_Max is 11, the count of the checks before it.
	/// </summary>
	eCC_Max
}

public enum eCondition
{
	/// <summary>
	/// Each value is the bit position of the matching eConditionMask member, and eC_Max is 20.
	/// </summary>
	eC_None = 0,
	eC_Combat,
	eC_Stun,
	eC_Sleep,
	eC_Poison,
	eC_Stealth,
	eC_Swim,
	eC_Dead,
	eC_BeEmpty,
	eC_FullUI,
	eC_Broomstick,
	eC_PrIns,
	eC_PuIns,
	eC_Offine,
	eC_Disconnect,
	eC_Race,
	eC_Trade,
	eC_LogOut,
	eC_TaskWarPVP,
	eC_Teleport,
	eC_Max
}

public enum eConditionMask
{
	/// <summary>
	/// Each mask is 1 &lt;&lt; its eCondition value, for example eC_Teleport 19 gives 524288.
	/// eC_Mask_None is 1 rather than 0, so ORing it in sets a real bit.
	/// </summary>
	eC_Mask_None = 1,
	eC_Mask_Combat = 2,
	eC_Mask_Stun = 4,
	eC_Mask_Sleep = 8,
	eC_Mask_Poison = 16,
	eC_Mask_Stealth = 32,
	eC_Mask_Swim = 64,
	eC_Mask_Dead = 128,
	eC_Mask_BeEmpty = 256,
	eC_Mask_FullUI = 512,
	eC_Mask_Broomstick = 1024,
	eC_Mask_PrIns = 2048,
	eC_Mask_PuIns = 4096,
	eC_Mask_Offine = 8192,
	eC_Mask_Disconnect = 16384,
	eC_Mask_Race = 32768,
	eC_Mask_Trade = 65536,
	eC_Mask_LogOut = 131072,
	eC_Mask_TaskWarPVP = 262144,
	eC_Mask_Teleport = 524288
}

public enum eConst
{
	/// <summary>
	/// 0x20 is 32.
	/// </summary>
	eMax_Name_Len = 0x20
}

public enum eCoolTime
{
	eCoolTime_Attack = 0,
	eCoolTime_SubWpn,
	eCoolTime_ChangeWpn,
	eCoolTime_Jump,
	eCoolTime_DJump,
	eCoolTime_NanoCharge,
	eCoolTime_NanoSpecial_1,
	eCoolTime_NanoSpecial_2,
	eCoolTime_NanoSpecial_3,
	eCoolTime_NanoChange,
	eCoolTime_Vehicle,
	eCoolTime_EpSync,
	eCoolTime_WarpAway,
	eCoolTime_NpcWarp,
	eCoolTime_TrasWarp,
	eCoolTime_BuddyWarp,
	eCoolTime_MouseLock,
	eCoolTime_WpnUse,
	eCoolTime_WpnUseSub,
	/// <summary>
	/// eCoolTime_Max is 19, so a timer array sized by it has slots 0 to 18.
	/// </summary>
	eCoolTime_Max
}

public enum eCreateType
{
	Invalid = 0,
	Give,
	Tools,
	Drop,
	Quest,
	Shiny,
	Race,
	Chest,
	Force,
	Vendor,
	PlayerCreate,

	/// <summary>
	/// From here, web and game members alternate: WebShop 11, GameShop 12, and so on through
	/// GameShopMemberLimited 18, giving MaxType 19. Web entries are odd and game entries even.
	/// </summary>
	WebShop,
	GameShop,

	WebShopMember,
	GameShopMember,

	WebShopLimited,
	GameShopLimited,

	WebShopMemberLimited,
	GameShopMemberLimited,

	MaxType
}

public enum eEPElementType
{
	/// <summary>
	/// eEPET_MAX_EP_TYPE is 12, the count of element types including NONE.
	/// </summary>
	eEPET_NONE = 0,		// Non EP Element
	eEPET_SLOPE,		// Slope
	eEPET_ZIPLINE,		// Zipline
	eEPET_LAUNCHER,		// Launcher
	eEPET_PLATFORM,		// Platform
	eEPET_JUMP_PAD,		// Jump Pad
	eEPET_DOOR,			// Door
	eEPET_TRAP,			// Trap
	eEPET_SWITCH,		// Switch
	eEPET_ECOM,			// ECOM
	eEPET_XCOM,			// XCOM
	eEPET_RING,			// RING
	eEPET_MAX_EP_TYPE	// EP Type의 갯수
}

public enum eEquipSlot
{
	eEquipSlot_Item = 12,
	eEquipSlot_Nano = 3
}

public enum eFadeType
{
	None,
	In,
	Out,
	WIn,
	WOut
}

public enum eGIType
{
	eGI_Normal = 0,
	eGI_Turing = 1,
	eGI_Battery = 2,
	eGI_StimPak = 3,
	eGI_Potion = 4,
	eGI_Scroll = 5,
	eGI_Ticket = 6,
	eGL_RemoteNano = 7,
	eGL_RemoteBank = 8,
	eGL_RemoteWarp = 9,
	eGI_Resurrect = 10,
	/// <summary>
	/// eGI_Store and eGI_BoostContainerDrop are both 11, so they compare equal. A switch cannot
	/// list both as cases, and converting 11 to a name yields only one of them.
	/// </summary>
	eGI_Store = 11,
	eGI_BoostContainerDrop = 11,
	eGI_BoostContainerRace = 12,
	eGI_BoostContainerQuest = 13,
	eGI_BoostContainerAll = 14,
	eGI_BoostActiveDrop = 15,
	eGI_BoostActiveRace = 16,
	eGI_BoostActiveQuest = 17,
	eGI_BoostActiveAll = 18
}

public enum eGameMode
{
	Null,
	Login,
	CharacterSelection,
	CharacterCreation,
	NameCreation,
	CombinedCharacterCreation,
	MainGame,
	UserEquip,
	MissionSystem,
	Vendor,
	Pc2pc,
	NpcIcon,
	Bank,
	Option,
	Launcher,
	Resurrect,
	WorldMap,
	RaceMode,
	RaceRankMode,
	Email,
	Transpotation,
	Guide,
	DexterScene,
	NanoFreeTuning,
	QuitMenu,
	Upsell,
	Combi,
	ServerSelection,
	Cashmall,
	UserStore,
	Enchant,
	Rule,
	/// <summary>
	/// Max is 32, so a table sized by it has slots for Null through Rule only (0 to 31). Loading
	/// starts at 33.
	/// </summary>
	Max,
	// Screens that have no mode object of their own: GameFrame compares the current mode with
	// them, and they lie past Max so that they index no mode slot.
	Loading,
	ReceiverReturn,
	SeekerReturn,
	GuideReturn,
	Charge,
	ChanceTime
}

enum eGuideType
{
	None = 0,
	Guide1,
	Guide2,
	Guide3,
	Guide4,
	Guide5,
	Max
}

public enum eHitFlag
{
	eHF_None,
	eHF_Normal,
	eHF_Critical,
	eHF_StyleWin,
	eHE_StyleTie,
	eHF_StyleLose,
	eHF__End
}

public enum eInout
{
	eIn = 0,
	eOut = 1
}

public enum eInvenMode
{
	eInvenMode_NanoTuner = 0,
	eInvenMode_NanoCreator,
	eInvenMode_Item,
	eInvenMode_NanoManager,
	eInvenMode_NanoBook
}

public enum eItemLocation
{
	eIL_Equip,
	eIL_Inven,
	eIL_QInven,
	eIL_Bank,
	/// <summary>
	/// eIL__End is 4, so ranges bounded by it cover Equip through Bank and exclude eIL_Nano at 5.
	/// </summary>
	eIL__End,
	eIL_Nano	// the nano bank, a client-side slot location only
}

public enum eItemType
{
	eItemType_Hand = 0,
	eItemType_UpperBody,
	eItemType_LowerBody,
	eItemType_Foot,
	eItemType_Head,
	eItemType_Face,
	eItemType_Back,
	eItemType_General,
	eItemType_Quest,
	eItemType_Chest,
	eItemType_Vehicle,
	eItemType_GMKey,
	eItemType_FMatter,
	eItemType_Hair,
	eItemType_SkinFace,
	/// <summary>
	/// The numbering jumps after SkinFace 14. Values such as 15 to 18 have no name here, and a
	/// switch over this enum must handle them as unnamed.
	/// </summary>
	eItemType_Nano = 19,
	eItemType_NanoTune = 24,
	eItemType_Skill = 27,
	eItemType_Npc = 30,
	eItemType_SkillBuffEffect = 138
}

public enum eJournalMode
{
	eJM_None,
	eJM_Allow,
	eJM_ActiveMission,
	eJM_CompletedMission,
	eJM_Reward,
	eJM_Max
}

/// <summary>MSG_FC_MISSION_MISSION_OPTION_MASTER_ANS 메시지의 byRetResult 변수 보낼 때 Property로 사용된다 </summary>
/// <remarks>
///     None이랑 Max는 실제 보내지는 PROTOCOL에는 나오지 않는 변수이다.
/// </remarks>
public enum eMISSION_CHECK_RESULT_PROPERTY
{
	None = -1,

	CanStart = 0,

	CannotStart,

	AlreadyStart,

	CanComplete,

	CannotComplete,

	AlreadyComplete,

	Fail,

	/// <summary>
	/// Max is 7, so the results used in the message span CanStart 0 to Fail 6.
	/// </summary>
	Max
}

enum eMISSION_STATE_PROPETY
{
	None = -1,
	Deactivated = 0,
	Activated,
	Finished,
	/// <summary>
	/// Max is 3, after Deactivated 0, Activated 1 and Finished 2.
	/// </summary>
	Max

}
/// <summary>
/// UnityManager
/// </summary>
enum eManager
{
	None = 0,
	Table,
	Frame,
	Network,
	Npc,
	User,
	Bus,
	Shiny,
	Bullet,
	WorldData,
	SystemMessage,
	InvManager,
	Mission,
	GroupManager,
	BuddyManager,
	SystemEmail,
	FontLocal,
	/// <summary>
	/// Max is 17, and eGlobalManager at 18 lies past it, outside a table sized by Max.
	/// </summary>
	Max,
	eGlobalManager
}

public enum eMapIconIndex
{
	MyPosition,
	Camera,
	WayPoint,
	WayPoint_Arrow,
	Weapon_Vendor,
	Cloth_Vendor,
	Pants_Vendor,
	Shoes_Vendor,
	Accessary_Vendor,
	Battery_Vendor,
	Etc_Vecdor,
	Nano_Manager,
	Auction,
	Bank,
	Warp,
	QuestCompl,
	QuestGive,
	Group,
	ShowNpc,
	Fusion,
	Mob,
	InterZone,
	IntraZone,
	StartEcom,
	EndEcom,
	XCom,
	Treasure,
	RXCom,
	WayPoint_Up,
	WayPoint_Dn,
	Guide_Changer,
	Egger,
	Combine,
	/// <summary>
	/// Max is 33, the count of icon indices before it.
	/// </summary>
	Max
}

enum eMissionConst
{
	MAX_NEED_SORT_OF_ENEMY = 0x03,
	MAX_REQUIRE_MISSION = 0x02,
	MAX_REQUIRE_NANO = 0x05,
	SIZEOF_NANO_BANK_SLOT = 37,
	MAX_NEED_SORT_OF_ITEM = 0x03,
	/// <summary>
	/// 0x1388 is 5000.
	/// </summary>
	NEARBY_NPC_RANGE = 0x1388,
	SIZEOF_QUESTFLAG_NUMBER = 16,
	SIZEOF_REPEAT_QUESTFLAG_NUMBER = 8,
	MAX_QUEST = 30,
	MENTOR_CHANGE_BASE_COST = 100,
	MAX_UNIT_TIME_OF_MISSION_SYSTEM_UPDATING = 1,
	MAX_BARKER_CHECK_PERIOD_TIME = 20
}

public enum eMissionCount
{
	Guide = 0x01,
	/// <summary>
	/// Guide and Nano both equal 1, so they compare equal and converting 1 to a name yields only
	/// one of them.
	/// </summary>
	Nano = 0x01,
	Normal = 0x04
}

enum eMissionMessageType
{
	PopUp = 2,
	EMail = 4,
	/// <summary>
	/// All is 6 = PopUp 2 | EMail 4.
	/// </summary>
	All = 6
}

enum eMissionProcess
{
	Start = 0,
	Success = 1,
	Fail = 2,
	Complete = 3,
	Max = 4
}

public enum eMissionTypeProperty
{
	/// <summary>
	/// None is -1 and Max is 4, so valid types are 1 to 3 and 0 has no name.
	/// </summary>
	None = -1,
	Guide = 1,
	Nano = 2,
	Normal = 3,
	Max = 4
}

public enum eNPCMoveStyle
{
	eNMS_Walk,
	eNMS_Run,
	eNMS__end
}

public enum eNPCType
{
	/// <summary>
	/// Values 0 to 24 and 100, 105 and 110 match eNpcType numerically, and Location 111 equals
	/// eNT__End. Above 24 the two enums name different things (NoReaction 25 against eNT_WorldNPC
	/// 25).
	/// </summary>
	Mon = 0,
	Normal,
	Vendor,
	Quest,
	VenQue,
	Warp,
	Defence,
	NanoCreate,
	NanoTune,
	NanoManager,
	Xcom,
	IXcom,
	Bank,
	StartEcom,
	EndEcom,
	Transport,
	Broomstick,
	RXcom,
	Guide1,
	Guide2,
	Guide3,
	Guide4,
	Guide5,
	GuideStarter,
	Offer,
	NoReaction,
	Combi,
	Enchant,
	Invisible = 100,
	InvisibleWarp,
	InvisibleNoClick = 105,
	NonCheck = 110,
	Location = 111
}

public enum eNanoType
{
	Adaptium,
	Blastons,
	Cosmix
}

public enum eNpcType
{
	eNT_Mob = 0,
	eNT_NPC,
	eNT_Vendor,
	eNT_Quest,
	eNT_Vendor_N_Quest,
	eNT_Warp,
	eNT_DefenseNPC,
	eNT_NanoCreateMachine,
	eNT_NanoTuningMachine,
	eNT_NanoManager,
	eNT_Xcom,
	eNT_IXcom,
	eNT_Bank,
	eNT_SEcom,
	eNT_EEcom,
	eNT_InterZoneWarp,
	eNT_Wyvern,
	eNT_RXcom,
	eNT_Mentor1,
	eNT_Mentor2,
	eNT_Mentor3,
	eNT_Mentor4,
	eNT_Mentor5,
	eNT_MentorStarter,
	eNT_OfferNPC,
	eNT_WorldNPC,
	eNT_InvisibleNPCTypeA = 100,
	eNT_InvisibleNPCTypeB = 105,
	eNT_InvisibleNPCTypeC = 110,
	eNT__End = 111,
	/// <summary>
	/// eNT_DefenceNPC equals eNT_DefenseNPC (6), so the two names are interchangeable in
	/// comparisons.
	/// </summary>
	eNT_DefenceNPC = 6
}

public enum ePCRegenType
{
	ePCRegenType_None = 0,
	ePCRegenType_Xcom,
	ePCRegenType_Here,
	ePCRegenType_HereByPhoenix,
	ePCRegenType_HereByPhoenixGroup,
	ePCRegenType_Unstick,
	ePCRegenType_HereByPhoenixItem,
	ePCRegenType__End
}

public enum ePVPMode
{
	PM_None = 0,
	PM_FreeForAll = 1,
	PM_Team = 2,
	PM_Group = 3
}

public enum eRewardRateType
{
	eRRT_All = 0,
	eRRT_Combat,
	eRRT_Quest,
	eRRT_Shiny,
	eRRT_EPRace,
	eRRT__End
}

public enum eRideType
{
	eRT_None = 0,
	eRT_Wyvern,
	eRT__End
}

public enum eSearchAreaType
{
	eSAT_Sphere = 0,
	eSAT_Cylinder,
	eSAT_Cone,
	eSAT__End
}

public enum eSkill
{
	eSkill_None = 0,
	eSkill_Dash1,
	eSkill_Spell,
	eSkill_DashAttack,
	eSkill_Whillwind,
	eSkill_RifleBackDash,
	eSkill_Spellrifle,
	eSkill_BackDashAttack,
	eSkill_RiflePowerShot,
	eSkill_RocketBackDash,
	eSkill_SpellBom,
	eSkill_RoketPowerShot,
	eSkill_BomPowerShot,
	eSkill_Max
}

public enum eSkillBatteryDrainType
{
	eSBDT_None = 0,
	eSBDT_Use,
	eSBDT_Tick,
	eSBDT__End
}

public enum eSkillBulletType
{
	eSBT_None = 0,
	eSBT_Target,
	eSBT_Rocket,
	eSBT_Grenade,
	eSBT__End
}

public enum eSkillTargetTeamType
{
	eSTTT_None = 0,
	eSTTT_Enemy,
	eSTTT_Friend,
	eSTTT_Group,
	eSTTT_EnemyGroup,	// for Recall on Group without special request
	eSTTT__End
}

public enum eSkillTargetType
{
	eSTT_None = 0,
	eSTT_Target,
	eSTT_Self,
	eSTT_Cone,
	eSTT_Area,
	eSTT_SelfArea,
	eSTT_TargetArea,
	/// <summary>
	/// eSTT__End2 is 7, the count of target types from None.
	/// </summary>
	eSTT__End2
}

public enum eSkillType
{
	eST_None = 0,
	eST_Damage,
	eST_Heal_HP,
	eST_KnockDown,
	eST_Sleep,
	eST_Snare,
	eST_Heal_Stamina,
	eST_Stamina_Self,
	eST_Stun,
	eST_WeaponSlow,
	eST_Jump,
	eST_Run,
	eST_Stealth,
	eST_Swim,
	eST_MiniMapEnemy,
	eST_MiniMapTresure,
	eST_Phoenix,
	eST_ProtectBattery,
	eST_ProtectInfection,
	eST_RewardBlob,
	eST_RewardCash,
	eST_BatteryDrain,
	eST_CorruptionAttack,
	eST_InfectionDamage,
	eST_KnockBack,
	eST_Freedom,
	eST_Phoenix_Group,
	eST_Recall,
	eST_Recall_Group,
	eST_RetroRocket_Self,
	eST_BloodSucking,
	eST_BoundingBall,
	eST_Invulnerable,
	eST_NanoStimPak,
	eST_ReturnHomeHeal,
	eST_BuffHeal,
	eST_ExtraBank,
	/// <summary>
	/// eST__End is 37. The members after it take 38 to 49 and fall outside any range bounded by
	/// __End.
	/// </summary>
	eST__End,
	eST_CorruptionAttackWin,
	eST_CorruptionAttackLose,
	eST_DirectDamage,
	eST_IncreaseHP,
	eST_NanoCurse,
	eST_NanoCurse_BoundingAttack,
	eST_NanoCurse_Carry,
	eST_NanoCurse_Time,
	eST_ShockAndAwe,
	eST_NanoCurseEff_BoundingAttack,
	eST_NanoCurseEff_Carry,
	eST_NanoCurseEff_Time
}

public enum eSlotNums
{
	/// <summary>
	/// Both column counts are 50 with Row 1, so a column-by-row grid holds 50 slots.
	/// </summary>
	eSlotNums_InvenColumn = 50,
	eSlotNums_QuestInvenColumn = 50,
	eSlotNums_Row = 1
}

public enum eSlotType
{
	eSlotType_None = -1,
	eSlotType_Equip = 0,
	eSlotType_Inventory,
	eSlotType_Quest,
	eSlotType_Bank,
	/// <summary>
	/// eSlotType_Invalid is 4, between Bank 3 and NanoInven 5, so it does not bound the range.
	/// Valid slot types continue past it.
	/// </summary>
	eSlotType_Invalid,
	eSlotType_NanoInven,
	eSlotType_NanoEquip,
	eSlotType_MainBox,
	eSlotType_Pc2pc,
	eSlotType_Vendor,
	eSlotType_Mouse,
	eSlotType_Basket,
	eSlotType_RecVendor,
	eSlotType_Pc2pcOther,
	eSlotType_RecEmail,
	eSlotType_SendEmail,
	eSlotType_Quick,
	eSlotType_Store,
	eSlotType_UserStore,
	eSlotType_CombiLook,
	eSlotType_CombiStat,
	eSlotType_Enchant,
	eSlotType_WpnRaw,
	eSlotType_ArmorRaw,
	eSlotType_EnchantHelp1,
	eSlotType_EnchantHelp2
}

public enum eStimpackType
{
	Null,
	Adaptium,
	Blastons,
	Cosmix
}

public enum eStoreState
{
	eStoreNone,
	eStoreReady,
	eStoreOpen
}

enum eTType
{
	eTType_None = 0,
	eTType_Warp,
	eTType_Broomstick,
	eTType_ItemWarp
}

public enum eTargetIcon
{
	None = -1,
	FirstTarget = 0,
	SecondTarget = 1,
	TalkUser = 2,
	TalkNpc = 3,
	UseEp = 4,
	/// <summary>
	/// MAX is 5, the count of icons from FirstTarget; None at -1 is outside that count.
	/// </summary>
	MAX = 5

}

public enum eTargetType
{
	eTT_PC = 0,
	eTT_NPC,
	eTT_XYZ
}

enum eTaskTypeProperty
{
	None = -1,
	Talk = 1,
	GotoLocation = 2,
	UseItems = 3,
	Delivery = 4,
	Defeat = 5,
	EscortDefence = 6,
	Max = 7
}

public enum eTimeBuffType
{
	eTBT_None = 0,
	eTBT_Nano = 0x01,
	eTBT_GroupNano = 0x02,
	eTBT_Shiny = 0x03,
	eTBT_LandEffect = 0x04,
	eTBT_Item = 0x05,
	eTBT_CashItem = 0x06,
	eTBT__End = 0x07,
	/// <summary>
	/// eTBT_Skill and eTBT_GroupSkill reuse 1 and 2, the values of eTBT_Nano and eTBT_GroupNano, so
	/// they are equal in comparisons and lie below eTBT__End.
	/// </summary>
	eTBT_Skill = 0x01,
	eTBT_GroupSkill = 0x02
}

public enum eTimeBuffUpdate
{
	eTBU_None = 0,
	eTBU_Add = 1,
	eTBU_Del = 2,
	eTBU_Change = 3,
	eTBU__End = 4
}

public enum eTransportationType
{
	/// <summary>
	/// These eTT_ names do not clash with eTargetType's, because each is reached through its own
	/// enum name.
	/// </summary>
	eTT_None,
	eTT_Warp,
	eTT_Wyvern,
	eTT_Bus,
	eTT__End
}
