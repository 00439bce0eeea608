/*
 * Sequential 44-byte layout of four ints, a signed byte, an inline sPCBullet, two ints and two
 * shorts.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 44, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC
{
	[MarshalAs(UnmanagedType.I4)]
	public int iSkillID;
	[MarshalAs(UnmanagedType.I4)]
	public int iToX;
	[MarshalAs(UnmanagedType.I4)]
	public int iToY;
	[MarshalAs(UnmanagedType.I4)]
	public int iToZ;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iBulletID;
	[MarshalAs(UnmanagedType.Struct)]
	public sPCBullet Bullet;
	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryW;
	/// <summary>
	/// Despite its prefix, this flag is marshaled as a 4-byte integer rather than a bool.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int bNanoDeactive;
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoID;
	[MarshalAs(UnmanagedType.I2)]
	public short iNanoStamina;
}
