/*
 * A short at offset 0, two pad bytes, then the int error code at offset 4.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_CHANGE_MENTOR_FAIL
{
	[MarshalAs(UnmanagedType.I2)]
	public short iMentor;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}
