// Numbers of the system messages: the row of the message table (TableContainer.TableObject.
// MessageTable) that cnSystemMessageManager and cnGUINanocom show for a message box. The modes
// name them under several spellings (text, MessageIdx, StringIdMessageBox, UIStringDefinitions);
// those already sent as numbers elsewhere keep their numbers (152, 193 to 195).
public class cnMessageCodeTable
{
	public enum Code
	{
		SYS_GAME_END = 152,
		SYS_SHARD_NUM_ENTER_FAIL = 193,
		eSTR_SV_INVALID_SHARD_NUMBER = 193,
		SYS_SHARD_CONNECT_FAIL = 194,
		SYS_SHARD_SELECT_FAIL = 195,
		eSTR_SV_FAIL_TO_UPDATE_SELECTED_SHARD = 195,

		eMsg_GoBackToLogin = 260,
		eMsg_EncryptionFailure,
		eMsg_CryptError,
		eMsg_PacketIDError,
		eMsg_TimeOut,
		eMsg_MissTmpValue,
		eMsg_UnknownError,
		eMsg_Trade_Offer_String,
		eMsg_Trade_Refusal_String,
		MSG_CashItemSucc,
		eMsg_FatigueLv2,
		eMsg_Ep_Already_Joined,
		msg_charactercreat_confirm_modeselect,
		msg_charactercreat_confirm_name,
		msg_charactercreat_confirm_random,
		msg_charactercreat_confirm_inputname_single,
		eSTR_MSG_CHANGE_CHAR_NAME_SUCC,
		eSTR_SV_BAD_FIRST_NAME,
		eSTR_SV_CANT_USE_SPECIAL_LETTER,
		eSTR_SV_GOOD_NAME,
		eSTR_SV_NUMBER_OVER,
		STR_RESTRICTED_PC,
		InputTimeOut,				// 283
		// the buddy system's messages (cnBuddySystemManager and its screens)
		MSG_BUDDY_CHAT_FAIL_BUDDY_STATEBLOCK,
		MSG_BUDDY_CHAT_FAIL_DEFUALTBLOCK,
		MSG_BUDDY_CHAT_FAIL_IGNOREBLOCK,
		MSG_BUDDY_ERROR_ALREADY_EXISTANCE,
		MSG_BUDDY_ERROR_BUSY,
		MSG_BUDDY_ERROR_INITVALUE_01,
		MSG_BUDDY_ERROR_NOT_FOUND,
		MSG_BUDDY_ERROR_OFF_LINE,
		MSG_BUDDY_ERROR_REQUEST_FAIL,
		MSG_BUDDY_ERROR_SELF,
		MSG_BUDDY_ERROR_WAITING,
		MSG_BUDDY_SUCCESS,
		MSG_REQUEST_ADD_BUDDY,
		ENUM_BUDDY_ERR_ALREADY_ADDED,
		ENUM_BUDDY_ERR_NOT_PERMITTED_BLOCKED_BUDDY_ADD	// 298
	}
}
