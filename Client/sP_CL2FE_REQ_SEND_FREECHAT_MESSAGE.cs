using System;
using System.Runtime.InteropServices;

/// <summary>
/// 128 UTF-16 chars (csDefines.CHAT_MAX_STRING, 256 bytes) and the emote code: 260.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 260)]
public struct sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string szFreeChat;
	[MarshalAs(UnmanagedType.I4)]
	public int iEmoteCode;
}
