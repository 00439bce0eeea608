/*
 * Two inline UTF-16 name buffers of 18 and 34 bytes come first, followed by a long at offset 52, a
 * signed byte at 60 and the int error code at 64, for 68 bytes in total.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 68, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
	public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string szLastName;
	[MarshalAs(UnmanagedType.I8)]
	public long iPCUID;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iNameCheckFlag;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
