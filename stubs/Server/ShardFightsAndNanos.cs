// Stands in for the shard's fights and nanos: the mobs it keeps about a character that has loaded
// its world (shown to it on entering), the player's attacks on them and on other players, each mob's
// strike back, the character's death and its revival (a mob killed counts for the killer's missions, and
// another of its kind comes where it fell); its rockets and grenades (a warhead in flight for each of the
// client's bullet ids, hitting the mobs it lands among); the character's nanos (its bank, the three
// slots it carries them in, the one out), equipping, summoning (the players who see it see the one out
// come and go), tuning them and their skills. Damage,
// health and stamina are the stand-in's own numbers: a shot takes PlayerDamage, a mob's strike
// MobDamage, a nano skill SkillStamina of its nano's stamina; the client's tables give the same full
// health and stamina (a level-1 character's, the mob's, a nano's battery). A tune's cost is the tables'.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class Mob
{
	public int Id, NpcType, HP, X, Y, Z;
}

// the tune refusal, whose body the client reads nothing of (it has no struct for it): an error code
[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 4)]
public struct NanoTuneFail
{
	public int iErrorCode;
}

public partial class Character
{
	public int MaxHP = 100;
	// the nano bank by nano number; the first nano (the tutorial's) is in it and in the first slot
	public sNano[] NanoBank = FirstNanos();
	public short[] NanoSlots = { 1, 0, 0 };
	public short ActiveNanoSlot = -1;
	public readonly bool[] Warheads = new bool[3];	// its rockets and grenades in flight, by bullet id (the client's three)

	public const short NanoStamina = 100;		// the nano table's battery
	public const int FirstFusionMatter = 50;	// a new character's: one nano tune's at level 1 (a chosen value)

	static sNano[] FirstNanos()
	{
		sNano[] bank = new sNano[csDefines.SIZEOF_NANO_BANK_SLOT];
		bank[1].iID = 1;
		bank[1].iSkillID = 1;
		bank[1].iStamina = NanoStamina;
		return bank;
	}

	public bool HasNano(int id) { return id > 0 && id < NanoBank.Length && NanoBank[id].iID == id; }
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

	// a new mob of a dead one's kind where it stood
	public Mob Respawn(Mob dead)
	{
		Mob m = new Mob { Id = nextMobId++, NpcType = dead.NpcType, HP = MobHP, X = dead.X, Y = dead.Y, Z = dead.Z };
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
	partial void HandleFightsAndNanos(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE:
			{
				Mob m = World.MobNear(ch);
				sP_FE2CL_NPC_ENTER enter = new sP_FE2CL_NPC_ENTER();
				enter.NPCAppearanceData = Appearance(m);
				c.Reply(csDefines.P_FE2CL_NPC_ENTER, enter);
				NanoBook(c, ch);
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
			case csDefines.P_CL2FE_REQ_NANO_EQUIP:
				NanoEquip(c, ch, p.GetStructT<sP_CL2FE_REQ_NANO_EQUIP>(0));
				handled = true;
				break;
			case csDefines.P_CL2FE_REQ_NANO_UNEQUIP:
				NanoUnequip(c, ch, p.GetStructT<sP_CL2FE_REQ_NANO_UNEQUIP>(0));
				handled = true;
				break;
			case csDefines.P_CL2FE_REQ_NANO_ACTIVE:
				NanoActive(c, ch, p.GetStructT<sP_CL2FE_REQ_NANO_ACTIVE>(0));
				handled = true;
				break;
			case csDefines.P_CL2FE_REQ_NANO_TUNE:
				NanoTune(c, ch, p.GetStructT<sP_CL2FE_REQ_NANO_TUNE>(0));
				handled = true;
				break;
			case csDefines.P_CL2FE_REQ_NANO_SKILL_USE:
				NanoSkillUse(c, ch, p);
				handled = true;
				break;
			case csDefines.P_CL2FE_REQ_PC_ROCKET_STYLE_FIRE:
			{
				sP_CL2FE_REQ_PC_ROCKET_STYLE_FIRE req = p.GetStructT<sP_CL2FE_REQ_PC_ROCKET_STYLE_FIRE>(0);
				WarheadFire(c, ch, req.iSkillID, req.iX, req.iY, req.iZ, req.iToX, req.iToY, req.iToZ, false);
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_GRENADE_STYLE_FIRE:
			{
				sP_CL2FE_REQ_PC_GRENADE_STYLE_FIRE req = p.GetStructT<sP_CL2FE_REQ_PC_GRENADE_STYLE_FIRE>(0);
				WarheadFire(c, ch, req.iSkillID, ch.X, ch.Y, ch.Z, req.iToX, req.iToY, req.iToZ, true);
				handled = true;
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_ROCKET_STYLE_HIT:
				WarheadHit(c, ch, p);
				handled = true;
				break;
		}
	}

	// a rocket or grenade of the weapon in hand leaves with the first free bullet id (none free: it is
	// not fired); the players who see the character see it fire
	void WarheadFire(Connection c, Character ch, int skill, int x, int y, int z, int toX, int toY, int toZ, bool grenade)
	{
		sbyte id = (sbyte)Array.IndexOf(ch.Warheads, false);
		if (id < 0) return;
		ch.Warheads[id] = true;
		sPCBullet bullet = new sPCBullet { eAT = eAttackType.eAT_Weapon, iID = ch.Equip[csDefines.EQUIP_SLOT_HAND].iID };
		if (grenade)
		{
			c.Reply(csDefines.P_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC, new sP_FE2CL_REP_PC_GRENADE_STYLE_FIRE_SUCC { iSkillID = skill,
				iToX = toX, iToY = toY, iToZ = toZ, iBulletID = id, Bullet = bullet, iBatteryW = ch.BatteryW });
			Tell(ch, csDefines.P_FE2CL_PC_GRENADE_STYLE_FIRE, new sP_FE2CL_PC_GRENADE_STYLE_FIRE { iPC_ID = ch.PcId,
				iToX = toX, iToY = toY, iToZ = toZ, iBulletID = id, Bullet = bullet });
			return;
		}
		c.Reply(csDefines.P_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC, new sP_FE2CL_REP_PC_ROCKET_STYLE_FIRE_SUCC { iSkillID = skill,
			iX = x, iY = y, iZ = z, iToX = toX, iToY = toY, iToZ = toZ, iBulletID = id, Bullet = bullet, iBatteryW = ch.BatteryW });
		Tell(ch, csDefines.P_FE2CL_PC_ROCKET_STYLE_FIRE, new sP_FE2CL_PC_ROCKET_STYLE_FIRE { iPC_ID = ch.PcId,
			iX = x, iY = y, iZ = z, iToX = toX, iToY = toY, iToZ = toZ, iBulletID = id, Bullet = bullet });
	}

	// a warhead landed (the client's report, rockets' and grenades' alike): its bullet id is free again,
	// the mobs it names (an id and a kind each) are hit as by a shot and strike back
	void WarheadHit(Connection c, Character ch, csSocketData p)
	{
		sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT req = p.GetStructT<sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT>(0);
		if (req.iBulletID < 0 || req.iBulletID >= ch.Warheads.Length || !ch.Warheads[req.iBulletID]) return;
		ch.Warheads[req.iBulletID] = false;
		int head = Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ROCKET_STYLE_HIT));
		List<sAttackResult> results = new List<sAttackResult>();
		List<Mob> hit = new List<Mob>();
		for (int i = 0; i < req.iTargetCnt; i++)
		{
			int id = p.GetStructT<int>(head + 8 * i);
			Mob m = p.GetStructT<int>(head + 8 * i + 4) == (int)eCharType.eCT_MOB ? World.Mobs.Find(x => x.Id == id) : null;
			if (m == null) continue;
			results.Add(Hit(m, ch));
			hit.Add(m);
		}
		sP_FE2CL_PC_ROCKET_STYLE_HIT landed = new sP_FE2CL_PC_ROCKET_STYLE_HIT();
		landed.iPC_ID = ch.PcId;
		landed.iBulletID = req.iBulletID;
		landed.Bullet = new sPCBullet { eAT = eAttackType.eAT_Weapon, iID = ch.Equip[csDefines.EQUIP_SLOT_HAND].iID };
		landed.iTargetCnt = results.Count;
		ReplyList(c, csDefines.P_FE2CL_PC_ROCKET_STYLE_HIT, landed, results);
		foreach (Mob m in hit)
			StrikeBack(c, ch, m);
	}

	// the nano bank, ten nanos a packet, each at its place in the book
	static void NanoBook(Connection c, Character ch)
	{
		for (int offset = 0; offset < ch.NanoBank.Length; offset += 10)
		{
			sP_FE2CL_REP_NANO_BOOK_SUBSET book = new sP_FE2CL_REP_NANO_BOOK_SUBSET();
			book.bookSize = (uint)ch.NanoBank.Length;
			book.elementOffset = (uint)offset;
			book.element = new sNano[10];
			for (int i = 0; i < 10 && offset + i < ch.NanoBank.Length; i++)
				book.element[i] = ch.NanoBank[offset + i];
			c.Reply(csDefines.P_FE2CL_REP_NANO_BOOK_SUBSET, book);
		}
	}

	// a nano the character owns into a slot (0..2); the slot's nano, if out, goes back. The reply
	// names only that slot, so no other slot changes (the client reads it so)
	void NanoEquip(Connection c, Character ch, sP_CL2FE_REQ_NANO_EQUIP req)
	{
		if (!ch.HasNano(req.iNanoID) || req.iNanoSlotNum < 0 || req.iNanoSlotNum >= ch.NanoSlots.Length) return;
		sP_FE2CL_REP_NANO_EQUIP_SUCC succ = new sP_FE2CL_REP_NANO_EQUIP_SUCC();
		succ.iNanoID = req.iNanoID;
		succ.iNanoSlotNum = req.iNanoSlotNum;
		succ.bNanoDeactive = (sbyte)(ch.ActiveNanoSlot == req.iNanoSlotNum ? 1 : 0);
		ch.NanoSlots[req.iNanoSlotNum] = req.iNanoID;
		if (succ.bNanoDeactive != 0) ch.ActiveNanoSlot = -1;
		c.Reply(csDefines.P_FE2CL_REP_NANO_EQUIP_SUCC, succ);
		if (succ.bNanoDeactive != 0) TellNano(ch);
	}

	void NanoUnequip(Connection c, Character ch, sP_CL2FE_REQ_NANO_UNEQUIP req)
	{
		if (req.iNanoSlotNum < 0 || req.iNanoSlotNum >= ch.NanoSlots.Length) return;
		sP_FE2CL_REP_NANO_UNEQUIP_SUCC succ = new sP_FE2CL_REP_NANO_UNEQUIP_SUCC();
		succ.iNanoSlotNum = req.iNanoSlotNum;
		succ.bNanoDeactive = (sbyte)(ch.ActiveNanoSlot == req.iNanoSlotNum ? 1 : 0);
		ch.NanoSlots[req.iNanoSlotNum] = 0;
		if (succ.bNanoDeactive != 0) ch.ActiveNanoSlot = -1;
		c.Reply(csDefines.P_FE2CL_REP_NANO_UNEQUIP_SUCC, succ);
		if (succ.bNanoDeactive != 0) TellNano(ch);
	}

	// the slot's nano comes out (slot -1: the nano out goes back); an empty slot is refused. The players
	// who see the character see it come and go
	void NanoActive(Connection c, Character ch, sP_CL2FE_REQ_NANO_ACTIVE req)
	{
		bool ok = req.iNanoSlotNum == -1 || (req.iNanoSlotNum >= 0 && req.iNanoSlotNum < ch.NanoSlots.Length && ch.NanoSlots[req.iNanoSlotNum] > 0);
		if (!ok) return;
		ch.ActiveNanoSlot = req.iNanoSlotNum;
		sP_FE2CL_REP_NANO_ACTIVE_SUCC succ = new sP_FE2CL_REP_NANO_ACTIVE_SUCC();
		succ.iActiveNanoSlotNum = req.iNanoSlotNum;
		succ.eCSTB___Add = eCharStatusTimeBuffID.eCSTB_None;
		c.Reply(csDefines.P_FE2CL_REP_NANO_ACTIVE_SUCC, succ);
		TellNano(ch);
	}

	// the nano the character has out (none: a blank one, number 0)
	static sNano NanoOut(Character ch)
	{
		return ch.ActiveNanoSlot < 0 ? new sNano() : ch.NanoBank[ch.NanoSlots[ch.ActiveNanoSlot]];
	}

	// the players who see the character are told the nano it has out, or that none is
	void TellNano(Character ch)
	{
		Tell(ch, csDefines.P_FE2CL_NANO_ACTIVE, new sP_FE2CL_NANO_ACTIVE { iPC_ID = ch.PcId, Nano = NanoOut(ch), eCSTB___Add = eCharStatusTimeBuffID.eCSTB_None });
	}

	// NanoTable's columns (a nano's number, its three tunes), NanoTuneTable's (a tune's number, the item
	// and count it takes, the skill it gives) and AvatarGrowTable's (the level, a tune's fusion matter)
	const int NanoNumber = 0, NanoTune1 = 16, TuneNumber = 0, TuneItem = 4, TuneItemCount = 5, TuneSkill = 6, GrowLevel = 0, GrowTuneFM = 8;

	// a nano the character owns takes one of its three tunes: for the fusion matter the character's
	// level asks and the tune's items, taken from the carried general items in the slots the request
	// names (in order, until the count is met); the reply gives those slots as they are left. Without
	// them, or for a tune not the nano's, the tune is refused
	void NanoTune(Connection c, Character ch, sP_CL2FE_REQ_NANO_TUNE req)
	{
		int[] nano = ch.HasNano(req.iNanoID) ? ItemTables.Table("NanoTable").Find(r => r[NanoNumber] == req.iNanoID) : null;
		int[] tune = ItemTables.Table("NanoTuneTable").Find(r => r[TuneNumber] == req.iTuneID);
		int[] grow = ItemTables.Table("AvatarGrowTable").Find(r => r[GrowLevel] == ch.Level);
		List<int> slots = new List<int>();
		int have = 0;
		for (int i = 0; tune != null && i < req.aiNeedItemSlotNum.Length && have < tune[TuneItemCount]; i++)
		{
			int slot = req.aiNeedItemSlotNum[i];
			if (!ch.HoldsSlot(slot) || slots.Contains(slot) || ch.CarriedItems[slot].iType != 7 || ch.CarriedItems[slot].iID != tune[TuneItem]) continue;
			slots.Add(slot);
			have += ch.CarriedItems[slot].iOpt;
		}
		if (nano == null || tune == null || grow == null || Array.IndexOf(nano, (int)req.iTuneID, NanoTune1, 3) < 0
			|| ch.FusionMatter < grow[GrowTuneFM] || have < tune[TuneItemCount])
		{
			c.Reply(csDefines.P_FE2CL_REP_NANO_TUNE_FAIL, new NanoTuneFail { iErrorCode = 1 });
			return;
		}
		ch.FusionMatter -= grow[GrowTuneFM];
		ch.NanoBank[req.iNanoID].iSkillID = (short)tune[TuneSkill];
		sP_FE2CL_REP_NANO_TUNE_SUCC succ = new sP_FE2CL_REP_NANO_TUNE_SUCC();
		succ.iNanoID = req.iNanoID;
		succ.iSkillID = (short)tune[TuneSkill];
		succ.iPC_FusionMatter = ch.FusionMatter;
		succ.aiItemSlotNum = new int[10];
		succ.aItem = new sItemBase[10];
		int need = tune[TuneItemCount];
		for (int i = 0; i < succ.aiItemSlotNum.Length; i++)
		{
			succ.aiItemSlotNum[i] = i < slots.Count ? slots[i] : -1;
			if (i >= slots.Count) continue;
			int take = Math.Min(need, ch.CarriedItems[slots[i]].iOpt);
			need -= take;
			ch.CarriedItems[slots[i]].iOpt -= take;
			if (ch.CarriedItems[slots[i]].iOpt <= 0) ch.CarriedItems[slots[i]] = new sItemBase();
			succ.aItem[i] = ch.CarriedItems[slots[i]];
		}
		c.Reply(csDefines.P_FE2CL_REP_NANO_TUNE_SUCC, succ);
	}

	public const short SkillStamina = 30;
	public const int SkillDamage = 100;

	// the nano out uses its skill on the mobs it names: each loses SkillDamage (the stand-in's nano
	// skills all strike); it costs SkillStamina, and with the stamina gone the nano goes back
	void NanoSkillUse(Connection c, Character ch, csSocketData p)
	{
		if (ch.ActiveNanoSlot < 0) return;
		short id = ch.NanoSlots[ch.ActiveNanoSlot];
		sP_CL2FE_REQ_NANO_SKILL_USE req = p.GetStructT<sP_CL2FE_REQ_NANO_SKILL_USE>(0);
		int head = Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_SKILL_USE));
		List<sSkillResult_Damage> results = new List<sSkillResult_Damage>();
		List<Mob> killed = new List<Mob>();
		for (int i = 0; i < req.iTargetCnt; i++)
		{
			int target = p.GetStructT<int>(head + 4 * i);
			Mob m = World.Mobs.Find(x => x.Id == target);
			if (m == null) continue;
			sSkillResult_Damage r = new sSkillResult_Damage();
			r.eCT = (int)eCharType.eCT_MOB;
			r.iID = m.Id;
			r.iDamage = Math.Min(SkillDamage, m.HP);
			m.HP -= r.iDamage;
			r.iHP = m.HP;
			results.Add(r);
			if (r.iDamage > 0 && m.HP <= 0) killed.Add(m);
		}
		ch.NanoBank[id].iStamina = (short)Math.Max(0, ch.NanoBank[id].iStamina - SkillStamina);
		sP_FE2CL_NANO_SKILL_USE_SUCC succ = new sP_FE2CL_NANO_SKILL_USE_SUCC();
		succ.iPC_ID = ch.PcId;
		succ.iBulletID = req.iBulletID;
		succ.iSkillID = ch.NanoBank[id].iSkillID;
		succ.iArg1 = req.iArg1;
		succ.iArg2 = req.iArg2;
		succ.iArg3 = req.iArg3;
		succ.iNanoID = id;
		succ.iNanoStamina = ch.NanoBank[id].iStamina;
		succ.bNanoDeactive = succ.iNanoStamina == 0 ? 1 : 0;
		if (succ.bNanoDeactive != 0) ch.ActiveNanoSlot = -1;
		succ.eST = eSkillType.eST_Damage;
		succ.iTargetCnt = results.Count;
		ReplyList(c, csDefines.P_FE2CL_NANO_SKILL_USE_SUCC, succ, results);
		if (succ.bNanoDeactive != 0) TellNano(ch);
		foreach (Mob m in killed)
			Killed(c, ch, m);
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
		for (int i = 0; i < hit.Count; i++)
			if (results[i].iDamage > 0 && hit[i].HP <= 0) Killed(c, ch, hit[i]);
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
		List<sAttackResult> mobResults = results.FindAll(r => r.eCT == (int)eCharType.eCT_NPC);
		for (int i = 0; i < hit.Count; i++)
			if (mobResults[i].iDamage > 0 && hit[i].HP <= 0) Killed(c, ch, hit[i]);
	}

	// a mob the character has just killed: the kill counts for its missions (ShardMailMissionsTravel.cs), and another mob of
	// its kind comes where it stood (the dead one stays where it fell, as the client shows it)
	void Killed(Connection c, Character ch, Mob m)
	{
		KilledForMissions(c, ch, m.NpcType);
		sP_FE2CL_NPC_ENTER enter = new sP_FE2CL_NPC_ENTER();
		enter.NPCAppearanceData = Appearance(World.Respawn(m));
		c.Reply(csDefines.P_FE2CL_NPC_ENTER, enter);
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
		succ.PCRegenData.Nanos = new sNano[csDefines.SIZEOF_NANO_CARRY_SLOT];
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
