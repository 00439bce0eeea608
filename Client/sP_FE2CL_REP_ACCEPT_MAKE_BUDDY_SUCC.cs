using System;
using System.Runtime.InteropServices;

/// <summary>
/// The slot padded to 4, then the 72-byte buddy record: 76.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 76)]
public struct sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC
{
	[MarshalAs(UnmanagedType.I1)]
	public SByte iBuddySlot;
	[MarshalAs(UnmanagedType.Struct)]
	public sBuddyBaseInfo BuddyInfo;
}
