using System;
using System.Runtime.InteropServices;

/// <summary>
/// The buddy UID at 0, the slot at 8, the 256-byte text at 10 and the emote code at 268: 272.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 272)]
public struct sP_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE
{
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
	[MarshalAs(UnmanagedType.I1)]
	public SByte iBuddySlot;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string szFreeChat;
	[MarshalAs(UnmanagedType.I4)]
	public int iEmoteCode;
}
