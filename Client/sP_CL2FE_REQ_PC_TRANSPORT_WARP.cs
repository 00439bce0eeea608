/*
 * A 16-byte request body with four ints and no padding: the transport id at 0, then iLcX, iLcY and
 * iLcZ at 4, 8 and 12.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_CL2FE_REQ_PC_TRANSPORT_WARP
{
	[MarshalAs(UnmanagedType.I4)]
	public int iTransport_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcX;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcY;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcZ;
}
