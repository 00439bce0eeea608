/*
 * Carries a single 4-byte skill id, 4 bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ROCKET_STYLE_READY
{
    [MarshalAs(UnmanagedType.I4)]
    public int iSkillID;
}
