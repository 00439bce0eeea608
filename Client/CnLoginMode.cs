/*
 * Runs the login screen: it looks up the login server and rank URL, then sends login requests and
 * reacts to the server's reply. Start first fills the static login address, port and rank URL
 * through coroutines that read local files or pages relative to the web player, retrying on
 * errors. Only then does it decide between waiting for a browser auth callback and enabling manual
 * input. Other managers reach this class through ReceiveEvent, which indexes a delegate table
 * filled in Awake, and the login server's replies arrive there as well. SendLogin opens a
 * connection and sends one login packet, carrying either a name and password or two cookie values.
 * Update counts down a delay and sends a deferred web login once UI assets are ready.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;

public class CnLoginMode : MonoBehaviour
{
	/// <summary>
	/// Client version parts copied into every login packet; iLoginVerC is also stored in logVer.
	/// </summary>
	public  int iLoginVerA = 1;
	public  int iLoginVerB = 0;
	public  int iLoginVerC = 44;
    /// <summary>
    /// Set from iLoginVerC each time a login packet is built, and read by ReceivePacket to derive
    /// FEKey, so a success reply relies on an earlier SendLogin or tokenLogin in the same run.
    /// </summary>
    public static int logVer;
	private	CnGuiLogin		loginUI;
	private	CnGuiEUALA		eualaUI;
	/// <summary>
	/// Server index and port index chosen in Login (or SetSelectedServer), forwarded unchanged in
	/// the events sent after a successful login.
	/// </summary>
	private int				iServerSelected = 0;
	private	int				iServerPortSelected = 0;

	/// <summary>
	/// True for the AutoLogin and warp paths; the success events carry its negation as the
	/// manual-login flag.
	/// </summary>
	public	bool 		bAutoLogin = false;
	/// <summary>
	/// When true, SendLogin sends the two values as cookie bytes and skips its empty-name/password
	/// check.
	/// </summary>
	public  bool		bWebLogin = false;
    /// <summary>
    /// Set by SendLogin after building a packet and cleared by DoAuth; DelayWebLogin only sends a
    /// web login while it is false, so one DoAuth yields one deferred send.
    /// </summary>
    private bool bWebLoginSend = false;
	/// <summary>
	/// Seconds left before login input is re-enabled; DelayWebLogin subtracts the frame time and,
	/// once below zero, turns input back on every frame. Left at its default 0, input comes back on
	/// the first Update.
	/// </summary>
	private float fDelayTime;
	/// <summary>
	/// Marks a warp-shard login; forwarded in the success event and then cleared together with
	/// loginUI's copy.
	/// </summary>
	private bool bWarpShard = false;
    /// <summary>
    /// Cookie values set from outside through SetTEGid and SetAuthid; DoAuth proceeds only when
    /// both are non-null.
    /// </summary>
    string TEGid;
    string authid;
    string info;

	public string strRegistrationURL 	= "https://accounts.game.example/ff/regWizard.do?_flowId=registration-flow";
	public string strHelpURL 			= "http://help.game.example";
	public string strManageAccountURL 	= "https://accounts.game.example/ff/login.do";
	public string strForumsURL 			= "http://forums.game.example";
	public string strQuitURL 			= "http://game.example";

	/// <summary>
	/// Static defaults kept until SetLoginServerAddress replaces them; SendLogin and tokenLogin
	/// read these for the Connect event.
	/// </summary>
	public static string strLoginServerAddress = "10.189.49.67";
	public static int nLoginServerPort = 23000;
	/// <summary>
	/// Empty until SetRankUrl runs.
	/// </summary>
	public static string rankUrl = "";
	public static string strCashmallBaseUrl = "http://mall-dev.studio.example/";
	public static string strAudienceUrl = "https://accounts.game.example/";

	/// <summary>
	/// The three lookups are awaited one after another so the address and port are final before any
	/// login can be built from them.
	/// </summary>
	IEnumerator Start ()
	{
		// Both components must sit on this GameObject; loginUI is used by most handlers below, and
		// eualaUI by InitLoginMode.
		loginUI = (CnGuiLogin)GetComponent( typeof( CnGuiLogin ) );
		eualaUI = (CnGuiEUALA)GetComponent( typeof( CnGuiEUALA ) );

		if( eualaUI )
		{
			eualaUI.enabled = false;
		}

		// we should look this guy up before anyone tries to login..
		yield return StartCoroutine( SetLoginServerAddress() );
		// do the rankurl thing..
		yield return StartCoroutine( SetRankUrl() );
		// do mall api 
		yield return StartCoroutine( AssetLoader.DoBaseUrlLookup() );

		// Asks the asset manager to unload out-of-combat assets once the lookups are done.
		cnEvent unLoadCombatManagerEvent = new cnEvent((int)cnEvent.ManagerType.Asset, (int)AssetLoader.FuncType.UnLoadAllOutCombatAsset);
		cnEvent.SendEvent(unLoadCombatManagerEvent);

		CnGuiLogin cnGuiLogin = (CnGuiLogin)GetComponent( typeof( CnGuiLogin ) );

		// Outside the editor, typing is disabled for 3 seconds while the hosting page is asked to
		// run authDoCallback with this GameObject; DoAuth or the expiring countdown re-enables it.
		if( !Application.isEditor )
		{
			cnGuiLogin.bLogInput = false;
			fDelayTime = 3.0f;
			Application.ExternalCall( "authDoCallback", gameObject );
		}
		else
		{
			// In the editor input is available at once, since no page can supply cookies.
			cnGuiLogin.bLogInput = true;
		}
        
		// Asks GameFrame to keep the resolution.
		GameFrame.bSaveResolution = true;
	}
	// Query rankurl.txt for the rank url
	static IEnumerator SetRankUrl ()
	{
		// grab the file..
		string strLoginInfoFile;
		// Only web players fetch rankurl.txt, relative to the page; other platforms take a fixed
		// URL and stop.
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			strLoginInfoFile = "rankurl.txt";
		}
		else
		{
			rankUrl = "http://admin.studio.example/eprecord/get_highscores.php";
			yield break;
		}

		Logger.Log("Connecting to " + strLoginInfoFile);
		WWW www = new WWW( strLoginInfoFile );
		
		// At most six requests are awaited: the first plus five retries 0.5 s apart. On the sixth
		// consecutive error the coroutine ends and rankUrl keeps its earlier value.
		int retry = 0;
		yield return www;
		while( www.error != null )
		{
			retry++;
			www = new WWW(strLoginInfoFile);

			//			if we cannot connect to the URLs'server,
			//			Exit this function
			if( retry > 5 )
			{
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			yield return www;
		}

		// we better have an answer...		
		if( www.data.Length == 0 || www.error != null)
		{
			Logger.LogError( "rankurl.txt has a zero length.  Using default login server info" );
			// keep the defaults..
			yield break;
		}

		// look for crlf..
		int iCrLf = www.data.IndexOf( "\n" );
		if( iCrLf > 0 )
		{
			rankUrl  = www.data.Substring( 0, iCrLf );
		}
		else
		{
			rankUrl  = www.data;
		}
		Logger.Log("Connecting to " + rankUrl);
	}


	// Query the loginInfo file for the server ip address
	static IEnumerator SetLoginServerAddress()
	{
		// grab the file..
		string strLoginInfoFile;
		if( Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			strLoginInfoFile = "loginInfo.php";
		}
		else
		{ 
			strLoginInfoFile = "file:///" + Application.dataPath + "/WWW/loginInfo.txt";
			// set the defaults in case our http connection fails
			strLoginServerAddress = "10.189.49.67";
			nLoginServerPort = 23000;
		}
		Logger.Log ("Connecting to " + strLoginInfoFile);
		WWW www = new WWW( strLoginInfoFile );
		
		int retry = 0;
		yield return www;
		// Same retry scheme as SetRankUrl: after the sixth consecutive error it gives up, and in
		// the editor switches to a second fixed address with port 23000. The logged count is
		// retry-1, so 5.
		while (www.error != null)
		{
			Logger.LogError("Error loading login info from " + strLoginInfoFile + ": " + www.error);
			retry++;
			www = new WWW(strLoginInfoFile);

			//	If we cannot connect to the webServer's loginip.txt
			//	then use defalt login server address
			if( retry > 5 )
			{
				// use defaults for 'localhost' ..
				if (Application.isEditor )
				{
					strLoginServerAddress = "10.189.141.92";
					nLoginServerPort = 23000;
				}
				Logger.LogError("Failed login " + (retry-1) + " times, falling back to default login info: " + CnLoginMode.strLoginServerAddress + ":" + CnLoginMode.nLoginServerPort);
        		yield break;
			}
			yield return new WaitForSeconds(0.5f);
			yield return www;
		}

		// we better have an answer...		
		if( www.data.Length == 0 )
		{
			Logger.LogError( strLoginInfoFile + " has a zero length.  Using default login server info" );
			// keep the defaults..
			yield break;
		}

		// separate ip from port..
		int nPos = www.data.IndexOf( ":" );
		int nPos2 = www.data.Length;
		string ip;
		int port;

		ip = www.data.Substring( 0, nPos );
		port = System.Convert.ToInt32( www.data.Substring( nPos+1, nPos2-nPos-1 ) );
		Logger.Log("Login server located at " + ip + ":" + port );
		strLoginServerAddress = ip;
		nLoginServerPort = port;
	}


	//
	// Query audience.php for the audience url
	//
	static IEnumerator SetAudienceUrl()
	{

		string strAudienceConfUrl;
		if( Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			strAudienceConfUrl = "audience.php";
		}
		else		
		{
			// return early with defaults..
			strAudienceUrl = "https://accounts-test.game.example/ff/xml/fflogin.do";
			yield break;
		}
		Logger.Log ("Trying to load: " + strAudienceConfUrl);
		WWW www = new WWW( strAudienceConfUrl );

		
		int retry = 0;
		yield return www;
		while (www.error != null)
		{
			Logger.LogError("Error loading audience url from " + strAudienceConfUrl + ": " + www.error);
			retry++;
			www = new WWW( strAudienceConfUrl );
      		
			if( retry> 5 )
			{
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			yield return www;
		}

		// we better have an answer...  if not fallback to default urls..
		if( www.data.Length == 0 || www.error != null)
		{
			Logger.LogError( strAudienceConfUrl + " is invalid. Using default url: " + CnLoginMode.strAudienceUrl );
			yield break;
		}
		// got it..
		strAudienceUrl = www.data.Trim();
		Logger.Log ("Using audience url: " + strAudienceUrl );
	}

	//
	// Query the .php for the cashmall base ap
	//
	static IEnumerator SetMallApiUrl()
	{

		string strAudienceConfUrl;
		if( Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			strAudienceConfUrl = "shop.php";
		}
		else		
		{
			// return early with defaults..
			strCashmallBaseUrl = "http://mall-dev.studio.example/";
			yield break;
		}
		Logger.Log ("Trying to load: " + strAudienceConfUrl );
		WWW www = new WWW( strAudienceConfUrl );
		
		int retry = 0;
		yield return www;
		while (www.error != null)
		{
			retry++;
			www = new WWW(strAudienceConfUrl);
			
			if( retry > 5 )
			{
				yield break;
			}
			yield return new WaitForSeconds( 0.5f );
			yield return www;
		}
		
		// we better have an answer...  if not fallback to default urls..
		if( www.data.Length == 0 || www.error != null )
		{
			Logger.LogError( strAudienceConfUrl + " is invalid. Using default url: " + CnLoginMode.strCashmallBaseUrl );
			yield break;
		}
		// got it..
		strCashmallBaseUrl = www.data.Trim();
		Logger.Log ("Using mall api @ url: " + strCashmallBaseUrl );
	}
	
	/// <summary>
	/// Each value indexes arrayCallFunc, and Max sizes that array, so a new function needs a value
	/// below Max and a matching entry in Awake.
	/// </summary>
	public enum FuncType
	{
		Login 		=	0,
		ReceivePacket 	= 	1,
		Help			=	2,
		Register		=	3,
		ManageAccount	=	4,
		Community		=	5,
		Setup			=	6,
		Quit			= 	7,
		InitLoginMode	=	8,
		AutoLogin		=	9,
		GetSelectedServer=	10,
		SetSelectedServer=	11,
		ResetIDPW		=	12,
		WarpShard		=	13,

		Max				=	14,
	}

	/// <summary>
	/// Handler signature; arguments and results travel in the event's numbered slots.
	/// </summary>
	public delegate void ManagerFunc( cnEvent myevent );
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	
	/// <summary>
	/// Fills the dispatch table before Start runs, so events can be routed as soon as the object
	/// exists.
	/// </summary>
	void Awake ()
	{
		arrayCallFunc[(int)FuncType.Login]			 	= new ManagerFunc(Login);
		arrayCallFunc[(int)FuncType.ReceivePacket]	 	= new ManagerFunc(ReceivePacket);
		arrayCallFunc[(int)FuncType.Help]			 	= new ManagerFunc(Help);
		arrayCallFunc[(int)FuncType.Register]		 	= new ManagerFunc(Register);
		arrayCallFunc[(int)FuncType.ManageAccount]	 	= new ManagerFunc(ManageAccount);
		arrayCallFunc[(int)FuncType.Community]		 	= new ManagerFunc(Community);
		arrayCallFunc[(int)FuncType.Setup]			 	= new ManagerFunc(Setup);
		arrayCallFunc[(int)FuncType.Quit]			 	= new ManagerFunc(Quit);
		arrayCallFunc[(int)FuncType.InitLoginMode]	 	= new ManagerFunc(InitLoginMode);
		arrayCallFunc[(int)FuncType.AutoLogin]		 	= new ManagerFunc(AutoLogin);
		arrayCallFunc[(int)FuncType.GetSelectedServer]	= new ManagerFunc(GetSelectedServer);
		arrayCallFunc[(int)FuncType.SetSelectedServer]	= new ManagerFunc(SetSelectedServer);
		arrayCallFunc[(int)FuncType.ResetIDPW]			 = new ManagerFunc(ResetIDPW);
		arrayCallFunc[(int)FuncType.WarpShard]			= new ManagerFunc(ReceiveWarpShard);
		
		
	}
	
	/// <summary>
	/// Answers through the event itself: the caller reads slot 0 after dispatch.
	/// </summary>
	void GetSelectedServer(cnEvent myevent)
	{
		myevent[0] = iServerSelected;
	}
	/// <summary>
	/// The value is narrowed through sbyte before it is stored.
	/// </summary>
	void SetSelectedServer(cnEvent myevent)
	{
		iServerSelected = (sbyte)myevent[0];
		Logger.Log("SetSelectedServer : " + iServerSelected);
	}
	
	/// <summary>
	/// Looks up the handler by the event's function number; a number outside 0..13 has no entry in
	/// the table.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent)
	{
		arrayCallFunc[(int)myevent.ElementFuncNumber](myevent);
	}
	
	/// <summary>
	/// Drives the countdown and the deferred web login every frame.
	/// </summary>
	void Update()
	{
		DelayWebLogin();
	}

    /// <summary>
    /// ID from the most recent success or failure reply.
    /// </summary>
    public  string SzID
    {
       get 
        {
            return szID;
        }
    }
	
	/// <summary>
	/// Manual login: slots 0–3 carry name, password, server index and port index. Clearing
	/// bWebLogin makes SendLogin send plain credentials and enforce non-empty fields.
	/// </summary>
	void Login(cnEvent myEvent)
	{
		bAutoLogin = false;
		string strName 		= (string) myEvent[0];
		string strPassword	= (string) myEvent[1];
		iServerSelected 	= (int)myEvent[2];
		iServerPortSelected = (int)myEvent[3];

		bWebLogin = false;
		SendLogin(strName,strPassword);
	}
	
	/// <summary>
	/// Logs in again with the text still in the login UI; in web mode it goes through DoAuth with
	/// the stored cookies instead.
	/// </summary>
	void AutoLogin(cnEvent myEvent)
	{
		bAutoLogin = true;
		loginUI.bWarpShard = false;
		if( !bWebLogin )
		{
			SendLogin( loginUI.textString1, loginUI.textString2 );
		}
		else
		{
			// since we're doing our same process as doauth..
			DoAuth (0);
		}
	}
	
	/// <summary>
	/// Requires a non-empty name and password unless in web mode; otherwise it only releases the
	/// login button. It sends a Connect event with the static address and port first, then a
	/// SendPacket event with the login request, so the packet follows the connection.
	/// </summary>
	void SendLogin(string strName, string strPassword)
	{
		if( (strName.Length > 0 && strPassword.Length > 0) || bWebLogin )
		{
			// evt/pkt
			cnEvent controlEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect); 

			// initialize
			controlEvent[0] = strLoginServerAddress; 
			controlEvent[1] = nLoginServerPort; 
			Logger.Log( strLoginServerAddress );
			// "hello server, we're openning up a connection" (auth server)
            cnEvent.SendEvent(controlEvent); 

	        controlEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
			// crappy duplication of login
			sP_CL2LS_REQ_LOGIN sendPacket = new sP_CL2LS_REQ_LOGIN();
			Logger.Log("loginid : " + strName);
			sendPacket.iClientVerA = iLoginVerA;
			sendPacket.iClientVerB = iLoginVerB;
			sendPacket.iClientVerC = iLoginVerC;
            logVer = iLoginVerC;
			if( bWebLogin )
			{
				// Each cookie gets a zero-filled 64-byte field, and Marshal.Copy copies as many
				// bytes as the string has characters, so each value must be at most 64 characters;
				// the remaining bytes stay zero.
				sendPacket.szCookie_TEGid = new byte[64];
				sendPacket.szCookie_authid = new byte[64];
				
				IntPtr dest = Marshal.StringToCoTaskMemAnsi(strName);
				Marshal.Copy(dest, sendPacket.szCookie_TEGid, 0, strName.Length);
	  			dest = Marshal.StringToCoTaskMemAnsi(strPassword);
				Marshal.Copy(dest, sendPacket.szCookie_authid, 0, strPassword.Length);
				
				// Login type 2 marks cookie login; plain login uses CN_BASIC_LOGINTYPE_GAME.
				sendPacket.iLoginType = 2;
			}
			else
			{
				sendPacket.szID = strName;
				sendPacket.szPassword = strPassword;
				sendPacket.iLoginType = (int)csDefines.CN_BASIC_LOGINTYPE_GAME;
                
                // In the editor this also starts RequestTEGid.
                if (Application.isEditor)
                {
                    StartCoroutine(RequestTEGid(strName, strPassword));
                }
			}
            // Set in both modes, which stops DelayWebLogin from sending again.
            bWebLoginSend = true;

			csSocketData socketData = new csSocketData();
			// The buffer is sized by the marshalled size of the request struct and tagged with the
			// login request type.
			socketData.InitPacket( Marshal.SizeOf(typeof(sP_CL2LS_REQ_LOGIN)), (int)csDefines.P_CL2LS_REQ_LOGIN );
			socketData.SetStruct( (object)sendPacket, 0 );
				
			controlEvent[0] = socketData; 
           	cnEvent.SendEvent(controlEvent); 
	    }
	    else
	    {
			loginUI.bButtonLogin = false;
	    }
	}

    /// <summary>
    /// Repeats the cookie branch of SendLogin, with one space in the ID and password fields. It
    /// acts only in web mode and leaves bWebLoginSend untouched.
    /// </summary>
    private void tokenLogin(string strName, string strPassword)
    {
        if (bWebLogin)
        {
            // evt/pkt
            cnEvent controlEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect);

            // initialize
            controlEvent[0] = strLoginServerAddress;
            controlEvent[1] = nLoginServerPort;
            cnEvent.SendEvent(controlEvent);

            controlEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
            // crappy duplication of login
            sP_CL2LS_REQ_LOGIN sendPacket = new sP_CL2LS_REQ_LOGIN();
            Logger.Log("loginid : " + strName);
            sendPacket.iClientVerA = iLoginVerA;
            sendPacket.iClientVerB = iLoginVerB;
            sendPacket.iClientVerC = iLoginVerC;
            logVer = iLoginVerC;
            if (bWebLogin)
            {
                sendPacket.szCookie_TEGid = new byte[64];
                sendPacket.szCookie_authid = new byte[64];

                IntPtr dest = Marshal.StringToCoTaskMemAnsi(strName);
                Marshal.Copy(dest, sendPacket.szCookie_TEGid, 0, strName.Length);
                dest = Marshal.StringToCoTaskMemAnsi(strPassword);
                Marshal.Copy(dest, sendPacket.szCookie_authid, 0, strPassword.Length);

                sendPacket.iLoginType = 2;
                sendPacket.szID = " ";
                sendPacket.szPassword = " ";
            }

            csSocketData socketData = new csSocketData();
            socketData.InitPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_LOGIN)), (int)csDefines.P_CL2LS_REQ_LOGIN);
            socketData.SetStruct((object)sendPacket, 0);

            controlEvent[0] = socketData;
            cnEvent.SendEvent(controlEvent);
        }
        else
        {
            loginUI.bButtonLogin = false;
        }
    }
	
	/// <summary>
	/// Filled from each success or failure reply; DisconnectConnection sends it back to the server.
	/// </summary>
	string szID;
	/// <summary>
	/// Handles login success and failure replies; null data and other packet types are ignored.
	/// </summary>
	public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData rcvData = (csSocketData)myEvent[0];
		
		if ( rcvData != null)
		{
			switch( rcvData.GetPacketType() )
			{
			case (int)csDefines.P_LS2CL_REP_LOGIN_SUCC:
			{
				sP_LS2CL_REP_LOGIN_SUCC success = rcvData.GetStructT<sP_LS2CL_REP_LOGIN_SUCC>(0);
                // Chat is enabled only when the reply's flag equals 1.
                CnGuiChat.bChatAllowed = (success.iChatEnabled == 1);
				Logger.Log ("sP_LS2CL_REP_LOGIN_SUCC Creat_64Bit_Key");
				// EKey comes from server time, character count + 1 and slot number + 1; FEKey
				// comes from the default key, logVer and 1.
				csSocketManager.EKey = csSocketManager.Creat_64Bit_Key( success.uiSvrTime, success.iCharCount + 1, success.iSlotNum + 1);
				csSocketManager.FEKey = csSocketManager.Creat_64Bit_Key( csSocketManager.Get_DefaultKey(), logVer, 1);
				// US and JPN each have a branch; any other locale only reaches the slang checker
				// setup after them.
				if( localized.local == eLocal.US)
				{
                    Logger.Log("Us_sP_LS2CL_REP_LOGIN_SUCC: " + success.szID);
                    
					// Tells the asset loader how many characters to load.
					AssetLoader.iNumLoadingChars = success.iCharCount;
					// Either way the server selection opens with the login reply; the characters
					// are listed once a server is chosen (CnServerSelectionMode.Login).
					if( success.iCharCount > 0 )
					{
						// load game here..
						cnEvent assetLoadingScreenEvent = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.LOAD_SCREEN);
						cnEvent.SendEvent(assetLoadingScreenEvent);
						
						AssetLoader.bFullScreen = true;
						
						// no GUI if game not loaded found chars
						cnEvent myEvent01 = new cnEvent( (int)cnEvent.ManagerType.GUI, (int)GUIManager.FuncType.IsRenderGUI);
						cnEvent.SendEvent(myEvent01);
						
						// set game state to chosing the right character...  loads up in selected character...
						myEvent01 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
						myEvent01[0] = (int)eGameMode.ServerSelection;
						cnEvent.SendEvent(myEvent01);
						Logger.Log("szID: " + success.szID);
                        szID = success.szID;
						// select that character
						myEvent01 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
						myEvent01[0] = success;
						myEvent01[1] = success.szID;
						myEvent01[2] = iServerSelected;
						myEvent01[3] = iServerPortSelected;
						myEvent01[4] = !bAutoLogin;
						myEvent01[5] = bWarpShard;

                        bWarpShard = false;
                        loginUI.bWarpShard = false;
						cnEvent.SendEvent(myEvent01);
						
					}
					else
					{
						// With no characters the mode message goes out first, then the
						// server-selection mode is created and given the mode and zeros. The
						// no-character select screen is loaded last.
						int		iMode = (int)eGameMode.ServerSelection;
						// no GUI if game not loaded found chars
						cnEvent myEvent01 = new cnEvent( (int)cnEvent.ManagerType.GUI, (int)GUIManager.FuncType.IsRenderGUI);
						cnEvent.SendEvent(myEvent01);
						
						// select server EvMngr
						szID = success.szID;
				        cnEvent elementSelectControlledPlayerEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 1);
				        elementSelectControlledPlayerEvent[0] = (int)eGameMode.ServerSelection;
						elementSelectControlledPlayerEvent[1] = success;
						elementSelectControlledPlayerEvent[2] = success.szID;
						elementSelectControlledPlayerEvent[3] = iServerSelected;
						elementSelectControlledPlayerEvent[4] = iServerPortSelected;
						// Slot 6 is the warp flag, always false on this path.
						elementSelectControlledPlayerEvent[5] = !bAutoLogin;
						elementSelectControlledPlayerEvent[6] = false;
						
						cnEvent.SendEvent(elementSelectControlledPlayerEvent);
		
						// gets the CnOption.buys
						cnOption.soundOption.Apply();
						
						myEvent01 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
						myEvent01[0] = (int)eGameMode.ServerSelection;
						cnEvent.SendEvent(myEvent01);
						
						myEvent01 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
						myEvent01[0] = iMode;
						myEvent01[1] = 0;
						// Two long zeros fill the last slots.
						myEvent01[2] = 0L;
						myEvent01[3] = 0L;
						cnEvent.SendEvent(myEvent01);
						
				        cnEvent elementEvent = new cnEvent( (int)cnEvent.ManagerType.Asset, (int)AssetLoader.FuncType.LoadCharSelectScreenNoChars); 
		 				cnEvent.SendEvent( elementEvent );
						
					}
				}
				else if( localized.local == eLocal.JPN )
				{
                    // Saves the ID in PlayerPrefs when the save toggle is on; ResetIDPW reads
                    // "IDSaved" and "UserID" back.
                    if (loginUI.bToggleSave)
                    {
                        PlayerPrefs.SetInt("IDSaved", 1);
                        PlayerPrefs.SetString("UserID", success.szID );
                    }
                    else
                        PlayerPrefs.SetInt("IDSaved", 0);
                    
                    // Forced false, so the manual-login flag in slot 4 is always true here.
                    bAutoLogin = false;
					// no GUI if game not loaded found chars
					cnEvent myEvent01 = new cnEvent( (int)cnEvent.ManagerType.GUI, (int)GUIManager.FuncType.IsRenderGUI);
					cnEvent.SendEvent(myEvent01);
					
					// go to jp character load screen
					myEvent01 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
					myEvent01[0] = (int)eGameMode.CharacterSelection;
					cnEvent.SendEvent(myEvent01);
					
					szID = success.szID;
					// select that character
					myEvent01 = new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
					myEvent01[0] = success;
					myEvent01[1] = success.szID;
					myEvent01[2] = iServerSelected;
					myEvent01[3] = iServerPortSelected;
					myEvent01[4] = !bAutoLogin;
					myEvent01[5] = bWarpShard;
					bWarpShard = false;
					loginUI.bWarpShard = false;
					cnEvent.SendEvent(myEvent01);
				}

				// Runs after every success reply and requires an object tagged GlobalManager that
				// carries a SlangChecker.
				GameObject globalManager = GameObject.FindGameObjectWithTag("GlobalManager");
				SlangChecker slangChecker = globalManager.GetComponent("SlangChecker") as SlangChecker;
				slangChecker.Init();
			}
			break;
			
			case (int)csDefines.P_LS2CL_REP_LOGIN_FAIL:
			{
				// Codes 0–9 each log and show a message box; any other code only releases the
				// login button below.
				sP_LS2CL_REP_LOGIN_FAIL fail = rcvData.GetStructT<sP_LS2CL_REP_LOGIN_FAIL>(0);
				szID = fail.szID;
				Logger.Log(fail.szID);
				switch(fail.iErrorCode)
				{
				case 0:
				{
					Logger.Log("Login fail: DB Connection Error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "DB connection error");
				}
					break;
					
				case 1:
				{
					Logger.Log("Login fail: login ID error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Sorry, the ID you have entered does not exist. Please try again.");
				}
					break;
					
				case 2:
				{
					Logger.Log("Login fail: login password error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Sorry, the ID and Password you have entered do not match. Please try again." );
				}
					break;
					
				case 3:
				{
					Logger.Log("Login fail: already logged in");
                    // Code 3 offers OK/Cancel and passes the name DisconnectConnection together
                    // with this GameObject.
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_OkCancel, gameObject, "DisconnectConnection", "", "ID already in use. Disconnect existing connection?");
				}
					break;
					
				case 4:
				{
					Logger.Log("Login fail: login ID error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Login error");
				}
					break;
					
				case 5:
				{
					Logger.Log("Login fail: login password error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", "Login error");
				}
					break;
					
				case 6:
				{
					Logger.Log("Login fail: version error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_OkCancel, gameObject, "", "", "Client version outdated");
				}
					break;

				case 7:
				{
					Logger.Log("Login fail: not a authorized beta user");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_OkCancel, gameObject, "", "", "You are not an authorized beta tester");
				}
					break;
					
				case 8:
				{
					Logger.Log("Login fail: CN member services connection error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_OkCancel, gameObject, "", "", "Authentication connection error");					
				}	
					break;
					
				case 9:
				{
					Logger.Log("Login fail: EUALA error");
                    cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_OkCancel, gameObject, "", "", "Updated EUALA acceptance required");
				}
					break;
				}
				// Every failure lets the user press login again.
				loginUI.bButtonLogin = false;
			}
			break;
			}
		}
	}
	
	/// <summary>
	/// Asks the server to drop the other session for szID from the failure reply. In web mode it
	/// pauses the calling thread for 1.5 s and then resends the stored cookies.
	/// </summary>
	void DisconnectConnection()
	{
		sP_CL2LS_REQ_PC_EXIT_DUPLICATE request = new sP_CL2LS_REQ_PC_EXIT_DUPLICATE ();
		request.szID = szID;
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2LS_REQ_PC_EXIT_DUPLICATE)), (int)csDefines.P_CL2LS_REQ_PC_EXIT_DUPLICATE, request);
		if (bWebLogin)
		{
			System.Threading.Thread.Sleep (1500);
			SendLogin(TEGid, authid);
		}
	}
	
	/// <summary>
	/// Help, Register, ManageAccount and Community each open the matching inspector-set URL.
	/// </summary>
	void Help(cnEvent myEvent)
	{
		Application.OpenURL(strHelpURL);
	}
	
	void Register(cnEvent myEvent)
	{
		Application.OpenURL(strRegistrationURL);
	}
	
	void ManageAccount(cnEvent myEvent)
	{
		Application.OpenURL(strManageAccountURL);
	}
	
	void Community(cnEvent myEvent)
	{
		Application.OpenURL(strForumsURL);
	}
	
	void Setup(cnEvent myEvent)
	{
	}
	
	/// <summary>
	/// Opens the quit page before asking the application to quit.
	/// </summary>
	void Quit(cnEvent myEvent)
	{
		Application.OpenURL(strQuitURL);
    	Application.Quit();
	}
	
	/// <summary>
	/// Returns to the login form with the button released and unloads out-of-combat assets again;
	/// eualaUI must exist.
	/// </summary>
	void InitLoginMode(cnEvent myEvent)
	{
		eualaUI.enabled = false;
		loginUI.enabled = true;
		loginUI.bButtonLogin = false;

		cnEvent unLoadCombatManagerEvent = new cnEvent((int)cnEvent.ManagerType.Asset, (int)AssetLoader.FuncType.UnLoadAllOutCombatAsset );
		cnEvent.SendEvent( unLoadCombatManagerEvent );
		
	}
	
	/// <summary>
	/// Clears both fields, then refills the ID when "IDSaved" is 1, as stored by the JPN success
	/// branch.
	/// </summary>
	void ResetIDPW(cnEvent myEvent)
	{
		loginUI.textString1 = "";
		loginUI.textString2 = "";
        int ids = PlayerPrefs.GetInt("IDSaved", 0);
        if( ids == 1 )
        {
            loginUI.bToggleSave = true;
            loginUI.textString1 = PlayerPrefs.GetString("UserID", "");
        }
       
	}

    /// <summary>
    /// Same as AutoLogin, but raises both warp flags first so the success reply forwards the warp.
    /// </summary>
    void ReceiveWarpShard(cnEvent myevent)
    {
		bWarpShard = true;
		loginUI.bWarpShard = bWarpShard;
		bAutoLogin = true;
		if( !bWebLogin )
		{
			SendLogin( loginUI.textString1, loginUI.textString2 );
		}
		else
		{
			// since we're doing our same process as doauth..
			DoAuth (0);
		}
    }

	string url;

    /// <summary>
    /// SetTEGid and SetAuthid store the cookie values that DoAuth checks.
    /// </summary>
    public void SetTEGid( string tegid )
    {
        TEGid = tegid;
    }

	/// <summary>
	/// Any value other than the empty string is returned as is, including null.
	/// </summary>
	public string GetTEGid()
	{
		if( TEGid != "" )
		{ 
	   	return TEGid;
		}
		return "TEGID_PLACEHOLDER";
	}

    public void SetAuthid( string authID )
    {
        authid = authID;
    }

	/// <summary>
	/// Needs both cookie values. With them it enters web mode, keeps input off for 65000 s and
	/// sends now if UI assets are ready; otherwise the cleared bWebLoginSend lets DelayWebLogin
	/// send once they are. Without them, input is enabled.
	/// </summary>
	public void DoAuth(int param)
	{
		CnGuiLogin cnGuiLogin = (CnGuiLogin)GetComponent( typeof( CnGuiLogin ) );
        bWebLoginSend = false;
        if (TEGid != null && authid != null)
        {
            cnGuiLogin.bLogInput = false;
            bWebLogin = true;
            fDelayTime = 65000.0f;
            if (AssetLoader.IsReadyFor(AssetLoader.Mode.UILoad))
            {
                SendLogin(TEGid, authid);
            }
        }
        else
        {
            cnGuiLogin.bLogInput = true;
            NotCookie(param);// bad
        }
	}
	/// <summary>
	/// Only turns login input back on; param is not read.
	/// </summary>
	public void NotCookie(int param)
	{
		// change instructions back.
		CnGuiLogin cnGuiLogin = (CnGuiLogin)GetComponent( typeof( CnGuiLogin ) );
		cnGuiLogin.bLogInput = true;
	}

	/// <summary>
	/// In web mode it sends the skin font and asset events once UI assets are ready, then logs in;
	/// SendLogin sets bWebLoginSend, so this happens once. Otherwise it repeats the two asset
	/// events each frame while UI assets are ready and localized.bIsFontLoad is false.
	/// </summary>
	void DelayWebLogin()
	{
		fDelayTime -= Time.deltaTime;

		if (fDelayTime < 0)
		{
			CnGuiLogin cnGuiLogin = (CnGuiLogin)GetComponent( typeof( CnGuiLogin ) );
			cnGuiLogin.bLogInput = true;
		}

		if (bWebLogin)
		{
			if (AssetLoader.IsReadyFor(AssetLoader.Mode.UILoad) && !bWebLoginSend)
			{
				cnEvent loginScreenEvent = new cnEvent( (int)cnEvent.ManagerType.GlobalManager, (int)GlobalManager.FuncType.SetSkinFont);
				cnEvent.SendEvent(loginScreenEvent);
				cnEvent.SendEvent(new cnEvent((int)cnEvent.ManagerType.GlobalManager, (int)GlobalManager.FuncType.LoadAssets));
				SendLogin(TEGid, authid);
			}
		}
		else if (AssetLoader.IsReadyFor(AssetLoader.Mode.UILoad) && !localized.bIsFontLoad)
		{
			cnEvent loginScreenEvent = new cnEvent( (int)cnEvent.ManagerType.GlobalManager, (int)GlobalManager.FuncType.SetSkinFont);
			cnEvent.SendEvent(loginScreenEvent);
			cnEvent.SendEvent(new cnEvent((int)cnEvent.ManagerType.GlobalManager, (int)GlobalManager.FuncType.LoadAssets));	// the tables the login reply reads (nothing else sends it)
		}
	}


    /// <summary>
    /// Indices 0, 1 and 2 pick fixed addresses, with 1 and 2 the same; other values and the port
    /// are left unchanged.
    /// </summary>
    public void SelectLogServer(int iServer)
    {
        if (iServer == 0)
        {
            strLoginServerAddress = "192.168.2.155";
        }
        else if (iServer == 1)
        {
            strLoginServerAddress = "192.168.2.160";
        }
        else if (iServer == 2)
        {
            strLoginServerAddress = "192.168.2.160";
        }
    }

    /// <summary>
    /// Logs one line and ends at once; both arguments are unused.
    /// </summary>
    IEnumerator RequestTEGid(string userName, string password)
    {
            Logger.Log("RequestTEGid intentionally disabled.");
            yield break;
    }
}
