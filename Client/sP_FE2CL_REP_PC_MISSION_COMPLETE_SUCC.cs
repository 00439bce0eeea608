/*
 * Sequential 4-byte layout holding a single int mission number.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_MISSION_COMPLETE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iMissionNum;
}
