// Stands in for the game's shard server, group C: chat (free, menu and emotes, to all, to the group
// and to a buddy), buddies, groups, system messages and quitting. What a character says or does goes
// to every character in the world that should see it, each through its own shard session.
using System;
using System.Collections.Generic;

public partial class ShardServer
{
	partial void HandleC(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			// free and menu chat to all: every player in the world reads it as the speaker's
			case csDefines.P_CL2FE_REQ_SEND_FREECHAT_MESSAGE:
			{
				sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE req = p.GetStructT<sP_CL2FE_REQ_SEND_FREECHAT_MESSAGE>(0);
				sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC succ = new sP_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC();
				succ.iPC_ID = ch.PcId;
				succ.szFreeChat = req.szFreeChat;
				succ.iEmoteCode = req.iEmoteCode;
				foreach (Connection to in World.Sessions())
					to.Reply(csDefines.P_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC, succ);
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_SEND_MENUCHAT_MESSAGE:
			{
				sP_CL2FE_REQ_SEND_MENUCHAT_MESSAGE req = p.GetStructT<sP_CL2FE_REQ_SEND_MENUCHAT_MESSAGE>(0);
				sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC succ = new sP_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC();
				succ.iPC_ID = ch.PcId;
				succ.szFreeChat = req.szFreeChat;
				succ.iEmoteCode = req.iEmoteCode;
				foreach (Connection to in World.Sessions())
					to.Reply(csDefines.P_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC, succ);
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT:
			{
				sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT req = p.GetStructT<sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT>(0);
				sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT rep = new sP_FE2CL_REP_PC_AVATAR_EMOTES_CHAT();
				rep.iID_From = ch.PcId;
				rep.iEmoteCode = req.iEmoteCode;
				foreach (Connection to in World.Sessions())
					to.Reply(csDefines.P_FE2CL_REP_PC_AVATAR_EMOTES_CHAT, rep);
				handled = true;
				break;
			}
		}
	}
}

public partial class World
{
	// the shard sessions of the players in the world
	public List<Connection> Sessions()
	{
		List<Connection> sessions = new List<Connection>();
		foreach (Account a in accounts.Values)
			if (a.Session != null && a.Session.InWorld && inWorld.Contains(a.Session.Character))
				sessions.Add(a.Session);
		return sessions;
	}
}
