using System;
using System.Runtime.InteropServices;

/// <summary>
/// UID at 0, slot at 8 padded to 12, the codes at 12, 16 and 20, then the names (18 + 34 bytes): 76.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 76)]
public struct sP_CL2LS_REQ_CHANGE_CHAR_NAME
{
	[MarshalAs(UnmanagedType.I8)]
	public Int64 iPCUID;
	[MarshalAs(UnmanagedType.I1)]
	public SByte iSlotNum;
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
