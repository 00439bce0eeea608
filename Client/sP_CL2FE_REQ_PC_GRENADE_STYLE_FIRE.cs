/*
 * Fire request giving iSkillID and a target point as three integer coordinates, four 32-bit fields
 * in 16 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=16, CharSet=CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_GRENADE_STYLE_FIRE
{
    [MarshalAs(UnmanagedType.I4)]
    public int iSkillID;
    [MarshalAs(UnmanagedType.I4)]
    public int iToX;
    [MarshalAs(UnmanagedType.I4)]
    public int iToY;
    [MarshalAs(UnmanagedType.I4)]
    public int iToZ;
};
