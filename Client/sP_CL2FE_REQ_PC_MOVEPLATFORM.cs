/*
 * Platform move request: the 8-byte iCliTime, the iLc coordinates, integer position, float
 * velocity, bDown as a 4-byte integer, iPlatformID, angle, key value and speed. Its layout matches
 * the belt request field for field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_MOVEPLATFORM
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
    public uint iPlatformID;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;
    /// <summary>
    /// Offset 56, then three padding bytes, so iSpeed fills 60 to 64.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public byte cKeyValue;
    [MarshalAs(UnmanagedType.I4)]
    public int iSpeed;
};
