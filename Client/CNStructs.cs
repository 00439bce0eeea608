/*
 * Declares value types whose field order, packing and total byte size are fixed by StructLayout
 * and MarshalAs, so that Marshal can copy them to and from flat unmanaged buffers. Every string is
 * a fixed-width inline UTF-16 field and every array is an inline fixed-count block, so no struct
 * holds a pointer. Several records nest inside larger ones: sPCStyle, sNano and sItemBase are
 * embedded by value in sPCAppearanceData, sPCLoadData2CL and others, so changing one of them
 * shifts every offset in the structs that contain it.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

/// <summary>
/// Three four-byte fields fill exactly the declared 12 bytes. eAT is an enum marshaled as I4, and
/// bCharged is a plain int, so any value passes through unchanged rather than being narrowed to a
/// bool.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sPCBullet
{
    [MarshalAs(UnmanagedType.I4)]
    public eAttackType eAT;
    [MarshalAs(UnmanagedType.I4)]
    public int iID;
    [MarshalAs(UnmanagedType.I4)]
    public int bCharged;
}

/// <summary>
/// A single I4 flag, so the declared Size of 4 equals the field size and there is no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_CL2FE_DOT_DAMAGE_ONOFF
{
    [MarshalAs(UnmanagedType.I4)]
    public int iFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_CL2FE_DOT_HEAL_ONOFF
{
    [MarshalAs(UnmanagedType.I4)]
    public int iFlag;
}

/// <summary>
/// Offsets: iPC_ID 0, eTargetSearchBy 4, iTargetPC_ID 8, first name 12 to 32 (10 chars × 2 bytes),
/// last name 32 to 68 (18 × 2), UID 68 to 76, which matches Size 76.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 76)]
public struct sP_CL2FE_GM_REQ_KICK_PLAYER
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;

    [MarshalAs(UnmanagedType.I4)]
    public eCN_GM_TargetSearchBy eTargetSearchBy;

    [MarshalAs(UnmanagedType.I4)]
    public int iTargetPC_ID;

    /// <summary>
    /// With CharSet.Unicode, SizeConst counts UTF-16 characters, not bytes. The marshaler truncates
    /// a longer string and keeps room for the terminator, so at most 9 visible characters survive
    /// here.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
    public string szTargetPC_FirstName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]
    public string szTargetPC_LastName;

    /// <summary>
    /// Pack 4 lets this Int64 start at offset 68 instead of being pushed to 72; with 8-byte packing
    /// the struct would grow to 80 and no longer match Size.
    /// </summary>
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iTargetPC_UID;
}

/// <summary>
/// iAreaType sits at 0 and iAnnounceType at 1, then 2 padding bytes so iDuringTime starts at 4. The
/// 512-character message occupies 8 to 1032, matching Size 1032.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1032)]
public struct sP_CL2FE_GM_REQ_PC_ANNOUNCE
{
    [MarshalAs(UnmanagedType.I1)]
    public SByte iAreaType;

    [MarshalAs(UnmanagedType.I1)]
    public SByte iAnnounceType;

    [MarshalAs(UnmanagedType.I4)]
    public int iDuringTime;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szAnnounceMsg;
}

/// <summary>
/// The same target fields as the kick request without the leading iPC_ID: 4 + 4 + 20 + 36 = 64
/// bytes, then the UID at 64 gives 72.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 72)]
public struct sP_CL2FE_GM_REQ_PC_LOCATION
{
    [MarshalAs(UnmanagedType.I4)]
    public eCN_GM_TargetSearchBy eTargetSearchBy;

    [MarshalAs(UnmanagedType.I4)]
    public int iTargetPC_ID;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
    public string szTargetPC_FirstName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]
    public string szTargetPC_LastName;

    [MarshalAs(UnmanagedType.I8)]
    public Int64 iTargetPC_UID;
}

/// <summary>
/// The sbyte takes offset 0 and the 2-byte-aligned string starts at 2, giving 2 + 1024 = 1026. The
/// widest member is 2 bytes, so Pack 4 adds no rounding up to 1028.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1026)]
public struct sP_CL2FE_GM_REQ_PC_MOTD_REGISTER
{
    [MarshalAs(UnmanagedType.I1)]
    public SByte iType;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
    public string szSystemMsg;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_CL2FE_GM_REQ_PC_SET_VALUE
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;

    [MarshalAs(UnmanagedType.I4)]
    public int iSetValueType;

    [MarshalAs(UnmanagedType.I4)]
    public int iSetValue;
}

/// <summary>
/// 4 bytes of iPC_ID plus 1 byte of flag is 5, which the int alignment rounds up to the declared 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_CL2FE_GM_REQ_PC_SPECIAL_STATE_SWITCH
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;

    [MarshalAs(UnmanagedType.I1)]
    public SByte iSpecialStateFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sNPCLocationData
{
    [MarshalAs(UnmanagedType.I4)]
    public int iNPC_Type;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;
    [MarshalAs(UnmanagedType.I4)]
    public int iRoute;
}

/// <summary>
/// Has no StructLayout or MarshalAs, so it uses the default sequential layout for C# structs. All
/// three fields are blittable ints, giving 12 bytes.
/// </summary>
public struct sNanoInfo
{
    public int iNanoID;
    public int iNanoStamina;
    public int iNanoSkillID;
}

/// <summary>
/// Two Int16 fields with Pack 2 take 4 bytes with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 2, Size = 4)]
public struct sNanoBank
{
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iSkillID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iStamina;
}

/// <summary>
/// Three Int16 fields total 6 bytes; the widest member is 2 bytes, so Pack 4 adds nothing. An
/// embedded array of three sNano, as in sPCRegenData, therefore takes 18 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 6)]
public struct sNano
{
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iSkillID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iStamina;
}

/// <summary>
/// Seven Int16 fields total 14 bytes, which matches Size with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 14)]
public struct sOnItem
{
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipHandID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipUBID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipLBID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipFootID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipHeadID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipFaceID;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipBackID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 10)]
public struct sOnItem_Index
{
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipUBID_index;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipLBID_index;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iEquipFootID_index;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iFaceStyle;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iHairStyle;
}

/// <summary>
/// Offsets: iID 0, PCStyle 4 to 80, iConditionBitFlag 80, the two sbytes at 84 and 85, iLv 86, then
/// six ints from 88 to 112, where ItemEquip begins.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 316)]
public struct sPCAppearanceData
{
    [MarshalAs(UnmanagedType.I4)]
    public int iID;
    [MarshalAs(UnmanagedType.Struct)]
    public sPCStyle PCStyle;
    [MarshalAs(UnmanagedType.I4)]
    public int iConditionBitFlag;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iPCState;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iSpecialState;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iLv;
    [MarshalAs(UnmanagedType.I4)]
    public int iHP;
    [MarshalAs(UnmanagedType.I4)]
    public int iMapNum;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;
    /// <summary>
    /// A ByValArray block must supply SizeConst elements: a shorter managed array makes
    /// StructureToPtr throw ArgumentException, and PtrToStructure always allocates exactly 12.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public sItemBase[] ItemEquip;
    [MarshalAs(UnmanagedType.Struct)]
    public sNano Nano;
    [MarshalAs(UnmanagedType.I4)]
    public eRideType eRT;
}

/// <summary>
/// The layout starts with iUserLevel at 0 and 2 padding bytes, then PCStyle from 4 to 80, PCStyle2
/// from 80 to 83, and iLevel at 84 after 1 more padding byte. Every embedded array below must be
/// filled to its SizeConst before marshaling.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 3172)]
public struct sPCLoadData2CL
{
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iUserLevel;
    [MarshalAs(UnmanagedType.Struct)]
    public sPCStyle PCStyle;
    [MarshalAs(UnmanagedType.Struct)]
    public sPCStyle2 PCStyle2;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iLevel;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iMentor;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iMentorCount;
    [MarshalAs(UnmanagedType.I4)]
    public int iHP;
    [MarshalAs(UnmanagedType.I4)]
    public int iBatteryW;
    [MarshalAs(UnmanagedType.I4)]
    public int iBatteryN;
    [MarshalAs(UnmanagedType.I4)]
    public int iCandy;
    [MarshalAs(UnmanagedType.I4)]
    public int iFusionMatter;
    /// <summary>
    /// This sbyte sits at offset 112, so 3 padding bytes follow and iMapNum starts at 116.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public SByte iSpecialState;
    [MarshalAs(UnmanagedType.I4)]
    public int iMapNum;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public sItemBase[] aEquip;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public sItemBase[] aInven;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public sItemBase[] aQInven;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
    public sNano[] aNanoBank;
    /// <summary>
    /// Three Int16 entries take 6 inline bytes; the separate sPC_NanoSlots struct declares its
    /// slots as int, so the two layouts are not interchangeable.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public Int16[] aNanoSlots;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iActiveNanoSlotNum;
    [MarshalAs(UnmanagedType.I4)]
    public int iConditionBitFlag;
    [MarshalAs(UnmanagedType.I4)]
    public eCharStatusTimeBuffID eCSTB___Add;
    [MarshalAs(UnmanagedType.Struct)]
    public sTimeBuff TimeBuff;
    /// <summary>
    /// 32 Int64 values take 256 bytes. Because of Pack 4 they are aligned to 4 bytes, not 8.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public Int64[] aQuestFlag;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public Int64[] aRepeatQuestFlag;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
    public sRunningQuest[] aRunningQuest;
    [MarshalAs(UnmanagedType.I4)]
    public int iCurrentMissionID;
    [MarshalAs(UnmanagedType.I4)]
    public int iWarpLocationFlag;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public Int64[] aWyvernLocationFlag;
    [MarshalAs(UnmanagedType.I4)]
    public int iBuddyWarpTime;
    [MarshalAs(UnmanagedType.I4)]
    public int iFatigue;
    [MarshalAs(UnmanagedType.I4)]
    public int iFatigue_Level;
    [MarshalAs(UnmanagedType.I4)]
    public int iFatigueRate;
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iFirstUseFlag1;
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iFirstUseFlag2;
    /// <summary>
    /// This is the last field. Size 3172 acts as a minimum, so if the fields total less, the
    /// remainder is trailing padding; if they total more, Size is ignored.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
    public int[] aiPCSkill;
}

/// <summary>
/// Five ints take 0 to 20 and iActiveNanoSlotNum takes 20 to 22. The 2-byte-aligned Nanos array
/// then fills 22 to 40 (3 × 6), matching Size 40.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 40)]
public struct sPCRegenData
{
    [MarshalAs(UnmanagedType.I4)]
    public int iHP;
    [MarshalAs(UnmanagedType.I4)]
    public int iMapNum;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iActiveNanoSlotNum;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public sNano[] Nanos;
}

/// <summary>
/// Seven ints take 0 to 28 and the two sbytes take 28 and 29, so Nano fits in 30 to 36 with no
/// trailing padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 36)]
public struct sPCRegenDataForOtherPC
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;
    [MarshalAs(UnmanagedType.I4)]
    public int iHP;
    [MarshalAs(UnmanagedType.I4)]
    public int iX;
    [MarshalAs(UnmanagedType.I4)]
    public int iY;
    [MarshalAs(UnmanagedType.I4)]
    public int iZ;
    [MarshalAs(UnmanagedType.I4)]
    public int iAngle;
    [MarshalAs(UnmanagedType.I4)]
    public int iConditionBitFlag;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iPCState;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iSpecialState;

    [MarshalAs(UnmanagedType.Struct)]
    public sNano Nano;    
}

/// <summary>
/// Offsets: UID 0 to 8, iNameCheck 8, first name from 10 (after 1 padding byte) to 28, last name 28
/// to 62, eight sbytes 62 to 70, and iClass at 72 after 2 padding bytes, ending at 76. This is
/// 4-byte aligned, which is why it starts at offset 4 inside other structs.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 76)]
public struct sPCStyle
{
    [MarshalAs(UnmanagedType.I8)]
    public Int64 iPC_UID;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iNameCheck;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
    public string szFirstName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
    public string szLastName;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iGender;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iFaceStyle;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iHairStyle;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iHairColor;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iSkinColor;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iEyeColor;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iHeight;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iBody;
    [MarshalAs(UnmanagedType.I4)]
    public int iClass;
}

/// <summary>
/// Three single bytes with 1-byte alignment, so this type can start at any offset, such as 80 in
/// sPCLoadData2CL.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 3)]
public struct sPCStyle2
{
    [MarshalAs(UnmanagedType.I1)]
    public SByte iAppearanceFlag;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iTutorialFlag;
    [MarshalAs(UnmanagedType.I1)]
    public SByte iPayzoneFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sPC_BATTERYs
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;
    [MarshalAs(UnmanagedType.I4)]
    public int iBatteryW;
    [MarshalAs(UnmanagedType.I4)]
    public int iBatteryN;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sPC_HP
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;
    [MarshalAs(UnmanagedType.I4)]
    public int iHP;
}

/// <summary>
/// iPC_ID takes 0 to 4, Nano 4 to 10, and the slot number 10 to 12, with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sPC_Nano
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;
    [MarshalAs(UnmanagedType.Struct)]
    public sNano Nano;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iActiveNanoSlotNum;
}

/// <summary>
/// Three ints take 12 bytes and the Int16 brings the total to 14, which the 4-byte alignment rounds
/// up to 16.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sPC_NanoSlots
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] aNanoSlots;
    [MarshalAs(UnmanagedType.I2)]
    public Int16 iActiveNanoSlotNum;
}

/// <summary>
/// Offsets: iPC_ID 0, UID 4 to 12 (Pack 4 allows the 4-byte start), iNameCheck 12, first name 14 to
/// 32, last name 32 to 66, iSpecialState 66, iLv 68, then eight ints 72 to 104, Nano 104 to 110,
/// rounded up to 112.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 112)]
public struct sPCGroupMemberInfo
{
    [MarshalAs(UnmanagedType.I4)]
    public int iPC_ID;

    [MarshalAs(UnmanagedType.U8)]
    public ulong iPCUID;

    [MarshalAs(UnmanagedType.I1)]
    public SByte iNameCheck;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
    public string szFirstName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
    public string szLastName;

    [MarshalAs(UnmanagedType.I1)]
    public SByte iSpecialState;

    [MarshalAs(UnmanagedType.I2)]
    public Int16 iLv;

    [MarshalAs(UnmanagedType.I4)]
    public int iHP;

    [MarshalAs(UnmanagedType.I4)]
    public int iMaxHP;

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

    /// <summary>
    /// Held as a four-byte int, so any nonzero value is carried unchanged.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int bNano;

    [MarshalAs(UnmanagedType.Struct)]
    public sNano Nano;
}

/// <summary>
/// iSlotNum takes the first 4 bytes and the embedded sItemBase follows it inline; Size fixes the
/// total at 16.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sNanoTuneNeedItemInfo2CL
{
    [MarshalAs(UnmanagedType.I4)]
    public int iSlotNum;
    [MarshalAs(UnmanagedType.Struct)]
    public sItemBase ItemBase;
}

namespace CNShared
{
    /// <summary>
    /// Name lengths of the shared structs that have no csDefines size (the PC name lengths are
    /// csDefines.SIZEOF_PC_FIRST_NAME and SIZEOF_PC_LAST_NAME); each counts without the terminator.
    /// </summary>
    public static class CNStructs
    {
        /// <summary>
        /// As a const, this value is compiled into every assembly that reads it, so changing it
        /// requires recompiling those callers.
        /// </summary>
        public const int iEP_NAME_LEN = 32;
    }
}
