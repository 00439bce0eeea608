/*
 * Request to put Item into slot iSlotNum of location eIL with iTimeLeft; the enum is marshaled as
 * a 4-byte integer, so Item begins at offset 8.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 28, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_GIVE_ITEM
{
    [MarshalAs(UnmanagedType.I4)]
    public eItemLocation eIL;
    [MarshalAs(UnmanagedType.I4)]
    public int iSlotNum;
    [MarshalAs(UnmanagedType.Struct)]
    public sItemBase Item;
    [MarshalAs(UnmanagedType.I4)]
    public int iTimeLeft;
};
