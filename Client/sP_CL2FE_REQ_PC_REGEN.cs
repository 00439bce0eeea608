/*
 * Fixed layout of three 4-byte fields, 12 bytes in all.
 */
using System.Runtime.InteropServices;

// 리젠포인트로 이동하고 싶을때 보내는 패킷
// RequestID : P_CL2FE_REQ_PC_REGEN
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_REGEN
{
    [MarshalAs(UnmanagedType.I4)]
    public int iRegenType;

    /// <summary>
    /// The enum is marshaled as I4, so it travels as a 4-byte integer.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public eItemLocation eIL;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iIndex; 
}
