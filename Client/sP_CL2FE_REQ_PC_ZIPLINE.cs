/*
 * A 64-byte request that mixes ints and floats. Every field but the last keeps a 4-byte marshal
 * type, so declaration order fixes each offset; moving, adding or resizing a field shifts
 * everything after it and breaks the fixed Size.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Fifteen 4-byte fields (start, end, velocity, distances, angle, roll, speed) and the one-byte down flag at 60: 61, padded to 64.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 64)]
public struct sP_CL2FE_REQ_PC_ZIPLINE
{
	[MarshalAs(UnmanagedType.I4)]
	public int iStX;
	[MarshalAs(UnmanagedType.I4)]
	public int iStY;
	[MarshalAs(UnmanagedType.I4)]
	public int iStZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	/// <summary>
	/// R4 marks 32-bit floats. After the six ints before it, fVX starts at offset 24, and the five
	/// floats run to 44.
	/// </summary>
	[MarshalAs(UnmanagedType.R4)]
	public float fVX;
	[MarshalAs(UnmanagedType.R4)]
	public float fVY;
	[MarshalAs(UnmanagedType.R4)]
	public float fVZ;
	[MarshalAs(UnmanagedType.R4)]
	public float fMovDistance;
	[MarshalAs(UnmanagedType.R4)]
	public float fMaxDistance;
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	[MarshalAs(UnmanagedType.I4)]
	public int iRoll;
	[MarshalAs(UnmanagedType.I4)]
	public int iRollMax;
	[MarshalAs(UnmanagedType.I4)]
	public int iSpeed;
	[MarshalAs(UnmanagedType.I1)]
	public SByte bDown;
}
