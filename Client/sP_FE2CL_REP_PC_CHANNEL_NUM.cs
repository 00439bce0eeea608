/*
 * Sequential 4-byte layout whose single int field is the channel number.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_CHANNEL_NUM
{
	[MarshalAs(UnmanagedType.I4)]
	public int iChannelNum;
}
