using System;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The server stand-in (stubs/Server), started in its own process (InWorld.Start), answers the client's own login
// code: CnLoginMode sends the login through cnNetworkManager and csSocketManager and reads the reply,
// and the character list comes back over the session it keyed.
public class ServerTests : IDisposable
{
	readonly InWorld server = InWorld.Start();	// its own process on a free port: its csSocketManager keys are not the client's
	readonly CnLoginMode login;

	public ServerTests()
	{
		// the scene as the player builds it; once the login mode has read the login settings file and
		// the tables are in, the address is pointed at this test's server
		CnLoginMode.strLoginServerAddress = "";
		localized.bIsFontLoad = false;	// as when the program starts: the login screen loads the fonts and the tables
		Scene.Build();
		for (int i = 0; i < 600 && (CnLoginMode.strLoginServerAddress != "127.0.0.1" || TableContainer.GetTable((int)TableContainer.TableObject.FilterTable) == null); i++)
			EngineHost.Frame();
		Assert.Equal("127.0.0.1", CnLoginMode.strLoginServerAddress);
		CnLoginMode.nLoginServerPort = server.Port;
		login = (CnLoginMode)UnityEngine.Object.FindObjectOfType(typeof(CnLoginMode));
	}

	public void Dispose()
	{
		server.Dispose();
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
