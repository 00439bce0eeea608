using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The in-world fixture of the job tests: the player's scene with the server stand-in (its own process on
// a free 127.0.0.1 port, as in ServerTests: its csSocketManager keys are not the client's), logged in
// through the login screen with a character the server holds, selected on the character selection
// screen and taken into the world, until GameFrame's mode is the main game, ready for play (its map loaded).
//   using (InWorld w = InWorld.Enter()) { w.Until(() => ...); ... }
public sealed class InWorld : IDisposable
{
	public readonly int Port;
	readonly Process server;
	readonly List<string> serverLog = new List<string>();

	InWorld()
	{
		EngineHost.Reset();
		cnSystemMessageManager.SetSysPopUp(false);	// as when the program starts: no message box up
		GameFrame.bHelp = false;					// and no help shown
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Client", "Data")))
			dir = Path.GetDirectoryName(dir);
		EngineHost.DataPath = Path.Combine(dir, "Client", "Data");
		Port = FreePort();
		server = StartServer(Port);
	}

	// the server up and the data folder set, nothing logged in yet
	public static InWorld Start()
	{
		return new InWorld();
	}

	// the game in the world with account `id`'s character (made on the server through the login session)
	public static InWorld Enter(string id = "ann", string first = "Ann", string last = "Tester")
	{
		InWorld w = new InWorld();
		try { w.LogInAndEnter(id, first, last); }
		catch { w.Dispose(); throw; }
		return w;
	}

	void LogInAndEnter(string id, string first, string last)
	{
		// character selection lists what the login reply counts: the first character a fresh server makes has UID 1
		MakeCharacter(id, first, last, 1);

		// the program started again: log in, server 1, channel 1, Connect; the character's slot;
		// ENTER THE GAME (as player/enter.txt)
		LogIn(id);
		ChooseServer();
		Until(() => EngineHost.Screen().Contains("ENTER THE GAME") && EngineHost.Screen().Contains(first + " " + last), 900, "the character selection");
		// (again while the screen has not taken them: a busy machine's first frames of it may not)
		CnGuiCharSelection selection = (CnGuiCharSelection)UnityEngine.Object.FindObjectOfType(typeof(CnGuiCharSelection));
		for (int i = 0; i < 30 && selection != null && selection.bGUIEnabled && GameFrame.myGameFrame.IsGameMode(eGameMode.CharacterSelection); i++)
		{
			Click(660, 160);
			Click(775, 613);
			Frames(5);
		}
		Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && Player != null && GameFrame.IsReadyForPlay(), 1800, "the main game");
	}

	// a character the server holds, made in a session of its own: named, dressed, past the tutorial
	public void MakeCharacter(string id, string first, string last, long uid)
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
		int saved = ServerCount("<- P_CL2LS_REQ_SAVE_CHAR_TUTOR");
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_TUTOR)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR, tutor);
		Until(() => ServerCount("<- P_CL2LS_REQ_SAVE_CHAR_TUTOR") > saved, 600, "the server's tutorial flag");
	}

	// server 1, channel 1, Connect
	public void ChooseServer()
	{
		Click(750, 288);
		Click(700, 309);
		Click(765, 528);
	}

	// the scene built, the login screen: name, password, Log In (as player/login.txt), until the server selection
	public void LogIn(string id)
	{
		csSocketManager.Disconnect();	// the session before, if any, ended
		EngineHost.Reset();
		CnLoginMode.strLoginServerAddress = "";
		localized.bIsFontLoad = false;	// as when the program starts: the login screen loads the fonts and the tables
		GameFrame.bHelp = false;	// and no guide or message box up (their flags are static)
		cnSystemMessageManager.SetSysPopUp(false);
		cnSystemMessageManager.SetFocusOUt(false);	// nor the input held for a typed line or a request on its way
		Static(typeof(JalvelorLoader), "m_IsReadyForPlay", 0);	// no map loaded yet (else the new map counts as ready at once)
		Static(typeof(JalvelorLoader), "m_IsUnloading", 0);	// nor one being loaded or unloaded (a test that ended mid-load
		Static(typeof(JalvelorLoader), "ms_IsLoading", false);	// leaves the count up, and the next map never gets ready)
		AssetLoader.bLoadingFromGameframe = false;
		Static(typeof(GameFrame), "bJalvelorReadySucc", false);	// not ready for play before the shard says so
		ConfigurableInput.InputDisbaled = false;	// no cut scene playing
		cntutorialscript.bTutorial = false;	// and no tutorial running, none of its input locks on
		Array.Clear(cntutorialscript.bInputLock, 0, cntutorialscript.bInputLock.Length);
		Array.Clear(cntutorialscript.bInputLockTemp, 0, cntutorialscript.bInputLockTemp.Length);
		Static(typeof(cntutorialscript), "bEventScene", false);
		Static(typeof(cntutorialscript), "bBackground", false);
		Scene.Build();
		Until(() => CnLoginMode.strLoginServerAddress == "127.0.0.1" && TableContainer.GetTable((int)TableContainer.TableObject.FilterTable) != null
			&& ((CnGuiLogin)UnityEngine.Object.FindObjectOfType(typeof(CnGuiLogin))).bLogInput, 900, "the login screen");
		CnLoginMode.nLoginServerPort = Port;
		Click(560, 336); EngineHost.Type(id); Frame();
		Click(560, 376); EngineHost.Type("secret"); Frame();
		Click(512, 449);
		Until(() => EngineHost.Screen().Contains("Connect"), 900, "the server selection");
	}

	// a game static its class keeps private, put back as the program starts with it
	static void Static(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	public void Dispose()
	{
		csSocketManager.Disconnect();
		try { server.Kill(); server.WaitForExit(); } catch (InvalidOperationException) { }
		EngineHost.Reset();
		localized.bIsFontLoad = false;
		cnSystemMessageManager.SetSysPopUp(false);	// a message box the game left open went with its objects
	}

	// the own avatar (tagged Player)
	public GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	// one frame, with the time for the server's replies to come in
	public void Frame()
	{
		EngineHost.Frame();
		// the game's requests go out as it sends them (no Nagle wait for the server's delayed ACK,
		// 40 ms, which is many of these quick frames: a placeholder map is loaded before a reply comes)
		TcpClient socket = (TcpClient)gameSocket.GetValue(null);
		if (socket != null && socket.Client != null && !socket.NoDelay) socket.NoDelay = true;
		Thread.Sleep(Pace);
	}

	public int Pace = 2;	// ms of real time a frame takes (the player's: EngineHost.FrameStep)

	static readonly FieldInfo gameSocket = typeof(csSocketManager).GetField("m_Socket", BindingFlags.Static | BindingFlags.NonPublic);

	public void Frames(int n)
	{
		for (; n > 0; n--) Frame();
	}

	// frames until the condition holds (at most max of them, or more while max * 5 ms have not passed)
	public void Until(Func<bool> condition, int max = 600, string what = "the condition")
	{
		// a loaded machine slows the server (its replies come in real time) more than these frames
		Stopwatch time = Stopwatch.StartNew();
		for (int i = 0; i < max || time.ElapsedMilliseconds < max * 5L; i++)
		{
			if (condition()) return;
			Frame();
		}
		Assert.True(condition(), "the game never reached " + what + "\n" + EngineHost.Screen() + string.Join("\n", ServerLog));
	}

	public void Click(float x, float y)
	{
		EngineHost.Click(x, y);
		Frame();
	}

	// a click in the middle of a control of the last frame (a line of EngineHost.Screen: Kind "text" x,y,w,h)
	public void ClickMiddle(string control)
	{
		string[] r = control.Substring(control.LastIndexOf(' ') + 1).Split(',');
		Click(float.Parse(r[0]) + float.Parse(r[2]) / 2, float.Parse(r[1]) + float.Parse(r[3]) / 2);
	}

	// a key held down for n frames (the engine's device sees it down in each of them)
	public void Hold(KeyCode key, int n)
	{
		for (; n > 0; n--)
		{
			EngineHost.Key(key);
			Frame();
		}
	}

	// walks up to the NPC until it stands 4 m ahead (the avatar faces -z): A and D step to its side
	// (+x, -x), then W and S (-z, +z) to its front
	public void WalkUpTo(int npcId)
	{
		Until(() => NpcContainer.SearchNpc(npcId) != null, 300, "the NPC " + npcId);
		Transform me = Player.transform, npc = NpcContainer.SearchNpc(npcId);
		Until(() => Step(npc.position.x - me.position.x, KeyCode.A, KeyCode.D), 300, "the NPC's side");
		Until(() => Step(me.position.z - npc.position.z - 4, KeyCode.W, KeyCode.S), 400, "the NPC's front");
	}

	// a key held this frame while the gap is more than a step either way
	static bool Step(float gap, KeyCode closer, KeyCode back)
	{
		if (Mathf.Abs(gap) < 0.25f) return true;
		EngineHost.Key(gap > 0 ? closer : back);
		return false;
	}

	// what the server logged so far ("server: <- P_CL2FE_REQ_PC_MOVE (ann)", "server: -> ...")
	public string[] ServerLog
	{
		get { lock (serverLog) return serverLog.ToArray(); }
	}

	public bool ServerSaw(string text)
	{
		lock (serverLog) return serverLog.Exists(l => l.Contains(text));
	}

	public int ServerCount(string text)
	{
		lock (serverLog) return serverLog.FindAll(l => l.Contains(text)).Count;
	}

	// frames until the server's log shows the text
	public void UntilServer(string text, int max = 600)
	{
		Until(() => ServerSaw(text), max, "the server's " + text);
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	Process StartServer(int port)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\" " + port);
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		Process p = Process.Start(start);
		ManualResetEvent listening = new ManualResetEvent(false);
		p.OutputDataReceived += (s, e) =>
		{
			if (e.Data == null) return;
			lock (serverLog) serverLog.Add(e.Data);
			if (e.Data.Contains("listening")) listening.Set();
		};
		p.BeginOutputReadLine();
		listening.WaitOne(30000);
		return p;
	}
}
