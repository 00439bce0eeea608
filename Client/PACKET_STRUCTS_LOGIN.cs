/*
 * Defines sequential structs whose fields map byte for byte onto packet payloads, so the interop
 * marshaler can convert raw bytes to fields and back. Each struct uses Pack = 4 and an explicit
 * Size, and each string is a fixed-length UTF-16 buffer, so field offsets follow from declaration
 * order. Several replies carry only a four-byte iErrorCode.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;


/// <summary>
/// Size 88 traced: the four sbytes fill bytes 0–3, uiSvrTime takes 4–11, szID takes 12–77 as 33
/// UTF-16 chars, and padding then puts iOpenBetaFlag at 80 and iChatEnabled at 84.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 88)]
public struct sP_LS2CL_REP_LOGIN_SUCC
{
    [MarshalAs(UnmanagedType.I1)]
    public SByte iCharCount;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iSlotNum;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iPaymentFlag;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iTempForPacking4;
    [MarshalAs(UnmanagedType.U8)]
    public System.UInt64 uiSvrTime;
    /// <summary>
    /// Holds at most 32 characters, because the marshaler keeps the last of the 33 slots for the
    /// terminating null.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string szID;
    [MarshalAs(UnmanagedType.I4)]
    public int iOpenBetaFlag;
    [MarshalAs(UnmanagedType.I4)]
    public int iChatEnabled;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_PC_EXIT_DUPLICATE
{
    [MarshalAs(UnmanagedType.I4)]
    public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_SAVE_CHAR_NAME_FAIL
{
    [MarshalAs(UnmanagedType.I4)]
    public int iErrorCode;
}

/// <summary>
/// Size 64 traced: iPC_UID at 0, the sbytes at 8 and 9, szFirstName at 10–27, szLastName at 28–61,
/// then two bytes of tail padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 64)]
public struct sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC
{
    [MarshalAs(UnmanagedType.I8)]
    public long iPC_UID;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iSlotNum;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iGender;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
    public string szFirstName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
    public string szLastName;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 26)]
public struct sP_LS2CL_REP_SHARD_LIST_INFO_SUCC
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
    public SByte[] aShardConnectFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_SHARD_SELECT_FAIL
{
    [MarshalAs(UnmanagedType.I4)]
    public int iErrorCode;
}

/// <summary>
/// Pack = 4 puts iEnterSerialKey at offset 20, straight after the 16-byte address and the port, not
/// at 24, which gives Size 28.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 28)]
public struct sP_LS2CL_REP_SHARD_SELECT_SUCC
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] g_FE_ServerIP;
    [MarshalAs(UnmanagedType.I4)]
    public int g_FE_ServerPort;
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iEnterSerialKey;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_VERSION_CHECK_FAIL
{
    [MarshalAs(UnmanagedType.I4)]
    public int iErrorCode;
}

/// <summary>
/// The private byte gives this fieldless reply a 1-byte layout the marshaler can copy.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1)]
public struct sP_LS2CL_REP_VERSION_CHECK_SUCC
{
    //No Structure..
    private byte ady;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REQ_LIVE_CHECK
{
    [MarshalAs(UnmanagedType.I4)]
    public int iTempValue;
}
