using System;
using System.Runtime.InteropServices;
using CNShared;
#region Error_Notification_From_Unity
// CAUTIONS : These struct are all cpp binary packets and they only have legacy type of variables.(ie.int,int*,..etc)
//			  To display string variables properly inside Unity, we need to pad as many number of 0s as the length of the string + 1 at the end of the string.
//			  UTF-16 is used for Various Type of Language support.
//		      Basically we need to match the type and size of the struct with CPP.
//			  Variable "Pack" specifies the unit of byte block arrangement inside the struct, thus need to be a multiple of the variables total bytes inside the struct.
#endregion

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_CHANNEL_INFO  
{	
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_CHANNEL_INFO_SUCC  
{	
	/// <summary>
	/// SizeConst has no effect on an I4 field; the width comes from the int itself.
	/// </summary>
	[MarshalAs(UnmanagedType.I4, SizeConst = 4)] public int iCurrentChannelNum;
	/// <summary>
	/// The embedded array is laid out inline as exactly 4 sChannelInfo entries, so the packet size
	/// follows from sChannelInfo's own layout.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public sChannelInfo[] aChannelInfo;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_AI_SCRIPT
{
	[MarshalAs(UnmanagedType.I4)] public int PCID;
	/// <summary>
	/// An enum marshaled as I4 must have a 4-byte underlying type, or the field no longer lines up
	/// with the server's int.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)] public eCN_DEV_AIScriptCommand Command;
	[MarshalAs(UnmanagedType.I4)] public int MobID; // eM?_Mob or eM?_NPC
	[MarshalAs(UnmanagedType.I4)] public int InstanceID;
	/// <summary>
	/// ByValTStr with CharSet.Unicode reserves SizeConst UTF-16 chars: 260 chars is 520 bytes.
	/// Longer names are cut to 259 chars plus the terminating null.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]public string ScriptName;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_WARP_USE_NPC
{											// if used for transporation between channels : 
	[MarshalAs(UnmanagedType.I4)] public int iNPC_ID;			//  iFromNPCID - 1
	[MarshalAs(UnmanagedType.I4)] public int iWarpID;			//  iTo
	[MarshalAs(UnmanagedType.I4)] public int iSSP;//Server-Side Prediction, used to corroborate global object tables.
	// the two items the warp may take (ticket, pass), eIL__End when none
	[MarshalAs(UnmanagedType.I4)] public eItemLocation eIL1;
	[MarshalAs(UnmanagedType.I4)] public int iItemSlot1;
	[MarshalAs(UnmanagedType.I4)] public eItemLocation eIL2;
	[MarshalAs(UnmanagedType.I4)] public int iItemSlot2;
}

#if false // the fuller copy of sP_CL2FE_REQ_PC_GOTO is in sP_CL2FE_REQ_PC_GOTO.cs
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_GOTO
{
	[MarshalAs(UnmanagedType.I4)] public int iToX;
	[MarshalAs(UnmanagedType.I4)] public int iToY;
	[MarshalAs(UnmanagedType.I4)] public int iToZ;
}
#endif

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_JUMPTO
{
	[MarshalAs(UnmanagedType.I4)] public int eTargetPCSearchBy;				// eCN_GM_TargetSearchBy
	[MarshalAs(UnmanagedType.I4)] public int iTargetPC_ID;
	/// <summary>
	/// The + 1 leaves room for the null terminator, so a name of exactly iFIRST_NAME_LEN chars
	/// still fits. Each char is 2 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)csDefines.SIZEOF_PC_FIRST_NAME + 1))]			public string szTargetPC_FirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = ((int)csDefines.SIZEOF_PC_LAST_NAME + 1))]			public string szTargetPC_LastName;
	/// <summary>
	/// Pack = 4 aligns this long only to 4 bytes, so its offset depends on the two name widths
	/// above. Changing either constant moves it.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)] public long iTargetPC_UID;
}

#region EP_PARAMETERS
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_EP_RACE_START
{
		[MarshalAs(UnmanagedType.I4)] public int	iStartEcomID;			
		[MarshalAs(UnmanagedType.I4)] public int	iEPRaceMode;			
		[MarshalAs(UnmanagedType.I4)] public int	iEPTicketItemSlotNum;							
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_EP_RACE_END
{
	[MarshalAs(UnmanagedType.I4)] public int iEndEcomID;
	[MarshalAs(UnmanagedType.I4)] public int iEPTicketItemSlotNum;
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_EP_RACE_CANCEL
{		
		[MarshalAs(UnmanagedType.I4)] public int	iStartEcomID;			
};
#endregion

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_BARKER 
{
	[MarshalAs(UnmanagedType.I4)] public int iMissionTaskID;
	[MarshalAs(UnmanagedType.I4)] public int iNPC_ID;
}

#region NANO_PARAMETERS

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NANO_EQUIP
{
	/// <summary>
	/// Two shorts pack into 4 bytes with no padding; both must stay 16-bit to match the server.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)] public short iNanoID;
	[MarshalAs(UnmanagedType.I2)] public short iNanoSlotNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NANO_UNEQUIP
{
	/// <summary>
	/// A lone short gives a 2-byte struct, since its alignment is 2.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)] public short iNanoSlotNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NANO_ACTIVE
{
	[MarshalAs(UnmanagedType.I2)] public short iNanoSlotNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NANO_TUNE
{											// 44 bytes, 352 bits.
	[MarshalAs(UnmanagedType.I2)] public short iNanoID;
	[MarshalAs(UnmanagedType.I2)] public short iTuneID;
	/// <summary>
	/// Marshaling needs an array of at least 10 ints here; a null or shorter array makes the struct
	/// fail to marshal instead of being zero-filled.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public int[] aiNeedItemSlotNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NANO_SKILL_USE
{
	/// <summary>
	/// With Pack = 4 this sbyte is followed by 3 padding bytes, so iArg1 sits at offset 4 and the
	/// struct is 20 bytes (1 + 3 + 4 * 4). Reordering or resizing fields shifts every later offset
	/// and the server reads garbage.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)] public sbyte iBulletID;
	[MarshalAs(UnmanagedType.I4)] public int iArg1;
	[MarshalAs(UnmanagedType.I4)] public int  iArg2;
	[MarshalAs(UnmanagedType.I4)] public int iArg3;

	[MarshalAs(UnmanagedType.I4)] public int iTargetCnt;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_CHARGE_NANO_STAMINA
{
	[MarshalAs(UnmanagedType.I4)] public int iPC_ID;
}
#endregion

#region ITEM_PARAMETERS
#if false // the fuller copy of sP_CL2FE_REQ_PC_GIVE_ITEM is in sP_CL2FE_REQ_PC_GIVE_ITEM.cs
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_GIVE_ITEM
{
	/// <summary>
	/// All six fields are 4 bytes, so offsets are 0, 4, ... 20 and the size is 24. eItemLocation
	/// must stay int-sized.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]  public eItemLocation eIL;
	[MarshalAs(UnmanagedType.I4)]  public int iSlotNum;
	[MarshalAs(UnmanagedType.I4)]  public int iItemNum;
	[MarshalAs(UnmanagedType.I4)]  public int iEquipLocation;
	[MarshalAs(UnmanagedType.I4)]  public int iEquipSlotNum;
	[MarshalAs(UnmanagedType.I4)]  public int iTargetPCID;
}
#endif

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_SAY
{								
	/// <summary>
	/// The message is cut to CHAT_MESSAGE_MAX_LEN - 1 UTF-16 chars so the null terminator fits.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)csDefines.CHAT_MAX_STRING)] public string szSay;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_ITEM_CHEST_OPEN
{
	[MarshalAs(UnmanagedType.I4)]  public eItemLocation eIL;
	[MarshalAs(UnmanagedType.I4)]  public int iSlotNum;
	/// <summary>
	/// ChestItem is stored inline after the two ints, starting at offset 8.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct, SizeConst = 8)]  public sItemBase ChestItem;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_ITEM_MOVE
{
	[MarshalAs(UnmanagedType.I4)]  public eItemLocation eFrom;
	[MarshalAs(UnmanagedType.I4)]  public int iFromSlotNum;
	[MarshalAs(UnmanagedType.I4)]  public eItemLocation eTo;
	[MarshalAs(UnmanagedType.I4)]  public int iToSlotNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_ITEM_USE
{
	[MarshalAs(UnmanagedType.I4)] public eItemLocation eIL;
	[MarshalAs(UnmanagedType.I4)] public int iSlotNum;
	/// <summary>
	/// The short is padded out to 4, making the struct 12 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)] public short iNanoSlot;
}
#endregion

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT
{
	[MarshalAs(UnmanagedType.I4)]  public int iID_From;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode; // eCN_AvatarEmotes
}

#region Supplementary
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NPC_SUMMON
{
		[MarshalAs(UnmanagedType.I4)]  public int iNPCType;
		/// <summary>
		/// The trailing short brings the size to 8 bytes after padding.
		/// </summary>
		[MarshalAs(UnmanagedType.I2)] public short iNPCCnt;
}
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NPC_UNSUMMON
{
		[MarshalAs(UnmanagedType.I4)]  public int iNPC_ID;
}

#endregion

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_NEW
{
	/// <summary>
	/// The long comes first, so no padding is needed; the struct is 16 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]  public long Appearance;
	[MarshalAs(UnmanagedType.I4)]  public int iPC_UID;
	[MarshalAs(UnmanagedType.I4)]  public int iClass;
}



#region BUDDY_FRIEND_PARAMETERS

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY
{
	/// <summary>
	/// Three padding bytes follow this sbyte, and iBuddyPCUID starts at offset 8. The struct is 16
	/// bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]  public sbyte iAcceptFlag;
	[MarshalAs(UnmanagedType.I4)]  public int iBuddyID;
	[MarshalAs(UnmanagedType.I8)]  public long iBuddyPCUID;
}

/// <summary>
/// An empty struct still reports 1 byte from Marshal.SizeOf, not 0. The request carries no payload
/// beyond its type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_GET_BUDDY_STATE
{
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_PC_BUDDY_STATE
{
	/// <summary>
	/// With only 1-byte fields, the alignment is 1 and the struct is 2 bytes, with no padding
	/// added.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]  public sbyte iBuddyListSlot;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iBuddyPCState;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_GET_BUDDY_STYLE
{
	[MarshalAs(UnmanagedType.I8)]  public long iBuddyPCUID;
	/// <summary>
	/// The trailing sbyte is padded up to a 4-byte multiple, so the struct is 12 bytes, not 9.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]  public sbyte iBuddySlot;
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_PC_BUDDY_STYLE
{
	/// <summary>
	/// 8 bytes for the UID plus 11 sbytes gives 19, padded to 20 under Pack = 4. Field order must
	/// match the server's.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]  public long iBuddyPCUID;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iBuddySlot;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_Gender;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_FaceStyle;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_HairStyle;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_HeadColor;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_FaceColor;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_HairColor;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_SkinColor;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_EyeColor;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_BodyStyle;
	[MarshalAs(UnmanagedType.I1)]  public sbyte iPC_Style_Pants;

};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_GET_BUDDY_LOCATION
{
	[MarshalAs(UnmanagedType.I8)]  public long iBuddyPCUID;
	/// <summary>
	/// As with the style request, the trailing sbyte makes the size 12 bytes, 3 of them padding.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]  public sbyte iSlotNum;
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_GET_BUDDY_LOCATION_SUCC
{
	/// <summary>
	/// The search-by value is carried as a plain int here, unlike the teleport request, which types
	/// it as the enum. Both are 4 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]  public int eTargetPCSearchBy;			// eCN_GM_TargetSearchBy
	[MarshalAs(UnmanagedType.I4)]  public int iTargetPC_ID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)csDefines.SIZEOF_PC_FIRST_NAME + 1)]		public string szTargetPC_FirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)csDefines.SIZEOF_PC_LAST_NAME + 1)]		public string szTargetPC_LastName;
	[MarshalAs(UnmanagedType.I8)]  public long iTargetPC_UID;
	[MarshalAs(UnmanagedType.I4)]  public int iFromX;
	[MarshalAs(UnmanagedType.I4)]  public int iFromY;
	[MarshalAs(UnmanagedType.I4)]  public int iFromZ;
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_REP_GET_BUDDY_LOCATION_FAIL
{
	[MarshalAs(UnmanagedType.I4)]  public int iErrorCode;
	/// <summary>
	/// iErrorCode comes first, so every later field sits 4 bytes further on than in the success
	/// reply.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]  public int eTargetSearchBy;				// eCN_GM_TargetSearchBy
	[MarshalAs(UnmanagedType.I4)]  public int iTargetPC_ID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)csDefines.SIZEOF_PC_FIRST_NAME + 1)]	public string szTargetPC_FirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)csDefines.SIZEOF_PC_LAST_NAME + 1)]		public string szTargetPC_LastName;
	[MarshalAs(UnmanagedType.I8)]  public long iTargetPC_UID;
};
#endregion

#region GM Params

// Configure in-game rates. (GM PARAMETERS)
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_GM_REQ_REWARD_RATE
{
	/// <summary>
	/// Four ints make a 16-byte packet; the same layout serves both get and set, chosen by iGetSet.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]  public int iGetSet;
	[MarshalAs(UnmanagedType.I4)]  public int iRewardType;
	[MarshalAs(UnmanagedType.I4)]  public int iRewardRateIndex;
	[MarshalAs(UnmanagedType.I4)]  public int iSetRateValue;
};

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_GM_REQ_SET_PC_SKILL
{
	[MarshalAs(UnmanagedType.I4)]  public int iSkillSlotNum;
	[MarshalAs(UnmanagedType.I4)]  public int iSkillID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_GM_REQ_TARGET_PC_TELEPORT
{											
	[MarshalAs(UnmanagedType.I4)] public int iPC_ID;
	[MarshalAs(UnmanagedType.I4)] public eCN_GM_TargetSearchBy eTargetPCSearchBy;
	[MarshalAs(UnmanagedType.I4)] public int iTargetPC_ID;
	/// <summary>
	/// These name widths are literal char counts and do not follow CNStructs; they must stay equal
	/// to what the server expects, at 2 bytes per char.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]			public string szTargetPC_FirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]			public string szTargetPC_LastName;
	/// <summary>
	/// The long follows 28 chars (56 bytes) of names and is aligned to 4 under Pack = 4.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)] public long iTargetPC_UID;
	[MarshalAs(UnmanagedType.I4)] public eCN_GM_TeleportType eTeleportType;
	[MarshalAs(UnmanagedType.I4)] public int iToMapType;
	[MarshalAs(UnmanagedType.I4)] public int iToMap;
	[MarshalAs(UnmanagedType.I4)]  public int iToX;
	[MarshalAs(UnmanagedType.I4)]  public int iToY;
	[MarshalAs(UnmanagedType.I4)]  public int iToZ;
	[MarshalAs(UnmanagedType.I4)]  public eCN_GM_TargetSearchBy eGoalPCSearchBy;
	[MarshalAs(UnmanagedType.I4)]  public int iGoalPC_ID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]			public string szGoalPC_FirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]			public string szGoalPC_LastName;
	[MarshalAs(UnmanagedType.I8)]  public long iGoalPC_UID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_GM_REQ_TARGET_PC_SPECIAL_STATE_ONOFF
{
	[MarshalAs(UnmanagedType.I4)] public eCN_GM_TargetSearchBy eTargetSearchBy;
	[MarshalAs(UnmanagedType.I4)] public int	iTargetPC_ID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]	public string	szTargetPC_FirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 18)]		public string	szTargetPC_LastName;
	[MarshalAs(UnmanagedType.I8)] public long	iTargetPC_UID;
	[MarshalAs(UnmanagedType.I4)] public int	iONOFF;
	/// <summary>
	/// The final sbyte carries 3 bytes of trailing padding, which the server must also count.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)] public sbyte	iSpecialStateFlag;
}

#endregion

#region STREET_STALL_PARAMETERS
// STREET STALL //
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY
{
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallPC_ID;
	/// <summary>
	/// The first int is the position in the chosen product list, and the second is the slot in the
	/// buyer's inventory.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]  public int iItemListNum; //선택한 상품리스트에서의 순서
	[MarshalAs(UnmanagedType.I4)]  public int iEmptyInvenSlotNum; // 구매하는 플레이어의 인벤에서 슬롯;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST
{
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallPC_ID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)] // int, int
public struct sP_FE2CL_PC_STREETSTALL_ITEM_LIST
{
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallPC_ID;
	[MarshalAs(UnmanagedType.I4)]  public int iStallItemListCnt;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_LS2FE_REQ_STREETSTALL_FIND
{
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_PC_STREETSTALL_REQ_READY
{
	/// <summary>
	/// The value is a position given as coordinates.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallItemInvenSlotNum; // 좌표로 위치 값
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_PC_STREETSTALL_REQ_SALE_START
{
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallItemInvenSlotNum; // 좌표로 위치 값
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REQ_SALE_START
{
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_PC_STREETSTALL_REQ_CANCEL
{
	[MarshalAs(UnmanagedType.I4)]  public int iPC_ID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REQ_CANCEL
{
	[MarshalAs(UnmanagedType.I4)]  public int iStreetStallPC_ID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM
{
	[MarshalAs(UnmanagedType.I4)]  public int iItemListNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REQ_UNREGIST_ITEM
{
	[MarshalAs(UnmanagedType.I4)]  public int iItemListNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM
{
	[MarshalAs(UnmanagedType.I4)]  public int iItemListNum; // 상품인벤에서 위치;
	[MarshalAs(UnmanagedType.I4)]  public int iItemInvenSlotNum; // 좌표로 위치 값
	/// <summary>
	/// Item is embedded inline, with its own layout, between the two ints; its size shifts the
	/// offset of iPrice.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct, SizeConst = AssetConstantClient.ITEM_TRADE_DATA_SIZE)]  public sItemBase Item;
	[MarshalAs(UnmanagedType.I4)]  public int iPrice;
}

#if false // the fuller copy of sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC is in Packet.cs
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iItemListNum; // 상품인벤에서 위치;
	[MarshalAs(UnmanagedType.Struct)] public sItemBase Item;
	[MarshalAs(UnmanagedType.I4)] public int iPrice;
	[MarshalAs(UnmanagedType.I4)] public int iStreetStallPC_ID;

}
#endif

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_FE2CL_PC_STREETSTALL_EDIT_ARTICLE
{
	/// <summary>
	/// 0 is the nickname, 1 is the introduction text and 2 stops the sale.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)] public eStreetStallEditArticle iEditArticle; //0:닉넴 1:소개문 2:판매중지
	/// <summary>
	/// The width is iEP_NAME_LEN + 1 chars for every kind of edit, so longer values are cut.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = CNStructs.iEP_NAME_LEN + 1)] public string szValue;
}
#endregion

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REP_LIVE_CHECK
{
	[MarshalAs(UnmanagedType.I4)]  public int iTempValue;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NPC_GROUP_INVITE
{
	[MarshalAs(UnmanagedType.I4)]  public int iNPC_ID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NPC_GROUP_KICK
{
	[MarshalAs(UnmanagedType.I4)]  public int iNPC_ID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NPC_INTERACTION
{
	[MarshalAs(UnmanagedType.I4)]  public int iNPC_ID;
	/// <summary>
	/// bFlag is a 4-byte int, not a bool, so it keeps the server's int width.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]  public int bFlag;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_NPC_GROUP_SUMMON
{
	[MarshalAs(UnmanagedType.I4)]  public int iNPCGroupType;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_ATTACK_NPCs
{
	[MarshalAs(UnmanagedType.I4)] public int iNPCCnt;
}



[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_ATTACK_CHARs
{
	[MarshalAs(UnmanagedType.I4)] public int iTargetCnt;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode) ]
public struct sP_CL2FE_REQ_EP_GET_RING
{
	[MarshalAs(UnmanagedType.I4)]  public int iRingLID;
}

#region EP_PARAMS_PLUS
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_EP_RANK_GET_LIST
{
	[MarshalAs(UnmanagedType.I4)] public int iRankListPageNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_EP_RANK_GET_DETAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iEP_ID;
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_EP_RANK_GET_PC_INFO
{
	[MarshalAs(UnmanagedType.I4)] public int iEP_ID;
	/// <summary>
	/// 9 and 17 chars are fixed widths (18 and 34 bytes), each including the null terminator;
	/// longer names are truncated.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)] public string szFirstName;		// UTF-16
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string szLastName;		// UTF-16
}
#endregion

#region IM_PARAMETERS
// IM Switch Change
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_IM_CHANGE_SWITCH_STATUS
{
	[MarshalAs(UnmanagedType.I4)] public int iSwitchLID;
}
#endregion

#region PC_BANK_PARAMETERS
#region BANK_OPEN_CLOSE
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_BANK_OPEN
{
	[MarshalAs(UnmanagedType.I4)] public int iPC_ID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_PC_BANK_CLOSE
{
	[MarshalAs(UnmanagedType.I4)] public int iPC_ID;
}
#endregion
#endregion

#region PARTY_GROUPS_PARAMETERS

/// <summary>
/// Like the other empty requests, this struct has a marshaled size of 1 byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_GET_GROUP_STYLE
{
}

[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public struct sP_CL2FE_REQ_GET_MEMBER_STYLE
{
	[MarshalAs(UnmanagedType.I4)]  public int iMemberID;
	/// <summary>
	/// After the 4-byte int the long is aligned to 4, not 8, under Pack = 4. It sits at offset 4,
	/// and the size is 12.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]  public long iMemberUID;
};

#endregion
