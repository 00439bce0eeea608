/*
 * iID_From at 0 and iEmoteCode at 4 are two ints, 8 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From;
	[MarshalAs(UnmanagedType.I4)]
	public int iEmoteCode;
}
