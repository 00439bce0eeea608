/*
 * Carries no data; the private dummy byte fills the one-byte Size.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 1, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_BUDDY_WARP_SAME_SHARD_SUCC
{
	byte dummy;
}
