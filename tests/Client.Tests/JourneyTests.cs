using UnityEngine;
using Xunit;

// The journeys of group F through the player's scene and the server stand-in: email (job 16),
// missions (job 17) and travel (job 18).
public class JourneyTests
{
	// a click on the middle of the last frame's control of that kind and text (as EngineHost.Screen
	// prints it: Kind "text" x,y,w,h)
	static void ClickOn(InWorld w, string kind, string text)
	{
		string head = kind + " \"" + text + "\" ";
		foreach (string line in EngineHost.Screen().Split('\n'))
		{
			if (!line.StartsWith(head)) continue;
			w.ClickMiddle(line);
			return;
		}
		Assert.Fail("no " + head + "on the screen\n" + EngineHost.Screen());
	}

	static void Loaded(InWorld w)
	{
		w.Until(() => JalvelorLoader.IsReadyForPlay() && w.ServerSaw("P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC"), 900, "the world loaded");
	}

	// Job 16: the mailbox key opens the mail screen; its player tab lists the character's mailbox as
	// the server holds it, and a new mail is not sent while the character lacks the postage.
	[Fact]
	public void MailboxShowsTheServersMailboxAndANewMailWantsItsPostage()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.Hold(KeyCode.L, 1);
			w.Until(() => EngineHost.Screen().Contains("SEND MAIL"), 100, "the mail screen");
			ClickOn(w, "Button", "PLAYER EMAIL");
			w.UntilServer("-> P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC");
			w.Until(() => !((Panel_EmailList)Object.FindObjectOfType(typeof(Panel_EmailList))).bSend, 100, "the reply read");	// the screen takes input again
			Assert.Contains("There are no messages in this folder.", EngineHost.Screen());

			ClickOn(w, "Button", "SEND MAIL");
			w.Until(() => EngineHost.Screen().Contains("NEW EMAIL"), 100, "the new mail");
			ClickOn(w, "TextField", "");	// the subject
			EngineHost.Type("Hello");
			w.Frame();
			ClickOn(w, "Button", "SEND");	// the postage of 50 taros is more than the character's 0
			w.Frames(5);
			Assert.True(cnSystemMessageManager.IsSysPopUp());
			Assert.False(w.ServerSaw("P_CL2FE_REQ_PC_SEND_EMAIL"));
		}
	}

	// Job 17: Mission Mike, the mission giver among the NPCs around the start, offers his mission; the
	// offer taken is started by the server, talking to him again ends its first task, and the
	// journal follows the mission on to its second task.
	[Fact]
	public void MissionTakenFromTheGiverGoesOnInTheJournal()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.StepUpTo(() => InWorld.Npc("Mission Mike"), 1);	// up to Mike, of the NPCs around the start
			w.Click(512, 300);	// the action key on the NPC in front: talk
			w.Until(() => EngineHost.Screen().Contains("Available missions:"), 100, "Mike's missions");
			ClickOn(w, "Button", " First Steps");
			w.Until(() => EngineHost.Screen().Contains("ACCEPT MISSION"), 100, "the offer");
			ClickOn(w, "Button", "ACCEPT MISSION");
			w.UntilServer("-> P_FE2CL_REP_PC_TASK_START_SUCC");

			w.Frames(10);
			w.Click(512, 300);
			w.Until(() => EngineHost.Screen().Contains("Active missions:"), 100, "Mike's missions taken");
			ClickOn(w, "Button", " First Steps");	// its first task (talk to Mike) is done
			w.UntilServer("-> P_FE2CL_REP_PC_TASK_END_SUCC");

			w.Until(() => !EngineHost.Screen().Contains("Active missions:"), 100, "Mike's menu again");	// the answer in
			ClickOn(w, "Button", " CLOSE");
			w.Frames(10);
			w.Hold(KeyCode.J, 1);	// the journal
			w.Until(() => EngineHost.Screen().Contains("Mission Journal"), 100, "the journal");
			Assert.Contains("Label \"Defeat 3 Spiky Slimes.\"", EngineHost.Screen());
		}
	}

	// Job 18: Warp Wendy, the transport keeper among the NPCs around the start, registers her place for the character
	// when talked to; her warp window then offers the route to that place, and going takes the
	// character there, as the server moves it.
	[Fact]
	public void WarpKeeperTakesTheCharacterToARegisteredPlace()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.StepUpTo(() => InWorld.Npc("Warp Wendy"), 1);	// up to Wendy, of the NPCs around the start
			w.Click(512, 300);	// talk
			w.UntilServer("-> P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Warp Wendy"), 100, "Wendy's menu");
			ClickOn(w, "Button", " WARP");
			w.Until(() => EngineHost.Screen().Contains("Label \"Harbor\""), 100, "the routes");
			ClickOn(w, "Label", "Harbor");	// on its route
			w.Frames(3);
			ClickOn(w, "Button", "GO NOW!");
			w.UntilServer("-> P_FE2CL_REP_PC_WARP_USE_TRANSPORTATION_SUCC", 300);
			w.Until(() => JalvelorLoader.IsReadyForPlay() && (w.Player.transform.position - new Vector3(800, 0, 2048)).magnitude < 5, 900, "the Harbor");
		}
	}

	// Job 18: Broom Betty (of the NPCs beyond the ring, ahead of the start on the right) registers her
	// broomstick place when talked to; her window lists the broomstick route there, and going flies the
	// character to it (the server's ride, move and landing). Out of the training grounds, M opens the
	// world map, which names where the character is.
	[Fact]
	public void BroomstickFliesTheCharacterAndTheWorldMapNamesWhereItIs()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.StepUpTo(() => InWorld.Npc("Broom Betty"), 1);
			w.Click(512, 300);	// talk
			w.Until(() => EngineHost.Screen().Contains("New transportation hub registered"), 300, "Betty's place registered");
			ClickOn(w, "Button", " WARP");
			w.Until(() => EngineHost.Screen().Contains("Label \"Cloud Perch\""), 100, "the broomstick routes");
			ClickOn(w, "Label", "Cloud Perch");
			w.Frames(3);
			ClickOn(w, "Button", "GO NOW!");
			w.UntilServer("-> P_FE2CL_PC_BROOMSTICK_MOVE", 300);
			w.Until(() => JalvelorLoader.IsReadyForPlay() && (w.Player.transform.position - new Vector3(768, 0, 1280)).magnitude < 1
				&& EngineHost.Screen().Contains("Label \"Null Void E Border\""), 900, "Cloud Perch");

			w.Hold(KeyCode.M, 1);
			w.Until(() => EngineHost.Screen().Contains("current location:"), 100, "the world map");
			Assert.Contains("Label \"Null Void E Border\" 172,675", EngineHost.Screen());	// its current location
		}
	}

	// Job 18: Bus Driver Bob registers his bus's last stop when talked to; the bus route there taken
	// from his window brings his bus (the server's), which drives from his stop to the depot.
	[Fact]
	public void BusDriversBusDrivesItsRoute()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.StepUpTo(() => InWorld.Npc("Bus Driver Bob"), 1);
			w.Click(512, 300);
			w.Until(() => EngineHost.Screen().Contains("New warp hub registered"), 300, "Bob's stop registered");
			ClickOn(w, "Button", " WARP");
			w.Until(() => EngineHost.Screen().Contains("Label \"Depot\""), 100, "the bus route");
			ClickOn(w, "Label", "Depot");
			w.Frames(3);
			ClickOn(w, "Button", "GO NOW!");
			w.UntilServer("-> P_FE2CL_TRANSPORTATION_MOVE", 300);
			w.Until(() => cnBusContainer.SearchBus(1) != null, 100, "the bus");
			Transform bus = cnBusContainer.SearchBus(1).transform;
			Assert.True((bus.position - new Vector3(261.66f, 0, 1274.34f)).magnitude < 2);	// at Bob's stop
			w.Until(() => (bus.position - new Vector3(301.66f, 0, 1274.34f)).magnitude < 0.1f, 600, "the bus at the depot");
		}
	}
}
