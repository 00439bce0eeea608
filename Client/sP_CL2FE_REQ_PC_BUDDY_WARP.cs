/*
 * Request naming a buddy by 64-bit UID plus a one-byte slot number; the declared 12 bytes pad out
 * the trailing byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_BUDDY_WARP
{
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iBuddyPCUID;
    [MarshalAs(UnmanagedType.I1)]
    public sbyte iSlotNum;
};
