/*
 * Request carrying a target position as three 32-bit integer coordinates, 12 bytes in X, Y, Z
 * order.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_GOTO
{
    [MarshalAs(UnmanagedType.I4)]
    public int iToX;
    [MarshalAs(UnmanagedType.I4)]
    public int iToY;
    [MarshalAs(UnmanagedType.I4)]
    public int iToZ;
};
