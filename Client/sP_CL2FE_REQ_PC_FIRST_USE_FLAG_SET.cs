using System.Runtime.InteropServices;

/// <summary>
/// One int flag code, four bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET
{
    [MarshalAs(UnmanagedType.I4)]
    public int iFlagCode;
};
