using System;
using System.Runtime.InteropServices;

/// <summary>
/// This request carries no data; the private byte gives it the one-byte body of Size = 1.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1)]
public struct sP_CL2FE_REQ_PC_VEHICLE_OFF
{
	private byte padding;
}
