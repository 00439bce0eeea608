/// <summary>
/// Emote codes: the row of the emote table (EmoteTableScript, Animation) that an emote chat
/// (iEmoteCode) plays. The dances are the codes cnAvatarAnimation sends for a dance loop (6 and
/// 17 to 20).
/// </summary>
public enum eSTATE
{
	STATE_EMOTION_HELLO = 1,
	STATE_BYEBYE = 2,
	STATE_YES = 3,
	STATE_NO = 4,
	STATE_OKAY = 5,
	STATE_DANCING = 6,
	STATE_THANKS = 7,
	STATE_POSE = 8,
	STATE_SIGH = 9,
	STATE_BOO = 10,
	STATE_SURPRISED = 11,
	STATE_ADORE = 12,
	STATE_LAUGHING = 13,
	STATE_TEASE = 14,
	STATE_CHEER = 15,
	STATE_CHEER_EX = 16,
	STATE_DANCING_SET2 = 17,
	STATE_DANCING_SET3 = 18,
	STATE_DANCING_SET4 = 19,
	STATE_DANCING_SET5 = 20,
	STATE_EMOTION_HELLO2 = 21,
}
