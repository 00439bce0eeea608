/*
 * Jump request with the 8-byte iCliTime, integer position, integer velocity (unlike the float
 * velocity in the move request), angle, one-byte key value and speed.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 44, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_JUMP
{
    [MarshalAs(UnmanagedType.U8)]
    public UInt64 iCliTime;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iVX;
    [MarshalAs(UnmanagedType.I4)]
    public int iVY;
    [MarshalAs(UnmanagedType.I4)]
    public int iVZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;
    /// <summary>
    /// Three padding bytes follow this byte at offset 36, putting iSpeed at 40 and the end at 44.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public byte cKeyValue;
    [MarshalAs(UnmanagedType.I4)]
    public int iSpeed;
};
