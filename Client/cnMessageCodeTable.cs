// Numbers of the system messages: the row of the message table (TableContainer.TableObject.
// MessageTable) that cnSystemMessageManager and cnGUINanocom show for a message box. The modes
// name them under several spellings (text, MessageIdx, StringIdMessageBox, UIStringDefinitions);
// those already sent as numbers elsewhere keep their numbers (152, 193 to 195). Row 260 is the
// first commit's own message and 300, 301 are cnSystemMessage.ID's, so the named block is 261-299, 302-.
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

		eMsg_GoBackToLogin = 261,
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
		InputTimeOut,				// 284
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
		ENUM_BUDDY_ERR_NOT_PERMITTED_BLOCKED_BUDDY_ADD,	// 299
		// cnAvatarAttack's limits (item level, gender, mentor; the spring skill's place)
		OR_LEVEL_LACK = 302,
		OR_GENDER_LACK,
		OR_GENDER_LACK_GIRL,
		OR_MENTOR_LACK,
		OR_NANO_RESIST_SPIRIT_ONLY_IN_INSTANCEMAP,
		OR_NANO_RESIST_SPIRIT_ONLY_IN_LARVA	// 307
	}
}
