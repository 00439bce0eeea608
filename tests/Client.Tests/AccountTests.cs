using System;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// Logging in, choosing a server and the characters from the login screen on, as player/login.txt and player/enter.txt drive them: the
// player's scene with the server stand-in (InWorld's, on a free port), clicks and typed text only. A
// server made by the test lives as long as the test; a second session logs in again on it.
public class AccountTests : IDisposable
{
	readonly InWorld w = InWorld.Start();

	public void Dispose()
	{
		w.Dispose();
	}

	void Until(Func<bool> condition, string what)
	{
		w.Until(condition, 1800, what);
	}

	void UntilScreen(string text) { Until(() => EngineHost.Screen().Contains(text), "a screen with " + text); }

	// in the main game with the own avatar, its world loaded (the shard answered the loading's end), the upsell passed
	bool InMainGame()
	{
		return w.PassUpsell() && GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && w.Player != null
			&& w.ServerCount("-> P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC") > 0;
	}

	// A wrong password for an account is refused with the message the user reads; OK, the password
	// typed again over it and Log In get the server list
	[Fact]
	public void AWrongPasswordIsRefusedAndTheRightOneLogsIn()
	{
		w.LogIn("ann");	// the account, made with "secret"
		w.LoginScreen();
		w.TypeLogIn("ann", "guess");
		UntilScreen("Label \"Sorry, the ID and Password you have entered do not match. Please try again.\"");
		Assert.DoesNotContain("Connect", EngineHost.Screen());

		w.Click(670, 450);	// OKAY
		w.Click(560, 376);
		for (int i = 0; i < 5; i++) { EngineHost.Key(KeyCode.Backspace); w.Frame(); }
		EngineHost.Type("secret"); w.Frame();
		w.Click(512, 449);
		UntilScreen("Connect");
		Assert.Contains("Label \"+ Server 1 ----------------\"", EngineHost.Screen());
		Assert.DoesNotContain("do not match", EngineHost.Screen());
	}

	// The servers and, once one is opened, its channels with the shard list's state; Connect with
	// no channel chosen only says so; with one, the server is told and character selection follows
	[Fact]
	public void ChoosingAServerAndChannelGoesOnToTheCharacters()
	{
		w.LogIn("ann");
		Assert.Contains("Label \"+ Server 1 ----------------\"", EngineHost.Screen());
		w.Click(765, 528);
		Until(cnSystemMessageManager.IsSysPopUp, "the message that no channel is chosen");
		w.Frames(30);
		Assert.Equal(0, w.ServerCount("<- P_CL2LS_REQ_SERVER_SELECT"));

		w.Click(750, 288);
		Until(() => EngineHost.Screen().Contains("Label \"EMPTY\" 790,301"), "the channels' state");	// (as the server's list gives it)
		string screen = EngineHost.Screen();
		Assert.Contains("Label \"- Server 1 ----------------\"", screen);
		Assert.Contains("Label \"- Channel 1  -------\" 676,301", screen);
		Assert.Contains("Label \"EMPTY\" 790,301", screen);	// channel 1 is this shard, with nobody in it
		Assert.Contains("Label \"CLOSED\" 790,319", screen);
		w.Click(700, 309);
		w.Click(765, 528);
		UntilScreen("SELECT A CHARACTER");
		w.UntilServer("<- P_CL2LS_REQ_SERVER_SELECT");	// (the server's log comes in as it runs)
		Assert.Equal(1, w.ServerCount("<- P_CL2LS_REQ_SERVER_SELECT"));
	}

	// Two characters listed; the first deleted through the delete window (its first name typed:
	// a wrong one deletes nothing), the selection moves to the one left, which ENTER THE GAME takes
	// into the world
	[Fact]
	public void ACharacterIsDeletedAndTheOneLeftSelectedAndEntered()
	{
		w.MakeCharacter("ann", "Ann", "Tester", 1);
		w.MakeCharacter("ann", "Bob", "Tester", 2);
		w.LogIn("ann");
		w.ChooseServer();
		UntilScreen("ENTER THE GAME");
		Assert.Contains("Label \"Bob Tester\"", EngineHost.Screen());
		Assert.Contains("Label \"NULL VOID - TRAINING GROUNDS\"", EngineHost.Screen());	// where the first one is

		w.Click(660, 160);	// the first slot
		w.Click(670, 541);	// DELETE CHARACTER
		UntilScreen("Please enter your character's first name to delete");
		EngineHost.Type("Bob"); w.Frame();
		w.Click(660, 440);	// DELETE, with another character's name
		w.Frames(30);
		Assert.Equal(0, w.ServerCount("<- P_CL2LS_REQ_CHAR_DELETE"));
		EngineHost.Type("Ann"); w.Frame();
		w.Click(660, 440);
		Until(() => !EngineHost.Screen().Contains("Ann Tester"), "the first character gone");
		w.UntilServer("-> P_LS2CL_REP_CHAR_DELETE_SUCC");	// (the server's log comes in as it runs)
		Assert.Equal(1, w.ServerCount("-> P_LS2CL_REP_CHAR_DELETE_SUCC"));

		w.Click(775, 613);	// ENTER THE GAME
		Until(() => InMainGame() && EngineHost.Screen().Contains("Label \"Bob Tester\""), "the main game with the character left");
	}

	// With two characters in one zone: the selection asks that zone's picture for both slots at once; the
	// second selected and entered, the upsell's hints page shows the picture
	[Fact]
	public void TheSecondOfTwoCharactersInOneZoneEntersWithTheZonesPicture()
	{
		AssetPreloader.loadedTextures.Clear();	// as when the program starts: no zone picture downloaded
		w.MakeCharacter("ann", "Ann", "Tester", 1);
		w.MakeCharacter("ann", "Bob", "Tester", 2);
		int asked = w.ServerCount("web GET images.example/");
		w.LogIn("ann");
		Until(() => w.ServerCount("web GET images.example/") > asked, "the pictures' address asked for");	// (as a user's typing gives it time)
		w.ChooseServer();
		UntilScreen("Label \"Bob Tester\"");
		w.Click(660, 257);	// the second slot
		w.Click(775, 613);	// ENTER THE GAME
		Until(() => InMainGame() && EngineHost.Screen().Contains("Label \"Bob Tester\""), "the main game with the second character");
		Assert.Contains(w.Upsell, page => page.Contains("Texture \"zoneInfo_00_02\""));
	}

	// A new account's server choice opens character creation; the name wheel's name is checked
	// and saved, the looks and clothes made, and the character goes into the world
	[Fact]
	public void ANewCharacterIsMadeOnTheCreationScreenAndEntersTheWorld()
	{
		w.LogIn("ann");
		w.ChooseServer();
		UntilScreen("CREATE CHARACTER");
		w.Click(868, 541);
		UntilScreen("CONTINUE");
		Assert.Contains("Label \"Sunny Bluestar\" 375,176", EngineHost.Screen());	// the name wheel's name
		w.Click(512, 686);	// CONTINUE
		Until(() => InMainGame() && EngineHost.Screen().Contains("Label \"Sunny Bluestar\""), "the main game with the new character");
		Assert.Equal(1, w.ServerCount("<- P_CL2LS_REQ_CHECK_CHAR_NAME"));
		Assert.Equal(1, w.ServerCount("-> P_LS2CL_REP_SAVE_CHAR_NAME_SUCC"));
		Assert.Equal(1, w.ServerCount("-> P_LS2CL_REP_CHAR_CREATE_SUCC"));
		Assert.Equal(1, w.ServerCount("-> P_FE2CL_REP_PC_ENTER_SUCC"));
	}

	// The name check: a name another account's character has is refused by the server; nothing is
	// saved and the creation screen stays
	[Fact]
	public void ATakenNameIsRefusedOnTheCreationScreen()
	{
		w.MakeCharacter("bea", "Sunny", "Bluestar", 1);
		w.LogIn("ann");
		w.ChooseServer();
		UntilScreen("CREATE CHARACTER");
		w.Click(868, 541);
		UntilScreen("CONTINUE");
		Assert.Contains("Label \"Sunny Bluestar\" 375,176", EngineHost.Screen());
		w.Click(512, 686);
		Until(() => w.ServerCount("-> P_LS2CL_REP_CHECK_CHAR_NAME_FAIL") > 0 && cnSystemMessageManager.IsSysPopUp(), "the name refused");
		w.Frames(30);
		Assert.Equal(0, w.ServerCount("<- P_CL2LS_REQ_SAVE_CHAR_NAME"));
		Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.CombinedCharacterCreation));
	}

	// The first creation screen: a character whose name was saved but not its looks is made up there
	// when it is entered; CONTINUE saves its looks and clothes and the game goes on to select it
	[Fact]
	public void ANamedCharacterIsMadeUpOnTheFirstCreationScreen()
	{
		w.LogIn("ann");
		sP_CL2LS_REQ_SAVE_CHAR_NAME name = new sP_CL2LS_REQ_SAVE_CHAR_NAME();
		name.iSlotNum = 1;
		name.iGender = 1;
		name.szFirstName = "Ann";
		name.szLastName = "Tester";
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_NAME)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_NAME, name);
		Until(() => w.ServerCount("-> P_LS2CL_REP_SAVE_CHAR_NAME_SUCC") > 0, "the saved name");
		w.LogIn("ann");
		w.ChooseServer();
		UntilScreen("ENTER THE GAME");
		Assert.Contains("Label \"CHARACTER CREATION  \"", EngineHost.Screen());
		w.Click(660, 160);
		w.Click(775, 613);
		UntilScreen("CONTINUE");
		w.Click(900, 675);
		Until(() => w.ServerCount("<- P_CL2LS_REQ_CHAR_SELECT") > 0, "the made-up character selected");
		Assert.Equal(1, w.ServerCount("-> P_LS2CL_REP_CHAR_CREATE_SUCC"));
	}
}
