/*
 * Entry request made of szID, iTempValue and the 64-bit iEnterSerialKey.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 80, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ENTER
{
    /// <summary>
    /// Takes 66 bytes, so iTempValue aligns to 68 and the key fills 72 to 80; at most 32 characters
    /// are kept, plus a terminator.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string szID;
    [MarshalAs(UnmanagedType.I4)]
    public int iTempValue;
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iEnterSerialKey;
};
