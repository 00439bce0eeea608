// Stands in for the game's shard server's part for chat (free, menu and emotes, to all, to the group
// and to a buddy), buddies, ignoring a player, groups, system messages and quitting. What a character
// says or does goes to every character in the world that should see it, each through its own shard
// session. A character whose world has loaded is sent its buddy list; groups are kept while their
// members are in the world.
using System;
using System.Collections.Generic;

public partial class ShardServer
{
	partial void HandleSocial(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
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
					fail.iPCUID = ch.Style.iPC_UID;
					fail.iNameCheckFlag = ch.Style.iNameCheck;
					fail.iErrorCode = 3;
					World.SessionOf(asker).Reply(csDefines.P_FE2CL_REP_PC_FIND_NAME_ACCEPT_BUDDY_FAIL, fail);
				}
				handled = true;
				break;
			}
			// a buddy asked from the player menu (by shard id and UID): as by name, the one asked hears it
			// (REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER; the resident takes it at once), the asker that it went
			// (REQUEST_MAKE_BUDDY_SUCC). REQUEST_MAKE_BUDDY_FAIL codes as the client reads them: 3 already a
			// buddy; 1 (its "request failed") not in the world, or oneself
			case csDefines.P_CL2FE_REQ_REQUEST_MAKE_BUDDY:
			{
				sP_CL2FE_REQ_REQUEST_MAKE_BUDDY req = p.GetStructT<sP_CL2FE_REQ_REQUEST_MAKE_BUDDY>(0);
				Character to = World.InWorldByUid(req.iBuddyPCUID);
				int error = to == null || to.PcId != req.iBuddyID || to == ch ? 1 : ch.BuddySlot(to.Style.iPC_UID) >= 0 ? 3 : 0;
				if (error != 0)
				{
					sP_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL fail = new sP_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL();
					fail.iBuddyID = req.iBuddyID;
					fail.iBuddyPCUID = req.iBuddyPCUID;
					fail.iErrorCode = error;
					c.Reply(csDefines.P_FE2CL_REP_REQUEST_MAKE_BUDDY_FAIL, fail);
				}
				else if (to == World.Resident())
					MakeBuddies(ch, to);
				else if (World.SessionOf(to) != null)
				{
					sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC sent = new sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC();
					sent.iRequestID = ch.PcId;
					sent.iBuddyID = to.PcId;
					sent.iBuddyPCUID = to.Style.iPC_UID;
					c.Reply(csDefines.P_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC, sent);
					sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER ask = new sP_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER();
					ask.iRequestID = ch.PcId;
					ask.iBuddyID = to.PcId;
					ask.szFirstName = ch.Style.szFirstName;
					ask.szLastName = ch.Style.szLastName;
					World.SessionOf(to).Reply(csDefines.P_FE2CL_REP_REQUEST_MAKE_BUDDY_SUCC_TO_ACCEPTER, ask);
				}
				handled = true;
				break;
			}
			// the answer from the player menu's request: yes makes both buddies, no tells the asker
			// (ACCEPT_MAKE_BUDDY_FAIL 6, the client's "busy")
			case csDefines.P_CL2FE_REQ_ACCEPT_MAKE_BUDDY:
			{
				sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY req = p.GetStructT<sP_CL2FE_REQ_ACCEPT_MAKE_BUDDY>(0);
				Character asker = World.InWorldByUid(req.iBuddyPCUID);
				if (asker != null && req.iAcceptFlag == 1)
					MakeBuddies(asker, ch);
				else if (asker != null && World.SessionOf(asker) != null)
				{
					sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL fail = new sP_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL();
					fail.iBuddyID = ch.PcId;
					fail.iBuddyPCUID = ch.Style.iPC_UID;
					fail.iErrorCode = 6;
					World.SessionOf(asker).Reply(csDefines.P_FE2CL_REP_ACCEPT_MAKE_BUDDY_FAIL, fail);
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
			// a player ignored who is not a buddy takes a slot of the list, blocked (SET_PC_BLOCK_FAIL 1: no such
			// player in the world, or no free slot)
			case csDefines.P_CL2FE_REQ_SET_PC_BLOCK:
			{
				sP_CL2FE_REQ_SET_PC_BLOCK req = p.GetStructT<sP_CL2FE_REQ_SET_PC_BLOCK>(0);
				Character b = World.InWorldByUid(req.iBlock_PCUID);
				int slot = ch.BuddySlot(req.iBlock_PCUID) >= 0 ? ch.BuddySlot(req.iBlock_PCUID) : ch.FreeBuddySlot();
				if (b == null || b == ch || slot < 0)
				{
					sP_FE2CL_REP_SET_PC_BLOCK_FAIL fail = new sP_FE2CL_REP_SET_PC_BLOCK_FAIL();
					fail.iBlock_ID = req.iBlock_ID;
					fail.iBlock_PCUID = req.iBlock_PCUID;
					fail.iErrorCode = 1;
					c.Reply(csDefines.P_FE2CL_REP_SET_PC_BLOCK_FAIL, fail);
				}
				else
				{
					ch.Buddies[slot] = req.iBlock_PCUID;
					ch.Blocked[slot] = true;
					sP_FE2CL_REP_SET_PC_BLOCK_SUCC succ = new sP_FE2CL_REP_SET_PC_BLOCK_SUCC();
					succ.iBlock_ID = b.PcId;
					succ.iBlock_PCUID = req.iBlock_PCUID;
					succ.iBuddySlot = (sbyte)slot;
					c.Reply(csDefines.P_FE2CL_REP_SET_PC_BLOCK_SUCC, succ);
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

			// the buddy list, once a session's world has loaded: a packet for each run of filled slots (the
			// client puts a packet's buddies in the slots from its iListNum on)
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE:
			{
				if (ch.ListedTo == c) break;
				ch.ListedTo = c;
				for (int first = 0; first < Character.BuddyMax; first++)
				{
					if (ch.Buddies[first] == 0) continue;
					List<sBuddyBaseInfo> run = new List<sBuddyBaseInfo>();
					for (; first < Character.BuddyMax && ch.Buddies[first] != 0; first++)
						run.Add(BuddyInfo(World.Known(ch.Buddies[first]), ch.Blocked[first]));
					sP_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC head = new sP_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC();
					head.iID = ch.PcId;
					head.iPCUID = ch.Style.iPC_UID;
					head.iListNum = (sbyte)(first - run.Count);
					head.iBuddyCnt = (sbyte)run.Count;
					ReplyList(c, csDefines.P_FE2CL_REP_PC_BUDDYLIST_INFO_SUCC, head, run);
				}
				break;
			}

			// a group: the one invited (a player in the world) is asked, and its yes (JOIN, to the one who
			// asked it) puts it in the asker's group, made on the first yes; every member hears the
			// members. The resident says yes at once. INVITE_FAIL and JOIN_FAIL codes (chosen values; the
			// client reads none of them): 1 no such player or not asked by it, 2 already in a group, 3 the
			// group is full
			case csDefines.P_CL2FE_REQ_PC_GROUP_INVITE:
			{
				Character to = World.InWorldById(p.GetStructT<sP_CL2FE_REQ_PC_GROUP_INVITE>(0).iID_To);
				int error = to == null || to == ch || (World.SessionOf(to) == null && to != World.Resident()) ? 1
					: to.Group != null ? 2 : ch.Group != null && ch.Group.Members.Count >= csDefines.CN_MAX_COUNT_PC_GROUP_MEMBER ? 3 : 0;
				if (error != 0)
					c.Reply(csDefines.P_FE2CL_PC_GROUP_INVITE_FAIL, new sP_FE2CL_PC_GROUP_INVITE_FAIL { iErrorCode = error });
				else if (to == World.Resident())
					World.JoinGroup(ch, to);
				else
				{
					to.InvitedBy = ch.PcId;
					World.SessionOf(to).Reply(csDefines.P_FE2CL_PC_GROUP_INVITE, new sP_FE2CL_PC_GROUP_INVITE { iHostID = ch.PcId });
				}
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_GROUP_JOIN:
			{
				Character host = World.InWorldById(p.GetStructT<sP_CL2FE_REQ_PC_GROUP_JOIN>(0).iID_From);
				int error = host == null || ch.InvitedBy != host.PcId ? 1 : ch.Group != null ? 2
					: host.Group != null && host.Group.Members.Count >= csDefines.CN_MAX_COUNT_PC_GROUP_MEMBER ? 3 : 0;
				if (error != 0)
					c.Reply(csDefines.P_FE2CL_PC_GROUP_JOIN_FAIL, new sP_FE2CL_PC_GROUP_JOIN_FAIL { iID = ch.PcId, iErrorCode = error });
				else
					World.JoinGroup(host, ch);
				handled = true;
				break;
			}
			// the one who leaves is told (LEAVE_SUCC), the others hear who is left (LEAVE_FAIL 1: in no group)
			case csDefines.P_CL2FE_REQ_PC_GROUP_LEAVE:
			{
				if (ch.Group == null)
					c.Reply(csDefines.P_FE2CL_PC_GROUP_LEAVE_FAIL, new sP_FE2CL_PC_GROUP_LEAVE_FAIL { iID = ch.PcId, iErrorCode = 1 });
				else
				{
					World.LeaveGroup(ch);
					c.Reply(csDefines.P_FE2CL_PC_GROUP_LEAVE_SUCC, new sP_FE2CL_PC_GROUP_LEAVE_SUCC());
				}
				handled = true;
				break;
			}
			// to the group: every member reads it as the speaker's (FAIL 1: in no group)
			case csDefines.P_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE:
			{
				sP_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE req = p.GetStructT<sP_CL2FE_REQ_SEND_ALL_GROUP_FREECHAT_MESSAGE>(0);
				if (ch.Group == null)
					c.Reply(csDefines.P_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL, new sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_FAIL
						{ iSendPCID = ch.PcId, szFreeChat = req.szFreeChat, iEmoteCode = req.iEmoteCode, iErrorCode = 1 });
				else
					foreach (Character m in ch.Group.Members)
						if (World.SessionOf(m) != null)
							World.SessionOf(m).Reply(csDefines.P_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC, new sP_FE2CL_REP_SEND_ALL_GROUP_FREECHAT_MESSAGE_SUCC
								{ iSendPCID = ch.PcId, szFreeChat = req.szFreeChat, iEmoteCode = req.iEmoteCode });
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE:
			{
				sP_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE req = p.GetStructT<sP_CL2FE_REQ_SEND_ALL_GROUP_MENUCHAT_MESSAGE>(0);
				if (ch.Group == null)
					c.Reply(csDefines.P_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL, new sP_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_FAIL
						{ iSendPCID = ch.PcId, szFreeChat = req.szFreeChat, iEmoteCode = req.iEmoteCode, iErrorCode = 1 });
				else
					foreach (Character m in ch.Group.Members)
						if (World.SessionOf(m) != null)
							World.SessionOf(m).Reply(csDefines.P_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC, new sP_FE2CL_REP_SEND_ALL_GROUP_MENUCHAT_MESSAGE_SUCC
								{ iSendPCID = ch.PcId, szFreeChat = req.szFreeChat, iEmoteCode = req.iEmoteCode });
				handled = true;
				break;
			}
		}
	}

	// a buddy as the list shows it: its id and state while it is in the world
	sBuddyBaseInfo BuddyInfo(Character buddy, bool blocked)
	{
		sBuddyBaseInfo info = new sBuddyBaseInfo();
		bool inWorld = World.Has(buddy);
		info.iID = inWorld ? buddy.PcId : 0;
		info.iPCUID = buddy.Style.iPC_UID;
		info.bBlocked = (sbyte)(blocked ? 1 : 0);
		info.bFreeChat = 1;
		info.iPCState = (sbyte)(inWorld ? 1 : 0);
		info.szFirstName = buddy.Style.szFirstName;
		info.szLastName = buddy.Style.szLastName;
		info.iGender = buddy.Style.iGender;
		info.iNameCheckFlag = buddy.Style.iNameCheck;
		return info;
	}

	// a member's session reads the group's members after a head of `type` (JOIN, JOIN_SUCC and LEAVE have
	// the member info's head: an id, the PC count and the NPC count)
	public static void TellGroup(World world, Character to, Group group, uint type, int id)
	{
		Connection session = world.SessionOf(to);
		if (session == null) return;
		sP_FE2CL_PC_GROUP_MEMBER_INFO head = new sP_FE2CL_PC_GROUP_MEMBER_INFO();
		head.iID = id;
		head.iMemberPCCnt = group.Members.Count;
		ReplyList(session, type, head, group.Members.ConvertAll(m => new sPCGroupMemberInfo { iPC_ID = m.PcId, iPCUID = (ulong)m.Style.iPC_UID,
			iNameCheck = m.Style.iNameCheck, szFirstName = m.Style.szFirstName, szLastName = m.Style.szLastName, iLv = m.Level,
			iHP = m.HP, iMaxHP = m.MaxHP, iMapNum = m.MapNum, iX = m.X, iY = m.Y, iZ = m.Z }));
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
	public Group Group;			// the group it is in, or null
	public int InvitedBy;		// the shard id of the last one who asked it into a group
	public Connection ListedTo;	// the session it was sent its buddy list in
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

	// the second player for chat, buddies and groups: Bob Buddy (account "bob"), whom the stand-in holds in the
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

	// a character of any account, in the world or not
	public Character Known(long uid)
	{
		foreach (Account a in accounts.Values)
			if (a.Find(uid) != null) return a.Find(uid);
		return null;
	}

	// the one asked joins the asker's group (made of the asker on the first yes): it reads the members
	// (JOIN_SUCC), the others hear who came (JOIN)
	public void JoinGroup(Character host, Character joiner)
	{
		joiner.InvitedBy = 0;
		if (host.Group == null)
		{
			host.Group = new Group();
			host.Group.Members.Add(host);
		}
		host.Group.Members.Add(joiner);
		joiner.Group = host.Group;
		foreach (Character m in joiner.Group.Members)
			ShardServer.TellGroup(this, m, joiner.Group, m == joiner ? csDefines.P_FE2CL_PC_GROUP_JOIN_SUCC : csDefines.P_FE2CL_PC_GROUP_JOIN, joiner.PcId);
	}

	// the others hear who is left (LEAVE); a group of one is no group
	public void LeaveGroup(Character c)
	{
		Group group = c.Group;
		if (group == null) return;
		group.Members.Remove(c);
		c.Group = null;
		foreach (Character m in group.Members)
			ShardServer.TellGroup(this, m, group, csDefines.P_FE2CL_PC_GROUP_LEAVE, c.PcId);
		if (group.Members.Count == 1)
			group.Members[0].Group = null;
	}

	partial void LeftGroup(Character c)
	{
		LeaveGroup(c);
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

// players in a group, at most CN_MAX_COUNT_PC_GROUP_MEMBER; the first is the one who asked the others
public class Group
{
	public readonly List<Character> Members = new List<Character>();
}
