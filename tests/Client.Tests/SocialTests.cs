using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The in-world social play (chat, buddies and groups, system messages, quitting), run from the
// player's scene with the server stand-in through real keys, typing and clicks; in these tests a second
// player (the player program with an input script, InWorld.OtherPlayer) is in the world beside it.
public class SocialTests
{
	const string Other = "Cal Pal";		// the other player's character (account "cat")

	// Return opens the chat bar, the typed line goes out on Return as free chat to all and the
	// other player reads it under the speaker's name, as the speaker reads the other's answer; every emote
	// of the chat's emote list (the dances in the Dance entry's own list) goes out, comes back and plays on
	// both sides, by the speaker and her nano, with nothing thrown, and a menu chat phrase goes out and
	// comes back twice (the first use of each brings a first-use tip over the menus, closed by its X).
	[Fact]
	public void FreeChatReachesTheOtherPlayerAndEmotesAndMenuChatGoTwice()
	{
		using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
		{
			w.OtherPlayer("cat", "until Ann Tester: hello all", "key Return", "frames 20", "type hi Ann", "key Return",
				"until Ann Tester: How are you?", "screen");
			w.Until(() => EngineHost.Screen().Contains(Other), 3000, "the other player");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			EngineHost.Type("hello all"); w.Frame();
			EngineHost.Key(KeyCode.Return); w.Frame();
			w.Until(() => EngineHost.Screen().Contains(Other + ": hi Ann"), 3000, "the other player's answer");

			w.Hold(KeyCode.Alpha1, 1);		// her nano out (key 1), which plays each emote with her
			w.UntilServer("-> P_FE2CL_REP_NANO_ACTIVE_SUCC (ann)");
			List<MenuChatScript.MenuChatItem> list = ((MenuChatScript)((CnGuiChat)UnityEngine.Object.FindObjectOfType(typeof(CnGuiChat))).GetComponent(typeof(MenuChatScript))).EmoteList;
			List<MenuChatScript.MenuChatItem> emotes = list.FindAll(e => !e.IsContainer);
			string log = Logged(() =>
			{
				for (int i = 1; i <= emotes.Count; i++)
				{
					MenuChatScript.MenuChatItem emote = emotes[i - 1];
					ChatMenu(w, "EMOTE");
					if (emote.Level > 0) { ClickOn(w, list.Find(e => e.ItemID == emote.ParentID).ItemText); w.Frames(40); }
					ClickOn(w, emote.ItemText);
					w.Until(() => w.ServerCount("-> P_FE2CL_REP_PC_AVATAR_EMOTES_CHAT (ann)") == i, 300, "the emote back: " + emote.ItemText);
					w.Until(() => ((cnAvatarAnimation)w.Player.GetComponent(typeof(cnAvatarAnimation))).bEmote, 100, "the emote");
				}
			});
			Assert.DoesNotContain("Exception", log);
			for (int i = 1; i <= 2; i++)
			{
				ChatMenu(w, "MENU CHAT");
				ClickOn(w, "Hello!"); w.Frames(40);
				ClickOn(w, "How are you?");
				w.Until(() => w.ServerCount("-> P_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC (ann)") == i, 300, "the menu chat back");
			}
			w.Until(() => EngineHost.Screen().Contains("Ann Tester: How are you?"), 100, "the menu chat line");
			w.Until(() => w.OtherSaw("Ann Tester: How are you?"), 3000, "the other player's menu chat line, after the emotes");
			Assert.False(w.OtherSaw("Exception"), "the other player's emotes threw");
		}
	}

	// The nano the other player summons (its key 1) comes out beside it in the player's world (its
	// model), is there at once when the player enters the world again (the other's appearance carries it),
	// and goes when the other calls it back (the key again, once it reads the player's line)
	[Fact]
	public void TheOtherPlayersNanoIsSeenToComeAndGo()
	{
		using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
		{
			w.OtherPlayer("cat", "until Ann Tester", "frames 30", "key Alpha1", "until Ann Tester: back", "key Alpha1", "frames 300");
			w.Until(() => OthersNano() != null, 3000, "the other's nano");
			w.EnterAgain("ann", "Ann", "Tester");
			w.Until(() => OthersNano() != null, 900, "the other's nano on entering again");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			EngineHost.Type("back"); w.Frame();
			EngineHost.Key(KeyCode.Return); w.Frame();
			w.Until(() => OthersNano() == null, 3000, "the other's nano gone");
		}
	}

	// the model of the nano out with another player in the world (null: none shown)
	static Transform OthersNano()
	{
		foreach (UserMoveController other in UnityEngine.Object.FindObjectsOfType(typeof(UserMoveController)))
		{
			Transform nano = ((NanoContainer)other.GetComponent(typeof(NanoContainer))).m_pCurNano;
			if (nano != null) return ((NanoAnimation)nano.GetComponent(typeof(NanoAnimation))).pModel;
		}
		return null;
	}

	// In the chat's buddy tab, ADD with the other player's name asks it: its Accept/Decline
	// box waits, its Decline tells the asker, whose notice names the one asked; asked again it accepts and
	// each has the other in its buddy list, also after logging in again.
	[Fact]
	public void BuddyRequestRefusedThenAcceptedAndListedAfterLoggingInAgain()
	{
		using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
		{
			w.OtherPlayer("cat", "until seconds remaining", "key Return", "until BUDDY INVITE RECEIVED", "click 592 469",
				"frames 30", "until BUDDY INVITE RECEIVED", "click 432 469", "until is now your buddy");
			w.Until(() => EngineHost.Screen().Contains(Other), 3000, "the other player");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			ClickOn(w, "Buddy");
			for (int i = 0; i < 2; i++)
			{
				ClickOn(w, "ADD");
				EngineHost.Type(Other); w.Frame();
				ClickOn(w, "ADD");
				if (i == 0) w.Until(() => EngineHost.Screen().Contains(Other + " is busy right now."), 3000, "the refusal");
			}
			w.Until(() => Control("    " + Other) != null, 3000, "the buddy in the list");

			w.EnterAgain("ann", "Ann", "Tester");
			w.Until(() => GameFrame.IsReadyForPlay(), 900, "play");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			ClickOn(w, "Buddy");
			w.Until(() => Control("    " + Other) != null, 300, "the buddy listed again");
			w.OtherPlayer("cat", "until Null Void", "key Return", "frames 40", "click 90 578", "until     Ann Tester", "screen");
			w.Until(() => w.OtherSaw("\"    Ann Tester\""), 3000, "the other player's list");
		}
	}

	// INVITE TO GROUP in the player menu of the other player asks it; its Accept joins it to the
	// group, which both see (the group tab, the member's window), and what each types in the group tab
	// the other reads; the other leaves, and the group is gone. IGNORE PLAYER then has the server's
	// answer: the menu offers UNIGNORE PLAYER.
	[Fact]
	public void GroupInvitedJoinedChattedAndLeftAndPlayerIgnored()
	{
		KeyCode attack = ((KeyCode[])typeof(ConfigurableInput).GetField("DefaultKeys", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))[(int)ConfigurableInput.Key.ATTACK];
		using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
		{
			w.OtherPlayer("cat", "until seconds remaining", "key Return", "until GROUP INVITE RECEIVED", "click 432 469", "frames 30", "click 90 578",
				"type hi group", "key Return", "until Ann Tester: hello group", "key Return", "frames 40", "click 85 456",
				"until Do you want to leave your group?", "click 670 450", "frames 600");
			// a few steps back, to have the other before the player
			w.Until(() => EngineHost.Screen().Contains(Other), 3000, "the other player");
			w.Hold(KeyCode.S, 15);
			w.Frames(10);
			w.Hold(attack, 1);
			w.Until(() => EngineHost.Screen().Contains("Label \"" + Other + "\" 662,225"), 300, "the other's player menu");
			ClickOn(w, " INVITE TO GROUP");
			w.Until(() => EngineHost.Screen().Contains("Label \"" + Other + "\" 50,104"), 3000, "the member's window");
			w.Until(() => EngineHost.Screen().Contains(Other + ": hi group"), 3000, "the other's line");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			ClickOn(w, "Group");
			EngineHost.Type("hello group"); w.Frame();
			EngineHost.Key(KeyCode.Return); w.Frame();
			w.Until(() => EngineHost.Screen().Contains("Ann Tester: hello group"), 300, "the own line");
			w.UntilServer("<- P_CL2FE_REQ_PC_GROUP_LEAVE (cat)", 3000);
			w.Until(() => !EngineHost.Screen().Contains("Label \"" + Other + "\" 50,104"), 300, "the group gone");

			w.Hold(attack, 1);
			ClickOn(w, " IGNORE PLAYER");
			w.UntilServer("-> P_FE2CL_REP_SET_PC_BLOCK_SUCC (ann)");
			w.Frames(10);
			w.Hold(attack, 1);
			w.Until(() => Control(" UNIGNORE PLAYER") != null, 300, "the menu of an ignored player");
		}
	}

	// MAKE A BUDDY in the player menu of the other player (stepped back to have it before the player, the
	// left mouse button) asks it; its Accept in the nanocom's box (BUDDY INVITE RECEIVED) makes each the other's
	// buddy: each buddy list (the chat's buddy tab) shows the other.
	[Fact]
	public void BuddyMadeFromThePlayerMenuIsListedOnBothSides()
	{
		using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
		{
			w.OtherPlayer("cat", "until seconds remaining", "key Return", "until BUDDY INVITE RECEIVED", "click 432 469",
				"until Ann Tester is now your buddy.", "frames 20", "click 90 578", "frames 5", "until     Ann Tester", "screen", "frames 300");
			w.Until(() => EngineHost.Screen().Contains(Other), 3000, "the other player");
			w.Hold(KeyCode.S, 15);
			w.Frames(10);
			w.Hold(KeyCode.Mouse0, 1);
			ClickOn(w, " MAKE A BUDDY");
			w.Until(() => EngineHost.Screen().Contains(Other + " is now your buddy."), 3000, "the other's yes");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			ClickOn(w, "Buddy");
			w.Until(() => Control("    " + Other) != null, 300, "the buddy in the list");
			w.Until(() => w.OtherSaw("\"    Ann Tester\""), 3000, "the other player's list");
		}
	}

	// Buddy chat and warp: in the chat's buddy tab, ADD with a name asks that player (Bob Buddy,
	// whom the server holds in the world, says yes); the buddy shows in the list,
	// a line typed with him chosen goes to him, WARP takes the player to him and DELETE takes him off
	// the list.
	[Fact]
	public void BuddyAddedByNameWarpedToAndRemoved()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay(), 900, "play");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			ClickOn(w, "Buddy");
			ClickOn(w, "ADD");
			EngineHost.Type("Bob Buddy"); w.Frame();
			ClickOn(w, "ADD");
			ClickOn(w, "    Bob Buddy");
			EngineHost.Type("hi Bob"); w.Frame();
			EngineHost.Key(KeyCode.Return); w.Frame();
			w.UntilServer("P_FE2CL_REP_SEND_BUDDY_FREECHAT_MESSAGE_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Ann Tester: hi Bob"), 100, "the buddy chat line");
			// no warping out of the training grounds (map tiles 0,2 to 0,4): W walks out of them into tile 0,1
			for (int i = 0; i < 4000 && w.Player.transform.position.z >= 1020; i++)
				w.Hold(KeyCode.W, 1);
			EngineHost.Key(KeyCode.Return); w.Frames(40);		// the chat again (sending closed it)
			ClickOn(w, "WARP");
			w.Until(() => EngineHost.Screen().Contains("Warp to Bob Buddy?"), 100, "the question");
			ClickOn(w, "WARP");
			w.UntilServer("P_FE2CL_REP_PC_GOTO_SUCC");
			Vector3 bob = new Vector3(World.StartX + World.ResidentOffset, 0, World.StartY + World.ResidentOffset) / 100;
			w.Until(() => Vector3.Distance(w.Player.transform.position, new Vector3(bob.x, w.Player.transform.position.y, bob.z)) < 1, 100, "Bob's place");
			ClickOn(w, "    Bob Buddy");
			ClickOn(w, "DELETE");
			w.Until(() => EngineHost.Screen().Contains("Remove Bob from your buddy list?"), 100, "the question");
			ClickOn(w, "DELETE");
			w.UntilServer("P_FE2CL_REP_REMOVE_BUDDY_SUCC");
			w.Until(() => Control("    Bob Buddy") == null, 100, "the list without Bob");
		}
	}

	// With another player beside, the quit key opens the quit menu; QUIT GAME and OK on its
	// question send the exit request, the server's answer ends the session and the other player hears the
	// player left; nothing throws once the connection is closed, and the game asks its page to go on to
	// the home page (which unloads the game: the player ends there).
	[Fact]
	public void QuitGameEndsTheSessionAndLeavesNothingBehind()
	{
		bool saveResolution = GameFrame.bSaveResolution;
		try
		{
			using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
			{
				w.OtherPlayer("cat", "until Ann Tester", "frames 900");
				w.Until(() => EngineHost.Screen().Contains(Other), 3000, "the other player");
				QuitMenu(w);
				ClickOn(w, "QUIT GAME");
				string log = Logged(() =>
				{
					ClickOn(w, "OKAY");
					w.UntilServer("P_FE2CL_REP_PC_EXIT_SUCC");
					// the HUD's quit: the world emptied, the connection closed and the screen's input held (the
					// page would go on to its home page)
					w.Until(() => csSocketManager.bConnetOut && cnSystemMessageManager.IsSysPopUp(), 300, "the end of the session");
					w.UntilServer("-> P_FE2CL_PC_EXIT (cat)");
					w.Frames(30);
				});
				Assert.DoesNotContain("Exception", log);
				Assert.Equal("HomePage", EngineHost.PageCalls[EngineHost.PageCalls.Count - 1]);	// the page goes on to its home page, and the game with it
			}
		}
		finally
		{
			// the program would end here: what it left in statics goes back for the next test
			cnSystemMessageManager.SetFocusOUt(false);
			GameFrame.bSaveResolution = saveResolution;
		}
	}

	// A question box (the quit menu's CHANGE CHARACTER?) holds the game's input while it is
	// up; its CANCEL takes it down and nothing is sent; its OKAY leaves the world for the server list,
	// where nothing of the world stays drawn (no name label) and nothing throws.
	[Fact]
	public void QuestionBoxCancelledSendsNothingAndChangeCharacterLeavesNothingBehind()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay(), 900, "play");
			QuitMenu(w);
			ClickOn(w, "CHANGE CHARACTER");
			w.Until(() => EngineHost.Screen().Contains("CHANGE CHARACTER?"), 100, "the question");
			Assert.True(cnSystemMessageManager.IsSysPopUp());
			ClickOn(w, "CANCEL");
			w.Until(() => !EngineHost.Screen().Contains("CHANGE CHARACTER?") && !cnSystemMessageManager.IsSysPopUp(), 100, "the box gone");
			w.Frames(20);
			Assert.False(w.ServerSaw("P_CL2FE_REQ_PC_EXIT"));
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));

			QuitMenu(w);
			ClickOn(w, "CHANGE CHARACTER");
			string log = Logged(() =>
			{
				ClickOn(w, "OKAY");
				w.Until(() => EngineHost.Screen().Contains("Connect"), 900, "the server list");
				w.Frames(30);
			});
			Assert.DoesNotContain("Exception", log);
			Assert.DoesNotContain("Ann Tester", EngineHost.Screen());
		}
	}

	// the chat opened (from closed) and one of its menus (EMOTE, MENU CHAT) slid out; its first use brings a
	// first-use tip, which hides the menus until its X closes it
	static void ChatMenu(InWorld w, string menu)
	{
		EngineHost.Key(KeyCode.Return); w.Frames(40);
		ClickOn(w, menu); w.Frames(5);
		if (GameFrame.myGameFrame.guiFirstUse.bDrawHint)
			w.Click(217, GameFrame.myGameFrame.guiFirstUse.MidPoint - 13);	// the tip's X (cnGuiFirstUse: 209, MidPoint - 21, 16x16)
		w.Frames(40);
	}

	// what the game logs (its standard output) while `run` runs
	internal static string Logged(Action run)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { run(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}

	// the quit key, pressed again while it only closes a first-use tip, until the quit menu is up
	static void QuitMenu(InWorld w)
	{
		for (int i = 0; i < 5 && Control("QUIT GAME") == null; i++)
		{
			EngineHost.Key(KeyCode.F10);
			w.Frames(3);
		}
	}

	// a click in the middle of the control that shows the text (as the screen lists it: Kind "text" x,y,w,h)
	static void ClickOn(InWorld w, string text)
	{
		w.Until(() => Control(text) != null, 300, "a control \"" + text + "\"");
		w.ClickMiddle(Control(text));
	}

	// (the last one drawn: a window or a box over the others)
	static string Control(string text)
	{
		string found = null;
		foreach (string line in EngineHost.Screen().Split('\n'))
			if (line.Contains("\"" + text + "\"") && !line.StartsWith("Label")) found = line.Trim();
		return found;
	}
}
