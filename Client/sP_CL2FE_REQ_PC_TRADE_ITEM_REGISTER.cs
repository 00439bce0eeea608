/*
 * The three trade ids followed by an inline sItemTrade.
 */
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TRADE_REGIST_ITEM
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TRADE_ITEM_REGISTER
{
    [MarshalAs(UnmanagedType.I4)]
    public int iID_Request;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_From;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_To;
    
    /// <summary>
    /// UnmanagedType.Struct places the item's fields inline from offset 12 instead of behind a
    /// pointer.
    /// </summary>
    [MarshalAs(UnmanagedType.Struct)]
    public sItemTrade Item;
}
