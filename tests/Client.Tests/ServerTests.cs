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
		int port = FreePort();
		server = StartServer(port);
		CnLoginMode.strLoginServerAddress = "127.0.0.1";
		CnLoginMode.nLoginServerPort = port;
		login = Scene();
	}

	public void Dispose()
	{
		csSocketManager.Disconnect();
		server.Kill();
		server.WaitForExit();
		EngineHost.Reset();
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

	// the scene's GlobalManager with the managers it registers (as in FrameworkTests), and the login
	// mode's object
	static CnLoginMode Scene()
	{
		GameObject go = new GameObject("GlobalManager");
		go.active = false;
		go.tag = "GlobalManager";
		go.AddComponent("SlangChecker");
		GlobalManager gm = (GlobalManager)go.AddComponent(typeof(GlobalManager));
		gm.AssetLoaderManager = Manager("AssetLoader", "AssetLoader");
		gm.GUIManager = Manager("GUIManager", "GUIManager");
		gm.JalvelorLoaderManager = Manager("JalvelorLoader", "JalvelorLoader");
		gm.TableManager = Manager(TableContainer.OwnName, "TableContainer");
		gm.NetworkManager = Manager(cnNetworkManager.OwnName, "cnNetworkManager");
		gm.WorldDataManager = Manager(WorldDataContainer.OwnName, "WorldDataContainer");
		gm.MusicManager = Manager("MusicManager", "MusicController");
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
		gm.EmailManager = Manager(cnEmailSystemManager.OwnName, "cnEmailSystemManager");
		go.active = true;
		GameObject mode = new GameObject("LoginMode");
		mode.AddComponent(typeof(CnGuiLogin));
		return (CnLoginMode)mode.AddComponent(typeof(CnLoginMode));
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
