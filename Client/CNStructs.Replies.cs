/*
 * Declares fixed-layout value types for reply messages (email, respawn, quick slots, transport
 * locations, riding, skills, tasks, periodic status and trading) for conversion between raw byte
 * buffers and managed values by the interop marshaller. Each struct lays its fields out in
 * declaration order with at most 4-byte alignment and states its total byte length through Size.
 * Fixed-length arrays and strings are marshalled inline as ByValArray or ByValTStr. The structs
 * hold no behaviour or shared state, so any code that reads or writes them must keep field order,
 * widths and Size unchanged.
 */
using System.Runtime.InteropServices;

/// <summary>
/// With Pack = 4 the 8-byte index sits at offset 0 and the 4-byte error code at offset 8, giving
/// the declared 12 bytes; the same layout repeats in the other long-plus-int replies below.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

/// <summary>
/// Only the 8-byte index is carried, which fills the declared Size of 8 exactly.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
}

/// <summary>
/// Layout is 8 bytes of index followed by three 4-byte ints at offsets 8, 12 and 16, totalling the
/// declared 20 bytes; removing or reordering a field would shift every later offset.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 20)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iEmailItemSlot;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iEmailItemSlot;
}

/// <summary>
/// The 1-byte page number is followed by 3 padding bytes, because Pack = 4 aligns the int to offset
/// 4, so the error code ends at byte 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL
{
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iPageNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

/// <summary>
/// The page number is a single signed byte, so values above 127 cannot be represented; the entries
/// follow it inline, and Size = 1024 fixes the marshalled length of the whole reply.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1024)]
public struct sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC
{
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iPageNum;
	/// <summary>
	/// New instances start with a null array; it must be allocated with exactly 5 elements before
	/// the struct is marshalled to unmanaged memory, since the inline block has room for exactly 5
	/// entries.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public sEmailInfo[] aEmailInfo;
}

/// <summary>
/// The nested regen data is marshalled inline as a struct, followed by two 4-byte ints; the flag
/// field is an int rather than a bool so it always occupies four bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 48)]
public struct sP_FE2CL_REP_PC_REGEN_SUCC
{
	[MarshalAs(UnmanagedType.Struct)]
	public sPCRegenData PCRegenData;
	[MarshalAs(UnmanagedType.I4)]
	public int bMoveLocation;
	[MarshalAs(UnmanagedType.I4)]
	public int iFusionMatter;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_REGIST_QUICK_SLOT_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

/// <summary>
/// The two shorts pack into one 4-byte unit after the slot number: 4 + 2 + 2 = 8 bytes, matching
/// Size.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_REGIST_QUICK_SLOT_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum;
	[MarshalAs(UnmanagedType.I2)]
	public short iItemType;
	[MarshalAs(UnmanagedType.I2)]
	public short iItemID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_FAIL
{
	/// <summary>
	/// Forcing I4 makes the enum occupy exactly four bytes on the wire whatever its declared
	/// underlying type.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eTransportationType eTT;
	[MarshalAs(UnmanagedType.I4)]
	public int iLocationID;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

/// <summary>
/// Three 4-byte ints take offsets 0 to 11, and because Pack = 4 caps alignment the two longs start
/// at offset 12 rather than 16, giving 12 + 16 = 28 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 28)]
public struct sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public eTransportationType eTT;
	[MarshalAs(UnmanagedType.I4)]
	public int iLocationID;
	[MarshalAs(UnmanagedType.I4)]
	public int iWarpLocationFlag;
	/// <summary>
	/// Must hold exactly 2 longs when marshalled out; a different length does not fit the 16 inline
	/// bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public long[] aWyvernLocationFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_RIDING_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_RIDING_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public eRideType eRT;
}

/// <summary>
/// The single-byte bullet id after seven ints is followed by padding before the nested bullet
/// struct; the trailing two ints and two shorts after the bullet take 12 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 56)]
public struct sP_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillID;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iToX;
	[MarshalAs(UnmanagedType.I4)]
	public int iToY;
	[MarshalAs(UnmanagedType.I4)]
	public int iToZ;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iBulletID;
	[MarshalAs(UnmanagedType.Struct)]
	public sPCBullet Bullet;
	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryW;
	[MarshalAs(UnmanagedType.I4)]
	public int bNanoDeactive;
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoID;
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoStamina;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_SEND_EMAIL_FAIL
{
	[MarshalAs(UnmanagedType.I8)]
	public long iTo_PCUID;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

/// <summary>
/// The recipient id is 8 bytes and the candy amount 4, after which the four item entries are stored
/// inline up to the declared 92 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 92)]
public struct sP_FE2CL_REP_PC_SEND_EMAIL_SUCC
{
	[MarshalAs(UnmanagedType.I8)]
	public long iTo_PCUID;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy;
	/// <summary>
	/// Allocate exactly 4 elements before marshalling; the array is not length-prefixed, so unused
	/// slots still occupy space.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public sEmailItemInfoFromCL[] aItem;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_SET_CURRENT_MISSION_ID
{
	[MarshalAs(UnmanagedType.I4)]
	public int iCurrentMissionID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_SKILL_ADD_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 28)]
public struct sP_FE2CL_REP_PC_SKILL_ADD_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillSlotNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillID;
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillItemInvenSlotNum;
	/// <summary>
	/// The skill item is embedded by value rather than referenced, so its bytes follow the three
	/// ints directly.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase SkillItem;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_SKILL_DEL_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_SKILL_DEL_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillSlotNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_SKILL_USE_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

/// <summary>
/// Fifteen 4-byte fields with no padding give 15 × 4 = 60 bytes, the declared Size; the skill type
/// enum is forced to four bytes like the ints around it.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 60)]
public struct sP_FE2CL_REP_PC_SKILL_USE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillSlotNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillID;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	[MarshalAs(UnmanagedType.I4)]
	public int iBlockMove;
	[MarshalAs(UnmanagedType.I4)]
	public eSkillType eST;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetID;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetType;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetLocationX;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetLocationY;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetLocationZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetCnt;
}

/// <summary>
/// An int and two single bytes use 6 bytes, and Size = 8 pads the struct to a 4-byte multiple.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_SPECIAL_STATE_SWITCH_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iReqSpecialStateFlag;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iSpecialState;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_TASK_CONTINUE_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_TASK_CONTINUE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iTaskNum;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_TASK_END_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iTaskNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_TASK_END_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iTaskNum;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_TASK_START_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iTaskNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_TASK_START_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iTaskNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iRemainTime;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_TASK_STOP_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_TASK_STOP_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iTaskNum;
}

/// <summary>
/// Fixed-size periodic status: an HP value, exactly 3 inline nano entries, then two ints; the array
/// must be allocated with 3 elements before marshalling.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sP_FE2CL_REP_PC_TICK
{
	[MarshalAs(UnmanagedType.I4)]
	public int iHP;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public sNano[] aNano;
	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryN;
	[MarshalAs(UnmanagedType.I4)]
	public int bResetMissionFlag;
}

/// <summary>
/// The trade replies share a leading triple of request, from and to ids at offsets 0, 4 and 8, so a
/// fourth int such as an error code or candy amount lands at offset 12 for a 16-byte total.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy;
}

/// <summary>
/// Confirm, abort and cancel use an identical 12-byte layout and differ only by type, so the type
/// itself tells the receiver which event occurred.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_TRADE_CONFIRM
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_TRADE_CONFIRM_ABORT
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_PC_TRADE_CONFIRM_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

/// <summary>
/// Two inline arrays of 12 trade entries surround the candy amount; both must be allocated with
/// exactly 12 elements, and the order Item, iCandy, ItemStay fixes their offsets within the 400
/// bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 400)]
public struct sP_FE2CL_REP_PC_TRADE_CONFIRM_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public sItemTrade[] Item;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public sItemTrade[] ItemStay;
}

/// <summary>
/// Three ids take 12 bytes, the chat text 256 bytes and the emote code 4 bytes: 12 + 256 + 4 = 272,
/// the declared Size.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 272)]
public struct sP_FE2CL_REP_PC_TRADE_EMOTES_CHAT
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To;
	/// <summary>
	/// With the Unicode CharSet, SizeConst counts characters, so the inline buffer is 128 two-byte
	/// characters; the last one is the terminating null, leaving at most 127 characters of text.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string szFreeChat;
	[MarshalAs(UnmanagedType.I4)]
	public int iEmoteCode;
}
