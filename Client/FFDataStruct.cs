/*
 * Declares fixed-layout message structs, each preceded by the message name it carries. They cover
 * chat send results, buddy and player blocking, pickups, transport objects, character creation,
 * naming, selection and deletion, and login failure. None has methods or shared state: the layout
 * attributes let the interop marshaller map each struct onto a block of exactly the declared Size
 * in bytes. CharSet.Unicode makes every inline string take two bytes per character, and Pack = 4
 * lets 8-byte fields start on any 4-byte boundary. Most failure variants add an iErrorCode field
 * to the fields of the matching success struct.
 */
using System;
using System.Runtime.InteropServices;

/************************************************************/
/*  Auto-Generated File, DO NOT MODIFY                        */
/***********************************************************/

// FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 268)]
public struct sP_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iSendPCID ;
	/// <summary>
	/// The string is stored inline as 128 UTF-16 characters, so it takes 256 bytes, and longer text
	/// is cut to fit with room for a terminating null. Offsets are iSendPCID 0, szFreeChat 4,
	/// iEmoteCode 260 and iErrorCode 264, giving the declared 268 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 264)]
public struct sP_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iSendPCID ;
	/// <summary>
	/// This is the same layout as the failure struct above without the trailing error code: 4 + 256
	/// + 4 = 264 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 272)]
public struct sP_FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iSendPCID ;
	/// <summary>
	/// The second leading int pushes the inline string to offset 8, so this layout needs 4 + 4 +
	/// 256 + 4 + 4 = 272 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)] public int iGroupPC_ID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 268)]
public struct sP_FE2CL_REP_SEND_ANY_GROUP_FREECHAT_MESSAGE_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iSendPCID ;
	[MarshalAs(UnmanagedType.I4)] public int iGroupPC_ID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	/// <summary>
	/// This struct is one int shorter than its failure counterpart, so it totals 268 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 272)]
public struct sP_FE2CL_REP_SEND_ANY_GROUP_MENUCHAT_MESSAGE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iSendPCID ;
	[MarshalAs(UnmanagedType.I4)] public int iGroupPC_ID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	/// <summary>
	/// The field order and offsets match the free-chat failure struct above, so both marshal to 272
	/// bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// FE2CL_REP_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 268)]
public struct sP_FE2CL_REP_SEND_ANY_GROUP_MENUCHAT_MESSAGE_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iSendPCID ;
	[MarshalAs(UnmanagedType.I4)] public int iGroupPC_ID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 272)]
public struct sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
	/// <summary>
	/// Because Pack = 4, this long starts at offset 4, right after iErrorCode. Default 8-byte
	/// alignment would move it to 8 and grow the struct to 280 bytes, past the declared 272.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)] public long iToPCUID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 276)]
public struct sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC
{
	[MarshalAs(UnmanagedType.I8)] public long iFromPCUID ;
	/// <summary>
	/// Two longs fill the first 16 bytes, then come the 256-byte string and the emote code: 8 + 8 +
	/// 256 + 4 = 276 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)] public long iToPCUID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 272)]
public struct sP_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
	/// <summary>
	/// The fields and offsets are the same as the buddy free-chat failure struct.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)] public long iToPCUID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 276)]
public struct sP_FE2CL_REP_SEND_BUDDY_MENUCHAT_MESSAGE_SUCC
{
	[MarshalAs(UnmanagedType.I8)] public long iFromPCUID ;
	[MarshalAs(UnmanagedType.I8)] public long iToPCUID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_FREECHAT_MESSAGE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 264)]
public struct sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
	/// <summary>
	/// Here the error code comes first, where the success struct has the sender ID, so both total 4
	/// + 256 + 4 = 264 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 264)]
public struct sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iPC_ID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_MENUCHAT_MESSAGE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 264)]
public struct sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
	/// <summary>
	/// This string is laid out the same way as in the free-chat structs: 128 characters, or 256
	/// bytes inline.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 264)]
public struct sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iPC_ID ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string szFreeChat ;
	[MarshalAs(UnmanagedType.I4)] public int iEmoteCode ;
}

// FE2CL_REP_SET_BUDDY_BLOCK_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_SET_BUDDY_BLOCK_FAIL
{
	/// <summary>
	/// The long is at offset 0 and iErrorCode at 8, giving exactly 12 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)] public long iBuddyPCUID ;
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// FE2CL_REP_SET_BUDDY_BLOCK_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_SET_BUDDY_BLOCK_SUCC
{
	[MarshalAs(UnmanagedType.I8)] public long iBuddyPCUID ;
	/// <summary>
	/// This single signed byte sits at offset 8. Size = 12 pads the struct with three unused bytes
	/// so it matches the failure struct's length.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)] public SByte iBuddySlot ;
}

// FE2CL_REP_SET_PC_BLOCK_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_SET_PC_BLOCK_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iBlock_ID ;
	/// <summary>
	/// Pack = 4 puts this long at offset 4, after iBlock_ID, so iErrorCode lands at 12 and the
	/// total is 16.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)] public long iBlock_PCUID ;
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// FE2CL_REP_SET_PC_BLOCK_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_SET_PC_BLOCK_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iBlock_ID ;
	[MarshalAs(UnmanagedType.I8)] public long iBlock_PCUID ;
	/// <summary>
	/// The signed byte sits at offset 12. Size = 16 adds three padding bytes so this struct is as
	/// long as its failure counterpart.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)] public SByte iBuddySlot ;
}

// FE2CL_REP_SHINY_PICKUP_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1)]
public struct sP_FE2CL_REP_SHINY_PICKUP_FAIL
{
	/// <summary>
	/// This private byte is the struct's only field and gives it the declared 1-byte size. Being
	/// private, it cannot be read by name from outside the struct.
	/// </summary>
	byte ads;
}

// FE2CL_REP_SHINY_PICKUP_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_SHINY_PICKUP_SUCC
{
	[MarshalAs(UnmanagedType.I2)] public Int16 iSkillID ;
	/// <summary>
	/// The enum is marshalled as a 4-byte integer. After the 2-byte iSkillID, two padding bytes
	/// align it to offset 4, which gives the declared 8 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)] public eCharStatusTimeBuffID eCSTB ;
}

// FE2CL_REP_WARP_USE_RECALL_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_WARP_USE_RECALL_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// FE2CL_REQ_LIVE_CHECK
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REQ_LIVE_CHECK
{
	[MarshalAs(UnmanagedType.I4)] public int iTempValue ;
}

// FE2CL_SHINY_AROUND
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_SHINY_AROUND
{
	[MarshalAs(UnmanagedType.I4)] public int iShinyCnt ;
}

// FE2CL_SHINY_ENTER
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sP_FE2CL_SHINY_ENTER
{
	/// <summary>
	/// The nested struct is laid out inline rather than by reference. Size = 24 sets the minimum
	/// native length of this message.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)] public sShinyAppearanceData ShinyAppearanceData ;
}

// FE2CL_SHINY_EXIT
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_SHINY_EXIT
{
	[MarshalAs(UnmanagedType.I4)] public int iShinyID ;
}

// FE2CL_SHINY_NEW
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sP_FE2CL_SHINY_NEW
{
	/// <summary>
	/// This uses the same inline nested layout and 24-byte size as the enter message above.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)] public sShinyAppearanceData ShinyAppearanceData ;
}

// FE2CL_TEXT_MESSAGE
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 256)]
public struct sP_FE2CL_TEXT_MESSAGE
{
	/// <summary>
	/// The struct consists only of this inline string: 128 UTF-16 characters, which is exactly the
	/// declared 256 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] public string wszText ;
}

// FE2CL_TRANSPORTATION_AROUND
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_TRANSPORTATION_AROUND
{
	[MarshalAs(UnmanagedType.I4)] public int iCnt ;
}

// FE2CL_TRANSPORTATION_ENTER
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sP_FE2CL_TRANSPORTATION_ENTER
{
	/// <summary>
	/// The appearance struct is embedded inline, and Size pins the message to at least 24 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)] public sTransportationAppearanceData AppearanceData ;
}

// FE2CL_TRANSPORTATION_EXIT
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_TRANSPORTATION_EXIT
{
	/// <summary>
	/// The enum is marshalled as a 4-byte integer at offset 0, followed by iT_ID at 4, for 8 bytes
	/// in total.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)] public eTransportationType eTT;
	[MarshalAs(UnmanagedType.I4)] public int iT_ID ;
}

// FE2CL_TRANSPORTATION_MOVE
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 28)]
public struct sP_FE2CL_TRANSPORTATION_MOVE
{
	[MarshalAs(UnmanagedType.I4)] public eTransportationType eTT;
	[MarshalAs(UnmanagedType.I4)] public int iT_ID ;
	[MarshalAs(UnmanagedType.I4)] public int iToX ;
	[MarshalAs(UnmanagedType.I4)] public int iToY ;
	[MarshalAs(UnmanagedType.I4)] public int iToZ ;
	[MarshalAs(UnmanagedType.I4)] public int iSpeed ;
	/// <summary>
	/// Six ints occupy offsets 0 through 23, and this Int16 sits at 24. Size = 28 pads the trailing
	/// two bytes to a 4-byte multiple.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)] public Int16 iMoveStyle ;
}

// FE2CL_TRANSPORTATION_NEW
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sP_FE2CL_TRANSPORTATION_NEW
{
	[MarshalAs(UnmanagedType.Struct)] public sTransportationAppearanceData AppearanceData ;
}

// LS2CL_REP_CHANGE_CHAR_NAME_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_LS2CL_REP_CHANGE_CHAR_NAME_FAIL
{
	[MarshalAs(UnmanagedType.I8)] public long iPC_UID ;
	/// <summary>
	/// The signed byte sits at offset 8, and three padding bytes follow so the 4-byte iErrorCode
	/// aligns at 12, giving 16 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)] public SByte iSlotNum ;
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// LS2CL_REP_CHANGE_CHAR_NAME_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 64)]
public struct sP_LS2CL_REP_CHANGE_CHAR_NAME_SUCC
{
	[MarshalAs(UnmanagedType.I8)] public long iPC_UID ;
	[MarshalAs(UnmanagedType.I1)] public SByte iSlotNum ;
	/// <summary>
	/// Both names are inline UTF-16 arrays: 9 characters (18 bytes) starting at offset 10, then 17
	/// characters (34 bytes) at 28. That ends at 62, which is padded to the declared 64.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)] public string szFirstName ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=17)] public string szLastName ;
}

// LS2CL_REP_CHAR_CREATE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_CHAR_CREATE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// LS2CL_REP_CHAR_CREATE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 100)]
public struct sP_LS2CL_REP_CHAR_CREATE_SUCC
{
	[MarshalAs(UnmanagedType.I2)] public Int16 iLevel ;
	/// <summary>
	/// These style and item structs are embedded inline in field order, and Size = 100 fixes the
	/// message's total length.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)] public sPCStyle sPC_Style ;
	[MarshalAs(UnmanagedType.Struct)] public sPCStyle2 sPC_Style2 ;
	[MarshalAs(UnmanagedType.Struct)] public sOnItem sOn_Item ;
}

// LS2CL_REP_CHAR_DELETE_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_CHAR_DELETE_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// LS2CL_REP_CHAR_DELETE_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1)]
public struct sP_LS2CL_REP_CHAR_DELETE_SUCC
{
	/// <summary>
	/// The single signed byte is the whole 1-byte message.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)] public SByte iSlotNum ;
}

// LS2CL_REP_CHAR_INFO
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 288)]
public struct sP_LS2CL_REP_CHAR_INFO
{
	[MarshalAs(UnmanagedType.I1)] public SByte iSlot ;
	[MarshalAs(UnmanagedType.I2)] public Int16 iLevel;
	[MarshalAs(UnmanagedType.Struct)] public sPCStyle sPC_Style ;
	[MarshalAs(UnmanagedType.Struct)] public sPCStyle2 sPC_Style2 ;
	[MarshalAs(UnmanagedType.I4)] public int iX;
	[MarshalAs(UnmanagedType.I4)] public int iY;
	[MarshalAs(UnmanagedType.I4)] public int iZ;
	/// <summary>
	/// ByValArray stores exactly 12 sItemBase entries inline after the coordinates. An array read
	/// back from native memory therefore always has 12 elements, whatever slots are empty.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public sItemBase[] aEquip;
}

// LS2CL_REP_CHAR_SELECT_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_CHAR_SELECT_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// LS2CL_REP_CHAR_SELECT_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1)]
public struct sP_LS2CL_REP_CHAR_SELECT_SUCC
{
	/// <summary>
	/// This private byte only supplies the declared 1-byte size and has no public accessor.
	/// </summary>
	byte adx;
}

// LS2CL_REP_CHECK_CHAR_NAME_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_LS2CL_REP_CHECK_CHAR_NAME_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// LS2CL_REP_CHECK_CHAR_NAME_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 52)]
public struct sP_LS2CL_REP_CHECK_CHAR_NAME_SUCC
{
	/// <summary>
	/// The first name takes 18 bytes at offset 0 and the last name 34 bytes at 18, which adds up
	/// exactly to the declared 52.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=9)] public string szFirstName ;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=17)] public string szLastName ;
}

// LS2CL_REP_CHECK_NAME_LIST_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_LS2CL_REP_CHECK_NAME_LIST_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iFNCode ;
	[MarshalAs(UnmanagedType.I4)] public int iMNCode ;
	[MarshalAs(UnmanagedType.I4)] public int iLNCode ;
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
}

// LS2CL_REP_CHECK_NAME_LIST_SUCC
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 76)]
public struct sP_LS2CL_REP_CHECK_NAME_LIST_SUCC
{
	[MarshalAs(UnmanagedType.I4)] public int iFNCode ;
	[MarshalAs(UnmanagedType.I4)] public int iMNCode ;
	[MarshalAs(UnmanagedType.I4)] public int iLNCode ;
	/// <summary>
	/// Eight longs are stored inline starting at offset 12, which Pack = 4 allows: 12 + 8 × 8 = 76
	/// bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)] public long[] aNameCodeFlag ;
}

// LS2CL_REP_LOGIN_FAIL
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 72)]
public struct sP_LS2CL_REP_LOGIN_FAIL
{
	[MarshalAs(UnmanagedType.I4)] public int iErrorCode ;
	/// <summary>
	/// At 33 UTF-16 characters, this field takes 66 bytes from offset 4 and ends at 70. Size = 72
	/// adds two padding bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst=33)] public string szID ;
}
