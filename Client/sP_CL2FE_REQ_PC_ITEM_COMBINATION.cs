/*
 * Combination request naming four inventory slots by integer index: costume item, stat item and
 * two cash items, laid out in that order across 16 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ITEM_COMBINATION
{
    [MarshalAs(UnmanagedType.I4)]
    public int iCostumeItemSlot;
    [MarshalAs(UnmanagedType.I4)]
    public int iStatItemSlot;
    [MarshalAs(UnmanagedType.I4)]
    public int iCashItemSlot1;
    [MarshalAs(UnmanagedType.I4)]
    public int iCashItemSlot2;
};
