/*
 * A 48-byte record built from a time value, an integer position, a float vector, ids, angle, key
 * byte and speed.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ROPE
{
    /// <summary>
    /// The unsigned 64-bit time fills bytes 0-7; iX then starts at 8.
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
	/// The three R4 floats take bytes 20-31.
	/// </summary>
	[MarshalAs(UnmanagedType.R4)]
    public float fVX;
	
	[MarshalAs(UnmanagedType.R4)]
    public float fVY;
	
	[MarshalAs(UnmanagedType.R4)]
    public float fVZ;
	
	/// <summary>
	/// Bytes 32-35, read as unsigned.
	/// </summary>
	[MarshalAs(UnmanagedType.U4)]
    public uint iRopeID;
	
	[MarshalAs(UnmanagedType.I4)]
    public int iAngle;
	
	/// <summary>
	/// Byte 40; 3 padding bytes follow because Pack = 4 aligns the next int.
	/// </summary>
	[MarshalAs(UnmanagedType.U1)]
    public byte cKeyValue;
    
    /// <summary>
    /// Starts at offset 44, so the struct ends at 48 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iSpeed; 
}
