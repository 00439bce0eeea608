/*
 * Forty-byte layout consisting only of a fixed inline array of five longs.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 40, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_DELETE_EMAIL_SUCC
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public long[] iEmailIndexArray;
}
