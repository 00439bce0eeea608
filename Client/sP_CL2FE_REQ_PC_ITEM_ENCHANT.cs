/*
 * Enchant request naming five slots by integer index: the item to enchant, a weapon material, a
 * defence material and two cash items, 20 bytes in field order.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=20, CharSet=CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ITEM_ENCHANT
{
    [MarshalAs(UnmanagedType.I4)]
    public int iEnchantItemSlot;
    [MarshalAs(UnmanagedType.I4)]
    public int iWeaponMaterialItemSlot;
    [MarshalAs(UnmanagedType.I4)]
    public int iDefenceMaterialItemSlot;
    [MarshalAs(UnmanagedType.I4)]
    public int iCashItemSlot1;
    [MarshalAs(UnmanagedType.I4)]
    public int iCashItemSlot2;
};
