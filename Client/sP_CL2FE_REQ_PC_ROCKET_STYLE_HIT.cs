/*
 * One signed byte followed by four ints.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT
{
    /// <summary>
    /// With Pack = 4, the next int starts at offset 4, leaving 3 padding bytes, so the struct is 20
    /// bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public sbyte iBulletID;		// 무슨 탄환인지(액면가 x1.0 or x1.4)
    
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iY; 
    
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    
    /// <summary>
    /// Bytes 16-19.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iTargetCnt;
}
