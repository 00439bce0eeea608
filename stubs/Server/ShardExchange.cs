// Stands in for the game's shard server's part for the exchanges: a trade between two
// characters in the world, combining two items into one, enchanting an item with materials, and a
// character's own street stall. What they change is the character's carried items (its inventory
// slots, CarriedItems) and its taros (Character.Candy), as the game's database would hold them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class Character
{
	// the inventory slots (what LoadData hands the client as aInven); a new character carries a
	// street stall kit (general item 4), a training blaster and a spark pistol (weapons 1 and 2),
	// three health packs (general item 1), a hover board (vehicle 1), a battery (general item 2,
	// what a nano tune takes), three weapon enchant stones (general item 139, for the enchanter),
	// a rocket launcher (weapon 4) and a grenade (weapon 5)
	public sItemBase[] CarriedItems = StarterItems();
	public TradeSession Trade;		// the trade it is offered, or in
	public StreetStall Stall;		// its own stall, while it is set up or open

	static sItemBase[] StarterItems()
	{
		sItemBase[] items = new sItemBase[csDefines.SIZEOF_INVEN_SLOT];
		items[0].iType = 7;
		items[0].iID = 4;
		items[0].iOpt = 1;
		items[1].iType = 0;
		items[1].iID = 1;
		items[1].iOpt = 1;
		items[3].iType = 0;		// (slot 2 left free)
		items[3].iID = 2;
		items[3].iOpt = 1;
		items[4].iType = 7;
		items[4].iID = 1;
		items[4].iOpt = 3;
		items[5].iType = 10;
		items[5].iID = 1;
		items[5].iOpt = 1;
		items[6].iType = 7;
		items[6].iID = 2;
		items[6].iOpt = 1;
		items[7].iType = 7;
		items[7].iID = 139;
		items[7].iOpt = 3;
		items[8].iType = 0;
		items[8].iID = 4;
		items[8].iOpt = 1;
		items[9].iType = 0;
		items[9].iID = 5;
		items[9].iOpt = 1;
		return items;
	}

	// the first empty inventory slot, -1 when all are taken
	public int FreeCarriedSlot(ICollection<int> taken)
	{
		for (int slot = 0; slot < CarriedItems.Length; slot++)
			if (CarriedItems[slot].iID == 0 && (taken == null || !taken.Contains(slot)))
				return slot;
		return -1;
	}

	public bool HoldsSlot(int slot)
	{
		return slot >= 0 && slot < CarriedItems.Length && CarriedItems[slot].iID != 0;
	}
}

public partial class World
{
	Character trader;

	// the trader the stand-in plays: a character of no account, with taros to trade, that stands
	// beside whichever character's world has just loaded
	public Character TraderBeside(Character ch)
	{
		if (trader == null)
		{
			trader = new Character();
			trader.PcId = nextPcId++;
			trader.Style.iPC_UID = nextUid++;
			trader.Style.szFirstName = "Tess";
			trader.Style.szLastName = "Trader";
			trader.Style.iNameCheck = 1;
			trader.Style.iGender = 2;
			trader.Style.iFaceStyle = trader.Style.iHairStyle = trader.Style.iHairColor = 1;
			trader.Style.iSkinColor = trader.Style.iEyeColor = trader.Style.iHeight = trader.Style.iBody = 1;
			trader.Candy = 100;
			trader.CarriedItems = new sItemBase[csDefines.SIZEOF_INVEN_SLOT];
		}
		trader.MapNum = ch.MapNum;
		trader.X = ch.X + 300;		// 3 m to its left and 1 m ahead (it faces -Y): as it starts, the mob 6 m
		trader.Y = ch.Y - 100;		// ahead is its target; turned to her and walked up to, she is
		trader.Z = ch.Z;
		trader.Angle = ch.Angle;
		Join(trader);
		return trader;
	}

	public bool IsTrader(Character ch) { return ch != null && ch == trader; }

	// the character in the world with this shard id (its live shard connection: SessionOf, ShardSocial.cs)
	public Character InWorldById(int pcId)
	{
		return inWorld.Find(c => c.PcId == pcId);
	}
}

// one trade: the character who offered it (From) and the one it was offered to (To); what each
// side puts up (items by trade slot, taros) and whether each has confirmed
public class TradeSession
{
	public Character From, To;
	public bool Accepted;
	public readonly Dictionary<Character, Dictionary<int, sItemTrade>> Items = new Dictionary<Character, Dictionary<int, sItemTrade>>();
	public readonly Dictionary<Character, int> Taros = new Dictionary<Character, int>();
	public readonly HashSet<Character> Confirmed = new HashSet<Character>();

	public TradeSession(Character from, Character to)
	{
		From = from;
		To = to;
		Items[from] = new Dictionary<int, sItemTrade>();
		Items[to] = new Dictionary<int, sItemTrade>();
		Taros[from] = Taros[to] = 0;
	}

	public Character Other(Character ch) { return ch == From ? To : From; }

	// how many of an inventory slot's items this side has put up
	public int PutUp(Character ch, int invenSlot)
	{
		int n = 0;
		foreach (sItemTrade t in Items[ch].Values)
			if (t.iInvenNum == invenSlot) n += t.iOpt;
		return n;
	}
}

// a character's stall: the inventory slot of the item that set it up, the items listed (by list
// number, each with its inventory slot and price) and whether it is open for buyers
public class StreetStall
{
	public const int ListCountMax = 8;
	public const float TaxPercentage = 0f;
	public int OpenItemSlot;
	public bool Open;
	public readonly SortedDictionary<int, sCNStreetStall_ItemInfo_for_Client> Listed = new SortedDictionary<int, sCNStreetStall_ItemInfo_for_Client>();
	public readonly Dictionary<int, int> ListedSlot = new Dictionary<int, int>();	// list number -> inventory slot
}

public partial class ShardServer
{
	partial void HandleExchange(Connection c, Character ch, uint type, csSocketData p, ref bool handled)
	{
		switch (type)
		{
			// the trader comes to stand beside the character whose world is loaded (not handled: the
			// other groups put theirs around it too)
			case csDefines.P_CL2FE_REQ_PC_LOADING_COMPLETE:
			{
				Character t = World.TraderBeside(ch);
				c.Reply(csDefines.P_FE2CL_PC_NEW, new sP_FE2CL_PC_NEW { PCAppearanceData = Appearance(t) });
				return;
			}
			case csDefines.P_CL2FE_REQ_PC_TRADE_OFFER: TradeOffer(ch, p.GetStructT<sP_CL2FE_REQ_PC_TRADE_OFFER>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_ACCEPT: TradeAccept(ch, p.GetStructT<sP_CL2FE_REQ_PC_TRADE_OFFER_ACCEPT>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_REFUSAL: TradeEnd(ch, csDefines.P_FE2CL_REP_PC_TRADE_OFFER_REFUSAL, Ids<sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL>(ch)); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_CANCEL: TradeEnd(ch, csDefines.P_FE2CL_REP_PC_TRADE_OFFER_CANCEL, Ids<sP_FE2CL_REP_PC_TRADE_OFFER_CANCEL>(ch)); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_OFFER_ABORT: TradeEnd(ch, csDefines.P_FE2CL_REP_PC_TRADE_OFFER_ABORT, Ids<sP_FE2CL_REP_PC_TRADE_OFFER_ABORT>(ch)); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_CONFIRM_CANCEL: TradeEnd(ch, csDefines.P_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL, Ids<sP_FE2CL_REP_PC_TRADE_CONFIRM_CANCEL>(ch)); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_ITEM_REGISTER: TradeRegister(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_TRADE_ITEM_REGISTER>(0).Item); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_ITEM_UNREGISTER: TradeUnregister(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_TRADE_ITEM_UNREGISTER>(0).Item); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_CASH_REGISTER: TradeTaros(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_TRADE_CASH_REGISTER>(0).iCandy); break;
			case csDefines.P_CL2FE_REQ_PC_TRADE_CONFIRM: TradeConfirm(ch); break;
			case csDefines.P_CL2FE_REQ_PC_ITEM_COMBINATION: Combine(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_ITEM_COMBINATION>(0)); break;
			case csDefines.P_CL2FE_REQ_PC_ITEM_ENCHANT: Enchant(c, ch, p.GetStructT<sP_CL2FE_REQ_PC_ITEM_ENCHANT>(0)); break;
			case csDefines.P_CL2FE_PC_STREETSTALL_REQ_READY: StallReady(c, ch, p.GetStructT<sP_CL2FE_PC_STREETSTALL_REQ_READY>(0)); break;
			case csDefines.P_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM: StallList(c, ch, p.GetStructT<sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM>(0)); break;
			case csDefines.P_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM: StallUnlist(c, ch, p.GetStructT<sP_CL2FE_PC_STREETSTALL_REQ_UNREGIST_ITEM>(0).iItemListNum); break;
			case csDefines.P_CL2FE_PC_STREETSTALL_REQ_SALE_START: StallOpen(c, ch); break;
			case csDefines.P_CL2FE_PC_STREETSTALL_REQ_CANCEL: StallClose(c, ch); break;
			case csDefines.P_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST: StallItems(c, p.GetStructT<sP_CL2FE_PC_STREETSTALL_REQ_ITEM_LIST>(0).iStreetStallPC_ID); break;
			case csDefines.P_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY: StallBuy(c, ch, p.GetStructT<sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY>(0)); break;
			default: return;
		}
		handled = true;
	}

	// ---- trade -------------------------------------------------------------------------------

	// the ids of a trade reply: From offered, To was offered, Request is who asked for this
	static T Ids<T>(Character requester) where T : struct
	{
		object o = new T();
		TradeSession t = requester.Trade;
		Type type = typeof(T);
		type.GetField("iID_Request").SetValue(o, requester.PcId);
		type.GetField("iID_From").SetValue(o, t != null ? t.From.PcId : requester.PcId);
		type.GetField("iID_To").SetValue(o, t != null ? t.To.PcId : 0);
		return (T)o;
	}

	// both sides of the trade hear it (the requester first)
	void TradeTell<T>(Character requester, uint type, T body) where T : struct
	{
		Connection mine = World.SessionOf(requester);
		if (mine != null) mine.Reply(type, body);
		TradeSession t = requester.Trade;
		Connection other = t != null ? World.SessionOf(t.Other(requester)) : null;
		if (other != null) other.Reply(type, body);
	}

	// the offer goes to the character offered, when it is in the world and in no other trade;
	// otherwise the offerer hears it refused
	void TradeOffer(Character ch, sP_CL2FE_REQ_PC_TRADE_OFFER req)
	{
		Character to = World.InWorldById(req.iID_To);
		Connection toSession = to != null ? World.SessionOf(to) : null;
		if (World.IsTrader(to) && to.Trade == null && ch.Trade == null)
		{
			TraderAccepts(ch, to);
			return;
		}
		if (to == null || to == ch || toSession == null || to.Trade != null || ch.Trade != null)
		{
			sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL no = new sP_FE2CL_REP_PC_TRADE_OFFER_REFUSAL();
			no.iID_Request = req.iID_To;
			no.iID_From = ch.PcId;
			no.iID_To = req.iID_To;
			World.SessionOf(ch).Reply(csDefines.P_FE2CL_REP_PC_TRADE_OFFER_REFUSAL, no);
			return;
		}
		ch.Trade = to.Trade = new TradeSession(ch, to);
		sP_FE2CL_REP_PC_TRADE_OFFER offer = new sP_FE2CL_REP_PC_TRADE_OFFER();
		offer.iID_Request = ch.PcId;
		offer.iID_From = ch.PcId;
		offer.iID_To = to.PcId;
		toSession.Reply(csDefines.P_FE2CL_REP_PC_TRADE_OFFER, offer);
	}

	// the stand-in's trader takes every offer it is free for, and puts up all its taros
	void TraderAccepts(Character ch, Character trader)
	{
		TradeSession t = ch.Trade = trader.Trade = new TradeSession(ch, trader);
		t.Accepted = true;
		TradeTell(trader, csDefines.P_FE2CL_REP_PC_TRADE_OFFER_SUCC, Ids<sP_FE2CL_REP_PC_TRADE_OFFER_SUCC>(trader));
		t.Taros[trader] = trader.Candy;
		sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC put = Ids<sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC>(trader);
		put.iCandy = trader.Candy;
		TradeTell(trader, csDefines.P_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC, put);
	}

	// the character offered accepts: both open the trade
	void TradeAccept(Character ch, sP_CL2FE_REQ_PC_TRADE_OFFER_ACCEPT req)
	{
		TradeSession t = ch.Trade;
		if (t == null || t.To != ch || t.From.PcId != req.iID_From) return;
		t.Accepted = true;
		TradeTell(ch, csDefines.P_FE2CL_REP_PC_TRADE_OFFER_SUCC, Ids<sP_FE2CL_REP_PC_TRADE_OFFER_SUCC>(ch));
	}

	// a refusal, cancel or abort: both hear it and the trade is over, nothing changes hands
	void TradeEnd<T>(Character ch, uint type, T body) where T : struct
	{
		TradeSession t = ch.Trade;
		TradeTell(ch, type, body);
		if (t == null) return;
		t.From.Trade = null;
		t.To.Trade = null;
	}

	// an item put up from an inventory slot into a trade slot (iOpt of a stack: how many);
	// ITEM_REGISTER_FAIL 1: no open trade, 2: no such item or not that many, 3: the trade slot is taken
	void TradeRegister(Connection c, Character ch, sItemTrade item)
	{
		TradeSession t = ch.Trade;
		int error = 0;
		if (t == null || !t.Accepted) error = 1;
		else if (!ch.HoldsSlot(item.iInvenNum) || ch.CarriedItems[item.iInvenNum].iID != item.iID || ch.CarriedItems[item.iInvenNum].iType != item.iType
			|| (item.iType == 7 && (item.iOpt <= 0 || t.PutUp(ch, item.iInvenNum) + item.iOpt > ch.CarriedItems[item.iInvenNum].iOpt))
			|| (item.iType != 7 && t.PutUp(ch, item.iInvenNum) > 0)) error = 2;
		else if (item.iSlotNum < 0 || item.iSlotNum >= csDefines.SIZEOF_TRADE_SLOT || t.Items[ch].ContainsKey(item.iSlotNum)) error = 3;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL fail = Ids<sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL>(ch);
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL, fail);
			return;
		}
		if (item.iType != 7) item.iOpt = ch.CarriedItems[item.iInvenNum].iOpt;
		t.Items[ch][item.iSlotNum] = item;
		t.Confirmed.Clear();
		sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC succ = Ids<sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC>(ch);
		succ.TradeItem = item;
		succ.InvenItem = Left(ch, t, item.iInvenNum);
		TradeTell(ch, csDefines.P_FE2CL_REP_PC_TRADE_ITEM_REGISTER_SUCC, succ);
	}

	// what an inventory slot shows while part of it is put up
	static sItemTrade Left(Character ch, TradeSession t, int invenSlot)
	{
		sItemTrade left = new sItemTrade();
		sItemBase held = ch.CarriedItems[invenSlot];
		left.iType = held.iType;
		left.iID = held.iID;
		left.iOpt = held.iOpt - (held.iType == 7 ? t.PutUp(ch, invenSlot) : 0);
		left.iInvenNum = invenSlot;
		left.iSlotNum = invenSlot;
		return left;
	}

	void TradeUnregister(Connection c, Character ch, sItemTrade item)
	{
		TradeSession t = ch.Trade;
		sItemTrade was;
		if (t == null || !t.Items[ch].TryGetValue(item.iSlotNum, out was))
		{
			sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL fail = Ids<sP_FE2CL_REP_PC_TRADE_ITEM_REGISTER_FAIL>(ch);
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_FAIL, fail);
			return;
		}
		t.Items[ch].Remove(item.iSlotNum);
		t.Confirmed.Clear();
		sP_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_SUCC succ = Ids<sP_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_SUCC>(ch);
		succ.TradeItem = was;
		succ.InvenItem = Left(ch, t, was.iInvenNum);
		TradeTell(ch, csDefines.P_FE2CL_REP_PC_TRADE_ITEM_UNREGISTER_SUCC, succ);
	}

	// the taros put up: at most what the character has
	void TradeTaros(Connection c, Character ch, int candy)
	{
		TradeSession t = ch.Trade;
		if (t == null || !t.Accepted || candy < 0 || candy > ch.Candy)
		{
			sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_FAIL fail = new sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_FAIL();
			c.Reply(csDefines.P_FE2CL_REP_PC_TRADE_CASH_REGISTER_FAIL, fail);
			return;
		}
		t.Taros[ch] = candy;
		t.Confirmed.Clear();
		sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC succ = Ids<sP_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC>(ch);
		succ.iCandy = candy;
		TradeTell(ch, csDefines.P_FE2CL_REP_PC_TRADE_CASH_REGISTER_SUCC, succ);
	}

	// one side is ready; when both are, what each put up changes hands: items into the other's free
	// slots, taros from one purse to the other. Without room for the items, nothing changes
	// (CONFIRM_ABORT to both).
	void TradeConfirm(Character ch)
	{
		TradeSession t = ch.Trade;
		if (t == null || !t.Accepted) return;
		t.Confirmed.Add(ch);
		TradeTell(ch, csDefines.P_FE2CL_REP_PC_TRADE_CONFIRM, Ids<sP_FE2CL_REP_PC_TRADE_CONFIRM>(ch));
		Character partner = t.Other(ch);
		if (World.IsTrader(partner) && !t.Confirmed.Contains(partner))
		{
			// the trader is ready as soon as the other side is
			t.Confirmed.Add(partner);
			TradeTell(partner, csDefines.P_FE2CL_REP_PC_TRADE_CONFIRM, Ids<sP_FE2CL_REP_PC_TRADE_CONFIRM>(partner));
		}
		if (t.Confirmed.Count < 2) return;

		Dictionary<Character, List<sItemTrade>> received = new Dictionary<Character, List<sItemTrade>>();
		foreach (Character side in new[] { t.From, t.To })
		{
			Character other = t.Other(side);
			List<int> taken = new List<int>();
			List<sItemTrade> gets = new List<sItemTrade>();
			foreach (sItemTrade given in t.Items[other].Values)
			{
				int slot = side.FreeCarriedSlot(taken);
				if (slot < 0)
				{
					TradeEnd(ch, csDefines.P_FE2CL_REP_PC_TRADE_CONFIRM_ABORT, Ids<sP_FE2CL_REP_PC_TRADE_CONFIRM_ABORT>(ch));
					return;
				}
				taken.Add(slot);
				sItemTrade g = given;
				g.iInvenNum = slot;
				gets.Add(g);
			}
			received[side] = gets;
		}
		Dictionary<Character, int> taros = new Dictionary<Character, int>(t.Taros);
		foreach (Character side in new[] { t.From, t.To })
		{
			foreach (sItemTrade given in t.Items[side].Values)
			{
				side.CarriedItems[given.iInvenNum].iOpt -= given.iOpt;
				if (side.CarriedItems[given.iInvenNum].iType != 7 || side.CarriedItems[given.iInvenNum].iOpt <= 0)
					side.CarriedItems[given.iInvenNum] = new sItemBase();
			}
		}
		foreach (Character side in new[] { t.From, t.To })
		{
			foreach (sItemTrade g in received[side])
			{
				sItemBase item = new sItemBase();
				item.iType = g.iType;
				item.iID = g.iID;
				item.iOpt = g.iOpt;
				side.CarriedItems[g.iInvenNum] = item;
			}
			side.Candy += taros[t.Other(side)] - taros[side];
		}
		foreach (Character side in new[] { t.From, t.To })
		{
			Connection s = World.SessionOf(side);
			if (s == null) continue;
			sP_FE2CL_REP_PC_TRADE_CONFIRM_SUCC succ = new sP_FE2CL_REP_PC_TRADE_CONFIRM_SUCC();
			succ.iID_Request = ch.PcId;
			succ.iID_From = t.From.PcId;
			succ.iID_To = t.To.PcId;
			succ.Item = new sItemTrade[csDefines.SIZEOF_TRADE_SLOT];
			succ.ItemStay = new sItemTrade[csDefines.SIZEOF_TRADE_SLOT];
			for (int i = 0; i < received[side].Count; i++) succ.Item[i] = received[side][i];
			succ.iCandy = side.Candy;
			s.Reply(csDefines.P_FE2CL_REP_PC_TRADE_CONFIRM_SUCC, succ);
		}
		t.From.Trade = null;
		t.To.Trade = null;
	}

	// ---- combine and enchant -----------------------------------------------------------------

	// the stat item takes the costume item's look: the new item, in the costume item's slot, is the
	// stat item with the costume item's id in the upper half of its option (the client's mark of a
	// combined item); the stat item's slot is emptied. COMBINATION_FAIL 1: a slot without an item,
	// 2: items of different kinds (or the same slot), 3: either is already combined
	void Combine(Connection c, Character ch, sP_CL2FE_REQ_PC_ITEM_COMBINATION req)
	{
		int error = 0;
		if (!ch.HoldsSlot(req.iCostumeItemSlot) || !ch.HoldsSlot(req.iStatItemSlot)) error = 1;
		else if (req.iCostumeItemSlot == req.iStatItemSlot || ch.CarriedItems[req.iCostumeItemSlot].iType != ch.CarriedItems[req.iStatItemSlot].iType
			|| ch.CarriedItems[req.iStatItemSlot].iType == 7) error = 2;
		else if ((ch.CarriedItems[req.iCostumeItemSlot].iOpt >> 16) != 0 || (ch.CarriedItems[req.iStatItemSlot].iOpt >> 16) != 0) error = 3;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_ITEM_COMBINATION_FAIL fail = new sP_FE2CL_REP_PC_ITEM_COMBINATION_FAIL();
			fail.iErrorCode = error;
			fail.iCostumeItemSlot = req.iCostumeItemSlot;
			fail.iStatItemSlot = req.iStatItemSlot;
			fail.iCashItemSlot1 = req.iCashItemSlot1;
			fail.iCashItemSlot2 = req.iCashItemSlot2;
			c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_COMBINATION_FAIL, fail);
			return;
		}
		sItemBase look = ch.CarriedItems[req.iCostumeItemSlot];
		sItemBase made = ch.CarriedItems[req.iStatItemSlot];
		made.iOpt = (look.iID << 16) | (made.iOpt & 0xffff);
		ch.CarriedItems[req.iCostumeItemSlot] = made;
		ch.CarriedItems[req.iStatItemSlot] = new sItemBase();
		sP_FE2CL_REP_PC_ITEM_COMBINATION_SUCC succ = new sP_FE2CL_REP_PC_ITEM_COMBINATION_SUCC();
		succ.iNewItemSlot = req.iCostumeItemSlot;
		succ.sNewItem = made;
		succ.iStatItemSlot = req.iStatItemSlot;
		succ.iCashItemSlot1 = req.iCashItemSlot1;
		succ.iCashItemSlot2 = req.iCashItemSlot2;
		succ.iCandy = ch.Candy;
		succ.iSuccessFlag = 1;
		c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_COMBINATION_SUCC, succ);
	}

	// the enchanted item goes up one level (the lower half of its option, 0 or 1 being level 1) for
	// what the enchant table asks of that next level: its taros, and from each material slot given
	// its weapon stones (the weapon material slot) or costume stones (the other).
	// ITEM_ENCHANT_FAIL 1: no item to enchant, or no next level, 2: no material, or a material slot
	// without a stack that big, 3: not the taros
	void Enchant(Connection c, Character ch, sP_CL2FE_REQ_PC_ITEM_ENCHANT req)
	{
		int error = 0;
		int[] next = ch.HoldsSlot(req.iEnchantItemSlot) ? ItemTables.Enchant(Math.Max(1, ch.CarriedItems[req.iEnchantItemSlot].iOpt & 0xffff) + 1) : null;
		if (next == null || ch.CarriedItems[req.iEnchantItemSlot].iType == 7) error = 1;
		else if ((req.iWeaponMaterialItemSlot < 0 && req.iDefenceMaterialItemSlot < 0)
			|| (req.iWeaponMaterialItemSlot >= 0 && !IsStack(ch, req.iWeaponMaterialItemSlot, next[ItemTables.EnchantWeaponStones]))
			|| (req.iDefenceMaterialItemSlot >= 0 && !IsStack(ch, req.iDefenceMaterialItemSlot, next[ItemTables.EnchantCostumeStones]))) error = 2;
		else if (ch.Candy < next[ItemTables.EnchantCost]) error = 3;
		if (error != 0)
		{
			sP_FE2CL_REP_PC_ITEM_ENCHANT_FAIL fail = new sP_FE2CL_REP_PC_ITEM_ENCHANT_FAIL();
			fail.iErrorCode = error;
			fail.iEnchantItemSlot = req.iEnchantItemSlot;
			fail.iWeaponMaterialItemSlot = req.iWeaponMaterialItemSlot;
			fail.iDefenceMaterialItemSlot = req.iDefenceMaterialItemSlot;
			fail.iCashItemSlot1 = req.iCashItemSlot1;
			fail.iCashItemSlot2 = req.iCashItemSlot2;
			c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_ENCHANT_FAIL, fail);
			return;
		}
		ch.CarriedItems[req.iEnchantItemSlot].iOpt = (ch.CarriedItems[req.iEnchantItemSlot].iOpt & ~0xffff) | next[ItemTables.EnchantGrade];
		ch.Candy -= next[ItemTables.EnchantCost];
		sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC succ = new sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC();
		succ.iEnchantItemSlot = req.iEnchantItemSlot;
		succ.sEnchantItem = ch.CarriedItems[req.iEnchantItemSlot];
		succ.iWeaponMaterialItemSlot = req.iWeaponMaterialItemSlot;
		if (req.iWeaponMaterialItemSlot >= 0) succ.sWeaponMaterialItem = Use(ch, req.iWeaponMaterialItemSlot, next[ItemTables.EnchantWeaponStones]);
		succ.iDefenceMaterialItemSlot = req.iDefenceMaterialItemSlot;
		if (req.iDefenceMaterialItemSlot >= 0) succ.sDefenceMaterialItem = Use(ch, req.iDefenceMaterialItemSlot, next[ItemTables.EnchantCostumeStones]);
		succ.iCashItemSlot1 = req.iCashItemSlot1;
		succ.iCashItemSlot2 = req.iCashItemSlot2;
		succ.iCandy = ch.Candy;
		succ.iSuccessFlag = (int)Panel_Enchant.ENCHANT_RETURN.ENCHANT_RETURN_SUCC;
		c.Reply(csDefines.P_FE2CL_REP_PC_ITEM_ENCHANT_SUCC, succ);
	}

	static bool IsStack(Character ch, int slot, int count)
	{
		return ch.HoldsSlot(slot) && ch.CarriedItems[slot].iType == 7 && ch.CarriedItems[slot].iOpt >= Math.Max(1, count);
	}

	// count of a stack used up: what the slot holds after
	static sItemBase Use(Character ch, int slot, int count)
	{
		ch.CarriedItems[slot].iOpt -= count;
		if (ch.CarriedItems[slot].iOpt <= 0) ch.CarriedItems[slot] = new sItemBase();
		return ch.CarriedItems[slot];
	}

	// ---- street stall ------------------------------------------------------------------------

	// the item in the slot sets up the stall; READY_FAIL 1: no item there, 2: a stall already
	void StallReady(Connection c, Character ch, sP_CL2FE_PC_STREETSTALL_REQ_READY req)
	{
		int error = !ch.HoldsSlot(req.iStreetStallItemInvenSlotNum) ? 1 : ch.Stall != null ? 2 : 0;
		if (error != 0)
		{
			sP_FE2CL_PC_STREETSTALL_REP_READY_FAIL fail = new sP_FE2CL_PC_STREETSTALL_REP_READY_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_READY_FAIL, fail);
			return;
		}
		ch.Stall = new StreetStall();
		ch.Stall.OpenItemSlot = req.iStreetStallItemInvenSlotNum;
		sP_FE2CL_PC_STREETSTALL_REP_READY_SUCC succ = new sP_FE2CL_PC_STREETSTALL_REP_READY_SUCC();
		succ.iStreetStallItemInvenSlotNum = req.iStreetStallItemInvenSlotNum;
		succ.iItemListCountMax = StreetStall.ListCountMax;
		succ.fTaxPercentage = StreetStall.TaxPercentage;
		succ.iPCCharState = (sbyte)eCharState.eCS_Normal;
		c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_READY_SUCC, succ);
	}

	// an item listed at a price; REGIST_ITEM_FAIL 1: no stall set up or it is open, 2: not that
	// item in that slot, or it is listed already, 3: a list number outside the stall or taken, 4: no price
	void StallList(Connection c, Character ch, sP_CL2FE_PC_STREETSTALL_REQ_REGIST_ITEM req)
	{
		StreetStall s = ch.Stall;
		int error = 0;
		if (s == null || s.Open) error = 1;
		else if (!ch.HoldsSlot(req.iItemInvenSlotNum) || req.iItemInvenSlotNum == s.OpenItemSlot || ch.CarriedItems[req.iItemInvenSlotNum].iID != req.Item.iID
			|| s.ListedSlot.ContainsValue(req.iItemInvenSlotNum)) error = 2;
		else if (req.iItemListNum < 0 || req.iItemListNum >= StreetStall.ListCountMax || s.Listed.ContainsKey(req.iItemListNum)) error = 3;
		else if (req.iPrice <= 0) error = 4;
		if (error != 0)
		{
			sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL fail = new sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_FAIL, fail);
			return;
		}
		sCNStreetStall_ItemInfo_for_Client listed = new sCNStreetStall_ItemInfo_for_Client();
		listed.iListNum = req.iItemListNum;
		listed.Item = ch.CarriedItems[req.iItemInvenSlotNum];
		listed.iPrice = req.iPrice;
		s.Listed[req.iItemListNum] = listed;
		s.ListedSlot[req.iItemListNum] = req.iItemInvenSlotNum;
		sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC succ = new sP_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC();
		succ.iItemListNum = req.iItemListNum;
		succ.iItemInvenSlotNum = req.iItemInvenSlotNum;
		succ.Item = listed.Item;
		succ.iPrice = req.iPrice;
		c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC, succ);
	}

	void StallUnlist(Connection c, Character ch, int listNum)
	{
		StreetStall s = ch.Stall;
		if (s == null || s.Open || !s.Listed.ContainsKey(listNum))
		{
			sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL fail = new sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_FAIL, fail);
			return;
		}
		s.Listed.Remove(listNum);
		s.ListedSlot.Remove(listNum);
		sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC succ = new sP_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC();
		succ.iItemListNum = listNum;
		c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_UNREGIST_ITEM_SUCC, succ);
	}

	// the stall opens for buyers, the item that set it up is used for it; SALE_START_FAIL 1: no stall
	// set up or it is open, 2: nothing listed
	void StallOpen(Connection c, Character ch)
	{
		StreetStall s = ch.Stall;
		int error = s == null || s.Open ? 1 : s.Listed.Count == 0 ? 2 : 0;
		if (error != 0)
		{
			sP_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL fail = new sP_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_SALE_START_FAIL, fail);
			return;
		}
		s.Open = true;
		if (ch.CarriedItems[s.OpenItemSlot].iType == 7 && ch.CarriedItems[s.OpenItemSlot].iOpt > 1)
			ch.CarriedItems[s.OpenItemSlot].iOpt -= 1;
		else
			ch.CarriedItems[s.OpenItemSlot] = new sItemBase();
		sP_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC succ = new sP_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC();
		succ.iStreetStallItemInvenSlotNum = s.OpenItemSlot;
		succ.OpenItem = ch.CarriedItems[s.OpenItemSlot];
		succ.ePCCharState = eCharState.eCS_Normal;
		c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC, succ);
	}

	void StallClose(Connection c, Character ch)
	{
		if (ch.Stall == null)
		{
			sP_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL fail = new sP_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_CANCEL_FAIL, fail);
			return;
		}
		ch.Stall = null;
		sP_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC succ = new sP_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC();
		succ.iPCCharState = (sbyte)eCharState.eCS_Normal;
		c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC, succ);
	}

	// an open stall's list: the header, then one record per listed item; ITEM_LIST_FAIL 1: no open
	// stall there
	void StallItems(Connection c, int ownerId)
	{
		Character owner = World.InWorldById(ownerId);
		if (owner == null || owner.Stall == null || !owner.Stall.Open)
		{
			sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL fail = new sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL();
			fail.iErrorCode = 1;
			c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_ITEM_LIST_FAIL, fail);
			return;
		}
		sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST head = new sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST();
		head.iStreetStallPC_ID = ownerId;
		head.iItemListCount = owner.Stall.Listed.Count;
		int headSize = Marshal.SizeOf(typeof(sP_FE2CL_PC_STREETSTALL_REP_ITEM_LIST));
		int recordSize = Marshal.SizeOf(typeof(sCNStreetStall_ItemInfo_for_Client));
		csSocketData p = new csSocketData();
		p.InitPacket(headSize + recordSize * head.iItemListCount, csDefines.P_FE2CL_PC_STREETSTALL_REP_ITEM_LIST);
		p.SetStruct(head, 0);
		int i = 0;
		foreach (sCNStreetStall_ItemInfo_for_Client listed in owner.Stall.Listed.Values)
			p.SetStruct(listed, headSize + recordSize * i++);
		csSocketManager.EKey = c.SendKey;
		c.Send(p);
		Console.WriteLine("server: -> " + PacketNames.Of(csDefines.P_FE2CL_PC_STREETSTALL_REP_ITEM_LIST) + (c.Account != null ? " (" + c.Account.Id + ")" : ""));
	}

	// a buyer takes a listed item into its empty slot for the price, which goes to the owner;
	// ITEM_BUY_FAIL 1: no open stall or no such item, 2: not enough taros, 3: no such empty slot
	void StallBuy(Connection c, Character buyer, sP_CL2FE_PC_STREETSTALL_REQ_ITEM_BUY req)
	{
		Character owner = World.InWorldById(req.iStreetStallPC_ID);
		sCNStreetStall_ItemInfo_for_Client listed = new sCNStreetStall_ItemInfo_for_Client();
		int error = 0;
		if (owner == null || owner == buyer || owner.Stall == null || !owner.Stall.Open || !owner.Stall.Listed.TryGetValue(req.iItemListNum, out listed)) error = 1;
		else if (buyer.Candy < listed.iPrice) error = 2;
		else if (req.iEmptyInvenSlotNum < 0 || req.iEmptyInvenSlotNum >= buyer.CarriedItems.Length || buyer.CarriedItems[req.iEmptyInvenSlotNum].iID != 0) error = 3;
		if (error != 0)
		{
			sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL fail = new sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL();
			fail.iErrorCode = error;
			c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_FAIL, fail);
			return;
		}
		int ownerSlot = owner.Stall.ListedSlot[req.iItemListNum];
		owner.Stall.Listed.Remove(req.iItemListNum);
		owner.Stall.ListedSlot.Remove(req.iItemListNum);
		buyer.CarriedItems[req.iEmptyInvenSlotNum] = owner.CarriedItems[ownerSlot];
		owner.CarriedItems[ownerSlot] = new sItemBase();
		int price = listed.iPrice;
		buyer.Candy -= price;
		owner.Candy += price - (int)(price * StreetStall.TaxPercentage / 100f);

		sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER got = new sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER();
		got.iStreetStallPC_ID = owner.PcId;
		got.iPC_Candy = buyer.Candy;
		got.iPC_ItemInvenSlotNum = req.iEmptyInvenSlotNum;
		got.PC_Item = buyer.CarriedItems[req.iEmptyInvenSlotNum];
		got.iItemListNum = req.iItemListNum;
		c.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_BUYER, got);

		Connection ownerSession = World.SessionOf(owner);
		if (ownerSession == null) return;
		sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER sold = new sP_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER();
		sold.iBuyerPC_ID = buyer.PcId;
		sold.iStreetStallPC_Candy = owner.Candy;
		sold.iStreetStallPC_ItemInvenSlotNum = ownerSlot;
		sold.StreetStallPC_Item = owner.CarriedItems[ownerSlot];
		sold.iItemListNum = req.iItemListNum;
		ownerSession.Reply(csDefines.P_FE2CL_PC_STREETSTALL_REP_ITEM_BUY_SUCC_SELLER, sold);
	}
}
