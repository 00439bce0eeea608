/*
 * Buddy request by name alone: the names take 18 and 34 bytes, at most 8 and 16 characters each,
 * totalling the declared 52.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 52, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
    public string szFirstName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
    public string szLastName;
};
