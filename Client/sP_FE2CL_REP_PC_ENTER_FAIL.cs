/*
 * Sequential 4-byte layout carrying only an int error code.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ENTER_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
