/*
 * Declares fixed-size message bodies for the interop marshaler. Every struct uses sequential
 * layout, 4-byte packing, an explicit byte Size and the Unicode character set, and every field
 * names its unmanaged type. When the marshaler converts between a byte buffer and one of these
 * structs, field order, MarshalAs types and SizeConst values together fix each offset. Under Pack
 * = 4 no field aligns beyond four bytes, so smaller fields are padded only up to their own width.
 * Strings are inline UTF-16 arrays at two bytes per character, and several structs carry only a
 * count or share the exact shape of another.
 */
using System;

/// <summary>
/// Offsets are iSlotNum 0, iGender 1, two padding bytes, then iFNCode 4, iLNCode 8 and iMNCode 12.
/// szFirstName starts at 16 and takes 9 characters, or 18 bytes, ending at 34. szLastName starts at
/// 34 and takes 17 characters, or 34 bytes, ending at 68. That is exactly the declared Size, so any
/// change to a field needs Size worked out again.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 68, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_CL2LS_REQ_SAVE_CHAR_NAME
{
    /// <summary>
    /// The two one-byte fields share the first four-byte slot. iFNCode cannot start before offset
    /// 4, because an int aligns to 4 under Pack = 4.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iSlotNum;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iGender;

    /// <summary>
    /// The three int codes sit back to back at offsets 4, 8 and 12 with no padding between them.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iFNCode;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iLNCode;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMNCode;

    /// <summary>
    /// ByValTStr marshalling writes a null terminator inside the SizeConst slots. At most 8
    /// characters of the first name fit, and a longer string is truncated when marshalled out.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 9)]
    public String szFirstName;

    /// <summary>
    /// The same rule applies here: 17 slots hold at most 16 characters plus the terminator. The
    /// field starts at offset 34, which meets the 2-byte alignment UTF-16 needs.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 17)]
    public String szLastName;
}
/// <summary>
/// iPC_ID fills offsets 0 to 7 and iTutorialFlag takes offset 8. The remaining three bytes are
/// padding that brings the body to the declared 12 bytes, a multiple of the 4-byte pack.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_CL2LS_REQ_SAVE_CHAR_TUTOR
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
    public Int64 iPC_UID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iTutorialFlag;
}
/// <summary>
/// The body is one signed byte with no trailing padding, so the raw range is -128 to 127.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 1, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_CL2LS_REQ_SERVER_SELECT
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte ServerNum;
}
/// <summary>
/// The struct has no public fields; the single private byte is its whole one-byte body. No member
/// writes that byte, so it is zero in any default instance.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 1, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_CL2LS_REQ_SHARD_LIST_INFO
{
    private byte padding;
}
/// <summary>
/// This has the same one-byte shape as sP_CL2LS_REQ_SERVER_SELECT, with ShardNum as the only value.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 1, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_CL2LS_REQ_SHARD_SELECT
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte ShardNum;
}

/// <summary>
/// iAnnounceType sits at 0, followed by three padding bytes and iDuringTime at 4. szAnnounceMsg
/// runs from offset 8: 512 UTF-16 characters take 1024 bytes, so 8 + 1024 = 1032, the declared
/// Size.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 1032, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_ANNOUNCE_MSG
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iAnnounceType;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iDuringTime;

    /// <summary>
    /// The 512 slots include the null terminator written by ByValTStr marshalling. A message of 512
    /// characters or more is therefore cut to 511 when marshalled out.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 512)]
    public String szAnnounceMsg;
}
/// <summary>
/// The body holds only a count and carries no per-item entries, so reading this struct alone yields
/// just the number. The same 4-byte shape is used by the PC and shiny structs below and by
/// sP_FE2CL_NPC_AROUND.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_AROUND_DEL_NPC
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPCCnt;
}
/// <summary>
/// This repeats the single-int layout of sP_FE2CL_AROUND_DEL_NPC, with the count in iPCCnt at
/// offset 0.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_AROUND_DEL_PC
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iPCCnt;
}

/// <summary>
/// This is another 4-byte, count-only body, read from offset 0 like the other two.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_AROUND_DEL_SHINY
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iShinyCnt;
}

/// <summary>
/// eTT is an enum marshalled as a 4-byte int at offset 0, and iCnt follows at 4, for 8 bytes. The
/// enum travels as its integer value, so a value with no named member still passes through
/// unchanged.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_AROUND_DEL_TRANSPORTATION
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public eTransportationType eTT;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iCnt;
}

/// <summary>
/// Three 4-byte fields at offsets 0, 4 and 8 fill the 12 bytes exactly. eCT travels as the enum's
/// int value.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_CHARACTER_ATTACK_CHARACTERs
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public eCharType eCT;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iCharacterID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iTargetCnt;
}

/// <summary>
/// This uses the same three-int, 12-byte layout as the attack struct above: eCT at 0, iID at 4 and
/// iConditionBitFlag at 8, with no padding.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_CHAR_TIME_BUFF_TIME_OUT
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public eCharType eCT;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iConditionBitFlag;
}

/// <summary>
/// eCT sits at 0, iID at 4 and the two-byte iTB_ID at 8, followed by two padding bytes to reach 12.
/// The last field is narrower than in the time-out struct, so the two cannot be read through each
/// other.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_CHAR_TIME_BUFF_TIME_TICK
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public eCharType eCT;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iTB_ID;
}
/// <summary>
/// The whole body is one int error code at offset 0.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_ERROR
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iErrorCode;
}

/// <summary>
/// iPC_ID, iSetValueType and iSetValue sit at 0, 4 and 8. This is byte for byte the layout of
/// sP_FE2CL_GM_REP_PC_SET_VALUE, so values copy across one to one.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_GM_PC_CHANGE_VALUE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iSetValueType;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iSetValue;
}

/// <summary>
/// The layout is identical to sP_FE2CL_ANNOUNCE_MSG: type at 0, duration at 4 and a 512-character
/// inline message from 8, for 1032 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 1032, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_GM_REP_PC_ANNOUNCE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iAnnounceType;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iDuringTime;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 512)]
    public String szAnnounceMsg;
}

/// <summary>
/// iTargetPC_UID takes 0 to 7, then eight ints follow: iTargetPC_ID 8, iShardID 12, iMapType 16,
/// iMapID 20, iMapNum 24, iX 28, iY 32 and iZ 36. szTargetPC_FirstName starts at 40 with 10
/// characters (20 bytes, to 60). szTargetPC_LastName starts at 60 with 18 characters (36 bytes),
/// ending at 96.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 96, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_GM_REP_PC_LOCATION
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I8)]
    public Int64 iTargetPC_UID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iTargetPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iShardID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapType;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapNum;

    /// <summary>
    /// The position is carried as three whole ints, not floats.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iX;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iY;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iZ;

    /// <summary>
    /// These name buffers are one slot longer than the 9 and 17 in sP_CL2LS_REQ_SAVE_CHAR_NAME.
    /// After the terminator, 9 and 17 characters survive here against 8 and 16 there, so copying
    /// names between the two structs can cut the last character.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 10)]
    public String szTargetPC_FirstName;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 18)]
    public String szTargetPC_LastName;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 12, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_GM_REP_PC_SET_VALUE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iSetValueType;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iSetValue;
}

/// <summary>
/// Two inline float arrays of five elements take 5 × 4 = 20 bytes each. afRewardRate_FusionMatter
/// therefore starts at offset 20, and the whole body is 40 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 40, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_GM_REP_REWARD_RATE_SUCC
{
    /// <summary>
    /// A default instance leaves this array null. When building one to marshal out, give it five
    /// elements to match SizeConst.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
    public Single[] afRewardRate_Taros;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
    public Single[] afRewardRate_FusionMatter;
}

/// <summary>
/// iInstanceMapNum sits at 0, and the 8-byte iCreateTick sits at 4 rather than 8 because Pack = 4
/// caps alignment at four bytes. Twelve ints follow from 12 to 59, so the body is 4 + 8 + 48 = 60
/// bytes. Reading it with 8-byte alignment would shift every later field by four.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 60, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_INSTANCE_MAP_INFO
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iInstanceMapNum;

    /// <summary>
    /// The field is unsigned 64-bit, so the tick never reads as negative.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U8)]
    public UInt64 iCreateTick;

    /// <summary>
    /// The bounds come as three min/max pairs in X, Y, Z order, at offsets 12, 16, 20, 24, 28 and
    /// 32.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapCoordX_Min;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapCoordX_Max;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapCoordY_Min;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapCoordY_Max;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapCoordZ_Min;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iMapCoordZ_Max;

    /// <summary>
    /// iEP_ID sits at 36, the four top-record values at 40, 44, 48 and 52, and the switch count at
    /// 56.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iEP_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iEPTopRecord_Score;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iEPTopRecord_Rank;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iEPTopRecord_Time;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iEPTopRecord_RingCount;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iEPSwitch_StatusON_Cnt;
}

/// <summary>
/// iPC_ID sits at 0. If the declared Size of 20 matches the fields exactly, the two trailing ints
/// sit at 12 and 16. The nested Nano and any padding after it then take the 8 bytes from offset 4
/// to 11.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 20, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NANO_ACTIVE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    public sNano Nano;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iConditionBitFlag;

    /// <summary>
    /// eCSTB___Add is an enum marshalled as a 4-byte int, the last field of the body.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public eCharStatusTimeBuffID eCSTB___Add;
}

/// <summary>
/// The layout is iPC_ID 0, iBulletID 4, one padding byte, then iSkillID 6. iArg1 to iArg3 follow at
/// 8, 12 and 16, then bNanoDeactive 20, iNanoID 24, iNanoStamina 26, eST 28 and iTargetCnt 32. The
/// body ends at 36 with no trailing padding.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 36, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NANO_SKILL_USE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iPC_ID;

    /// <summary>
    /// iBulletID is one signed byte. The next Int16 aligns to 2, so one padding byte sits between
    /// them.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iBulletID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iSkillID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iArg1;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iArg2;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iArg3;

    /// <summary>
    /// This is a full 4-byte int, not a bool, so any nonzero value is kept as it is rather than
    /// being turned into 1.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int bNanoDeactive;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iNanoID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iNanoStamina;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public eSkillType eST;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iTargetCnt;
}

/// <summary>
/// This has field for field the same 36-byte layout as sP_FE2CL_NANO_SKILL_USE, so the same offsets
/// apply and values copy across one to one.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 36, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NANO_SKILL_USE_SUCC
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iBulletID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iSkillID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iArg1;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iArg2;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iArg3;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int bNanoDeactive;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iNanoID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iNanoStamina;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public eSkillType eST;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iTargetCnt;
}
/// <summary>
/// This is another count-only body of 4 bytes, with the value at offset 0.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_AROUND
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPCCnt;
}

/// <summary>
/// iNPC_ID sits at 0 and iTargetCnt at 4, for 8 bytes with no padding.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_ATTACK_CHARs
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iTargetCnt;
}

/// <summary>
/// This has the same 8-byte shape as sP_FE2CL_NPC_ATTACK_CHARs, with the count in iPCCnt.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 8, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_ATTACK_PCs
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iPCCnt;
}

/// <summary>
/// iNPC_ID sits at 0 and iBulletID at 4. Bullet, its alignment padding and iTargetCnt fill the rest
/// of the 28 bytes, so the marshalled size of sNPCBullet decides where iTargetCnt lands.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 28, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_BULLET_STYLE_HIT
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iBulletID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    public sNPCBullet Bullet;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iTargetCnt;
}
/// <summary>
/// The body is one nested sNPCAppearanceData. Its 36 bytes are that struct's marshalled size plus
/// any trailing padding.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 36, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_ENTER
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    public sNPCAppearanceData NPCAppearanceData;
}
/// <summary>
/// The body is a single 4-byte iNPC_ID at offset 0.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_EXIT
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;
}
/// <summary>
/// iNPC_ID and the target point iToX, iToY, iToZ take offsets 0 to 15, and iBulletID takes offset
/// 16. Bullet and its padding fill the remaining 19 bytes up to 36. That is the same 19 bytes
/// Bullet gets after iBulletID in sP_FE2CL_NPC_ROCKET_STYLE_FIRE.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 36, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_GRENADE_STYLE_FIRE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToX;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToY;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToZ;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iBulletID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    public sNPCBullet Bullet;
}

/// <summary>
/// Five ints take offsets 0 to 19 and the two-byte iMoveStyle sits at 20. Two padding bytes then
/// bring the body to 24.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 24, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_MOVE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToX;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToY;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToZ;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iSpeed;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iMoveStyle;
}
/// <summary>
/// This has the same single-member layout and 36-byte size as sP_FE2CL_NPC_ENTER.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 36, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_NEW
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    public sNPCAppearanceData NPCAppearanceData;
}

/// <summary>
/// iNPC_ID sits at 0, the start point iX, iY, iZ at 4, 8 and 12, and the end point iToX, iToY, iToZ
/// at 16, 20 and 24. iBulletID sits at 28, and Bullet with its padding runs from 29 to 47, for 48
/// bytes in all.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 48, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_ROCKET_STYLE_FIRE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iX;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iY;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iZ;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToX;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToY;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iToZ;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
    public SByte iBulletID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
    public sNPCBullet Bullet;
}

/// <summary>
/// The body is a single 4-byte iNPC_ID.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_SKILL_CANCEL
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;
}

/// <summary>
/// iNPC_ID sits at 0, and iSkillID at 4 and iStyle at 6 share one 4-byte slot. iValue1 to iValue3
/// follow at 8, 12 and 16, and iTargetCnt at 20, for 24 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 24, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_SKILL_CORRUPTION_HIT
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iSkillID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iStyle;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iValue1;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iValue2;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iValue3;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iTargetCnt;
}

/// <summary>
/// This is the hit struct's layout without the trailing iTargetCnt, so it ends at 20.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 20, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_SKILL_CORRUPTION_READY
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iSkillID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iStyle;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iValue1;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iValue2;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iValue3;
}

/// <summary>
/// iNPC_ID sits at 0 and iSkillID at 4, followed by two padding bytes. iVX, iVY and iVZ sit at 8,
/// 12 and 16, for 20 bytes. The padding appears because the Int16 is followed by an int that must
/// align to 4.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4, Size = 20, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
public struct sP_FE2CL_NPC_SKILL_FIRE
{
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iNPC_ID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
    public Int16 iSkillID;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iVX;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iVY;

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
    public int iVZ;
}
