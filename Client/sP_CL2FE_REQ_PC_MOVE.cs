/*
 * Move request with the 8-byte iCliTime, integer position, float velocity, angle, one-byte key
 * value and speed, in 44 bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 44, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_MOVE
{
    [MarshalAs(UnmanagedType.U8)]
    public UInt64 iCliTime;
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
    public int iAngle;
    /// <summary>
    /// At offset 36 and padded to 40, so iSpeed occupies 40 to 44; each float velocity is 4 bytes
    /// like the integers, keeping offsets equal to the jump request.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public byte cKeyValue;
    [MarshalAs(UnmanagedType.I4)]
    public int iSpeed;
};
