/*
 * Twenty-byte layout of five consecutive ints, with the error code at offset 0 and four slot
 * numbers at offsets 4 through 16.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 20, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ITEM_COMBINATION_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
	[MarshalAs(UnmanagedType.I4)]
	public int iCostumeItemSlot;
	[MarshalAs(UnmanagedType.I4)]
	public int iStatItemSlot;
	[MarshalAs(UnmanagedType.I4)]
	public int iCashItemSlot1;
	[MarshalAs(UnmanagedType.I4)]
	public int iCashItemSlot2;
}
