/*
 * Sequential 4-byte layout carrying a single int NPC identifier.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iNPCID;
}
