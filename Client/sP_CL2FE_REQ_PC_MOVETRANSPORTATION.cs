/*
 * Transportation move request: the 8-byte iCliTime, iLc coordinates, integer position, float
 * velocity, the signed iT_ID, angle, key value and speed; it has no bDown field, so it is 4 bytes
 * shorter than the platform request.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 60, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_MOVETRANSPORTATION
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
    public int iT_ID;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;
    /// <summary>
    /// Offset 52 with three padding bytes after it, so iSpeed ends at the declared 60.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public byte cKeyValue;
    [MarshalAs(UnmanagedType.I4)]
    public int iSpeed;
};
