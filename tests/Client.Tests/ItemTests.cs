using System;
using UnityEngine;
using Xunit;

// Using items from the screens, with a new character's items (the server's ShardExchange: a street stall kit in
// inventory slot 0, a training blaster in 1, a spark pistol in 3, three health packs in 4, a hover board in 5)
public class ItemTests
{
	// the middle of inventory slot s in My Stuff (five a row from 619,117, 69 apart)
	internal static float X(int s) { return 652 + 69 * (s % 5); }
	internal static float Y(int s) { return 150 + 69 * (s / 5); }

	// the table number of the item in inventory slot s (0: none)
	static int Carried(int s)
	{
		OCSlotEntity e = Slots.GetInventory()[s];
		return e == null ? 0 : e.Item.iItemTableID;
	}

	// a click on the middle of the last frame's button that shows the text
	static void ClickOn(InWorld w, string text)
	{
		foreach (string line in EngineHost.Screen().Split('\n'))
			if (line.StartsWith("Button") && line.Contains(text))
			{
				w.ClickMiddle(line);
				return;
			}
		Assert.Fail("no button " + text + "\n" + EngineHost.Screen());
	}

	// the NPC the server stands behind the character (ShardItems), stepped back onto (S) and talked to
	// with a click, and the button of its menu
	internal static void Talk(InWorld w, int npc, string button)
	{
		w.Until(() => NpcContainer.SearchNpc(npc) != null, 300, "the NPC");
		Transform me = w.Player.transform, there = NpcContainer.SearchNpc(npc);
		w.Until(() => { EngineHost.Key(KeyCode.S); return (there.position - me.position).magnitude < 0.3f; }, 100, "the NPC reached");
		w.Click(512, 384);
		w.Until(() => EngineHost.Screen().Contains(button), 60, "the NPC's menu");
		ClickOn(w, button);
	}

	internal static InventoryManagerScript Inventory { get { return (InventoryManagerScript)UnityEngine.Object.FindObjectOfType(typeof(InventoryManagerScript)); } }

	static UserSlot Slots { get { return (UserSlot)UnityEngine.Object.FindObjectOfType(typeof(UserSlot)); } }

	// I opens My Stuff; a click wears the blaster, one on the pistol wears it instead (the blaster back
	// in its slot), a drag from the worn slot takes it off, a drag moves the blaster to another slot, a drag onto
	// the trash can asks (CANCEL keeps it, DELETE throws it away), a click uses a health pack and a drag
	// onto the slot below the weapon's wears the pistol as the second weapon (each as the server answers);
	// the close button goes back to the game.
	[Fact]
	public void InventoryWearsMovesDeletesAndUsesItems()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");

			w.Click(X(1), Y(1));
			w.Until(() => Slots.GetEquipSlots()[0] != null && Carried(1) == 0, 300, "the blaster worn");	// (served after the server's answers to the world's loading: its NPCs and the rest)
			w.Click(X(3), Y(3));
			w.Until(() => Slots.GetEquipSlots()[0].Item.iItemTableID == 2 && Carried(3) == 1, 60, "the pistol worn instead");
			EngineHost.Drag(530, 491, X(2), Y(2));
			w.Until(() => Slots.GetEquipSlots()[0] == null && Carried(1) == 2, 60, "the pistol taken off (to the first free slot)");
			EngineHost.Drag(X(3), Y(3), X(2), Y(2));
			w.Until(() => Carried(2) == 1 && Carried(3) == 0, 60, "the blaster moved");

			EngineHost.Drag(X(2), Y(2), 984, 664);
			w.Until(() => EngineHost.Screen().Contains("Button \"DELETE\""), 60, "the delete question");
			ClickOn(w, "CANCEL");
			w.Frames(10);
			Assert.Equal(1, Carried(2));
			EngineHost.Drag(X(2), Y(2), 984, 664);
			w.Until(() => EngineHost.Screen().Contains("Button \"DELETE\""), 60, "the delete question");
			ClickOn(w, "DELETE");
			w.Until(() => Carried(2) == 0, 60, "the blaster deleted");

			w.Click(X(4), Y(4));
			w.Until(() => Slots.GetInventory()[4].Item.iItemOpt == 2, 60, "a health pack used");
			EngineHost.Drag(X(1), Y(1), 530, 553);
			w.Until(() => Slots.GetEquipSlots()[7] != null && Carried(1) == 0, 60, "the pistol worn as the second weapon");

			w.Click(1012, 74);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
			w.UntilServer("P_FE2CL_REP_PC_ITEM_DELETE_SUCC");
			Assert.Equal(1, w.ServerCount("P_FE2CL_REP_PC_ITEM_DELETE_SUCC"));
			Assert.True(w.ServerSaw("P_FE2CL_REP_PC_ITEM_USE_SUCC"));
		}
	}

	// The vendor standing behind the character opens her store; a click on the Spark Pistol
	// in My Stuff sells it for its table's 150 taros; on the BUY tab a click on her first ware opens
	// its popup, whose BUY buys the Training Blaster for 100, and a right click on the Spark Pistol
	// (300) is refused (each as the server counts the taros).
	[Fact]
	public void VendorBuysAndSells()
	{
		using (InWorld w = InWorld.Enter())
		{
			Talk(w, ShardServer.VendorNpcId, "ENTER STORE");
			w.Until(() => Inventory.InvenMode == GUIMode.eGui_Vendor && EngineHost.Screen().Contains("GO TO MY STUFF"), 300, "the store");
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));

			w.Click(X(3), Y(3));
			w.Until(() => own.iTaros == 150 && Carried(3) == 0, 60, "the pistol sold");
			ClickOn(w, "\"BUY\"");
			w.Until(() => EngineHost.Screen().Contains("Training Blaster"), 60, "the wares");
			w.Click(280, 145);
			w.Until(() => EngineHost.Screen().Contains("For Sale"), 60, "the blaster's popup");
			w.Click(512, 573);
			w.Until(() => own.iTaros == 50 && Carried(2) == 1, 60, "the blaster bought");
			EngineHost.RightClick(280, 225);
			w.Until(() => EngineHost.Screen().Contains("could not be bought"), 60, "the pistol refused");
			Assert.Equal(50, own.iTaros);
			Assert.Equal(0, Carried(3));
		}
	}

	// Stepping back past the vendor to the banker and choosing BANK opens the vault; the
	// blaster and the stall kit dragged from My Stuff to the vault's first two slots go in, and the
	// blaster dragged back comes out (each as the server moves it).
	[Fact]
	public void BankTakesInAndGivesBack()
	{
		using (InWorld w = InWorld.Enter())
		{
			Talk(w, ShardServer.BankerNpcId, "BANK");
			w.Until(() => Inventory.InvenMode == GUIMode.eGui_Bank && EngineHost.Screen().Contains("MY VAULT"), 300, "the vault");

			EngineHost.Drag(X(1), Y(1), 57, 185);
			w.Until(() => Slots.GetBankInventory()[0] != null && Carried(1) == 0, 60, "the blaster in the vault");
			EngineHost.Drag(X(0), Y(0), 126, 185);
			w.Until(() => Slots.GetBankInventory()[1] != null && Carried(0) == 0, 60, "the kit in the vault");
			EngineHost.Drag(57, 185, X(2), Y(2));
			w.Until(() => Slots.GetBankInventory()[0] == null && Carried(2) == 1, 60, "the blaster back");
			Assert.Equal(4, Slots.GetBankInventory()[1].Item.iItemTableID);
		}
	}
}
