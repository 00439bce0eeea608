/*
 * Three slot-and-item pairs, each an int followed by an inline sItemBase, come before four
 * trailing ints. Under the declared Size of 76, each pair spans 20 bytes, so the pairs begin at
 * offsets 0, 20 and 40 and the trailing ints begin at 60.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 76, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iEnchantItemSlot;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase sEnchantItem;
	[MarshalAs(UnmanagedType.I4)]
	public int iWeaponMaterialItemSlot;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase sWeaponMaterialItem;
	[MarshalAs(UnmanagedType.I4)]
	public int iDefenceMaterialItemSlot;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase sDefenceMaterialItem;
	[MarshalAs(UnmanagedType.I4)]
	public int iCashItemSlot1;
	[MarshalAs(UnmanagedType.I4)]
	public int iCashItemSlot2;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy;
	[MarshalAs(UnmanagedType.I4)]
	public int iSuccessFlag;
}
