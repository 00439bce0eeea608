using System;
using System.Runtime.InteropServices;

/// <summary>
/// The 76-byte style, then the 14-byte worn items at 76 and the 10-byte style indexes at 90: 100.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 100)]
public struct sP_CL2LS_REQ_CHAR_CREATE
{
	[MarshalAs(UnmanagedType.Struct)]
	public sPCStyle PCStyle;
	[MarshalAs(UnmanagedType.Struct)]
	public sOnItem sOn_Item;
	[MarshalAs(UnmanagedType.Struct)]
	public sOnItem_Index sOn_Item_Index;
}
