/*
 * Same 8-byte layout as the vendor start request: NPC id at 0, vendor id at 4.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iVendorID;
}
