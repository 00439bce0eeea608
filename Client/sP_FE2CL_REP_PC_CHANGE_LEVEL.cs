/*
 * An int followed by a short; the declared Size of 8 adds two trailing pad bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_CHANGE_LEVEL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.I2)]
	public short iPC_Level;
}
