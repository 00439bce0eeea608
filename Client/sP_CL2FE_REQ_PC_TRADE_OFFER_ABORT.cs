/*
 * Three trade ids and a 2-byte error code.
 */
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TRADE_OFFER_ABORT
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TRADE_OFFER_ABORT
{
    [MarshalAs(UnmanagedType.I4)]
    public int iID_Request;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_From;

    [MarshalAs(UnmanagedType.I4)]
    public int iID_To;

    /// <summary>
    /// A 2-byte short at offset 12; padding brings the struct to 16 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.I2)]
    public short iErrorCode;
}
