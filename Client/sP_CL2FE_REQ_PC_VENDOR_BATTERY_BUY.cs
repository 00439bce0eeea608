using System;
using System.Runtime.InteropServices;

/// <summary>
/// The buy request without the inventory slot: 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 28)]
public struct sP_CL2FE_REQ_PC_VENDOR_BATTERY_BUY
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iVendorID;
	[MarshalAs(UnmanagedType.I1)]
	public SByte iListID;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
}
