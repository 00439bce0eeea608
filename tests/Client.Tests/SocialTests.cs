using UnityEngine;
using Xunit;

// The in-world jobs of group C (chat, buddies and groups, system messages, quitting), run from the
// player's scene with the server stand-in through real keys, typing and clicks.
public class SocialTests
{
	// Job 10: Return opens the chat bar, the typed line goes out on Return as free chat to all, and
	// the server's answer comes back into the chat window under the speaker's name; an emote picked
	// from the chat's emote list comes back and plays, and a menu chat phrase comes back as a line.
	[Fact]
	public void FreeChatMenuChatAndEmotesToAllComeBack()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay(), 900, "play");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			EngineHost.Type("hello all"); w.Frame();
			EngineHost.Key(KeyCode.Return); w.Frame();
			w.UntilServer("P_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Ann Tester: hello all"), 100, "the chat line");

			// an emote from the emote list: the server's answer plays it on the avatar
			ChatMenu(w, "EMOTE");
			ClickOn(w, "Hello");
			w.UntilServer("P_FE2CL_REP_PC_AVATAR_EMOTES_CHAT");
			w.Until(() => ((cnAvatarAnimation)w.Player.GetComponent(typeof(cnAvatarAnimation))).bEmote, 100, "the emote");

			// a phrase from the menu chat's list and its sublist comes back as a chat line
			ChatMenu(w, "MENU CHAT");
			ClickOn(w, "Hello!"); w.Frames(40);
			ClickOn(w, "How are you?");
			w.UntilServer("P_FE2CL_REP_SEND_MENUCHAT_MESSAGE_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Ann Tester: How are you?"), 100, "the menu chat line");
		}
	}

	// Job 11 (and job 10's chat to a buddy): in the chat's buddy tab, ADD with a name asks that
	// player (Bob Buddy, whom the server holds in the world, says yes); the buddy shows in the list,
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

	// Job 28: the quit key opens the quit menu; QUIT GAME and OK on its question send the exit
	// request, and the server's answer ends the session.
	[Fact]
	public void QuitGameSendsTheExitAndEndsTheSession()
	{
		bool saveResolution = GameFrame.bSaveResolution;
		try
		{
			using (InWorld w = InWorld.Enter())
			{
				w.Until(() => GameFrame.IsReadyForPlay(), 900, "play");
				QuitMenu(w);
				ClickOn(w, "QUIT GAME");
				ClickOn(w, "OKAY");
				w.UntilServer("P_FE2CL_REP_PC_EXIT_SUCC");
				// the HUD's quit: the world emptied, the connection closed and the screen's input held (the
				// page would go on to its home page)
				w.Until(() => csSocketManager.bConnetOut && cnSystemMessageManager.IsSysPopUp(), 300, "the end of the session");
			}
		}
		finally
		{
			// the program would end here: what it left in statics goes back for the next test
			cnSystemMessageManager.SetFocusOUt(false);
			GameFrame.bSaveResolution = saveResolution;
		}
	}

	// Job 27: a question box (the quit menu's CHANGE CHARACTER?) holds the game's input while it is
	// up; its CANCEL takes it down and nothing is sent.
	[Fact]
	public void CancelledQuestionBoxClosesAndSendsNothing()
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
		}
	}

	// the chat opened (from closed) and one of its menus (EMOTE, MENU CHAT) slid out; a first-use tip
	// (a first use brings one) hides the menus until the quit key, with the chat closed, closes it
	static void ChatMenu(InWorld w, string menu)
	{
		for (int i = 0; i < 3; i++)
		{
			if (GameFrame.myGameFrame.guiFirstUse.bDrawHint)
			{
				EngineHost.Key(KeyCode.F10); w.Frames(5);
			}
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			ClickOn(w, menu); w.Frames(5);
			if (!GameFrame.myGameFrame.guiFirstUse.bDrawHint)
			{
				w.Frames(40);
				return;
			}
			EngineHost.Key(KeyCode.Return); w.Frames(40);
		}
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
