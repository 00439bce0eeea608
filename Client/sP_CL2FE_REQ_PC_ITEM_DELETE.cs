/*
 * Delete request naming an item by location eIL, marshaled as a 4-byte integer, and by slot
 * number.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ITEM_DELETE
{
    [MarshalAs(UnmanagedType.I4)]
    public eItemLocation eIL;
    [MarshalAs(UnmanagedType.I4)]
    public int iSlotNum;
};
