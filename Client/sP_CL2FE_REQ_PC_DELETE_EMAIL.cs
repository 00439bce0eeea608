/*
 * Request holding five 64-bit email indexes stored inline, five times eight filling the declared
 * 40 bytes with no separate count.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_DELETE_EMAIL
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public Int64[] iEmailIndexArray;
};
