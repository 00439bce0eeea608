/*
 * Holds one player's zipline move: its start point, current point, velocity, distances, angle,
 * roll and speed, each at a fixed byte offset.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The PC and the server time (at 4, Pack = 4) in front of the zipline request's fields: 12 + 61, padded to 76.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 76)]
public struct sP_FE2CL_PC_ZIPLINE
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_ID;
	[MarshalAs(UnmanagedType.U8)]
	public UInt64 iSvrTime;
	/// <summary>
	/// The start coordinates sit at 12, 16 and 20, and the current ones follow at 24, 28 and 32.
	/// </summary>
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
	/// The float velocity takes 36 to 44, with the moved and maximum distances at 48 and 52.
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
	/// <summary>
	/// The angle, roll, roll maximum and speed are ints at 56, 60, 64 and 68.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iAngle;
	[MarshalAs(UnmanagedType.I4)]
	public int iRoll;
	[MarshalAs(UnmanagedType.I4)]
	public int iRollMax;
	[MarshalAs(UnmanagedType.I4)]
	public int iSpeed;
	/// <summary>
	/// The one-byte flag at 72 ends the data: 73 bytes, padded to 76.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public SByte bDown;
}
