/// <summary>
/// The struct holds only constants plus one field and one static. Code reads every value as
/// csDefines.NAME, so renaming a member breaks each use site.
/// </summary>
public struct csDefines
{
	//-------------------------------------------------------------------
	// 사이즈 관련 정의
	//-------------------------------------------------------------------
	public const uint SUCC			= 1;
	/// <summary>
	/// SUCC and FAIL are a 1/0 result pair. READPACKET_SUCC further down is 0, so results from the
	/// two groups must not be compared against each other.
	/// </summary>
	public const uint FAIL			= 0;

	/// <summary>
	/// These byte widths are used to size fields when reading and writing packets. Changing one
	/// moves every field that comes after it.
	/// </summary>
	public const uint SIZEOF_BYTE			= 1;
	/// <summary>
	/// DWORD, INT and FLOAT are all 4 bytes wide. A field sized with any of the three takes the
	/// same room, and only the type used to interpret those bytes differs.
	/// </summary>
	public const uint SIZEOF_DWORD			= 4;
	public const uint SIZEOF_INT			= 4;
	public const uint SIZEOF_FLOAT			= 4;
	/// <summary>
	/// SHORT is the only 2-byte width in this group. A field mistakenly sized with SIZEOF_INT
	/// instead would move every later field by 2 bytes.
	/// </summary>
	public const uint SIZEOF_SHORT			= 2;


	/// <summary>
	/// This width is 4 bytes, which is not the size of the C# ulong type (8 bytes). Values that
	/// really take 8 bytes are sized with SIZEOF_UINT64 on the next line.
	/// </summary>
	public const uint SIZEOF_ULONG			= 4;
	public const uint SIZEOF_UINT64			= 8;
	/// <summary>
	/// Every string size in this group counts its terminator. Text has to be cut one byte short of
	/// the size before it is copied in.
	/// </summary>
	public const uint SIZEOF_IP_STRING		= 16;		// IP4주소 15자 + NULL사이즈
	public const uint SIZEOF_CN_UID_STRING		= 50;		// CN_UID 48자 + NULL
	/// <summary>
	/// The 33 bytes leave 32 for text and 1 for the terminator. The text part matches
	/// SIZEOF_USER_ID and SIZEOF_USER_PW (both 32) further down.
	/// </summary>
	public const uint SIZEOF_ACCOUNT_STRING		= 33;		// WEB ACCOUNT
	/// <summary>
	/// This is the same 33-byte layout as the account string, so a password of up to 32 bytes fits
	/// with its terminator.
	/// </summary>
	public const uint SIZEOF_PASSWORD_STRING		= 33;		// PASSWORD
	/// <summary>
	/// 255 bytes including the terminator leaves at most 254 bytes of text.
	/// </summary>
	public const uint SIZEOF_AUTH_ID_STRING        = 255;  // 이전 Web Account

	// sP_CL2LS_REQ_LOGIN.iLoginType: an account and password (a web login sends 2 with its cookies)
	public const uint CN_BASIC_LOGINTYPE_GAME		= 1;


	/// <summary>
	/// The overall group cap is 5 members. Players are held to 4 and NPCs to 5.
	/// </summary>
	public const uint CN_MAX_COUNT_GROUP_MEMBER = 5; 		// 그룹의 인원 수
	/// <summary>
	/// With players held to 4, a player-only group has one free entry in an array sized by
	/// CN_MAX_COUNT_GROUP_MEMBER (5). An array meant to hold either kind of group needs that larger
	/// size.
	/// </summary>
	public const uint CN_MAX_COUNT_PC_GROUP_MEMBER = 4; 	//그룹의 인원 수
	public const uint CN_MAX_COUNT_NPC_GROUP_MEMBER = 5;	//그룹의 인원 수

	/// <summary>
	/// This is 128, the same as SIZEOF_FREE_CHAT_STRING and SIZEOF_MENU_CHAT_STRING further down.
	/// Each is its own constant, so changing one leaves the others at 128.
	/// </summary>
	public const uint CHAT_MAX_STRING = 128;
	//-------------------------------------------------------------------
	// 시작 위치 관련 정의
	//-------------------------------------------------------------------
	public const uint PC_START_LOCATION_RANDOM_RANGE		= 10000;

	/// <summary>
	/// Announcements get 512 bytes, the same as SIZEOF_EMAIL_CONTENT_STRING, but the two constants
	/// are independent.
	/// </summary>
	public const uint SIZEOF_ANNOUNCE_STRING		= 512;

	public const uint SERVER_COUNT_SHARD_CLIENT         = 25;  // CN_VALUE_CHARACTER_LEVEL_MAX *2 + 1, 레벨당 캐릭 2개씩 + 친구
    //-------------------------------------------------------------------
	// EXIT CODE 관련
	//-------------------------------------------------------------------
	public const uint EXIT_CODE_DISCONNECT	= 0;
	/// <summary>
	/// Exit codes are plain values, not bit flags. Each reason has its own number, and combining
	/// two with | gives a different code (1 | 2 is 3, which is EXIT_CODE_REQ_BY_GM).
	/// </summary>
	public const uint EXIT_CODE_REQ_BY_PC	= 1;
	public const uint EXIT_CODE_REQ_BY_SVR	= 2;
	public const uint EXIT_CODE_REQ_BY_GM	= 3;
	public const uint EXIT_CODE_HACK	= 4;
	public const uint EXIT_CODE_ERROR	= 5;
	public const uint EXIT_CODE_LIVE_CHECK = 6;
	public const uint EXIT_CODE_REQ_BY_PC_DUPE_LOGIN = 7;
	/// <summary>
	/// Exit codes run 0 to 7 and then jump to 99. Any new code must avoid the values already in
	/// use.
	/// </summary>
	public const uint EXIT_CODE_SERVER_ERROR	= 99;


    //-------------------------------------------------------------------
	// AVATAR INFO 관련
	//-------------------------------------------------------------------
	public const uint SIZEOF_USER_ID	= 32;
	public const uint SIZEOF_USER_PW	= 32;	// 이 값이 변경되면 CnDBConnector.h에 정의된 CN_DB_PROC_USER_PC_CREATE_USERPW의 값도 수정해주어야 함.

	/// <summary>
	/// SIZEOF_PC_SLOT is the number of character slots the login screen handles.
	/// </summary>
	public const uint SIZEOF_PC_SLOT	= 4;
	/// <summary>
	/// The first-name and last-name sizes each include their own terminator.
	/// </summary>
	public const uint SIZEOF_PC_NAME	= 16;
	/// <summary>
	/// The first name holds 8 bytes of text plus the terminator.
	/// </summary>
	public const uint SIZEOF_PC_FIRST_NAME = 9;
	/// <summary>
	/// The last name holds 16 bytes of text plus the terminator, twice the first-name text length.
	/// </summary>
	public const uint SIZEOF_PC_LAST_NAME = 17;
	public const uint SIZEOF_PC_NAME_FLAG	= 8;

	//-------------------------------------------------------------------
	// 성별 관련
	//-------------------------------------------------------------------
	public const uint GENDER_NONE			= 0;
	/// <summary>
	/// GENDER_NONE is 0, so a field that was never set reads as no gender. Male and female are 1
	/// and 2 and are compared by value.
	/// </summary>
	public const uint GENDER_MALE			= 1;
	public const uint GENDER_FEMALE			= 2;

	//-------------------------------------------------------------------
	// EP2 관련 정의
	//-------------------------------------------------------------------
	public const uint MENTOR_CHANGE_BASE_COST = 100;
	//-------------------------------------------------------------------
	// QUEST 관련 정의
	//-------------------------------------------------------------------
	public const uint REPEAT_MISSION_RESET_TIME = 9; // 초기화 되는 Timer : 09시

	// 조건식 FLAG 정보
	public	const uint SIZEOF_REPEAT_QUESTFLAG_NUMBER		= 8;

	//-------------------------------------------------------------------
	// 피로도 관련 정의
	//-------------------------------------------------------------------
	public const uint FATIGUE_RESET_TIME			= 0;

	/// <summary>
	/// The fatigue values are used as given and are not scaled anywhere in this file.
	/// </summary>
	public	const uint PC_FATIGUE_KILL_UNIT		= 7;

	/// <summary>
	/// The level 1 figure (11420) is larger than the level 2 figure (6480), so these values fall as
	/// the level number rises.
	/// </summary>
	public	const uint PC_FATIGUE_1_LEVEL	= 11420;
	public	const uint PC_FATIGUE_2_LEVEL	= 6480;
	/// <summary>
	/// Two level constants are defined above, which matches a maximum fatigue level of 2.
	/// </summary>
	public	const uint PC_FATIGUE_MAX_LEVEL		= 2;

	//-------------------------------------------------------------------
	// 기타 관련 코드
	//-------------------------------------------------------------------
	public const uint PC_FUSIONMATTER_MAX	= 999999999;
	/// <summary>
	/// 999999999 fits both uint and int (int tops out at 2147483647), so a count capped here can
	/// pass through a signed 32-bit field without wrapping.
	/// </summary>
	public const uint PC_CANDY_MAX		= 999999999;
	/// <summary>
	/// The battery cap is far lower than the fusion matter and candy caps. It is a separate limit,
	/// not derived from them.
	/// </summary>
	public const uint PC_BATTERY_MAX		= 9999;
	// Char Level Max 25 -> 36로 증가
	public const uint PC_LEVEL_MAX		= 36;

	//-------------------------------------------------------------------
	// PC_BULLET_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_PC_BULLET_SLOT			= 3;

	//-------------------------------------------------------------------
	// TICK 관련
	//-------------------------------------------------------------------
	public	const uint PC_TICK_TIME			= 5000;			// 5초마다 TICK 신호

	//-------------------------------------------------------------------
	// EQUIP_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_EQUIP_SLOT			= 12;		// EQUIP_SLOT totalsize = 1 + (2 * 2) + (2 * 3) + 1;


	/// <summary>
	/// Indexes 0 to 6 are the worn body slots, and EQUIP_SLOT_END marks the last of them. Loops
	/// over body slots must include END, so they use &lt;= END.
	/// </summary>
	public const uint EQUIP_SLOT_HAND			= 0;
	/// <summary>
	/// These are array indexes, not bit flags. An equip array needs SIZEOF_EQUIP_SLOT (12) entries
	/// so that index 11, the last one, is valid.
	/// </summary>
	public const uint EQUIP_SLOT_UPPERBODY		= 1;
	public const uint EQUIP_SLOT_LOWERBODY		= 2;
	public const uint EQUIP_SLOT_FOOT			= 3;
	public const uint EQUIP_SLOT_HEAD			= 4;
	public const uint EQUIP_SLOT_FACE			= 5;
	public const uint EQUIP_SLOT_BACK			= 6;
	/// <summary>
	/// END is an alias for BACK and so equals 6. A loop from EQUIP_SLOT_HAND through END visits 7
	/// slots and stops before EQUIP_SLOT_HAND_EX (7).
	/// </summary>
	public const uint EQUIP_SLOT_END			= EQUIP_SLOT_BACK;
	/// <summary>
	/// Indexes 7 to 11 come after EQUIP_SLOT_END. The full array has 12 entries, indexes 0 to 11,
	/// which matches SIZEOF_EQUIP_SLOT.
	/// </summary>
	public const uint EQUIP_SLOT_HAND_EX		= 7;
	/// <summary>
	/// The vehicle slot is index 8, after the extra hand slot and before the three boost slots 9,
	/// 10 and 11.
	/// </summary>
	public const uint EQUIP_SLOT_VEHICLE		= 8;
	public const uint EQUIP_SLOT_BOOST1			= 9;
	/// <summary>
	/// QUEST, DROP and RACE are aliases for the same indexes as BOOST1, BOOST2 and BOOST3. Writing
	/// through one name changes the value read through the other.
	/// </summary>
	public const uint EQUIP_SLOT_QUEST			= EQUIP_SLOT_BOOST1;
	public const uint EQUIP_SLOT_BOOST2			= 10;
	/// <summary>
	/// DROP and BOOST2 are the same constant value, 10. Using both as case labels in one switch
	/// would be a duplicate label, which the compiler rejects.
	/// </summary>
	public const uint EQUIP_SLOT_DROP			= EQUIP_SLOT_BOOST2;
	public const uint EQUIP_SLOT_BOOST3			= 11;
	public const uint EQUIP_SLOT_RACE			= EQUIP_SLOT_BOOST3;

	//-------------------------------------------------------------------
	// WEAPON 장착 타입 관련
	//-------------------------------------------------------------------
	public	const uint WPN_EQUIP_TYPE_NONE			= 0;
	/// <summary>
	/// NONE is 0, so a weapon type that was never set reads as no weapon. OH types run from 1 to 5.
	/// </summary>
	public	const uint WPN_EQUIP_TYPE_OH_BLADE			= 1;
	public	const uint WPN_EQUIP_TYPE_OH_CLUB			= 2;
	public	const uint WPN_EQUIP_TYPE_OH_PISTOL			= 3;
	public	const uint WPN_EQUIP_TYPE_OH_RIPLE			= 4;
	public	const uint WPN_EQUIP_TYPE_OH_THROW			= 5;

	/// <summary>
	/// The first five DH types are their OH counterparts plus 5. For example, OH_BLADE 1 becomes
	/// DH_BLADE 6 and OH_THROW 5 becomes DH_THROW 10.
	/// </summary>
	public	const uint WPN_EQUIP_TYPE_DH_BLADE			= 6;
	public	const uint WPN_EQUIP_TYPE_DH_CLUB			= 7;
	public	const uint WPN_EQUIP_TYPE_DH_DPISTOL		= 8;
	public	const uint WPN_EQUIP_TYPE_DH_RIPLE			= 9;
	public	const uint WPN_EQUIP_TYPE_DH_THROW			= 10;
	/// <summary>
	/// ROCKET (11) has no OH counterpart, so the plus-5 pattern from the OH list ends at DH_THROW
	/// (10).
	/// </summary>
	public	const uint WPN_EQUIP_TYPE_DH_ROCKET			= 11;

	//-------------------------------------------------------------------
	// INVEN_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_INVEN_SLOT			= 50;
	/// <summary>
	/// The regular and quest inventories are both 50 slots, but each has its own constant.
	/// </summary>
	public	const uint SIZEOF_QINVEN_SLOT			= 50;
	/// <summary>
	/// The bank has 200 slots, four times the 50-slot inventory.
	/// </summary>
	public	const uint SIZEOF_BANK_SLOT			= 200;

	//-------------------------------------------------------------------
	// RESTORE_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_RESTORE_SLOT			= 5;		// INVEN_SLOT totalsize = 1 + (2 * 2)

	/// <summary>
	/// This is the largest number of nano entries that go into a single packet. Longer lists are
	/// sent in chunks of 10.
	/// </summary>
	public	const uint NANOS_PER_PACKET				= 10;		// 한패킷에 싣은 수 10개

	//-------------------------------------------------------------------
	// QUEST_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_QUEST_SLOT			= 1024;
	/// <summary>
	/// Index 0 of the quest slots is set aside for the nano quest.
	/// </summary>
	public	const uint NANO_QUEST_INDEX				= 0;

	//-------------------------------------------------------------------
	// RQUEST_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_RQUEST_SLOT			= 9;
	/// <summary>
	/// Quest flags use 32 entries, while SIZEOF_REPEAT_QUESTFLAG_NUMBER further up is 8. The two
	/// sizes are not interchangeable.
	/// </summary>
	public  const uint SIZEOF_QUESTFLAG_NUMBER		= 32;

	//-------------------------------------------------------------------
	// EP_RECORD_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_EP_RECORD_SLOT	= 51;


	//-------------------------------------------------------------------
	// TRADE_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_TRADE_SLOT			= 12;		// TRADE_SLOT totalsize = 1 + (2 * 2) + (2 * 3) + 1;


	//-------------------------------------------------------------------
	// VENDOR_TABLE_SLOT 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_VENDOR_TABLE_SLOT		= 20;
	/// <summary>
	/// This is 5, the same as SIZEOF_RESTORE_SLOT, but it is its own constant and can be changed on
	/// its own.
	/// </summary>
	public	const uint SIZEOF_VENDOR_RESTORE_SLOT	= 5;

	//-------------------------------------------------------------------
	// NPC_GENERATOR 관련
	//-------------------------------------------------------------------
	public const uint	SIZEOF_QUEST_NPC_SLOT			= 3;

	//-------------------------------------------------------------------
	// ITEM_GENERATOR 관련
	//-------------------------------------------------------------------
	public const uint	SIZEOF_QUEST_ITEM_SLOT			= 3;
	/// <summary>
	/// A single stack holds at most 100 of one item.
	/// </summary>
	public const uint	SIZEOF_MAX_ITEM_STACK			= 100;

	//-------------------------------------------------------------------
	// PC_SKILL_SLOT 관련
	//-------------------------------------------------------------------
	public const uint SIZEOF_PC_SKILL_SLOT			= 33;		// PC_SKILL_SLOT totalsize = (2 * 11) + (1 * 11)

	//-------------------------------------------------------------------
	// QUICK_SLOT 관련
	//-------------------------------------------------------------------
	public const uint SIZEOF_QUICK_SLOT			= 8;		// QUICK_SLOT totalsize = (1 + 1 + 4 + 1 +1)

	//-------------------------------------------------------------------
	// ENCHANT_MATERIAL 관련
	//-------------------------------------------------------------------
	public const uint ENCHANT_WEAPON_MATERIAL_ID	= 101;		// 무기 인챈트 재료 ID
	/// <summary>
	/// The two enchant materials are item IDs 101 and 102. One is for weapons and one is for armor,
	/// so code choosing the material needs to know the item's kind first.
	/// </summary>
	public const uint ENCHANT_DEFENCE_MATERIAL_ID	= 102;		// 방어구 인챈트 재료 ID

	//-------------------------------------------------------------------
	// PC_CARRY_NANO 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_NANO_CARRY_SLOT		= 3;			// NANO_CARRY_SLOT totalsize = 1 + 2

	//-------------------------------------------------------------------
	// NANO_STYLE 관련
	//-------------------------------------------------------------------
	public const uint SIZEOF_NANO_STYLE		= 3;
	/// <summary>
	/// NANO_STYLE_NONE has the same value as NANO_STYLE_ENERGY. Style codes therefore cannot tell
	/// "no style" apart from energy by value alone.
	/// </summary>
	public const uint NANO_STYLE_NONE		= 1;
	/// <summary>
	/// Style codes 0 to 2 are array indexes, so SIZEOF_NANO_STYLE is 3.
	/// </summary>
	public const uint NANO_STYLE_CRYSTAL	= 0;
	/// <summary>
	/// ENERGY is also the value of NANO_STYLE_NONE (1), so an array indexed by style reads the
	/// energy entry when the style is "none".
	/// </summary>
	public const uint NANO_STYLE_ENERGY		= 1;
	/// <summary>
	/// FLUID is the last index, 2, which is one less than SIZEOF_NANO_STYLE.
	/// </summary>
	public const uint NANO_STYLE_FLUID		= 2;

	//-------------------------------------------------------------------
	// NANO_TYPE 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_NANO_TYPE		= 4;
	/// <summary>
	/// Type codes 0 to 3 are array indexes, so SIZEOF_NANO_TYPE is 4.
	/// </summary>
	public	const uint NANO_TYPE_POWER		= 0;
	/// <summary>
	/// Type codes are array indexes counting up from POWER at 0.
	/// </summary>
	public	const uint NANO_TYPE_ACCURACY	= 1;
	public	const uint NANO_TYPE_PROTECT	= 2;
	/// <summary>
	/// DODGE is the last index, 3, which is one less than SIZEOF_NANO_TYPE (4).
	/// </summary>
	public	const uint NANO_TYPE_DODGE		= 3;

	//-------------------------------------------------------------------
	// NANO_TYPE 관련
	//-------------------------------------------------------------------
	public	const uint SIZEOF_NANO_TUNE_NEED_ITEM_SLOT	= 10;	// 1+3+3+3

	//-------------------------------------------------------------------
	// Battle 관련
	//-------------------------------------------------------------------
	public const uint VALUE_ATTACK_MISS		= 1;
	/// <summary>
	/// This is a multiplier. For example, 40 damage becomes 20 while the battery is empty.
	/// </summary>
	public const float VALUE_BATTERY_EMPTY_PENALTY	= 0.5f;			// 권총%50 페널티

	//-------------------------------------------------------------------
	// 버디 관련
	//-------------------------------------------------------------------
	public const uint MSG_ONLINE = 1;	// 온라인
	/// <summary>
	/// The buddy status values are plain numbers, not flags. OFFLINE is 0, so a status that was
	/// never set reads as offline.
	/// </summary>
	public const uint MSG_BUSY   = 2;	// 접속중
	public const uint MSG_OFFLINE = 0;	// 오프라인

    // 채팅관련
	public const uint SIZEOF_FREE_CHAT_STRING 	= 128;
	public const uint SIZEOF_MENU_CHAT_STRING 	= 128;
	// 버디리스트
	public const uint SIZEOF_BUDDYLIST_SLOT		= 50;
	//-------------------------------------------------------------------
	// EMAIL 관련
	//-------------------------------------------------------------------
	public const uint SIZEOF_EMAIL_SUBJECT_STRING 	= 32;
	/// <summary>
	/// The mail body gets 512 bytes and the subject 32, each counted with its own constant.
	/// </summary>
	public const uint SIZEOF_EMAIL_CONTENT_STRING 	= 512;
	/// <summary>
	/// Mail is listed five messages per page and can carry at most four items.
	/// </summary>
	public const uint SIZEOF_EMAIL_PAGE_SIZE	 	= 5;
	/// <summary>
	/// A mail carries at most 4 items. A list of 5 mails per page is unrelated to this count even
	/// though the numbers are close.
	/// </summary>
	public const uint SIZEOF_EMAIL_ITEM_CNT 	= 4;
	/// <summary>
	/// The money cost (50) and the item cost (20) are separate constants, and nothing in this
	/// struct adds them together.
	/// </summary>
	public const uint EMAIL_AND_MONEY_COST	= 50;
	public const uint EMAIL_ITEM_COST	= 20;
	/// <summary>
	/// These two intervals are cooldowns between repeated buddy warps and repeated mail sends.
	/// </summary>
	public const uint BUDDYWARP_INTERVAL		= 60;
	public const uint EMAILSEND_TIME_DELAY = 60;
	//---------------------------------------------------------------------------
	//NPC 호출관련
	//---------------------------------------------------------------------------
	public const uint CALL_NPC_MAX_CNT = 2048;

	//---------------------------------------------------------------------------
	// ERROR
	//---------------------------------------------------------------------------
	public const uint DB_ERROR_INVALID_DATA = 1;
	/// <summary>
	/// The DB error codes start at 1 and none of them is 0. A zero value therefore matches none of
	/// these codes.
	/// </summary>
	public const uint DB_ERROR_HACK_ATTEMPT = 2;
	public const uint DB_ERROR_ACCESS_FAIL	= 3;
	public const uint DB_ERROR_PC_INSERT_FAIL	= 4;

	//-----------------------------------------------------------------------
	// EP 관련
	//----------------------------------------------------------------------

	public const uint	CN_EP_RING_MAX_CNT									= 999;		//1Ep에서 얻은 링의 개수; 파일럿 레벨이 높아도 999개 까지만 받을 수 있도록 처리
	/// <summary>
	/// Rank thresholds go down from rank 1 to rank 5. Rank 5 is 0.29, just under rank 4's 0.3, so
	/// the rank 5 band begins where rank 4 ends.
	/// </summary>
	public const float	CN_EP_RANK_1										= 0.8f;
	public const float	CN_EP_RANK_2										= 0.7f;
	public const float	CN_EP_RANK_3										= 0.5f;
	public const float	CN_EP_RANK_4										= 0.3f;
	/// <summary>
	/// As float constants, 0.3f and 0.29f are not exact decimals. A ratio compared with them should
	/// be a float too, so that both sides round the same way.
	/// </summary>
	public const float	CN_EP_RANK_5										= 0.29f;

	//-------------------------------------------------------------------
	// 히트 플랙
	//-------------------------------------------------------------------
	public const uint HF_BIT_NONE			= 0x00000000;			// 피격 실패
	/// <summary>
	/// Each hit flag is a single bit, so flags can be combined with |. For example, HF_BIT_CRITICAL
	/// | HF_BIT_STYLE_WIN is 0x06, and each flag is tested with (value &amp; flag) != 0.
	/// </summary>
	public const uint HF_BIT_NORMAL			= 0x00000001;			// 피격 성공(회피 없음)
	public const uint HF_BIT_CRITICAL		= 0x00000002;			// 크리티컬 피격
	/// <summary>
	/// STYLE_WIN, TIE and LOSE are the bits 0x04, 0x08 and 0x10. These are the same values as
	/// BLOCK, DODGE and PARRYING in AttackResOpt at the end of the struct, so in one combined value
	/// those bits cannot be told apart by their number alone.
	/// </summary>
	public const uint HF_BIT_STYLE_WIN		= 0x00000004;			// 스타일 승리
	public const uint HF_BIT_STYLE_TIE		= 0x00000008;			// 스타일 무승부
	public const uint HF_BIT_STYLE_LOSE		= 0x00000010;			// 스타일 패배

	//-------------------------------------------------------------------
	// 캐릭터 외모 정보 최대값
	//-------------------------------------------------------------------
	public const uint SKIN_COLOR_MAX	= 12;
	/// <summary>
	/// These are upper bounds for the appearance choices. Each one is independent, so raising
	/// HAIR_COLOR_MAX has no effect on SKIN_COLOR_MAX.
	/// </summary>
	public const uint HAIR_COLOR_MAX	= 18;
	public const uint EYE_COLOR_MAX		= 5;
	public const uint BODY_TYPE_MAX		= 3;
	public const uint HEIGHT_TYPE_MAX	= 5;
	public const uint CLASS_TYPE_MAX	= 4;

	//---------------------------------------------------------------------------
	// EPSIODE_RACE의 정의
	//---------------------------------------------------------------------------

	public const uint CN_EP_RACE_MODE_PRACTICE	= 0;
	/// <summary>
	/// Race modes are plain values. PRACTICE is 0, so a mode that was never set reads as practice.
	/// </summary>
	public const uint CN_EP_RACE_MODE_RECORD	= 1;
	public const uint CN_EP_SECOM_NPC_TYPE_NUM	= 13;
	public const uint CN_EP_EECOM_NPC_TYPE_NUM	= 14;


	/// <summary>
	/// Size codes run from 0 to 2. The ticket item IDs below depend on this order.
	/// </summary>
	public const uint CN_EP_SIZE_SMALL			= 0;
	public const uint CN_EP_SIZE_MIDDLE			= 1;
	public const uint CN_EP_SIZE_BIG			= 2;

	/// <summary>
	/// Ticket item IDs 115 to 117 follow the size codes 0 to 2 in the same order, so the ID equals
	/// 115 plus the size. FREE (118) sits outside that pattern.
	/// </summary>
	public const uint CN_EP_TICKET_ITEM_ID_SMALL		= 115;
	public const uint CN_EP_TICKET_ITEM_ID_MIDDLE		= 116;
	/// <summary>
	/// Worked example: CN_EP_SIZE_BIG is 2, and 115 + 2 gives 117, which is this ticket ID.
	/// </summary>
	public const uint CN_EP_TICKET_ITEM_ID_BIG			= 117;
	public const uint CN_EP_TICKET_ITEM_ID_FREE			= 118;

	public const uint CN_EP_DISTANCE_ERROR_SAFE_RANGE	= 1200;

	//---------------------------------------------------------------------------
	// Account level
	//---------------------------------------------------------------------------
	public const uint CN_ACCOUNT_LEVEL__MASTER                =1;
	/// <summary>
	/// Account levels are spaced values, not bit flags and not contiguous. MASTER is 1 and USER is
	/// 99, so a level cannot be used as an array index directly.
	/// </summary>
	public const uint CN_ACCOUNT_LEVEL__POWER_DEVELOPER        =10;
	public const uint CN_ACCOUNT_LEVEL__QA                    =20;
	public const uint CN_ACCOUNT_LEVEL__GM                    =30;
	public const uint CN_ACCOUNT_LEVEL__CS                    =40;
	/// <summary>
	/// FREE_USER (48) and PAY_USER (49) are adjacent. These are the only two consecutive values in
	/// the list.
	/// </summary>
	public const uint CN_ACCOUNT_LEVEL__FREE_USER            =48;
	public const uint CN_ACCOUNT_LEVEL__PAY_USER            =49;
	public const uint CN_ACCOUNT_LEVEL__DEVELOPER            =50;
	public const uint CN_ACCOUNT_LEVEL__CLOSEBETA_USER        =80;
	public const uint CN_ACCOUNT_LEVEL__OPENBETA_USER        =85;
	public const uint CN_ACCOUNT_LEVEL__USER                =99;


	//---------------------------------------------------------------------------
	// Special State(  bitflag )
	//---------------------------------------------------------------------------
	public const uint CN_SPECIAL_STATE_FLAG__PRINT_GM        = 0x00000001;
	/// <summary>
	/// Each special state is one bit, from 0x01 up to 0x40. Several can be set at once; for
	/// example, INVISIBLE | INVULNERABLE is 0x06.
	/// </summary>
	public const uint CN_SPECIAL_STATE_FLAG__INVISIBLE        = 0x00000002;
	public const uint CN_SPECIAL_STATE_FLAG__INVULNERABLE        = 0x00000004;
	public const uint CN_SPECIAL_STATE_FLAG__STREETSTALL        = 0x00000008;	// a street stall is open
	public const uint CN_SPECIAL_STATE_FLAG__FULL_UI        = 0x00000010;
	public const uint CN_SPECIAL_STATE_FLAG__COMBAT        = 0x00000020;
	/// <summary>
	/// MUTE_FREECHAT is bit 6. The next free bit for a new state is 0x80.
	/// </summary>
	public const uint CN_SPECIAL_STATE_FLAG__MUTE_FREECHAT = 0x00000040;

	//---------------------------------------------------------------------------
	// Special State( bitflag )
	//---------------------------------------------------------------------------
	public const uint CN_GM_SET_VALUE_TYPE__HP                    = 0x00000001;
	/// <summary>
	/// Although the heading says bitflag, these are the sequential values 1 to 8. 0x03 equals HP |
	/// WEAPON_BATTERY, so the values must be compared with ==, not tested with &amp;.
	/// </summary>
	public const uint CN_GM_SET_VALUE_TYPE__WEAPON_BATTERY        = 0x00000002;
	public const uint CN_GM_SET_VALUE_TYPE__NANO_BATTERY        = 0x00000003;
	public const uint CN_GM_SET_VALUE_TYPE__FUSION_MATTER        = 0x00000004;
	public const uint CN_GM_SET_VALUE_TYPE__CANDY                = 0x00000005;
	public const uint CN_GM_SET_VALUE_TYPE__SPEED                = 0x00000006;
	public const uint CN_GM_SET_VALUE_TYPE__JUMP                = 0x00000007;
	/// <summary>
	/// END is 8, one past JUMP (7). Code that loops over the value types can stop before END.
	/// </summary>
	public const uint CN_GM_SET_VALUE_TYPE__END                = 0x00000008;


	//---------------------------------------------------------------------------
	// 맵에서 텔포할 때 위치 보정 값
	//---------------------------------------------------------------------------

	public	const uint HEIGHT_CLIMBABLE	    =	150	;		// 등반할수있는 높이
	/// <summary>
	/// This distance limit is separate from CN_EP_DISTANCE_ERROR_SAFE_RANGE (1200) and is smaller
	/// at 1000.
	/// </summary>
	public const uint CN_GROUP_WARP_CHECK_RANGE = 1000;		// 워프를 하기 위한 유저간 유효 거리
	//---------------------------------------------------------------------------
	//수송선 탑승 관련 Flag
	//---------------------------------------------------------------------------
	public const uint WYVERN_LOCATION_FLAG_SIZE = 2;

	//---------------------------------------------------------------------------
	//캐릭터 매혹
	//---------------------------------------------------------------------------
	public const uint CN_PC_EVENT_ID_GET_NANO_QUEST = 1;
	/// <summary>
	/// Event IDs are plain values. CSB_BIT_FREEDOM further down refers to event 2 in its comment.
	/// </summary>
	public const uint CN_PC_EVENT_ID_DEFEAT_FUSE_AND_GET_NANO	= 2;

	//---------------------------------------------------------------------------
	// StreetStall 관련
	//---------------------------------------------------------------------------
	public const uint _dCN_STREETSTALL__ITEMLIST_COUNT_MAX		= 5;		// 노점상 한번에 보낼수있는 아이템의 수

	//---------------------------------------------------------------------------
	// 캐쉬 아이템 버프 비트 (No5)
	//---------------------------------------------------------------------------
	public const uint CSB_BIT_NONE                    = 0x00000000;    // 없음
	/// <summary>
	/// Cash buff bits go up one bit at a time, from 0x00000001 here to EXTRABANK at 0x01000000 (bit
	/// 24). Each buff can be set or cleared on its own.
	/// </summary>
	public const uint CSB_BIT_UP_MOVE_SPEED            = 0x00000001;    // Up 걷기 속도
	public const uint CSB_BIT_UP_SWIM_SPEED            = 0x00000002;    // Up 수영 속도
	public const uint CSB_BIT_UP_JUMP_HEIGHT        = 0x00000004;    // Up 점프 높이
	public const uint CSB_BIT_UP_STEALTH            = 0x00000008;    // Up 은신 (NPC가 멀리서 PC 인식 못함.)        СЗлэЕЉ: ФГИЏХЭ ST,RF
	public const uint CSB_BIT_PHOENIX                = 0x00000010;    // Up 씨앗 - 불사조 (부활)
	public const uint CSB_BIT_PROTECT_BATTERY        = 0x00000020;    // Protect 무기사용시 배터리 감소 없음
	public const uint CSB_BIT_PROTECT_INFECTION        = 0x00000040;    // Protect 감염 - 해독
	/// <summary>
	/// The DN bits (walking speed and attack speed) are their own bits, separate from the UP bits,
	/// so an up buff and a down buff can both be set in one value.
	/// </summary>
	public const uint CSB_BIT_DN_MOVE_SPEED            = 0x00000080;      // DN 걷기 속도
	public const uint CSB_BIT_DN_ATTACK_SPEED        = 0x00000100;      // DN 공격 속도
    public const uint CSB_BIT_STUN                    = 0x00000200;      // status 기절
    public const uint CSB_BIT_MEZ                    = 0x00000400;      // status 매혹
    public const uint CSB_BIT_KNOCKDOWN                = 0x00000800;      // status 넉다운
    //미니맵에 보여짐등의 선물상자 열쇠 아이템(해당 존에있는 선물상자 NPC와 공격상대가됨), 저주패시 스킬 결정타로 적으로 체포된사용자에게 보상지급을 위해 
    public const uint CSB_BIT_MINIMAP_ENEMY				= 0x00001000;
	//상자 보물퀘스트 미니맵에 보여짐
	public const uint CSB_BIT_MINIMAP_TRESURE            = 0x00002000;
	// 사망시 빌린혼 보상
	public const uint CSB_BIT_REWARD_BLOB            = 0x00004000;
	// 사망시 현금 보상
    public const uint CSB_BIT_REWARD_CASH            = 0x00008000;
    public const uint CSB_BIT_INFECTION                = 0x00010000;    // deBuff 감염 [무기 공격력 50% 감소] 체포 스킬 사용자의 눈에 보이는 상태
    public const uint CSB_BIT_FREEDOM                = 0x00020000;    // 자유인 패시브(CN_PC_EVENT_ID_DEFEAT_FUSE_AND_GET_NANO) 일경우 패시브 결정타에 의해 체포상태가되고 3분간 표시
	public const uint CSB_BIT_BOUNDINGBALL            = 0x00040000;    // Team 팀지정    SendToMapServerMsg 단일 클래스인데 서버적으로 사용안함
    public const uint CSB_BIT_INVULNERABLE            = 0x00080000;    // Invulnerable Attack 무적
    /// <summary>
    /// The three stimpak slots use consecutive bits, so slot n is CSB_BIT_STIMPAKSLOT1 &lt;&lt; (n
    /// - 1). For example, slot 3 is 0x00100000 &lt;&lt; 2, which is 0x00400000.
    /// </summary>
    public const uint CSB_BIT_STIMPAKSLOT1            = 0x00100000;    // Slot 1st 스팀팍 1슬롯
    public const uint CSB_BIT_STIMPAKSLOT2            = 0x00200000;    // Slot 2nd 스팀팍 2슬롯
    public const uint CSB_BIT_STIMPAKSLOT3            = 0x00400000;    // Slot 3th 스팀팍 3슬롯
	public const uint CSB_BIT_HEAL                    = 0x00800000;    // Heal 힐
    /// <summary>
    /// EXTRABANK is the highest buff bit. A new buff would use 0x02000000 or above.
    /// </summary>
    public const uint CSB_BIT_EXTRABANK                = 0x01000000;    // Bank 2배 증가
	//---------------------------------------------------------------------------
	// Time buff 확인 키
	//---------------------------------------------------------------------------
	public const uint TIME_BUFF_CONFIRM_KEY_MAX = 2000000000;

	//---------------------------------------------------------------------------
	// 읽기 상태 값
	//---------------------------------------------------------------------------
	public const uint READPACKET_SUCC = 0;
	/// <summary>
	/// A read status of 0 means success here. This is the reverse of SUCC (1) and FAIL (0) at the
	/// top.
	/// </summary>
	public const uint READPACKET_FAIL = 1;
	/// <summary>
	/// RETURN (2) is a third outcome besides success and failure, so the status cannot be treated
	/// as a bool.
	/// </summary>
	public const uint READPACKET_RETURN= 2;

	//-------------------------------------------------------------------
	// 마스킹 관련
	//-------------------------------------------------------------------
	public const uint BITMASK_FROM2TO		= 0xFF000000;
	/// <summary>
	/// BITMASK_FROM and BITMASK_TO together cover BITMASK_FROM2TO. Worked example: CL2FE &amp;
	/// BITMASK_FROM is 0x10000000, and &gt;&gt; 28 gives 1.
	/// </summary>
	public const uint BITMASK_FROM			= 0xF0000000;
	/// <summary>
	/// Worked example: CL2FE &amp; BITMASK_TO is 0x03000000, and &gt;&gt; 24 gives 3, which is role
	/// 2 + 1.
	/// </summary>
	public const uint BITMASK_TO			= 0x0F000000;
	/// <summary>
	/// This mask is the same bit as SENDBLOCK (1 &lt;&lt; 23). The two must stay equal.
	/// </summary>
	public const uint BITMASK_SENDBLOCK		= 0x00800000;
	/// <summary>
	/// This mask is the same bit as AUTHED_O (1 &lt;&lt; 22). The two must stay equal.
	/// </summary>
	public const uint BITMASK_AUTHED		= 0x00400000;
	/// <summary>
	/// Message numbers must stay at or below 0xFFF (4095). Adding a larger number to a tag would
	/// carry into the flag bits.
	/// </summary>
	public const uint BITMASK_U_ID			= 0x00000FFF;

	// FROM과TO 쉬프트 비트
	public const uint CL2LS				= ( (0 + 1) << 28 ) | ( (1 + 1) << 24 );			// 0x12000000
	/// <summary>
	/// Each side of a tag stores role + 1 in four bits. Here the sender is role 0, giving 1 in the
	/// top nibble, and the receiver is role 2, giving 3. (1 &lt;&lt; 28) | (3 &lt;&lt; 24) is
	/// 0x13000000.
	/// </summary>
	public const uint CL2FE				= ( (0 + 1) << 28 ) | ( (2 + 1) << 24 );			// 0x13000000
	/// <summary>
	/// LS2CL has the same two roles as CL2LS with the nibbles swapped, 0x21 instead of 0x12.
	/// Reading the sender nibble is what tells the two directions apart.
	/// </summary>
	public const uint LS2CL				= ( (1 + 1) << 28 ) | ( (0 + 1) << 24 );			// 0x21000000
	public const uint LS2LS				= ( (1 + 1) << 28 ) | ( (1 + 1) << 24 );			// 0x22000000
	public const uint LS2DBA			= ( (1 + 1) << 28 ) | ( (6 + 1) << 24 );			// 0x27000000

	/// <summary>
	/// Tags take only the top byte, and message numbers sit in the low 12 bits. Adding a number to
	/// a tag never changes the tag byte as long as the number stays within BITMASK_U_ID.
	/// </summary>
	public const uint FE2CL				= ( (2 + 1) << 28 ) | ( (0 + 1) << 24 );			// 0x31000000
	public const uint FE2FE				= ( (2 + 1) << 28 ) | ( (2 + 1) << 24 );			// 0x33000000
	public const uint FE2GS				= ( (2 + 1) << 28 ) | ( (3 + 1) << 24 );			// 0x34000000
	public const uint FE2EP				= ( (2 + 1) << 28 ) | ( (5 + 1) << 24 );			// 0x36000000
	/// <summary>
	/// The receiver role is 7, giving a nibble of 8, so the tag byte is 0x38.
	/// </summary>
	public const uint FE2MSG			= ( (2 + 1) << 28 ) | ( (7 + 1) << 24 );			// 0x38000000

	public const uint GS2FE				= ( (3 + 1) << 28 ) | ( (2 + 1) << 24 );			// 0x43000000
	public const uint GS2GS				= ( (3 + 1) << 28 ) | ( (3 + 1) << 24 );			// 0x44000000
	public const uint GS2AI				= ( (3 + 1) << 28 ) | ( (4 + 1) << 24 );			// 0x45000000
	public const uint GS2EP				= ( (3 + 1) << 28 ) | ( (5 + 1) << 24 );			// 0x46000000
	public const uint GS2DBA			= ( (3 + 1) << 28 ) | ( (6 + 1) << 24 );			// 0x47000000
	public const uint GS2MSG			= ( (3 + 1) << 28 ) | ( (7 + 1) << 24 );			// 0x48000000
	/// <summary>
	/// The receiver role is 9, giving a nibble of 10, which is the hex digit A in 0x4A000000.
	/// </summary>
	public const uint GS2MGR			= ( (3 + 1) << 28 ) | ( (9 + 1) << 24 );			// 0x4A000000


	public const uint AI2GS				= ( (4 + 1) << 28 ) | ( (3 + 1) << 24 );			// 0x54000000
	public const uint EP2FE				= ( (5 + 1) << 28 ) | ( (2 + 1) << 24 );			// 0x63000000
	public const uint EP2GS				= ( (5 + 1) << 28 ) | ( (3 + 1) << 24 );			// 0x64000000
	public const uint DBA2GS			= ( (6 + 1) << 28 ) | ( (3 + 1) << 24 );			// 0x74000000
	public const uint DBA2EP			= ( (6 + 1) << 28 ) | ( (4 + 1) << 24 );			// 0x75000000


	/// <summary>
	/// From a sender value of 8 upward, (8 &lt;&lt; 28) sets bit 31. As an int constant that
	/// overflows and will not compile, so the u suffix keeps the whole expression unsigned.
	/// </summary>
	public const uint MSG2FE			= ( (7u + 1) << 28 ) | ( (2u + 1) << 24 );			// 0x83000000
	public const uint MSG2GS			= ( (7u + 1) << 28 ) | ( (3u + 1) << 24 );			// 0x84000000
	/// <summary>
	/// The receiver role is 8, giving a nibble of 9, so the tag is 0x89000000.
	/// </summary>
	public const uint MSG2CMSG			= ( (7u + 1) << 28 ) | ( (8u + 1) << 24 );			// 0x89000000

	/// <summary>
	/// The sender nibble is 9, so (9u &lt;&lt; 28) sets bit 31 and the tag is 0x98000000. This only
	/// stays a uint because of the u suffix.
	/// </summary>
	public const uint CMSG2MSG			= ( (8u + 1) << 28 ) | ( (7u + 1) << 24 );			// 0x98000000
	/// <summary>
	/// The sender role is 10, giving a nibble of 11, which is the hex digit B. Every tag from
	/// MGR2SPY to SVR2SPY starts with 0xB.
	/// </summary>
	public const uint MGR2SPY			= ( (10u + 1) << 28 ) | ( (2u + 1) << 24 );			// 0xB3000000
	public const uint SPY2MGR			= ( (10u + 1) << 28 ) | ( (3u + 1) << 24 );			// 0xB4000000
	public const uint MGR2SA			= ( (10u + 1) << 28 ) | ( (4u + 1) << 24 );			// 0xB5000000
	public const uint SA2MGR			= ( (10u + 1) << 28 ) | ( (5u + 1) << 24 );			// 0xB6000000
	public const uint SA2SPY			= ( (10u + 1) << 28 ) | ( (6u + 1) << 24 );			// 0xB7000000
	public const uint SPY2SA			= ( (10u + 1) << 28 ) | ( (7u + 1) << 24 );			// 0xB8000000
	public const uint SPY2SVR			= ( (10u + 1) << 28 ) | ( (8u + 1) << 24 );			// 0xB9000000
	public const uint SVR2SPY			= ( (10u + 1) << 28 ) | ( (9u + 1) << 24 );			// 0xBA000000


	/// <summary>
	/// In this tag alone the receiver nibble is 0 rather than a role + 1, so masking with
	/// BITMASK_TO gives 0.
	/// </summary>
	public const uint SCH2SVR			= ( (11u + 1) << 28 ) | ( 0u << 24 );			// 0xC0000000
	public const uint SCH2LS			= ( (11u + 1) << 28 ) | ( (1u + 1) << 24 );			// 0xC2000000
	/// <summary>
	/// The sender role is 11, giving a nibble of 12, which is the hex digit C. The receiver nibble
	/// here is 3, so the tag is 0xC3000000.
	/// </summary>
	public const uint SCH2FE			= ( (11u + 1) << 28 ) | ( (2u + 1) << 24 );			// 0xC3000000
	public const uint SCH2GS			= ( (11u + 1) << 28 ) | ( (3u + 1) << 24 );			// 0xC4000000
	public const uint SCH2AI			= ( (11u + 1) << 28 ) | ( (4u + 1) << 24 );			// 0xC5000000
	public const uint SCH2EP			= ( (11u + 1) << 28 ) | ( (5u + 1) << 24 );			// 0xC6000000
	public const uint SCH2DBA			= ( (11u + 1) << 28 ) | ( (6u + 1) << 24 );			// 0xC7000000
	public const uint SCH2MSG			= ( (11u + 1) << 28 ) | ( (7u + 1) << 24 );			// 0xC8000000
	public const uint SCH2CMSG			= ( (11u + 1) << 28 ) | ( (8u + 1) << 24 );			// 0xC9000000

	/// <summary>
	/// Here the receiver nibble is 14 + 1 = 0xF, the largest value that fits in four bits.
	/// </summary>
	public const uint CL2CDR			= ( (0 + 1) << 28 ) | ( (14 + 1) << 24 );			// 0x1F000000

	//-------------------------------------------------------------------
	// 패킷 전송 블록 비트 관련 (packetSendBlock)
	//-------------------------------------------------------------------
	public const uint SENDBLOCK				= (1 << 23);

	//-------------------------------------------------------------------
	// 패킷 암호화 여부 관련 (packetEncrypt)
	//-------------------------------------------------------------------
	public const uint AUTHED_X				= 0;
	/// <summary>
	/// AUTHED_X is 0, so leaving this bit clear means not authed. AUTHED_O sets bit 22, which lies
	/// below the tag byte and above the 12-bit message number.
	/// </summary>
	public const uint AUTHED_O				= (1 << 22);

	//-------------------------------------------------------------------
	// packetSendType 관련
	//-------------------------------------------------------------------
	public const uint SEND_SVR_FE			= 1;
	/// <summary>
	/// The send types are plain values, not flags. SEND_SVR_FE_AI_ALL (7) equals 1 | 2 | 4, so the
	/// values must be compared with == rather than tested bit by bit.
	/// </summary>
	public const uint SEND_SVR_FE_ANY		= 2;
	public const uint SEND_SVR_FE_ALL		= 3;
	public const uint SEND_SVR_AI			= 4;
	public const uint SEND_SVR_AI_ANY		= 5;
	public const uint SEND_SVR_AI_ALL		= 6;
	public const uint SEND_SVR_FE_AI_ALL	= 7;
	public const uint SEND_SVR_DBA			= 8;
	public const uint SEND_SVR_GS			= 9;
	/// <summary>
	/// The values carry on in hex from 0xa to 0xc, which is 10 to 12 in decimal.
	/// </summary>
	public const uint SEND_SVR_MSG			= 0xa;
	public const uint SEND_SVR_MSG_ANY		= 0xb;
	public const uint SEND_SVR_MSG_ALL		= 0xc;


	/// <summary>
	/// The cast modes are likewise plain values from 1 to 4.
	/// </summary>
	public const uint SEND_UNICAST			= 1;
	/// <summary>
	/// The cast modes are plain values, not flags. SEND_ANYCAST_NEW (3) equals UNICAST | ANYCAST,
	/// so they must be compared with ==.
	/// </summary>
	public const uint SEND_ANYCAST			= 2;
	public const uint SEND_ANYCAST_NEW		= 3;
	public const uint SEND_BROADCAST		= 4;

	/// <summary>
	/// This buffer size is in bytes and limits how large one packet can be.
	/// </summary>
	public const uint CN_PACKET_BUFFER_SIZE = 4096;

	//-------------------------------------------------------------------
	// packet define
	//-------------------------------------------------------------------
	public const uint P_CL2LS_REQ_LOGIN								=
		0
		+ CL2LS
		+ 1;



	/// <summary>
	/// Worked value: CL2LS is 0x12000000, so this ID is 0x12000002. Masking with BITMASK_U_ID gives
	/// 2, and masking with BITMASK_FROM2TO gives the tag back.
	/// </summary>
	public const uint P_CL2LS_REQ_CHECK_CHAR_NAME					=
		0
		+ CL2LS
		+ 2;

	public const uint P_CL2LS_REQ_SAVE_CHAR_NAME					=
		0
		+ CL2LS
		+ 3;

	public const uint P_CL2LS_REQ_CHAR_CREATE						=
		0
		+ CL2LS
		+ 4;

	public const uint P_CL2LS_REQ_CHAR_SELECT						=
		0
		+ CL2LS
		+ 5;

	public const uint P_CL2LS_REQ_CHAR_DELETE						=
		0
		+ CL2LS
		+ 6;

	public const uint P_CL2LS_REQ_SHARD_SELECT						=
		0
		+ CL2LS
		+ 7;

	public const uint P_CL2LS_REQ_SHARD_LIST_INFO					=
		0
		+ CL2LS
		+ 8;

	public const uint P_CL2LS_CHECK_NAME_LIST						=
		0
		+ CL2LS
		+ 9;

	public const uint P_CL2LS_REQ_SAVE_CHAR_TUTOR					=
		0
		+ CL2LS
		+ 10;

	public const uint P_CL2LS_REQ_PC_EXIT_DUPLICATE					=
		0
		+ CL2LS
		+ 11;

	public const uint P_CL2LS_REP_LIVE_CHECK						=
		0
		+ CL2LS
		+ 12;

	public const uint P_CL2LS_REQ_CHANGE_CHAR_NAME					=
		0
		+ CL2LS
		+ 13;

	/// <summary>
	/// This is the last CL2LS number, 14. A new CL2LS message should take a number not used above.
	/// </summary>
	public const uint P_CL2LS_REQ_SERVER_SELECT                     =
		0
		+ CL2LS
		+ 14;

	/// <summary>
	/// CL2FE numbering starts again at 1 under its own tag. A given number means different messages
	/// under different tags.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_ENTER							=
		0
		+ CL2FE
		+ 1;

	/// <summary>
	/// Worked value: 0x13000000 + 2 gives 0x13000002. This differs from P_CL2LS_REQ_CHECK_CHAR_NAME
	/// (0x12000002) only in the tag byte.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_EXIT							=
		0
		+ CL2FE
		+ 2;

	public const uint P_CL2FE_REQ_PC_MOVE							=
		0
		+ CL2FE
		+ 3;

	public const uint P_CL2FE_REQ_PC_STOP							=
		0
		+ CL2FE
		+ 4;

	public const uint P_CL2FE_REQ_PC_JUMP							=
		0
		+ CL2FE
		+ 5;

	public const uint P_CL2FE_REQ_PC_ATTACK_NPCs					=
		0
		+ CL2FE
		+ 6;

	public const uint P_CL2FE_REQ_SEND_FREECHAT_MESSAGE				=
		0
		+ CL2FE
		+ 7;

	public const uint P_CL2FE_REQ_SEND_MENUCHAT_MESSAGE				=
		0
		+ CL2FE
		+ 8;


		// deprecated - тьл§ memdb
	public const uint P_CL2FE_REQ_PC_REGEN							=
		0
		+ CL2FE
		+ 9;

		// moved to fe_solproc_item.c
	public const uint P_CL2FE_REQ_ITEM_MOVE							=
		0
		+ CL2FE
		+ 10;

		// deprecated
	public const uint P_CL2FE_REQ_PC_TASK_START						=
		0
		+ CL2FE
		+ 11;

		// deprecated
	public const uint P_CL2FE_REQ_PC_TASK_END						=
		0
		+ CL2FE
		+ 12;

	public const uint P_CL2FE_REQ_NANO_EQUIP						=
		0
		+ CL2FE
		+ 13;

	public const uint P_CL2FE_REQ_NANO_UNEQUIP						=
		0
		+ CL2FE
		+ 14;

	public const uint P_CL2FE_REQ_NANO_ACTIVE						=
		0
		+ CL2FE
		+ 15;

	public const uint P_CL2FE_REQ_NANO_TUNE							=
		0
		+ CL2FE
		+ 16;

	public const uint P_CL2FE_REQ_NANO_SKILL_USE					=
		0
		+ CL2FE
		+ 17;



	/// <summary>
	/// TASK_STOP (18) sits between deprecated numbers. The numbers around it keep their values
	/// whether or not those messages are still sent.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_TASK_STOP						=
		0
		+ CL2FE
		+ 18;

		// deprecated
	public const uint P_CL2FE_REQ_PC_TASK_CONTINUE					=
		0
		+ CL2FE
		+ 19;

	public const uint P_CL2FE_REQ_PC_GOTO							=
		0
		+ CL2FE
		+ 20;

	public const uint P_CL2FE_REQ_CHARGE_NANO_STAMINA				=
		0
		+ CL2FE
		+ 21;

		// deprecated
	public const uint P_CL2FE_REQ_PC_KILL_QUEST_NPCs				=
		0
		+ CL2FE
		+ 22;

	public const uint P_CL2FE_REQ_PC_VENDOR_ITEM_BUY				=
		0
		+ CL2FE
		+ 23;

	public const uint P_CL2FE_REQ_PC_VENDOR_ITEM_SELL				=
		0
		+ CL2FE
		+ 24;

	public const uint P_CL2FE_REQ_PC_ITEM_DELETE					=
		0
		+ CL2FE
		+ 25;

	public const uint P_CL2FE_REQ_PC_GIVE_ITEM						=
		0
		+ CL2FE
		+ 26;

	public const uint P_CL2FE_REQ_PC_ROCKET_STYLE_READY				=
		0
		+ CL2FE
		+ 27;

	public const uint P_CL2FE_REQ_PC_ROCKET_STYLE_FIRE				=
		0
		+ CL2FE
		+ 28;

	public const uint P_CL2FE_REQ_PC_ROCKET_STYLE_HIT				=
		0
		+ CL2FE
		+ 29;

	public const uint P_CL2FE_REQ_PC_GRENADE_STYLE_READY			=
		0
		+ CL2FE
		+ 30;

	public const uint P_CL2FE_REQ_PC_GRENADE_STYLE_FIRE				=
		0
		+ CL2FE
		+ 31;

	public const uint P_CL2FE_REQ_PC_GRENADE_STYLE_HIT				=
		0
		+ CL2FE
		+ 32;

	public const uint P_CL2FE_REQ_PC_NANO_CREATE					=
		0
		+ CL2FE
		+ 33;

	/// <summary>
	/// The trade requests are 34 to 44. Their FE2CL replies are numbered separately (66 to 81), so
	/// a reply number cannot be found by adding a fixed offset to a request number.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_TRADE_OFFER					=
		0
		+ CL2FE
		+ 34;

	public const uint P_CL2FE_REQ_PC_TRADE_OFFER_CANCEL				=
		0
		+ CL2FE
		+ 35;

	public const uint P_CL2FE_REQ_PC_TRADE_OFFER_ACCEPT				=
		0
		+ CL2FE
		+ 36;

	public const uint P_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL			=
		0
		+ CL2FE
		+ 37;

	public const uint P_CL2FE_REQ_PC_TRADE_OFFER_ABORT				=
		0
		+ CL2FE
		+ 38;

	public const uint P_CL2FE_REQ_PC_TRADE_CONFIRM					=
		0
		+ CL2FE
		+ 39;

	public const uint P_CL2FE_REQ_PC_TRADE_CONFIRM_CANCEL			=
		0
		+ CL2FE
		+ 40;

	public const uint P_CL2FE_REQ_PC_TRADE_CONFIRM_ABORT			=
		0
		+ CL2FE
		+ 41;

	public const uint P_CL2FE_REQ_PC_TRADE_ITEM_REGISTER			=
		0
		+ CL2FE
		+ 42;

	public const uint P_CL2FE_REQ_PC_TRADE_ITEM_UNREGISTER			=
		0
		+ CL2FE
		+ 43;

	public const uint P_CL2FE_REQ_PC_TRADE_CASH_REGISTER			=
		0
		+ CL2FE
		+ 44;

	public const uint P_CL2FE_REQ_PC_TRADE_EMOTES_CHAT				=
		0
		+ CL2FE
		+ 45;

	public const uint P_CL2FE_REQ_PC_BANK_OPEN						=
		0
		+ CL2FE
		+ 46;

	public const uint P_CL2FE_REQ_PC_BANK_CLOSE						=
		0
		+ CL2FE
		+ 47;

	public const uint P_CL2FE_REQ_PC_VENDOR_START					=
		0
		+ CL2FE
		+ 48;

	public const uint P_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE			=
		0
		+ CL2FE
		+ 49;

	public const uint P_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY		=
		0
		+ CL2FE
		+ 50;

	/// <summary>
	/// Combat begin and end are a pair at 51 and 52, under the same tag as all other CL2FE
	/// requests.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_COMBAT_BEGIN					=
		0
		+ CL2FE
		+ 51;

	public const uint P_CL2FE_REQ_PC_COMBAT_END						=
		0
		+ CL2FE
		+ 52;

	public const uint P_CL2FE_REQ_REQUEST_MAKE_BUDDY				=
		0
		+ CL2FE
		+ 53;

	public const uint P_CL2FE_REQ_ACCEPT_MAKE_BUDDY					=
		0
		+ CL2FE
		+ 54;

	public const uint P_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE		=
		0
		+ CL2FE
		+ 55;

	public const uint P_CL2FE_REQ_SEND_BUDDY_MENUCHAT_MESSAGE		=
		0
		+ CL2FE
		+ 56;

	public const uint P_CL2FE_REQ_GET_BUDDY_STYLE					=
		0
		+ CL2FE
		+ 57;

	public const uint P_CL2FE_REQ_SET_BUDDY_BLOCK					=
		0
		+ CL2FE
		+ 58;

	public const uint P_CL2FE_REQ_REMOVE_BUDDY						=
		0
		+ CL2FE
		+ 59;

	public const uint P_CL2FE_REQ_GET_BUDDY_STATE					=
		0
		+ CL2FE
		+ 60;

	public const uint P_CL2FE_REQ_PC_JUMPPAD						=
		0
		+ CL2FE
		+ 61;

	public const uint P_CL2FE_REQ_PC_LAUNCHER						=
		0
		+ CL2FE
		+ 62;

	public const uint P_CL2FE_REQ_PC_ZIPLINE						=
		0
		+ CL2FE
		+ 63;

	public const uint P_CL2FE_REQ_PC_MOVEPLATFORM					=
		0
		+ CL2FE
		+ 64;

	public const uint P_CL2FE_REQ_PC_SLOPE							=
		0
		+ CL2FE
		+ 65;

	public const uint P_CL2FE_REQ_PC_STATE_CHANGE					=
		0
		+ CL2FE
		+ 66;

	public const uint P_CL2FE_REQ_PC_MAP_WARP						=
		0
		+ CL2FE
		+ 67;

	public const uint P_CL2FE_REQ_PC_GIVE_NANO						=
		0
		+ CL2FE
		+ 68;

	public const uint P_CL2FE_REQ_NPC_SUMMON						=
		0
		+ CL2FE
		+ 69;

	public const uint P_CL2FE_REQ_NPC_UNSUMMON						=
		0
		+ CL2FE
		+ 70;

	public const uint P_CL2FE_REQ_ITEM_CHEST_OPEN					=
		0
		+ CL2FE
		+ 71;

	public const uint P_CL2FE_REQ_PC_GIVE_NANO_SKILL				=
		0
		+ CL2FE
		+ 72;

	/// <summary>
	/// This ID has no REQ in its name but is built the same way, 0x13000000 + 73.
	/// </summary>
	public const uint P_CL2FE_DOT_DAMAGE_ONOFF						=
		0
		+ CL2FE
		+ 73;

	public const uint P_CL2FE_REQ_PC_VENDOR_BATTERY_BUY				=
		0
		+ CL2FE
		+ 74;
	/// <summary>
	/// From here the entries have no blank lines between them. The value is still tag plus number,
	/// so spacing has no effect.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_WARP_USE_NPC					=
		0
		+ CL2FE
		+ 75;
	public const uint P_CL2FE_REQ_PC_GROUP_INVITE					=
		0
		+ CL2FE
		+ 76;
	public const uint P_CL2FE_REQ_PC_GROUP_INVITE_REFUSE			=
		0
		+ CL2FE
		+ 77;
	public const uint P_CL2FE_REQ_PC_GROUP_JOIN						=
		0
		+ CL2FE
		+ 78;
	public const uint P_CL2FE_REQ_PC_GROUP_LEAVE					=
		0
		+ CL2FE
		+ 79;
	public const uint P_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT				=
		0
		+ CL2FE
		+ 80;

	public const uint P_CL2FE_REQ_PC_BUDDY_WARP						=
		0
		+ CL2FE
		+ 81;

	public const uint P_CL2FE_REQ_GET_MEMBER_STYLE					=
		0
		+ CL2FE
		+ 82;

	public const uint P_CL2FE_REQ_GET_GROUP_STYLE					=
		0
		+ CL2FE
		+ 83;
	public const uint P_CL2FE_REQ_PC_CHANGE_MENTOR					=
		0
		+ CL2FE
		+ 84;
	public const uint P_CL2FE_REQ_GET_BUDDY_LOCATION				=
		0
		+ CL2FE
		+ 85;

	public const uint P_CL2FE_REQ_NPC_GROUP_SUMMON					=
		0
		+ CL2FE
		+ 86;
	public const uint P_CL2FE_REQ_PC_WARP_TO_PC						=
		0
		+ CL2FE
		+ 87;
	public const uint P_CL2FE_REQ_EP_RANK_GET_LIST					=
		0
		+ CL2FE
		+ 88;
	public const uint P_CL2FE_REQ_EP_RANK_GET_DETAIL				=
		0
		+ CL2FE
		+ 89;
	public const uint P_CL2FE_REQ_EP_RANK_GET_PC_INFO				=
		0
		+ CL2FE
		+ 90;
	public const uint P_CL2FE_REQ_EP_RACE_START						=
		0
		+ CL2FE
		+ 91;
	public const uint P_CL2FE_REQ_EP_RACE_END						=
		0
		+ CL2FE
		+ 92;
	public const uint P_CL2FE_REQ_EP_RACE_CANCEL					=
		0
		+ CL2FE
		+ 93;
	public const uint P_CL2FE_REQ_EP_GET_RING						=
		0
		+ CL2FE
		+ 94;
	public const uint P_CL2FE_REQ_IM_CHANGE_SWITCH_STATUS			=
		0
		+ CL2FE
		+ 95;
	public const uint P_CL2FE_REQ_SHINY_PICKUP						=
		0
		+ CL2FE
		+ 96;
	public const uint P_CL2FE_REQ_SHINY_SUMMON						=
		0
		+ CL2FE
		+ 97;
	public const uint P_CL2FE_REQ_PC_MOVETRANSPORTATION				=
		0
		+ CL2FE
		+ 98;
	public const uint P_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE	=
		0
		+ CL2FE
		+ 99;
	public const uint P_CL2FE_REQ_SEND_ANY_GROUP_FREECHAT_MESSAGE	=
		0
		+ CL2FE
		+ 100;
	public const uint P_CL2FE_REQ_BARKER							=
		0
		+ CL2FE
		+ 101;
	public const uint P_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE	=
		0
		+ CL2FE
		+ 102;
	public const uint P_CL2FE_REQ_SEND_ANY_GROUP_MENUCHAT_MESSAGE	=
		0
		+ CL2FE
		+ 103;
	public const uint P_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION	=
		0
		+ CL2FE
		+ 104;

	public const uint P_CL2FE_REQ_PC_WARP_USE_TRANSPORTATION		=
		0
		+ CL2FE
		+ 105;
	/// <summary>
	/// The GM requests from 106 to 111 use the same CL2FE tag as player requests. Nothing in the ID
	/// bits marks them as GM-only.
	/// </summary>
	public const uint P_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH		=
		0
		+ CL2FE
		+ 106;
		public const uint P_CL2FE_GM_REQ_PC_SET_VALUE			=
		0
		+ CL2FE
		+ 107;
	public const uint P_CL2FE_GM_REQ_KICK_PLAYER					=
		0
		+ CL2FE
		+ 108;
	public const uint P_CL2FE_GM_REQ_TARGET_PC_TELEPORT				=
		0
		+ CL2FE
		+ 109;
	public const uint P_CL2FE_GM_REQ_PC_LOCATION					=
		0
		+ CL2FE
		+ 110;
	public const uint P_CL2FE_GM_REQ_PC_ANNOUNCE					=
		0
		+ CL2FE
		+ 111;
	public const uint P_CL2FE_REQ_SET_PC_BLOCK						=
		0
		+ CL2FE
		+ 112;
	public const uint P_CL2FE_REQ_REGIST_RXCOM                  =
		0
		+ CL2FE
		+ 113;
	public const uint P_CL2FE_GM_REQ_PC_MOTD_REGISTER               =
		0
		+ CL2FE
		+ 114;
	public const uint P_CL2FE_REQ_ITEM_USE             =
		0
		+ CL2FE
		+ 115;
	public const uint P_CL2FE_REQ_WARP_USE_RECALL             =
		0
		+ CL2FE
		+ 116;
	/// <summary>
	/// This is a client reply under the CL2FE tag, numbered 117. Its FE2CL counterpart by name,
	/// P_FE2CL_REQ_LIVE_CHECK, is 208, so the two numbers are unrelated.
	/// </summary>
	public const uint P_CL2FE_REP_LIVE_CHECK			=
		0
		+ CL2FE
		+ 117;
	public const uint P_CL2FE_REQ_PC_MISSION_COMPLETE=
		0
		+ CL2FE
		+ 118;
	public const uint P_CL2FE_REQ_PC_TASK_COMPLETE				=
		0
		+ CL2FE
		+ 119;
	public const uint P_CL2FE_REQ_NPC_INTERACTION				=
		0
		+ CL2FE
		+ 120;
	public const uint P_CL2FE_DOT_HEAL_ONOFF				=
		0
		+ CL2FE
		+ 121;
	public const uint P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH				=
		0
		+ CL2FE
		+ 122;
	public const uint P_CL2FE_REQ_PC_EMAIL_UPDATE_CHECK			=
		0
		+ CL2FE
		+ 123;
	public const uint P_CL2FE_REQ_PC_READ_EMAIL				=
		0
		+ CL2FE
		+ 124;
	public const uint P_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST			=
		0
		+ CL2FE
		+ 125;
	public const uint P_CL2FE_REQ_PC_DELETE_EMAIL			=
		0
		+ CL2FE
		+ 126;
	public const uint P_CL2FE_REQ_PC_SEND_EMAIL				=
		0
		+ CL2FE
		+ 127;
	public const uint P_CL2FE_REQ_PC_RECV_EMAIL_ITEM			=
		0
		+ CL2FE
		+ 128;
	public const uint P_CL2FE_REQ_PC_RECV_EMAIL_CANDY			=
		0
		+ CL2FE
		+ 129;
	public const uint P_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF	=
		0
		+ CL2FE
		+ 130;
	public const uint P_CL2FE_REQ_PC_SET_CURRENT_MISSION_ID	=
		0
		+ CL2FE
		+ 131;
	public const uint P_CL2FE_REQ_NPC_GROUP_INVITE				=
		0
		+ CL2FE
		+ 132;
	public const uint P_CL2FE_REQ_NPC_GROUP_KICK				=
		0
		+ CL2FE
		+ 133;
	public const uint P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET				=
		0
		+ CL2FE
		+ 134;
	public const uint P_CL2FE_REQ_PC_TRANSPORT_WARP				=
		0
		+ CL2FE
		+ 135;

	public const uint P_CL2FE_REQ_PC_TIME_TO_GO_WARP				=
		0
		+ CL2FE
		+ 136;

	public const uint P_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL		=
		0
		+ CL2FE
		+ 137;
	public const uint P_CL2FE_REQ_CHANNEL_INFO		=
		0
		+ CL2FE
		+ 138;
	public const uint P_CL2FE_REQ_PC_CHANNEL_NUM			=
		0
		+ CL2FE
		+ 139;
	public const uint P_CL2FE_REQ_PC_WARP_CHANNEL				=
		0
		+ CL2FE
		+ 140;
	public const uint P_CL2FE_REQ_PC_LOADING_COMPLETE			=
		0
		+ CL2FE
		+ 141;
	public const uint P_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY			=
		0
		+ CL2FE
		+ 142;
	public const uint P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY			=
		0
		+ CL2FE
		+ 143;
	public const uint P_CL2FE_REQ_PC_ATTACK_CHARs					=
		0
		+ CL2FE
		+ 144;
	public const uint P_CL2FE_PC_STREETSTALL_REQ_READY				=
		0
		+ CL2FE
		+ 145;
	public const uint P_CL2FE_PC_STREETSTALL_REQ_CANCEL				=
		0
		+ CL2FE
		+ 146;
	public const uint P_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM		=
		0
		+ CL2FE
		+ 147;
	public const uint P_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM		=
		0
		+ CL2FE
		+ 148;
	public const uint P_CL2FE_PC_STREETSTALL_REQ_SALE_START			=
		0
		+ CL2FE
		+ 149;
	public const uint P_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST			=
		0
		+ CL2FE
		+ 150;
	public const uint P_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY			=
		0
		+ CL2FE
		+ 151;
	public const uint P_CL2FE_REQ_PC_ITEM_COMBINATION				=
		0
		+ CL2FE
		+ 152;
	public const uint P_CL2FE_GM_REQ_SET_PC_SKILL					=
		0
		+ CL2FE
		+ 153;
	public const uint P_CL2FE_REQ_PC_SKILL_ADD						=
		0
		+ CL2FE
		+ 154;
	public const uint P_CL2FE_REQ_PC_SKILL_DEL						=
		0
		+ CL2FE
		+ 155;
	public const uint P_CL2FE_REQ_PC_SKILL_USE						=
		0
		+ CL2FE
		+ 156;
	public const uint P_CL2FE_REQ_PC_ROPE							=
		0
		+ CL2FE
		+ 157;
	public const uint P_CL2FE_REQ_PC_BELT							=
		0
		+ CL2FE
		+ 158;
	public const uint P_CL2FE_REQ_PC_VEHICLE_ON						=
		0
		+ CL2FE
		+ 159;
	public const uint P_CL2FE_REQ_PC_VEHICLE_OFF					=
		0
		+ CL2FE
		+ 160;
	public const uint P_CL2FE_REQ_PC_REGIST_QUICK_SLOT					=
		0
		+ CL2FE
		+ 161;
	public const uint P_CL2FE_REQ_PC_DISASSEMBLE_ITEM				=
		0
		+ CL2FE
		+ 162;
	public const uint P_CL2FE_GM_REQ_REWARD_RATE				          =
		0
		+ CL2FE
		+ 163;
	/// <summary>
	/// This entry is indented more deeply, but the value is still CL2FE + 164.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_ITEM_ENCHANT                   =
			0
			+ CL2FE
			+ 164;
	public const uint P_CL2FE_TEXT_MESSAGE                          =
		0
		+ CL2FE
		+ 165;
	public const uint P_CL2FE_REQ_PERSIST_CHAR                      =
		0
		+ CL2FE
		+ 166;
		public const uint P_CL2FE_REQ_RELOAD_CHAR                   =
		0
		+ CL2FE
		+ 167;
	/// <summary>
	/// Numbers 168 and 169 are not used under CL2FE; this entry jumps to 170.
	/// </summary>
	public const uint P_CL2FE_REQ_AI_SCRIPT                          =
		0
		+ CL2FE
		+ 170;

	// ids the callers use that had no definition, numbered on after the last one
	public const uint P_CL2FE_REQ_PC_NEW_TICK =
		0
		+ CL2FE
		+ 171;

	/// <summary>
	/// The NEW entries run from 171 to 183 with no gaps. Two names with the same number under one
	/// tag would have equal values and could not be told apart, so a new CL2FE ID should start
	/// after 183.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_NEW_JUMP =
		0
		+ CL2FE
		+ 172;

	public const uint P_CL2FE_REQ_PC_NEW_RUN =
		0
		+ CL2FE
		+ 173;

	public const uint P_CL2FE_REQ_PC_NEW_COM_JUMP =
		0
		+ CL2FE
		+ 174;

	public const uint P_CL2FE_REQ_PC_NEW_COM_RUN =
		0
		+ CL2FE
		+ 175;

	public const uint P_CL2FE_REQ_PC_NEW_COM_ATTACK_WEAPON =
		0
		+ CL2FE
		+ 176;

	public const uint P_CL2FE_REQ_PC_NEW_COM_END =
		0
		+ CL2FE
		+ 177;

	public const uint P_CL2FE_REQ_PC_NEW_INV_END =
		0
		+ CL2FE
		+ 178;

	public const uint P_CL2FE_REQ_PC_NEW_X2_END =
		0
		+ CL2FE
		+ 179;

	public const uint P_CL2FE_REQ_PC_NEW_WORLD_MOVE_END =
		0
		+ CL2FE
		+ 180;

	public const uint P_CL2FE_REQ_PC_NEW_POTION_GO =
		0
		+ CL2FE
		+ 181;

	public const uint P_CL2FE_REQ_PC_NEW_GOOD_BAD =
		0
		+ CL2FE
		+ 182;

	/// <summary>
	/// At 183 this is the highest CL2FE number, and it sits well under the 0xFFF limit.
	/// </summary>
	public const uint P_CL2FE_REQ_PC_NEW_POTION_USE =
		0
		+ CL2FE
		+ 183;


	/// <summary>
	/// FE2CL numbering starts at 0, and 0 is the error message. With its tag, this ID is
	/// 0x31000000.
	/// </summary>
	public const uint P_FE2CL_ERROR 							=
		0
		+ FE2CL
		+ 0;

	/// <summary>
	/// Worked value: FE2CL is 0x31000000, so this ID is 0x31000001.
	/// </summary>
	public const uint P_FE2CL_REP_PC_ENTER_FAIL 				=
		0
		+ FE2CL
		+ 1;

	public const uint P_FE2CL_REP_PC_ENTER_SUCC 				=
		0
		+ FE2CL
		+ 2;

	public const uint P_FE2CL_PC_NEW							=
		0
		+ FE2CL
		+ 3;

	public const uint P_FE2CL_REP_PC_EXIT_FAIL					=
		0
		+ FE2CL
		+ 4;

	public const uint P_FE2CL_REP_PC_EXIT_SUCC					=
		0
		+ FE2CL
		+ 5;

	public const uint P_FE2CL_PC_EXIT							=
		0
		+ FE2CL
		+ 6;

	public const uint P_FE2CL_PC_AROUND							=
		0
		+ FE2CL
		+ 7;

	public const uint P_FE2CL_PC_MOVE							=
		0
		+ FE2CL
		+ 8;

	public const uint P_FE2CL_PC_STOP							=
		0
		+ FE2CL
		+ 9;

	public const uint P_FE2CL_PC_JUMP							=
		0
		+ FE2CL
		+ 10;

	public const uint P_FE2CL_NPC_ENTER							=
		0
		+ FE2CL
		+ 11;

	public const uint P_FE2CL_NPC_EXIT							=
		0
		+ FE2CL
		+ 12;

	public const uint P_FE2CL_NPC_MOVE							=
		0
		+ FE2CL
		+ 13;

	public const uint P_FE2CL_NPC_NEW							=
		0
		+ FE2CL
		+ 14;

	public const uint P_FE2CL_NPC_AROUND						=
		0
		+ FE2CL
		+ 15;

	public const uint P_FE2CL_AROUND_DEL_PC						=
		0
		+ FE2CL
		+ 16;

	public const uint P_FE2CL_AROUND_DEL_NPC					=
		0
		+ FE2CL
		+ 17;

	public const uint P_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC	=
		0
		+ FE2CL
		+ 18;

	public const uint P_FE2CL_REP_SEND_FREECHAT_MESSAGE_FAIL	=
		0
		+ FE2CL
		+ 19;

	public const uint P_FE2CL_PC_ATTACK_NPCs_SUCC				=
		0
		+ FE2CL
		+ 20;

	public const uint P_FE2CL_PC_ATTACK_NPCs					=
		0
		+ FE2CL
		+ 21;

	public const uint P_FE2CL_NPC_ATTACK_PCs					=
		0
		+ FE2CL
		+ 22;

		// deprecated
	public const uint P_FE2CL_REP_PC_REGEN_SUCC					=
		0
		+ FE2CL
		+ 23;

	public const uint P_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC	=
		0
		+ FE2CL
		+ 24;

	public const uint P_FE2CL_REP_SEND_MENUCHAT_MESSAGE_FAIL	=
		0
		+ FE2CL
		+ 25;

	public const uint P_FE2CL_PC_ITEM_MOVE_SUCC					=
		0
		+ FE2CL
		+ 26;

	public const uint P_FE2CL_PC_EQUIP_CHANGE					=
		0
		+ FE2CL
		+ 27;

		// deprecated
	public const uint P_FE2CL_REP_PC_TASK_START_SUCC			=
		0
		+ FE2CL
		+ 28;

	public const uint P_FE2CL_REP_PC_TASK_START_FAIL			=
		0
		+ FE2CL
		+ 29;

		// deprecated
	public const uint P_FE2CL_REP_PC_TASK_END_SUCC				=
		0
		+ FE2CL
		+ 30;

	public const uint P_FE2CL_REP_PC_TASK_END_FAIL				=
		0
		+ FE2CL
		+ 31;

	public const uint P_FE2CL_NPC_SKILL_READY					=
		0
		+ FE2CL
		+ 32;

	public const uint P_FE2CL_NPC_SKILL_FIRE					=
		0
		+ FE2CL
		+ 33;

	public const uint P_FE2CL_NPC_SKILL_HIT						=
		0
		+ FE2CL
		+ 34;

	public const uint P_FE2CL_NPC_SKILL_CORRUPTION_READY		=
		0
		+ FE2CL
		+ 35;

	public const uint P_FE2CL_NPC_SKILL_CORRUPTION_HIT			=
		0
		+ FE2CL
		+ 36;

	public const uint P_FE2CL_NPC_SKILL_CANCEL					=
		0
		+ FE2CL
		+ 37;

	public const uint P_FE2CL_REP_NANO_EQUIP_SUCC				=
		0
		+ FE2CL
		+ 38;

	public const uint P_FE2CL_REP_NANO_UNEQUIP_SUCC				=
		0
		+ FE2CL
		+ 39;

	public const uint P_FE2CL_REP_NANO_ACTIVE_SUCC 				=
		0
		+ FE2CL
		+ 40;

	public const uint P_FE2CL_REP_NANO_TUNE_SUCC 				=
		0
		+ FE2CL
		+ 41;

	public const uint P_FE2CL_NANO_ACTIVE						=
		0
		+ FE2CL
		+ 42;

	public const uint P_FE2CL_NANO_SKILL_USE_SUCC 				=
		0
		+ FE2CL
		+ 43;

	public const uint P_FE2CL_NANO_SKILL_USE					=
		0
		+ FE2CL
		+ 44;

	public const uint P_FE2CL_REP_PC_TASK_STOP_SUCC				=
		0
		+ FE2CL
		+ 45;

	public const uint P_FE2CL_REP_PC_TASK_STOP_FAIL				=
		0
		+ FE2CL
		+ 46;

	public const uint P_FE2CL_REP_PC_TASK_CONTINUE_SUCC 		=
		0
		+ FE2CL
		+ 47;

	public const uint P_FE2CL_REP_PC_TASK_CONTINUE_FAIL			=
		0
		+ FE2CL
		+ 48;

	public const uint P_FE2CL_REP_PC_GOTO_SUCC					=
		0
		+ FE2CL
		+ 49;

	public const uint P_FE2CL_REP_CHARGE_NANO_STAMINA			=
		0
		+ FE2CL
		+ 50;

	/// <summary>
	/// TICK is number 51 under FE2CL. It is unrelated to PC_TICK_TIME (5000), which is a time
	/// value, not an ID.
	/// </summary>
	public const uint P_FE2CL_REP_PC_TICK						=
		0
		+ FE2CL
		+ 51;

		// deprecated
	public const uint P_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC		=
		0
		+ FE2CL
		+ 52;

	public const uint P_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC		=
		0
		+ FE2CL
		+ 53;

	public const uint P_FE2CL_REP_PC_VENDOR_ITEM_BUY_FAIL		=
		0
		+ FE2CL
		+ 54;

	public const uint P_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC		=
		0
		+ FE2CL
		+ 55;

	public const uint P_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL		=
		0
		+ FE2CL
		+ 56;

	public const uint P_FE2CL_REP_PC_ITEM_DELETE_SUCC			=
		0
		+ FE2CL
		+ 57;

	public const uint P_FE2CL_PC_ROCKET_STYLE_READY				=
		0
		+ FE2CL
		+ 58;


	public const uint P_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC		=
		0
		+ FE2CL
		+ 59;

	public const uint P_FE2CL_PC_ROCKET_STYLE_FIRE				=
		0
		+ FE2CL
		+ 60;

	public const uint P_FE2CL_PC_ROCKET_STYLE_HIT				=
		0
		+ FE2CL
		+ 61;

	public const uint P_FE2CL_PC_GRENADE_STYLE_READY			=
		0
		+ FE2CL
		+ 62;

	public const uint P_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC	=
		0
		+ FE2CL
		+ 63;

	public const uint P_FE2CL_PC_GRENADE_STYLE_FIRE				=
		0
		+ FE2CL
		+ 64;

	public const uint P_FE2CL_PC_GRENADE_STYLE_HIT				=
		0
		+ FE2CL
		+ 65;

	public const uint P_FE2CL_REP_PC_TRADE_OFFER				=
		0
		+ FE2CL
		+ 66;

	public const uint P_FE2CL_REP_PC_TRADE_OFFER_CANCEL			=
		0
		+ FE2CL
		+ 67;

	public const uint P_FE2CL_REP_PC_TRADE_OFFER_SUCC			=
		0
		+ FE2CL
		+ 68;

	public const uint P_FE2CL_REP_PC_TRADE_OFFER_REFUSAL		=
		0
		+ FE2CL
		+ 69;

	public const uint P_FE2CL_REP_PC_TRADE_OFFER_ABORT			=
		0
		+ FE2CL
		+ 70;

	public const uint P_FE2CL_REP_PC_TRADE_CONFIRM				=
		0
		+ FE2CL
		+ 71;

	public const uint P_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL		=
		0
		+ FE2CL
		+ 72;

	public const uint P_FE2CL_REP_PC_TRADE_CONFIRM_ABORT		=
		0
		+ FE2CL
		+ 73;

	public const uint P_FE2CL_REP_PC_TRADE_CONFIRM_SUCC			=
		0
		+ FE2CL
		+ 74;

	public const uint P_FE2CL_REP_PC_TRADE_CONFIRM_FAIL			=
		0
		+ FE2CL
		+ 75;

	public const uint P_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC	=
		0
		+ FE2CL
		+ 76;

	public const uint P_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL	=
		0
		+ FE2CL
		+ 77;

	public const uint P_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_SUCC	=
		0
		+ FE2CL
		+ 78;

	public const uint P_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_FAIL	=
		0
		+ FE2CL
		+ 79;

	public const uint P_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC	=
		0
		+ FE2CL
		+ 80;

	public const uint P_FE2CL_REP_PC_TRADE_CASH_REGISTER_FAIL	=
		0
		+ FE2CL
		+ 81;

	public const uint P_FE2CL_REP_PC_TRADE_EMOTES_CHAT			=
		0
		+ FE2CL
		+ 82;

	public const uint P_FE2CL_REP_PC_NANO_CREATE_SUCC			=
		0
		+ FE2CL
		+ 83;

	public const uint P_FE2CL_REP_PC_NANO_CREATE_FAIL			=
		0
		+ FE2CL
		+ 84;

	public const uint P_FE2CL_REP_NANO_TUNE_FAIL				=
		0
		+ FE2CL
		+ 85;

	public const uint P_FE2CL_REP_PC_BANK_OPEN_SUCC				=
		0
		+ FE2CL
		+ 86;

	public const uint P_FE2CL_REP_PC_BANK_OPEN_FAIL				=
		0
		+ FE2CL
		+ 87;

	public const uint P_FE2CL_REP_PC_BANK_CLOSE_SUCC			=
		0
		+ FE2CL
		+ 88;

	public const uint P_FE2CL_REP_PC_BANK_CLOSE_FAIL			=
		0
		+ FE2CL
		+ 89;

	public const uint P_FE2CL_REP_PC_VENDOR_START_SUCC			=
		0
		+ FE2CL
		+ 90;

	public const uint P_FE2CL_REP_PC_VENDOR_START_FAIL			=
		0
		+ FE2CL
		+ 91;

	public const uint P_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC	=
		0
		+ FE2CL
		+ 92;

	public const uint P_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_FAIL	=
		0
		+ FE2CL
		+ 93;

	public const uint P_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC =
		0
		+ FE2CL
		+ 94;

	public const uint P_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL =
		0
		+ FE2CL
		+ 95;

	public const uint P_FE2CL_CHAR_TIME_BUFF_TIME_OUT			=
		0
		+ FE2CL
		+ 96;

	public const uint P_FE2CL_REP_PC_GIVE_ITEM_SUCC				=
		0
		+ FE2CL
		+ 97;

	public const uint P_FE2CL_REP_PC_GIVE_ITEM_FAIL				=
		0
		+ FE2CL
		+ 98;

	public const uint P_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC		=
		0
		+ FE2CL
		+ 99;

	public const uint P_FE2CL_REP_PC_BUDDYLIST_INFO_FAIL		=
		0
		+ FE2CL
		+ 100;

	/// <summary>
	/// This ID is built on the MSG2FE tag, not FE2CL. Its value is 0x83000000 + 101, not 0x31000000
	/// + 101, so it must be matched by the full value.
	/// </summary>
	public const uint P_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC  =
		0
		+ MSG2FE
		+ 101;

	public const uint P_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL		=
		0
		+ FE2CL
		+ 102;

	public const uint P_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC		=
		0
		+ FE2CL
		+ 103;

	public const uint P_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL		=
		0
		+ FE2CL
		+ 104;

	public const uint P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC	=
		0
		+ FE2CL
		+ 105;

	public const uint P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL	=
		0
		+ FE2CL
		+ 106;

	public const uint P_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC	=
		0
		+ FE2CL
		+ 107;

	public const uint P_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_FAIL	=
		0
		+ FE2CL
		+ 108;

	public const uint P_FE2CL_REP_GET_BUDDY_STYLE_SUCC			=
		0
		+ FE2CL
		+ 109;

	public const uint P_FE2CL_REP_GET_BUDDY_STYLE_FAIL			=
		0
		+ FE2CL
		+ 110;

	public const uint P_FE2CL_REP_GET_BUDDY_STATE_SUCC			=
		0
		+ FE2CL
		+ 111;

	public const uint P_FE2CL_REP_GET_BUDDY_STATE_FAIL			=
		0
		+ FE2CL
		+ 112;

	public const uint P_FE2CL_REP_SET_BUDDY_BLOCK_SUCC			=
		0
		+ FE2CL
		+ 113;

	public const uint P_FE2CL_REP_SET_BUDDY_BLOCK_FAIL			=
		0
		+ FE2CL
		+ 114;

	public const uint P_FE2CL_REP_REMOVE_BUDDY_SUCC				=
		0
		+ FE2CL
		+ 115;

	public const uint P_FE2CL_REP_REMOVE_BUDDY_FAIL				=
		0
		+ FE2CL
		+ 116;

	public const uint P_FE2CL_PC_JUMPPAD						=
		0
		+ FE2CL
		+ 117;

	public const uint P_FE2CL_PC_LAUNCHER						=
		0
		+ FE2CL
		+ 118;

	public const uint P_FE2CL_PC_ZIPLINE						=
		0
		+ FE2CL
		+ 119;

	public const uint P_FE2CL_PC_MOVEPLATFORM					=
		0
		+ FE2CL
		+ 120;

	public const uint P_FE2CL_PC_SLOPE							=
		0
		+ FE2CL
		+ 121;

	public const uint P_FE2CL_PC_STATE_CHANGE					=
		0
		+ FE2CL
		+ 122;

	/// <summary>
	/// This is a separate FE2CL number (123) from the MAKE_BUDDY SUCC entry above, so the two are
	/// different messages even though their names share a prefix.
	/// </summary>
	public const uint P_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER =
		0
		+ FE2CL
		+ 123;

	public const uint P_FE2CL_REP_REWARD_ITEM					=
		0
		+ FE2CL
		+ 124;

	public const uint P_FE2CL_REP_ITEM_CHEST_OPEN_SUCC			=
		0
		+ FE2CL
		+ 125;

	public const uint P_FE2CL_REP_ITEM_CHEST_OPEN_FAIL			=
		0
		+ FE2CL
		+ 126;

	public const uint P_FE2CL_CHAR_TIME_BUFF_TIME_TICK			=
		0
		+ FE2CL
		+ 127;

	public const uint P_FE2CL_REP_PC_VENDOR_BATTERY_BUY_SUCC	=
		0
		+ FE2CL
		+ 128;

	public const uint P_FE2CL_REP_PC_VENDOR_BATTERY_BUY_FAIL	=
		0
		+ FE2CL
		+ 129;

	public const uint P_FE2CL_NPC_ROCKET_STYLE_FIRE				=
		0
		+ FE2CL
		+ 130;

	public const uint P_FE2CL_NPC_GRENADE_STYLE_FIRE			=
		0
		+ FE2CL
		+ 131;

	public const uint P_FE2CL_NPC_BULLET_STYLE_HIT				=
		0
		+ FE2CL
		+ 132;

	public const uint P_FE2CL_CHARACTER_ATTACK_CHARACTERs = 	 	// FE→CL 크라이언트에게 Send
		0
		+ FE2CL
		+ 133;

	public const uint P_FE2CL_PC_GROUP_INVITE					=
		0
		+ FE2CL
		+ 134;
	public const uint P_FE2CL_PC_GROUP_INVITE_FAIL				=
		0
		+ FE2CL
		+ 135;
	public const uint P_FE2CL_PC_GROUP_INVITE_REFUSE			=
		0
		+ FE2CL
		+ 136;
	public const uint P_FE2CL_PC_GROUP_JOIN						=
		0
		+ FE2CL
		+ 137;
	public const uint P_FE2CL_PC_GROUP_JOIN_FAIL				=
		0
		+ FE2CL
		+ 138;
	public const uint P_FE2CL_PC_GROUP_JOIN_SUCC					=
		0
		+ FE2CL
		+ 139;
	public const uint P_FE2CL_PC_GROUP_LEAVE					=
		0
		+ FE2CL
		+ 140;
	public const uint P_FE2CL_PC_GROUP_LEAVE_FAIL				=
		0
		+ FE2CL
		+ 141;
	public const uint P_FE2CL_PC_GROUP_LEAVE_SUCC					=
		0
		+ FE2CL
		+ 142;
	public const uint P_FE2CL_PC_GROUP_MEMBER_INFO				=
		0
		+ FE2CL
		+ 143;
	public const uint P_FE2CL_REP_PC_WARP_USE_NPC_SUCC					=
		0
		+ FE2CL
		+ 144;
	public const uint P_FE2CL_REP_PC_WARP_USE_NPC_FAIL				=
		0
		+ FE2CL
		+ 145;

	public const uint P_FE2CL_REP_PC_AVATAR_EMOTES_CHAT			=
		0
		+ FE2CL
		+ 146;
	public const uint P_FE2CL_REP_PC_CHANGE_MENTOR_SUCC			=
		0
		+ FE2CL
		+ 147;
	public const uint P_FE2CL_REP_PC_CHANGE_MENTOR_FAIL			=
		0
		+ FE2CL
		+ 148;
	public const uint P_FE2CL_REP_GET_MEMBER_STYLE_FAIL			=
		0
		+ FE2CL
		+ 149;
	public const uint P_FE2CL_REP_GET_MEMBER_STYLE_SUCC			=
		0
		+ FE2CL
		+ 150;
	public const uint P_FE2CL_REP_GET_GROUP_STYLE_FAIL			=
		0
		+ FE2CL
		+ 151;
	public const uint P_FE2CL_REP_GET_GROUP_STYLE_SUCC			=
		0
		+ FE2CL
		+ 152;

	/// <summary>
	/// PC_REGEN here is FE2CL + 153. The deprecated REP_PC_REGEN_SUCC is a different value, FE2CL +
	/// 23.
	/// </summary>
	public const uint P_FE2CL_PC_REGEN							=
		0
		+ FE2CL
		+ 153;
	// 인던 관련
	public const uint P_FE2CL_INSTANCE_MAP_INFO					=
		0
		+ FE2CL
		+ 154;

	// 수송선 관련
	public const uint P_FE2CL_TRANSPORTATION_ENTER				=
		0
		+ FE2CL
		+ 155;
	public const uint P_FE2CL_TRANSPORTATION_EXIT				=
		0
		+ FE2CL
		+ 156;
	public const uint P_FE2CL_TRANSPORTATION_MOVE				=
		0
		+ FE2CL
		+ 157;
	public const uint P_FE2CL_TRANSPORTATION_NEW				=
		0
		+ FE2CL
		+ 158;
	public const uint P_FE2CL_TRANSPORTATION_AROUND				=
		0
		+ FE2CL
		+ 159;
	public const uint P_FE2CL_AROUND_DEL_TRANSPORTATION			=
		0
		+ FE2CL
		+ 160;

	//에피소드 관련
	public const uint P_FE2CL_REP_EP_RANK_LIST					=
		0
		+ FE2CL
		+ 161;
	public const uint P_FE2CL_REP_EP_RANK_DETAIL				=
		0
		+ FE2CL
		+ 162;
	public const uint P_FE2CL_REP_EP_RANK_PC_INFO				=
		0
		+ FE2CL
		+ 163;
	public const uint P_FE2CL_REP_EP_RACE_START_SUCC			=
		0
		+ FE2CL
		+ 164;
	public const uint P_FE2CL_REP_EP_RACE_START_FAIL			=
		0
		+ FE2CL
		+ 165;
	public const uint P_FE2CL_REP_EP_RACE_END_SUCC				=
		0
		+ FE2CL
		+ 166;
	public const uint P_FE2CL_REP_EP_RACE_END_FAIL				=
		0
		+ FE2CL
		+ 167;
	public const uint P_FE2CL_REP_EP_RACE_CANCEL_SUCC			=
		0
		+ FE2CL
		+ 168;
	public const uint P_FE2CL_REP_EP_RACE_CANCEL_FAIL			=
		0
		+ FE2CL
		+ 169;
	public const uint P_FE2CL_REP_EP_GET_RING_SUCC				=
		0
		+ FE2CL
		+ 170;
	public const uint P_FE2CL_REP_EP_GET_RING_FAIL				=
		0
		+ FE2CL
		+ 171;

	//연구원 상자 관련
	public const uint P_FE2CL_REP_IM_CHANGE_SWITCH_STATUS			=
		0
		+ FE2CL
		+ 172;
	public const uint P_FE2CL_SHINY_ENTER							=
		0
		+ FE2CL
		+ 173;
	public const uint P_FE2CL_SHINY_EXIT							=
		0
		+ FE2CL
		+ 174;
	public const uint P_FE2CL_SHINY_NEW								=
		0
		+ FE2CL
		+ 175;
	public const uint P_FE2CL_SHINY_AROUND							=
		0
		+ FE2CL
		+ 176;
	public const uint P_FE2CL_AROUND_DEL_SHINY						=
		0
		+ FE2CL
		+ 177;
	public const uint P_FE2CL_REP_SHINY_PICKUP_FAIL			=
		0
		+ FE2CL
		+ 178;
	public const uint P_FE2CL_REP_SHINY_PICKUP_SUCC			=
		0
		+ FE2CL
		+ 179;

	// 상점 텔포관련
	// 거너
	public const uint P_FE2CL_PC_MOVETRANSPORTATION				=
		0
		+ FE2CL
		+ 180;
	public const uint P_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC				=
		0
		+ FE2CL
		+ 181;
	public const uint P_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL				=
		0
		+ FE2CL
		+ 182;
	public const uint P_FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC				=
		0
		+ FE2CL
		+ 183;
	public const uint P_FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL				=
		0
		+ FE2CL
		+ 184;
	public const uint P_FE2CL_REP_BARKER				=
		0
		+ FE2CL
		+ 185;
	public const uint P_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC				=
		0
		+ FE2CL
		+ 186;
	public const uint P_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL				=
		0
		+ FE2CL
		+ 187;
	public const uint P_FE2CL_REP_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC				=
		0
		+ FE2CL
		+ 188;
	public const uint P_FE2CL_REP_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL				=
		0
		+ FE2CL
		+ 189;
	public const uint P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_FAIL	=
		0
		+ FE2CL
		+ 190;
	public const uint P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC	=
		0
		+ FE2CL
		+ 191;

	public const uint P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL			=
		0
		+ FE2CL
		+ 192;
	public const uint P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC			=
		0
		+ FE2CL
		+ 193;

	// 당분간 FE에서 만들어 사용
	public const uint P_FE2CL_ANNOUNCE_MSG					=
		0
		+ FE2CL
		+ 194;
	public const uint P_FE2CL_REP_PC_SPECIAL_STATE_SWITCH_SUCC =
		0
		+ FE2CL
		+ 195;

	public const uint P_FE2CL_PC_SPECIAL_STATE_CHANGE =
		0
		+ FE2CL
		+ 196;
	public const uint P_FE2CL_GM_REP_PC_SET_VALUE =
		0
		+ FE2CL
		+ 197;
	public const uint P_FE2CL_GM_PC_CHANGE_VALUE =
		0
		+ FE2CL
		+ 198;
	public const uint P_FE2CL_GM_REP_PC_LOCATION =
		0
		+ FE2CL
		+ 199;
	public const uint P_FE2CL_GM_REP_PC_ANNOUNCE =
		0
		+ FE2CL
		+ 200;
	public const uint P_FE2CL_REP_PC_BUDDY_WARP_FAIL =
		0
		+ FE2CL
		+ 201;
		public const uint P_FE2CL_REP_PC_CHANGE_LEVEL =
		0
		+ FE2CL
		+ 202;
	public const uint P_FE2CL_REP_SET_PC_BLOCK_SUCC = 	 	// FE→CL 크라이언트에게 Send
		0
		+ FE2CL
		+ 203;
	public const uint P_FE2CL_REP_SET_PC_BLOCK_FAIL = 	 	// FE→CL 크라이언트에게 Send
		0
		+ FE2CL
		+ 204;
	public const uint P_FE2CL_REP_REGIST_RXCOM = 	 	// FE→CL 크라이언트에게 Send
		0
		+ FE2CL
		+ 205;
    public const uint P_FE2CL_REP_REGIST_RXCOM_FAIL = 	 	// FE→CL 크라이언트에게 Send
		0
		+ FE2CL
		+ 206;
	public const uint P_FE2CL_PC_INVEN_FULL_MSG        =
		0
		+ FE2CL
		+ 207;
	public const uint P_FE2CL_REQ_LIVE_CHECK        =
		0
		+ FE2CL
		+ 208;
	public const uint P_FE2CL_PC_MOTD_LOGIN        =
		0
		+ FE2CL
		+ 209;
    public const uint P_FE2CL_REP_PC_ITEM_USE_FAIL  =
        0
        + FE2CL
        + 210;
    public const uint P_FE2CL_REP_PC_ITEM_USE_SUCC  =
        0
        + FE2CL
        + 211;
    public const uint P_FE2CL_PC_ITEM_USE  =
        0
        + FE2CL
        + 212;
	public const uint P_FE2CL_REP_GET_BUDDY_LOCATION_SUCC	=
		0
		+ FE2CL
		+ 213;

	public const uint P_FE2CL_REP_GET_BUDDY_LOCATION_FAIL	=
		0
		+ FE2CL
		+ 214;

	/// <summary>
	/// 0 + FE2CL + 215 is the same multi-line pattern written on one line.
	/// </summary>
	public const uint P_FE2CL_REP_PC_RIDING_FAIL = 0 + FE2CL	+ 215;
	/// <summary>
	/// RIDING_FAIL, RIDING_SUCC and RIDING use 215, 216 and 217 in the same one-line form.
	/// </summary>
	public const uint P_FE2CL_REP_PC_RIDING_SUCC = 0 + FE2CL	+ 216;
	public const uint P_FE2CL_PC_RIDING = 0 + FE2CL	+ 217;
	public const uint P_FE2CL_PC_BROOMSTICK_MOVE = 0+ FE2CL 	+ 218;
    public const uint P_FE2CL_REP_PC_BUDDY_WARP_OTHER_SHARD_SUCC	=
        0
        + FE2CL
        + 219;
    public const uint P_FE2CL_REP_WARP_USE_RECALL_FAIL	=
        0
        + FE2CL
        + 220;
	public const uint P_FE2CL_REP_PC_EXIT_DUPLICATE        =
		0
		+ FE2CL
		+ 221;
		public const uint P_FE2CL_REP_PC_MISSION_COMPLETE_SUCC        =
		0
		+ FE2CL
		+ 222;
	public const uint P_FE2CL_PC_BUFF_UPDATE        =
		0
		+ FE2CL
		+ 223;
	public const uint P_FE2CL_REP_PC_NEW_EMAIL        =
		0
		+ FE2CL
		+ 224;
	public const uint P_FE2CL_REP_PC_READ_EMAIL_SUCC        =
		0
		+ FE2CL
		+ 225;
	public const uint P_FE2CL_REP_PC_READ_EMAIL_FAIL        =
		0
		+ FE2CL
		+ 226;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC =
		0
		+ FE2CL
		+ 227;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL =
		0
		+ FE2CL
		+ 228;
	public const uint P_FE2CL_REP_PC_DELETE_EMAIL_SUCC =
		0
		+ FE2CL
		+ 229;
	public const uint P_FE2CL_REP_PC_DELETE_EMAIL_FAIL =
		0
		+ FE2CL
		+ 230;
	public const uint P_FE2CL_REP_PC_SEND_EMAIL_SUCC =
		0
		+ FE2CL
		+ 231;
	public const uint P_FE2CL_REP_PC_SEND_EMAIL_FAIL =
		0
		+ FE2CL
		+ 232;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC =
		0
		+ FE2CL
		+ 233;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL =
		0
		+ FE2CL
		+ 234;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC =
		0
		+ FE2CL
		+ 235;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL =
		0
		+ FE2CL
		+ 236;
	public const uint P_FE2CL_PC_SUDDEN_DEAD =
		0
		+ FE2CL
		+ 237;

	public const uint P_FE2CL_REP_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF_SUCC =
		0
		+ FE2CL
		+ 238;
	public const uint P_FE2CL_REP_PC_SET_CURRENT_MISSION_ID =
		0
		+ FE2CL
		+ 239;
	public const uint P_FE2CL_REP_NPC_GROUP_INVITE_FAIL =
		0
		+ FE2CL
		+ 240;
	public const uint P_FE2CL_REP_NPC_GROUP_INVITE_SUCC =
		0
		+ FE2CL
		+ 241;
	public const uint P_FE2CL_REP_NPC_GROUP_KICK_FAIL =
		0
		+ FE2CL
		+ 242;
	public const uint P_FE2CL_REP_NPC_GROUP_KICK_SUCC =
		0
		+ FE2CL
		+ 243;
	public const uint P_FE2CL_PC_EVENT =
		0
		+ FE2CL
		+ 244;
	// 마야 섬에서 다른 맵으로 텔포
	public const uint P_FE2CL_REP_PC_TRANSPORT_WARP_SUCC =
		0
		+ FE2CL
		+ 245;
	public const uint P_FE2CL_REP_PC_TRADE_EMOTES_CHAT_FAIL =
		0
		+ FE2CL
		+ 246;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC =
		0
		+ FE2CL
		+ 247;
	public const uint P_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL =
		0
		+ FE2CL
		+ 248;
	public const uint P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC =
		0
		+ FE2CL
		+ 249;
	public const uint P_FE2CL_REP_CHANNEL_INFO =
		0
		+ FE2CL
		+ 250;
	public const uint P_FE2CL_REP_PC_CHANNEL_NUM =
		0
		+ FE2CL
		+ 251;
	public const uint P_FE2CL_REP_PC_WARP_CHANNEL_FAIL =
		0
		+ FE2CL
		+ 252;
	public const uint P_FE2CL_REP_PC_WARP_CHANNEL_SUCC =
		0
		+ FE2CL
		+ 253;
	public const uint P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC =
		0
		+ FE2CL
		+ 254;
	public const uint P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL =
		0
		+ FE2CL
		+ 255;
	public const uint P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL =
		0
		+ FE2CL
		+ 256;
	public const uint P_FE2CL_REP_PC_BUDDY_WARP_SAME_SHARD_SUCC =
		0
		+ FE2CL
		+ 257;
	/// <summary>
	/// The = sign is on the next line, but the value is still FE2CL + 258.
	/// </summary>
	public const uint P_FE2CL_PC_ATTACK_CHARs_SUCC	 	// FE→CL 크라이언트에게 Send
		= 0
		+ FE2CL
		+ 258;
	public const uint P_FE2CL_PC_ATTACK_CHARs =
		0
		+ FE2CL
		+ 259;
	public const uint P_FE2CL_NPC_ATTACK_CHARs =
		0
		+ FE2CL
		+ 260;
	public const uint P_FE2CL_REP_PC_CHANGE_LEVEL_SUCC =
		0
		+ FE2CL
		+ 261;
	public const uint P_FE2CL_REP_PC_NANO_CREATE =
		0
		+ FE2CL
		+ 262;
	public const uint P_FE2CL_PC_STREETSTALL_REP_READY_SUCC =
		0
		+ FE2CL
		+ 263;
	public const uint P_FE2CL_PC_STREETSTALL_REP_READY_FAIL =
		0
		+ FE2CL
		+ 264;
	public const uint P_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC =
		0
		+ FE2CL
		+ 265;
	public const uint P_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL =
		0
		+ FE2CL
		+ 266;
	public const uint P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC =
		0
		+ FE2CL
		+ 267;
	public const uint P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL =
		0
		+ FE2CL
		+ 268;
	public const uint P_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC =
		0
		+ FE2CL
		+ 269;
	public const uint P_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL =
		0
		+ FE2CL
		+ 270;
	public const uint P_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC =
		0
		+ FE2CL
		+ 271;
	public const uint P_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL =
		0
		+ FE2CL
		+ 272;
	public const uint P_FE2CL_PC_STREETSTALL_REP_ITEM_LIST =
		0
		+ FE2CL
		+ 273;
	public const uint P_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL =
		0
		+ FE2CL
		+ 274;
	public const uint P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER =
		0
		+ FE2CL
		+ 275;
	public const uint P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER =
		0
		+ FE2CL
		+ 276;
	public const uint P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL =
		0
		+ FE2CL
		+ 277;
	public const uint P_FE2CL_REP_PC_ITEM_COMBINATION_SUCC =
		0
		+ FE2CL
		+ 278;
	public const uint P_FE2CL_REP_PC_ITEM_COMBINATION_FAIL =
		0
		+ FE2CL
		+ 279;
    public const uint P_FE2CL_PC_CASH_BUFF_UPDATE =
        0
        + FE2CL
        + 280;

    public const uint P_FE2CL_REP_PC_SKILL_ADD_SUCC =
		0
		+ FE2CL
		+ 281;
    public const uint P_FE2CL_REP_PC_SKILL_ADD_FAIL =
		0
		+ FE2CL
		+ 282;
    public const uint P_FE2CL_REP_PC_SKILL_DEL_SUCC =
		0
		+ FE2CL
		+ 283;
    public const uint P_FE2CL_REP_PC_SKILL_DEL_FAIL =
		0
		+ FE2CL
		+ 284;
    public const uint P_FE2CL_REP_PC_SKILL_USE_SUCC =
		0
		+ FE2CL
		+ 285;
    public const uint P_FE2CL_REP_PC_SKILL_USE_FAIL =
		0
		+ FE2CL
		+ 286;
    public const uint P_FE2CL_PC_SKILL_USE =
		0
		+ FE2CL
		+ 287;
	public const uint P_FE2CL_PC_ROPE =
		0
		+ FE2CL
		+ 288;
	public const uint P_FE2CL_PC_BELT =
		0
		+ FE2CL
		+ 289;
	public const uint P_FE2CL_PC_VEHICLE_ON_SUCC		=
		0
		+ FE2CL
		+ 290;
	public const uint P_FE2CL_PC_VEHICLE_ON_FAIL =
		0
		+ FE2CL
		+ 291;
	public const uint P_FE2CL_PC_VEHICLE_OFF_SUCC		=
		0
		+ FE2CL
		+ 292;
	public const uint P_FE2CL_PC_VEHICLE_OFF_FAIL =
		0
		+ FE2CL
		+ 293;
	public const uint P_FE2CL_PC_QUICK_SLOT_INFO =
		0
		+ FE2CL
		+ 294;
	public const uint P_FE2CL_REP_PC_REGIST_QUICK_SLOT_FAIL =
		0
		+ FE2CL
		+ 295;
	public const uint P_FE2CL_REP_PC_REGIST_QUICK_SLOT_SUCC =
		0
		+ FE2CL
		+ 296;
	public const uint P_FE2CL_PC_DELETE_TIME_LIMIT_ITEM =
		0
		+ FE2CL
		+ 297;
	public const uint P_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC =
		0
		+ FE2CL
		+ 298;
	public const uint P_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL =
		0
		+ FE2CL
		+ 299;
	public const uint P_FE2CL_GM_REP_REWARD_RATE_SUCC =
		0
		+ FE2CL
		+ 300;
	public const uint P_FE2CL_REP_PC_ITEM_ENCHANT_SUCC =
		0
		+ FE2CL
		+ 301;
	public const uint P_FE2CL_REP_PC_ITEM_ENCHANT_FAIL =
		0
		+ FE2CL
		+ 302;
	public const uint P_FE2CL_TEXT_MESSAGE =
		0
		+ FE2CL
		+ 303;
	public const uint P_FE2CL_REP_PERSIST_CHAR =
		0
		+ FE2CL
		+ 304;
	public const uint P_FE2CL_REP_RELOAD_CHAR =
		0
		+ FE2CL
		+ 305;
	/// <summary>
	/// 308 is the highest FE2CL number here, well under the 0xFFF limit on message numbers.
	/// </summary>
	public const uint P_FE2CL_REP_ACTIVATE_BAG =
		0
		+ FE2CL
		+ 306;
	// for bag ui
	public const uint P_FE2CL_REP_EXPAND_BAG =
		0
		+ FE2CL
		+ 307;
	// for nanobook ui
	public const uint P_FE2CL_REP_NANO_BOOK_SUBSET =
		0
		+ FE2CL
		+ 308;

	// ids the callers use that had no definition, numbered on after the last one
	public const uint P_FE2CL_ANNOUNCE_MSG2 =
		0
		+ FE2CL
		+ 309;

	/// <summary>
	/// This is FE2CL + 310, which is not the same value as P_FE2CL_NANO_SKILL_USE_SUCC (FE2CL +
	/// 43), even though the names differ only by the trailing 1.
	/// </summary>
	public const uint P_FE2CL_NANO_SKILL_USE_SUCC1 =
		0
		+ FE2CL
		+ 310;

	public const uint P_FE2CL_PC_GROUP_MEMBER_STATE =
		0
		+ FE2CL
		+ 311;

	public const uint P_FE2CL_PC_GROUP_BUFF_UPDATE =
		0
		+ FE2CL
		+ 312;

	public const uint P_FE2CL_REP_EP_RACE_TIMEUP =
		0
		+ FE2CL
		+ 313;

	/// <summary>
	/// INVENTORY_FULL (314) and PC_INVEN_FULL_MSG (207) are two distinct values under FE2CL.
	/// </summary>
	public const uint P_FE2CL_REP_INVENTORY_FULL =
		0
		+ FE2CL
		+ 314;

	public const uint P_FE2CL_REP_NANO_UNEQUIP_FAIL =
		0
		+ FE2CL
		+ 315;

	public const uint P_FE2CL_REP_NANO_ACTIVE_FAIL =
		0
		+ FE2CL
		+ 316;

	public const uint P_FE2CL_REP_PC_BARKER_MODE_START_SUCC =
		0
		+ FE2CL
		+ 317;

	public const uint P_FE2CL_REP_PC_BARKER_MODE_START_FAIL =
		0
		+ FE2CL
		+ 318;

	public const uint P_FE2CL_REP_RECV_BUDDY_FREECHAT_MESSAGE =
		0
		+ FE2CL
		+ 319;

	public const uint P_FE2CL_REP_RECV_BUDDY_MENUCHAT_MESSAGE =
		0
		+ FE2CL
		+ 320;

	/// <summary>
	/// BUDDY_WARP_SUCC (321) is separate from the same-shard (257) and other-shard (219) success
	/// IDs. Each one needs its own case.
	/// </summary>
	public const uint P_FE2CL_REP_PC_BUDDY_WARP_SUCC =
		0
		+ FE2CL
		+ 321;

	public const uint P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_SUCC =
		0
		+ FE2CL
		+ 322;

	public const uint P_FE2CL_REP_PC_BUDDY_EMAIL_FAIL =
		0
		+ FE2CL
		+ 323;

	public const uint P_FE2CL_REP_PC_BUDDY_EMAIL_SUCC =
		0
		+ FE2CL
		+ 324;

	public const uint P_FE2CL_REP_PC_BUDDY_BLOCK_LIST_FAIL =
		0
		+ FE2CL
		+ 325;

	public const uint P_FE2CL_REP_PC_BUDDY_BLOCK_LIST_SUCC =
		0
		+ FE2CL
		+ 326;

	public const uint P_FE2CL_REP_PC_BUDDY_CHANNEL_INFO =
		0
		+ FE2CL
		+ 327;

	public const uint P_FE2CL_REP_PC_BUDDY_CHANNEL_NUM =
		0
		+ FE2CL
		+ 328;

	public const uint P_FE2CL_REP_PC_IL_COMBINATE_SUCC =
		0
		+ FE2CL
		+ 329;

	public const uint P_FE2CL_REP_PC_IL_COMBINATE_FAIL =
		0
		+ FE2CL
		+ 330;

	public const uint P_FE2CL_REP_PC_IL_COMBINATE_FAIL_CLIENT =
		0
		+ FE2CL
		+ 331;

	public const uint P_FE2CL_REP_PC_RECOVERY_RETURN_CURRENT_MISSION_MAP =
		0
		+ FE2CL
		+ 332;

	public const uint P_FE2CL_REP_PC_SPECIAL_STATE_SWITCH_FAIL =
		0
		+ FE2CL
		+ 333;

	public const uint P_FE2CL_REP_PC_TRACK_TRANSPORTATION =
		0
		+ FE2CL
		+ 334;

	public const uint P_FE2CL_REP_PC_APPEARANCE_CHANGE_SUCC =
		0
		+ FE2CL
		+ 335;

	public const uint P_FE2CL_REP_PC_APPEARANCE_CHANGE_FAIL =
		0
		+ FE2CL
		+ 336;

	public const uint P_FE2CL_REP_PC_SHAPE_CHANGE_FAIL =
		0
		+ FE2CL
		+ 337;

	public const uint P_FE2CL_REP_PC_BANK_OPEN_FAIL_RUNNING_EVENT =
		0
		+ FE2CL
		+ 338;

	public const uint P_FE2CL_REP_PC_BANK_OPEN_FAIL_ALREADY_OPEN =
		0
		+ FE2CL
		+ 339;

	public const uint P_FE2CL_REP_PC_ITEM_MOVE_FAIL =
		0
		+ FE2CL
		+ 340;

	/// <summary>
	/// At 341 this is the highest FE2CL number. Worked value: 0x31000000 + 341 gives 0x31000155,
	/// and masking with BITMASK_U_ID gives back 0x155.
	/// </summary>
	public const uint P_FE2CL_REP_PC_ITEM_DELETE_FAIL =
		0
		+ FE2CL
		+ 341;

	/// <summary>
	/// LS2CL numbering starts at 1.
	/// </summary>
	public const uint P_LS2CL_REP_LOGIN_SUCC						=
		0
		+ LS2CL
		+ 1;


	/// <summary>
	/// Worked value: LS2CL is 0x21000000, so this ID is 0x21000002.
	/// </summary>
	public const uint P_LS2CL_REP_LOGIN_FAIL = 0 + LS2CL + 2;
	public const uint P_LS2CL_REP_CHAR_INFO  = 0 + LS2CL + 3;

	/// <summary>
	/// Number 4 is not used under LS2CL; CHECK_CHAR_NAME_SUCC is 5.
	/// </summary>
	public const uint P_LS2CL_REP_CHECK_CHAR_NAME_SUCC				=
		0
		+ LS2CL
		+ 5;

	public const uint P_LS2CL_REP_CHECK_CHAR_NAME_FAIL = 0 + LS2CL + 6;
	public const uint P_LS2CL_REP_SAVE_CHAR_NAME_SUCC = 0 + LS2CL + 7;
	public const uint P_LS2CL_REP_SAVE_CHAR_NAME_FAIL = 0 + LS2CL + 8;
	public const uint P_LS2CL_REP_CHAR_CREATE_SUCC					=
		0
		+ LS2CL
		+ 9;


	public const uint P_LS2CL_REP_CHAR_CREATE_FAIL = 0 + LS2CL + 10;
	public const uint P_LS2CL_REP_CHAR_SELECT_SUCC = 0 + LS2CL + 11;
	public const uint P_LS2CL_REP_CHAR_SELECT_FAIL = 0 + LS2CL + 12;
	public const uint P_LS2CL_REP_CHAR_DELETE_SUCC = 0 + LS2CL + 13;
	public const uint P_LS2CL_REP_CHAR_DELETE_FAIL = 0 + LS2CL + 14;
	public const uint P_LS2CL_REP_SHARD_SELECT_SUCC = 0 + LS2CL + 15;
	public const uint P_LS2CL_REP_SHARD_SELECT_FAIL = 0 + LS2CL + 16;

	public const uint P_LS2CL_REP_VERSION_CHECK_SUCC = 0 + LS2CL + 17;
	public const uint P_LS2CL_REP_VERSION_CHECK_FAIL = 0 + LS2CL + 18;

	public const uint P_LS2CL_REP_CHECK_NAME_LIST_SUCC				=
		0
		+ LS2CL
		+ 19;

	public const uint P_LS2CL_REP_CHECK_NAME_LIST_FAIL				=
		0
		+ LS2CL
		+ 20;

	public const uint P_LS2CL_REP_PC_EXIT_DUPLICATE					=
		0
		+ LS2CL
		+ 21;

	public const uint P_LS2CL_REQ_LIVE_CHECK						=
		0
		+ LS2CL
		+ 22;

	public const uint P_LS2CL_REP_CHANGE_CHAR_NAME_SUCC				=
		0
		+ LS2CL
		+ 23;

	public const uint P_LS2CL_REP_CHANGE_CHAR_NAME_FAIL				=
		0
		+ LS2CL
		+ 24;

	/// <summary>
	/// This is the last LS2CL number, 25.
	/// </summary>
	public const uint P_LS2CL_REP_SHARD_LIST_INFO_SUCC              =
		0
		+ LS2CL
		+ 25;

	//-------------------------------------------------------------------
	// 워프 위치 플래그 (aWyvernLocationFlag) 관련
	//-------------------------------------------------------------------
	public const uint MAPNUM_BUFSIZ = 2;		// aWyvernLocationFlag 는 long 2개 (SizeConst = 2)

	// 공격 결과 iHitFlag 의 옵션 비트 (낮은 비트는 eHitFlag)
	public enum AttackResOpt : byte
	{
		/// <summary>
		/// The enum's underlying type is byte, so its values must stay at or below 0xFF. It has no
		/// [Flags] attribute, so a combined value such as BLOCK | DODGE (0x0C) prints as a number
		/// rather than as names, and each option is tested with &amp;.
		/// </summary>
		ATTACK_RESOPT_BLOCK = 0x04,
		ATTACK_RESOPT_DODGE = 0x08,
		ATTACK_RESOPT_PARRYING = 0x10,
		/// <summary>
		/// BOMBSTYLE uses bit 6 (0x40). The 0x20 bit has no name in this enum.
		/// </summary>
		ATTACK_RESOPT_BOMBSTYLE = 0x40,
	}

	// sP_FE2CL_REP_EP_RACE_START_FAIL.iErrorCode
	public enum EP_RESPONES_ERROE_CODE
	{
		/// <summary>
		/// This is the only named code, 1. A value of 0 is the enum's default and has no name here.
		/// </summary>
		EP_RESPONSE_RUN_ALREADY_RUNNING = 1,
	}

	// sP_CL2FE_REQ_PC_WARP_CHANNEL.iWarpType (0 is a plain channel warp)
	public enum CHANNELNUM_WARP_TYPE : byte
	{
		/// <summary>
		/// The underlying type is byte. 0, the plain channel warp, has no name, so a default value
		/// of this enum stands for that case.
		/// </summary>
		CHANNELNUM_WARP_INSTANCE_MAP = 1,
	}

	/// <summary>
	/// This is the only instance field. Constants and the static field take no room in an instance,
	/// so a csDefines value holds just this one byte, and being private it is not reachable from
	/// outside the struct.
	/// </summary>
	private byte reserved;

	/// <summary>
	/// This is static rather than const. It can be changed at run time and cannot appear in a const
	/// expression or a case label.
	/// </summary>
	public static uint SIZEOF_NANO_BANK_SLOT = 37;

}
