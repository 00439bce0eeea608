// Stands in for the game's shard server, its part for the items: the character's inventory, equipment and bank as its own
// state, moving items between them (equip, unequip, bank), deleting and using them, the items a GM
// request gives, and the vendors' stock, buying and selling for taros at the prices of the design
// tables (read from the data folder's table files); and the guide changer's change of guide, for its fee in fusion matter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public partial class Character
{
	// (the inventory is ShardExchange's CarriedItems)
	public sItemBase[] Bank = new sItemBase[csDefines.SIZEOF_BANK_SLOT];
	public short Mentor = 5;	// the guide a character has once past the tutorial (cntutorialscript gives 5)
	public short MentorCount = 1;	// its guide choices, a change one more: a character in the world is past its first (the academy's, the client's count 1)
	public List<sItemBase> SoldItems = new List<sItemBase>();	// what it sold, to buy back

	// the slots of a place (null: a place this stand-in does not keep)
	public sItemBase[] Place(eItemLocation at)
	{
		switch (at)
		{
			case eItemLocation.eIL_Equip: return Equip;
			case eItemLocation.eIL_Inven: return CarriedItems;
			case eItemLocation.eIL_Bank: return Bank;
		}
		return null;
	}

	public int FreeSlot(sItemBase[] place)
	{
		for (int i = 0; i < place.Length; i++)
			if (place[i].iID == 0) return i;
		return -1;
	}
}

// ITEM_MOVE_FAIL's body (the client reads none of it): why the move was refused
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct sItemMoveFail
{
	public int iErrorCode;
}

public partial class ShardServer
{
	partial void HandleItems(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			case csDefines.P_CL2FE_REQ_PC_GIVE_ITEM: GiveItem(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_GIVE_ITEM>(0)); break;
			case csDefines.P_CL2FE_REQ_ITEM_MOVE: MoveItem(c, ch, p.GetStructT<sP_CL2FE_REQ_ITEM_MOVE>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_ITEM_DELETE: DeleteItem(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_ITEM_DELETE>(0)); break;
			case csDefines.P_CL2FE_REQ_ITEM_USE: UseItem(c, ch, p.GetStructT<sP_CL2FE_REQ_ITEM_USE>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_VENDOR_START: VendorStart(c, p.GetStructT<sP_CL2FE_REQ_PC_VENDOR_START>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE: VendorTable(c, p.GetStructT<sP_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_BUY: VendorBuy(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_SELL: VendorSell(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_VENDOR_ITEM_SELL>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY: VendorBuyBack(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_BANK_OPEN: BankOpen(c, ch); break;
			case csDefines.P_CL2FE_REQ_PC_CHANGE_MENTOR: ChangeMentor(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_CHANGE_MENTOR>(0).iMentor); break;
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE: Shopkeepers(c, ch); return;
			default: return;
		}
		handled = true;
	}

	// the vendor (NPC table row 1, Vendor Vicky) and the banker (row 6, Banker Ben) at a character
	// whose world has loaded: 2 and 4 m behind where it starts facing (-Y), out of its view until it
	// steps back onto them
	public const int VendorNpcId = 4001, BankerNpcId = 4002;
	void Shopkeepers(Connection c, Character ch)
	{
		int[,] keepers = { { VendorNpcId, 1, 0, 200 }, { BankerNpcId, 6, 0, 400 } };
		for (int i = 0; i < keepers.GetLength(0); i++)
		{
			sNPCAppearanceData a = new sNPCAppearanceData();
			a.iNPC_ID = keepers[i, 0];
			a.iNPCType = keepers[i, 1];
			a.iHP = 1000;
			a.iX = ch.X + keepers[i, 2];
			a.iY = ch.Y + keepers[i, 3];
			a.iZ = ch.Z;
			sP_FE2CL_NPC_ENTER enter = new sP_FE2CL_NPC_ENTER();
			enter.NPCAppearanceData = a;
			c.Reply(csDefines.P_FE2CL_NPC_ENTER, enter);
		}
	}

	// GIVE_ITEM_FAIL 1: no such place or slot, or an empty item
	void GiveItem(Connection c, Character ch, sP_CL2FE_REQ_PC_GIVE_ITEM req)
	{
		sItemBase[] place = ch.Place(req.eIL);
		if (place == null || req.iSlotNum < 0 || req.iSlotNum >= place.Length || req.Item.iID == 0)
		{
			sP_FE2CL_REP_PC_GIVE_ITEM_FAIL fail = new sP_FE2CL_REP_PC_GIVE_ITEM_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_GIVE_ITEM_FAIL, fail);
			return;
		}
		place[req.iSlotNum] = req.Item;
		sP_FE2CL_REP_PC_GIVE_ITEM_SUCC succ = new sP_FE2CL_REP_PC_GIVE_ITEM_SUCC();
		succ.eIL = req.eIL;
		succ.iSlotNum = req.iSlotNum;
		succ.Item = req.Item;
		c.Reply(csDefines.P_FE2CL_REP_PC_GIVE_ITEM_SUCC, succ);
	}

	// the equip slot an item of this type goes to: its type's own slot (a weapon also the second
	// hand, 7), a vehicle the vehicle slot
	static bool Fits(sItemBase item, int equipSlot)
	{
		if (item.iID == 0) return true;
		if (item.iType == (short)InventoryManagerScript.sItemType.eItemType_Vehicle) return equipSlot == (int)csDefines.EQUIP_SLOT_VEHICLE;
		if (item.iType == (short)InventoryManagerScript.sItemType.eItemType_Hand && equipSlot == 7) return true;
		return item.iType == equipSlot && equipSlot < (int)InventoryManagerScript.sItemType.eItemType_General;
	}

	// the two slots trade places (an empty one included); ITEM_MOVE_FAIL 1: no such slot or nothing
	// to move, 2: an item into an equip slot not its own
	void MoveItem(Connection c, Character ch, sP_CL2FE_REQ_ITEM_MOVE req)
	{
		sItemBase[] from = ch.Place(req.eFrom), to = ch.Place(req.eTo);
		int error = 0;
		if (from == null || to == null || req.iFromSlotNum < 0 || req.iFromSlotNum >= from.Length
			|| req.iToSlotNum < 0 || req.iToSlotNum >= to.Length || from[req.iFromSlotNum].iID == 0)
			error = 1;
		else if ((req.eTo == eItemLocation.eIL_Equip && !Fits(from[req.iFromSlotNum], req.iToSlotNum))
			|| (req.eFrom == eItemLocation.eIL_Equip && !Fits(to[req.iToSlotNum], req.iFromSlotNum)))
			error = 2;
		if (error != 0)
		{
			sItemMoveFail fail = new sItemMoveFail();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_MOVE_FAIL, fail);
			return;
		}
		sItemBase moved = from[req.iFromSlotNum];
		from[req.iFromSlotNum] = to[req.iToSlotNum];
		to[req.iToSlotNum] = moved;

		sP_FE2CL_PC_ITEM_MOVE_SUCC succ = new sP_FE2CL_PC_ITEM_MOVE_SUCC();
		succ.eFrom = req.eFrom;
		succ.iFromSlotNum = req.iFromSlotNum;
		succ.FromSlotItem = from[req.iFromSlotNum];
		succ.eTo = req.eTo;
		succ.iToSlotNum = req.iToSlotNum;
		succ.ToSlotItem = to[req.iToSlotNum];
		c.Reply(csDefines.P_FE2CL_PC_ITEM_MOVE_SUCC, succ);
	}

	// ITEM_DELETE_FAIL: nothing in that slot
	void DeleteItem(Connection c, Character ch, sP_CL2FE_REQ_PC_ITEM_DELETE req)
	{
		sItemBase[] place = ch.Place(req.eIL);
		if (place == null || req.iSlotNum < 0 || req.iSlotNum >= place.Length || place[req.iSlotNum].iID == 0)
		{
			sItemMoveFail fail = new sItemMoveFail();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_DELETE_FAIL, fail);
			return;
		}
		place[req.iSlotNum] = new sItemBase();
		sP_FE2CL_REP_PC_ITEM_DELETE_SUCC succ = new sP_FE2CL_REP_PC_ITEM_DELETE_SUCC();
		succ.eIL = req.eIL;
		succ.iSlotNum = req.iSlotNum;
		c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_DELETE_SUCC, succ);
	}

	// a general item is used up one at a time (its iOpt is how many are left); ITEM_USE_FAIL 1: no
	// general item in that inventory slot
	void UseItem(Connection c, Character ch, sP_CL2FE_REQ_ITEM_USE req)
	{
		sItemBase[] place = ch.Place(req.eIL);
		if (place == null || req.iSlotNum < 0 || req.iSlotNum >= place.Length || place[req.iSlotNum].iID == 0
			|| place[req.iSlotNum].iType != (short)InventoryManagerScript.sItemType.eItemType_General)
		{
			sP_FE2CL_REP_PC_ITEM_USE_FAIL fail = new sP_FE2CL_REP_PC_ITEM_USE_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_USE_FAIL, fail);
			return;
		}
		place[req.iSlotNum].iOpt--;
		if (place[req.iSlotNum].iOpt <= 0) place[req.iSlotNum] = new sItemBase();
		sP_FE2CL_REP_PC_ITEM_USE_SUCC succ = new sP_FE2CL_REP_PC_ITEM_USE_SUCC();
		succ.iPC_ID = ch.PcId;
		succ.eIL = req.eIL;
		succ.iSlotNum = req.iSlotNum;
		succ.RemainItem = place[req.iSlotNum];
		c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_USE_SUCC, succ);
	}

	// VENDOR_START_FAIL 1: no vendor rows for that NPC number
	void VendorStart(Connection c, sP_CL2FE_REQ_PC_VENDOR_START req)
	{
		if (ItemTables.Stock(req.iVendorID).Count == 0)
		{
			sP_FE2CL_REP_PC_VENDOR_START_FAIL fail = new sP_FE2CL_REP_PC_VENDOR_START_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_START_FAIL, fail);
			return;
		}
		sP_FE2CL_REP_PC_VENDOR_START_SUCC succ = new sP_FE2CL_REP_PC_VENDOR_START_SUCC();
		succ.iNPC_ID = req.iNPC_ID;
		succ.iVendorID = req.iVendorID;
		c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_START_SUCC, succ);
	}

	// the vendor's stock in its sort order (at most the reply's 20); TABLE_UPDATE_FAIL 1: none
	void VendorTable(Connection c, sP_CL2FE_REQ_PC_VENDOR_TABLE_UPDATE req)
	{
		List<int[]> stock = ItemTables.Stock(req.iVendorID);
		if (stock.Count == 0)
		{
			sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_FAIL fail = new sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_FAIL, fail);
			return;
		}
		sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC succ = new sP_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC();
		succ.item = new sItemVendor[csDefines.SIZEOF_VENDOR_TABLE_SLOT];
		for (int i = 0; i < stock.Count && i < succ.item.Length; i++)
		{
			succ.item[i].iVendorID = req.iVendorID;
			succ.item[i].iSortNum = stock[i][ItemTables.VendorSort];
			succ.item[i].fBuyCost = stock[i][ItemTables.VendorCost];
			succ.item[i].item.iType = (short)stock[i][ItemTables.VendorItemType];
			succ.item[i].item.iID = (short)stock[i][ItemTables.VendorItemId];
			succ.item[i].item.iOpt = 1;
		}
		c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_TABLE_UPDATE_SUCC, succ);
	}

	// an item the vendor sells, at its vendor price times the count (a stack's iOpt, else one), into
	// the free inventory slot the client names; VENDOR_ITEM_BUY_FAIL 1: too few taros, 2: not sold
	// here or the slot is not free
	void VendorBuy(Connection c, Character ch, sP_CL2FE_REQ_PC_VENDOR_ITEM_BUY req)
	{
		int[] row = ItemTables.Stock(req.iVendorID).Find(r => r[ItemTables.VendorItemType] == req.Item.iType && r[ItemTables.VendorItemId] == req.Item.iID);
		int count = Math.Max(1, req.Item.iOpt);
		int error = 0;
		if (row == null || req.iInvenSlotNum < 0 || req.iInvenSlotNum >= ch.CarriedItems.Length || ch.CarriedItems[req.iInvenSlotNum].iID != 0)
			error = 2;
		else if (ch.Candy < row[ItemTables.VendorCost] * count)
			error = 1;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_FAIL fail = new sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_BUY_FAIL, fail);
			return;
		}
		ch.Candy -= row[ItemTables.VendorCost] * count;
		sItemBase item = new sItemBase();
		item.iType = req.Item.iType;
		item.iID = req.Item.iID;
		item.iOpt = count;
		item.iTimeLimit = req.Item.iTimeLimit;
		ch.CarriedItems[req.iInvenSlotNum] = item;
		sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC succ = new sP_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC();
		succ.iCandy = ch.Candy;
		succ.iInvenSlotNum = req.iInvenSlotNum;
		succ.Item = item;
		c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_BUY_SUCC, succ);
	}

	// the item in that slot (of a stack, the count asked) for its table's sell price each, kept to
	// buy back; VENDOR_ITEM_SELL_FAIL 1: nothing there or not sellable
	void VendorSell(Connection c, Character ch, sP_CL2FE_REQ_PC_VENDOR_ITEM_SELL req)
	{
		int slot = req.iInvenSlotNum;
		int[] row = slot >= 0 && slot < ch.CarriedItems.Length && ch.CarriedItems[slot].iID != 0 ? ItemTables.Item(ch.CarriedItems[slot].iType, ch.CarriedItems[slot].iID) : null;
		bool general = row != null && ch.CarriedItems[slot].iType == (short)InventoryManagerScript.sItemType.eItemType_General;
		int count = general ? req.iItemCnt : 1;
		if (row == null || row[ItemTables.ItemSellable] != 1 || count < 1 || (general && count > ch.CarriedItems[slot].iOpt))
		{
			sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL fail = new sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_SELL_FAIL, fail);
			return;
		}
		sItemBase sold = ch.CarriedItems[slot];
		if (general) sold.iOpt = count;
		sItemBase stay = ch.CarriedItems[slot];
		stay.iOpt -= count;
		ch.CarriedItems[slot] = general && stay.iOpt > 0 ? stay : new sItemBase();
		ch.Candy += row[ItemTables.ItemSellPrice] * count;
		ch.SoldItems.Add(sold);
		sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC succ = new sP_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC();
		succ.iCandy = ch.Candy;
		succ.iInvenSlotNum = slot;
		succ.Item = sold;
		succ.ItemStay = ch.CarriedItems[slot];
		c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_SELL_SUCC, succ);
	}

	// an item it sold, back at the price it was sold for; RESTORE_BUY_FAIL 1: not sold by it or the
	// slot is not free, 2: too few taros
	void VendorBuyBack(Connection c, Character ch, sP_CL2FE_REQ_PC_VENDOR_ITEM_RESTORE_BUY req)
	{
		int i = ch.SoldItems.FindIndex(s => s.iType == req.Item.iType && s.iID == req.Item.iID && s.iOpt == req.Item.iOpt);
		int[] row = i >= 0 ? ItemTables.Item(req.Item.iType, req.Item.iID) : null;
		int slot = req.iInvenSlotNum;
		int error = 0;
		if (row == null || slot < 0 || slot >= ch.CarriedItems.Length || ch.CarriedItems[slot].iID != 0)
			error = 1;
		else if (ch.Candy < row[ItemTables.ItemSellPrice] * Math.Max(1, req.Item.iOpt))
			error = 2;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL fail = new sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_FAIL, fail);
			return;
		}
		ch.Candy -= row[ItemTables.ItemSellPrice] * Math.Max(1, req.Item.iOpt);
		ch.CarriedItems[slot] = ch.SoldItems[i];
		ch.SoldItems.RemoveAt(i);
		sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC succ = new sP_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC();
		succ.iCandy = ch.Candy;
		succ.iInvenSlotNum = slot;
		succ.Item = ch.CarriedItems[slot];
		c.Reply(csDefines.P_FE2CL_REP_PC_VENDOR_ITEM_RESTORE_BUY_SUCC, succ);
	}

	// the bank's items; an unpaid account has the half bank (iExtraBank 0)
	void BankOpen(Connection c, Character ch)
	{
		sP_FE2CL_REP_PC_BANK_OPEN_SUCC succ = new sP_FE2CL_REP_PC_BANK_OPEN_SUCC();
		succ.aBank = (sItemBase[])ch.Bank.Clone();
		succ.iExtraBank = 0;
		c.Reply(csDefines.P_FE2CL_REP_PC_BANK_OPEN_SUCC, succ);
	}

	// the guide changer's new guide (one of the four, 1-4) for the cost its screen shows (MENTOR_CHANGE_BASE_COST), in fusion
	// matter; CHANGE_MENTOR_FAIL 1: no such guide or the one it has, 2: too little fusion matter
	void ChangeMentor(Connection c, Character ch, short mentor)
	{
		int error = mentor < 1 || mentor > 4 || mentor == ch.Mentor ? 1 : ch.FusionMatter < csDefines.MENTOR_CHANGE_BASE_COST ? 2 : 0;
		if (error != 0)
		{
			c.Reply(csDefines.P_FE2CL_REP_PC_CHANGE_MENTOR_FAIL, new sP_FE2CL_REP_PC_CHANGE_MENTOR_FAIL { iMentor = mentor, iErrorCode = error });
			return;
		}
		ch.FusionMatter -= (int)csDefines.MENTOR_CHANGE_BASE_COST;
		ch.Mentor = mentor;
		ch.MentorCount++;
		c.Reply(csDefines.P_FE2CL_REP_PC_CHANGE_MENTOR_SUCC, new sP_FE2CL_REP_PC_CHANGE_MENTOR_SUCC { iMentor = ch.Mentor,
			iMentorCnt = ch.MentorCount, iFusionMatter = ch.FusionMatter });
	}
}

// the design tables the item requests rest on, read once from the data folder's table files (the
// layout AssetData.Reader reads): the vendors' stock and each item type's table (and, by name, the
// nano tables a tune reads, ShardFightsAndNanos.cs)
public static class ItemTables
{
	// VendorTable's columns
	public const int VendorNpc = 0, VendorSort = 1, VendorItemType = 2, VendorItemId = 3, VendorCost = 4;
	// the item tables' columns
	public const int ItemNumber = 0, ItemPrice = 4, ItemSellPrice = 5, ItemSellable = 6;
	// EnchantTable's columns (ShardExchange's enchanting)
	public const int EnchantGrade = 0, EnchantCost = 1, EnchantWeaponStones = 3, EnchantCostumeStones = 4;

	// each item type's table (InventoryManagerScript.sItemType: hand, upper body, lower body, foot,
	// head, face, back, general, quest, chest, vehicle)
	static readonly string[] itemTableNames = { "ItemWpnTable", "ItemShirtTable", "ItemPantsTable", "ItemShoesTable",
		"ItemHatTable", "ItemGlassTable", "ItemBackTable", "ItemGeneralTable", "ItemQuestTable", "ItemChestTable", "ItemVehicleTable" };
	static readonly Dictionary<string, List<int[]>> tables = new Dictionary<string, List<int[]>>();

	public static List<int[]> Stock(int vendor)
	{
		List<int[]> rows = Table("VendorTable").FindAll(r => r[VendorNpc] == vendor);
		rows.Sort((a, b) => a[VendorSort].CompareTo(b[VendorSort]));
		return rows;
	}

	public static int[] Item(int type, int id)
	{
		if (type < 0 || type >= itemTableNames.Length) return null;
		return Table(itemTableNames[type]).Find(r => r[ItemNumber] == id);
	}

	// the enchant table's row of an enchant level (grade), null past the last
	public static int[] Enchant(int grade)
	{
		return Table("EnchantTable").Find(r => r[EnchantGrade] == grade);
	}

	// a table's rows, its int columns as they are (others 0)
	public static List<int[]> Table(string name)
	{
		lock (tables)
		{
			List<int[]> rows;
			if (tables.TryGetValue(name, out rows)) return rows;
			rows = new List<int[]>();
			string dir = AppContext.BaseDirectory;
			while (dir != null && !Directory.Exists(Path.Combine(dir, "Client", "Data")))
				dir = Path.GetDirectoryName(dir);
			string file = dir == null ? null : Path.Combine(dir, "Client", "Data", "_ExternalAssets", "Tables", "1us_client_table", name + ".xdt");
			if (file != null && File.Exists(file))
			{
				using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
				{
					r.ReadBytes(32 + 4 + 4 + 24);	// name, header size, version, reserved
					byte[] types = r.ReadBytes(r.ReadInt32());
					int count = r.ReadInt32();
					for (int i = 0; i < count; i++)
					{
						int[] row = new int[types.Length];
						for (int f = 0; f < types.Length; f++)
						{
							if (types[f] == 1) row[f] = r.ReadInt32();
							else if (types[f] == 2) r.ReadSingle();
							else r.ReadBytes(r.ReadInt32());
						}
						rows.Add(row);
					}
				}
			}
			tables[name] = rows;
			return rows;
		}
	}
}
