/*
 * Hit report with a one-byte bullet ID, an integer impact point and a target count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 20, CharSet = CharSet.Unicode /*chars are two bytes wide*/, Pack = 4)]
public struct sP_CL2FE_REQ_PC_GRENADE_STYLE_HIT
{
    /// <summary>
    /// Three padding bytes follow, so iX starts at offset 4 and iTargetCnt ends at the declared 20.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public sbyte iBulletID;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iTargetCnt;
};
