/*
 * An item location enum and a slot number, each marshaled as a 4-byte int, followed by an inline
 * sItemBase in the declared 24 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 24, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_GIVE_ITEM_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public eItemLocation eIL;
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
}
