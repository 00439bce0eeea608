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

			// to a buddy: the speaker reads it back and the buddy, unless it blocks the speaker, reads it
			// (BUDDY_FREECHAT_MESSAGE_FAIL 1: not a buddy)
			case csDefines.P_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE:
			{
				sP_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE req = p.GetStructT<sP_CL2FE_REQ_SEND_BUDDY_FREECHAT_MESSAGE>(0);
				if (ch.BuddySlot(req.iBuddyPCUID) < 0)
				{
					sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL fail = new sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL();
					fail.iErrorCode = 1;
					fail.szFreeChat = req.szFreeChat;
					c.Reply(csDefines.P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_FAIL, fail);
				}
				else
				{
					sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC succ = new sP_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC();
					succ.iFromPCUID = ch.Style.iPC_UID;
					succ.iToPCUID = req.iBuddyPCUID;
					succ.szFreeChat = req.szFreeChat;
					succ.iEmoteCode = req.iEmoteCode;
					c.Reply(csDefines.P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC, succ);
					Character b = World.InWorldByUid(req.iBuddyPCUID);
					Connection to = b != null ? World.SessionOf(b) : null;
					int back = b != null ? b.BuddySlot(ch.Style.iPC_UID) : -1;
					if (to != null && (back < 0 || !b.Blocked[back]))
						to.Reply(csDefines.P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC, succ);
				}
				handled = true;
				break;
			}
			// a buddy asked by name: the named character in the world is asked (its session gets the
			// request; the resident takes it at once). FIND_NAME_MAKE_BUDDY_FAIL codes as the client
			// reads them: 1 not in the world, 2 oneself, 3 already a buddy
			case csDefines.P_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY:
			{
				sP_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY req = p.GetStructT<sP_CL2FE_REQ_PC_FIND_NAME_MAKE_BUDDY>(0);
				Character to = World.InWorldNamed(req.szFirstName, req.szLastName);
				int error = to == null ? 1 : to == ch ? 2 : ch.BuddySlot(to.Style.iPC_UID) >= 0 ? 3 : 0;
				if (error != 0)
				{
					sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL fail = new sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL();
					fail.szFirstName = req.szFirstName;
					fail.szLastName = req.szLastName;
					fail.iErrorCode = error;
					c.Reply(csDefines.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_FAIL, fail);
				}
				else if (to == World.Resident())
					MakeBuddies(ch, to);
				else if (World.SessionOf(to) != null)
				{
					sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC ask = new sP_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC();
					ask.szFirstName = ch.Style.szFirstName;
					ask.szLastName = ch.Style.szLastName;
					ask.iPCUID = ch.Style.iPC_UID;
					ask.iNameCheckFlag = ch.Style.iNameCheck;
					World.SessionOf(to).Reply(csDefines.P_FE2CL_REP_PC_FIND_NAME_MAKE_BUDDY_SUCC, ask);
				}
				handled = true;
				break;
			}
			// the asked one's answer: yes makes both buddies, no tells the asker (ACCEPT_BUDDY_FAIL 3)
			case csDefines.P_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY:
			{
				sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY req = p.GetStructT<sP_CL2FE_REQ_PC_FIND_NAME_ACCEPT_BUDDY>(0);
				Character asker = World.InWorldByUid(req.iBuddyPCUID);
				if (asker != null && req.iAcceptFlag == 1)
					MakeBuddies(asker, ch);
				else if (asker != null && World.SessionOf(asker) != null)
				{
					sP_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL fail = new sP_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL();
					fail.szFirstName = ch.Style.szFirstName;
					fail.szLastName = ch.Style.szLastName;
					fail.iErrorCode = 3;
					World.SessionOf(asker).Reply(csDefines.P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL, fail);
				}
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_REMOVE_BUDDY:
			{
				sP_CL2FE_REQ_REMOVE_BUDDY req = p.GetStructT<sP_CL2FE_REQ_REMOVE_BUDDY>(0);
				int slot = ch.BuddySlot(req.iBuddyPCUID);
				if (slot >= 0)
				{
					ch.Buddies[slot] = 0;
					ch.Blocked[slot] = false;
					sP_FE2CL_REP_REMOVE_BUDDY_SUCC succ = new sP_FE2CL_REP_REMOVE_BUDDY_SUCC();
					succ.iBuddyPCUID = req.iBuddyPCUID;
					succ.iBuddySlot = (sbyte)slot;
					c.Reply(csDefines.P_FE2CL_REP_REMOVE_BUDDY_SUCC, succ);
				}
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_SET_BUDDY_BLOCK:
			{
				sP_CL2FE_REQ_SET_BUDDY_BLOCK req = p.GetStructT<sP_CL2FE_REQ_SET_BUDDY_BLOCK>(0);
				int slot = ch.BuddySlot(req.iBuddyPCUID);
				if (slot >= 0)
				{
					ch.Blocked[slot] = true;
					sP_FE2CL_REP_SET_BUDDY_BLOCK_SUCC succ = new sP_FE2CL_REP_SET_BUDDY_BLOCK_SUCC();
					succ.iBuddyPCUID = req.iBuddyPCUID;
					succ.iBuddySlot = (sbyte)slot;
					c.Reply(csDefines.P_FE2CL_REP_SET_BUDDY_BLOCK_SUCC, succ);
				}
				handled = true;
				break;
			}
			// each slot's buddy: its id in the shard and 1 while it is in the world
			case csDefines.P_CL2FE_REQ_GET_BUDDY_STATE:
			{
				sP_FE2CL_REP_GET_BUDDY_STATE_SUCC succ = new sP_FE2CL_REP_GET_BUDDY_STATE_SUCC();
				succ.aBuddyID = new int[Character.BuddyMax];
				succ.aBuddyState = new sbyte[Character.BuddyMax];
				for (int i = 0; i < Character.BuddyMax; i++)
				{
					Character b = ch.Buddies[i] != 0 ? World.InWorldByUid(ch.Buddies[i]) : null;
					succ.aBuddyID[i] = b != null ? b.PcId : 0;
					succ.aBuddyState[i] = (sbyte)(b != null ? 1 : 0);
				}
				c.Reply(csDefines.P_FE2CL_REP_GET_BUDDY_STATE_SUCC, succ);
				handled = true;
				break;
			}
			// to a buddy in the world: to where it stands (BUDDY_WARP_FAIL 1: not a buddy or not in)
			case csDefines.P_CL2FE_REQ_PC_BUDDY_WARP:
			{
				sP_CL2FE_REQ_PC_BUDDY_WARP req = p.GetStructT<sP_CL2FE_REQ_PC_BUDDY_WARP>(0);
				Character b = ch.BuddySlot(req.iBuddyPCUID) >= 0 ? World.InWorldByUid(req.iBuddyPCUID) : null;
				if (b == null)
				{
					sP_FE2CL_REP_PC_BUDDY_WARP_FAIL fail = new sP_FE2CL_REP_PC_BUDDY_WARP_FAIL();
					fail.iBuddyPCUID = req.iBuddyPCUID;
					fail.iErrorCode = 1;
					c.Reply(csDefines.P_FE2CL_REP_PC_BUDDY_WARP_FAIL, fail);
				}
				else
				{
					MoveTo(ch, b.X, b.Y, b.Z, ch.Angle);
					sP_FE2CL_REP_PC_GOTO_SUCC go = new sP_FE2CL_REP_PC_GOTO_SUCC();
					go.iX = b.X;
					go.iY = b.Y;
					go.iZ = b.Z;
					c.Reply(csDefines.P_FE2CL_REP_PC_GOTO_SUCC, go);
				}
				handled = true;
				break;
			}
		}
	}

	// both take the other in their first free slot; each one in the world hears of it
	void MakeBuddies(Character a, Character b)
	{
		int slotA = a.FreeBuddySlot(), slotB = b.FreeBuddySlot();
		if (slotA < 0 || slotB < 0) return;
		a.Buddies[slotA] = b.Style.iPC_UID;
		b.Buddies[slotB] = a.Style.iPC_UID;
		TellBuddy(a, slotA, b);
		TellBuddy(b, slotB, a);
	}

	void TellBuddy(Character to, int slot, Character buddy)
	{
		Connection session = World.SessionOf(to);
		if (session == null) return;
		sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC succ = new sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC();
		succ.iBuddySlot = (sbyte)slot;
		succ.BuddyInfo.iID = buddy.PcId;
		succ.BuddyInfo.iPCUID = buddy.Style.iPC_UID;
		succ.BuddyInfo.bFreeChat = 1;
		succ.BuddyInfo.iPCState = 1;
		succ.BuddyInfo.szFirstName = buddy.Style.szFirstName;
		succ.BuddyInfo.szLastName = buddy.Style.szLastName;
		succ.BuddyInfo.iGender = buddy.Style.iGender;
		succ.BuddyInfo.iNameCheckFlag = buddy.Style.iNameCheck;
		session.Reply(csDefines.P_FE2CL_REP_ACCEPT_MAKE_BUDDY_SUCC, succ);
	}
}

public partial class Character
{
	public const int BuddyMax = 50;
	public readonly long[] Buddies = new long[BuddyMax];	// the buddies' UIDs by slot, 0 an empty slot
	public readonly bool[] Blocked = new bool[BuddyMax];

	public int BuddySlot(long uid)
	{
		return uid == 0 ? -1 : Array.IndexOf(Buddies, uid);
	}

	public int FreeBuddySlot()
	{
		return Array.IndexOf(Buddies, 0L);
	}
}

public partial class World
{
	public const int ResidentOffset = 500;	// Bob stands 5 m from the start each way (a chosen value)
	Character resident;

	// the second player of the social jobs: Bob Buddy (account "bob"), whom the stand-in holds in the
	// world beside the start; with no session of its own it says yes to buddies and groups
	public Character Resident()
	{
		if (resident != null) return resident;
		Account a = Find("bob") ?? Create("bob", "");
		resident = NewCharacter(a, a.FreeSlot());
		resident.Style.szFirstName = "Bob";
		resident.Style.szLastName = "Buddy";
		resident.Style.iNameCheck = 1;
		resident.Style2.iAppearanceFlag = 1;
		resident.Style2.iTutorialFlag = 1;
		resident.X = StartX + ResidentOffset;
		resident.Y = StartY + ResidentOffset;
		Join(resident);
		return resident;
	}

	public Character InWorldNamed(string first, string last)
	{
		Resident();
		return inWorld.Find(c => string.Equals(c.Style.szFirstName, (first ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
			&& string.Equals(c.Style.szLastName, (last ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
	}

	public Character InWorldByUid(long uid)
	{
		Resident();
		return inWorld.Find(c => c.Style.iPC_UID == uid);
	}

	public Connection SessionOf(Character c)
	{
		return Sessions().Find(s => s.Character == c);
	}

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
