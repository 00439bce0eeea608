using System.Runtime.InteropServices;

/// <summary>
/// This request carries no data; the single byte only keeps the struct non-empty.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_CHANNEL_NUM
{
    byte unused;
};
