using System;
using System.Runtime.InteropServices;

/// <summary>
/// Account and password are 33 UTF-16 chars each (SIZEOF_ACCOUNT_STRING, SIZEOF_PASSWORD_STRING), 132 bytes; the
/// three version ints and the login type follow at 132, then the two 64-byte web-login cookies: 276.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 276)]
public struct sP_CL2LS_REQ_LOGIN
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string szID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string szPassword;
	[MarshalAs(UnmanagedType.I4)]
	public int iClientVerA;
	[MarshalAs(UnmanagedType.I4)]
	public int iClientVerB;
	[MarshalAs(UnmanagedType.I4)]
	public int iClientVerC;
	[MarshalAs(UnmanagedType.I4)]
	public int iLoginType;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[] szCookie_TEGid;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[] szCookie_authid;
}
