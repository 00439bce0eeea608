using System;
using System.Runtime.InteropServices;

/// <summary>
/// One eight-byte index fills the struct.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_READ_EMAIL
{
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iEmailIndex;
};
