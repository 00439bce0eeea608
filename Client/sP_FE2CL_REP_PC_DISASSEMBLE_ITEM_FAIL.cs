/*
 * Eight-byte layout of two ints, with the error code first and the item slot second.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
	[MarshalAs(UnmanagedType.I4)]
	public int iItemSlot;
}
