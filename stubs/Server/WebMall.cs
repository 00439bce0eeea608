// Stands in for the cash mall's web service and the password check its BUY asks first (on the web port,
// Web.cs): the mall lists the wares it keeps, a few items of the client's item tables (read through
// ItemTables) priced in points at their tables' price, by category; the password is checked against the
// account the login server keeps; a buy is checked for the account and character its address names as for
// an unpaid account (no membership, no points), so nothing is ever bought.
using System;
using System.Collections.Generic;
using System.Text;

public static class WebMall
{
	// the hosts of CnLoginMode.strCashmallBaseUrl and strAudienceUrl
	const string Mall = "mall-dev.studio.example", Accounts = "accounts.game.example";
	const int Balance = 0;		// an unpaid account's points
	const int ItemMinLevel = 12, ItemSex = 13;	// the equipment tables' columns

	// a ware: its item (InventoryManagerScript.sItemType and id), category and subcategory; members only, a hot seller (chosen)
	sealed class Ware { public int Type, Id; public string Category, Sub; public bool MembersOnly, Hot; }
	static readonly Ware[] wares = {
		new Ware { Type = 4, Id = 2, Category = "Clothing", Sub = "Hats", Hot = true },			// the Top Hat
		new Ware { Type = 5, Id = 1, Category = "Clothing", Sub = "Glasses" },					// the Sunglasses
		new Ware { Type = 6, Id = 2, Category = "Gear", Sub = "Backs", MembersOnly = true, Hot = true },	// the Jet Pack
		new Ware { Type = 10, Id = 1, Category = "Gear", Sub = "Vehicles", MembersOnly = true },	// the Hover Board
	};

	public static void Route(Server server)
	{
		Web web = server.Web;
		web.Route(Mall, "/items/categories", r => Xml("<categories>" + Categories() + "</categories>"));
		web.Route(Mall, "/items/index/hot_sellers.xml", r => Items(w => w.Hot));
		web.Route(Mall, "/items/all.xml", r => Items(w => true));
		web.Route(Mall, "/items/category/", r => Items(w => Link(w) == r.Path.Substring(1, r.Path.Length - 5)));
		web.Route(Mall, "/items/is_valid/", r => Valid(server.World, r.Path.Split('/')));
		// (cnOwnAvatarStatus puts a second slash after the base)
		web.Route(Mall, "//transactions/user_balance/", r => Xml("<user><balance>" + Balance + "</balance></user>"));
		web.Route(Accounts, "/", r =>
		{
			string id, password;
			Account a = r.Form.TryGetValue("userName", out id) ? server.World.Find(id) : null;
			bool right = a != null && r.Form.TryGetValue("password", out password) && password == a.Password;
			return Web.Reply.Text("<login status=\"" + (right ? "SUCCESS" : "FAILURE") + "\"/>");
		});
	}

	static Web.Reply Xml(string body, string code = "SUCCESS")
	{
		return Web.Reply.Text("<response><status><code>" + code + "</code></status>" + body + "</response>");
	}

	// the wares whose items the tables hold
	static List<Ware> Listed(Predicate<Ware> which)
	{
		return new List<Ware>(wares).FindAll(w => which(w) && ItemTables.Item(w.Type, w.Id) != null);
	}

	static int SubId(Ware w) { return Array.FindIndex(wares, x => x.Sub == w.Sub) + 1; }
	static string Link(Ware w) { return "items/category/" + SubId(w); }

	// each category with its subcategories (their ids and links)
	static string Categories()
	{
		StringBuilder b = new StringBuilder();
		List<string> done = new List<string>();
		foreach (Ware w in Listed(x => true))
		{
			if (done.Contains(w.Category)) continue;
			done.Add(w.Category);
			b.Append("<category name=\"" + w.Category + "\">");
			foreach (Ware s in Listed(x => x.Category == w.Category))
				b.Append("<subcategory id=\"" + SubId(s) + "\" link=\"" + Link(s) + "\">" + s.Sub + "</subcategory>");
			b.Append("</category>");
		}
		return b.ToString();
	}

	static Web.Reply Items(Predicate<Ware> which)
	{
		StringBuilder b = new StringBuilder("<items>");
		foreach (Ware w in Listed(which))
			b.Append("<published_item><item_type_id>" + w.Type + "</item_type_id><item_key>" + w.Id + "</item_key><cost>"
				+ ItemTables.Item(w.Type, w.Id)[ItemTables.ItemPrice] + "</cost><sale_cost/><is_members_only>" + (w.MembersOnly ? "1" : "")
				+ "</is_members_only><is_recommended/><is_bundle/><is_limited_edition/><is_last_chance/><rental_period/><special_item/>"
				+ "<category_family><category><parent_id/><name>" + w.Category + "</name></category></category_family>"
				+ "<category_family><category><parent_id>" + w.Category + "</parent_id><name>" + w.Sub + "</name></category></category_family></published_item>");
		return Xml(b.Append("</items>").ToString());
	}

	// items/is_valid/<type and id>/G<account>/<character slot>.xml: what keeps the account from buying the ware
	// (redeemable: nothing is ever bought, so no once-a-character ware was; the gender met where the table asks none)
	static Web.Reply Valid(World world, string[] part)
	{
		Ware w = part.Length == 6 ? Listed(x => x.Type + "" + x.Id == part[3]).Find(x => true) : null;
		if (w == null) return Xml("", "NOT_FOUND");
		int[] row = ItemTables.Item(w.Type, w.Id);
		Account a = world.Find(part[4].Substring(1));
		Character ch = a == null ? null : a.Characters.Find(c => part[5] == c.Slot + ".xml");
		bool space = ch != null && ch.FreeCarriedSlot(null) >= 0;
		return Xml("<validation>" + Check("member_eligible", !w.MembersOnly) + Check("has_character", ch != null)
			+ Check("has_funds", Balance >= row[ItemTables.ItemPrice]) + Check("has_space", space) + Check("character_chosen", ch != null)
			+ Check("has_char_space", space) + Check("is_redeemable", true) + Check("meets_gender", row[ItemSex] == 0)
			+ Check("meets_level", ch != null && ch.Level >= row[ItemMinLevel]) + "</validation>");
	}

	// a check's element: any text for yes, empty for no
	static string Check(string name, bool yes) { return "<" + name + ">" + (yes ? "1" : "") + "</" + name + ">"; }
}
