// Error codes of the login server's shard-select failure (sP_LS2CL_REP_SHARD_SELECT_FAIL.iErrorCode).
public enum ShardSelectlog
{
	Shard_Num = 0,	// shard number error
	Connect = 1,	// shard connection error
	Select = 2		// selected character error
}
