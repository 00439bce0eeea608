/*
 * Also identical in layout to the confirm request, 12 bytes.
 */
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TRADE_CONFIRM_CANCEL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TRADE_CONFIRM_CANCEL
{
    /// <summary>
    /// Bytes 0-3 of the three-id header.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iID_Request;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_From;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_To;
}
