/*
 * The int id sits at 0 and the 8-byte PCUID at 4. Pack = 4 keeps the long from moving to 8, giving
 * 12 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_CL2FE_REQ_REQUEST_MAKE_BUDDY
{
	[MarshalAs(UnmanagedType.I4)]
	public int iBuddyID;
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
}
