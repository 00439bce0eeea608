/*
 * An int slot, an inline sItemBase and then five ints; under the declared Size of 40, the item
 * spans bytes 4 to 19 and the five ints start at offset 20.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 40, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ITEM_COMBINATION_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNewItemSlot;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase sNewItem;
	[MarshalAs(UnmanagedType.I4)]
	public int iStatItemSlot;
	[MarshalAs(UnmanagedType.I4)]
	public int iCashItemSlot1;
	[MarshalAs(UnmanagedType.I4)]
	public int iCashItemSlot2;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy;
	[MarshalAs(UnmanagedType.I4)]
	public int iSuccessFlag;
}
