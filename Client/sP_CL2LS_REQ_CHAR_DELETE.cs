/*
 * The 8-byte character UID at offset 0 is the request's whole body.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_CL2LS_REQ_CHAR_DELETE
{
	[MarshalAs(UnmanagedType.I8)]
	public Int64 iPC_UID;
}
