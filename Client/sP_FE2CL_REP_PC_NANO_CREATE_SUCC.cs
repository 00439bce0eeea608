/*
 * Two ints, an inline sItemBase, an inline sNano and a trailing short, laid out sequentially in
 * the declared 32 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 32, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_NANO_CREATE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iPC_FusionMatter;
	[MarshalAs(UnmanagedType.I4)]
	public int iQuestItemSlotNum;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase QuestItem;
	[MarshalAs(UnmanagedType.Struct)]
	public sNano Nano;
	[MarshalAs(UnmanagedType.I2)]
	public short iPC_Level;
}
