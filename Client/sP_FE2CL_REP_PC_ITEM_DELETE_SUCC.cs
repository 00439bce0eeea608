/*
 * Eight-byte layout of an item location enum, marshaled as a 4-byte int, followed by a slot
 * number.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ITEM_DELETE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public eItemLocation eIL;
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum;
}
