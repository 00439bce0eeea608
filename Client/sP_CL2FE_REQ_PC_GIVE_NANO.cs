using System.Runtime.InteropServices;

/// <summary>
/// One short, two bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_GIVE_NANO
{
    [MarshalAs(UnmanagedType.I2)]
    public short iNanoID;
};
