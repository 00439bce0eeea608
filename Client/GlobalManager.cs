/*
 * Creates the client's manager objects and routes events between them. Awake looks for each
 * manager in the scene by name and instantiates its prefab if none is found. It then stores the
 * object in GameManagers and, for most managers, a delegate to its ReceiveEvent in arrayCallFunc;
 * both arrays are indexed by cnEvent.ManagerType. ReceiveEvent handles events addressed to
 * GlobalManager itself and passes every other event to the matching delegate, so it only works for
 * slots that Awake has filled. The login callbacks at the end record progress in the static
 * iWebLogin and pass their values to the login mode's CnLoginMode when it can be reached.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour {

	/// <summary>
	/// Values of cnEvent.FuncNumber that ReceiveEvent handles when the event is addressed to
	/// GlobalManager; Max has no case and is ignored.
	/// </summary>
	public enum FuncType
	{
		GetManager = 0,
		LoadAssets,
		SetSkinFont,
		Max,
	}
	
	/// <summary>
	/// The shape every registered ReceiveEvent is wrapped in, so ReceiveEvent can forward an event
	/// just by indexing arrayCallFunc.
	/// </summary>
	public delegate void ManagerCallFunc(cnEvent myevent);
	
	/// <summary>
	/// Prefabs set in the Inspector; Awake instantiates one only when GameObject.Find finds no
	/// object with the name it looks up.
	/// </summary>
	public GameObject	GUIManager;	
    public GameObject	TableManager;
	public GameObject	NpcManager;
    public GameObject   UserManager;
    public GameObject   BusManager;
    public GameObject   ShinyManager;
    public GameObject   BulletManager;
    public GameObject   NetworkManager;
	public GameObject	MainFrame;
	public GameObject	WorldDataManager;
	public GameObject   SystemMessageManager;
	public GameObject   JalvelorLoaderManager;
	public GameObject   AssetLoaderManager;
	public GameObject   MusicManager;
	public GameObject   SwordTrailManager;
    public GameObject   InvManager;
    public GameObject   MissionManager;
    public GameObject   GroupManager;
    public GameObject   BuddyManager;
    public GameObject   EmailManager;
    public GameObject   FontLocalManager;
	
	/// <summary>
	/// Passed as argument 0 of the CREATE_GAMEMODE event that Awake sends to MainFrame as its last
	/// routed event; the default is 1.
	/// </summary>
	public  int iStartGameMode = 1;
	
	/// <summary>
	/// Kept as fields, unlike the other components found in Awake, which are reachable afterwards
	/// only through the delegates that wrap them.
	/// </summary>
	cnBusContainer busContainer;
	UserContainer userContainer;
	cnNetworkManager networkmanager;
	
	/// <summary>
	/// Both arrays hold a slot for each cnEvent.ManagerType value below Max.
	/// </summary>
	GameObject[] GameManagers = new GameObject[(int)cnEvent.ManagerType.Max];
	ManagerCallFunc[] arrayCallFunc = new ManagerCallFunc[(int)cnEvent.ManagerType.Max];
	
	/// <summary>
	/// Changed only by the login callbacks below: SetTEGid sets it to 1, SetAuthid adds 1,
	/// NotCookie sets it to 3 and DoAuth adds 4.
	/// </summary>
	public static int iWebLogin;
	
	public static string OwnName = "GlobalManager";
	
	/// <summary>
	/// Set in Awake and read by the static GetManager, so GetManager needs Awake to have run; a
	/// second GlobalManager's Awake would replace it.
	/// </summary>
	static GlobalManager ms_GlobalManager;
	
	void  Awake (){
		// Set before any manager is created, because Instantiate runs the new object's Awake at
		// once and any GetManager call made there reads this field; slots not filled yet are still
		// null.
		ms_GlobalManager = this;
        // Renamed so that lookups by OwnName find this object.
        transform.name = OwnName;
		
		GameObject ob;
		
		//Managers :  AssetLoaderManager
		ob = GameObject.Find(AssetLoaderManager.name);
		if(ob==null){
			ob = Instantiate(AssetLoaderManager) as GameObject;
			// Unity names a clone with a "(Clone)" suffix, so renaming it to the prefab name lets
			// a later GameObject.Find(AssetLoaderManager.name) reuse it instead of creating a
			// second copy.
			ob.name = AssetLoaderManager.name;
		}
		// The modes send the asset loader its events (AssetLoader.FuncType) by name.
		GameObject assetLoader = ob;
		// The loader is reached through SendMessage rather than a typed call, so the delegate
		// needs only its GameObject and captures that object, not the reused variable ob.
		arrayCallFunc[(int)cnEvent.ManagerType.Asset] = new ManagerCallFunc(delegate(cnEvent ev) { assetLoader.SendMessage("ReceiveEvent", ev); });
		GameManagers[(int)cnEvent.ManagerType.Asset] = ob;
		
		//Managers :  GUIManager
		ob = GameObject.Find(GUIManager.name);
		if(ob==null){
			ob = Instantiate(GUIManager) as GameObject;
		}		
		GUIManager guiManager = (GUIManager)ob.GetComponent(typeof(GUIManager));
		// GUIManager is the only manager whose Init is called from here, and it runs before any
		// later manager is looked up or instantiated.
		guiManager.Init();
		arrayCallFunc[(int)cnEvent.ManagerType.GUI] = new ManagerCallFunc(guiManager.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.GUI] = ob;
		
		
		//Managers :  JalvelorLoaderManager
		ob = GameObject.Find(JalvelorLoaderManager.name);
		if(ob==null){
			ob = Instantiate(JalvelorLoaderManager) as GameObject;
			ob.name = JalvelorLoaderManager.name;
		}

		//Managers :  TableContainer.cs
		ob = GameObject.Find(TableContainer.OwnName);
		if(ob==null){
			ob = Instantiate(TableManager) as GameObject;
		}
		TableContainer tableContainer = (TableContainer)ob.GetComponent(typeof(TableContainer));
		arrayCallFunc[(int)cnEvent.ManagerType.TableManager] = new ManagerCallFunc(tableContainer.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.TableManager] = ob;
		
		//Managers :  cnNetworkManager.cs
		ob = GameObject.Find(cnNetworkManager.OwnName);
		if(ob==null){
			ob = Instantiate(NetworkManager) as GameObject;
		}

		networkmanager = (cnNetworkManager)ob.GetComponent(typeof(cnNetworkManager));
		arrayCallFunc[(int)cnEvent.ManagerType.Network] = new ManagerCallFunc(networkmanager.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.Network] = ob;

		
		//Managers		WorldDataContainer.cs
        ob = GameObject.Find(WorldDataContainer.OwnName);
		if(ob==null){
			ob = Instantiate(WorldDataManager) as GameObject;
		}
		WorldDataContainer tmpWorldDataContainer = (WorldDataContainer)ob.GetComponent(typeof(WorldDataContainer));			
		arrayCallFunc[(int)cnEvent.ManagerType.MainWorld] = new ManagerCallFunc(tmpWorldDataContainer.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.MainWorld] = ob;
		
		
		//Managers		MusicController
		ob = GameObject.Find(MusicManager.name);
		if(ob==null){
			ob = Instantiate(MusicManager) as GameObject;
		}
		// The music controller is not registered either; the world data container gets a direct
		// reference to it, so the world container block must come first.
		tmpWorldDataContainer.musicController = (MusicController)ob.GetComponent(typeof(MusicController));
				
		//Managers :  SwordTrailContainer.cs
		ob = GameObject.Find(SwordTrailManager.name);
		if(ob==null){
			ob = Instantiate(SwordTrailManager) as GameObject;
		}
		
		
		//Managers :  NpcContainer.cs
		ob = GameObject.Find(NpcContainer.OwnName);
		if(ob==null){
			ob = Instantiate(NpcManager) as GameObject;
		}
		NpcContainer npcContainer = (NpcContainer)ob.GetComponent(typeof(NpcContainer));
		arrayCallFunc[(int)cnEvent.ManagerType.Npc] = new ManagerCallFunc(npcContainer.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.Npc] = ob;
		
		//Managers :  UserContainer.cs
		ob = GameObject.Find(UserContainer.OwnName);
		if(ob==null){
			ob = Instantiate(UserManager) as GameObject;
		}
		userContainer = (UserContainer)ob.GetComponent(typeof(UserContainer));
		arrayCallFunc[(int)cnEvent.ManagerType.User] = new ManagerCallFunc(userContainer.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.User] = ob;
		
		//Managers :  BusContainer.cs
		ob = GameObject.Find(cnBusContainer.OwnName);
		if(ob==null){
			ob = Instantiate(BusManager) as GameObject;
		}
		busContainer = (cnBusContainer)ob.GetComponent(typeof(cnBusContainer));
		arrayCallFunc[(int)cnEvent.ManagerType.Bus] = new ManagerCallFunc(busContainer.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.Bus] = ob;
		
		//Managers :  ShinyContainer.cs
		ob = GameObject.Find(cnShinyContainer.OwnName);
		if(ob==null){
			ob = Instantiate(ShinyManager) as GameObject;
		}
		cnShinyContainer shinyContainer = (cnShinyContainer)ob.GetComponent(typeof(cnShinyContainer));
		arrayCallFunc[(int)cnEvent.ManagerType.Shiny] = new ManagerCallFunc(shinyContainer.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.Shiny] = ob;
		
		//Managers :  BulletContainer.cs
		ob = GameObject.Find(BulletContainer.OwnName);
		if(ob==null){
			ob = Instantiate(BulletManager) as GameObject;
		}
		BulletContainer bulletContainer = (BulletContainer)ob.GetComponent(typeof(BulletContainer));
		arrayCallFunc[(int)cnEvent.ManagerType.Bullet] = new ManagerCallFunc(bulletContainer.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.Bullet] = ob;
		
		//Managers :  cnSystemMessageManager.cs
		ob = GameObject.Find(cnSystemMessageManager.OwnName);
		if(ob==null){
			ob = Instantiate(SystemMessageManager) as GameObject;
		}
		cnSystemMessageManager systemMessageManager = (cnSystemMessageManager)ob.GetComponent(typeof(cnSystemMessageManager));
		arrayCallFunc[(int)cnEvent.ManagerType.SysMessage] = new ManagerCallFunc(systemMessageManager.ReceiveEvent);		
		GameManagers[(int)cnEvent.ManagerType.SysMessage] = ob;

		//Managers		
		ob = GameObject.Find(cnGroupManager.OwnName);
		if(ob == null)
		{
			ob = Instantiate(GroupManager) as GameObject;
		}
		cnGroupManager groupManager = (cnGroupManager)ob.GetComponent(typeof(cnGroupManager));
		arrayCallFunc[(int)cnEvent.ManagerType.Group] = new ManagerCallFunc(groupManager.ReceiveEvent);		
		GameManagers[(int)cnEvent.ManagerType.Group] = ob;
        
        //Managers		
		ob = GameObject.Find(cnBuddySystemManager.OwnName);
		if(ob == null)
		{
			ob = Instantiate(BuddyManager) as GameObject;
		}
		cnBuddySystemManager buddyManager = (cnBuddySystemManager)ob.GetComponent(typeof(cnBuddySystemManager));
		arrayCallFunc[(int)cnEvent.ManagerType.Buddy] = new ManagerCallFunc(buddyManager.ReceiveEvent);		
		GameManagers[(int)cnEvent.ManagerType.Buddy] = ob;
		
		//Managers :  InventoryManagerScript
		ob = GameObject.Find(InventoryManagerScript.OwnName);
		if(ob == null)
		{
			ob = Instantiate(InvManager) as GameObject;
		}
		InventoryManagerScript invManager = (InventoryManagerScript)ob.GetComponent(typeof(InventoryManagerScript));
		arrayCallFunc[(int)cnEvent.ManagerType.Inventory] = new ManagerCallFunc(invManager.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.Inventory] = ob;

		//Managers
		ob = GameObject.Find(cnMissionManager.OwnName);
		if(ob == null && MissionManager!= null)
		{
			ob = Instantiate(MissionManager) as GameObject;
		}
		cnMissionManager missionManager = (cnMissionManager)ob.GetComponent(typeof(cnMissionManager));
		arrayCallFunc[(int)cnEvent.ManagerType.Mission] = new ManagerCallFunc(missionManager.ReceiveEvent);		
		GameManagers[(int)cnEvent.ManagerType.Mission] = ob;
		
		// Manager
		ob = GameObject.Find(SkinFont.OwnName);
		if(ob==null)
		{
			ob = Instantiate(FontLocalManager) as GameObject;
		}
		// FontLocal gets an object slot but no delegate; the only shown route to it is the
		// SetSkinFont case's SendMessage.
		GameManagers[(int)cnEvent.ManagerType.FontLocal] = ob;
				
		//Managers :  GameFrame.cs
		ob = GameObject.Find(GameFrame.OwnName);
		if(ob==null){
			ob = Instantiate(MainFrame) as GameObject;
		}		
		GameFrame gameFrame = (GameFrame)ob.GetComponent(typeof(GameFrame));
		arrayCallFunc[(int)cnEvent.ManagerType.MainFrame] = new ManagerCallFunc(gameFrame.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.MainFrame] = ob;
		
		// Managers : cnEmailSystemManager
		ob = GameObject.Find(cnEmailSystemManager.OwnName);
		if(ob == null)
		{
			ob = Instantiate(EmailManager) as GameObject;
		}
		cnEmailSystemManager emailManager = (cnEmailSystemManager)ob.GetComponent(typeof(cnEmailSystemManager));
		arrayCallFunc[(int)cnEvent.ManagerType.Email] = new ManagerCallFunc(emailManager.ReceiveEvent);
		GameManagers[(int)cnEvent.ManagerType.Email] = ob;
		
		// Options and input mappings are loaded after every manager is registered and before the
		// first game mode is created.
		cnOption.RegisterDesktopResolution();
		cnOption.Load();
		ConfigurableInput.LoadMappings();
		
		// Sent through ReceiveEvent to the MainFrame delegate, so it must come after GameFrame's
		// slot is filled above.
		cnEvent wEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame,(int)cnGameModeEvent.CREATE_GAMEMODE);
		wEvent[0] = iStartGameMode;
		ReceiveEvent( wEvent );
		GameCondition.InitCoolTime();
	}

	
	/// <summary>
	/// Returns the object in slot iNum, or null for a slot Awake left empty; iNum must be a
	/// cnEvent.ManagerType value below Max.
	/// </summary>
	public static GameObject GetManager(int iNum)
	{
		return ms_GlobalManager.GameManagers[iNum];
	}
		
	public void ReceiveEvent(cnEvent myevent)
	{
		if(myevent.iManager == (int)cnEvent.ManagerType.GlobalManager)
		{
			switch( (FuncType)myevent.FuncNumber )
			{
			case FuncType.GetManager:
				// Argument 0 arrives as a ManagerType index and is replaced by that manager's
				// GameObject, so the sender reads the result back from the same event.
				myevent[0] = GameManagers[ (int)myevent[0] ];
				break;
			case FuncType.LoadAssets:
				// Sends LoadAssets to seven managers in this order, starting with the table
				// container; other managers are not sent it from here.
				GameManagers[(int)cnEvent.ManagerType.TableManager].SendMessage("LoadAssets");
				
				GameManagers[(int)cnEvent.ManagerType.Bullet].SendMessage("LoadAssets");
				GameManagers[(int)cnEvent.ManagerType.Npc].SendMessage("LoadAssets");
				GameManagers[(int)cnEvent.ManagerType.User].SendMessage("LoadAssets");
				GameManagers[(int)cnEvent.ManagerType.MainWorld].SendMessage("LoadAssets");
				
				GameManagers[ (int)cnEvent.ManagerType.Mission].SendMessage("LoadAssets");
				GameManagers[ (int)cnEvent.ManagerType.SysMessage ].SendMessage("LoadAssets");
				break;
			case FuncType.SetSkinFont:
				GameManagers[ (int)cnEvent.ManagerType.FontLocal ].SendMessage("SetSkinFont");
				break;
			}
		}
		else
		{
			// Throws if the slot has no delegate, as with FontLocal, or if iManager is
			// cnEvent.ManagerType.Max or higher.
			arrayCallFunc[myevent.iManager](myevent);
		}		
	}
	
	/// <summary>
	/// Reaches the login mode through GameFrame and passes the id to its CnLoginMode. Each link is
	/// tested with Unity's object truth check, so if the frame, the mode object or the component is
	/// missing, the call only logs and sets iWebLogin.
	/// </summary>
	void SetTEGid(string tegid)
	{
		Logger.Log("SetTEGid "+ tegid);
		iWebLogin = 1;
		GameFrame gameFrame = (GameFrame)GameManagers[(int)cnEvent.ManagerType.MainFrame].GetComponent(typeof(GameFrame));
		if(gameFrame)
		{
			GameObject ob = gameFrame.GetGameObject( (int)eGameMode.Login );
			if(ob)
			{
				CnLoginMode cnLogin = (CnLoginMode)ob.GetComponent(typeof(CnLoginMode));
				if(cnLogin)
				{
					cnLogin.SetTEGid(tegid);
				}
			}
		}
	}
	
	/// <summary>
	/// Adds 1 rather than setting a value, so after SetTEGid the count is 2; if SetTEGid never ran,
	/// it adds to whatever iWebLogin already held.
	/// </summary>
	void SetAuthid(string authID)
	{
		Logger.Log("SetAuthid "+ authID);	
		++iWebLogin;
		GameFrame gameFrame = (GameFrame)GameManagers[ (int)cnEvent.ManagerType.MainFrame].GetComponent(typeof(GameFrame));
		if(gameFrame)
		{
			GameObject ob = gameFrame.GetGameObject( (int)eGameMode.Login );
			if(ob)
			{
				CnLoginMode cnLogin = (CnLoginMode)ob.GetComponent(typeof(CnLoginMode));
				if(cnLogin)
				{
					cnLogin.SetAuthid(authID);
				}
			}
		}
	}	

	/// <summary>
	/// Uses the same lookup chain as SetTEGid; it sets iWebLogin to 3 whatever value came before,
	/// then forwards param.
	/// </summary>
	void NotCookie(int param)
	{
		iWebLogin = 3;
		
		GameFrame gameFrame = (GameFrame)GameManagers[(int)cnEvent.ManagerType.MainFrame].GetComponent(typeof(GameFrame));
		if(gameFrame)
		{
			GameObject ob = gameFrame.GetGameObject( (int)eGameMode.Login );
			if(ob)
			{
				CnLoginMode cnLogin = (CnLoginMode)ob.GetComponent(typeof(CnLoginMode));
				if(cnLogin)
				{
					cnLogin.NotCookie(param );
				}
			}
		}
	}
	
	/// <summary>
	/// Adds 4, so the result depends on earlier callbacks: SetTEGid then SetAuthid leaves 2, and
	/// this call makes it 6.
	/// </summary>
	void DoAuth(int param)
	{
		iWebLogin +=4;
		GameFrame gameFrame = (GameFrame)GameManagers[ (int)cnEvent.ManagerType.MainFrame ].GetComponent(typeof(GameFrame));
		if(gameFrame)
		{
			GameObject ob = gameFrame.GetGameObject( (int)eGameMode.Login );
			if(ob)
			{
				CnLoginMode cnLogin = (CnLoginMode)ob.GetComponent(typeof(CnLoginMode));
				if(cnLogin)
				{
					cnLogin.DoAuth(param );
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the system message manager's focus-out flag, which OnBlur sets; param is not used by
	/// either method.
	/// </summary>
	void OnFocus(int param) {
         cnSystemMessageManager.SetFocusOUt(false);
	}
	

	void OnBlur(int param) {
        cnSystemMessageManager.SetFocusOUt(true);
	}
}
