// Stands in for the game's shard server, group A (jobs 6, 7 and 26): what a character in the world
// sees around it. The NPCs stand where World places them (the NPC table's first row of each name, in a ring around the
// training grounds' start); other players and NPCs within SightRange of a character are sent to it as
// they come into sight (PC_NEW, NPC_ENTER) and taken away as they go out of it or leave (PC_EXIT,
// NPC_EXIT); the moves, jumps and stops of a character are passed on to the players who see it.
using System;
using System.Collections.Generic;
using System.IO;

public class Npc
{
	public int Id, Type, Name, HP, X, Y, Z, Angle;
}

public partial class Character
{
	public Connection Shard;								// its shard session, once its loading is complete
	public readonly HashSet<int> SeenPcs = new HashSet<int>();		// the players it was sent
	public readonly HashSet<int> SeenNpcs = new HashSet<int>();		// the NPCs it was sent
}

public partial class World
{
	public const int SightRange = 3000;		// 30 m, in the server's centimetres (a chosen value)
	public const int StartX = 40000, StartY = 120000;	// where a new character starts (NewCharacter)
	List<Npc> npcs;

	public IEnumerable<Character> InWorld { get { return inWorld; } }
	public bool Has(Character c) { return inWorld.Contains(c); }

	// the first NPC table row of each name (Client/Data's NpcTable.xdt), 8 m around the start, facing it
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
				npcs.Add(new Npc { Id = 1001 + npcs.Count, Type = (int)table[i][0], Name = name, HP = (int)table[i][12] });
			}
			for (int i = 0; i < npcs.Count; i++)
			{
				double a = 2 * Math.PI * i / npcs.Count;
				npcs[i].X = StartX + (int)(800 * Math.Sin(a));
				npcs[i].Y = StartY + (int)(800 * Math.Cos(a));
				npcs[i].Angle = ((int)(a * 180 / Math.PI) + 180) % 360;
			}
			return npcs;
		}
	}

	static string DataPath()
	{
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
			if (Directory.Exists(Path.Combine(dir, "Client", "Data")))
				return Path.Combine(dir, "Client", "Data");
		return Path.Combine("Client", "Data");
	}

	public static bool InSight(int x1, int y1, int x2, int y2)
	{
		long dx = x1 - x2, dy = y1 - y2;
		return dx * dx + dy * dy <= (long)SightRange * SightRange;
	}

	// the ones who saw the character that left are told it is gone
	partial void Left(Character c)
	{
		foreach (Character o in inWorld)
			if (o.SeenPcs.Remove(c.PcId) && o.Shard != null)
				o.Shard.Reply(csDefines.P_FE2CL_PC_EXIT, new sP_FE2CL_PC_EXIT { iID = c.PcId });
		c.SeenPcs.Clear();
		c.SeenNpcs.Clear();
		c.Shard = null;
	}
}

public partial class ShardServer
{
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
			default:
				return;
		}
		Look(ch);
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
		a.iPCState = (sbyte)ePCState.ePC_NORMAL;
		a.iLv = ch.Level;
		a.iHP = ch.HP;
		a.iMapNum = ch.MapNum;
		a.iX = ch.X;
		a.iY = ch.Y;
		a.iZ = ch.Z;
		a.iAngle = ch.Angle;
		a.ItemEquip = (sItemBase[])ch.Equip.Clone();
		return a;
	}
}
