/*
 * Eight 4-byte fields, 32 bytes: NPC and warp ids, two location and slot pairs, a level and a pay
 * flag.
 */
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TIME_TO_GO_WARP
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TIME_TO_GO_WARP
{
    [MarshalAs(UnmanagedType.I4)]
    public int iNPC_ID;

    [MarshalAs(UnmanagedType.I4)]
    public int iWarpID;

    /// <summary>
    /// Sent as a 4-byte enum and paired with iItemSlot1 that follows it; eIL2 and iItemSlot2 repeat
    /// the same pattern.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public eItemLocation eIL1;

    [MarshalAs(UnmanagedType.I4)]
    public int iItemSlot1;

    [MarshalAs(UnmanagedType.I4)]
    public eItemLocation eIL2;

    [MarshalAs(UnmanagedType.I4)]
    public int iItemSlot2;

    /// <summary>
    /// Bytes 24-27.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_Level;

    [MarshalAs(UnmanagedType.I4)]
    public int iPayFlag;	// 1(half), 2 (full)
}
