/*
 * The name buffers fill bytes 0 to 51, the long at 52 needs no padding under Pack = 4, and the
 * trailing sbyte at 60 is padded out to 64 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 64, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
	public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string szLastName;
	[MarshalAs(UnmanagedType.I8)]
	public long iPCUID;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iNameCheckFlag;
}
