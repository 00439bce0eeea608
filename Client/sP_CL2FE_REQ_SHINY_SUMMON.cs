/*
 * Four ints fill 16 bytes: the shiny type at 0, then X, Y and Z.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_CL2FE_REQ_SHINY_SUMMON
{
	[MarshalAs(UnmanagedType.I4)]
	public int iShinyType;
	/// <summary>
	/// The position follows the type at offsets 4, 8 and 12.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
}
