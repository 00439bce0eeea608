using System;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class ItemTests
{
	// an item the server puts in an inventory slot (its GM request, as a chat command would send it)
	static void Give(InWorld w, int slot, short type, short id, int opt)
	{
		sP_CL2FE_REQ_PC_GIVE_ITEM give = new sP_CL2FE_REQ_PC_GIVE_ITEM();
		give.eIL = eItemLocation.eIL_Inven;
		give.iSlotNum = slot;
		give.Item.iType = type;
		give.Item.iID = id;
		give.Item.iOpt = opt;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_GIVE_ITEM)), (int)csDefines.P_CL2FE_REQ_PC_GIVE_ITEM, give);
		w.Until(() => Slots.GetInventory()[slot] != null, 300, "the given item");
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

	// the NPC the server stands behind the character (ShardD), stepped back onto (S) and talked to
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

	static InventoryManagerScript Inventory { get { return (InventoryManagerScript)UnityEngine.Object.FindObjectOfType(typeof(InventoryManagerScript)); } }

	static UserSlot Slots { get { return (UserSlot)UnityEngine.Object.FindObjectOfType(typeof(UserSlot)); } }

	// Job 12. I opens My Stuff with the shirt the server holds in its third slot (after the starter items); a click wears it, a
	// drag from its worn slot takes it off, a drag onto the trash can and DELETE throw it away (each
	// as the server answers), and the close button goes back to the game.
	[Fact]
	public void InventoryWearsTakesOffAndDeletesAnItem()
	{
		using (InWorld w = InWorld.Enter())
		{
			Give(w, 2, (short)InventoryManagerScript.sItemType.eItemType_UpperBody, 1, 1);
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");

			w.Click(790, 150);
			w.Until(() => Slots.GetEquipSlots()[1] != null && Slots.GetInventory()[2] == null, 60, "the shirt worn");
			EngineHost.Drag(530, 306, 859, 150);
			w.Until(() => Slots.GetEquipSlots()[1] == null && Slots.GetInventory()[2] != null, 60, "the shirt taken off");
			EngineHost.Drag(790, 150, 984, 664);
			w.Until(() => EngineHost.Screen().Contains("Button \"DELETE\""), 60, "the delete question");
			w.Click(670, 450);
			w.Until(() => Slots.GetInventory()[2] == null, 60, "the shirt deleted");

			w.Click(1012, 74);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
			Assert.True(w.ServerSaw("P_FE2CL_REP_PC_ITEM_DELETE_SUCC"));
		}
	}

	// Job 13. The vendor standing behind the character opens her store; a click on the Spark Pistol
	// in My Stuff sells it for its table's 150 taros, and on the BUY tab a right click on her first
	// ware buys the Training Blaster for 100 (each as the server counts the taros).
	[Fact]
	public void VendorBuysAndSells()
	{
		using (InWorld w = InWorld.Enter())
		{
			Give(w, 2, (short)InventoryManagerScript.sItemType.eItemType_Hand, 2, 1);
			Talk(w, ShardServer.VendorNpcId, "ENTER STORE");
			w.Until(() => Inventory.InvenMode == GUIMode.eGui_Vendor && EngineHost.Screen().Contains("GO TO MY STUFF"), 300, "the store");
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));

			w.Click(790, 150);
			w.Until(() => own.iTaros == 150 && Slots.GetInventory()[2] == null, 60, "the pistol sold");
			ClickOn(w, "\"BUY\"");
			w.Until(() => EngineHost.Screen().Contains("Training Blaster"), 60, "the wares");
			EngineHost.RightClick(280, 145);
			w.Until(() => own.iTaros == 50 && Slots.GetInventory()[2] != null, 60, "the blaster bought");
			Assert.Equal(1, Slots.GetInventory()[2].Item.iItemTableID);
		}
	}

	// Job 14. Stepping back past the vendor to the banker and choosing BANK opens the vault;
	// the pistol dragged from My Stuff to the vault's first slot goes in, and dragged back it comes
	// out (each as the server moves it).
	[Fact]
	public void BankTakesInAndGivesBack()
	{
		using (InWorld w = InWorld.Enter())
		{
			Give(w, 2, (short)InventoryManagerScript.sItemType.eItemType_Hand, 2, 1);
			Talk(w, ShardServer.BankerNpcId, "BANK");
			w.Until(() => Inventory.InvenMode == GUIMode.eGui_Bank && EngineHost.Screen().Contains("MY VAULT"), 300, "the vault");

			EngineHost.Drag(790, 150, 57, 185);
			w.Until(() => Slots.GetBankInventory()[0] != null && Slots.GetInventory()[2] == null, 60, "the pistol in the vault");
			EngineHost.Drag(57, 185, 790, 150);
			w.Until(() => Slots.GetBankInventory()[0] == null && Slots.GetInventory()[2] != null, 60, "the pistol back");
		}
	}
}
