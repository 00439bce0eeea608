// The shard's answers for the guide jobs (group G): the first-use tips a character has seen, the
// races it runs through the EP courses and their ranking, kept per character and world.
using System;

public partial class Character
{
	public long FirstUseFlag1, FirstUseFlag2;	// the first-use tips seen: condition n is bit n-1 (of the second word past 64)
}

public partial class ShardServer
{
	partial void HandleG(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			// a tip seen the first time: the client asks nothing back
			case csDefines.P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET:
			{
				int code = p.GetStructT<sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET>(0).iFlagCode;
				if (code > 0 && code <= 64) ch.FirstUseFlag1 |= 1L << (code - 1);
				else if (code > 64 && code <= 128) ch.FirstUseFlag2 |= 1L << (code - 65);
				handled = true;
				break;
			}
		}
	}
}
