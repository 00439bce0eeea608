using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The exchange jobs in the world: trade, combine and enchant, the shops that take money, a player's
// own store (stubs/Server/ShardE.cs answers them).
public class ExchangeTests
{
	// The upsell offer: an unpaid account entering the world is shown it once (cnMainGame asks, the
	// Upsell mode opens and marks it shown); its pages, whose pictures come from addresses not
	// reached here, close back into the game, and the account is still unpaid.
	[Fact]
	public void UnpaidAccountIsOfferedTheUpsellOnEnteringTheWorld()
	{
		FieldInfo display = typeof(cnMainGame).Assembly.GetType("cnUpsell").GetField("bDisplayUpsell");
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() =>
			{
				if (EngineHost.Screen().Contains("CONTINUE PLAYING")) EngineHost.Click(512, 594);
				return !(bool)display.GetValue(null) && GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame);
			}, 600, "the upsell shown and closed");
			Assert.Equal(0, CnCharSelectionMode.iPaymentFlag);
		}
	}

	// A player's own store: the street stall kit a new character carries in its first slot sets the
	// store up (opened as using the kit does), the training blaster is listed at 500 taros (as the
	// price pad sends it), OPEN STORE opens it for buyers and uses the kit up, CLOSE STORE takes it
	// down and the game goes on.
	[Fact]
	public void OwnStoreIsSetUpOpenedAndClosed()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.UntilServer("LOADING_COMPLETE");
			cnEvent e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			e[0] = (int)eGameMode.UserStore;
			cnEvent.SendEvent(e);
			e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);	// cnStore InitMode
			cnEvent.SendEvent(e, 0, 0);	// own store, the kit's slot
			w.Until(() => EngineHost.Screen().Contains("OPEN STORE"), 300, "the store set up");
			e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);	// cnStore SetItem
			cnEvent.SendEvent(e, 1, 1, 0, 1, 0, 500);	// slot 1: weapon 1, one of it, list place 0, 500 taros
			w.UntilServer("P_FE2CL_PC_STREETSTALL_REP_REGIST_ITEM_SUCC");
			w.Frames(2);
			w.Click(145, 610);
			w.Until(() => EngineHost.Screen().Contains("CLOSE STORE"), 300, "the open store");
			Assert.True(w.ServerSaw("P_FE2CL_PC_STREETSTALL_REP_SALE_START_SUCC"));
			InventoryManagerScript inventory = (InventoryManagerScript)UnityEngine.Object.FindObjectOfType(typeof(InventoryManagerScript));
			Assert.Null(inventory.PlayerInventoryList.Find(i => i.iSlotType == (int)eSlotType.eSlotType_Inventory && i.SlotID == 0 && i.iID != 0));

			w.Click(145, 610);
			w.UntilServer("P_FE2CL_PC_STREETSTALL_REP_CANCEL_SUCC");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 300, "the game again");
		}
	}

	// the trader's avatar, once the server has shown her
	static Transform Trader()
	{
		foreach (cnAvatarStatus a in UnityEngine.Object.FindObjectsOfType(typeof(cnAvatarStatus)))
			if (a.szFirstName == "Tess") return a.transform;
		return null;
	}

	// A trade with another player: the trader the server stand-in plays comes to stand at the
	// character's left once its world is loaded; turned to her (A) and walked up to (W), the action
	// key on her opens the player menu, INVITE TO TRADE offers the trade, the trader takes it and
	// puts up its 100 taros, and once the player submits (as the trade panel's SUBMIT button does)
	// and the trader is ready, the taros are the player's.
	[Fact]
	public void TradeWithAnotherPlayerHandsOverItsTaros()
	{
		KeyCode[] keys = (KeyCode[])typeof(ConfigurableInput).GetField("DefaultKeys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		using (InWorld w = InWorld.Enter())
		{
			Transform tess = null;
			w.Until(() => GameFrame.IsReadyForPlay() && (tess = Trader()) != null, 300, "the trader");
			Func<Vector3> toHer = () => { Vector3 d = tess.position - w.Player.transform.position; d.y = 0; return d; };
			for (int i = 0; i < 300 && Vector3.Dot((Camera.main.transform.forward - Vector3.up * Camera.main.transform.forward.y).normalized, toHer().normalized) < 0.996f; i++)
				w.Hold(KeyCode.A, 1);
			for (int i = 0; i < 300 && toHer().magnitude > 1.2f; i++)
				w.Hold(KeyCode.W, 1);
			w.Frames(10);
			w.Hold(keys[(int)ConfigurableInput.Key.ATTACK], 1);
			w.Until(() => EngineHost.Screen().Contains("INVITE TO TRADE"), 300, "the player menu");
			w.Click(768, 289);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.Pc2pc), 300, "the trade");
			Panel_Trade panel = (Panel_Trade)UnityEngine.Object.FindObjectOfType(typeof(Panel_Trade));
			w.Until(() => panel.iOtherMoney == 100, 300, "the trader's offer");

			cnEvent submit = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 2);	// cnTrade Confirm
			cnEvent.SendEvent(submit);
			w.UntilServer("P_FE2CL_REP_PC_TRADE_CONFIRM_SUCC");
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
			w.Until(() => own.iTaros == 100, 300, "the taros handed over");
		}
	}

	// Combining items: at the combining screen (opened as the NPC menu's combine button does) the
	// training blaster goes to the STYLE slot and the spark pistol to the STATS slot (as the item
	// popup's buttons do); COMBINE, then the confirmation's yes (CombiWaiting), and after the NPC's
	// four seconds the combination is asked for: the pistol comes back in the blaster's slot with the
	// blaster's look (its id in the option's upper half), and the pistol's slot is empty.
	[Fact]
	public void CombiningTwoWeaponsGivesTheStatsItemTheStyleItemsLook()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.UntilServer("LOADING_COMPLETE");
			cnEvent e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			cnEvent.SendEvent(e, (int)eGameMode.Combi);
			e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
			e[0] = (int)eGameMode.Combi;
			cnEvent.SendEvent(e);
			w.Frames(2);
			InventoryManagerScript inventory = (InventoryManagerScript)UnityEngine.Object.FindObjectOfType(typeof(InventoryManagerScript));
			Predicate<InventoryManagerScript.PlayerInventoryItem> slot1 = i => i.iSlotType == (int)eSlotType.eSlotType_Inventory && i.SlotID == 1;
			Predicate<InventoryManagerScript.PlayerInventoryItem> slot3 = i => i.iSlotType == (int)eSlotType.eSlotType_Inventory && i.SlotID == 3;
			inventory.AttachCombiItem(inventory.PlayerInventoryList.Find(slot1), (int)eSlotType.eSlotType_CombiLook);
			inventory.AttachCombiItem(inventory.PlayerInventoryList.Find(slot3), (int)eSlotType.eSlotType_CombiStat);

			w.Until(() => EngineHost.Screen().Contains("COMBINE"), 300, "the combining screen");
			w.Click(386, 645);
			w.Until(() => cnSystemMessageManager.IsSysPopUp(), 60, "the confirmation");
			((cnCombiMode)UnityEngine.Object.FindObjectOfType(typeof(cnCombiMode))).gameObject.SendMessage("CombiWaiting");
			w.UntilServer("P_FE2CL_REP_PC_ITEM_COMBINATION_SUCC", 300);
			w.Until(() => EngineHost.Screen().Contains("COMBINE MORE ITEMS"), 60, "the combined item");

			InventoryManagerScript.PlayerInventoryItem made = inventory.PlayerInventoryList.Find(slot1);
			Assert.Equal(2, made.iID);
			Assert.Equal(1, made.iOpt >> 16);
			Assert.Null(inventory.PlayerInventoryList.Find(slot3));
		}
	}
}
