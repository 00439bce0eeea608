using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SKILL_ADD
{
    /// <summary>
    /// Slot where the skill is to be placed.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iSkillSlotNum;			// Server-game, skill timing, variable

    [MarshalAs(UnmanagedType.I4)]
    public int iSkillID;

    [MarshalAs(UnmanagedType.I4)] 
	public int iSkillItemInvenSlotNum;// Server-skill item, variable

    /// <summary>
    /// With iPreSkillID, -1 marks a skill with no prerequisite; both should agree.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iPreSkillSlotNum;		// -1이면 독립(전제조건 없는) 스킬

    [MarshalAs(UnmanagedType.I4)]
    public int iPreSkillID;			// -1이면 독립(전제조건 없는) 스킬
}
