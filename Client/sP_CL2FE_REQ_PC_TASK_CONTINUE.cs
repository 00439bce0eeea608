using System.Runtime.InteropServices;

// RequestID: P_CL2LS_REQ_PC_TASK_CONTINUE
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_TASK_CONTINUE
{
    /// <summary>
    /// The task number is read as a database value.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)] 
    public int iTaskNum;			// 계속할 task 번호 (in db, 각 캐릭터 3장을 구분함)
}
