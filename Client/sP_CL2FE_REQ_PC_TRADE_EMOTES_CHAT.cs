/*
 * The three trade ids, an inline text buffer, an emote code and a one-byte selector between them.
 */
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TRADE_CHAT

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TRADE_EMOTES_CHAT
{
    [MarshalAs(UnmanagedType.I4)]
    public int iID_Request;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_From;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_To;

    /// <summary>
    /// Reserves 128 UTF-16 units, 256 bytes, inline at offset 12; the terminator uses one unit.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string szFreeChat;

    /// <summary>
    /// Follows the text at offset 268.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iEmoteCode;

    /// <summary>
    /// At offset 272, so the struct is padded to 276 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public sbyte iFreeChatUse;	    // 1일 경우 자유채팅 사용, 0일 경우 이모트채팅 사용
}
