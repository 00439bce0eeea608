/*
 * Defines the fixed-layout records nested inside larger packets: quest progress, time values,
 * skill outcomes, timed buffs, transport data and quick slots. Most of them use Pack = 4 with an
 * explicit Size and hold only 4-byte integers, so their offsets advance in steps of 4. Where a
 * 2-byte short is followed by an int, two padding bytes come after the short. sTimeBuffClient and
 * sTimeBuffData have no layout attributes and hold data in managed form, and sTimeBuffData embeds
 * one of the others along with a Unity GameObject.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

/// <summary>
/// Size 52 = the 4-byte task ID plus four inline arrays of three ints, 12 bytes each. Each array
/// needs three elements when it is marshaled out.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 52)]
public struct sRunningQuest
{
        [MarshalAs(UnmanagedType.I4)]
        public int m_aCurrTaskID;

        [MarshalAs(UnmanagedType.ByValArray,SizeConst=3)]
        public int[] m_aKillNPCID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public int[] m_aKillNPCCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public int[] m_aNeededItemID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public int[] m_aNeededItemCount;
}
/// <summary>
/// Every field is marshaled as a 4-byte unsigned value, even those whose names begin with w, so
/// eight fields make the 32-byte Size.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sSYSTEMTIME
{
	[MarshalAs(UnmanagedType.U4)]
	public uint wYear;

	[MarshalAs(UnmanagedType.U4)]
	public uint wMonth;

	[MarshalAs(UnmanagedType.U4)]
	public uint wDayOfWeek;

	[MarshalAs(UnmanagedType.U4)]
	public uint wDay;

	[MarshalAs(UnmanagedType.U4)]
	public uint wHour;

	[MarshalAs(UnmanagedType.U4)]
	public uint wMinute;

	[MarshalAs(UnmanagedType.U4)]
	public uint wSecond;

	[MarshalAs(UnmanagedType.U4)]
	public uint wMilliseconds;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sShinyAppearanceData
{
	[MarshalAs(UnmanagedType.I4)]
	public int iShiny_ID;

	[MarshalAs(UnmanagedType.I4)]
	public int iShinyType;

	[MarshalAs(UnmanagedType.I4)]
	public int iMapNum;

	[MarshalAs(UnmanagedType.I4)]
	public int iX;

	[MarshalAs(UnmanagedType.I4)]
	public int iY;

	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
}

/// <summary>
/// Size 40 traced: seven ints fill bytes 0–27, iStamina takes 28–29, two padding bytes follow, and
/// then bNanoDeactive sits at 32 and iConditionBitFlag at 36.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 40)]
public struct sSkillResult_BatteryDrain
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;

	[MarshalAs(UnmanagedType.I4)]
	public int iDrainW;

	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryW;

	[MarshalAs(UnmanagedType.I4)]
	public int iDrainN;

	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryN;

	[MarshalAs(UnmanagedType.I2)]
	public short iStamina;

	[MarshalAs(UnmanagedType.I4)]
	public int bNanoDeactive;

	[MarshalAs(UnmanagedType.I4)]
	public int iConditionBitFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sSkillResult_Buff
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;

	[MarshalAs(UnmanagedType.I4)]
	public int iConditionBitFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 20)]
public struct sSkillResult_Damage
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;

	[MarshalAs(UnmanagedType.I4)]
	public int iDamage;

	[MarshalAs(UnmanagedType.I4)]
	public int iHP;
}

/// <summary>
/// Same layout as sSkillResult_DotDamage: five ints end at 20, iStamina takes 20–21, padding moves
/// bNanoDeactive to 24, and iConditionBitFlag ends the struct at 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sSkillResult_Damage_N_Debuff
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;
	[MarshalAs(UnmanagedType.I4)]
	public int iDamage;
	[MarshalAs(UnmanagedType.I4)]
	public int iHP;
	[MarshalAs(UnmanagedType.I2)]
	public short iStamina;
	[MarshalAs(UnmanagedType.I4)]
	public int bNanoDeactive;
	[MarshalAs(UnmanagedType.I4)]
	public int iConditionBitFlag;
}

/// <summary>
/// Nine ints with no padding, 36 bytes. iMoveX, iMoveY and iMoveZ are whole-number coordinates.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 36)]
public struct sSkillResult_Damage_N_Move
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;

	[MarshalAs(UnmanagedType.I4)]
	public int iDamage;

	[MarshalAs(UnmanagedType.I4)]
	public int iHP;

	[MarshalAs(UnmanagedType.I4)]
	public int iMoveX;

	[MarshalAs(UnmanagedType.I4)]
	public int iMoveY;

	[MarshalAs(UnmanagedType.I4)]
	public int iMoveZ;

	[MarshalAs(UnmanagedType.I4)]
	public int iBlockMove;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sSkillResult_DotDamage
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int bProtected;

	[MarshalAs(UnmanagedType.I4)]
	public int iDamage;

	[MarshalAs(UnmanagedType.I4)]
	public int iHP;

	[MarshalAs(UnmanagedType.I2)]
	public short iStamina;

	[MarshalAs(UnmanagedType.I4)]
	public int bNanoDeactive;

	[MarshalAs(UnmanagedType.I4)]
	public int iConditionBitFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sSkillResult_Heal_HP
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int iHealHP;

	[MarshalAs(UnmanagedType.I4)]
	public int iHP;
}

/// <summary>
/// Nano is laid out inline after iHealNanoStamina, not held by pointer, so the size of sNano counts
/// toward this layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sSkillResult_Heal_Stamina
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I2)]
	public short iHealNanoStamina;

	[MarshalAs(UnmanagedType.Struct)]
	public sNano Nano;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sSkillResult_Move
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int iMapNum;

	[MarshalAs(UnmanagedType.I4)]
	public int iMoveX;

	[MarshalAs(UnmanagedType.I4)]
	public int iMoveY;

	[MarshalAs(UnmanagedType.I4)]
	public int iMoveZ;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sSkillResult_Resurrect
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int iRegenHP;
}

/// <summary>
/// Mirrors sSkillResult_Heal_Stamina but adds iReduceHP and iHP ahead of the short, so the nested
/// sNano starts after byte 18 plus any alignment padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sSkillResult_Stamina_Self
{
	[MarshalAs(UnmanagedType.I4)]
	public int eCT;

	[MarshalAs(UnmanagedType.I4)]
	public int iID;

	[MarshalAs(UnmanagedType.I4)]
	public int iReduceHP;

	[MarshalAs(UnmanagedType.I4)]
	public int iHP;

	[MarshalAs(UnmanagedType.I2)]
	public short iHealNanoStamina;

	[MarshalAs(UnmanagedType.Struct)]
	public sNano Nano;
}

/// <summary>
/// Size 28 traced: the two UInt64 fields take bytes 0–15, and Pack = 4 then lets the three 4-byte
/// fields follow at 16, 20 and 24 with no tail padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 28)]
public struct sTimeBuff
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iTimeLimit;

	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iTimeDuration;

	[MarshalAs(UnmanagedType.U4)]
	public uint iTimeRepeat;

	[MarshalAs(UnmanagedType.I4)]
	public int iValue;

	[MarshalAs(UnmanagedType.I4)]
	public int iConfirmNum;
}

/// <summary>
/// Holds only the expiry and value from a buffer, with no marshaling attributes.
/// </summary>
public struct sTimeBuffClient
{
	public System.UInt64 iTimeLimit;
	public int iValue;
}

/// <summary>
/// Pairs a client buff with a saved float and a Unity GameObject reference. It has no layout
/// attributes.
/// </summary>
public struct sTimeBuffData
{
	public sTimeBuffClient Buff;
	public float fOldValueSaved;
	public GameObject pEffect;
}

/// <summary>
/// Differs from sTimeBuff in two ways: iTimeRepeat is signed, and a trailing short iTimeFlow at 28
/// is padded out to Size 32.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sTimeBuff_Svr
{
	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iTimeLimit;

	[MarshalAs(UnmanagedType.U8)]
	public System.UInt64 iTimeDuration;

	[MarshalAs(UnmanagedType.I4)]
	public int iTimeRepeat;

	[MarshalAs(UnmanagedType.I4)]
	public int iValue;

	[MarshalAs(UnmanagedType.I4)]
	public int iConfirmNum;

	[MarshalAs(UnmanagedType.I2)]
	public short iTimeFlow;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sTimeLimitItemDeleteInfo2CL
{
	[MarshalAs(UnmanagedType.I4)]
	public int eIL;
    
	[MarshalAs(UnmanagedType.I4)]
	public int iSlotNum;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sTransportationAppearanceData
{
	/// <summary>
	/// The enum is marshaled as a 4-byte integer, which keeps the struct at six 4-byte fields and
	/// 24 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eTransportationType eTT;

	[MarshalAs(UnmanagedType.I4)]
	public int iT_ID;

	[MarshalAs(UnmanagedType.I4)]
	public int iT_Type;

	[MarshalAs(UnmanagedType.I4)]
	public int iX;

	[MarshalAs(UnmanagedType.I4)]
	public int iY;

	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 32)]
public struct sTransportationLoadData
{
	[MarshalAs(UnmanagedType.I4)]
	public int iAISvrID;

	/// <summary>
	/// Here eTT is a plain int, unlike the enum-typed field in sTransportationAppearanceData, so
	/// callers must cast it themselves.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int eTT;

	[MarshalAs(UnmanagedType.I4)]
	public int iT_Type;

	[MarshalAs(UnmanagedType.I4)]
	public int iMapType;

	[MarshalAs(UnmanagedType.I4)]
	public int iMapNum;

	[MarshalAs(UnmanagedType.I4)]
	public int iX;

	[MarshalAs(UnmanagedType.I4)]
	public int iY;

	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
}

/// <summary>
/// Two shorts, each 2 bytes, fill the 4-byte Size exactly.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sQuickSlot
{
	[MarshalAs(UnmanagedType.I2)]
	public short iType;
	[MarshalAs(UnmanagedType.I2)]
	public short iID;
}
