/*
 * Fixed 64-byte request carrying the 8-byte iCliTime, two sets of integer X/Y/Z coordinates (iLc
 * and plain), float velocity, bDown, iBeltID, iAngle, a one-byte key value and speed, laid out in
 * field order.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_BELT
{
    [MarshalAs(UnmanagedType.U8)]
    public UInt64 iCliTime;
    [MarshalAs(UnmanagedType.I4)]
    public int iLcX;
    [MarshalAs(UnmanagedType.I4)]
    public int iLcY;
    [MarshalAs(UnmanagedType.I4)]
    public int iLcZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.R4)]
    public float fVX;
    [MarshalAs(UnmanagedType.R4)]
    public float fVY;
    [MarshalAs(UnmanagedType.R4)]
    public float fVZ;
    [MarshalAs(UnmanagedType.I4)]
    public int bDown;
    [MarshalAs(UnmanagedType.U4)]
    public uint iBeltID;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;
    /// <summary>
    /// cKeyValue sits at offset 56 and is followed by three padding bytes, so iSpeed lands at 60
    /// and ends exactly at the declared 64.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public byte cKeyValue;
    [MarshalAs(UnmanagedType.I4)]
    public int iSpeed;
};
