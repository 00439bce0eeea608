/*
 * The battery int is at 0, then two shorts follow, the nano ID at 4 and the stamina at 6, for 8
 * bytes.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_CHARGE_NANO_STAMINA
{
	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryN;
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoID;
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoStamina;
}
