using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TASK_END
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TASK_END
{
    [MarshalAs(UnmanagedType.I4)]
    public int iTaskNum;

    /// <summary>
    /// 0 means the conversation was started without clicking an NPC.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)] 
	public int iNPC_ID;			// 맨 마지막 클릭된 NPC id (0x00은 막 대화를 건방식)

    /// <summary>
    /// Two one-byte choices are packed next to each other before the padded escort id.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public sbyte iBox1Choice;

    [MarshalAs(UnmanagedType.I1)]
    public sbyte iBox2Choice;

    /// <summary>
    /// 0 means the task has no escort.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iEscortNPC_ID;		// escort npc id (0인 경우 에스코트 없는 경우)
}
