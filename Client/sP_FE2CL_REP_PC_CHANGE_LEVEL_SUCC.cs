/*
 * Eight-byte sequential layout of two ints, iLevel at offset 0 and iFusionMatter at 4.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_CHANGE_LEVEL_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iLevel;
	[MarshalAs(UnmanagedType.I4)]
	public int iFusionMatter;
}
