/*
 * A long index, an inline string, four inline sItemBase entries and an int, declared as 1100
 * bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 1100, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_READ_EMAIL_SUCC
{
	[MarshalAs(UnmanagedType.I8)]
	public long iEmailIndex;
	/// <summary>
	/// CharSet.Unicode makes this buffer 1024 bytes, two bytes for each of its 512 characters.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
	public string szContent;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public sItemBase[] aItem;
	[MarshalAs(UnmanagedType.I4)]
	public int iCash;
}
