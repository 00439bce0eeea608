/*
 * Twenty-four-byte layout of six consecutive ints: the error code first, then slot numbers for the
 * enchanted item, its two materials and two cash items.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 24, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ITEM_ENCHANT_FAIL
{
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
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
}
