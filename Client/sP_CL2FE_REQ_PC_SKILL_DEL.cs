/*
 * Two 4-byte ints, 8 bytes: a slot number and the skill id for that slot.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SKILL_DEL
{
    [MarshalAs(UnmanagedType.I4)]
    public int iSkillSlotNum;			// Server-game, skill timing, variable

    /// <summary>
    /// Bytes 4-7, right after the slot number.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iSkillID;
}
