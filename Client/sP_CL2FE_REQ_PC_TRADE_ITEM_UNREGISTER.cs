/*
 * Same layout as the register request: three ids and an inline sItemTrade.
 */
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TRADE_UNREGIST_ITEM
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TRADE_ITEM_UNREGISTER
{
    [MarshalAs(UnmanagedType.I4)]
    public int iID_Request;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_From;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_To;
    
    /// <summary>
    /// Laid out inline from offset 12, as in the register request.
    /// </summary>
    [MarshalAs(UnmanagedType.Struct)]
    public sItemTrade Item;
}
