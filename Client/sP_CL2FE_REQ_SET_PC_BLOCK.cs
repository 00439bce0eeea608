/*
 * Pack = 4 puts the 8-byte UID at 4, right after the int block ID, for 12 bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_CL2FE_REQ_SET_PC_BLOCK
{
	[MarshalAs(UnmanagedType.I4)]
	public int iBlock_ID;
	[MarshalAs(UnmanagedType.I8)]
	public long iBlock_PCUID;
}
