/*
 * Defines generic packet envelopes: a 4-byte type code followed by an inline byte payload of 4096
 * or 8192 bytes. Sizes follow directly, for example 4 + 4096 = 4100.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4100)]
public struct sPacket
{
    [MarshalAs(UnmanagedType.U4)]
    public uint dwType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
    public byte[] szData;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8196)]
public struct sPacket2x
{
    [MarshalAs(UnmanagedType.U4)]
    public uint dwType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096 * 2)]
    public byte[] szData;
}

/// <summary>
/// The _Full variants add a leading dwSize, so dwType shifts to offset 4 and the payload to offset
/// 8, which gives 4104 and 8200.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4104)]
public struct sPacket_Full
{
    [MarshalAs(UnmanagedType.U4)]
    public uint dwSize;
    [MarshalAs(UnmanagedType.U4)]
    public uint dwType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
    public byte[] szData;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8200)]
public struct sPacket2x_Full
{
    [MarshalAs(UnmanagedType.U4)]
    public uint dwSize;
    [MarshalAs(UnmanagedType.U4)]
    public uint dwType;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096 * 2)]
    public byte[] szData;
}
