// Stands in for the game's shard server: entering the world with the character the login server let
// in (its position, stats, items and nanos as World holds them), the loading and exit handshakes, the
// moves that change where it is, and the requests the cash shop makes, answered as for an unpaid
// account.
using System;

public partial class ShardServer
{
	readonly Server server;
	World World { get { return server.World; } }

	public ShardServer(Server server)
	{
		this.server = server;
	}

	public void Handle(Connection c, uint type, csSocketData p)
	{
		if (type == csDefines.P_CL2FE_REQ_PC_ENTER) { Enter(c, p.GetStructT<sP_CL2FE_REQ_PC_ENTER>(0)); return; }
		if (!c.InWorld) return;
		Character ch = c.Character;
		switch (type)
		{
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE:
			{
				sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC succ = new sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC();
				succ.iPC_ID = ch.PcId;
				c.Reply(csDefines.P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC, succ);
				goto default;	// and what the in-world parts put around the character once its world is loaded
			}
			case csDefines.P_CL2FE_REQ_PC_MOVE:
			{
				sP_CL2FE_REQ_PC_MOVE m = p.GetStructT<sP_CL2FE_REQ_PC_MOVE>(0);
				MoveTo(ch, m.iX, m.iY, m.iZ, m.iAngle);
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_JUMP:
			{
				sP_CL2FE_REQ_PC_JUMP m = p.GetStructT<sP_CL2FE_REQ_PC_JUMP>(0);
				MoveTo(ch, m.iX, m.iY, m.iZ, m.iAngle);
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_STOP:
			{
				sP_CL2FE_REQ_PC_STOP m = p.GetStructT<sP_CL2FE_REQ_PC_STOP>(0);
				MoveTo(ch, m.iX, m.iY, m.iZ, ch.Angle);
				break;
			}
			// a move on a bus the character rides (its place in the world and on the bus)
			case csDefines.P_CL2FE_REQ_PC_MOVETRANSPORTATION:
			{
				sP_CL2FE_REQ_PC_MOVETRANSPORTATION m = p.GetStructT<sP_CL2FE_REQ_PC_MOVETRANSPORTATION>(0);
				MoveTo(ch, m.iX, m.iY, m.iZ, m.iAngle);
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_EXIT:
			{
				sP_FE2CL_REP_PC_EXIT_SUCC succ = new sP_FE2CL_REP_PC_EXIT_SUCC();
				succ.iID = ch.PcId;
				succ.iExitCode = (int)csDefines.EXIT_CODE_REQ_BY_PC;
				c.Reply(csDefines.P_FE2CL_REP_PC_EXIT_SUCC, succ);
				server.Drop(c);
				break;
			}
			// the cash shop saves the character before it asks its web service, and reloads it after
			case csDefines.P_CL2FE_REQ_PERSIST_CHAR:
			{
				sP_FE2CL_REP_PERSIST_CHAR rep = new sP_FE2CL_REP_PERSIST_CHAR();
				rep.PCID = ch.PcId;
				rep.ResultCode = p.GetStructT<sP_CL2FE_REQ_PERSIST_CHAR>(0).PCID == ch.PcId ? 1 : 0;
				c.Reply(csDefines.P_FE2CL_REP_PERSIST_CHAR, rep);
				break;
			}
			case csDefines.P_CL2FE_REQ_RELOAD_CHAR:
				Reload(c, ch, p.GetStructT<sP_CL2FE_REQ_RELOAD_CHAR>(0));
				break;
			// a warp that only paying accounts may take: this account is unpaid
			case csDefines.P_CL2FE_REQ_PC_TIME_TO_GO_WARP:
			{
				sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL fail = new sP_FE2CL_REP_PC_WARP_USE_NPC_FAIL();
				fail.iErrorCode = 1;
				c.Reply(csDefines.P_FE2CL_REP_PC_WARP_USE_NPC_FAIL, fail);
				break;
			}
			default:
			{
				// the in-world requests, each part in its own file (ShardSight.cs, ShardFightsAndNanos.cs and the rest)
				bool handled = false;
				HandleSight(c, ch, type, p, ref handled);
				HandleFightsAndNanos(c, ch, type, p, ref handled);
				HandleSocial(c, ch, type, p, ref handled);
				HandleItems(c, ch, type, p, ref handled);
				HandleExchange(c, ch, type, p, ref handled);
				HandleMailMissionsTravel(c, ch, type, p, ref handled);
				HandleTipsAndRaces(c, ch, type, p, ref handled);
				break;
			}
		}
		// who and what the character sees around it, after its loading and its moves (ShardSight.cs)
		Seen(c, ch, type, p);
	}

	partial void Seen(Connection c, Character ch, uint type, csSocketData p);

	partial void HandleSight(Connection c, Character ch, uint type, csSocketData p, ref bool handled);
	partial void HandleFightsAndNanos(Connection c, Character ch, uint type, csSocketData p, ref bool handled);
	partial void HandleSocial(Connection c, Character ch, uint type, csSocketData p, ref bool handled);
	partial void HandleItems(Connection c, Character ch, uint type, csSocketData p, ref bool handled);
	partial void HandleExchange(Connection c, Character ch, uint type, csSocketData p, ref bool handled);
	partial void HandleMailMissionsTravel(Connection c, Character ch, uint type, csSocketData p, ref bool handled);
	partial void HandleTipsAndRaces(Connection c, Character ch, uint type, csSocketData p, ref bool handled);

	// ENTER_FAIL 1: the key was not handed out to this account
	void Enter(Connection c, sP_CL2FE_REQ_PC_ENTER req)
	{
		Account a = World.Enter(req.iEnterSerialKey);
		if (a == null || !string.Equals(a.Id, (req.szID ?? "").Trim(), StringComparison.OrdinalIgnoreCase) || a.Selected == null)
		{
			sP_FE2CL_REP_PC_ENTER_FAIL fail = new sP_FE2CL_REP_PC_ENTER_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_ENTER_FAIL, fail);
			return;
		}
		Character ch = a.Selected;
		c.Account = a;
		c.Character = ch;
		c.InWorld = true;
		a.Session = c;
		World.Join(ch);
		// the client reads the shard under its FEKey
		c.SendKey = a.ShardKey;

		sP_FE2CL_REP_PC_ENTER_SUCC succ = new sP_FE2CL_REP_PC_ENTER_SUCC();
		succ.iID = ch.PcId;
		succ.PCLoadData2CL = LoadData(ch);
		succ.uiSvrTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		c.Reply(csDefines.P_FE2CL_REP_PC_ENTER_SUCC, succ);
		// and sends under the key it makes from this reply
		c.RecvKey = csSocketManager.Creat_64Bit_Key(succ.uiSvrTime, succ.iID + 1, succ.PCLoadData2CL.iFusionMatter + 1);
	}

	sPCLoadData2CL LoadData(Character ch)
	{
		sPCLoadData2CL d = new sPCLoadData2CL();
		d.iUserLevel = (short)csDefines.CN_ACCOUNT_LEVEL__FREE_USER;	// its accounts are unpaid players' accounts
		d.iLevel = ch.Level;
		d.PCStyle = ch.Style;
		d.PCStyle2 = ch.Style2;
		d.iHP = ch.HP;
		d.iBatteryW = ch.BatteryW;
		d.iBatteryN = ch.BatteryN;
		d.iCandy = ch.Candy;
		d.iFusionMatter = ch.FusionMatter;
		d.iMapNum = ch.MapNum;
		d.iX = ch.X;
		d.iY = ch.Y;
		d.iZ = ch.Z;
		d.iAngle = ch.Angle;
		d.aEquip = (sItemBase[])ch.Equip.Clone();
		d.aInven = (sItemBase[])ch.CarriedItems.Clone();
		d.iMentor = ch.Mentor;
		d.iMentorCount = ch.MentorCount;
		d.aNanoBank = (sNano[])ch.NanoBank.Clone();
		d.aNanoSlots = (short[])ch.NanoSlots.Clone();
		d.iActiveNanoSlotNum = ch.ActiveNanoSlot;
		// what the character has done and seen: its missions, its registered warp places (ShardMailMissionsTravel.cs), the first-use tips (ShardTipsAndRaces.cs)
		d.aRunningQuest = RunningQuests(ch);
		d.aQuestFlag = QuestFlags(ch);
		d.iCurrentMissionID = ch.CurrentMission;
		d.iWarpLocationFlag = ch.WarpLocationFlag;
		d.aWyvernLocationFlag = (long[])ch.WyvernLocationFlag.Clone();
		d.iFirstUseFlag1 = ch.FirstUseFlag1;
		d.iFirstUseFlag2 = ch.FirstUseFlag2;
		return d;
	}

	void Reload(Connection c, Character ch, sP_CL2FE_REQ_RELOAD_CHAR req)
	{
		sP_FE2CL_REP_RELOAD_CHAR rep = new sP_FE2CL_REP_RELOAD_CHAR();
		rep.PCID = ch.PcId;
		rep.ResultCode = req.PCID == ch.PcId ? 1 : 0;
		rep.PCUID = ch.Style.iPC_UID;
		rep.aEquip = new sItemInven[csDefines.SIZEOF_EQUIP_SLOT];
		for (int i = 0; i < rep.aEquip.Length; i++)
		{
			rep.aEquip[i].iType = ch.Equip[i].iType;
			rep.aEquip[i].iID = ch.Equip[i].iID;
			rep.aEquip[i].iOpt = ch.Equip[i].iOpt;
		}
		rep.aInven = DataConverter.Convert(ch.CarriedItems);
		rep.aNanoSlots = (short[])ch.NanoSlots.Clone();
		rep.iActiveNanoSlotNum = ch.ActiveNanoSlot;
		c.Reply(csDefines.P_FE2CL_REP_RELOAD_CHAR, rep);
	}

	static void MoveTo(Character ch, int x, int y, int z, int angle)
	{
		ch.X = x;
		ch.Y = y;
		ch.Z = z;
		ch.Angle = angle;
	}
}
