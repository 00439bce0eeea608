/*
 * Eight-byte layout with an int ID at offset 0 and an int error code at offset 4.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_EXIT_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
