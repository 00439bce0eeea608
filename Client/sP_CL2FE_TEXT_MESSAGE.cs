using System;
using System.Runtime.InteropServices;

/// <summary>
/// 128 UTF-16 chars, as in sP_FE2CL_TEXT_MESSAGE.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 256)]
public struct sP_CL2FE_TEXT_MESSAGE
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string wszText;
}
