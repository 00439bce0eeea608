/*
 * A long email index at offset 0 and an int error code at offset 8, totalling 12 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_READ_EMAIL_FAIL
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
