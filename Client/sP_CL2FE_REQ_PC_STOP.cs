/*
 * A time value and an integer position, 8 + 12 = 20 bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_STOP
{
    /// <summary>
    /// Unsigned 64-bit, bytes 0-7; the coordinates follow at 8, 12 and 16.
    /// </summary>
    [MarshalAs(UnmanagedType.U8)] 
	public UInt64 iCliTime;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
	
	[MarshalAs(UnmanagedType.I4)]
    public int iY;
	
	[MarshalAs(UnmanagedType.I4)]
    public int iZ;
}
