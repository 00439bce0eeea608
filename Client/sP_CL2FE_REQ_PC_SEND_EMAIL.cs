/*
 * A mail request holding a recipient id, two fixed-width text buffers, four inline item entries
 * and an int amount.
 */
using System;
using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_SEND_EMAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SEND_EMAIL
{
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iTo_PCUID;

    /// <summary>
    /// ByValTStr with CharSet.Unicode reserves 32 UTF-16 units (64 bytes) inline, and the
    /// terminator uses one of them.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] 
	public string szSubject;

    /// <summary>
    /// Reserves 512 UTF-16 units, 1024 bytes, inline after the subject.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)] 
	public string szContent;

    /// <summary>
    /// ByValArray puts exactly four entries inline, with no pointer.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public sEmailItemInfoFromCL[] aItem;	// attachement items

    [MarshalAs(UnmanagedType.I4)]
    public int iCash;	            // 부착된 현금 양
}
