using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class GuideTests
{
	// clicks the middle of the control drawn with the text in the last frame
	static void Click(InWorld w, string text)
	{
		foreach (string line in EngineHost.Screen().Split('\n'))
			if (line.Contains("\"" + text + "\""))
			{
				w.ClickMiddle(line);
				return;
			}
		Assert.Fail("no " + text + " on the screen\n" + EngineHost.Screen());
	}

	// Opening the inventory (I) the first time gives its first-use tip (the shard keeps it seen), which waits
	// while My Stuff is up: Escape closes My Stuff, and the tip shows in the game. The nano book (B), opened
	// and closed by its X while that tip shows, gives its own, which waits behind it till one Escape closes the
	// first. Its Learn More opens the game guide at the tip's page, the next section steps through the pages and
	// on to the next topic and back round to the first; Escape closes the guide, and F1 in the inventory opens it again.
	[Fact]
	public void FirstUseTipLeadsIntoTheGameGuide()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Hold(KeyCode.I, 1);
			w.UntilServer("<- P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET");
			w.Frames(20);
			Assert.DoesNotContain("Learn More", EngineHost.Screen());
			w.Hold(KeyCode.Escape, 1);
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
			w.Until(() => EngineHost.Screen().Contains("Learn More"));
			Assert.Contains("Drag items to equip them.", EngineHost.Screen());
			w.Hold(KeyCode.B, 1);
			w.Frames(20);
			w.Click(1012, 74);	// the nano book's X
			w.Frames(5);
			Assert.Contains("Drag items to equip them.", EngineHost.Screen());
			w.Hold(KeyCode.Escape, 1);
			Assert.Contains("Nano Book: open the Game Guide to learn more.", EngineHost.Screen());
			Assert.DoesNotContain("Drag items to equip them.", EngineHost.Screen());

			Click(w, "Learn More");
			w.Frame();
			Assert.Contains("GAME GUIDE", EngineHost.Screen());
			Assert.DoesNotContain("Learn More", EngineHost.Screen());
			Assert.Contains("Press W to walk forward.", EngineHost.Screen());
			Click(w, "NEXT SECTION >");
			Assert.Contains("Press Space to jump.", EngineHost.Screen());
			Click(w, "NEXT SECTION >");
			Assert.Contains("Label \"  Fighting\"", EngineHost.Screen());
			Assert.Contains("Click a monster to attack it.", EngineHost.Screen());
			Click(w, "NEXT SECTION >");
			Assert.Contains("Press W to walk forward.", EngineHost.Screen());

			w.Hold(KeyCode.Escape, 1);
			w.Frame();
			Assert.DoesNotContain("GAME GUIDE", EngineHost.Screen());
			w.Hold(KeyCode.I, 1);
			w.Hold(KeyCode.F1, 1);
			w.Frame();
			Assert.Contains("Press W to walk forward.", EngineHost.Screen());
			w.Hold(KeyCode.Escape, 1);
			Assert.False(GameFrame.bHelp);
		}
	}

	// the tutorial's and the cut scene's state is the game's statics (EngineHost.Reset leaves them): as
	// after the tutorial, once the world is entered
	static void AsAfterTheTutorial()
	{
		cntutorialscript.bTutorial = false;
		System.Array.Clear(cntutorialscript.bInputLock, 0, cntutorialscript.bInputLock.Length);
		System.Array.Clear(cntutorialscript.bInputLockTemp, 0, cntutorialscript.bInputLockTemp.Length);
		ConfigurableInput.InputDisbaled = false;
		cnSystemMessageManager.SetFocusOUt(false);
	}

	// the fixture up to the server selection: its login, without the character it makes first
	static InWorld LoggedIn(string id)
	{
		InWorld w = InWorld.Start();
		w.LogIn(id);
		return w;
	}

	// the one the target panel shows
	static Transform TargetPanel()
	{
		return ((CnGuiMonster_info)Object.FindObjectOfType(typeof(CnGuiMonster_info))).InfoAvatar;
	}

	// the target panel's own (the one the avatar faces), when it is a monster alive and marked for attack
	static bool Targeted()
	{
		Transform target = TargetPanel();
		return target != null && ((Status)target.GetComponent(typeof(Status))).iCurHP > 0
			&& ((NpcMoveController)target.GetComponent(typeof(NpcMoveController))).pTable.m_iTeam != (int)eRelationType.Friend
			&& ((PrintName)target.GetComponent(typeof(PrintName))).iRenderCombatIcon >= 0;
	}

	// the left mouse button clicked while the target panel shows what to shoot, else the camera turned with
	// the mouse (the right button held and moved) a little and let settle, till the screen shows the text
	static void ShootUntil(InWorld w, string text)
	{
		int settle = 0;
		w.Until(() =>
		{
			if (EngineHost.Screen().Contains(text)) return true;
			if (settle > 0) settle--;
			else if (Targeted()) EngineHost.Key(KeyCode.Mouse0);
			else { EngineHost.Drag(512, 600, 517, 600, 1); settle = 15; }
			return false;
		}, 3000, text);
	}

	// the camera turned with the mouse (the right button held and moved a pixel) till it faces the one
	static void TurnToward(InWorld w, Transform one)
	{
		int turn = 0;
		w.Until(() =>
		{
			Vector3 to = one.position - Camera.main.transform.position, ahead = Camera.main.transform.forward;
			to.y = ahead.y = 0f;
			if (Vector3.Dot(ahead.normalized, to.normalized) > 0.996f) return true;
			if (turn-- <= 0) { EngineHost.Drag(512, 600, 513, 600, 1); turn = 10; }
			return false;
		}, 3000, "the camera toward " + one.name);
	}

	// The tutorial. A character that has not done it (made as the fixture makes its own, without
	// the tutorial saved) starts it from character selection: the training grounds load and the opening
	// scene greets the player. Each cut scene goes on at Space (the skip its screen offers) and each step as
	// its keys are pressed: W walks on to the fight; the mouse turns onto the objects and its left button
	// shoots the three down; the monster that comes is walked up to, strikes and is shot down; the walk to
	// the mission giver, his name in the target panel and a click open his menu, where his mission is taken
	// and the menu closed: the tutorial points to the mission's critter, which is walked up to and shot
	// down, and the mission counts its kill; back at him a click, the mission in his menu and COMPLETE
	// MISSION end it, and once his menu is closed the next chapter starts (Buttercup calls).
	[Fact]
	public void CharacterWithoutTheTutorialStartsIt()
	{
		try
		{
			using (InWorld w = LoggedIn("cid"))
			{
				sP_CL2LS_REQ_CHAR_CREATE create = new sP_CL2LS_REQ_CHAR_CREATE();
				create.PCStyle.iNameCheck = 1;
				create.PCStyle.szFirstName = "Cid";
				create.PCStyle.szLastName = "Tester";
				create.PCStyle.iGender = create.PCStyle.iFaceStyle = create.PCStyle.iHairStyle = create.PCStyle.iHairColor = 1;
				create.PCStyle.iSkinColor = create.PCStyle.iEyeColor = create.PCStyle.iHeight = create.PCStyle.iBody = 1;
				cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_CREATE)), (int)csDefines.P_CL2LS_REQ_CHAR_CREATE, create);
				w.UntilServer("-> P_LS2CL_REP_CHAR_CREATE_SUCC");
				w.LogIn("cid");
				w.ChooseServer();
				w.Until(() => EngineHost.Screen().Contains("ENTER THE GAME"));
				w.Click(660, 160);
				Click(w, "ENTER THE GAME");

				w.Until(() => cntutorialscript.bTutorial && GameFrame.IsReadyForPlay(), 900, "the training grounds");
				w.Until(() => EngineHost.Screen().Contains("Welcome to Charon Space!"), 600, "the opening scene");
				Assert.Contains("Press SPACE BAR to skip.", EngineHost.Screen());
				Assert.False(w.ServerSaw("P_CL2LS_REQ_CHAR_SELECT"));	// the tutorial runs on the client's own server
				w.Hold(KeyCode.Space, 1);
				w.Until(() => EngineHost.Screen().Contains("Press and hold the \\\"W\\\" key to move forward."), 300, "the first step");

				// W held till the fight's scene: the walk counts once a move report (each 0.3 s) finds it past 5 m
				w.HoldUntil(KeyCode.W, () => EngineHost.Screen().Contains("Press SPACE BAR to skip."), 300, "the fight's scene");
				w.Hold(KeyCode.Space, 1);
				w.Until(() => EngineHost.Screen().Contains("Use your mouse to target a monster."), 300, "the fighting step");
				ShootUntil(w, "Click the Left Mouse button to attack. Hold the button down for continuous fire.");
				ShootUntil(w, "Press SPACE BAR to skip.");		// the three shot down: the monster's scene
				w.Hold(KeyCode.Space, 1);
				w.Until(() => EngineHost.Screen().Contains("Defeat the monster."), 300, "the monster");
				w.StepUpTo(() => NpcContainer.SearchNpc(1005), 1.5f);
				w.Until(() => EngineHost.Screen().Contains("A monster is attacking you! Defeat it."), 300, "its strike");
				ShootUntil(w, "Press SPACE BAR to skip.");		// the fight's end
				w.Hold(KeyCode.Space, 1);

				w.Until(() => EngineHost.Screen().Contains("Go to Numbuh Two."), 300, "the walk to the mission giver");
				// the camera turned (the mouse) toward him, then up to him and on till he is near enough to talk to
				Transform giver = NpcContainer.SearchNpc(1005);
				TurnToward(w, giver);
				w.StepUpTo(() => giver, 7f, 1500);
				w.HoldUntil(KeyCode.W, () => EngineHost.Screen().Contains("Target Numbuh Two and click the Left Mouse button to talk."), 300, "the talk");
				// not talking till the tutorial asks again (its line twice in the chat); the walks below still go
				w.Until(() => EngineHost.Screen().Split("Computress: Target Numbuh Two and click the left mouse button to talk.").Length > 2, 900, "the talk asked again");
				w.Until(() => TargetPanel() == giver, 300, "him in the target panel");
				w.Hold(KeyCode.Mouse0, 1);
				w.Until(() => EngineHost.Screen().Contains("NANO STATION"), 300, "his menu");
				w.Until(() => EngineHost.Screen().Contains("Select \\\"Transmitter Critters\\\" from mission menu."), 300, "the mission asked for");
				Click(w, " Transmitter Critters");
				w.Until(() => EngineHost.Screen().Contains("ACCEPT MISSION"), 300, "the mission's offer");
				w.Frames(300);		// his talk, 9 s, before the tutorial asks for the accept
				Click(w, "ACCEPT MISSION");
				w.Until(() => EngineHost.Screen().Contains("Click the \\\"Close\\\" button."), 300, "the close asked for");
				Click(w, " CLOSE");
				w.Until(() => EngineHost.Screen().Contains("Follow the arrow to your mission target."), 300, "the mission's target");
				Assert.Contains("Spiky Slime : 0/1", EngineHost.Screen());		// the mission running, its critter to defeat
				// turned toward the critter (by the transmitter), walked up to it and shot down: its kill counted, the
				// kill task ended where the kill is (no NPC ends it) and the next started, as the client asks (its own
				// server answers at once), with nothing thrown
				Transform critter = NpcContainer.SearchNpc(1100);
				TurnToward(w, critter);
				w.StepUpTo(() => critter, 6f, 1500);
				string log = SocialTests.Logged(() => ShootUntil(w, "Press \\\"Enter\\\" key to access the main menu. Then select \\\"Journal\\\"."));
				Assert.DoesNotContain("Exception", log);
				Assert.Contains("Report back to the mission giver.", EngineHost.Screen());
				Assert.Contains("Numbuh Two: Watch out for those critters!", EngineHost.Screen());
				w.Hold(KeyCode.Return, 1);
				w.Until(() => EngineHost.Screen().Contains("\"JOURNAL\""), 100, "the main menu");
				w.Frames(20);
				Click(w, "JOURNAL");
				w.Until(() => EngineHost.Screen().Contains("Box \"Mission Journal\""), 100, "the journal");
				w.Frames(900);		// its parts shown in turn (13 s), till the tutorial asks to close it
				w.Click(998, 75);		// the journal's close
				w.Until(() => EngineHost.Screen().Contains("Go back to Numbuh Two."), 300, "the way back");
				TurnToward(w, giver);
				w.StepUpTo(() => giver, 7f, 1500);
				w.Until(() => EngineHost.Screen().Contains("Talk to Numbuh Two to finish the mission."), 300, "the talk to finish");
				w.StepUpTo(() => giver, 4f, 1500);
				w.Until(() => TargetPanel() == giver, 300, "him in the target panel");
				w.Hold(KeyCode.Mouse0, 1);
				w.Until(() => EngineHost.Screen().Contains("Select \\\"Transmitter Critters\\\" from mission menu."), 300, "the mission to finish asked for");
				Click(w, " Transmitter Critters");
				w.Until(() => EngineHost.Screen().Contains("COMPLETE MISSION"), 300, "its reward");
				Click(w, "COMPLETE MISSION");		// the task ended on the client's own server
				w.Until(() => EngineHost.Screen().Contains("Click the \\\"Close\\\" button."), 300, "the close asked for");
				Click(w, " CLOSE");
				w.Until(() => EngineHost.Screen().Contains("Buttercup: Hey, over here!"), 300, "the next chapter");
			}
		}
		finally
		{
			AsAfterTheTutorial();
		}
	}

	// A character made on the creation screen plays the ship's cut scene (input off, Skip
	// offered, nothing sent yet); Space skips it, and its end starts the ship's event scene, which saves
	// the tutorial as done and selects the character to take it into the world.
	[Fact]
	public void NewCharacterPlaysTheShipCutSceneThenEntersTheWorld()
	{
		try
		{
			using (InWorld w = LoggedIn("bob"))
			{
				w.ChooseServer();
				w.Until(() => EngineHost.Screen().Contains("CREATE CHARACTER"));
				Click(w, "CREATE CHARACTER");
				w.Until(() => EngineHost.Screen().Contains("CONTINUE"));
				Click(w, "CONTINUE");
				w.UntilServer("-> P_LS2CL_REP_CHAR_CREATE_SUCC");
				w.Until(() => EngineHost.Screen().Contains("Button \"Skip\""));
				Assert.False(cnCutSceneManager.Instance.IsComplete);
				Assert.True(ConfigurableInput.InputDisbaled);
				w.Frames(30);
				Assert.False(w.ServerSaw("P_CL2LS_REQ_SAVE_CHAR_TUTOR"));

				w.Hold(KeyCode.Space, 1);
				Assert.True(cnCutSceneManager.Instance.IsComplete);
				Assert.False(ConfigurableInput.InputDisbaled);
				Assert.DoesNotContain("Button \"Skip\"", EngineHost.Screen());
				w.UntilServer("<- P_CL2LS_REQ_SAVE_CHAR_TUTOR");
				w.UntilServer("<- P_CL2LS_REQ_CHAR_SELECT");
			}
		}
		finally
		{
			AsAfterTheTutorial();
		}
	}

	// A race from the start E-com's menu (START RACE): the shard starts it with its time limit and
	// the course's rings come out, each ring the avatar runs into counts once (a used ring hides; the
	// avatar passes the third by); talking to the finish E-com ends it: the shard's result (time, rings,
	// score, rank and the fusion matter won) shows until ACCEPT, the rings hidden again; its RACE RANK then
	// draws the rank window, today's top ten listing the race, whose close button closes it. The course in the
	// loaded map tile (its synchronizer with three rings, numbered and hidden as the instance's ring
	// numbering leaves them) is made here: the placeholder map tile has none.
	[Fact]
	public void RaceRunsFromTheStartEcomThroughTheRingsToTheFinishEcom()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay(), 600, "the world");
			Vector3 at = w.Player.transform.position;
			GameObject course = new GameObject("EP", typeof(EpSynchronizer));
			course.transform.parent = GameObject.Find(JalvelorLoader.GetPrefix((int)at.x / 512, (int)at.z / 512)).transform;
			EpRingTrigger[] rings = new EpRingTrigger[3];
			for (int i = 0; i < rings.Length; i++)
			{
				rings[i] = (EpRingTrigger)new GameObject("Ring" + i).AddComponent(typeof(EpRingTrigger));
				rings[i].transform.parent = course.transform;
				rings[i].triggerType = EpTrigger.TriggerType.Ring;
				rings[i].serverId = i + 1;
				rings[i].Deactive();
			}
			cnOwnAvatarStatus me = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
			Collider body = (Collider)w.Player.GetComponent(typeof(Collider));

			w.StepUpTo(() => InWorld.Npc("Start E-Com"), 1);
			w.Click(512, 300);
			w.Until(() => EngineHost.Screen().Contains("START RACE"), 100, "the start E-com's menu");
			Click(w, " START RACE");
			w.Until(() => me.bRingRace);
			Assert.Equal(300f, me.fRaceLimitTime);
			w.Frames(3);
			Assert.True(rings[0].gameObject.active && rings[2].gameObject.active);
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
			rings[0].SendMessage("OnTriggerEnter", body);
			rings[1].SendMessage("OnTriggerEnter", body);
			rings[0].SendMessage("OnTriggerEnter", body);
			w.Until(() => me.iRingNum == 2);
			w.Frames(10);
			Assert.Equal(2, me.iRingNum);
			Assert.False(w.ServerSaw("P_FE2CL_REP_EP_GET_RING_FAIL"));

			w.StepUpTo(() => InWorld.Npc("Finish E-Com"), 1);
			w.Click(512, 300);
			w.Until(() => !me.bRingRace);
			w.Frames(3);
			Assert.False(rings[2].gameObject.active);
			Assert.Contains("Label \"20.00\\nFUSION MATTER\"", EngineHost.Screen());	// 10 a ring
			Assert.Contains("Label \"Genius!\"", EngineHost.Screen());	// rank 1, from 1000 (100 a ring and 10 a second left of 300)
			Click(w, "ACCEPT");
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
			Assert.DoesNotContain("ACCEPT", EngineHost.Screen());

			OpenMenu(w, "RACE RANK", "the finish E-com's menu");
			// today's top ten, from the finished races the web port ranks: the character first with its name and score
			string log = SocialTests.Logged(() => { Click(w, " RACE RANK"); w.Until(() => EngineHost.Screen().Contains("Label \"RANKINGS\""), 100, "the rank window"); });
			Assert.DoesNotContain("Exception", log);
			Assert.Contains("Label \"1\" 442,319,70,0\nLabel \"Ann Tester\" 512,319,270,0\nLabel \"" + me.iEpTopRecord_Score + "\" 782,319", EngineHost.Screen());
			Assert.Contains("Button \"\" 976,69,30,30", EngineHost.Screen());	// its close button
			w.Click(991, 84);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && !EngineHost.Screen().Contains("RANKINGS"), 30, "the rank window closed");
		}
	}

	// Escape pressed (again while a first-use tip, shown or waiting behind the one shown, took the press) until
	// the game is back
	static void Escape(InWorld w)
	{
		for (int i = 0; i < 5 && !GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame); i++)
		{
			w.Hold(KeyCode.Escape, 1);
			w.Frames(2);
		}
		Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
	}

	// a click on the NPC 1 m ahead, again every 30 frames while the first only chose it, till its menu shows the text
	static void OpenMenu(InWorld w, string menu, string what)
	{
		int frames = 0;
		w.Until(() => { if (frames++ % 30 == 0) EngineHost.Click(512, 300); return EngineHost.Screen().Contains(menu); }, 100, what);
	}

	// Gus's menu (he stands 1 m ahead) and its GUIDE CHANGER, till the guide changer shows the text
	static void OpenGuideChanger(InWorld w, string shown)
	{
		OpenMenu(w, "GUIDE CHANGER", "Gus's menu");
		Click(w, " GUIDE CHANGER");
		w.Until(() => EngineHost.Screen().Contains(shown), 100, "the guide changer");
	}

	// Gus's guide changer, the guides' descriptions and the cost: the guide's box ticked, CHANGE GUIDE and
	// CONFIRM in its alert
	static void ChangeGuide(InWorld w, string guide)
	{
		OpenGuideChanger(w, "CHOOSE A NEW GUIDE:");
		Assert.Contains("Inventions and gadgets: science missions, and a lab coat to earn.", EngineHost.Screen());
		Assert.Contains("A good plan with friends: missions around the town, and a hat to earn.", EngineHost.Screen());
		Assert.Contains("Label \"cost : 100\"", EngineHost.Screen());
		string[] lines = EngineHost.Screen().Split('\n');
		w.ClickMiddle(lines[System.Array.FindIndex(lines, System.Array.FindIndex(lines, l => l.StartsWith("Box \"" + guide + "\"")), l => l.StartsWith("Toggle["))]);
		Click(w, "CHANGE GUIDE");
		w.Until(() => EngineHost.Screen().Contains("Label \"ALERT\""), 100, "the alert");
		Click(w, "CONFIRM");
	}

	// Guide Gus (of the NPCs beyond the ring, behind the start on the right) offers the guide
	// changer, which shows the four guides with their descriptions and the cost of a change in fusion
	// matter: a guide ticked, CHANGE GUIDE and CONFIRM is refused (message 154) with the 50 a new character
	// holds; with Mission Mike's mission done (50 more) the shard changes it and the guide changer closes, My
	// Stuff showing the fusion matter down by the cost and the taros as they were, and the next login shows
	// the new guide as the current one. His rules (his service 10: the rules table's TUTORIAL page) show their
	// lines; Escape closes each.
	[Fact]
	public void GuideChangerAndRulesFromTheGuidesMenu()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay(), 600, "the world");
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
			w.StepUpTo(() => InWorld.Npc("Guide Gus"), 1);
			ChangeGuide(w, "DEXTER");
			w.Until(() => EngineHost.Screen().Contains("Your guide could not be changed."), 100, "message 154");
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
			Click(w, "OKAY");
			JourneyTests.FinishMission(w);
			w.Until(() => own.iFusionMatter == 100, 100, "the reward");
			int taros = own.iTaros;
			Click(w, " CLOSE");	// Mike's menu
			w.StepUpTo(() => InWorld.Npc("Guide Gus"), 1);
			ChangeGuide(w, "DEXTER");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 100, "the guide changed");
			w.UntilServer("-> P_FE2CL_REP_PC_CHANGE_MENTOR_SUCC");
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
			Assert.Contains("Label \"0/100\" 145,510", EngineHost.Screen());	// its fusion matter
			Assert.Equal(taros, own.iTaros);
			w.Click(1012, 74);	// closed

			w.Frames(5);
			w.Click(512, 300);
			w.Until(() => EngineHost.Screen().Contains("Getting Started"), 100, "Gus's menu again");
			Click(w, " Getting Started");
			w.Until(() => EngineHost.Screen().Contains("Use W, A, S and D to walk and Space to jump."), 100, "the rules");
			Assert.Contains("Label \"Fighting\"", EngineHost.Screen());
			Escape(w);

			w.EnterAgain("ann", "Ann", "Tester");
			w.StepUpTo(() => InWorld.Npc("Guide Gus"), 1);
			OpenGuideChanger(w, "CURRENT GUIDE");
			string[] lines = EngineHost.Screen().Split('\n');
			string dexter = System.Array.Find(lines, l => l.StartsWith("Box \"DEXTER\" ")), current = System.Array.Find(lines, l => l.StartsWith("Box \"CURRENT GUIDE\" "));
			Assert.Equal(InWorld.RectOf(dexter).x, InWorld.RectOf(current).x);	// over DEXTER's box
		}
	}
}
