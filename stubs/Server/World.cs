// Stands in for the game's servers: the accounts, characters and shard state their database would
// hold, kept in memory while the stand-in runs.
using System;
using System.Collections.Generic;

public partial class Account
{
	public string Id;
	public string Password;
	public ulong ShardKey;			// the client's FEKey: what the shard encrypts with for it
	public readonly List<Character> Characters = new List<Character>();
	public Character Selected;
	public Connection Session;		// its live login or shard connection

	public Character Find(long uid)
	{
		return Characters.Find(c => c.Style.iPC_UID == uid);
	}

	public int FreeSlot()
	{
		for (int slot = 1; slot <= csDefines.SIZEOF_PC_SLOT; slot++)
			if (!Characters.Exists(c => c.Slot == slot))
				return slot;
		return -1;
	}
}

public partial class Character
{
	public int PcId;				// its id while in the shard
	public sbyte Slot;
	public short Level = 1;
	public sPCStyle Style;
	public sPCStyle2 Style2;
	public sOnItem OnItem;
	public int HP = 100, BatteryW, BatteryN, Candy, FusionMatter = FirstFusionMatter;
	public int MapNum, X, Y, Z, Angle;
	public sItemBase[] Equip = new sItemBase[csDefines.SIZEOF_EQUIP_SLOT];

	public string Name { get { return Style.szFirstName + " " + Style.szLastName; } }

	// what the character wears: the creation request's clothes, in the equip slots they go to
	public void Wear(sOnItem on)
	{
		OnItem = on;
		Put(csDefines.EQUIP_SLOT_HAND, on.iEquipHandID);
		Put(csDefines.EQUIP_SLOT_UPPERBODY, on.iEquipUBID);
		Put(csDefines.EQUIP_SLOT_LOWERBODY, on.iEquipLBID);
		Put(csDefines.EQUIP_SLOT_FOOT, on.iEquipFootID);
		Put(csDefines.EQUIP_SLOT_HEAD, on.iEquipHeadID);
		Put(csDefines.EQUIP_SLOT_FACE, on.iEquipFaceID);
		Put(csDefines.EQUIP_SLOT_BACK, on.iEquipBackID);
	}

	void Put(uint slot, short id)
	{
		Equip[slot] = new sItemBase();
		if (id == 0) return;
		Equip[slot].iType = (short)slot;
		Equip[slot].iID = id;
		Equip[slot].iOpt = 1;
	}
}

public partial class World
{
	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
	readonly Dictionary<long, Account> entries = new Dictionary<long, Account>();	// shard entry keys handed out
	readonly List<Character> inWorld = new List<Character>();
	readonly Random random = new Random();
	// a jalvelor (map tile) is 512 m, 51200 server units (cm); a new character starts in the middle of
	// jalvelor 0,2, a tile of the free zone
	public const int JalvelorSize = 51200;
	public const int StartX = JalvelorSize / 2, StartY = JalvelorSize * 2 + JalvelorSize / 2;
	long nextUid = 1;
	int nextPcId = 1;

	public Account Find(string id)
	{
		Account a;
		return accounts.TryGetValue(id, out a) ? a : null;
	}

	// an account is made on its first login, with the password that later logins must match
	public Account Create(string id, string password)
	{
		Account a = new Account();
		a.Id = id;
		a.Password = password;
		accounts[id] = a;
		return a;
	}

	public bool NameTaken(string first, string last, Character except)
	{
		foreach (Account a in accounts.Values)
			foreach (Character c in a.Characters)
				if (c != except && string.Equals(c.Style.szFirstName, first, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(c.Style.szLastName, last, StringComparison.OrdinalIgnoreCase))
					return true;
		return false;
	}

	public Character NewCharacter(Account a, int slot)
	{
		Character c = new Character();
		c.Slot = (sbyte)slot;
		c.PcId = nextPcId++;
		c.Style.iPC_UID = nextUid++;
		c.X = StartX;
		c.Y = StartY;
		a.Characters.Add(c);
		return c;
	}

	public long EntryKey(Account a)
	{
		long key = ((long)random.Next() << 31) | (long)random.Next();
		entries[key] = a;
		return key;
	}

	// the account that a shard entry key was handed to (each key enters once)
	public Account Enter(long key)
	{
		Account a;
		if (!entries.TryGetValue(key, out a)) return null;
		entries.Remove(key);
		return a;
	}

	public int PlayersIn { get { return inWorld.Count; } }
	public void Join(Character c) { if (!inWorld.Contains(c)) inWorld.Add(c); }
	public void Leave(Character c) { inWorld.Remove(c); Left(c); LeftGroup(c); }
	partial void Left(Character c);		// the others who saw it are told (ShardSight.cs)
	partial void LeftGroup(Character c);	// and its group (ShardSocial.cs)
}
