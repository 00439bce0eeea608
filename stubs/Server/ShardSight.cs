// Stands in for the game's shard server's part for what a character in the world
// sees around it, and the shinies it picks up. The NPCs stand where World places them (the NPC table's first row of each name, in a ring around the
// training grounds' start); other players and NPCs within SightRange of a character are sent to it as
// they come into sight (PC_NEW, NPC_ENTER) and taken away as they go out of it or leave (PC_EXIT,
// NPC_EXIT); the moves, jumps and stops of a character (and its moves on a bus) are passed on to the players who see it, and the
// mobs it sees wander (NPC_MOVE) as it moves. The
// shinies (the shiny table's rows, beside the start) come and go the same way (SHINY_ENTER, SHINY_EXIT);
// one picked up within PickupReach is gone for everyone until its regen time has passed. A character
// gets on and off the vehicle it wears (VEHICLE_ON, VEHICLE_OFF), and the others see it ride.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public class Npc
{
	public int Id, Type, Name, Team, HP, X, Y, Z, Angle;
	public int Kind;								// the NPC table's kind (its menu's services: transport, race E-com...)
	public int HomeX, HomeY;						// where it stands; a mob (team 2) wanders off it and back
	public DateTime NextStep = DateTime.MinValue;
}

// a shiny lying in the world: gone from when it is picked up until its regen time has passed
public class Shiny
{
	public int Id, Type, Skill, RegenSeconds, X, Y, Z;
	public DateTime BackAt = DateTime.MinValue;
	public bool Here { get { return DateTime.UtcNow >= BackAt; } }
}

// the vehicle replies, whose body the client reads nothing of (it has no struct for them): the error
// code of the one it has (VEHICLE_OFF_FAIL), 0 on success
[StructLayout(LayoutKind.Sequential, Pack = 4, Size = 4)]
public struct VehicleReply
{
	public int iErrorCode;
}

public partial class Character
{
	public bool Riding;								// on the vehicle it wears (EQUIP_SLOT_VEHICLE)
	public Connection Shard;								// its shard session, once its loading is complete
	public readonly HashSet<int> SeenPcs = new HashSet<int>();		// the players it was sent
	public readonly HashSet<int> SeenNpcs = new HashSet<int>();		// the NPCs it was sent
	public readonly HashSet<int> SeenShinies = new HashSet<int>();	// the shinies it was sent
}

public partial class World
{
	public const int SightRange = 3000;		// 30 m, in the server's centimetres (a chosen value)
	List<Npc> npcs;
	List<Shiny> shinies;

	public IEnumerable<Character> InWorld { get { return inWorld; } }
	public bool Has(Character c) { return inWorld.Contains(c); }

	public const int RingNames = 8;		// the first names stand 8 m around the start; those after them on the diagonals further out

	// the first NPC table row of each name (Client/Data's NpcTable.xdt), around the start, facing it
	public List<Npc> Npcs
	{
		get
		{
			if (npcs != null) return npcs;
			npcs = new List<Npc>();
			AssetData.Reader table = new AssetData.Reader();
			table.LoadFile((XDT)null, Path.Combine(DataPath(), "_ExternalAssets", "Tables", "1us_client_table", "NpcTable.xdt"));
			for (int i = 0; i < table.m_iTableSize; i++)
			{
				int name = (int)table[i][2];
				if (name == 0 || npcs.Exists(n => n.Name == name)) continue;	// a row with no name, or a later row of a name
				npcs.Add(new Npc { Id = 1001 + npcs.Count, Type = (int)table[i][0], Name = name, Team = (int)table[i][4], Kind = (int)table[i][6], HP = (int)table[i][12] });
			}
			for (int i = 0; i < npcs.Count; i++)
			{
				// the ring's 8 m, or 16 m (and 4 m more each round) on the diagonals, off the line ahead of the start
				int j = i - RingNames, radius = i < RingNames ? 800 : 1600 + 400 * (j / 4);
				double a = i < RingNames ? 2 * Math.PI * i / Math.Min(npcs.Count, RingNames) : Math.PI / 4 + Math.PI / 2 * (j % 4);
				npcs[i].X = StartX + (int)(radius * Math.Sin(a));
				npcs[i].Y = StartY + (int)(radius * Math.Cos(a));
				npcs[i].Angle = ((int)(a * 180 / Math.PI) + 180) % 360;
				npcs[i].HomeX = npcs[i].X;
				npcs[i].HomeY = npcs[i].Y;
			}
			return npcs;
		}
	}

	// the shiny table's rows (ShinyTable.xdt), 3 m to the right of a new character at the start
	public List<Shiny> Shinies
	{
		get
		{
			if (shinies != null) return shinies;
			shinies = new List<Shiny>();
			AssetData.Reader table = new AssetData.Reader();
			table.LoadFile((XDT)null, Path.Combine(DataPath(), "_ExternalAssets", "Tables", "1us_client_table", "ShinyTable.xdt"));
			for (int i = 0; i < table.m_iTableSize; i++)
				shinies.Add(new Shiny { Id = 2001 + i, Type = (int)table[i][0], Skill = (int)table[i][4], RegenSeconds = (int)table[i][2], X = StartX - 300 - 200 * i, Y = StartY });
			return shinies;
		}
	}

	internal static string DataPath()
	{
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (Directory.Exists(Path.Combine(dir, "Client", "Data")))
				return Path.Combine(dir, "Client", "Data");
		return Path.Combine("Client", "Data");
	}

	public static bool InSight(int x1, int y1, int x2, int y2, int range = SightRange)
	{
		long dx = x1 - x2, dy = y1 - y2;
		return dx * dx + dy * dy <= (long)range * range;
	}

	// the ones who saw the character that left are told it is gone
	partial void Left(Character c)
	{
		foreach (Character o in inWorld)
			if (o.SeenPcs.Remove(c.PcId) && o.Shard != null)
				o.Shard.Reply(csDefines.P_FE2CL_PC_EXIT, new sP_FE2CL_PC_EXIT { iID = c.PcId });
		c.SeenPcs.Clear();
		c.SeenNpcs.Clear();
		c.SeenShinies.Clear();
		c.Shard = null;
	}
}

public partial class ShardServer
{
	public const int PickupReach = 300;		// 3 m: how far from the shiny the server last knew the picker (a chosen value)

	partial void HandleSight(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		if (type == csDefines.P_CL2FE_REQ_PC_VEHICLE_ON || type == csDefines.P_CL2FE_REQ_PC_VEHICLE_OFF)
		{
			handled = true;
			Ride(c, ch, type == csDefines.P_CL2FE_REQ_PC_VEHICLE_ON);
			return;
		}
		if (type != csDefines.P_CL2FE_REQ_SHINY_PICKUP) return;
		handled = true;
		int id = p.GetStructT<sP_CL2FE_REQ_SHINY_PICKUP>(0).iShinyID;
		Shiny s = World.Shinies.Find(x => x.Id == id);
		if (s == null || !s.Here || !ch.SeenShinies.Contains(id) || !World.InSight(ch.X, ch.Y, s.X, s.Y, PickupReach))
		{
			c.Reply(csDefines.P_FE2CL_REP_SHINY_PICKUP_FAIL, new sP_FE2CL_REP_SHINY_PICKUP_FAIL());
			return;
		}
		s.BackAt = DateTime.UtcNow.AddSeconds(s.RegenSeconds);
		ch.SeenShinies.Remove(id);		// the picker took it away itself
		c.Reply(csDefines.P_FE2CL_REP_SHINY_PICKUP_SUCC, new sP_FE2CL_REP_SHINY_PICKUP_SUCC { iSkillID = (short)s.Skill });	// its skill (the table's), no timed buff
		foreach (Character o in World.InWorld)
			if (o.Shard != null && o.SeenShinies.Remove(id))
				o.Shard.Reply(csDefines.P_FE2CL_SHINY_EXIT, new sP_FE2CL_SHINY_EXIT { iShinyID = id });
	}

	partial void Seen(Connection c, Character ch, uint type, csSocketData p)
	{
		if (c.Character != ch || !World.Has(ch)) return;	// gone (its exit)
		ulong now = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		switch (type)
		{
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE:
				ch.Shard = c;
				break;
			case csDefines.P_CL2FE_REQ_PC_MOVE:
			{
				sP_CL2FE_REQ_PC_MOVE m = p.GetStructT<sP_CL2FE_REQ_PC_MOVE>(0);
				Tell(ch, csDefines.P_FE2CL_PC_MOVE, new sP_FE2CL_PC_MOVE { iCliTime = m.iCliTime, iX = m.iX, iY = m.iY, iZ = m.iZ,
					fVX = m.fVX, fVY = m.fVY, fVZ = m.fVZ, iAngle = m.iAngle, cKeyValue = m.cKeyValue, iSpeed = m.iSpeed, iID = ch.PcId, iSvrTime = now });
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_JUMP:
			{
				sP_CL2FE_REQ_PC_JUMP m = p.GetStructT<sP_CL2FE_REQ_PC_JUMP>(0);
				Tell(ch, csDefines.P_FE2CL_PC_JUMP, new sP_FE2CL_PC_JUMP { iCliTime = m.iCliTime, iX = m.iX, iY = m.iY, iZ = m.iZ,
					iVX = m.iVX, iVY = m.iVY, iVZ = m.iVZ, iAngle = m.iAngle, cKeyValue = m.cKeyValue, iSpeed = m.iSpeed, iID = ch.PcId, iSvrTime = now });
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_STOP:
			{
				sP_CL2FE_REQ_PC_STOP m = p.GetStructT<sP_CL2FE_REQ_PC_STOP>(0);
				Tell(ch, csDefines.P_FE2CL_PC_STOP, new sP_FE2CL_PC_STOP { iCliTime = m.iCliTime, iX = m.iX, iY = m.iY, iZ = m.iZ, iID = ch.PcId, iSvrTime = now });
				break;
			}
			case csDefines.P_CL2FE_REQ_PC_MOVETRANSPORTATION:
			{
				sP_CL2FE_REQ_PC_MOVETRANSPORTATION m = p.GetStructT<sP_CL2FE_REQ_PC_MOVETRANSPORTATION>(0);
				Tell(ch, csDefines.P_FE2CL_PC_MOVETRANSPORTATION, new sP_FE2CL_PC_MOVETRANSPORTATION { iCliTime = m.iCliTime, iLcX = m.iLcX, iLcY = m.iLcY,
					iLcZ = m.iLcZ, iX = m.iX, iY = m.iY, iZ = m.iZ, fVX = m.fVX, fVY = m.fVY, fVZ = m.fVZ, iT_ID = m.iT_ID, iAngle = m.iAngle,
					cKeyValue = m.cKeyValue, iSpeed = m.iSpeed, iPC_ID = ch.PcId, iSvrTime = now });
				break;
			}
			default:
				return;
		}
		Look(ch);
		if (type != csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE) Wander(ch);
	}

	public const int WanderStep = 300, WanderSpeed = 200;	// a mob's 3 m away from its place and back, at 2 m/s (chosen values)
	public static readonly TimeSpan WanderPause = TimeSpan.FromSeconds(2);

	// the mobs in the moving character's sight take their next step (at most one a WanderPause), and
	// the players who see them are told where to (NPC_MOVE)
	void Wander(Character ch)
	{
		foreach (Npc n in World.Npcs)
		{
			if (n.Team != 2 || n.HP <= 0 || !ch.SeenNpcs.Contains(n.Id) || DateTime.UtcNow < n.NextStep) continue;
			n.NextStep = DateTime.UtcNow + WanderPause;
			n.X = n.X == n.HomeX ? n.HomeX + WanderStep : n.HomeX;
			sP_FE2CL_NPC_MOVE move = new sP_FE2CL_NPC_MOVE { iNPC_ID = n.Id, iToX = n.X, iToY = n.Y, iToZ = n.Z, iSpeed = WanderSpeed };
			foreach (Character o in World.InWorld)
				if (o.Shard != null && o.SeenNpcs.Contains(n.Id))
					o.Shard.Reply(csDefines.P_FE2CL_NPC_MOVE, move);
		}
	}

	// getting on the vehicle the character wears, or off it (FAIL 1: no vehicle worn, or not on one); the
	// players who see it are told its state
	void Ride(Connection c, Character ch, bool on)
	{
		bool can = on ? !ch.Riding && ch.Equip[csDefines.EQUIP_SLOT_VEHICLE].iID != 0 : ch.Riding;
		if (!can)
		{
			c.Reply(on ? csDefines.P_FE2CL_PC_VEHICLE_ON_FAIL : csDefines.P_FE2CL_PC_VEHICLE_OFF_FAIL, new VehicleReply { iErrorCode = 1 });
			return;
		}
		ch.Riding = on;
		c.Reply(on ? csDefines.P_FE2CL_PC_VEHICLE_ON_SUCC : csDefines.P_FE2CL_PC_VEHICLE_OFF_SUCC, new VehicleReply());
		Tell(ch, csDefines.P_FE2CL_PC_STATE_CHANGE, new sP_FE2CL_PC_STATE_CHANGE { iPC_ID = ch.PcId,
			iState = (sbyte)(on ? ePCState.eAVATAR_RIDING : ePCState.ePC_NORMAL) });
	}

	// the move goes to the players who see the character
	void Tell<T>(Character ch, uint type, T body) where T : struct
	{
		foreach (Character o in World.InWorld)
			if (o != ch && o.Shard != null && o.SeenPcs.Contains(ch.PcId))
				o.Shard.Reply(type, body);
	}

	// the players and NPCs that came into the character's sight or went out of it, both ways for players
	void Look(Character ch)
	{
		if (ch.Shard == null) return;
		foreach (Character o in World.InWorld)
		{
			if (o == ch || o.Shard == null) continue;
			bool near = World.InSight(ch.X, ch.Y, o.X, o.Y);
			Sight(ch, o, near);
			Sight(o, ch, near);
		}
		foreach (Npc n in World.Npcs)
		{
			bool near = World.InSight(ch.X, ch.Y, n.X, n.Y);
			if (near && ch.SeenNpcs.Add(n.Id))
			{
				sNPCAppearanceData a = new sNPCAppearanceData { iNPC_ID = n.Id, iNPCType = n.Type, iHP = n.HP, iX = n.X, iY = n.Y, iZ = n.Z, iAngle = n.Angle };
				ch.Shard.Reply(csDefines.P_FE2CL_NPC_ENTER, new sP_FE2CL_NPC_ENTER { NPCAppearanceData = a });
			}
			else if (!near && ch.SeenNpcs.Remove(n.Id))
				ch.Shard.Reply(csDefines.P_FE2CL_NPC_EXIT, new sP_FE2CL_NPC_EXIT { iNPC_ID = n.Id });
		}
		foreach (Shiny s in World.Shinies)
		{
			bool near = s.Here && World.InSight(ch.X, ch.Y, s.X, s.Y);
			if (near && ch.SeenShinies.Add(s.Id))
			{
				sShinyAppearanceData a = new sShinyAppearanceData { iShiny_ID = s.Id, iShinyType = s.Type, iX = s.X, iY = s.Y, iZ = s.Z };
				ch.Shard.Reply(csDefines.P_FE2CL_SHINY_ENTER, new sP_FE2CL_SHINY_ENTER { ShinyAppearanceData = a });
			}
			else if (!near && ch.SeenShinies.Remove(s.Id))
				ch.Shard.Reply(csDefines.P_FE2CL_SHINY_EXIT, new sP_FE2CL_SHINY_EXIT { iShinyID = s.Id });
		}
	}

	// `viewer` is sent `other` as it comes into sight, or told it is gone as it goes out of sight
	static void Sight(Character viewer, Character other, bool near)
	{
		if (near && viewer.SeenPcs.Add(other.PcId))
			viewer.Shard.Reply(csDefines.P_FE2CL_PC_NEW, new sP_FE2CL_PC_NEW { PCAppearanceData = Appearance(other) });
		else if (!near && viewer.SeenPcs.Remove(other.PcId))
			viewer.Shard.Reply(csDefines.P_FE2CL_PC_EXIT, new sP_FE2CL_PC_EXIT { iID = other.PcId });
	}

	static sPCAppearanceData Appearance(Character ch)
	{
		sPCAppearanceData a = new sPCAppearanceData();
		a.iID = ch.PcId;
		a.PCStyle = ch.Style;
		a.iPCState = (sbyte)(ch.Riding ? ePCState.eAVATAR_RIDING : ePCState.ePC_NORMAL);
		a.iLv = ch.Level;
		a.iHP = ch.HP;
		a.iMapNum = ch.MapNum;
		a.iX = ch.X;
		a.iY = ch.Y;
		a.iZ = ch.Z;
		a.iAngle = ch.Angle;
		a.ItemEquip = (sItemBase[])ch.Equip.Clone();
		a.Nano = NanoOut(ch);
		return a;
	}
}
