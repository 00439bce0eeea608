/*
 * A 4-byte request whose one field is the NPC id, iNPCID.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_CL2FE_REQ_REGIST_RXCOM
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNPCID;
}
