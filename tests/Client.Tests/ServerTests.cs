using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The server stand-in (stubs/Server), started in its own process, answers the client's own login
// code: CnLoginMode sends the login through cnNetworkManager and csSocketManager and reads the reply,
// and the character list comes back over the session it keyed.
public class ServerTests : IDisposable
{
	readonly Process server;
	readonly CnLoginMode login;

	public ServerTests()
	{
		EngineHost.Reset();
		localized.bIsFontLoad = false;	// a new start: the login mode loads the fonts and tables again
		int port = FreePort();
		server = StartServer(port);
		login = Scene();
		// after the login mode's start, which reads the login settings file
		CnLoginMode.strLoginServerAddress = "127.0.0.1";
		CnLoginMode.nLoginServerPort = port;
	}

	public void Dispose()
	{
		csSocketManager.Disconnect();
		server.Kill();
		server.WaitForExit();
		EngineHost.Reset();
		localized.bIsFontLoad = false;
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Server.dll next to the tests (the test project references stubs/Server), run as its own process
	// so that its csSocketManager keys are not the client's
	static Process StartServer(int port)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Server.dll") + "\" " + port);
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		Process p = Process.Start(start);
		p.StandardOutput.ReadLine();	// "server: listening on 127.0.0.1:<port>"
		return p;
	}

	static GameObject Manager(string name, string component)
	{
		GameObject go = new GameObject(name);
		go.AddComponent(component);
		return go;
	}

	// the scene's GlobalManager with the managers it registers (as in FrameworkTests), and the game
	// frame's login mode
	static CnLoginMode Scene()
	{
		CnLoginMode login = null;
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Client", "Data")))
			dir = Path.GetDirectoryName(dir);
		EngineHost.DataPath = Path.Combine(dir, "Client", "Data");
		// the scene loads first and wakes after: the fields that the managers' Awake reads are set
		EngineHost.LoadScene(delegate
		{
			GameObject go = new GameObject("GlobalManager");
			go.tag = "GlobalManager";
			go.AddComponent("SlangChecker");
			GlobalManager gm = (GlobalManager)go.AddComponent(typeof(GlobalManager));
			gm.AssetLoaderManager = Manager("AssetLoader", "AssetLoader");
			AssetLoader loader = (AssetLoader)gm.AssetLoaderManager.GetComponent(typeof(AssetLoader));
			loader.pMenuSkin = ScriptableObject.CreateInstance<GUISkin>();
			loader.LoadTexture = loader.BackTexture = new Texture2D(1, 1);
			gm.GUIManager = Manager("GUIManager", "GUIManager");
			((GUIManager)gm.GUIManager.GetComponent(typeof(GUIManager))).GUIComponents = new GameObject[0];
			gm.JalvelorLoaderManager = Manager("JalvelorLoader", "JalvelorLoader");
			gm.TableManager = Manager(TableContainer.OwnName, "TableContainer");
			gm.NetworkManager = Manager(cnNetworkManager.OwnName, "cnNetworkManager");
			gm.WorldDataManager = Manager(WorldDataContainer.OwnName, "WorldDataContainer");
			gm.MusicManager = Manager("MusicManager", "MusicController");
			((MusicController)gm.MusicManager.GetComponent(typeof(MusicController))).musicDataStorage = ScriptableObject.CreateInstance<MusicDataStorage>();
			gm.SwordTrailManager = Manager("SwordTrailManager", "SwordTrailManager");
			gm.NpcManager = Manager(NpcContainer.OwnName, "NpcContainer");
			gm.UserManager = Manager(UserContainer.OwnName, "UserContainer");
			gm.BusManager = Manager(cnBusContainer.OwnName, "cnBusContainer");
			gm.ShinyManager = Manager(cnShinyContainer.OwnName, "cnShinyContainer");
			gm.BulletManager = Manager(BulletContainer.OwnName, "BulletContainer");
			gm.SystemMessageManager = Manager(cnSystemMessageManager.OwnName, "cnSystemMessageManager");
			gm.GroupManager = Manager(cnGroupManager.OwnName, "cnGroupManager");
			gm.BuddyManager = Manager(cnBuddySystemManager.OwnName, "cnBuddySystemManager");
			gm.InvManager = Manager(InventoryManagerScript.OwnName, "InventoryManagerScript");
			gm.MissionManager = Manager(cnMissionManager.OwnName, "cnMissionManager");
			gm.FontLocalManager = Manager(SkinFont.OwnName, "SkinFont");
			gm.MainFrame = Manager(GameFrame.OwnName, "GameFrame");
			gm.MainFrame.AddComponent("SoundUtil");
			Manager("Main Camera", "Camera").tag = "MainCamera";	// where the message boxes' sounds play
			// the login mode, the server selection it opens after the login reply, and the main game
			GameFrame frame = (GameFrame)gm.MainFrame.GetComponent(typeof(GameFrame));
			frame.LoginMode = Manager("LoginMode", "CnGuiLogin");
			login = (CnLoginMode)frame.LoginMode.AddComponent(typeof(CnLoginMode));
			frame.ServerSelection = Manager("ServerSelection", "CnGuiServerSelection");
			frame.ServerSelection.AddComponent("CnServerSelectionMode");
			frame.MainGame = Manager("MainGame", "cnMainGame");
			frame.MainGame.AddComponent("cnDisplayMapName");
			((cnMainGame)frame.MainGame.GetComponent(typeof(cnMainGame))).HUD = new GameObject("HUD");
			gm.EmailManager = Manager(cnEmailSystemManager.OwnName, "cnEmailSystemManager");
		});
		for (int i = 0; i < 30; i++)	// the login screen's assets and tables load
			EngineHost.Frame();
		return login;
	}

	static cnEvent Ev(int func)
	{
		return new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, func);
	}

	// CnLoginMode's own login: it opens the connection and sends the request
	void LogIn(string id, string password)
	{
		cnEvent ev = Ev((int)CnLoginMode.FuncType.Login);
		ev[0] = id;
		ev[1] = password;
		ev[2] = 1;
		ev[3] = 0;
		login.ReceiveEvent(ev);
	}

	// the next packet of that type off the connection, decrypted by csSocketManager; the login
	// replies go on to CnLoginMode's handler, which keys the session
	csSocketData Receive(uint type)
	{
		for (int wait = 0; wait < 500; wait++)
		{
			csSocketManager.Update();
			csSocketData p;
			while ((p = csSocketManager.GetPacket()) != null)
			{
				csSocketManager.Decrypt_Data(p.m_PacketData, (int)p.m_iPacketSize);
				if (p.GetPacketType() == csDefines.P_LS2CL_REP_LOGIN_SUCC || p.GetPacketType() == csDefines.P_LS2CL_REP_LOGIN_FAIL)
				{
					cnEvent ev = Ev((int)CnLoginMode.FuncType.ReceivePacket);
					ev[0] = p;
					login.ReceiveEvent(ev);
				}
				if (p.GetPacketType() == type)
					return p;
			}
			Thread.Sleep(10);
		}
		return null;
	}

	[Fact]
	public void LoggingInThroughTheLoginModeGetsTheCharacterList()
	{
		LogIn("tester", "secret");
		Assert.NotNull(Receive(csDefines.P_LS2CL_REP_LOGIN_SUCC));
		Assert.Equal("tester", login.SzID);

		// a character for the account, then the list, over the session CnLoginMode keyed
		sP_CL2LS_REQ_SAVE_CHAR_NAME name = new sP_CL2LS_REQ_SAVE_CHAR_NAME();
		name.iSlotNum = 1;
		name.iGender = 1;
		name.szFirstName = "Ann";
		name.szLastName = "Tester";
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_NAME)), (int)csDefines.P_CL2LS_REQ_SAVE_CHAR_NAME, name);
		Assert.NotNull(Receive(csDefines.P_LS2CL_REP_SAVE_CHAR_NAME_SUCC));
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_SERVER_SELECT)), (int)csDefines.P_CL2LS_REQ_SERVER_SELECT, new sP_CL2LS_REQ_SERVER_SELECT());
		csSocketData info = Receive(csDefines.P_LS2CL_REP_CHAR_INFO);
		Assert.NotNull(info);
		sP_LS2CL_REP_CHAR_INFO character = info.GetStructT<sP_LS2CL_REP_CHAR_INFO>(0);
		Assert.Equal(1, character.iSlot);
		Assert.Equal("Tester", character.sPC_Style.szLastName);
	}

	[Fact]
	public void AWrongPasswordIsRefused()
	{
		LogIn("tester", "secret");
		Assert.NotNull(Receive(csDefines.P_LS2CL_REP_LOGIN_SUCC));
		csSocketManager.Disconnect();

		LogIn("tester", "guess");
		csSocketData fail = Receive(csDefines.P_LS2CL_REP_LOGIN_FAIL);
		Assert.NotNull(fail);
		Assert.Equal(2, fail.GetStructT<sP_LS2CL_REP_LOGIN_FAIL>(0).iErrorCode);
	}
}
