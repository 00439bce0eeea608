using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// The game frame and the account modes: the login request, the character list the login reply
// leads to, and GameFrame's change of mode, each through the scene's own objects.
public class ModesTests : IDisposable
{
	public ModesTests() { EngineHost.Reset(); }
	public void Dispose() { csSocketManager.Disconnect(); EngineHost.Reset(); }

	static GameObject Make(string name, params string[] components)
	{
		GameObject go = new GameObject(name);
		foreach (string c in components)
			go.AddComponent(c);
		return go;
	}

	// The scene as it loads: GameFrame (with SoundUtil) and its modes, the managers, then the
	// GlobalManager, which registers them and opens the login mode at the end of its Awake.
	// modes makes the other mode objects and sets GameFrame's fields for them.
	static void Scene(Action<GameFrame> modes)
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Client", "Data")))
			dir = Path.GetDirectoryName(dir);
		EngineHost.DataPath = Path.Combine(dir, "Client", "Data");

		EngineHost.LoadScene(delegate
		{
			GameObject frameObject = Make(GameFrame.OwnName, "GameFrame", "SoundUtil");
			GameFrame frame = (GameFrame)frameObject.GetComponent(typeof(GameFrame));
			frame.LoginMode = Make("LoginMode", "CnLoginMode", "CnGuiLogin");
			frame.MainGame = Make("MainGame", "cnMainGame", "cnDisplayMapName");
			((cnMainGame)frame.MainGame.GetComponent(typeof(cnMainGame))).HUD = Make("HUD");
			Make("AssetPreloader", "AssetPreloader");
			if (modes != null)
				modes(frame);

			// the managers, then the GlobalManager that registers them (it wakes last)
			GameObject[] m = new GameObject[21];
			m[0] = Make("AssetLoader", "AssetLoader");
			AssetLoader loader = (AssetLoader)m[0].GetComponent(typeof(AssetLoader));
			loader.pMenuSkin = ScriptableObject.CreateInstance<GUISkin>();
			loader.LoadTexture = loader.BackTexture = new Texture2D(1, 1);
			m[1] = Make("GUIManager", "GUIManager");
			((GUIManager)m[1].GetComponent(typeof(GUIManager))).GUIComponents = new GameObject[0];
			m[2] = Make("JalvelorLoader", "JalvelorLoader");
			m[3] = Make(TableContainer.OwnName, "TableContainer");
			m[4] = Make(cnNetworkManager.OwnName, "cnNetworkManager", "cnVirtualServer");
			m[5] = Make(WorldDataContainer.OwnName, "WorldDataContainer");
			m[6] = Make("MusicManager", "MusicController");
			((MusicController)m[6].GetComponent(typeof(MusicController))).musicDataStorage = ScriptableObject.CreateInstance<MusicDataStorage>();
			m[7] = Make("SwordTrailManager", "SwordTrailManager");
			m[8] = Make(NpcContainer.OwnName, "NpcContainer");
			m[9] = Make(UserContainer.OwnName, "UserContainer");
			((UserContainer)m[9].GetComponent(typeof(UserContainer))).userSlot = Make("UserSlot", "UserSlot");
			m[10] = Make(cnBusContainer.OwnName, "cnBusContainer");
			m[11] = Make(cnShinyContainer.OwnName, "cnShinyContainer");
			m[12] = Make(BulletContainer.OwnName, "BulletContainer");
			m[13] = Make(cnSystemMessageManager.OwnName, "cnSystemMessageManager");
			m[14] = Make(cnGroupManager.OwnName, "cnGroupManager");
			m[15] = Make(cnBuddySystemManager.OwnName, "cnBuddySystemManager");
			m[16] = Make(InventoryManagerScript.OwnName, "InventoryManagerScript");
			m[17] = Make(cnMissionManager.OwnName, "cnMissionManager");
			m[18] = Make(SkinFont.OwnName, "SkinFont");
			m[19] = Make(cnEmailSystemManager.OwnName, "cnEmailSystemManager");

			GameObject go = Make("GlobalManager", "GlobalManager", "SlangChecker");
			go.tag = "GlobalManager";
			GlobalManager gm = (GlobalManager)go.GetComponent(typeof(GlobalManager));
			gm.AssetLoaderManager = m[0]; gm.GUIManager = m[1]; gm.JalvelorLoaderManager = m[2];
			gm.TableManager = m[3]; gm.NetworkManager = m[4]; gm.WorldDataManager = m[5];
			gm.MusicManager = m[6]; gm.SwordTrailManager = m[7]; gm.NpcManager = m[8];
			gm.UserManager = m[9]; gm.BusManager = m[10]; gm.ShinyManager = m[11];
			gm.BulletManager = m[12]; gm.SystemMessageManager = m[13]; gm.GroupManager = m[14];
			gm.BuddyManager = m[15]; gm.InvManager = m[16]; gm.MissionManager = m[17];
			gm.FontLocalManager = m[18]; gm.EmailManager = m[19]; gm.MainFrame = frameObject;
		});
	}

	static int CurrentMode()
	{
		cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
		cnEvent.SendEvent(ev);
		return (int)ev[0];
	}

	// a packet as the network manager hands it to GameFrame
	static void Receive(uint type, object packet)
	{
		csSocketData data = new csSocketData();
		data.InitPacket(Marshal.SizeOf(packet.GetType()), type);
		data.SetStruct(packet, 0);
		cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.RECEIVE_PACKET);
		ev[0] = data;
		cnEvent.SendEvent(ev);
	}

	static byte[] ReadExactly(NetworkStream s, int n)
	{
		byte[] b = new byte[n];
		for (int got = 0; got < n; )
		{
			int r = s.Read(b, got, n - got);
			if (r <= 0) throw new EndOfStreamException();
			got += r;
		}
		return b;
	}

	// The login window's button hands CnLoginMode the id and password; it connects to the login
	// server of the settings and sends them in one login request, encrypted with the default key.
	[Fact]
	public void LoginSendsTheIdAndPasswordInALoginRequest()
	{
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		try
		{
			Scene(null);
			CnLoginMode.strLoginServerAddress = "127.0.0.1";
			CnLoginMode.nLoginServerPort = ((IPEndPoint)server.LocalEndpoint).Port;
			CnLoginMode login = (CnLoginMode)GameObject.Find("LoginMode").GetComponent(typeof(CnLoginMode));

			cnEvent ev = new cnEvent();
			ev.ElementFuncNumber = (int)CnLoginMode.FuncType.Login;
			ev[0] = "alice";
			ev[1] = "secret";
			ev[2] = 1;
			ev[3] = 0;
			login.ReceiveEvent(ev);

			using (TcpClient peer = server.AcceptTcpClient())
			{
				NetworkStream s = peer.GetStream();
				int size = BitConverter.ToInt32(ReadExactly(s, 4), 0);
				csSocketData packet = new csSocketData();
				ReadExactly(s, size).CopyTo(packet.m_PacketData, 0);
				packet.m_iPacketSize = (uint)size;
				csSocketManager.Decrypt_Data(packet.m_PacketData, size);

				Assert.Equal(csDefines.P_CL2LS_REQ_LOGIN, packet.GetPacketType());
				sP_CL2LS_REQ_LOGIN request = packet.GetStructT<sP_CL2LS_REQ_LOGIN>(0);
				Assert.Equal("alice", request.szID);
				Assert.Equal("secret", request.szPassword);
				Assert.Equal(login.iLoginVerC, request.iClientVerC);
			}
		}
		finally
		{
			server.Stop();
		}
	}

	// The login reply opens the server selection with it; the chosen server opens character
	// selection, which keeps the reply's count and last slot and fills its list from the login
	// server's character packets.
	[Fact]
	public void TheLoginReplyLeadsToTheCharacterList()
	{
		GameObject serverSelection = null, charSelection = null;
		Scene(delegate(GameFrame frame)
		{
			frame.ServerSelection = serverSelection = Make("ServerSelection", "CnServerSelectionMode", "CnGuiServerSelection");
			frame.CharacterSelection = charSelection = Make(CnCharSelectionMode.OwnName, "CnCharSelectionMode", "CnGuiCharSelection");
		});
		for (int i = 0; i < 30; i++)	// the login screen's assets and tables load
			EngineHost.Frame();

		sP_LS2CL_REP_LOGIN_SUCC reply = new sP_LS2CL_REP_LOGIN_SUCC();
		reply.szID = "alice";
		reply.iCharCount = 2;
		reply.iSlotNum = 2;
		Receive(csDefines.P_LS2CL_REP_LOGIN_SUCC, reply);
		Assert.Equal((int)eGameMode.ServerSelection, CurrentMode());

		CnServerSelectionMode servers = (CnServerSelectionMode)serverSelection.GetComponent(typeof(CnServerSelectionMode));
		servers.Login();
		Assert.Equal((int)eGameMode.CharacterSelection, CurrentMode());

		for (int slot = 1; slot <= 2; slot++)
		{
			sP_LS2CL_REP_CHAR_INFO info = new sP_LS2CL_REP_CHAR_INFO();
			info.iSlot = (sbyte)slot;
			info.iLevel = (short)(10 * slot);
			info.aEquip = new sItemBase[12];
			Receive(csDefines.P_LS2CL_REP_CHAR_INFO, info);
		}
		for (int i = 0; i < 90; i++)
			EngineHost.Frame();

		CnCharSelectionMode selection = (CnCharSelectionMode)charSelection.GetComponent(typeof(CnCharSelectionMode));
		Assert.Equal(2, selection.iMaxCharacter);
		Assert.Equal(2, selection.iLastPlayedSlotNum);
		Assert.Equal(2, selection.iCharsInArrCharacterInfo);
		Assert.Equal(10, selection.arrCharacterInfo[0].iLevel);
		Assert.Equal(20, selection.arrCharacterInfo[1].iLevel);
		Assert.True(selection.arrCharacterInfo[2].bEmpty);
	}

	// A screen opened over the main game links back to it; CHANGE_GAMEMODE, through GameFrame's
	// event table, makes the main game the current mode again.
	[Fact]
	public void ChangeGameModeReturnsToTheLinkedMode()
	{
		Scene(delegate(GameFrame frame)
		{
			Make("Main Camera", "Camera", "cnPlayerCamera").tag = "MainCamera";
			frame.Rule = Make("RuleMode", "cnRule");
		});
		GameObject avatar = Make("avatar", "Status", "PrintName", "cnAvatarThirdPersonMove", "cnAvatarAnimation", "cnOwnAvatarStatus");
		((Status)avatar.GetComponent(typeof(Status))).iCurHP = 100;	// alive: at 0 the change opens the revival screen
		cnEvent.SendEvent(new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_AVATAR), avatar.transform);
		Camera.main.SendMessage("SetAvatar", avatar.transform);

		cnEvent.SendEvent(new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE), (int)eGameMode.MainGame);
		cnEvent.SendEvent(new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE), (int)eGameMode.Rule);
		Assert.Equal((int)eGameMode.Rule, CurrentMode());

		cnEvent change = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(change);

		Assert.Equal(1, change.iReturn);
		Assert.Equal((int)eGameMode.MainGame, CurrentMode());
	}
}
