/*
 * Carries a single 4-byte mission id.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SET_CURRENT_MISSION_ID
{
    [MarshalAs(UnmanagedType.I4)]
	public int iCurrentMissionID;
}
