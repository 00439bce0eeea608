using System;
using UnityEngine;
using Xunit;

// The journeys through the player's scene and the server stand-in: email,
// missions and travel.
public class JourneyTests
{
	// a click on the middle of the last frame's control of that kind and text (as EngineHost.Screen
	// prints it: Kind "text" x,y,w,h), the last drawn of them (a window's over the others)
	internal static void ClickOn(InWorld w, string kind, string text)
	{
		string head = kind + " \"" + text + "\" ";
		string line = Array.FindLast(EngineHost.Screen().Split('\n'), l => l.StartsWith(head));
		Assert.True(line != null, "no " + head + "on the screen\n" + EngineHost.Screen());
		w.ClickMiddle(line);
	}

	static void Loaded(InWorld w)
	{
		w.Until(() => JalvelorLoader.IsReadyForPlay() && w.ServerSaw("P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC"), 900, "the world loaded");
	}

	// The mailbox key opens the mail screen; its player tab lists the character's mailbox as
	// the server holds it; an item deleted in My Stuff beside it leaves the screen working; a new mail
	// is not sent while the character lacks the postage; My Stuff's close button leaves the new mail
	// open and, from the list, closes the screen.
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
			w.Until(() => !((Panel_EmailList)UnityEngine.Object.FindObjectOfType(typeof(Panel_EmailList))).bSend, 100, "the reply read");	// the screen takes input again
			Assert.Contains("There are no messages in this folder.", EngineHost.Screen());
			w.Frames(10);	// (My Stuff slides in)
			EngineHost.Drag(ItemTests.X(1), ItemTests.Y(1), 984, 664);	// the blaster into My Stuff's trash, DELETE
			w.Until(() => EngineHost.Screen().Contains("Button \"DELETE\""), 60, "the delete question");
			ClickOn(w, "Button", "DELETE");
			w.UntilServer("-> P_FE2CL_REP_PC_ITEM_DELETE_SUCC");
			w.Until(() => !((Panel_EmailList)UnityEngine.Object.FindObjectOfType(typeof(Panel_EmailList))).bSend, 100, "the delete's reply read");

			ClickOn(w, "Button", "SEND MAIL");
			w.Until(() => EngineHost.Screen().Contains("NEW EMAIL"), 100, "the new mail");
			ClickOn(w, "TextField", "");	// the subject
			EngineHost.Type("Hello");
			w.Frame();
			ClickOn(w, "Button", "SEND");	// the postage of 50 taros is more than the character's 0
			w.Frames(5);
			Assert.True(cnSystemMessageManager.IsSysPopUp());
			Assert.False(w.ServerSaw("P_CL2FE_REQ_PC_SEND_EMAIL"));

			// OKAY; My Stuff's close button leaves the new mail open, its CANCEL goes back to the list, and the close
			// button, clicked again, closes the mail screen
			ClickOn(w, "Button", "OKAY");
			w.Frames(5);
			w.Click(1012, 74);
			w.Frames(5);
			Assert.Contains("Button \"NEW EMAIL\"", EngineHost.Screen());
			ClickOn(w, "Button", "CANCEL");
			w.Until(() => !EngineHost.Screen().Contains("Button \"NEW EMAIL\""), 60, "the list");
			w.Click(1012, 74);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
		}
	}

	// Mail between two players who are buddies. The sender sells its spark pistol for 150
	// taros and adds the other player (in the world beside it) to its buddies, who accepts; its new mail
	// goes to the buddy picked from BUDDY LIST, with a subject and a body typed in their fields, the
	// training blaster dragged to the attachments and 50 taros put up on ADD TAROS's keypad; SEND, and My
	// Stuff beside the mail shows 30 taros: 150 less the postage (50, and 20 an item) and the 50 sent. The
	// other player, in its next session, reads the mail in its list, drags the blaster into My Stuff, takes
	// the taros and deletes the mail; nothing throws on either side.
	[Fact]
	public void MailWithAnItemAndTarosGoesToABuddyWhoTakesThemAndDeletesIt()
	{
		using (InWorld w = InWorld.EnterWithOther("cat", "Cal", "Pal"))
		{
			w.OtherPlayer("cat", "until seconds remaining", "key Return", "until BUDDY INVITE RECEIVED", "click 432 469", "until is now your buddy");	// Accept
			string log = SocialTests.Logged(() =>
			{
				Loaded(w);
				cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
				ItemTests.Talk(w, ShardServer.VendorNpcId, "ENTER STORE");
				w.Until(() => ItemTests.Inventory.InvenMode == GUIMode.eGui_Vendor && EngineHost.Screen().Contains("GO TO MY STUFF"), 300, "the store");	// (its wares came)
				w.Frames(10);	// (it slides in)
				w.Click(859, 150);	// the pistol sold
				w.Until(() => own.iTaros == 150, 60, "the pistol sold");
				w.Click(1012, 74);
				w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");

				w.Until(() => EngineHost.Screen().Contains("Cal Pal"), 3000, "the other player");
				w.Frames(30);
				EngineHost.Key(KeyCode.Return); w.Frames(40);
				w.Until(() => EngineHost.Screen().Contains("Toggle[ ] \"Buddy\""), 60, "the chat");
				ClickOn(w, "Toggle[ ]", "Buddy");
				w.Frames(5);
				ClickOn(w, "Button", "ADD");
				EngineHost.Type("Cal Pal"); w.Frame();
				ClickOn(w, "Button", "ADD");
				w.Until(() => EngineHost.Screen().Contains("\"    Cal Pal\""), 3000, "the buddy in the list");
				EngineHost.Key(KeyCode.Return); w.Frames(40);	// the chat closed

				w.Hold(KeyCode.L, 1);
				w.Until(() => EngineHost.Screen().Contains("SEND MAIL"), 100, "the mail screen");
				ClickOn(w, "Button", "SEND MAIL");
				w.Until(() => EngineHost.Screen().Contains("NEW EMAIL"), 100, "the new mail");
				w.Frames(20);	// (it slides in)
				ClickOn(w, "Button", "BUDDY LIST");
				w.Frames(3);
				ClickOn(w, "Button", "Cal Pal");
				ClickOn(w, "TextField", "");	// the subject
				EngineHost.Type("A gift"); w.Frame();
				w.Click(300, 400);	// the body
				EngineHost.Type("For you."); w.Frame();
				EngineHost.Drag(721, 150, 52, 548);	// the blaster to the first attachment
				w.Frames(3);
				ClickOn(w, "Button", "ADD TAROS");
				ClickOn(w, "Button", "5");
				ClickOn(w, "Button", "0");
				ClickOn(w, "Button", "ADD");
				Assert.Contains("TextField \"A gift\"", EngineHost.Screen());
				Assert.Contains("TextArea \"For you.\"", EngineHost.Screen());
				Assert.Contains("Box \"<wpnicon_01>\" 21,517", EngineHost.Screen());
				Assert.Contains("Label \"70\"", EngineHost.Screen());	// the postage
				ClickOn(w, "Button", "SEND");
				w.UntilServer("-> P_FE2CL_REP_PC_SEND_EMAIL_SUCC (ann)");
				w.Until(() => EngineHost.Screen().Contains("Label \"3\" 705,561"), 60, "the taros left in My Stuff");
				Assert.Equal(30, own.iTaros);

				// the other player in its next session: the mail screen's PLAYER EMAIL, the mail, the blaster dragged to My
				// Stuff's slot 2, ACCEPT TAROS, DELETE and YES
				w.OtherPlayer("cat", "until Null Void", "key L", "until PLAYER EMAIL", "click 92 391", "until A gift", "click 100 444", "until For you.",
					"drag 268 615 791 150", "until \"<wpnicon_01>\" 757,117", "click 405 665", "until TAROS : 0",
					"click 514 695", "until Delete this email?", "click 670 450", "until There are no messages in this folder.", "screen");
				w.UntilServer("-> P_FE2CL_REP_PC_DELETE_EMAIL_SUCC (cat)", 6000);
			});
			// (its screen's lines come in one by one: My Stuff's come after the mail screen's)
			w.Until(() => w.OtherSaw("There are no messages in this folder.") && w.OtherSaw("Box \"<wpnicon_01>\" 757,117"), 3000,
				"the other's screen, the blaster in My Stuff's slot 2");
			Assert.True(w.ServerSaw("-> P_FE2CL_REP_PC_RECV_EMAIL_ITEM_SUCC (cat)") && w.ServerSaw("-> P_FE2CL_REP_PC_RECV_EMAIL_CANDY_SUCC (cat)"));
			Assert.DoesNotContain("Exception", log);
			Assert.False(w.OtherSaw("Exception"));
		}
	}

	// Mission Mike, the mission giver among the NPCs around the start, offers his mission; the
	// offer taken is started by the server, and talking to him again ends its first task; the HUD
	// follows the mission on to its second, three Spiky Slimes to defeat: each of the server's mobs shot
	// down (another comes where it fell; the character falls too, and GO revives it) counts in it, up to
	// 3/3. At Mike the task ends and the last one (to see him again) starts; talked to once more, his
	// COMPLETE MISSION in the journal ends the mission, and its reward arrives: 100 taros, 50 fusion matter
	// (two thirds of 75, as the journal shows a free player's) and the Spark Pistol in the free slot 2; its
	// notice shows what was earned.
	[Fact]
	public void MissionTakenFollowedAndFinishedAtItsGiver()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
			string log = SocialTests.Logged(() =>
			{
				FinishMission(w);
				w.Until(() => own.iTaros == 100, 100, "the reward");
				Assert.Equal(Character.FirstFusionMatter + 50, own.iFusionMatter);
				w.Until(() => EngineHost.Screen().Contains("\"FM +50  Taros +100\""), 30, "the notice of what was earned");
				ClickOn(w, "Button", " CLOSE");	// Mike's menu
				w.Frames(10);
				w.Hold(KeyCode.I, 1);
				w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
				Assert.Contains("Box \"<wpnicon_02>\" 757,117", EngineHost.Screen());
			});
			Assert.DoesNotContain("Exception", log);
		}
	}

	// Mike's mission taken, its Spiky Slimes defeated, and COMPLETE MISSION in the journal at him: its reward sent
	internal static void FinishMission(InWorld w)
	{
		TakeMission(w);
		w.Until(() => EngineHost.Screen().Contains("Spiky Slime : 0/3"), 100, "the task on the HUD");

		for (int kill = 1; kill <= 3; kill++)
			Kill(w, "Spiky Slime : " + kill + "/3");

		Talk(w, Mike, "Active missions:");
		ClickOn(w, "Button", " First Steps");
		w.Until(() => w.ServerCount("-> P_FE2CL_REP_PC_TASK_START_SUCC") == 3, 300, "the kills' task ended, the last one started");
		int frames = 0;
		w.Until(() =>
		{
			if (EngineHost.Screen().Contains("COMPLETE MISSION")) return true;
			if (frames++ % 30 == 10 && EngineHost.Screen().Contains("Button \" First Steps\"")) ClickOn(w, "Button", " First Steps");	// in his menu again, once it shows the last task
			return false;
		}, 300, "the mission's end in the journal");
		ClickOn(w, "Button", "COMPLETE MISSION");
		w.UntilServer("-> P_FE2CL_REP_PC_MISSION_COMPLETE_SUCC");
		w.UntilServer("-> P_FE2CL_REP_REWARD_ITEM");
	}

	// Mike's mission taken, and its first task (to talk to him again) done
	static void TakeMission(InWorld w)
	{
		Talk(w, Mike, "Available missions:");
		ClickOn(w, "Button", " First Steps");
		w.Until(() => EngineHost.Screen().Contains("ACCEPT MISSION"), 100, "the offer");
		ClickOn(w, "Button", "ACCEPT MISSION");
		w.UntilServer("-> P_FE2CL_REP_PC_TASK_START_SUCC");
		w.Frames(10);
		Talk(w, Mike, "Active missions:");
		ClickOn(w, "Button", " First Steps");
		w.UntilServer("-> P_FE2CL_REP_PC_TASK_END_SUCC");
		w.Until(() => !EngineHost.Screen().Contains("Active missions:"), 100, "Mike's menu again");	// the answer in
		ClickOn(w, "Button", " CLOSE");
	}

	// Across sessions: what the server keeps comes back at the next login. A mission
	// taken and one of its three kills made, Warp Wendy's place registered and the first-use tips seen
	// (entering the world, the defeat) are as they were left: the HUD follows the mission at 1/3, Mike does
	// not offer it again, talking to Wendy registers nothing again, and no tip seen is flagged again.
	[Fact]
	public void MissionWarpPlaceAndTipsSeenComeBackAtTheNextLogin()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			TakeMission(w);
			Kill(w, "Spiky Slime : 1/3");
			Talk(w, Wendy, "Button \" WARP\"");
			w.UntilServer("-> P_FE2CL_REP_PC_REGIST_TRANSPORTATION_LOCATION_SUCC");
			long seen1 = cnFirstUseSysManager.iFirstUseFlag1, seen2 = cnFirstUseSysManager.iFirstUseFlag2;
			int flagged = w.ServerCount("<- P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET");

			w.EnterAgain("ann", "Ann", "Tester");
			Loaded(w);
			w.Until(() => EngineHost.Screen().Contains("Spiky Slime : 1/3"), 300, "the mission on the HUD");
			Assert.Equal(seen1, cnFirstUseSysManager.iFirstUseFlag1);
			Assert.Equal(seen2, cnFirstUseSysManager.iFirstUseFlag2);
			Talk(w, Mike, "Button \" CLOSE\"");
			w.Frames(5);
			Assert.DoesNotContain("Button \" First Steps\"", EngineHost.Screen());	// not offered again (nor to be ended here)
			ClickOn(w, "Button", " CLOSE");
			Talk(w, Wendy, "Button \" WARP\"");
			w.Frames(30);
			Assert.Equal(1, w.ServerCount("<- P_CL2FE_REQ_REGIST_TRANSPORTATION_LOCATION"));
			Assert.Equal(flagged, w.ServerCount("<- P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET"));
		}
	}

	// the mob before the character shot at (its fall and GO in between, as long as it takes) till the
	// HUD's count shows the kill
	static void Kill(InWorld w, string count)
	{
		w.StepUpTo(LiveMob, 3);
		w.Until(() =>
		{
			if (EngineHost.Screen().Contains(count)) return true;
			string go = Array.Find(EngineHost.Screen().Split('\n'), l => l.StartsWith("Button \"GO\""));
			if (GameFrame.myGameFrame.IsGameMode(eGameMode.Resurrect) && go != null)
				w.ClickMiddle(go);	// the character fell: up again where it fell
			else
				EngineHost.Key(KeyCode.Mouse0);
			return false;
		}, 1800, count);
	}

	const int Mike = 2, Wendy = 3;	// their NPC table rows

	// the NPC of that NPC table row that the server shows the character
	static Transform Npc(int type)
	{
		return ((NpcContainer)UnityEngine.Object.FindObjectOfType(typeof(NpcContainer))).SearchTableID(type);
	}

	// the mob that the server keeps near the character (its mobs are numbered from 10001, as FightTests
	// reads them) still standing: the latest of them
	static Transform LiveMob()
	{
		Transform live = null;
		foreach (System.Collections.DictionaryEntry e in ((NpcContainer)UnityEngine.Object.FindObjectOfType(typeof(NpcContainer))).GetMember())
			if ((int)e.Key >= 10001 && ((Status)((Transform)e.Value).GetComponent(typeof(Status))).iCurHP > 0 && (live == null || (int)e.Key > NpcId(live)))
				live = (Transform)e.Value;
		return live;
	}

	static int NpcId(Transform npc)
	{
		return ((Status)npc.GetComponent(typeof(Status))).iID;
	}

	// an NPC walked up to and talked to (a click on it, before the character), till its menu shows the text
	static void Talk(InWorld w, int npc, string menu)
	{
		w.StepUpTo(() => Npc(npc), 2);
		int frames = 0;
		w.Until(() =>
		{
			if (EngineHost.Screen().Contains(menu)) return true;
			if (frames++ % 30 == 5) EngineHost.Click(512, 300);	// (again, if the first click only chose it)
			return false;
		}, 300, "the NPC's menu");
	}

	// Warp Wendy, the transport keeper among the NPCs around the start, registers her place for the character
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

	// Broom Betty (of the NPCs beyond the ring, ahead of the start on the right) registers her
	// broomstick place when talked to; her window lists the broomstick route there, and going flies the
	// character to it (the server's ride, its moves each second and its landing once the flight is over):
	// it is seen on the broomstick between there and Cloud Perch before it lands. Out of the training
	// grounds, M opens the world map, which names where the character is.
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
			cnAvatarThirdPersonMove me = (cnAvatarThirdPersonMove)w.Player.GetComponent(typeof(cnAvatarThirdPersonMove));
			Vector3 from = w.Player.transform.position, perch = new Vector3(768, 0, 1280);	// the flight's 500 m, 25 s at its 20 m/s
			w.Until(() => me.MoveTYPE == cnAvatarStatus.MoveType.BroomStick && (w.Player.transform.position - from).magnitude > 100
				&& (w.Player.transform.position - perch).magnitude > 100, 3000, "the flight between");
			w.Until(() => me.MoveTYPE == cnAvatarStatus.MoveType.None && JalvelorLoader.IsReadyForPlay() && (w.Player.transform.position - perch).magnitude < 1
				&& EngineHost.Screen().Contains("Label \"Null Void E Border\""), 9000, "Cloud Perch");

			w.Hold(KeyCode.M, 1);
			w.Until(() => EngineHost.Screen().Contains("current location:"), 100, "the world map");
			Assert.Contains("Label \"Null Void E Border\" 172,675", EngineHost.Screen());	// its current location
		}
	}

	// Bus Driver Bob registers his bus's last stop when talked to; the bus route there taken
	// from his window brings his bus (the server's) to his stop, where the character standing there
	// boards it; it rides to the depot (its moves on the bus go to the server) and steps off there.
	[Fact]
	public void BusDriversBusTakesTheCharacterToTheDepot()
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
			cnAvatarThirdPersonMove me = (cnAvatarThirdPersonMove)w.Player.GetComponent(typeof(cnAvatarThirdPersonMove));
			Assert.Same(cnBusContainer.SearchBus(1), me.enCol.currentBus);		// aboard
			Assert.True((w.Player.transform.position - bus.position).magnitude < 2);	// on its floor, at the depot
			w.UntilServer("<- P_CL2FE_REQ_PC_MOVETRANSPORTATION", 30);
			w.Hold(KeyCode.S, 15);		// back, off the bus onto the ground
			w.Until(() => me.enCol.currentBus == null && w.Player.transform.position.y == 0, 100, "off the bus");
		}
	}
}
