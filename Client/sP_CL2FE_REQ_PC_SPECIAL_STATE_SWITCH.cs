/*
 * An int id followed by one signed flag byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;

    /// <summary>
    /// At offset 4; the struct is padded from 5 up to 8 bytes to keep 4-byte alignment.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public sbyte iSpecialStateFlag;	// Special state enumeration refer
}
