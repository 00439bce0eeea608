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

// The in-world fixture of the tests: the player's scene with the server stand-in (its own process on
// a free 127.0.0.1 port: its csSocketManager keys are not the client's), logged in
// through the login screen with a character the server holds, selected on the character selection
// screen and taken into the world, until GameFrame's mode is the main game, ready for play (its map loaded).
//   using (InWorld w = InWorld.Enter()) { w.Until(() => ...); ... }
public sealed class InWorld : IDisposable
{
	public readonly int Port, WebPort;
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
		do WebPort = FreePort(); while (WebPort == Port);
		server = StartServer(Port);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + WebPort);	// the README's setting: the web addresses go to its web port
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

	// the game in the world with Ann Tester's character, and account `otherId`'s character made on the
	// server before it, for another player to enter with (OtherPlayer)
	public static InWorld EnterWithOther(string otherId, string otherFirst, string otherLast)
	{
		InWorld w = new InWorld();
		try
		{
			w.MakeCharacter(otherId, otherFirst, otherLast, 1);
			w.MakeCharacter("ann", "Ann", "Tester", 2);
			w.EnterAgain("ann", "Ann", "Tester");
		}
		catch { w.Dispose(); throw; }
		return w;
	}

	void LogInAndEnter(string id, string first, string last)
	{
		// character selection lists what the login reply counts: the first character a fresh server makes has UID 1
		MakeCharacter(id, first, last, 1);
		EnterAgain(id, first, last);
	}

	// the program started again: log in, server 1, channel 1, Connect; the character's slot;
	// ENTER THE GAME (as player/enter.txt)
	public void EnterAgain(string id, string first, string last)
	{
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
		Until(() => PassUpsell() && GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && Player != null && GameFrame.IsReadyForPlay(), 1800, "the main game");
		Frame();	// (the camera, held while the upsell was up, comes back behind the avatar)
	}

	// the upsell's pages as they stood when passed
	public readonly List<string> Upsell = new List<string>();

	// the upsell that an unpaid account is shown on entering the world, passed as a user does: each page once it has
	// slid into place, by its button at 512,644 (the sponsor page's CONTINUE, the hints page's CONTINUE PLAYING);
	// true once it has opened (a page it has no picture for it skips)
	public bool PassUpsell()
	{
		string screen = EngineHost.Screen();
		if (screen.Contains("\"CONTINUE PLAYING\" 412,574,") || screen.Contains("\"CONTINUE PLAYING\" 412,624,"))
		{
			Upsell.Add(screen);
			EngineHost.Click(512, 644);
		}
		return !(bool)typeof(cnMainGame).Assembly.GetType("cnUpsell").GetField("bDisplayUpsell").GetValue(null);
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
		LoginScreen();
		TypeLogIn(id, "secret");
		Until(() => EngineHost.Screen().Contains("Connect"), 900, "the server selection");
	}

	// on the login screen: the name and the password typed in their fields, Log In
	public void TypeLogIn(string id, string password)
	{
		Click(560, 336); EngineHost.Type(id); Frame();
		Click(560, 376); EngineHost.Type(password); Frame();
		Click(512, 449);
	}

	// the scene built as the program starts it, until the login screen takes a name and password
	public void LoginScreen()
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
	}

	// a game static its class keeps private, put back as the program starts with it
	static void Static(Type type, string name, object value)
	{
		type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	// another player on this server: the player program in a process of its own, with a copy of the data
	// folder that points at this server, running player/enter.txt (it logs in and enters the world with the
	// account's character) as account `id` up to the script's last click, then `lines`. One at a time: the
	// one before is waited for. What it prints is kept (OtherSaw); it ends with the fixture.
	public void OtherPlayer(string id, params string[] lines)
	{
		if (other != null && !other.WaitForExit(60000)) other.Kill();
		string dir = Path.Combine(Path.GetTempPath(), "other-player-" + Port);
		if (!Directory.Exists(dir))
		{
			foreach (string d in Directory.GetDirectories(EngineHost.DataPath, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(d.Replace(EngineHost.DataPath, dir));
			foreach (string f in Directory.GetFiles(EngineHost.DataPath, "*", SearchOption.AllDirectories))
				File.Copy(f, f.Replace(EngineHost.DataPath, dir));
			File.WriteAllText(Path.Combine(dir, "WWW", "loginInfo.txt"), "127.0.0.1:" + Port);
		}
		List<string> all = new List<string>(File.ReadAllLines(Path.Combine(EngineHost.DataPath, "..", "..", "player", "enter.txt")));
		int last = all.FindLastIndex(l => l.StartsWith("click"));
		all.RemoveRange(last + 1, all.Count - last - 1);
		all = all.ConvertAll(l => l.StartsWith("type ann") ? "type " + id : l);
		all.AddRange(lines);
		File.WriteAllLines(Path.Combine(dir, "script.txt"), all);
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "player.dll") + "\" \""
			+ Path.Combine(dir, "script.txt") + "\" \"" + dir + "\"");
		start.RedirectStandardOutput = start.RedirectStandardError = true;
		start.UseShellExecute = false;
		int from;
		lock (otherLog) from = otherLog.Count;
		other = Process.Start(start);
		DataReceivedEventHandler keep = (o, e) => { if (e.Data != null) lock (otherLog) otherLog.Add(e.Data); };
		other.OutputDataReceived += keep;
		other.ErrorDataReceived += keep;
		other.BeginOutputReadLine();
		other.BeginErrorReadLine();
		// (it answers what comes once it is past the upsell, as a player in the world does)
		Until(() => { lock (otherLog) return otherLog.FindIndex(from, l => l.Contains("Exiting the upsell pages")) >= 0; }, 6000, "the other player past the upsell");
	}

	Process other;
	readonly List<string> otherLog = new List<string>();

	// what the other player printed so far (its screens: Kind "text" x,y,w,h)
	public bool OtherSaw(string text)
	{
		lock (otherLog) return otherLog.Exists(l => l.Contains(text));
	}

	public void Dispose()
	{
		csSocketManager.Disconnect();
		if (other != null && !other.HasExited) { other.Kill(); other.WaitForExit(); }
		try { Directory.Delete(Path.Combine(Path.GetTempPath(), "other-player-" + Port), true); } catch (IOException) { }
		try { server.Kill(); server.WaitForExit(); } catch (InvalidOperationException) { }
		Environment.SetEnvironmentVariable("http_proxy", null);
		EngineHost.Reset();
		localized.bIsFontLoad = false;
		cnSystemMessageManager.SetSysPopUp(false);	// a message box the game left open went with its objects
	}

	// the own avatar (tagged Player)
	public GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	// one frame
	public void Frame()
	{
		EngineHost.Frame();
	}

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
		string others;
		lock (otherLog) others = string.Join("\n", otherLog.GetRange(Math.Max(0, otherLog.Count - 60), Math.Min(60, otherLog.Count)));
		Assert.True(condition(), "the game never reached " + what + "\n" + EngineHost.Screen() + string.Join("\n", ServerLog) + "\nthe other player:\n" + others);
	}

	public void Click(float x, float y)
	{
		EngineHost.Click(x, y);
		Frame();
	}

	// a click in the middle of a control of the last frame (a line of EngineHost.Screen: Kind "text" x,y,w,h)
	public void ClickMiddle(string control)
	{
		Vector2 middle = RectOf(control).center;
		Click(middle.x, middle.y);
	}

	// the rect of a screen line's control (`Kind "text" x,y,w,h`)
	public static Rect RectOf(string control)
	{
		string[] r = control.Substring(control.LastIndexOf(' ') + 1).Split(',');
		return new Rect(float.Parse(r[0]), float.Parse(r[1]), float.Parse(r[2]), float.Parse(r[3]));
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

	// a key held down (in each frame) till the condition holds
	public void HoldUntil(KeyCode key, Func<bool> done, int max, string what)
	{
		Until(() => { if (done()) return true; EngineHost.Key(key); return false; }, max, what);
	}

	// the NPC of that name the world shows (null till the server has shown it)
	public static Transform Npc(string name)
	{
		foreach (NpcMoveController n in UnityEngine.Object.FindObjectsOfType(typeof(NpcMoveController)))
			if (n.pStringTable != null && n.pStringTable.m_strName == name) return n.transform;
		return null;
	}

	// up to what stands there (once the world shows it), as a player walks: sideways (A, D) till it is straight
	// ahead, then forward or back (W, S) till it stands `ahead` m before the character (each in at most max frames)
	public void StepUpTo(Func<Transform> shown, float ahead, int max = 300)
	{
		Until(() => shown() != null, 300, "the one to step up to");
		Transform me = Player.transform, there = shown();
		Until(() =>
		{
			float side = Vector3.Dot(there.position - me.position, me.right);
			if (Mathf.Abs(side) < 0.15f) return true;
			EngineHost.Key(side > 0 ? KeyCode.D : KeyCode.A);
			return false;
		}, max, "straight before " + there.name);
		Until(() =>
		{
			float off = Vector3.Dot(there.position - me.position, me.forward) - ahead;
			if (Mathf.Abs(off) < 0.15f) return true;
			EngineHost.Key(off > 0 ? KeyCode.W : KeyCode.S);
			return false;
		}, max, ahead + " m before " + there.name);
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
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\" " + port + " " + WebPort);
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
