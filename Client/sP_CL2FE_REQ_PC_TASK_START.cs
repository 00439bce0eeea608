using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TASK_START
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TASK_START
{
    /// <summary>
    /// 0 stands for no task.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iTaskNum;				// 새로 시작하는 task 번호 - null이면 0

    [MarshalAs(UnmanagedType.I4)] 
	public int iNPC_ID;					// 클라이언트에서 NPC 클릭 신호 보내면?

    /// <summary>
    /// 0 means the task has no escort.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iEscortNPC_ID;			// 에스코트 할 capsule 몬id (T_NPeC table). 0 이면 에스코트 없는 task.   
}
