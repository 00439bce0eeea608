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

	// Job 24. Opening the inventory (I) the first time gives its first-use tip (the shard keeps it seen); its
	// Learn More opens the game guide at the tip's page, the next section steps through the pages and
	// on to the next topic and back round to the first; Escape closes the guide, and F1 in the inventory opens it again.
	[Fact]
	public void FirstUseTipLeadsIntoTheGameGuide()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("Learn More"));
			Assert.Contains("Drag items to equip them.", EngineHost.Screen());
			w.UntilServer("<- P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET");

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

	// Job 24, the tutorial. A character that has not done it (made as the fixture makes its own, without
	// the tutorial saved) starts it from character selection: the training grounds load, the opening
	// scene greets the player and then the tutorial's first step asks for the W key.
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
				w.Until(() => EngineHost.Screen().Contains("Press and hold the \\\"W\\\" key to move forward."), 1500, "the first step");
				Assert.False(w.ServerSaw("P_CL2LS_REQ_CHAR_SELECT"));	// the tutorial runs on the client's own server
			}
		}
		finally
		{
			AsAfterTheTutorial();
		}
	}

	// Job 25. A character made on the creation screen plays the ship's cut scene (input off, Skip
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

	// the race mode opened for an E-com, as its menu does (NpcIconMode.StartSECom and StartEECom)
	static void OpenRace(cnRaceMode.Type type, GameObject ecom)
	{
		cnEvent e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		e[0] = (int)eGameMode.RaceMode;
		cnEvent.SendEvent(e);
		e = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 0);
		e[0] = (int)eGameMode.RaceMode;
		e[1] = type;
		e[2] = ecom.transform;
		cnEvent.SendEvent(e);
	}

	// Job 19. A race from the start E-com: the shard starts it with its time limit and the course's rings
	// come out, each ring the avatar runs into counts once (a used ring hides; the avatar passes the third by), and at the end E-com the
	// shard's result (time, rings, score, rank and the fusion matter won) shows until ACCEPT, the rings
	// hidden again. The E-coms (NPCs the shard would place) and the course in the loaded map tile (its
	// synchronizer with three rings, numbered and hidden as the instance's ring numbering leaves them) are
	// made here: the placeholder map tile has none.
	[Fact]
	public void RaceRunsFromTheStartEcomThroughTheRingsToTheResult()
	{
		using (InWorld w = InWorld.Enter())
		{
			GameObject start = new GameObject("StartEcom"), end = new GameObject("EndEcom");
			((Status)start.AddComponent(typeof(Status))).iID = 11;
			((Status)end.AddComponent(typeof(Status))).iID = 12;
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

			OpenRace(cnRaceMode.Type.StartEcom, start);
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

			OpenRace(cnRaceMode.Type.EndEcom, end);
			w.Until(() => !me.bRingRace);
			w.Frames(3);
			Assert.False(rings[2].gameObject.active);
			Assert.Contains("Label \"20.00\\nFUSION MATTER\"", EngineHost.Screen());	// 10 a ring
			Assert.Contains("Label \"3,", EngineHost.Screen());	// 100 a ring and 10 a second left of 300
			Assert.Contains("Label \"Genius!\"", EngineHost.Screen());	// rank 1, from 1000
			Click(w, "ACCEPT");
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
			Assert.DoesNotContain("ACCEPT", EngineHost.Screen());
		}
	}
}
