/*
 * Marshals the race-end success reply as one fixed block, with the fields in declaration order and
 * no gaps because every int is 4-byte aligned under Pack = 4.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Twelve ints (the race result, the best record, fusion matter and fatigue), then the 24-byte reward item: 72.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 72)]
public struct sP_FE2CL_REP_EP_RACE_END_SUCC
{
	/// <summary>
	/// Each int sits at four times its position, so iEPRank is at 0 and iFatigue_Level at 44.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iEPRank;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPScore;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPRingCnt;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPRaceTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPRewardFM;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPTopRank;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPTopScore;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPTopRingCount;
	[MarshalAs(UnmanagedType.I4)]
	public int iEPTopTime;
	[MarshalAs(UnmanagedType.I4)]
	public int iFusionMatter;
	[MarshalAs(UnmanagedType.I4)]
	public int iFatigue;
	[MarshalAs(UnmanagedType.I4)]
	public int iFatigue_Level;
	/// <summary>
	/// Starts at byte 48, after the twelve ints, and its 24 bytes end at the declared Size of 72.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sItemReward RewardItem;
}
