/*
 * Sequential 40-byte layout of three ints, an inline sItemBase, a short skill ID, a skill type
 * enum marshaled as a 4-byte int, and a target count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 40, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ITEM_USE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public eItemLocation eIL;
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase RemainItem;
	[MarshalAs(UnmanagedType.I2)]
	public short iSkillID;
	[MarshalAs(UnmanagedType.I4)]
	public eSkillType eST;
	[MarshalAs(UnmanagedType.I4)]
	public int iTargetCnt;
}
