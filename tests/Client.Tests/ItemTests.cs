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

	static UserSlot Slots { get { return (UserSlot)UnityEngine.Object.FindObjectOfType(typeof(UserSlot)); } }

	// Job 12. I opens My Stuff with the shirt the server holds in the first slot; a click wears it, a
	// drag from its worn slot takes it off, a drag onto the trash can and DELETE throw it away (each
	// as the server answers), and the close button goes back to the game.
	[Fact]
	public void InventoryWearsTakesOffAndDeletesAnItem()
	{
		using (InWorld w = InWorld.Enter())
		{
			Give(w, 0, (short)InventoryManagerScript.sItemType.eItemType_UpperBody, 1, 1);
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");

			w.Click(652, 150);
			w.Until(() => Slots.GetEquipSlots()[1] != null && Slots.GetInventory()[0] == null, 60, "the shirt worn");
			EngineHost.Drag(530, 306, 721, 150);
			w.Until(() => Slots.GetEquipSlots()[1] == null && Slots.GetInventory()[0] != null, 60, "the shirt taken off");
			EngineHost.Drag(652, 150, 984, 664);
			w.Until(() => EngineHost.Screen().Contains("Button \"DELETE\""), 60, "the delete question");
			w.Click(670, 450);
			w.Until(() => Slots.GetInventory()[0] == null, 60, "the shirt deleted");

			w.Click(1012, 74);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
			Assert.True(w.ServerSaw("P_FE2CL_REP_PC_ITEM_DELETE_SUCC"));
		}
	}
}
