using System;
using System.Runtime.InteropServices;

/// <summary>
/// The 33-char account (66 bytes), padded to 68.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 68)]
public struct sP_CL2LS_REQ_PC_EXIT_DUPLICATE
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string szID;
}
