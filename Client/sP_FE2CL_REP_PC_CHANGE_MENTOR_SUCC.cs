/*
 * Eight-byte layout of two shorts at offsets 0 and 2, followed by an int at offset 4.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_CHANGE_MENTOR_SUCC
{
	[MarshalAs(UnmanagedType.I2)]
	public short iMentor;
	[MarshalAs(UnmanagedType.I2)]
	public short iMentorCnt;
	[MarshalAs(UnmanagedType.I4)]
	public int iFusionMatter;
}
