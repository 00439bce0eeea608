/*
 * Reply to a buddy request by name: an accept flag, the buddy's 64-bit UID, and fixed-width first
 * and last names.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY
{
    [MarshalAs(UnmanagedType.I4)]
    public int iAcceptFlag;
    /// <summary>
    /// Pack = 4 puts this 8-byte field at offset 4 rather than 8; the names then take 18 and 34
    /// bytes, ending at 64.
    /// </summary>
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iBuddyPCUID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
    public string szFirstName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
    public string szLastName;
};
