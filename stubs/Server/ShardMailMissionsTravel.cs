// Stands in for the shard server's part for email (a mailbox per character, kept
// while the stand-in runs; attachments leave the sender's inventory and go into the taker's), missions
// (the running tasks and their kills, the missions done) and travel. Each request is answered from that
// state, and a character entering the world gets its missions and registered places back (LoadData).
using System;
using System.Collections.Generic;
using System.IO;

// one mail in a character's mailbox
public class Mail
{
	public long Index;
	public Character From;
	public string Subject;
	public string Content;
	public sItemBase[] Items = new sItemBase[csDefines.SIZEOF_EMAIL_ITEM_CNT];
	public int Cash;
	public bool Read;
	public DateTime Sent;
}

public partial class Character
{
	public readonly List<Mail> Mailbox = new List<Mail>();
	public readonly List<int> RunningTasks = new List<int>();	// the running task of each mission taken
	public readonly Dictionary<int, int[]> TaskKills = new Dictionary<int, int[]>();	// a running task's kills so far, for each of its enemies
	public readonly List<int> DoneMissions = new List<int>();
	public int CurrentMission;								// the mission of the task last started (the one the client follows)
	public int WarpLocationFlag;							// the warp places registered, bit n-1 for place n
	public readonly long[] WyvernLocationFlag = new long[2];	// and the broomstick places, 64 a word
}

public partial class World
{
	long nextMailIndex = 1;
	int nextBusId = 1;

	public long NextMailIndex() { return nextMailIndex++; }
	public int NextBusId() { return nextBusId++; }

	// what is to come at a time (a broomstick's flight: its next stretch, its landing), done by the server's loop once due
	readonly List<KeyValuePair<DateTime, Action>> timed = new List<KeyValuePair<DateTime, Action>>();

	public void At(DateTime when, Action what) { timed.Add(new KeyValuePair<DateTime, Action>(when, what)); }

	public void Due()
	{
		foreach (KeyValuePair<DateTime, Action> t in timed.FindAll(d => d.Key <= DateTime.UtcNow))
		{
			timed.Remove(t);
			t.Value();
		}
	}

	XdtTableScript missionAndTravelTables;

	// the game's design tables (missions, rewards, transport), read from the client's own table
	// files in its data folder, once
	public XdtTableScript MissionAndTravelTables
	{
		get
		{
			if (missionAndTravelTables == null)
			{
				string dir = AppContext.BaseDirectory;
				while (dir != null && !Directory.Exists(Path.Combine(dir, "Client", "Data")))
					dir = Path.GetDirectoryName(dir);
				UnityEngine.EngineHost.DataPath = Path.Combine(dir, "Client", "Data");
				missionAndTravelTables = XDT.LoadData();
			}
			return missionAndTravelTables;
		}
	}

	// the shard sessions of the other characters in the world (who see a character travel)
	public List<Connection> TravelWatchers(Character ch)
	{
		List<Connection> sessions = new List<Connection>();
		foreach (Account a in accounts.Values)
			if (a.Session != null && a.Session.InWorld && a.Session.Character != ch && inWorld.Contains(a.Session.Character))
				sessions.Add(a.Session);
		return sessions;
	}

	public MissionElement Task(int iTaskID)
	{
		foreach (MissionElement me in MissionAndTravelTables.m_pMissionTable.m_pMissionData)
			if (me != null && me.m_iHTaskID > 0 && me.m_iHTaskID == iTaskID)
				return me;
		return null;
	}

	// the account and character a mail goes to, by the character's UID (null when there is none)
	public Account AccountForMail(long uid, out Character ch)
	{
		foreach (Account a in accounts.Values)
		{
			ch = a.Find(uid);
			if (ch != null) return a;
		}
		ch = null;
		return null;
	}
}

public partial class ShardServer
{
	const int MailsPerPage = 5;
	const int MailPostage = 50, MailPostagePerItem = 20;	// as the new mail panel reckons it

	partial void HandleMailMissionsTravel(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			case csDefines.P_CL2FE_REQ_PC_SEND_EMAIL: SendMail(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_SEND_EMAIL>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST: MailPage(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_RECV_EMAIL_PAGE_LIST>(0).iPageNum); break;
			case csDefines.P_CL2FE_REQ_PC_READ_EMAIL: ReadMail(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_READ_EMAIL>(0).iEmailIndex); break;
			case csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_ITEM: MailItem(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL: MailItems(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM_ALL>(0).iEmailIndex); break;
			case csDefines.P_CL2FE_REQ_PC_RECV_EMAIL_CANDY: MailCandy(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_RECV_EMAIL_CANDY>(0).iEmailIndex); break;
			case csDefines.P_CL2FE_REQ_PC_DELETE_EMAIL: DeleteMail(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_DELETE_EMAIL>(0).iEmailIndexArray); break;
			case csDefines.P_CL2FE_REQ_PC_EMAIL_UPDATE_CHECK: NewMail(c, ch); break;
			case csDefines.P_CL2FE_REQ_PC_TASK_START: StartTask(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_TASK_START>(0).iTaskNum); break;
			case csDefines.P_CL2FE_REQ_PC_TASK_END: EndTask(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_TASK_END>(0).iTaskNum); break;
			case csDefines.P_CL2FE_REQ_PC_TASK_STOP: StopTask(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_TASK_STOP>(0).iTaskNum); break;
			case csDefines.P_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION: RegisterPlace(c, ch, p.GetStructT<sP_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_WARP_USE_TRANSPORTATION: Transport(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_WARP_USE_TRANSPORTATION>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_WARP_USE_NPC: WarpByNpc(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_WARP_USE_NPC>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_ZIPLINE: Zipline(ch, p.GetStructT<sP_CL2FE_REQ_PC_ZIPLINE>(0)); break;
			default: return;
		}
		handled = true;
	}

	Mail FindMail(Character ch, long index)
	{
		return ch.Mailbox.Find(m => m.Index == index);
	}

	// unread mails, as the new mail badge counts them
	static void NewMail(Connection c, Character ch)
	{
		sP_FE2CL_REP_PC_NEW_EMAIL rep = new sP_FE2CL_REP_PC_NEW_EMAIL();
		rep.iNewEmailCnt = ch.Mailbox.FindAll(m => !m.Read).Count;
		c.Reply(csDefines.P_FE2CL_REP_PC_NEW_EMAIL, rep);
	}

	// the attachments leave the sender's inventory slots they name (a general item's count, the rest of its
	// stack staying); SEND_EMAIL_FAIL 2: no such character, 5: not taros enough for the postage and the
	// taros sent, 6: an attachment is not in the slot it names
	void SendMail(Connection c, Character ch, sP_CL2FE_REQ_PC_SEND_EMAIL req)
	{
		Character to;
		Account toAccount = World.AccountForMail(req.iTo_PCUID, out to);
		sEmailItemInfoFromCL[] items = req.aItem ?? new sEmailItemInfoFromCL[csDefines.SIZEOF_EMAIL_ITEM_CNT];
		int itemCount = Array.FindAll(items, i => i.ItemInven.iID != 0).Length;
		int cost = MailPostage + MailPostagePerItem * itemCount + Math.Max(req.iCash, 0);
		int error = toAccount == null ? 2 : req.iCash < 0 || ch.Candy < cost ? 5
			: Array.Exists(items, i => i.ItemInven.iID != 0 && (!ch.HoldsSlot(i.iSlotNum) || ch.CarriedItems[i.iSlotNum].iID != i.ItemInven.iID
				|| ch.CarriedItems[i.iSlotNum].iType != i.ItemInven.iType || ch.CarriedItems[i.iSlotNum].iOpt < i.ItemInven.iOpt && i.ItemInven.iType == 7)) ? 6 : 0;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_SEND_EMAIL_FAIL fail = new sP_FE2CL_REP_PC_SEND_EMAIL_FAIL();
			fail.iTo_PCUID = req.iTo_PCUID;
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_SEND_EMAIL_FAIL, fail);
			return;
		}
		ch.Candy -= cost;
		foreach (sEmailItemInfoFromCL i in items)
		{
			if (i.ItemInven.iID == 0) continue;
			if (i.ItemInven.iType == 7 && ch.CarriedItems[i.iSlotNum].iOpt > i.ItemInven.iOpt)
				ch.CarriedItems[i.iSlotNum].iOpt -= i.ItemInven.iOpt;
			else
				ch.CarriedItems[i.iSlotNum] = new sItemBase();
		}
		Mail mail = new Mail();
		mail.Index = World.NextMailIndex();
		mail.From = ch;
		mail.Subject = req.szSubject ?? "";
		mail.Content = req.szContent ?? "";
		mail.Cash = req.iCash;
		mail.Sent = DateTime.Now;
		for (int i = 0; i < csDefines.SIZEOF_EMAIL_ITEM_CNT; i++)
			mail.Items[i] = items[i].ItemInven;
		to.Mailbox.Add(mail);

		sP_FE2CL_REP_PC_SEND_EMAIL_SUCC succ = new sP_FE2CL_REP_PC_SEND_EMAIL_SUCC();
		succ.iTo_PCUID = req.iTo_PCUID;
		succ.iCandy = ch.Candy;
		succ.aItem = items;
		c.Reply(csDefines.P_FE2CL_REP_PC_SEND_EMAIL_SUCC, succ);
		// the one it went to hears of it when in the world
		if (toAccount.Session != null && toAccount.Session.InWorld && toAccount.Session.Character == to)
			NewMail(toAccount.Session, to);
	}

	// pages count from 1, newest mail first; a page past the mails comes back empty
	void MailPage(Connection c, Character ch, sbyte page)
	{
		if (page < 1)
		{
			sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL fail = new sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL();
			fail.iPageNum = page;
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_FAIL, fail);
			return;
		}
		sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC succ = new sP_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC();
		succ.iPageNum = page;
		succ.aEmailInfo = new sEmailInfo[MailsPerPage];
		List<Mail> newest = new List<Mail>(ch.Mailbox);
		newest.Reverse();
		for (int i = 0; i < MailsPerPage; i++)
		{
			int n = (page - 1) * MailsPerPage + i;
			if (n >= newest.Count) break;
			Mail m = newest[n];
			sEmailInfo info = new sEmailInfo();
			info.iEmailIndex = m.Index;
			info.iFromPCUID = m.From.Style.iPC_UID;
			info.szFirstName = m.From.Style.szFirstName;
			info.szLastName = m.From.Style.szLastName;
			info.szSubject = m.Subject;
			info.iReadFlag = m.Read ? 1 : 0;
			info.SendTime = Time(m.Sent);
			info.DeleteTime = Time(m.Sent.AddDays(30));
			info.iItemCandyFlag = m.Cash > 0 || Array.Exists(m.Items, it => it.iID != 0) ? 1 : 0;
			succ.aEmailInfo[i] = info;
		}
		c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC, succ);
	}

	static sSYSTEMTIME Time(DateTime t)
	{
		sSYSTEMTIME s = new sSYSTEMTIME();
		s.wYear = (uint)t.Year;
		s.wMonth = (uint)t.Month;
		s.wDayOfWeek = (uint)t.DayOfWeek;
		s.wDay = (uint)t.Day;
		s.wHour = (uint)t.Hour;
		s.wMinute = (uint)t.Minute;
		s.wSecond = (uint)t.Second;
		s.wMilliseconds = (uint)t.Millisecond;
		return s;
	}

	// READ_EMAIL_FAIL 1: no such mail in this mailbox
	void ReadMail(Connection c, Character ch, long index)
	{
		Mail m = FindMail(ch, index);
		if (m == null)
		{
			sP_FE2CL_REP_PC_READ_EMAIL_FAIL fail = new sP_FE2CL_REP_PC_READ_EMAIL_FAIL();
			fail.iEmailIndex = index;
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_READ_EMAIL_FAIL, fail);
			return;
		}
		m.Read = true;
		sP_FE2CL_REP_PC_READ_EMAIL_SUCC succ = new sP_FE2CL_REP_PC_READ_EMAIL_SUCC();
		succ.iEmailIndex = m.Index;
		succ.szContent = m.Content;
		succ.aItem = (sItemBase[])m.Items.Clone();
		succ.iCash = m.Cash;
		c.Reply(csDefines.P_FE2CL_REP_PC_READ_EMAIL_SUCC, succ);
	}

	// an attachment (slots 1-4) taken into an empty inventory slot, given to the client there (GIVE_ITEM_SUCC);
	// RECV_EMAIL_ITEM_FAIL 1: the slot is not an empty one, 2: nothing there
	void MailItem(Connection c, Character ch, sP_CL2FE_REQ_PC_RECV_EMAIL_ITEM req)
	{
		Mail m = FindMail(ch, req.iEmailIndex);
		int error = m == null || req.iEmailItemSlot < 1 || req.iEmailItemSlot > 4 || m.Items[req.iEmailItemSlot - 1].iID == 0 ? 2
			: req.iSlotNum < 0 || req.iSlotNum >= ch.CarriedItems.Length || ch.HoldsSlot(req.iSlotNum) ? 1 : 0;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL fail = new sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL();
			fail.iEmailIndex = req.iEmailIndex;
			fail.iSlotNum = req.iSlotNum;
			fail.iEmailItemSlot = req.iEmailItemSlot;
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_FAIL, fail);
			return;
		}
		Give(c, ch, req.iSlotNum, m.Items[req.iEmailItemSlot - 1]);
		m.Items[req.iEmailItemSlot - 1] = new sItemBase();
		sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC succ = new sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC();
		succ.iEmailIndex = req.iEmailIndex;
		succ.iSlotNum = req.iSlotNum;
		succ.iEmailItemSlot = req.iEmailItemSlot;
		c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC, succ);
	}

	// an item put in an inventory slot, as the client hears it
	static void Give(Connection c, Character ch, int slot, sItemBase item)
	{
		ch.CarriedItems[slot] = item;
		sP_FE2CL_REP_PC_GIVE_ITEM_SUCC give = new sP_FE2CL_REP_PC_GIVE_ITEM_SUCC();
		give.eIL = eItemLocation.eIL_Inven;
		give.iSlotNum = slot;
		give.Item = item;
		c.Reply(csDefines.P_FE2CL_REP_PC_GIVE_ITEM_SUCC, give);
	}

	// all the attachments, each into an empty inventory slot; RECV_EMAIL_ITEM_ALL_FAIL 1: not slots enough, 2: no such mail
	void MailItems(Connection c, Character ch, long index)
	{
		Mail m = FindMail(ch, index);
		int free = 0;
		for (int slot = 0; slot < ch.CarriedItems.Length; slot++)
			if (!ch.HoldsSlot(slot)) free++;
		int error = m == null ? 2 : free < Array.FindAll(m.Items, it => it.iID != 0).Length ? 1 : 0;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL fail = new sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL();
			fail.iEmailIndex = index;
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_FAIL, fail);
			return;
		}
		foreach (sItemBase item in m.Items)
			if (item.iID != 0) Give(c, ch, ch.FreeCarriedSlot(null), item);
		m.Items = new sItemBase[csDefines.SIZEOF_EMAIL_ITEM_CNT];
		sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC succ = new sP_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC();
		succ.iEmailIndex = index;
		c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_ITEM_ALL_SUCC, succ);
	}

	// the mail's taros to the character; RECV_EMAIL_CANDY_FAIL 2: none there
	void MailCandy(Connection c, Character ch, long index)
	{
		Mail m = FindMail(ch, index);
		if (m == null || m.Cash <= 0)
		{
			sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL fail = new sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL();
			fail.iEmailIndex = index;
			fail.iErrorCode = 2;
			c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_CANDY_FAIL, fail);
			return;
		}
		ch.Candy += m.Cash;
		m.Cash = 0;
		sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC succ = new sP_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC();
		succ.iEmailIndex = index;
		succ.iCandy = ch.Candy;
		c.Reply(csDefines.P_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC, succ);
	}

	// the listed mails of this mailbox go (index 0: an unused entry); DELETE_EMAIL_FAIL 1: one is not here
	void DeleteMail(Connection c, Character ch, long[] indexes)
	{
		indexes = indexes ?? new long[5];
		if (Array.Exists(indexes, i => i != 0 && FindMail(ch, i) == null) || Array.TrueForAll(indexes, i => i == 0))
		{
			sP_FE2CL_REP_PC_DELETE_EMAIL_FAIL fail = new sP_FE2CL_REP_PC_DELETE_EMAIL_FAIL();
			fail.iEmailIndexArray = indexes;
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_DELETE_EMAIL_FAIL, fail);
			return;
		}
		ch.Mailbox.RemoveAll(m => Array.IndexOf(indexes, m.Index) >= 0);
		sP_FE2CL_REP_PC_DELETE_EMAIL_SUCC succ = new sP_FE2CL_REP_PC_DELETE_EMAIL_SUCC();
		succ.iEmailIndexArray = indexes;
		c.Reply(csDefines.P_FE2CL_REP_PC_DELETE_EMAIL_SUCC, succ);
	}

	// TASK_START_FAIL 1: no such task; 2: its mission is taken already, or done and not to be repeated
	void StartTask(Connection c, Character ch, int iTaskNum)
	{
		MissionElement me = World.Task(iTaskNum);
		int error = me == null ? 1
			: ch.RunningTasks.Exists(t => World.Task(t).m_iHMissionID == me.m_iHMissionID)
				|| ch.DoneMissions.Contains(me.m_iHMissionID) && me.m_iRepeatflag == 0 ? 2 : 0;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_TASK_START_FAIL fail = new sP_FE2CL_REP_PC_TASK_START_FAIL();
			fail.iTaskNum = iTaskNum;
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_TASK_START_FAIL, fail);
			return;
		}
		Begin(ch, iTaskNum);
		sP_FE2CL_REP_PC_TASK_START_SUCC succ = new sP_FE2CL_REP_PC_TASK_START_SUCC();
		succ.iTaskNum = iTaskNum;
		succ.iRemainTime = me.m_iSTGrantTimer;
		c.Reply(csDefines.P_FE2CL_REP_PC_TASK_START_SUCC, succ);
	}

	// a task is running, none of its enemies killed yet
	void Begin(Character ch, int iTaskNum)
	{
		ch.RunningTasks.Add(iTaskNum);
		ch.TaskKills[iTaskNum] = new int[3];
		MissionElement me = World.Task(iTaskNum);
		if (me != null) ch.CurrentMission = me.m_iHMissionID;
	}

	static void Drop(Character ch, int iTaskNum)
	{
		ch.RunningTasks.Remove(iTaskNum);
		ch.TaskKills.Remove(iTaskNum);
	}

	// a running task ends: its mission goes on to the task that follows it (which the client then
	// asks to start), or is complete and pays its reward (taros, fusion matter, items); TASK_END_FAIL 1: the task
	// is not running, 2: its enemies are not all killed
	void EndTask(Connection c, Character ch, int iTaskNum)
	{
		MissionElement me = World.Task(iTaskNum);
		int error = !ch.RunningTasks.Contains(iTaskNum) || me == null ? 1 : Array.Exists(new[] { 0, 1, 2 }, i => ch.TaskKills[iTaskNum][i] < me.m_iCSUNumToKill[i]) ? 2 : 0;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_TASK_END_FAIL fail = new sP_FE2CL_REP_PC_TASK_END_FAIL();
			fail.iTaskNum = iTaskNum;
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_TASK_END_FAIL, fail);
			return;
		}
		Drop(ch, iTaskNum);
		sP_FE2CL_REP_PC_TASK_END_SUCC succ = new sP_FE2CL_REP_PC_TASK_END_SUCC();
		succ.iTaskNum = iTaskNum;
		c.Reply(csDefines.P_FE2CL_REP_PC_TASK_END_SUCC, succ);
		// the mission is complete (a task that follows is started as the client asks, TASK_START)
		if (me.m_iSUOutgoingTask <= 0)
		{
			ch.DoneMissions.Add(me.m_iHMissionID);
			sP_FE2CL_REP_PC_MISSION_COMPLETE_SUCC complete = new sP_FE2CL_REP_PC_MISSION_COMPLETE_SUCC();
			complete.iMissionNum = me.m_iHMissionID;
			c.Reply(csDefines.P_FE2CL_REP_PC_MISSION_COMPLETE_SUCC, complete);
		}

		RewardElement[] rewards = World.MissionAndTravelTables.m_pMissionTable.m_pRewardData;
		if (me.m_iSUReward <= 0 || rewards == null || me.m_iSUReward >= rewards.Length || rewards[me.m_iSUReward] == null)
			return;
		RewardElement r = rewards[me.m_iSUReward];
		ch.Candy += r.m_iCash;
		ch.FusionMatter += r.m_iFusionMatter * 2 / 3;	// the account is a free player's, who earns two thirds (as the journal shows it)
		// and the items it gives whatever is chosen, each in an empty inventory slot while there is one
		List<sItemReward> items = new List<sItemReward>();
		for (int i = 0; i < 4; i++)
		{
			int slot = ch.FreeCarriedSlot(null);
			if (r.m_iMissionRewardItemID[i] <= 0 || slot < 0) continue;
			sItemReward item = new sItemReward();
			item.sItem.iType = (short)r.m_iMissionRewarItemType[i];
			item.sItem.iID = (short)r.m_iMissionRewardItemID[i];
			item.sItem.iOpt = 1;
			item.eIL = eItemLocation.eIL_Inven;
			item.iSlotNum = slot;
			ch.CarriedItems[slot] = item.sItem;
			items.Add(item);
		}
		sP_FE2CL_REP_REWARD_ITEM reward = new sP_FE2CL_REP_REWARD_ITEM();
		reward.m_iCandy = ch.Candy;
		reward.m_iFusionMatter = ch.FusionMatter;
		reward.m_iBatteryN = ch.BatteryN;
		reward.m_iBatteryW = ch.BatteryW;
		reward.iItemCnt = (sbyte)items.Count;
		reward.iTaskID = iTaskNum;
		ReplyList(c, csDefines.P_FE2CL_REP_REWARD_ITEM, reward, items);
	}

	// the player gives a mission up; TASK_STOP_FAIL 1: the task is not running
	void StopTask(Connection c, Character ch, int iTaskNum)
	{
		if (!ch.RunningTasks.Contains(iTaskNum))
		{
			sP_FE2CL_REP_PC_TASK_STOP_FAIL fail = new sP_FE2CL_REP_PC_TASK_STOP_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_TASK_STOP_FAIL, fail);
			return;
		}
		Drop(ch, iTaskNum);
		sP_FE2CL_REP_PC_TASK_STOP_SUCC succ = new sP_FE2CL_REP_PC_TASK_STOP_SUCC();
		succ.iTaskNum = iTaskNum;
		c.Reply(csDefines.P_FE2CL_REP_PC_TASK_STOP_SUCC, succ);
	}

	// an NPC of this type killed by the character (ShardFightsAndNanos.cs): a kill for each running task that still
	// wants one of that type, which the client counts down
	void KilledForMissions(Connection c, Character ch, int npcType)
	{
		bool counted = false;
		foreach (int task in ch.RunningTasks)
		{
			MissionElement me = World.Task(task);
			for (int i = 0; i < 3 && me != null; i++)
			{
				if (me.m_iCSUEnemyID[i] != npcType || ch.TaskKills[task][i] >= me.m_iCSUNumToKill[i]) continue;
				ch.TaskKills[task][i]++;
				counted = true;
			}
		}
		if (!counted) return;
		sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC kill = new sP_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC();
		kill.iNPCID = npcType;
		c.Reply(csDefines.P_FE2CL_REP_PC_KILL_QUEST_NPCs_SUCC, kill);
	}

	// the running tasks as the client reads them on entering: each task, its enemies and the kills
	// made of each so far
	sRunningQuest[] RunningQuests(Character ch)
	{
		sRunningQuest[] quests = new sRunningQuest[csDefines.SIZEOF_RQUEST_SLOT];
		for (int q = 0; q < quests.Length; q++)
		{
			quests[q].m_aKillNPCID = new int[csDefines.SIZEOF_QUEST_NPC_SLOT];
			quests[q].m_aKillNPCCount = new int[csDefines.SIZEOF_QUEST_NPC_SLOT];
			quests[q].m_aNeededItemID = new int[csDefines.SIZEOF_QUEST_ITEM_SLOT];
			quests[q].m_aNeededItemCount = new int[csDefines.SIZEOF_QUEST_ITEM_SLOT];
			if (q >= ch.RunningTasks.Count) continue;
			int task = ch.RunningTasks[q];
			quests[q].m_aCurrTaskID = task;
			for (int i = 0; i < 3 && World.Task(task) != null; i++)
			{
				quests[q].m_aKillNPCID[i] = World.Task(task).m_iCSUEnemyID[i];
				quests[q].m_aKillNPCCount[i] = ch.TaskKills[task][i];
			}
		}
		return quests;
	}

	// the missions done, mission n bit n-1 (the bits of the words in turn: mission 65 is the second
	// word's first), as the first-use flags count their tips
	static long[] QuestFlags(Character ch)
	{
		long[] flags = new long[csDefines.SIZEOF_QUESTFLAG_NUMBER];
		foreach (int m in ch.DoneMissions)
			if (m > 0 && m <= 64 * flags.Length)
				flags[(m - 1) / 64] |= 1L << ((m - 1) % 64);
		return flags;
	}

	static bool Registered(Character ch, eTransportationType type, int place)
	{
		if (place <= 0) return false;
		if (type != eTransportationType.eTT_Wyvern) return place <= 32 && (ch.WarpLocationFlag & (1 << (place - 1))) != 0;
		return place <= 128 && (ch.WyvernLocationFlag[(place - 1) / 64] & (1L << ((place - 1) % 64))) != 0;
	}

	// the place of a transport NPC is registered for the character; REGIST_TRANSPORTATION_LOCATION_FAIL 1:
	// the place is not that NPC's
	void RegisterPlace(Connection c, Character ch, sP_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION req)
	{
		TransportationTableScript t = World.MissionAndTravelTables.m_pTransportationTable;
		TransportLocationElement[] places = req.eTT == eTransportationType.eTT_Warp ? t.m_pTransportationWarpLocation : t.m_pBroomstickLocation;
		Npc npc = World.Npcs.Find(n => n.Id == req.iNPC_ID);
		TransportLocationElement place = Array.Find(places ?? new TransportLocationElement[0], l => l != null && l.m_iLocationID == req.iLocationID && l.m_iLocationID > 0);
		if (npc == null || place == null || place.m_iNPCID != npc.Type || (req.eTT == eTransportationType.eTT_Warp && place.m_iLocationID > 32))
		{
			sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_FAIL fail = new sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_FAIL();
			fail.eTT = req.eTT;
			fail.iLocationID = req.iLocationID;
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_FAIL, fail);
			return;
		}
		if (req.eTT == eTransportationType.eTT_Warp)
			ch.WarpLocationFlag |= 1 << (place.m_iLocationID - 1);
		else
			ch.WyvernLocationFlag[(place.m_iLocationID - 1) / 64] |= 1L << ((place.m_iLocationID - 1) % 64);
		sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC succ = new sP_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC();
		succ.eTT = req.eTT;
		succ.iLocationID = place.m_iLocationID;
		succ.iWarpLocationFlag = ch.WarpLocationFlag;
		succ.aWyvernLocationFlag = (long[])ch.WyvernLocationFlag.Clone();
		c.Reply(csDefines.P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC, succ);
	}

	// a route of the NPC (the transportation table's row) for its cost: a warp (move type 1) takes the
	// character to its end place, a broomstick (2) flies it there, a bus (3) comes to its start place and
	// drives to its end place (a bus's places are warp places, as the transport window lists them);
	// WARP_USE_TRANSPORTATION_FAIL 1: no such route at that NPC, 5: the end place is not registered,
	// 7: not taros enough
	void Transport(Connection c, Character ch, sP_CL2FE_REQ_PC_WARP_USE_TRANSPORTATION req)
	{
		TransportationTableScript t = World.MissionAndTravelTables.m_pTransportationTable;
		Npc npc = World.Npcs.Find(n => n.Id == req.iNPC_ID);
		TransportationElement route = Array.Find(t.m_pTransportationData ?? new TransportationElement[0],
			r => r != null && r.m_iVehicleID > 0 && r.m_iVehicleID == req.iTransporationID);
		eTransportationType type = route == null || route.m_iMoveType == 1 ? eTransportationType.eTT_Warp
			: route.m_iMoveType == 3 ? eTransportationType.eTT_Bus : eTransportationType.eTT_Wyvern;
		TransportLocationElement[] places = (type == eTransportationType.eTT_Wyvern ? t.m_pBroomstickLocation : t.m_pTransportationWarpLocation) ?? new TransportLocationElement[0];
		TransportLocationElement end = route == null ? null : Array.Find(places, l => l != null && l.m_iLocationID == route.m_iEndLocation);
		TransportLocationElement start = route == null ? null : Array.Find(places, l => l != null && l.m_iLocationID == route.m_iStartLocation);
		int error = npc == null || route == null || route.m_iNPCID != npc.Type || end == null || (type == eTransportationType.eTT_Bus && start == null) ? 1
			: !Registered(ch, type, end.m_iLocationID) ? 5
			: ch.Candy < route.m_iCost ? 7 : 0;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL fail = new sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL();
			fail.iTransportationID = req.iTransporationID;
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_FAIL, fail);
			return;
		}
		ch.Candy -= route.m_iCost;
		sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC succ = new sP_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC();
		succ.eTT = type;
		succ.iX = (type == eTransportationType.eTT_Bus ? start : end).m_iXpos;
		succ.iY = (type == eTransportationType.eTT_Bus ? start : end).m_iYpos;
		succ.iZ = (type == eTransportationType.eTT_Bus ? start : end).m_iZpos;
		succ.iCandy = ch.Candy;
		c.Reply(csDefines.P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC, succ);
		if (type == eTransportationType.eTT_Bus)
		{
			Bus(c, Array.IndexOf(t.m_pTransportationData, route), route, start, end);
			return;
		}
		if (type == eTransportationType.eTT_Wyvern)
			Fly(c, ch, route, end);
		else
			MoveTo(ch, end.m_iXpos, end.m_iYpos, end.m_iZpos, ch.Angle);
	}

	// the route's bus (its row in the table is its type) comes to the start place and drives to the end
	// place at the route's speed; a character boards it by stepping onto its floor (then its moves come as moves on the bus)
	void Bus(Connection c, int row, TransportationElement route, TransportLocationElement start, TransportLocationElement end)
	{
		sTransportationAppearanceData bus = new sTransportationAppearanceData();
		bus.eTT = eTransportationType.eTT_Bus;
		bus.iT_ID = World.NextBusId();
		bus.iT_Type = row;
		bus.iX = start.m_iXpos;
		bus.iY = start.m_iYpos;
		bus.iZ = start.m_iZpos;
		c.Reply(csDefines.P_FE2CL_TRANSPORTATION_ENTER, new sP_FE2CL_TRANSPORTATION_ENTER { AppearanceData = bus });
		c.Reply(csDefines.P_FE2CL_TRANSPORTATION_MOVE, new sP_FE2CL_TRANSPORTATION_MOVE { eTT = bus.eTT, iT_ID = bus.iT_ID,
			iToX = end.m_iXpos, iToY = end.m_iYpos, iToZ = end.m_iZpos, iSpeed = route.m_iSpeed });
	}

	// the character gets on a broomstick and flies to the end place at the route's speed: each second it is told where to be a
	// second later (the client flies on to each such point in a second) and is kept there, and once the flight is over (the
	// route's distance at its speed) it gets off there; a character gone from its session meanwhile is told no more
	void Fly(Connection c, Character ch, TransportationElement route, TransportLocationElement end)
	{
		c.Reply(csDefines.P_FE2CL_REP_PC_RIDING_SUCC, new sP_FE2CL_REP_PC_RIDING_SUCC { iPC_ID = ch.PcId, eRT = eRideType.eRT_Wyvern });
		int x = ch.X, y = ch.Y, z = ch.Z;
		double dx = end.m_iXpos - x, dy = end.m_iYpos - y, dz = end.m_iZpos - z;
		int seconds = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy + dz * dz) / route.m_iSpeed));
		DateTime now = DateTime.UtcNow;
		for (int i = 1; i <= seconds; i++)
		{
			double part = (double)i / seconds;
			sP_FE2CL_PC_BROOMSTICK_MOVE move = new sP_FE2CL_PC_BROOMSTICK_MOVE { iPC_ID = ch.PcId, iToX = x + (int)(dx * part),
				iToY = y + (int)(dy * part), iToZ = z + (int)(dz * part), iSpeed = route.m_iSpeed };
			World.At(now.AddSeconds(i - 1), () => { if (ch.Shard == c) { MoveTo(ch, move.iToX, move.iToY, move.iToZ, ch.Angle);
				c.Reply(csDefines.P_FE2CL_PC_BROOMSTICK_MOVE, move); } });
		}
		World.At(now.AddSeconds(seconds), () => { if (ch.Shard == c) c.Reply(csDefines.P_FE2CL_REP_PC_RIDING_SUCC,
			new sP_FE2CL_REP_PC_RIDING_SUCC { iPC_ID = ch.PcId, eRT = eRideType.eRT_None }); });
	}

	// a warp of the NPC's (the warp table's row) takes the character to its end for its cost;
	// WARP_USE_NPC_FAIL 1: no such warp at that NPC, 2: the character's level is too low, 3: not taros enough
	void WarpByNpc(Connection c, Character ch, sP_CL2FE_REQ_PC_WARP_USE_NPC req)
	{
		WarpElement[] warps = World.MissionAndTravelTables.m_pInstanceTable.m_pWarpData;
		Npc npc = World.Npcs.Find(n => n.Id == req.iNPC_ID);
		WarpElement warp = Array.Find(warps ?? new WarpElement[0], x => x != null && x.m_iWarpNumber > 0 && x.m_iWarpNumber == req.iWarpID);
		int error = npc == null || warp == null || warp.m_iNpcNumber != npc.Type ? 1
			: ch.Level < warp.m_iLimit_Level ? 2
			: ch.Candy < warp.m_iCost ? 3 : 0;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL fail = new sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_FAIL, fail);
			return;
		}
		ch.Candy -= warp.m_iCost;
		MoveTo(ch, warp.m_iToX, warp.m_iToY, warp.m_iToZ, ch.Angle);
		sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC succ = new sP_FE2CL_REP_PC_WARP_USE_NPC_SUCC();
		succ.iX = ch.X;
		succ.iY = ch.Y;
		succ.iZ = ch.Z;
		succ.iCandy = ch.Candy;
		c.Reply(csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_SUCC, succ);
	}

	// a character on a zipline: it is where the line has taken it, and the others see it ride
	void Zipline(Character ch, sP_CL2FE_REQ_PC_ZIPLINE req)
	{
		MoveTo(ch, req.iX, req.iY, req.iZ, req.iAngle);
		sP_FE2CL_PC_ZIPLINE ride = new sP_FE2CL_PC_ZIPLINE();
		ride.iPC_ID = ch.PcId;
		ride.iSvrTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		ride.iStX = req.iStX; ride.iStY = req.iStY; ride.iStZ = req.iStZ;
		ride.iX = req.iX; ride.iY = req.iY; ride.iZ = req.iZ;
		ride.fVX = req.fVX; ride.fVY = req.fVY; ride.fVZ = req.fVZ;
		ride.fMovDistance = req.fMovDistance;
		ride.fMaxDistance = req.fMaxDistance;
		ride.iAngle = req.iAngle;
		ride.iRoll = req.iRoll;
		ride.iRollMax = req.iRollMax;
		ride.iSpeed = req.iSpeed;
		ride.bDown = req.bDown;
		foreach (Connection other in World.TravelWatchers(ch))
			other.Reply(csDefines.P_FE2CL_PC_ZIPLINE, ride);
	}
}
