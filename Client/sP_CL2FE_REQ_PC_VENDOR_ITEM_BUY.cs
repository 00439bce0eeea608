using System;
using System.Runtime.InteropServices;

/// <summary>
/// NPC and vendor at 0 and 4, the list row at 8 padded to 12, the 16-byte item at 12, the slot at 28: 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iVendorID;
	[MarshalAs(UnmanagedType.I1)]
	public SByte iListID;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
	[MarshalAs(UnmanagedType.I4)]
	public int iInvenSlotNum;
}
