/*
 * Declares fixed binary layouts for server-to-client messages, which are copied between raw bytes
 * and managed fields through interop marshaling. Every struct uses sequential layout with Pack=4,
 * so no field is aligned past 4 bytes and 8-byte fields can start at any multiple of 4. Each
 * declared Size matches the sum of its fields plus padding under that rule. Reordering a field,
 * changing its type width or editing a MarshalAs type shifts every later offset and breaks
 * agreement with the peer's byte layout.
 */
using System.Runtime.InteropServices;
using System.Security.Principal;
/// <summary>
/// Layout trace: iNPC_ID sits at 0–3 and iSkillID at 4–5, then 2 padding bytes so iValue1 starts at
/// 8. iValue2 is at 12, iValue3 at 16, eST at 20 and iTargetCnt at 24, giving the declared 28
/// bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=28)]
public struct sP_FE2CL_NPC_SKILL_HIT
{
  [MarshalAs(UnmanagedType.I4)]
  public int iNPC_ID;
  [MarshalAs(UnmanagedType.I2)]
  public short iSkillID;
  [MarshalAs(UnmanagedType.I4)]
  public int iValue1;
  [MarshalAs(UnmanagedType.I4)]
  public int iValue2;
  [MarshalAs(UnmanagedType.I4)]
  public int iValue3;
  /// <summary>
  /// The enum is marshaled as a 4-byte integer, so its underlying values must fit in an int.
  /// </summary>
  [MarshalAs(UnmanagedType.I4)]
  public eSkillType eST;
  [MarshalAs(UnmanagedType.I4)]
  public int iTargetCnt;
}
/// <summary>
/// Same prefix as the hit message without eST and iTargetCnt: 4 + 2 + 2 padding + 3×4 = 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=20)]
public struct sP_FE2CL_NPC_SKILL_READY
{
  [MarshalAs(UnmanagedType.I4)]
  public int iNPC_ID;
  [MarshalAs(UnmanagedType.I2)]
  public short iSkillID;
  [MarshalAs(UnmanagedType.I4)]
  public int iValue1;
  [MarshalAs(UnmanagedType.I4)]
  public int iValue2;
  [MarshalAs(UnmanagedType.I4)]
  public int iValue3;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=4)]
public struct sP_FE2CL_PC_AROUND
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPCCnt;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_ATTACK_CHARs
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I4)]
  public int iTargetCnt;
}
/// <summary>
/// Has the same 8-byte shape as the attack broadcast, with iBatteryW in place of the attacker's ID
/// in the first slot.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_ATTACK_CHARs_SUCC
{
  [MarshalAs(UnmanagedType.I4)]
  public int iBatteryW;
  [MarshalAs(UnmanagedType.I4)]
  public int iTargetCnt;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_ATTACK_NPCs
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I4)]
  public int iNPCCnt;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_ATTACK_NPCs_SUCC
{
  [MarshalAs(UnmanagedType.I4)]
  public int iBatteryW;
  [MarshalAs(UnmanagedType.I4)]
  public int iNPCCnt;
}
/// <summary>
/// Layout trace: iCliTime at 0–7, six ints at 8–31, three floats at 32–43, bDown at 44, iBeltID at
/// 48 and iAngle at 52. cKeyValue sits at 56 with 3 padding bytes, then iSpeed at 60, iPC_ID at 64
/// and iSvrTime at 68–75, for 76 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=76)]
public struct sP_FE2CL_PC_BELT
{
  [MarshalAs(UnmanagedType.U8)]
  public ulong iCliTime;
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
  /// Stored as a 4-byte int rather than bool, so it keeps a fixed 4-byte slot in the layout.
  /// </summary>
  [MarshalAs(UnmanagedType.I4)]
  public int bDown;
  [MarshalAs(UnmanagedType.U4)]
  public uint iBeltID;
  [MarshalAs(UnmanagedType.I4)]
  public int iAngle;
  [MarshalAs(UnmanagedType.U1)]
  public byte cKeyValue;
  [MarshalAs(UnmanagedType.I4)]
  public int iSpeed;
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  /// <summary>
  /// Starts at offset 68, which is 4-aligned but not 8-aligned. Pack=4 allows this, and it lets the
  /// struct end at 76 instead of 80.
  /// </summary>
  [MarshalAs(UnmanagedType.U8)]
  public ulong iSvrTime;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=20)]
public struct sP_FE2CL_PC_BROOMSTICK_MOVE
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I4)]
  public int iToX;
  [MarshalAs(UnmanagedType.I4)]
  public int iToY;
  [MarshalAs(UnmanagedType.I4)]
  public int iToZ;
  [MarshalAs(UnmanagedType.I4)]
  public int iSpeed;
}
/// <summary>
/// Differs from the cash-buff message only by the extra eTBT field. The two declared sizes, 44 and
/// 40, differ by exactly that field's 4 bytes, so sTimeBuff occupies the same span in both.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=44)]
public struct sP_FE2CL_PC_BUFF_UPDATE
{
  [MarshalAs(UnmanagedType.I4)]
  public eCharStatusTimeBuffID eCSTB;
  [MarshalAs(UnmanagedType.I4)]
  public eTimeBuffUpdate eTBU;
  [MarshalAs(UnmanagedType.I4)]
  public eTimeBuffType eTBT;
  [MarshalAs(UnmanagedType.Struct)]
  public sTimeBuff TimeBuff;
  [MarshalAs(UnmanagedType.I4)]
  public int iConditionBitFlag;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=40)]
public struct sP_FE2CL_PC_CASH_BUFF_UPDATE
{
  [MarshalAs(UnmanagedType.I4)]
  public eCharStatusTimeBuffID eCSTB;
  [MarshalAs(UnmanagedType.I4)]
  public eTimeBuffUpdate eTBU;
  [MarshalAs(UnmanagedType.Struct)]
  public sTimeBuff TimeBuff;
  [MarshalAs(UnmanagedType.I4)]
  public int iConditionBitFlag;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=4)]
public struct sP_FE2CL_PC_DELETE_TIME_LIMIT_ITEM
{
  [MarshalAs(UnmanagedType.I4)]
  public int iItemListCount;
}
/// <summary>
/// Two 4-byte ints precede EquipSlotItem within 24 bytes, which leaves 16 bytes for sItemBase. The
/// item-move message, which holds two sItemBase values, is consistent with that: 4 × 4 + 2 × 16 =
/// 48.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=24)]
public struct sP_FE2CL_PC_EQUIP_CHANGE
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I4)]
  public int iEquipSlotNum;
  [MarshalAs(UnmanagedType.Struct)]
  public sItemBase EquipSlotItem;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=20)]
public struct sP_FE2CL_PC_EVENT
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I4)]
  public int iEventID;
  [MarshalAs(UnmanagedType.I4)]
  public int iEventValue1;
  [MarshalAs(UnmanagedType.I4)]
  public int iEventValue2;
  [MarshalAs(UnmanagedType.I4)]
  public int iEventValue3;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_EXIT
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID;
  [MarshalAs(UnmanagedType.I4)]
  public int iExitType;
}
/// <summary>
/// The four ints fill 0–15 and iBulletID sits at 16. Bullet and bNanoDeactive follow at the next
/// offsets that their alignment allows, within the declared 36 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=36)]
public struct sP_FE2CL_PC_GRENADE_STYLE_FIRE
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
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
  public int bNanoDeactive;
}
/// <summary>
/// Shares the iBulletID-then-Bullet sequence with the fire message, but here iBulletID sits at
/// offset 4 right after iPC_ID.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=24)]
public struct sP_FE2CL_PC_GRENADE_STYLE_HIT
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I1)]
  public sbyte iBulletID;
  [MarshalAs(UnmanagedType.Struct)]
  public sPCBullet Bullet;
  [MarshalAs(UnmanagedType.I4)]
  public int iTargetCnt;
}
/// <summary>
/// iSkillID is a 4-byte int here, unlike the 2-byte short used in the NPC skill messages, so the
/// two cannot share a layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_GRENADE_STYLE_READY
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I4)]
  public int iSkillID;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=4)]
public struct sP_FE2CL_PC_GROUP_INVITE
{
  [MarshalAs(UnmanagedType.I4)]
  public int iHostID;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=4)]
public struct sP_FE2CL_PC_GROUP_INVITE_FAIL
{
  [MarshalAs(UnmanagedType.I4)]
  public int iErrorCode;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=4)]
public struct sP_FE2CL_PC_GROUP_INVITE_REFUSE
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID_To;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=12)]
public struct sP_FE2CL_PC_GROUP_JOIN
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID_NewMember;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberPCCnt;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberNPCCnt;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_GROUP_JOIN_FAIL
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID;
  [MarshalAs(UnmanagedType.I4)]
  public int iErrorCode;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=12)]
public struct sP_FE2CL_PC_GROUP_JOIN_SUCC
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID_NewMember;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberPCCnt;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberNPCCnt;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=12)]
public struct sP_FE2CL_PC_GROUP_LEAVE
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID_LeaveMember;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberPCCnt;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberNPCCnt;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_GROUP_LEAVE_FAIL
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID;
  [MarshalAs(UnmanagedType.I4)]
  public int iErrorCode;
}
/// <summary>
/// Has no public fields. The single private byte gives the struct the declared marshaled size of 1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=1)]
public struct sP_FE2CL_PC_GROUP_LEAVE_SUCC  { private byte ado; }
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=12)]
public struct sP_FE2CL_PC_GROUP_MEMBER_INFO
{
  [MarshalAs(UnmanagedType.I4)]
  public int iID;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberPCCnt;
  [MarshalAs(UnmanagedType.I4)]
  public int iMemberNPCCnt;
}
/// <summary>
/// iType takes 1 byte at offset 0, then 3 padding bytes put iErrorCode at 4, for 8 bytes in total.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=8)]
public struct sP_FE2CL_PC_INVEN_FULL_MSG
{
  [MarshalAs(UnmanagedType.I1)]
  public sbyte iType;
  [MarshalAs(UnmanagedType.I4)]
  public int iErrorCode;
}
/// <summary>
/// Describes a move as two location, slot and item triples. The source triple is followed by the
/// destination triple, and each triple is 24 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=48)]
public struct sP_FE2CL_PC_ITEM_MOVE_SUCC
{
  [MarshalAs(UnmanagedType.I4)]
  public eItemLocation eFrom;
  [MarshalAs(UnmanagedType.I4)]
  public int iFromSlotNum;
  [MarshalAs(UnmanagedType.Struct)]
  public sItemBase FromSlotItem;
  [MarshalAs(UnmanagedType.I4)]
  public eItemLocation eTo;
  [MarshalAs(UnmanagedType.I4)]
  public int iToSlotNum;
  [MarshalAs(UnmanagedType.Struct)]
  public sItemBase ToSlotItem;
}
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=16)]
public struct sP_FE2CL_PC_ITEM_USE
{
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.I2)]
  public short iSkillID;
  [MarshalAs(UnmanagedType.I4)]
  public eSkillType eST;
  [MarshalAs(UnmanagedType.I4)]
  public int iTargetCnt;
}
/// <summary>
/// Layout trace: iCliTime at 0–7, then iX through iAngle as seven ints at 8–35. cKeyValue sits at
/// 36 with 3 padding bytes, then iSpeed at 40, iID at 44 and iSvrTime at 48–55, for 56 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=56)]
public struct sP_FE2CL_PC_JUMP
{
  [MarshalAs(UnmanagedType.U8)]
  public ulong iCliTime;
  [MarshalAs(UnmanagedType.I4)]
  public int iX;
  [MarshalAs(UnmanagedType.I4)]
  public int iY;
  [MarshalAs(UnmanagedType.I4)]
  public int iZ;
  [MarshalAs(UnmanagedType.I4)]
  public int iVX;
  [MarshalAs(UnmanagedType.I4)]
  public int iVY;
  [MarshalAs(UnmanagedType.I4)]
  public int iVZ;
  [MarshalAs(UnmanagedType.I4)]
  public int iAngle;
  [MarshalAs(UnmanagedType.U1)]
  public byte cKeyValue;
  [MarshalAs(UnmanagedType.I4)]
  public int iSpeed;
  [MarshalAs(UnmanagedType.I4)]
  public int iID;
  [MarshalAs(UnmanagedType.U8)]
  public ulong iSvrTime;
}
/// <summary>
/// Same as the jump layout without iSpeed: cKeyValue at 36 with padding, iPC_ID at 40, iSvrTime at
/// 44–51, for 52 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=52)]
public struct sP_FE2CL_PC_JUMPPAD
{
  [MarshalAs(UnmanagedType.U8)]
  public ulong iCliTime;
  [MarshalAs(UnmanagedType.I4)]
  public int iX;
  [MarshalAs(UnmanagedType.I4)]
  public int iY;
  [MarshalAs(UnmanagedType.I4)]
  public int iZ;
  [MarshalAs(UnmanagedType.I4)]
  public int iVX;
  [MarshalAs(UnmanagedType.I4)]
  public int iVY;
  [MarshalAs(UnmanagedType.I4)]
  public int iVZ;
  [MarshalAs(UnmanagedType.I4)]
  public int iAngle;
  [MarshalAs(UnmanagedType.U1)]
  public byte cKeyValue;
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.U8)]
  public ulong iSvrTime;
}
/// <summary>
/// Same as the jump layout without cKeyValue: iAngle at 32, iSpeed at 36, iPC_ID at 40, iSvrTime at
/// 44–51. This matches the jump-pad message's 52 bytes with a different field mix.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=52)]
public struct sP_FE2CL_PC_LAUNCHER
{
  [MarshalAs(UnmanagedType.U8)]
  public ulong iCliTime;
  [MarshalAs(UnmanagedType.I4)]
  public int iX;
  [MarshalAs(UnmanagedType.I4)]
  public int iY;
  [MarshalAs(UnmanagedType.I4)]
  public int iZ;
  [MarshalAs(UnmanagedType.I4)]
  public int iVX;
  [MarshalAs(UnmanagedType.I4)]
  public int iVY;
  [MarshalAs(UnmanagedType.I4)]
  public int iVZ;
  [MarshalAs(UnmanagedType.I4)]
  public int iAngle;
  [MarshalAs(UnmanagedType.I4)]
  public int iSpeed;
  [MarshalAs(UnmanagedType.I4)]
  public int iPC_ID;
  [MarshalAs(UnmanagedType.U8)]
  public ulong iSvrTime;
}
/// <summary>
/// iType occupies offset 0 and 1 padding byte aligns the string to 2. The 512 UTF-16 characters
/// take 1024 bytes, giving 2 + 1024 = 1026.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode, Size=1026)]
public struct sP_FE2CL_PC_MOTD_LOGIN
{
  [MarshalAs(UnmanagedType.I1)]
  public sbyte iType;
  /// <summary>
  /// ByValTStr embeds a fixed 512-character buffer rather than a pointer. When the struct is
  /// marshaled to native memory, one character is reserved for the terminating null, so a longer
  /// string is cut to 511 characters. When read back, the text stops at the first null.
  /// </summary>
  [MarshalAs(UnmanagedType.ByValTStr, SizeConst=512)]
  public string szSystemMsg;
}
