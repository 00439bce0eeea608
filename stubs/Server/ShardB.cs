// Stands in for the shard's fights: the mobs it keeps about a character that has loaded its world
// (shown to it on entering), the player's attacks on them and on other players, each mob's strike
// back, the character's death and its revival. Damage and health are the stand-in's own numbers
// (the design tables are the client's): a shot takes PlayerDamage, a mob's strike MobDamage.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class Mob
{
	public int Id, NpcType, HP, X, Y, Z;
}

public partial class Character
{
	public int MaxHP = 100;
}

public partial class World
{
	public const int MobType = 5;			// the NPC table's mob (team 2)
	public const int MobHP = 300, PlayerDamage = 100, MobDamage = 50;
	public readonly List<Mob> Mobs = new List<Mob>();
	int nextMobId = 10001;

	// a mob 6 m in front of where the character stands, when it has none left near it
	public Mob MobNear(Character ch)
	{
		Mob m = Mobs.Find(x => x.HP > 0 && Math.Abs(x.X - ch.X) < 2000 && Math.Abs(x.Y - ch.Y) < 2000);
		if (m != null) return m;
		m = new Mob { Id = nextMobId++, NpcType = MobType, HP = MobHP, X = ch.X, Y = ch.Y - 600, Z = ch.Z };
		Mobs.Add(m);
		return m;
	}

	public Character PlayerById(int pcId)
	{
		return inWorld.Find(x => x.PcId == pcId);
	}
}

public partial class ShardServer
{
	partial void HandleB(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE:
			{
				Mob m = World.MobNear(ch);
				sP_FE2CL_NPC_ENTER enter = new sP_FE2CL_NPC_ENTER();
				enter.NPCAppearanceData = Appearance(m);
				c.Reply(csDefines.P_FE2CL_NPC_ENTER, enter);
				break;		// not handled: the other groups show theirs too
			}
			case csDefines.P_CL2FE_REQ_PC_ATTACK_NPCs:
				AttackNpcs(c, ch, p);
				handled = true;
				break;
			case csDefines.P_CL2FE_REQ_PC_ATTACK_CHARs:
				AttackChars(c, ch, p);
				handled = true;
				break;
			case csDefines.P_CL2FE_REQ_PC_REGEN:
				Regen(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_REGEN>(0));
				handled = true;
				break;
		}
	}

	static sNPCAppearanceData Appearance(Mob m)
	{
		sNPCAppearanceData a = new sNPCAppearanceData();
		a.iNPC_ID = m.Id;
		a.iNPCType = m.NpcType;
		a.iHP = m.HP;
		a.iX = m.X;
		a.iY = m.Y;
		a.iZ = m.Z;
		return a;
	}

	// each mob hit loses PlayerDamage (down to 0, dead); a dead character hits nothing
	sAttackResult Hit(Mob m, Character attacker)
	{
		sAttackResult r = new sAttackResult();
		r.eCT = (int)eCharType.eCT_NPC;
		r.iID = m.Id;
		r.iDamage = attacker.HP > 0 && m.HP > 0 ? Math.Min(World.PlayerDamage, m.HP) : 0;
		m.HP -= r.iDamage;
		r.iHP = m.HP;
		return r;
	}

	void AttackNpcs(Connection c, Character ch, csSocketData p)
	{
		int count = p.GetStructT<sP_CL2FE_REQ_PC_ATTACK_NPCs>(0).iNPCCnt;
		int head = Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ATTACK_NPCs));
		List<sAttackResult> results = new List<sAttackResult>();
		List<Mob> hit = new List<Mob>();
		for (int i = 0; i < count; i++)
		{
			int id = p.GetStructT<int>(head + 4 * i);
			Mob m = World.Mobs.Find(x => x.Id == id);
			if (m == null) continue;
			results.Add(Hit(m, ch));
			hit.Add(m);
		}
		sP_FE2CL_PC_ATTACK_NPCs_SUCC succ = new sP_FE2CL_PC_ATTACK_NPCs_SUCC();
		succ.iBatteryW = ch.BatteryW;
		succ.iNPCCnt = results.Count;
		ReplyList(c, csDefines.P_FE2CL_PC_ATTACK_NPCs_SUCC, succ, results);
		foreach (Mob m in hit)
			StrikeBack(c, ch, m);
	}

	// players and mobs: each target an id and its kind (eCharType)
	void AttackChars(Connection c, Character ch, csSocketData p)
	{
		int count = p.GetStructT<sP_CL2FE_REQ_PC_ATTACK_CHARs>(0).iTargetCnt;
		int head = Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ATTACK_CHARs));
		List<sAttackResult> results = new List<sAttackResult>();
		List<Mob> hit = new List<Mob>();
		for (int i = 0; i < count; i++)
		{
			int id = p.GetStructT<int>(head + 8 * i);
			int kind = p.GetStructT<int>(head + 8 * i + 4);
			if (kind == (int)eCharType.eCT_NPC)
			{
				Mob m = World.Mobs.Find(x => x.Id == id);
				if (m == null) continue;
				results.Add(Hit(m, ch));
				hit.Add(m);
				continue;
			}
			Character target = World.PlayerById(id);
			if (target == null || target == ch) continue;
			sAttackResult r = new sAttackResult();
			r.eCT = (int)eCharType.eCT_PC;
			r.iID = id;
			r.iDamage = ch.HP > 0 ? Math.Min(World.PlayerDamage, target.HP) : 0;
			target.HP -= r.iDamage;
			r.iHP = target.HP;
			results.Add(r);
		}
		sP_FE2CL_PC_ATTACK_CHARs_SUCC succ = new sP_FE2CL_PC_ATTACK_CHARs_SUCC();
		succ.iBatteryW = ch.BatteryW;
		succ.iTargetCnt = results.Count;
		ReplyList(c, csDefines.P_FE2CL_PC_ATTACK_CHARs_SUCC, succ, results);
		foreach (Mob m in hit)
			StrikeBack(c, ch, m);
	}

	// a mob still standing strikes the one who hit it for MobDamage
	void StrikeBack(Connection c, Character ch, Mob m)
	{
		if (m.HP <= 0 || ch.HP <= 0) return;
		sAttackResult r = new sAttackResult();
		r.eCT = (int)eCharType.eCT_PC;
		r.iID = ch.PcId;
		r.iDamage = Math.Min(World.MobDamage, ch.HP);
		ch.HP -= r.iDamage;
		r.iHP = ch.HP;
		sP_FE2CL_NPC_ATTACK_PCs attack = new sP_FE2CL_NPC_ATTACK_PCs();
		attack.iNPC_ID = m.Id;
		attack.iPCCnt = 1;
		ReplyList(c, csDefines.P_FE2CL_NPC_ATTACK_PCs, attack, new List<sAttackResult> { r });
	}

	// the stand-in has no stations: the character rises where it fell, at full health
	void Regen(Connection c, Character ch, sP_CL2FE_REQ_PC_REGEN req)
	{
		ch.HP = ch.MaxHP;
		sP_FE2CL_REP_PC_REGEN_SUCC succ = new sP_FE2CL_REP_PC_REGEN_SUCC();
		succ.PCRegenData.iHP = ch.HP;
		succ.PCRegenData.iMapNum = ch.MapNum;
		succ.PCRegenData.iX = ch.X;
		succ.PCRegenData.iY = ch.Y;
		succ.PCRegenData.iZ = ch.Z;
		succ.PCRegenData.iActiveNanoSlotNum = -1;
		succ.PCRegenData.Nanos = new sNano[3];
		succ.bMoveLocation = 0;
		succ.iFusionMatter = ch.FusionMatter;
		c.Reply(csDefines.P_FE2CL_REP_PC_REGEN_SUCC, succ);
	}

	// a reply of a head struct and the records after it
	static void ReplyList<THead, TItem>(Connection c, uint type, THead head, List<TItem> items) where THead : struct where TItem : struct
	{
		int headSize = Marshal.SizeOf(typeof(THead)), itemSize = Marshal.SizeOf(typeof(TItem));
		csSocketData d = new csSocketData();
		d.InitPacket(headSize + itemSize * items.Count, type);
		d.SetStruct(head, 0);
		for (int i = 0; i < items.Count; i++)
			d.SetStruct(items[i], headSize + itemSize * i);
		csSocketManager.EKey = c.SendKey;
		c.Send(d);
		Console.WriteLine("server: -> " + PacketNames.Of(type) + (c.Account != null ? " (" + c.Account.Id + ")" : ""));
	}
}
