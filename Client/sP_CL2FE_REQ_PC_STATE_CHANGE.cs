/*
 * Carries a single 4-byte state value.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_STATE_CHANGE
{
    [MarshalAs(UnmanagedType.I4)]
    public int iState;		// 0:정상상태("Normal")
}
