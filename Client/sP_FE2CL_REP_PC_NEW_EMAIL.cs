/*
 * Sequential 4-byte layout carrying one int count of new emails.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_NEW_EMAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNewEmailCnt;
}
