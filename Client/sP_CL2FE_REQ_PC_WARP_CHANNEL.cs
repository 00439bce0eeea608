using System;
using System.Runtime.InteropServices;

/// <summary>
/// The channel at 0, the one-byte warp type (csDefines.CHANNELNUM_WARP_TYPE) at 4, padded to 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_CL2FE_REQ_PC_WARP_CHANNEL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iChannelNum;
	[MarshalAs(UnmanagedType.I1)]
	public byte iWarpType;
}
