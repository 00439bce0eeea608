/*
 * Sixteen-byte layout: the long at offset 0, the sbyte shard number at 8, three pad bytes, then
 * the int at 12.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 16, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_BUDDY_WARP_OTHER_SHARD_SUCC
{
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iShardNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iChannelNum;
}
