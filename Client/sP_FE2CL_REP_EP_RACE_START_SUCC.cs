/*
 * The success reply holds only iLimitTime, a 4-byte int at offset 0.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_EP_RACE_START_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iLimitTime;
}
