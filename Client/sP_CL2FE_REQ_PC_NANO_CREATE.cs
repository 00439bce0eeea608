/*
 * Request naming a nano ID and a quest item slot; two padding bytes put the slot at offset 4.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_NANO_CREATE
{
    [MarshalAs(UnmanagedType.I2)]
    public short iNanoID;
    [MarshalAs(UnmanagedType.I4)]
    public int iNeedQuestItemSlotNum;
};
