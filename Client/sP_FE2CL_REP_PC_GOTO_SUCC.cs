/*
 * Twelve-byte layout of three consecutive int coordinates, with X at offset 0, Y at 4 and Z at 8.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_GOTO_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
}
