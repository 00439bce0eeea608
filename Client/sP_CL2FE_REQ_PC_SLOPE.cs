/*
 * A 48-byte record like the rope request, but with its fields in a different order, and that order
 * sets the offsets.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SLOPE
{
    /// <summary>
    /// Bytes 0-7, unsigned 64-bit.
    /// </summary>
    [MarshalAs(UnmanagedType.U8)]
    public UInt64 iCliTime;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
	
	[MarshalAs(UnmanagedType.I4)]
    public int iY;
	
	[MarshalAs(UnmanagedType.I4)]
    public int iZ;
	
	/// <summary>
	/// Angle and speed come before the key byte here, at offsets 20 and 24.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
    public int iAngle;
	
	[MarshalAs(UnmanagedType.I4)]
    public int iSpeed;
	
	/// <summary>
	/// Byte 28, then 3 padding bytes so fVX starts at 32.
	/// </summary>
	[MarshalAs(UnmanagedType.U1)]
    public byte cKeyValue;
	
	[MarshalAs(UnmanagedType.R4)]
    public float fVX;
	
	[MarshalAs(UnmanagedType.R4)]
    public float fVY;
	
	[MarshalAs(UnmanagedType.R4)]
    public float fVZ;
	
	/// <summary>
	/// Bytes 44-47, signed, unlike the unsigned rope id.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
    public int iSlopeID;
}
