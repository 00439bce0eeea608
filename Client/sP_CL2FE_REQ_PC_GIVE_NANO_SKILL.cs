/*
 * Request pairing a nano ID with a nano skill ID, two 16-bit values packed into 4 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_GIVE_NANO_SKILL
{
    [MarshalAs(UnmanagedType.I2)]
    public short iNanoID;
    [MarshalAs(UnmanagedType.I2)]
    public short iNanoSkillID;
};
