/*
 * Five inline longs take 40 bytes, and the int error code follows at offset 40, giving the
 * declared 44 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 44, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_DELETE_EMAIL_FAIL
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public long[] iEmailIndexArray;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
