/*
 * Request layouts for mail actions, each a sequential struct packed to 4 bytes, so its field order
 * and sizes set the byte image the marshaler produces for it.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Holds only the 8-byte mail index, so it marshals to exactly 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_RECV_EMAIL_CANDY
{
    /// <summary>
    /// Marshaled as I8, so the full 64-bit index goes out unchanged.
    /// </summary>
    [MarshalAs(UnmanagedType.I8)]
    public long iEmailIndex;    
}


// 개별 1아이템 수령
// RequestID: P_CL2LS_REQ_PC_RECV_EMAIL_ITEM
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM
{
    /// <summary>
    /// Bytes 0-7; the two ints after it need no padding, giving 8 + 4 + 4 = 16 bytes in all.
    /// </summary>
    [MarshalAs(UnmanagedType.I8)]
    public long iEmailIndex;

    /// <summary>
    /// Bytes 8-11.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iSlotNum;

    /// <summary>
    /// Bytes 12-15, the last field of the 16-byte image.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iEmailItemSlot;    
}

// 아이템 수령 일괄
// RequestID: P_CL2LS_REQ_PC_RECV_EMAIL_ITEM_ALL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL
{
    /// <summary>
    /// The same 8-byte index as the single-item request, with no slot fields.
    /// </summary>
    [MarshalAs(UnmanagedType.I8)]
    public long iEmailIndex;
}


// 데이터 리뉴얼
// RequestID: P_CL2LS_REQ_PC_RECV_EMAIL_PAGE_LIST
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST
{
    /// <summary>
    /// A single signed byte, so only page values from -128 to 127 fit.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public sbyte iPageNum;
}
