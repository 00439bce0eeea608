using System;
using System.Runtime.InteropServices;

// 251
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 276)]
public struct sP_FE2CL_REP_PC_TRADE_EMOTES_CHAT_FAIL 
{
	/// <summary>
	/// Three int ids start the reply. It shares this header with the trade register and unregister
	/// replies.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 이모트 요청 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 이모트 요청자 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID 이모트만 사용 시 = 0
	/// <summary>
	/// CharSet.Unicode makes this 128-character buffer take 256 bytes, so the layout is 12 + 256 +
	/// 8 = 276, which matches Size. The string holds at most 127 characters, because ByValTStr
	/// keeps one slot for the terminating null.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public String szFreeChat; // 자유 입력 채팅 
	[MarshalAs(UnmanagedType.I4)]
	public int iEmoteCode; // 이모트 코드 이모트만 사용 시 = 0
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // 에러 코드  = 1 = 이모트 실패 
}

// 244
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL {
	/// <summary>
	/// Four ints take exactly 16 bytes, with no padding.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 이모트 요청 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 이모트 요청자 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID
    // 현재 값은 0, 대상자 NPCI ID =0
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // 에러 코드 = 1 = 트레이드 등록 실패 
}

// 243
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 44)]
public struct sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 이모트 요청 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 이모트 요청자 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID
    // 현재 값은 0, 대상자 NPCID =0 
	[MarshalAs(UnmanagedType.Struct)]
	public sItemTrade TradeItem;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemTrade InvenItem; // 이전 칸에 있던 아이템 정보 빈칸이면 Count = 0
}

// 246
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 이모트 요청 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 이모트 요청자 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID
	// 현재 값은 0, 대상자 NPCID =0 
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // 에러 코드  = 1 = 트레이드 등록 취소 실패
}

// 245
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 44)]
public struct sP_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 이모트 요청 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 이모트 요청자 ID 
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID
	// 현재 값은 0, 대상자 NPCID =0 
	[MarshalAs(UnmanagedType.Struct)]
	public sItemTrade TradeItem;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemTrade InvenItem; // 이전 칸에 있던 아이템 정보 빈칸이면 Count = 0
}

// 228
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_TRADE_OFFER {
	/// <summary>
	/// Three ints fill the 12 bytes. The offer, cancel, refusal and success replies all share this
	/// layout.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 거래 요청 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 거래 요청자 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID : 거래 요청을 받는 캐릭터의 SN
}

// 233
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_PC_TRADE_OFFER_ABORT {
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 거래 요청 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 거래 요청자 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID : 거래 요청을 받는 캐릭터의 SN
	/// <summary>
	/// Three ints plus this 2-byte code is 14 bytes, and Size rounds the reply up to 16. Widening
	/// the code to an int would fill that space, but the sender's layout has to change in step.
	/// </summary>
	[MarshalAs(UnmanagedType.I2)]
	public short iErrorCode; 
	// 1 = 이미 다른 유저와 거래 중 
	// 2 = 대상자 휴대폰 잠금 
	// 3 = 인벤토리 여유 공간 없음 
	// 4 = 퀘스트 인벤토리 여유 공간 없음 
	// 5 = 대상자 접속 중지 GM 요청
}

// 235
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_TRADE_OFFER_CANCEL {
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 거래 요청 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 거래 요청자 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID : 거래 요청을 받는 캐릭터의 SN
}

// 234
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL {
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 거래 요청 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 거래 요청자 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID : 거래 요청을 받는 캐릭터의 SN
}

// 229
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_TRADE_OFFER_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iID_Request; // 거래 요청 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_From; // 거래 요청자 ID : 요청 캐릭터의 SN
	[MarshalAs(UnmanagedType.I4)]
	public int iID_To; // 이모트 요청 대상자 ID : 거래 요청을 받는 캐릭터의 SN
}

// 250
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 36)]
public struct sP_FE2CL_REP_PC_TRANSPORT_WARP_SUCC {
	/// <summary>
	/// With three coordinate ints after it, this struct must take exactly 36 - 12 = 24 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sTransportationAppearanceData TransportationAppearanceData; // 서로 다른 모양의 장거리 이동체는 appearance Code의 재사용으로 발생 이슈 해결
	[MarshalAs(UnmanagedType.I4)]
	public int iLcX;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcY;
	[MarshalAs(UnmanagedType.I4)]
	public int iLcZ; // 가장 가까운 안전지대 좌표
}

// 224
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_VENDOR_BATTERY_BUY_FAIL { // 가진 캔디가 부족해서 실패 하는 정보만...
	/// <summary>
	/// This single int is the whole 4-byte body. The other one-field failure replies use the same
	/// shape.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // CANDY_NOT_ENOUGH = 1 
}

// 222
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_PC_VENDOR_BATTERY_BUY_SUCC {
	/// <summary>
	/// Three ints fill the 12 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy; // 플래이어 남은 캔디
	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryW; // 구매 후 W
	[MarshalAs(UnmanagedType.I4)]
	public int iBatteryN; // 구매 후 N
}

// 242
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // CANDY_NOT_ENOUGH = 1 / ITEM_SET_FAIL = 2
}

// 169
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy; // 남은 Candy
	[MarshalAs(UnmanagedType.I4)]
	public int iInvenSlotNum; // 인벤 슬롯 번호
	/// <summary>
	/// The reply is 24 bytes, so after the two ints 16 bytes are left for sItemBase. The sell reply
	/// (8 + 16 + 16 = 40) and the NPC warp reply (20 + 16 + 4 = 40) use the same 16.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
}

// 241
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

// 171
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 24)]
public struct sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy; // 남은 Candy
	[MarshalAs(UnmanagedType.I4)]
	public int iInvenSlotNum; // 인벤 슬롯 번호
	/// <summary>
	/// The same arithmetic as the buy reply applies: 8 + 16 = 24.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
}

// 223
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // VENDOR_SELL_NOT_FOUND_ITEM = 1
}

// 170
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 40)]
public struct sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy; // 남은 Candy
	[MarshalAs(UnmanagedType.I4)]
	public int iInvenSlotNum; // 인벤 슬롯 번호
	/// <summary>
	/// This is the sold item, and the next field is a second 16-byte item. Together with the two
	/// ints they total 40.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase ItemStay;
}

// 225
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_VENDOR_START_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // 잘못된 NPC ID 혹은  NPC iConditions, 축 SN 없음
}

// 168
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_VENDOR_START_SUCC {
	/// <summary>
	/// Two ints fill the 8 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_ID;
	[MarshalAs(UnmanagedType.I4)]
	public int iVendorID;
}

// 239
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // ITEM_NOT_FOUND
}

// 240
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 560)]
public struct sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC {
	/// <summary>
	/// A fixed 560 bytes holds these 20 entries only if each sItemVendor is 28 bytes. The array is
	/// always 20 long, whatever the number of items actually on sale.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
	public sItemVendor[] item;
}

// 56
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_WARP_CHANNEL_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

// 57
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 1)]
public struct sP_FE2CL_REP_PC_WARP_CHANNEL_SUCC {
	/// <summary>
	/// This single byte gives the reply a 1-byte body matching Size = 1. It carries no data.
	/// </summary>
	byte adt;
}

// 186
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL { // iErrorCode = 0
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

// 187
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 40)]
public struct sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	/// <summary>
	/// Marshaling as I4 requires the enum to stay 4 bytes wide. A narrower underlying type would
	/// shift every later field.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eItemLocation eIL; // 인벤 정보
	[MarshalAs(UnmanagedType.I4)]
	public int iItemSlotNum; // 인벤 슬롯 번호
	[MarshalAs(UnmanagedType.Struct)]
	public sItemBase Item;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy; // 남은 Candy 양
}

// 185
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL {
	/// <summary>
	/// Two ints fill the 8 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iTransportationID; // 이동체 ID
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // = 3 Candy 부족
}

// 179
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 20)]
public struct sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC {
	/// <summary>
	/// This enum is marshaled as I4, so it must stay 4 bytes wide for the coordinates after it to
	/// line up.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public eTransportationType eTT; // 이동체 ID
	/// <summary>
	/// The enum plus four ints fill the 20 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
	[MarshalAs(UnmanagedType.I4)]
	public int iCandy;
}

// 45
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 8)]
public struct sP_FE2CL_REP_PERSIST_CHAR {
	/// <summary>
	/// Two ints fill the 8 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int ResultCode;
	[MarshalAs(UnmanagedType.I4)]
	public int PCID;
}

// 175
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_REGIST_RXCOM {
	/// <summary>
	/// Four ints fill the 16 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iMapNum;
	[MarshalAs(UnmanagedType.I4)]
	public int iX;
	[MarshalAs(UnmanagedType.I4)]
	public int iY;
	[MarshalAs(UnmanagedType.I4)]
	public int iZ;
}

// 176
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 4)]
public struct sP_FE2CL_REP_REGIST_RXCOM_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

// 4
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 5272)]
public struct sP_FE2CL_REP_RELOAD_CHAR
{
	/// <summary>
	/// Field order here must match the sender byte for byte. Each ByValArray takes its full
	/// SizeConst every time, with unused slots included. The total, 5272, depends on the sizes of
	/// the element structs as well.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int ResultCode;
	[MarshalAs(UnmanagedType.I4)]
	public int PCID;
	/// <summary>
	/// Pack = 4 leaves this long at offset 8, which is already aligned, so the two ints ahead of it
	/// add no padding.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]
	public long PCUID;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public sItemInven[] aEquip;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
	public sItemInven[] aInven;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
	public sItemInven[] aQInven;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
	public sItemInven[] aBank;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
	public sNano[] aNanoBank;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
	public sQuickSlot[] aQuickSlot;
	/// <summary>
	/// Three shorts take 6 bytes and the short after them takes 2, so the block ends on a 4-byte
	/// boundary with no padding.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public short[] aNanoSlots;
	[MarshalAs(UnmanagedType.I2)]
	public short iActiveNanoSlotNum;
}

// 201
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_REMOVE_BUDDY_FAIL { // 다른 건 다 성공인데 DB 버그라 파손된 데이터라 그럼
	/// <summary>
	/// The long comes first, then the int, filling all 12 bytes with no padding.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

// 200
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 12)]
public struct sP_FE2CL_REP_REMOVE_BUDDY_SUCC {
	/// <summary>
	/// The 8-byte id plus this 1-byte slot is 9 bytes, and Size pads the reply out to 12.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iBuddySlot; // 친구가 차단됐는지 관련된데 - 1 해도 정상으로 보임 (클라에서 보지 않는 값인것 같기도...)
}

// 195
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL {
	/// <summary>
	/// Pack = 4 puts the long that follows at offset 4 instead of 8, and the error code at 12, for
	/// a total of 16. With default packing the long would move to offset 8 and the size would no
	/// longer match.
	/// </summary>
	[MarshalAs(UnmanagedType.I4)]
	public int iBuddyID;
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode;
}

// 196
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 16)]
public struct sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iRequestID;
	[MarshalAs(UnmanagedType.I4)]
	public int iBuddyID;
	/// <summary>
	/// With Pack = 4 the two ints take offsets 0 and 4 and the long starts at 8, for a total of 16.
	/// </summary>
	[MarshalAs(UnmanagedType.I8)]
	public long iBuddyPCUID;
}

// 198
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 60)]
public struct sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER {
	[MarshalAs(UnmanagedType.I4)]
	public int iRequestID;
	[MarshalAs(UnmanagedType.I4)]
	public int iBuddyID;
	/// <summary>
	/// ByValTStr counts the null terminator in SizeConst, so the first name holds at most 8
	/// characters and the last name at most 16. With 2 bytes per character the layout is 4 + 4 + 18
	/// + 34 = 60.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
	public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string szLastName; // 16 string
}

// 149
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 36)]
public struct sP_FE2CL_REP_REWARD_ITEM {
	[MarshalAs(UnmanagedType.I4)]
	public int m_iCandy;
	[MarshalAs(UnmanagedType.I4)]
	public int m_iFusionMatter;
	[MarshalAs(UnmanagedType.I4)]
	public int m_iBatteryN;
	[MarshalAs(UnmanagedType.I4)]
	public int m_iBatteryW;
	/// <summary>
	/// The int after this one-byte field is aligned up to offset 20, leaving three padding bytes.
	/// That gives 16 + 4 + 16 = 36. Widening this field to an int would not change any offset.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public sbyte iItemCnt; // 지급된 아이템 갯수
	[MarshalAs(UnmanagedType.I4)]
	public int iFatigue;
	[MarshalAs(UnmanagedType.I4)]
	public int iFatigue_Level;
	[MarshalAs(UnmanagedType.I4)]
	public int iNPC_TypeID; // 미션대상 NPC 타입
	[MarshalAs(UnmanagedType.I4)]
	public int iTaskID; // 현재 TaskID
}

// 252
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 268)]
public struct sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL {
	[MarshalAs(UnmanagedType.I4)]
	public int iSendPCID; // 클라이언트의 PC ID
	/// <summary>
	/// The 128-character Unicode buffer is 256 bytes, so this layout is 4 + 256 + 4 + 4 = 268.
	/// Changing SizeConst or CharSet means Size must change with it.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public String szFreeChat; // 자유 입력 채팅
	[MarshalAs(UnmanagedType.I4)]
	public int iEmoteCode; // 이모트 코드
	[MarshalAs(UnmanagedType.I4)]
	public int iErrorCode; // 에러 코드  = 1 / 채팅 실패
}

// 249
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4, Size = 264)]
public struct sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC {
	[MarshalAs(UnmanagedType.I4)]
	public int iSendPCID; // 클라이언트의 PC ID
	/// <summary>
	/// This is the same 256-byte buffer as the failure reply, giving 4 + 256 + 4 = 264. The two
	/// layouts differ only by the trailing error code.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public String szFreeChat; // 자유 입력 채팅
	[MarshalAs(UnmanagedType.I4)]
	public int iEmoteCode; // 이모트 코드
}
