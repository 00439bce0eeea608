/*
 * An int, an inline sPCLoadData2CL and an unsigned 64-bit value, laid out sequentially in 3184
 * bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 3184, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ENTER_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID;
	[MarshalAs(UnmanagedType.Struct)]
	public sPCLoadData2CL PCLoadData2CL;
	[MarshalAs(UnmanagedType.U8)]
	public ulong uiSvrTime;
}
