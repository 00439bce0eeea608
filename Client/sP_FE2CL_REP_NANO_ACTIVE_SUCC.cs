/*
 * The slot-number short is at 0 and two pad bytes follow, so the enum lands at 4.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_NANO_ACTIVE_SUCC
{
	[MarshalAs(UnmanagedType.I2)]
	public short iActiveNanoSlotNum;
	/// <summary>
	/// The enum is marshalled as a 4-byte int at 4, which makes 8 bytes in all.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eCharStatusTimeBuffID eCSTB___Add;
}
