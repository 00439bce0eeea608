using System.Runtime.InteropServices;

/// <summary>
/// The only field is one two-byte short, so Size is 2.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_CHANGE_MENTOR
{
    [MarshalAs(UnmanagedType.I2)]
    public short iMentor;
};
