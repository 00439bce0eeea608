/*
 * The slot-number short is at 0 and the one-byte flag at 2; Size pads the struct to 4.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_NANO_UNEQUIP_SUCC
{
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoSlotNum;
	[MarshalAs(UnmanagedType.I1)]
	public SByte bNanoDeactive;
}
