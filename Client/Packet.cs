/*
 * Declares value types whose sequential, 4-byte-packed layouts with fixed total sizes mirror
 * binary message bodies for movement, stops, skill and rocket-style attacks, state changes,
 * street-stall trading results and a vehicle failure. They hold no methods, so field order, each
 * MarshalAs width and each Size value are the whole contract: marshalling between a buffer and one
 * of these structs uses the offsets those attributes produce. Several bodies embed other structs,
 * so their layout also depends on those types. Reordering, adding or retyping a field shifts every
 * later offset and breaks the match with the bytes being read or written.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// With Pack=4, no field is aligned beyond 4 bytes, which is how the stated size works out.
/// iCliTime takes 8 bytes, then three ints, three floats and iAngle reach offset 36. cKeyValue
/// takes one byte and is followed by three padding bytes. iSpeed sits at 40, iID at 44, and
/// iSvrTime fills 48–55, for a total of 56.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=56,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_MOVE
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iCliTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.R4)]
	public float fVX;
	[MarshalAs(UnmanagedType.R4)]
	public float fVY;
	[MarshalAs(UnmanagedType.R4)]
	public float fVZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	/// <summary>
	/// Although only one byte wide, this field is followed by three padding bytes, because the next
	/// int must start on a 4-byte boundary.
	/// </summary>
	[MarshalAs(UnmanagedType.U1)]
	public System.Byte cKeyValue;
	[MarshalAs(UnmanagedType.I4)]
	public int iSpeed;
	[MarshalAs(UnmanagedType.I4)]
	public int iID;
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iSvrTime;
}
/// <summary>
/// Offsets are iCliTime 0, six ints 8–31, three floats 32–43, bDown 44, iPlatformID 48, iAngle 52,
/// cKeyValue 56 plus three padding bytes, iSpeed 60, iPC_ID 64 and iSvrTime 68–75, matching
/// Size=76.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=76,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_MOVEPLATFORM
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iCliTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcX;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcY;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.R4)]
	public float fVX;
	[MarshalAs(UnmanagedType.R4)]
	public float fVY;
	[MarshalAs(UnmanagedType.R4)]
	public float fVZ;
	/// <summary>
	/// bDown is marshalled as a 4-byte int, not a one-byte bool, so it fills a full slot, and every
	/// later offset depends on that width.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int bDown;
	[MarshalAs(UnmanagedType.U4)]
	public System.UInt32 iPlatformID;
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	[MarshalAs(UnmanagedType.U1)]
	public System.Byte cKeyValue;
	[MarshalAs(UnmanagedType.I4)]
	public int iSpeed;
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iSvrTime;
}
/// <summary>
/// Matches the platform layout up to offset 44, but the single iT_ID replaces both bDown and
/// iPlatformID, so each later field moves back 4 bytes: iAngle 48, cKeyValue 52, iSpeed 56, iPC_ID
/// 60 and iSvrTime 64–71, giving 72.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=72,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_MOVETRANSPORTATION
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iCliTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcX;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcY;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.R4)]
	public float fVX;
	[MarshalAs(UnmanagedType.R4)]
	public float fVY;
	[MarshalAs(UnmanagedType.R4)]
	public float fVZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iT_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	[MarshalAs(UnmanagedType.U1)]
	public System.Byte cKeyValue;
	[MarshalAs(UnmanagedType.I4)]
	public int iSpeed;
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iSvrTime;
}
/// <summary>
/// The body is only the embedded struct. Size=316 is the minimum the marshaller reserves, and the
/// embedded type's own layout decides how those bytes are split.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=316,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_NEW
{
	[MarshalAs(UnmanagedType.Struct)]
	public sPCAppearanceData PCAppearanceData;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=32,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_QUICK_SLOT_INFO
{
	/// <summary>
	/// ByValArray with SizeConst=8 stores eight elements inline rather than as a pointer, and
	/// unmarshalling produces an eight-element array. Size=32 covers all eight entries together.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=8)]
	public sQuickSlot[] aQuickSlot;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=36,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_REGEN
{
	[MarshalAs(UnmanagedType.Struct)]
	public sPCRegenDataForOtherPC PCRegenDataForOtherPC;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=8,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_RIDING
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	/// <summary>
	/// The enum is marshalled as a 4-byte signed int, so its values must fit that range, and the
	/// struct totals 8 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eRideType eRT;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=48,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_ROCKET_STYLE_FIRE
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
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
	/// <summary>
	/// The seven ints before this field fill offsets 0–27, and this one-byte id sits at 28. The
	/// remaining bytes up to Size=48 hold alignment padding, the embedded Bullet and the 4-byte
	/// bNanoDeactive.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public System.SByte iBulletID;
	[MarshalAs(UnmanagedType.Struct)]
	public sPCBullet Bullet;
	[MarshalAs(UnmanagedType.I4)]
	public int bNanoDeactive;
}
/// <summary>
/// Carries no coordinates. iPC_ID is at 0 and iBulletID at 4, then Bullet and iTargetCnt fit within
/// the 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=24,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_ROCKET_STYLE_HIT
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I1)]
	public System.SByte iBulletID;
	[MarshalAs(UnmanagedType.Struct)]
	public sPCBullet Bullet;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetCnt;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=8,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_ROCKET_STYLE_READY
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillID;
}
/// <summary>
/// Offsets are iCliTime 0, position ints 8–19, velocity floats 20–31, iRopeID 32, iAngle 36,
/// cKeyValue 40 with three padding bytes, iSpeed 44, iPC_ID 48 and iSvrTime 52–59, giving Size=60.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=60,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_ROPE
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iCliTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.R4)]
	public float fVX;
	[MarshalAs(UnmanagedType.R4)]
	public float fVY;
	[MarshalAs(UnmanagedType.R4)]
	public float fVZ;
	[MarshalAs(UnmanagedType.U4)]
	public System.UInt32 iRopeID;
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	[MarshalAs(UnmanagedType.U1)]
	public System.Byte cKeyValue;
	[MarshalAs(UnmanagedType.I4)]
	public int iSpeed;
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iSvrTime;
}
/// <summary>
/// Fifteen 4-byte fields with no narrow members leave no padding, so the size is exactly 15 × 4 =
/// 60.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=60,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_SKILL_USE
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
	/// <summary>
	/// Marshalled as I4, so the enum occupies 4 bytes like the neighbouring ints.
	/// </summary>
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
/// Field order differs from the other movement bodies: angle and speed come before cKeyValue,
/// iSvrTime sits in the middle, and velocity comes last. Code reading these fields cannot assume
/// the offsets of the move or rope structs. Offsets are iCliTime 0, iX/iY/iZ 8–19, iAngle 20,
/// iSpeed 24, cKeyValue 28 plus padding, iPC_ID 32, iSvrTime 36–43, floats 44–55 and iSlopeID 56,
/// for 60 in total.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=60,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_SLOPE
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iCliTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	[MarshalAs(UnmanagedType.I4)]
	public int iSpeed;
	[MarshalAs(UnmanagedType.U1)]
	public System.Byte cKeyValue;
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	/// <summary>
	/// Under Pack=4 this 8-byte field starts at offset 36, which is not 8-aligned. A pack of 8
	/// would push it to 40, move iSlopeID to 60, and grow the struct to 64 bytes, no longer
	/// matching Size=60.
	/// </summary>
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iSvrTime;
	[MarshalAs(UnmanagedType.R4)]
	public float fVX;
	[MarshalAs(UnmanagedType.R4)]
	public float fVY;
	[MarshalAs(UnmanagedType.R4)]
	public float fVZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iSlopeID;
}
/// <summary>
/// Two one-byte fields sit at offsets 4 and 5 after the int, followed by two padding bytes to reach
/// Size=8.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=8,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_SPECIAL_STATE_CHANGE
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I1)]
	public System.SByte iReqSpecialStateFlag;
	[MarshalAs(UnmanagedType.I1)]
	public System.SByte iSpecialState;
}
/// <summary>
/// The single byte at offset 4 is followed by three padding bytes to reach the 8-byte size.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=8,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STATE_CHANGE
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I1)]
	public System.SByte iState;
}
/// <summary>
/// iCliTime is at 0, position at 8–19, iID at 20 and iSvrTime at 24–31. No padding is needed, so
/// the size is exactly 32.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=32,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STOP
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iCliTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iID;
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iSvrTime;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
/// <summary>
/// Size=1 holds just this signed byte. No wider field is present to force rounding up to 4.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=1,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC
{
	[MarshalAs(UnmanagedType.I1)]
	public System.SByte iPCCharState;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
/// <summary>
/// The three ints fill 0–11 and iItemListNum takes the last 4 bytes, so Size=32 leaves up to 16
/// bytes for the embedded PC_Item. The seller body below has the same shape, with fields named for
/// the stall side.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=32,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER
{
	[MarshalAs(UnmanagedType.I4)]
	public int iStreetStallPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_Candy;
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ItemInvenSlotNum;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase PC_Item;
	[MarshalAs(UnmanagedType.I4)]
	public int iItemListNum;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=32,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER
{
	[MarshalAs(UnmanagedType.I4)]
	public int iBuyerPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iStreetStallPC_Candy;
	[MarshalAs(UnmanagedType.I4)]
	public int iStreetStallPC_ItemInvenSlotNum;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase StreetStallPC_Item;
	[MarshalAs(UnmanagedType.I4)]
	public int iItemListNum;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=8,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST
{
	[MarshalAs(UnmanagedType.I4)]
	public int iStreetStallPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iItemListCount;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_READY_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
/// <summary>
/// Two ints and a float fill 0–11, iPCCharState takes offset 12, and three padding bytes bring the
/// total to 16.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=16,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_READY_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iStreetStallItemInvenSlotNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iItemListCountMax;
	[MarshalAs(UnmanagedType.R4)]
	public float fTaxPercentage;
	[MarshalAs(UnmanagedType.I1)]
	public System.SByte iPCCharState;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
/// <summary>
/// Two ints take 0–7 and iPrice takes the final 4 bytes, leaving up to 16 bytes within Size=28 for
/// the embedded Item. That is the same room the buy and sale-start bodies give their items.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=28,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iItemListNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iItemInvenSlotNum;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
	[MarshalAs(UnmanagedType.I4)]
	public int iPrice;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=24,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iStreetStallItemInvenSlotNum;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase OpenItem;
	/// <summary>
	/// The cancel and ready replies carry iPCCharState as a one-byte SByte, but this one marshals
	/// eCharState as a 4-byte int. With the 4-byte slot number before OpenItem, the 24-byte size
	/// leaves up to 16 bytes for the item.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eCharState ePCCharState;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iItemListNum;
}
/// <summary>
/// Four 4-byte ints leave no gaps, so Size=16 equals their sum.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=16,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_SUDDEN_DEAD
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iSuddenDeadReason;
	[MarshalAs(UnmanagedType.I4)]
	public int iDamage;
	[MarshalAs(UnmanagedType.I4)]
	public int iHP;
}
/// <summary>
/// Like the other FAIL bodies here, this is one 4-byte int with Size=4.
/// </summary>
[StructLayout(LayoutKind.Sequential,Pack=4,Size=4,CharSet=CharSet.Unicode)]
public struct sP_FE2CL_PC_VEHICLE_OFF_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
