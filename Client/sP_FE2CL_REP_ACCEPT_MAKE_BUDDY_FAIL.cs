/*
 * The buddy ID is at 0, the UID at 4 (Pack = 4 leaves it unaligned to 8) and the error code at 12,
 * for 16 bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iBuddyID;
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
