using System;
using System.Runtime.InteropServices;

/// <summary>
/// Nano and skill at 0 and 2, fusion matter at 4, then one inventory slot and one 16-byte item per tuning material
/// (csDefines.SIZEOF_NANO_TUNE_NEED_ITEM_SLOT): 8 + 40 + 160 = 208.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 208)]
public struct sP_FE2CL_REP_NANO_TUNE_SUCC
{
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoID;
	[MarshalAs(UnmanagedType.I2)]
	public short iSkillID;
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_FusionMatter;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public int[] aiItemSlotNum;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public sItemBase[] aItem;
}
