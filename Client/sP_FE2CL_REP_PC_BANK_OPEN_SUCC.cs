/*
 * Sequential layout of 200 inline sItemBase entries followed by one int, declared as 3204 bytes in
 * total.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 3204, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_BANK_OPEN_SUCC
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
	public sItemBase[] aBank;
	[MarshalAs(UnmanagedType.I4)]
	public int iExtraBank;
}
