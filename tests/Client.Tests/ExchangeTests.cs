using System;
using UnityEngine;
using Xunit;

// The exchanges in the world: trade, combine and enchant, the shops that take money, a player's
// own store (stubs/Server/ShardExchange.cs answers them).
public class ExchangeTests
{
	// The upsell offer: an unpaid account entering the world is shown it (cnMainGame asks, the Upsell mode
	// opens and marks it shown): its sponsor page with the sponsor's picture and its hints page with the
	// picture of the character's zone (blank ones, which the preloader fetched from the server stand-in's web
	// port), each passed as a user does (InWorld.Enter), back into the game; the account is still unpaid.
	[Fact]
	public void UnpaidAccountIsOfferedTheUpsellOnEnteringTheWorld()
	{
		InWorld w = null;
		string log = SocialTests.Logged(() => w = InWorld.Enter());
		using (w)
		{
			Assert.Equal(2, w.Upsell.Count);
			Assert.Contains("Texture \"sponsor\" 112,84,800,600", w.Upsell[0]);
			Assert.Contains("Button \"CONTINUE\" 412,624,200,40", w.Upsell[0]);
			Assert.Contains("Texture \"zoneInfo_00_02\" 112,84,800,600", w.Upsell[1]);
			Assert.DoesNotContain("i give up", log);
			Assert.DoesNotContain("Exception", log);
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
			Assert.Equal(0, CnCharSelectionMode.iPaymentFlag);
		}
	}

	// A player's own store: out of the training grounds (Warp Wendy's warp to the Harbor),
	// the street stall kit used in My Stuff sets the store up; the training blaster clicked in My
	// Stuff is added and priced at 500 taros on the item popup's keypad, OPEN STORE opens the store
	// for buyers (the kit is used up) and CLOSE STORE takes it down, back to the game.
	[Fact]
	public void OwnStoreIsSetUpPricedOpenedAndClosed()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			Talk(w, "Warp Wendy", "Warp Wendy");
			w.UntilServer("-> P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC");	// her place, for the character
			Press(w, " WARP");
			w.Until(() => EngineHost.Screen().Contains("Label \"Harbor\""), 100, "the routes");
			w.ClickMiddle(Array.Find(EngineHost.Screen().Split('\n'), l => l.StartsWith("Label \"Harbor\"")));
			w.Frames(3);
			Press(w, "GO NOW!");
			w.Until(() => w.ServerCount("-> P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC") == 2 && GameFrame.IsReadyForPlay()
				&& (w.Player.transform.position - new Vector3(800, 0, 2048)).magnitude < 5, 900, "the Harbor loaded");	// (My Stuff's key waits for it)

			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
			w.Frames(10);	// (it slides in)
			ClickItem(w, "generalitemicon_04");	// the kit
			w.UntilServer("P_FE2CL_PC_STREETSTALL_REP_READY_SUCC");
			w.Until(() => EngineHost.Screen().Contains("OPEN STORE"), 60, "the store");
			w.Frames(10);
			ClickItem(w, "wpnicon_01");	// the blaster
			w.Until(() => EngineHost.Screen().Contains("Button \"ADD\""), 60, "the item's popup");
			Press(w, "ADD");
			foreach (string key in new[] { "5", "0", "0" })
				Press(w, "Button \"" + key + "\"");
			Press(w, "Taros");
			w.UntilServer("P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Label \"500 TAROS\""), 60, "the priced item");

			Press(w, "OPEN STORE");
			w.Until(() => EngineHost.Screen().Contains("CLOSE STORE"), 300, "the open store");
			Assert.True(w.ServerSaw("P_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC"));
			Assert.DoesNotContain("generalitemicon_04", EngineHost.Screen());	// the kit used up
			Press(w, "CLOSE STORE");
			w.UntilServer("P_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 300, "the game again");
		}
	}

	// The kit opens no store in the training grounds, where a new character starts: the message
	// says so and nothing is asked of the server.
	[Fact]
	public void StallKitOpensNoStoreInTheTrainingGrounds()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
			w.Frames(10);
			ClickItem(w, "generalitemicon_04");
			w.Until(() => EngineHost.Screen().Contains("Can't open store area."), 60, "the refusal");
			Assert.False(w.ServerSaw("P_CL2FE_PC_STREETSTALL_REQ_READY"));
		}
	}

	// A trade between two players: the spark pistol sold to the vendor behind gives 150 taros; stepped up to the
	// other player, the left mouse button brings its player menu and INVITE TO TRADE asks it: it accepts in its
	// nanocom's box (TRADE INVITE RECEIVED) and puts up its spark pistol; the training blaster and 50 taros put up,
	// SUBMIT, it accepts, and the trade is done on both sides: My Stuff holds its pistol, no blaster and 100 taros,
	// and its My Stuff the blaster in its free slot (the second), no pistol (the fourth) and 50 taros. A second offer it
	// declines: "Cal Pal refused to trade.", and each My Stuff is as it was.
	[Fact]
	public void TradeBetweenTwoPlayersHandsOverBothOffersAndADeclineNothing()
	{
		using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
		{
			w.OtherPlayer("cat", "until seconds remaining", "key Return", "until TRADE INVITE RECEIVED", "click 432 469",
				"until ANN TESTER's OFFER", "frames 10", "drag 859 150 66 149", "until WOULD LIKE YOU TO ACCEPT THIS TRADE.", "click 284 455",
				"until The trade is complete.", "click 670 450", "frames 5",
				"until seconds remaining", "key Return", "until TRADE INVITE RECEIVED", "click 592 469", "frames 30", "click 930 221", "frames 20", "screen");
			Loaded(w);
			w.Until(() => Avatar("Cal") != null, 3000, "the other player");
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
			Sell(w, own, new[] { "wpnicon_02" }, 150);
			InviteCalToTrade(w);
			w.Until(() => EngineHost.Screen().Contains("CAL PAL's OFFER"), 3000, "the trade window");
			w.Frames(10);	// (it slides in)
			PutUpBlasterAnd50Taros(w);
			w.Until(() => EngineHost.Screen().Contains("Box \"<wpnicon_02>\" 34,297"), 3000, "its pistol in its offer");
			Press(w, "SUBMIT");
			w.Until(() => EngineHost.Screen().Contains("The trade is complete."), 3000, "the trade done");
			Press(w, "OKAY");
			MyStuffHoldsThePistolAnd100Taros(w, own);

			InviteCalToTrade(w);
			w.Until(() => EngineHost.Screen().Contains("Cal Pal refused to trade."), 3000, "the refusal");
			MyStuffHoldsThePistolAnd100Taros(w, own);
			w.Until(() => w.OtherSaw("Button \"SHOP\""), 3000, "the other's My Stuff");
			Assert.True(w.OtherSaw("Box \"<wpnicon_01>\" 757,117,67,67") && w.OtherSaw("Box \"\" 826,117,67,67") && w.OtherSaw("Label \"5\" 705,561,12,20"));
		}
	}

	// stepped up to Cal Pal (the vendor behind), the left mouse button, INVITE TO TRADE in the player menu
	static void InviteCalToTrade(InWorld w)
	{
		w.StepUpTo(() => Avatar("Cal"), 1.4f);
		w.Hold(KeyCode.Mouse0, 1);
		w.Until(() => EngineHost.Screen().Contains("INVITE TO TRADE"), 100, "the player menu");
		Press(w, "INVITE TO TRADE");
	}

	// My Stuff opened (I) after the trade: the other's pistol, no blaster, 100 taros; closed
	static void MyStuffHoldsThePistolAnd100Taros(InWorld w, cnOwnAvatarStatus own)
	{
		w.Frames(5);
		w.Hold(KeyCode.I, 1);
		w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
		Assert.Equal(100, own.iTaros);
		Assert.Contains("wpnicon_02", EngineHost.Screen());
		Assert.DoesNotContain("wpnicon_01", EngineHost.Screen());
		w.Click(1012, 74);
		w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
	}

	// Combining: Combiner Carl (among the NPCs around the start) offers COMBINE ITEMS; the
	// training blaster dragged to the STYLE place and the spark pistol to STATS, COMBINE and OKAY,
	// and after the NPC's four seconds the server combines them: the new item shows the blaster's
	// look, and My Stuff holds the pistol (its id) in the blaster's slot with the blaster's id in its
	// option's upper half, and the pistol's slot is empty.
	[Fact]
	public void CombinerGivesTheStatsItemTheStyleItemsLook()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			Talk(w, "Combiner Carl", "COMBINE ITEMS");
			Press(w, "COMBINE ITEMS");
			w.Until(() => EngineHost.Screen().Contains("Label \"STYLE\""), 60, "the combining screen");
			w.Frames(10);
			Vector2 blaster = Item(w, "wpnicon_01"), pistol = Item(w, "wpnicon_02");
			EngineHost.Drag(blaster.x, blaster.y, 314, 290);
			w.Frames(5);
			EngineHost.Drag(pistol.x, pistol.y, 314, 490);
			w.Until(() => EngineHost.Screen().Contains("Box \"<wpnicon_02>\" 38,420"), 60, "both items placed");
			Press(w, "\"COMBINE\"");
			w.Until(() => EngineHost.Screen().Contains("Button \"OKAY\""), 60, "the question");
			Press(w, "OKAY");
			w.UntilServer("P_FE2CL_REP_PC_ITEM_COMBINATION_SUCC", 600);
			w.Until(() => EngineHost.Screen().Contains("COMBINE MORE ITEMS"), 60, "the combined item");
			Assert.Contains("Texture \"wpnicon_01\"", EngineHost.Screen());

			InventoryManagerScript inventory = (InventoryManagerScript)UnityEngine.Object.FindObjectOfType(typeof(InventoryManagerScript));
			InventoryManagerScript.PlayerInventoryItem made = inventory.PlayerInventoryList.Find(i => i.iSlotType == (int)eSlotType.eSlotType_Inventory && i.SlotID == 1);
			Assert.Equal(2, made.iID);
			Assert.Equal(1, made.iOpt >> 16);
			Assert.Null(inventory.PlayerInventoryList.Find(i => i.iSlotType == (int)eSlotType.eSlotType_Inventory && i.SlotID == 3));
		}
	}

	// Enchanting: the spark pistol and the kit sold to the vendor give the 200 taros the
	// enchant costs; Enchanter Ella offers ENCHANT ITEMS, the training blaster clicked in My Stuff
	// is the item to enchant and the three weapon stones dragged to the items needed; PREVIEW, opened
	// and closed twice, leaves the item at its level (no +1 on it); ENCHANT and OKAY, and after four
	// seconds the server enchants it: the blaster goes a level up (+1 on screen, its option's lower
	// half 2) for the three stones and 200 taros.
	[Fact]
	public void EnchanterRaisesAnItemALevelForItsStones()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			Sell(w, (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus)), new[] { "wpnicon_02", "generalitemicon_04" }, 250);

			Talk(w, "Enchanter Ella", "ENCHANT ITEMS");
			Press(w, "ENCHANT ITEMS");
			w.Until(() => EngineHost.Screen().Contains("ITEM ENCHANT"), 60, "the enchanting screen");
			w.Frames(10);
			ClickItem(w, "wpnicon_01");
			w.Until(() => EngineHost.Screen().Contains("Label \"Weapon Enchant Stone\""), 60, "the stones asked for");
			Vector2 stones = Item(w, "generalitemicon_03");
			EngineHost.Drag(stones.x, stones.y, 54, 391);
			w.Until(() => EngineHost.Screen().Contains("Box \"<generalitemicon_03>\" 22,359"), 60, "the stones placed");
			for (int i = 0; i < 2; i++)	// PREVIEW, and the preview's close button
			{
				Press(w, "PREVIEW");
				w.Until(() => PopupControll.IsShowPopup(), 60, "the preview");
				w.Click(687, 169);
				w.Until(() => !PopupControll.IsShowPopup(), 60, "the preview closed");
			}
			Assert.DoesNotContain("Label \"+", EngineHost.Screen());
			Press(w, "\"ENCHANT\"");
			w.Until(() => EngineHost.Screen().Contains("Button \"OKAY\""), 60, "the question");
			Press(w, "OKAY");
			w.UntilServer("P_FE2CL_REP_PC_ITEM_ENCHANT_SUCC", 600);
			w.Until(() => EngineHost.Screen().Contains("ENCHANT MORE ITEMS"), 60, "the enchanted item");
			Assert.Contains("Label \"+1\"", EngineHost.Screen());

			InventoryManagerScript inventory = (InventoryManagerScript)UnityEngine.Object.FindObjectOfType(typeof(InventoryManagerScript));
			Assert.Equal(2, inventory.PlayerInventoryList.Find(i => i.iSlotType == (int)eSlotType.eSlotType_Inventory && i.SlotID == 1).iOpt & 0xffff);
			Assert.Null(inventory.PlayerInventoryList.Find(i => i.iSlotType == (int)eSlotType.eSlotType_Inventory && i.ItemType == InventoryManagerScript.sItemType.eItemType_General && i.iID == 139));	// the stones
			Assert.Equal(50, ((cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus))).iTaros);
		}
	}

	// The cash mall: My Stuff's SHOP button opens it beside My Stuff, its wares from the server's web
	// service (WebMall): HOT SELLERS, VIEW ALL and CATEGORIES' Gear / Backs; the Jet Pack's BUY NOW asks the password,
	// a wrong one fails, the right one gets the unpaid account's answer (members only: the Premium Membership box) and
	// nothing is bought; GO TO MY STUFF goes back (My Stuff's items still in their slots), the account still unpaid, and
	// no exception is logged
	[Fact]
	public void CashMallListsItsWaresAndRefusesTheUnpaidBuy()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("Button \"SHOP\""), 60, "My Stuff");
			w.Frames(10);
			string[] icons = { "wpnicon_01", "wpnicon_02", "generalitemicon_03", "generalitemicon_04" };
			Vector2[] carried = Array.ConvertAll(icons, icon => Item(w, icon));
			string log = SocialTests.Logged(() =>
			{
				w.Click(930, 639);
				w.Until(() => EngineHost.Screen().Contains("Label \"Top Hat\""), 60, "the hot sellers");
				Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.Cashmall));
				JourneyTests.ClickOn(w, "Toggle[ ]", "VIEW ALL");
				w.Until(() => EngineHost.Screen().Contains("Label \"Sunglasses\""), 60, "all the wares");
				JourneyTests.ClickOn(w, "Toggle[ ]", "CATEGORIES");
				w.Until(() => EngineHost.Screen().Contains("Button \"Gear\""), 30, "the categories' window");
				Press(w, "Gear");
				w.Until(() => EngineHost.Screen().Contains("Button \"Backs\""), 30, "its subcategories");
				Press(w, "Backs");
				w.UntilServer("web GET mall-dev.studio.example/items/category/");
				w.Until(() => EngineHost.Screen().Contains("Label \"Gear / Backs\" 14,107") && EngineHost.Screen().Contains("Label \"Jet Pack\""), 60, "the backs");

				JourneyTests.ClickOn(w, "Label", "Jet Pack");
				w.Until(() => EngineHost.Screen().Contains("BUY NOW"), 30, "the ware's popup");
				Action<string> buy = password =>
				{
					Press(w, "BUY NOW");
					w.Until(() => EngineHost.Screen().Contains("CONFIRM PASSWORD"), 30, "the password asked");
					EngineHost.Type(password);
					w.Frame();
					Press(w, "CONTINUE");
				};
				buy("wrong");
				w.Until(() => EngineHost.Screen().Contains("LOGIN FAILED"), 60, "the wrong password refused");
				Press(w, "CANCEL");
				w.Until(() => !EngineHost.Screen().Contains("CONFIRM PASSWORD"), 30, "the password closed");
				buy("secret");
				w.Until(() => EngineHost.Screen().Contains("Premium Membership"), 300, "the buy refused");
				Assert.False(w.ServerSaw("items/purchase/"));
				Press(w, "KEEP SHOPPING");
				w.UntilServer("-> P_FE2CL_REP_RELOAD_CHAR");
				w.Until(() => !EngineHost.Screen().Contains("BUY NOW"), 60, "the popup closed");
				Press(w, "GO TO MY STUFF");
				w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.UserEquip), 60, "My Stuff again");
				Assert.Equal(carried, Array.ConvertAll(icons, icon => Item(w, icon)));	// its items still in their slots
			});
			Assert.DoesNotContain("Exception", log);
			Assert.Equal(0, CnCharSelectionMode.iPaymentFlag);
		}
	}

	static void Loaded(InWorld w)
	{
		w.Until(() => JalvelorLoader.IsReadyForPlay() && w.ServerSaw("P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC"), 900, "the world loaded");
	}

	// My Stuff's items with these icons sold to the vendor, who stands behind (stepped back onto, S),
	// till the character has the taros
	internal static void Sell(InWorld w, cnOwnAvatarStatus own, string[] items, int taros)
	{
		w.Until(() => NpcContainer.SearchNpc(ShardServer.VendorNpcId) != null, 300, "the vendor");
		Transform me = w.Player.transform, vendor = NpcContainer.SearchNpc(ShardServer.VendorNpcId);
		w.Until(() => { EngineHost.Key(KeyCode.S); return (vendor.position - me.position).magnitude < 0.3f; }, 100, "the vendor reached");
		w.Click(512, 384);
		w.Until(() => EngineHost.Screen().Contains("ENTER STORE"), 60, "the vendor's menu");
		Press(w, "ENTER STORE");
		w.Until(() => ItemTests.Inventory.InvenMode == GUIMode.eGui_Vendor && EngineHost.Screen().Contains("GO TO MY STUFF"), 300, "the store");	// (its wares came)
		w.Frames(10);	// (it slides in)
		foreach (string icon in items)
		{
			int before = own.iTaros;
			ClickItem(w, icon);
			w.Until(() => own.iTaros > before, 60, "the item sold");
		}
		Assert.Equal(taros, own.iTaros);
		w.Click(1012, 74);
		w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
	}

	// the avatar of a player of that first name, once the server has shown it
	static Transform Avatar(string first)
	{
		foreach (cnAvatarStatus a in UnityEngine.Object.FindObjectsOfType(typeof(cnAvatarStatus)))
			if (a.szFirstName == first) return a.transform;
		return null;
	}

	// in the open trade window: the training blaster dragged from My Stuff to the first slot of my offer, and 50
	// taros put up on the ADD TAROS keypad (it shows all the taros: cleared, then 50)
	static void PutUpBlasterAnd50Taros(InWorld w)
	{
		Panel_Trade panel = (Panel_Trade)UnityEngine.Object.FindObjectOfType(typeof(Panel_Trade));
		Vector2 blaster = Item(w, "wpnicon_01");
		EngineHost.Drag(blaster.x, blaster.y, 66, 149);
		w.Until(() => EngineHost.Screen().Contains("Box \"<wpnicon_01>\" 34,117") && !panel.bSend, 300, "the blaster in my offer");
		Press(w, "ADD TAROS");
		Press(w, "Button \"c\"");
		Press(w, "Button \"5\"");
		Press(w, "Button \"0\"");
		Press(w, "ADD TO TRADE");
		w.Until(() => EngineHost.Screen().Contains("Label \"50\"") && !panel.bSend, 300, "my taros put up");	// the answer in: the window takes input again
	}

	// the middle of My Stuff's slot that shows the item's icon (its slots from 619,117), once shown
	static Vector2 Item(InWorld w, string icon)
	{
		Vector2 at = Vector2.zero;
		w.Until(() =>
		{
			foreach (string line in EngineHost.Screen().Split('\n'))
			{
				if (!line.StartsWith("Box \"<" + icon + ">\" ")) continue;
				at = InWorld.RectOf(line).center;
				if (at.x >= 619) return true;
			}
			return false;
		}, 60, icon + " in My Stuff");
		return at;
	}

	static void ClickItem(InWorld w, string icon)
	{
		Vector2 at = Item(w, icon);
		w.Click(at.x, at.y);
	}

	// one of the NPCs around the start talked to: the character steps up to it (InWorld.StepUpTo) till
	// it stands 1 m ahead, clicks, and the NPC's menu shows the text
	static void Talk(InWorld w, string npc, string menu)
	{
		w.StepUpTo(() => InWorld.Npc(npc), 1);
		w.Click(512, 300);
		w.Until(() => EngineHost.Screen().Contains(menu), 100, "the NPC's menu");
	}

	// a click in the middle of the last frame's button that shows the text
	static void Press(InWorld w, string text)
	{
		string line = Array.Find(EngineHost.Screen().Split('\n'), l => l.StartsWith("Button") && l.Contains(text));
		Assert.True(line != null, "no button " + text + "\n" + EngineHost.Screen());
		w.ClickMiddle(line);
	}
}
