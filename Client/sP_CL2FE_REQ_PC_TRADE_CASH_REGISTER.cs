/*
 * The three shared trade id ints, then an int amount, 16 bytes.
 */
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TRADE_CASH_REGISTER
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TRADE_CASH_REGISTER
{
    /// <summary>
    /// Each trade request below begins with these same three ints at bytes 0-11.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iID_Request;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_From;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_To;

    /// <summary>
    /// Bytes 12-15.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iCandy;
}
