/*
 * Because CharSet.Unicode makes each character two bytes, the 9- and 17-character name buffers
 * take 52 bytes, so the int error code sits at offset 52.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 56, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
	public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string szLastName;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
