using System;
using System.Runtime.InteropServices;

/// <summary>
/// The three name codes at 0, 4 and 8, then 9 + 17 UTF-16 chars (18 + 34 bytes): 64.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 64)]
public struct sP_CL2LS_REQ_CHECK_CHAR_NAME
{
	[MarshalAs(UnmanagedType.I4)]
	public int iFNCode;
	[MarshalAs(UnmanagedType.I4)]
	public int iLNCode;
	[MarshalAs(UnmanagedType.I4)]
	public int iMNCode;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
	public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string szLastName;
}
