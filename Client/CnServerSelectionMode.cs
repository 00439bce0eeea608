/*
 * Runs the server-selection screen. Events from the main frame are dispatched by their
 * ElementFuncNumber into a handler table that Awake fills, so Awake must run before any
 * ReceiveEvent. InitServerSelectionMode stores the login reply and the auto-login and warp flags,
 * then asks for the shard list. Update repeats that request every 60 seconds, and ReceivePacket
 * writes each reply's shard statuses into the GUI component's server list. Login and Quit are
 * called from outside: Login hands the stored login data to character selection, and Quit
 * disconnects and returns to the login mode.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class CnServerSelectionMode : MonoBehaviour
{
	/// <summary>
	/// GUI component on the same GameObject, fetched in Awake; its server list and selected shard
	/// and server indices are read and written here.
	/// </summary>
	private CnGuiServerSelection	guiSSelection;
	/// <summary>
	/// Overwritten by InitServerSelectionMode; Login branches on its iCharCount and forwards it
	/// whole.
	/// </summary>
	private sP_LS2CL_REP_LOGIN_SUCC login		= new sP_LS2CL_REP_LOGIN_SUCC();
	/// <summary>
	/// One slot per FuncType value before Max, filled in Awake and indexed by ReceiveEvent.
	/// </summary>
	private ManagerFunc[]			arrayCallFunc	= new ManagerFunc[(int)(FuncType.Max)];

	private string					strID		= "";
	/// <summary>
	/// Both flags are read from slots 4 and 5 of the init event and passed on by Login.
	/// </summary>
	private bool					bAutoLogin	= false;
	private bool					bWarpShard	= false;
	private bool					bPlay		= false;
	
	/// <summary>
	/// Seconds since the last shard-list request; both request sites reset it, so the periodic
	/// refresh counts from the latest send.
	/// </summary>
	private float fTimer;
	
	/// <summary>
	/// Each value is an index into arrayCallFunc that senders place in ElementFuncNumber; Max only
	/// sizes the array and has no handler.
	/// </summary>
	public enum FuncType
	{
		ReceivePacket,
		InitServerSelectionMode,
		GetSelectedServer,
		SetSelectedServer,
		Max,
	}
	
	public delegate void	ManagerFunc(cnEvent myevent);

	private void Awake()
	{
		fTimer = 0;
		arrayCallFunc[(int)( FuncType.ReceivePacket	)]					= ReceivePacket;
		arrayCallFunc[(int)( FuncType.InitServerSelectionMode	)]			= InitServerSelectionMode;
		arrayCallFunc[(int)( FuncType.GetSelectedServer	)]				= ReceiveGetSelectedServer;
		arrayCallFunc[(int)( FuncType.SetSelectedServer	)]				= ReceiveSetSelectedServer;

		guiSSelection					= GetComponent(typeof(CnGuiServerSelection)) as CnGuiServerSelection;
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		// ElementFuncNumber must be 0 to 3, the slots filled in Awake.
		arrayCallFunc [ myevent.ElementFuncNumber ] ( myevent );
	}

	void Update()
	{
		fTimer += Time.deltaTime;

		// At 60 frames per second this sends one request about every 3600 frames.
		if(fTimer > 60f)
		{
			cnEvent.SendPacket( Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_LIST_INFO)), (int)csDefines.P_CL2LS_REQ_SHARD_LIST_INFO, new sP_CL2LS_REQ_SHARD_LIST_INFO() );
			fTimer = 0;
		}
	}

	void InitServerSelectionMode(cnEvent myEvent)
	{
		// 로그인 패킷
		login												= (sP_LS2CL_REP_LOGIN_SUCC )( myEvent[0] );
		// Chat is allowed only when the flag is exactly 1.
		CnGuiChat.bChatAllowed								= ( login.iChatEnabled == 1 );

		// Written to the caller's event object before the local variable is replaced below, so the
		// sender can read it after SendEvent returns.
		myEvent.iReturn										= 1;
		bAutoLogin											= (bool)( myEvent[4] );
		bWarpShard											= (bool)( myEvent[5] );

		// Must come after slots 4 and 5 are read, because Clear empties the caller's event.
		myEvent.Clear();
		myEvent												= new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE );

		cnEvent.SendPacket( Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_LIST_INFO)), (int)csDefines.P_CL2LS_REQ_SHARD_LIST_INFO, new sP_CL2LS_REQ_SHARD_LIST_INFO() );

		Logger.Log("sP_CL2LS_REQ_SHARD_LIST_INFO");

		// Restarts the countdown so Update's next request comes 60 seconds after this one.
		fTimer = 0;
	}

	public void ReceivePacket(cnEvent myEvent)
	{ 
		// A payload that is not socket data becomes null through 'as' and is ignored.
		csSocketData moSockData	= myEvent[0] as csSocketData;
		if(moSockData != null)
		{
			uint uPacketType	= moSockData.GetPacketType();
			
			// Only the shard-list success reply is handled; any other packet type is dropped.
			switch(uPacketType)
			{
			case (int)csDefines.P_LS2CL_REP_SHARD_LIST_INFO_SUCC:
				{
					sP_LS2CL_REP_SHARD_LIST_INFO_SUCC packet = moSockData.GetStructT<sP_LS2CL_REP_SHARD_LIST_INFO_SUCC>(0);

					Logger.Log("sP_LS2CL_REP_SHARD_LIST_INFO_SUCC");

					// Shard slots 1 to 25 are copied and index 0 is skipped. Every status goes to
					// entry 1 of arrServerList, so aShardConnectFlag and iShardStatus both need at
					// least 26 elements. The server's own status is the highest of its channels'
					// (0 closed when none is open); the entry is a struct, so it is stored back.
					CnGuiServerSelection.stServerInfo server = (CnGuiServerSelection.stServerInfo)guiSSelection.arrServerList[1];
					server.iStatus = 0;
					for(int i = 1; i < 26; i++)
					{
						Logger.Log(packet.aShardConnectFlag[i]);
						server.iShardStatus[i] = (int)packet.aShardConnectFlag[i];
						// Example: channel flags 0, 2, 1 give a server status of 2.
						server.iStatus = Mathf.Max(server.iStatus, server.iShardStatus[i]);
					}
					guiSSelection.arrServerList[1] = server;
				}
				break;
			}
		}
	}
	
	public void Login()
	{
		// With characters, the character-selection mode is created first and InitMode receives the
		// login data in slots 0 to 5. Without characters, SEND_TO_MODE carries the mode in slot 0
		// with the data shifted by one and the auto-login flag negated. That branch then applies
		// the sound options, creates the mode and sends InitMode2. Both branches end with the
		// server-select packet.
		if(login.iCharCount > 0)
		{
			cnEvent cManagerEvent	= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			cManagerEvent[0]		= (int) eGameMode.CharacterSelection;
			cnEvent.SendEvent		(cManagerEvent);

			cManagerEvent			= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCharSelectionMode.FuncType.InitMode);
			cManagerEvent[0]		= login;
			cManagerEvent[1]		= login.szID;
			cManagerEvent[2]		= guiSSelection.iShardSelected;
			cManagerEvent[3]		= 0;
			cManagerEvent[4]		= bAutoLogin;
			cManagerEvent[5]		= bWarpShard;
			cnEvent.SendEvent		(cManagerEvent);
			
			sP_CL2LS_REQ_SERVER_SELECT ccps = new sP_CL2LS_REQ_SERVER_SELECT();
			// The cast keeps only the low byte, so the index must lie in -128 to 127; for example,
			// 130 would be sent as -126.
			ccps.ServerNum = (sbyte)guiSSelection.iServerSelected;
			cnEvent.SendPacket( Marshal.SizeOf(typeof(sP_CL2LS_REQ_SERVER_SELECT)), (int)csDefines.P_CL2LS_REQ_SERVER_SELECT, ccps );
		}
		else
		{
			cnEvent cManagerEvent	= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnCharSelectionMode.FuncType.InitMode);
			cManagerEvent[0]		= (int) eGameMode.CharacterSelection;
			cManagerEvent[1]		= login;
			cManagerEvent[2]		= login.szID;
			cManagerEvent[3]		= guiSSelection.iShardSelected;
			cManagerEvent[4]		= 0;
			cManagerEvent[5]		= !bAutoLogin;
			cManagerEvent[6]		= false;
			cnEvent.SendEvent		(cManagerEvent);
			
			cnOption.soundOption.Apply();
			
			cManagerEvent			= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			cManagerEvent[0]		= (int)eGameMode.CharacterSelection;
			cnEvent.SendEvent		(cManagerEvent);
			
			cManagerEvent			= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnCharSelectionMode.FuncType.InitMode2);
			cnEvent.SendEvent		( cManagerEvent );

			sP_CL2LS_REQ_SERVER_SELECT ccps = new sP_CL2LS_REQ_SERVER_SELECT();
			ccps.ServerNum = (sbyte)guiSSelection.iServerSelected;
			cnEvent.SendPacket( Marshal.SizeOf(typeof(sP_CL2LS_REQ_SERVER_SELECT)), (int)csDefines.P_CL2LS_REQ_SERVER_SELECT, ccps );
		}
	}
	
	/// <summary>
	/// MyAccount and Homepage open the same address.
	/// </summary>
	public void MyAccount()
	{
		Application.OpenURL("http://www.game-portal.example");
	}
	
	public void Homepage()
	{
		Application.OpenURL("http://www.game-portal.example");
	}
	
	public void Quit()
	{
		cnEvent ecm		= new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
		cnEvent.SendEvent(ecm);
		
		// The code goes on only when the disconnect handler has left iReturn at 0 by the time
		// SendEvent returns.
		if(ecm.iReturn == 0)
		{
			ecm			= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
			ecm[0]		= (int)eGameMode.Login;
			cnEvent.SendEvent(ecm);
			
			ecm			= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnLoginMode.FuncType.InitLoginMode);
			cnEvent.SendEvent(ecm);
			
			// 웹플레이어는 어차피 닫을수 없으니 게임도 종료시키지 않는다
			// 에디트에서는 웹으로 빠지면 안됨
			if(!Application.isEditor)
			{
				cnSystemMessageManager.SetFocusOUt(true);

				ecm			= new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnLoginMode.FuncType.Quit);
				cnEvent.SendEvent(ecm);
				
				WorldDataContainer.SkipUpdate (true);
				GameFrame.bSaveResolution		= false;

				// Calls the JavaScript function HomePage in the page hosting the web player.
				Application.ExternalCall("HomePage", this.gameObject);
			}
		}
	}

	void ReceiveGetSelectedServer(cnEvent myevent)
	{
		// Answers through the event itself: the caller reads slot 0 after sending.
		myevent[0] = guiSSelection.iShardSelected;
	}

	void ReceiveSetSelectedServer(cnEvent myevent)
	{
		// Slot 0 must hold a boxed int, or the unboxing cast throws.
		guiSSelection.iShardSelected = (int)myevent[0];
	}
		
}
