using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TASK_STOP
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TASK_STOP
{
    /// <summary>
    /// The task being given up.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)] 
    public int iTaskNum;			// 중도 포기하는 task 번호 (in db)
}
