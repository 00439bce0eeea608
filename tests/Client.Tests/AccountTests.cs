using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs 3, 4 and 5 from the login screen on, as player/login.txt and player/enter.txt drive them: the
// player's scene with the server stand-in (its own process on a free port), clicks and typed text
// only. A server made by the test lives as long as the test; a second session logs in again on it.
public class AccountTests : IDisposable
{
	readonly Process server;
	readonly int port;
	readonly List<string> serverLog = new List<string>();

	public AccountTests()
	{
		EngineHost.Reset();
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Client", "Data")))
			dir = Path.GetDirectoryName(dir);
		EngineHost.DataPath = Path.Combine(dir, "Client", "Data");
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\" " + port);
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		server = Process.Start(start);
		ManualResetEvent listening = new ManualResetEvent(false);
		server.OutputDataReceived += (s, e) =>
		{
			if (e.Data == null) return;
			lock (serverLog) serverLog.Add(e.Data);
			if (e.Data.Contains("listening")) listening.Set();
		};
		server.BeginOutputReadLine();
		listening.WaitOne(30000);
	}

	public void Dispose()
	{
		csSocketManager.Disconnect();
		try { server.Kill(); server.WaitForExit(); } catch (InvalidOperationException) { }
		EngineHost.Reset();
		localized.bIsFontLoad = false;
		cnSystemMessageManager.SetSysPopUp(false);	// the message box a test leaves up (its flag is static)
	}

	int pace = 2;	// ms of real time a frame takes (the player: EngineHost.FrameStep)

	void Frame()
	{
		EngineHost.Frame();
		Thread.Sleep(pace);
	}

	void Click(float x, float y)
	{
		EngineHost.Click(x, y);
		Frame();
	}

	void Until(Func<bool> condition, string what, int max = 1800)
	{
		for (int i = 0; i < max && !condition(); i++)
			Frame();
		string log;
		lock (serverLog) log = string.Join("\n", serverLog);
		Assert.True(condition(), "the game never reached " + what + "\n" + EngineHost.Screen() + log);
	}

	void UntilScreen(string text) { Until(() => EngineHost.Screen().Contains(text), "a screen with " + text); }

	void Frames(int n)
	{
		for (; n > 0; n--) Frame();
	}

	int Count(string text)
	{
		lock (serverLog) return serverLog.FindAll(l => l.Contains(text)).Count;
	}

	// the program started: the login screen, name, password, Log In (as the scripts), until the server selection
	void LogIn(string id)
	{
		csSocketManager.Disconnect();
		EngineHost.Reset();
		CnLoginMode.strLoginServerAddress = "";
		localized.bIsFontLoad = false;
		GameFrame.bHelp = false;	// as when the program starts: no guide, message box or chat's hold on the input (static flags)
		cnSystemMessageManager.SetSysPopUp(false);
		cnSystemMessageManager.SetFocusOUt(false);
		Scene.Build();
		Until(() => CnLoginMode.strLoginServerAddress == "127.0.0.1" && TableContainer.GetTable((int)TableContainer.TableObject.FilterTable) != null
			&& ((CnGuiLogin)UnityEngine.Object.FindObjectOfType(typeof(CnGuiLogin))).bLogInput, "the login screen");
		CnLoginMode.nLoginServerPort = port;
		Click(560, 336); EngineHost.Type(id); Frame();
		Click(560, 376); EngineHost.Type("secret"); Frame();
		Click(512, 449);
		UntilScreen("Connect");
	}

	// server 1, channel 1, Connect
	void ChooseServer()
	{
		Click(750, 288);
		Click(700, 309);
		Click(765, 528);
	}

	// in the main game with the own avatar, its world loaded (the shard answered the loading's end)
	bool InMainGame()
	{
		return GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && GameObject.FindWithTag("Player") != null
			&& Count("-> P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC") > 0;
	}

	// a character the server holds, named and dressed, past the tutorial, made in a session of its own
	// (as InWorld makes one); the first a fresh server makes has UID 1
	void MakeCharacter(string id, string first, string last, long uid)
	{
		LogIn(id);
		sP_CL2LS_REQ_CHAR_CREATE create = new sP_CL2LS_REQ_CHAR_CREATE();
		create.PCStyle.iNameCheck = 1;
		create.PCStyle.szFirstName = first;
		create.PCStyle.szLastName = last;
		create.PCStyle.iGender = 1;
		create.PCStyle.iFaceStyle = create.PCStyle.iHairStyle = create.PCStyle.iHairColor = 1;
		create.PCStyle.iSkinColor = create.PCStyle.iEyeColor = create.PCStyle.iHeight = create.PCStyle.iBody = 1;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_CREATE)), (int)csDefines.P_CL2LS_REQ_CHAR_CREATE, create);
		sP_CL2LS_REQ_SAVE_CHAR_TUTOR tutor = new sP_CL2LS_REQ_SAVE_CHAR_TUTOR();
		tutor.iPC_UID = uid;
		tutor.iTutorialFlag = 1;
		int saved = Count("<- P_CL2LS_REQ_SAVE_CHAR_TUTOR");
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_TUTOR)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR, tutor);
		Until(() => Count("<- P_CL2LS_REQ_SAVE_CHAR_TUTOR") > saved, "the server's tutorial flag");
	}

	// job 3: the servers and, once one is opened, its channels with the shard list's state; Connect with
	// no channel chosen only says so; with one, the server is told and character selection follows
	[Fact]
	public void ChoosingAServerAndChannelGoesOnToTheCharacters()
	{
		LogIn("ann");
		Assert.Contains("Label \"+ Server 1 ----------------\"", EngineHost.Screen());
		Click(765, 528);
		Until(cnSystemMessageManager.IsSysPopUp, "the message that no channel is chosen");
		Frames(30);
		Assert.Equal(0, Count("<- P_CL2LS_REQ_SERVER_SELECT"));

		Click(750, 288);
		string screen = EngineHost.Screen();
		Assert.Contains("Label \"- Server 1 ----------------\"", screen);
		Assert.Contains("Label \"- Channel 1  -------\" 676,301", screen);
		Assert.Contains("Label \"EMPTY\" 790,301", screen);	// channel 1 is this shard, with nobody in it
		Assert.Contains("Label \"CLOSED\" 790,319", screen);
		Click(700, 309);
		Click(765, 528);
		UntilScreen("SELECT A CHARACTER");
		Assert.Equal(1, Count("<- P_CL2LS_REQ_SERVER_SELECT"));
	}

	// job 4: two characters listed; the second deleted through the delete window (its first name typed:
	// a wrong one deletes nothing), the first selected and taken into the world
	[Fact]
	public void ACharacterIsDeletedAndAnotherSelectedAndEntered()
	{
		MakeCharacter("ann", "Ann", "Tester", 1);
		MakeCharacter("ann", "Bob", "Tester", 2);
		LogIn("ann");
		ChooseServer();
		UntilScreen("ENTER THE GAME");
		Assert.Contains("Label \"Bob Tester\"", EngineHost.Screen());
		Assert.Contains("Label \"NULL VOID - TRAINING GROUNDS\"", EngineHost.Screen());	// where the first one is

		Click(660, 257);	// the second slot
		Click(670, 541);	// DELETE CHARACTER
		UntilScreen("Please enter your character's first name to delete");
		EngineHost.Type("Ann"); Frame();
		Click(660, 440);	// DELETE, with another character's name
		Frames(30);
		Assert.Equal(0, Count("<- P_CL2LS_REQ_CHAR_DELETE"));
		EngineHost.Type("Bob"); Frame();
		Click(660, 440);
		Until(() => !EngineHost.Screen().Contains("Bob Tester"), "the second character gone");
		Assert.Equal(1, Count("-> P_LS2CL_REP_CHAR_DELETE_SUCC"));

		Click(660, 160);	// the first slot
		Click(775, 613);	// ENTER THE GAME
		Until(() => InMainGame() && EngineHost.Screen().Contains("Label \"Ann Tester\""), "the main game with the first character");
	}


	// job 5: a new account's server choice opens character creation; the name wheel's name is checked
	// and saved, the looks and clothes made, and the character goes into the world
	[Fact]
	public void ANewCharacterIsMadeOnTheCreationScreenAndEntersTheWorld()
	{
		// at the player's pace: at 2 ms a frame the avatar's placeholder start tile (0,0) loads before the
		// login server's answer to the character select comes in, and the loading's end, sent on the login
		// connection, switches the client to the shard's key for that answer
		pace = (int)(EngineHost.FrameStep * 1000);
		LogIn("ann");
		ChooseServer();
		UntilScreen("CREATE CHARACTER");
		Click(868, 541);
		UntilScreen("CONTINUE");
		Assert.Contains("Label \"Sunny Bluestar\" 375,176", EngineHost.Screen());	// the name wheel's name
		Click(512, 686);	// CONTINUE
		Until(() => InMainGame() && EngineHost.Screen().Contains("Label \"Sunny Bluestar\""), "the main game with the new character");
		Assert.Equal(1, Count("<- P_CL2LS_REQ_CHECK_CHAR_NAME"));
		Assert.Equal(1, Count("-> P_LS2CL_REP_SAVE_CHAR_NAME_SUCC"));
		Assert.Equal(1, Count("-> P_LS2CL_REP_CHAR_CREATE_SUCC"));
		Assert.Equal(1, Count("-> P_FE2CL_REP_PC_ENTER_SUCC"));
	}

	// job 5's name check: a name another account's character has is refused by the server; nothing is
	// saved and the creation screen stays
	[Fact]
	public void ATakenNameIsRefusedOnTheCreationScreen()
	{
		MakeCharacter("bea", "Sunny", "Bluestar", 1);
		LogIn("ann");
		ChooseServer();
		UntilScreen("CREATE CHARACTER");
		Click(868, 541);
		UntilScreen("CONTINUE");
		Assert.Contains("Label \"Sunny Bluestar\" 375,176", EngineHost.Screen());
		Click(512, 686);
		Until(() => Count("-> P_LS2CL_REP_CHECK_CHAR_NAME_FAIL") > 0 && cnSystemMessageManager.IsSysPopUp(), "the name refused");
		Frames(30);
		Assert.Equal(0, Count("<- P_CL2LS_REQ_SAVE_CHAR_NAME"));
		Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.CombinedCharacterCreation));
	}

	// job 5's first creation screen: a character whose name was saved but not its looks is made up there
	// when it is entered; CONTINUE saves its looks and clothes and the game goes on to select it
	[Fact]
	public void ANamedCharacterIsMadeUpOnTheFirstCreationScreen()
	{
		LogIn("ann");
		sP_CL2LS_REQ_SAVE_CHAR_NAME name = new sP_CL2LS_REQ_SAVE_CHAR_NAME();
		name.iSlotNum = 1;
		name.iGender = 1;
		name.szFirstName = "Ann";
		name.szLastName = "Tester";
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_NAME)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_NAME, name);
		Until(() => Count("-> P_LS2CL_REP_SAVE_CHAR_NAME_SUCC") > 0, "the saved name");
		LogIn("ann");
		ChooseServer();
		UntilScreen("ENTER THE GAME");
		Assert.Contains("Label \"CHARACTER CREATION  \"", EngineHost.Screen());
		Click(660, 160);
		Click(775, 613);
		UntilScreen("CONTINUE");
		Click(900, 675);
		Until(() => Count("<- P_CL2LS_REQ_CHAR_SELECT") > 0, "the made-up character selected");
		Assert.Equal(1, Count("-> P_LS2CL_REP_CHAR_CREATE_SUCC"));
	}
}
