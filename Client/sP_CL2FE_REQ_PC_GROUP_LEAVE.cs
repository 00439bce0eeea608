using System.Runtime.InteropServices;

/// <summary>
/// Placeholder byte only; the request has no payload.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
// NOTE: No data
public struct sP_CL2FE_REQ_PC_GROUP_LEAVE
{
    byte unused;
};
