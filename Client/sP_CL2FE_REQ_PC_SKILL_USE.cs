using System.Runtime.InteropServices;

// RequestID: P_CL2FE_REQ_PC_SKILL_USE
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SKILL_USE
{
    /// <summary>
    /// Fields follow a fixed order: slot, skill, move flag, from point, to point, main target,
    /// target location, count.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)] 
	public int iSkillSlotNum;			// Game - skill timing, variable

    /// <summary>
    /// Sent along with the slot so the skill in that slot can be checked.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
	public int iSkillID;				// 정해진 슬롯에 스킬이 있는지 체크용 ID

    [MarshalAs(UnmanagedType.I4)]
	public int iMoveFlag;				// Game - variable
    
    /// <summary>
    /// Caster's start and end points as integers.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iFromX;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iFromY; 
    
    [MarshalAs(UnmanagedType.I4)]
    public int iFromZ;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iToX;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iToY;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iToZ;
    
    /// <summary>
    /// Main target type and id are sent as a pair.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iMainTargetType;		// Game - auto, fixed, variable, single target, group cast

    [MarshalAs(UnmanagedType.I4)]
    public int iMainTargetID;		// Game - auto, fixed, variable, single target, group cast
    
    [MarshalAs(UnmanagedType.I4)]
    public int iTargetLocationX;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iTargetLocationY;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iTargetLocationZ;
    
    /// <summary>
    /// At most 8 targets, per the field's own note; no target array lives in this struct.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iTargetCount;			// Game - maximum 8, fixed, array num
}
