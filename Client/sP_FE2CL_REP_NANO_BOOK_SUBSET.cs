using System;
using System.Runtime.InteropServices;

/// <summary>
/// The whole book size, the index of element[0] in the book, and ten 6-byte nanos: 8 + 60 = 68.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 68)]
public struct sP_FE2CL_REP_NANO_BOOK_SUBSET
{
	[MarshalAs(UnmanagedType.I4)]
	public UInt32 bookSize;
	[MarshalAs(UnmanagedType.I4)]
	public UInt32 elementOffset;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public sNano[] element;
}
