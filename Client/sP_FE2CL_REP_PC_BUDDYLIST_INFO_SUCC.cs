/*
 * Packs an int, a long and two signed bytes into 16 bytes; Pack = 4 places iPCUID at offset 4
 * rather than 8, and two pad bytes end the struct.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 16, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iID;
	[MarshalAs(UnmanagedType.I8)]
	public long iPCUID;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iListNum;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iBuddyCnt;
}
