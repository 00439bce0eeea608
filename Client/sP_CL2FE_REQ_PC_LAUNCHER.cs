/*
 * Launcher request with the 8-byte iCliTime, integer position and velocity, angle and speed, and
 * no key value byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_LAUNCHER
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
    /// Eight 4-byte fields after the 8-byte time fill exactly 40 bytes, so no padding is needed.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iSpeed;
};
