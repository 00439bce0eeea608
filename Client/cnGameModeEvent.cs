/// <summary>
/// The function ids of GameFrame.ReceiveEvent (manager cnEvent.ManagerType.MainFrame), in the order
/// that GameFrame.Awake registers their handlers and that the numeric ids in the callers use; the
/// count (29) sizes GameFrame's handler array. The values are GameFrame.FuncType's, value for value.
/// </summary>
public enum cnGameModeEvent
{
	CREATE_GAMEMODE = 0,
	CHANGE_GAMEMODE,
	GET_CURRENT_MODE,
	SEND_TO_ELEMENT,
	SEND_TO_MODE,
	RECEIVE_PACKET,
	SET_ID,
	SET_SERIALKEY,
	SET_SERVERPORTNUM,
	GET_ID,
	GET_SERIALKEY,
	GET_SERVERPORTNUM,
	LOAD_SCREEN,
	RECEIVE_SET_COMBAT_MODE,
	SET_AVATAR,
	FADE_IN_OUT,
	FIRST_USE_ADD,
	FIRST_USE_CLEAR,
	GUIDE_PRESSED,
	INIT_HELP_GUIDE,
	INIT_HELP_GUIDE_ACADEMY,
	INIT_HELP_GUIDE_FIELDOFJUDGEMENT,
	DISABLE_HELP_GUIDE,
	GET_HELP_ONOFF,
	CLOSE_FIRSTUSECONPUTRESS,
	SET_NANOUP,
	SEND_TO_ELEMENT_CALLFUNC,
	GET_EXIT_TYPE,
	SET_EXIT_TYPE,
}
