/*
 * A fixed 32-byte request body, laid out field by field in declaration order, so the same item
 * record fits both requests.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Same layout as the buy request: 4 + 4 + 4 + 16 + 4 = 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sP_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iVendorID;
	/// <summary>
	/// A single signed byte. Pack = 4 puts the next struct at offset 12, leaving three bytes of
	/// padding.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public SByte iListID;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
	[MarshalAs(UnmanagedType.I4)]
	public int iInvenSlotNum;
}
