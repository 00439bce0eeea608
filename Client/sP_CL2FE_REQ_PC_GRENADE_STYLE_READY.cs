using System.Runtime.InteropServices;

/// <summary>
/// One int skill ID, four bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_GRENADE_STYLE_READY
{
    [MarshalAs(UnmanagedType.I4)]
    public int iSkillID;
};
