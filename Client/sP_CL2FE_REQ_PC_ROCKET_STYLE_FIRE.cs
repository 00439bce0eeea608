/*
 * Seven 4-byte ints, 28 bytes: a skill id, then two integer points.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ROCKET_STYLE_FIRE
{
    [MarshalAs(UnmanagedType.I4)]
    public int iSkillID;
    
    /// <summary>
    /// Bytes 4-15 hold the start point as integer X, Y, Z.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iY; 
    
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    
    /// <summary>
    /// Bytes 16-27 hold the end point.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int iToX;
    
    [MarshalAs(UnmanagedType.I4)]
    public int iToY; 
    
    [MarshalAs(UnmanagedType.I4)]
    public int iToZ;
}
