// Message-table numbers of the system messages that the creation screen shows when entering
// the game fails (the same numbers CnCharSelectionMode and GameFrame send for these failures).
public static class text
{
	public const int SYS_GAME_END = 152;
	public const int SYS_SHARD_NUM_ENTER_FAIL = 193;
	public const int SYS_SHARD_CONNECT_FAIL = 194;
	public const int SYS_SHARD_SELECT_FAIL = 195;
}
