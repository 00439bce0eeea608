/*
 * An int slot followed by an inline sItemBase; the declared Size of 20 leaves 16 bytes for the
 * item.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 20, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_DISASSEMBLE_ITEM_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNewItemSlot;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase sNewItem;
}
