using System;
using UnityEngine;
using Xunit;

// The framework: cnEvent carries a manager id, a function id and arguments to the managers that
// GlobalManager registers, and the answer comes back in the event.
public class FrameworkTests : IDisposable
{
	public FrameworkTests() { EngineHost.Reset(); }
	public void Dispose() { EngineHost.Reset(); }

	static GameObject Manager(string name, string component)
	{
		GameObject go = new GameObject(name);
		go.AddComponent(component);
		return go;
	}

	// The scene's GlobalManager object, tagged so that cnEvent finds it, with a scene object for each
	// manager it registers; its Awake runs when it is switched on, as the engine does at load.
	static GlobalManager Scene()
	{
		GameObject go = new GameObject("GlobalManager");
		go.active = false;
		go.tag = "GlobalManager";
		GlobalManager gm = (GlobalManager)go.AddComponent(typeof(GlobalManager));
		gm.AssetLoaderManager = Manager("AssetLoader", "AssetLoader");
		gm.GUIManager = Manager("GUIManager", "GUIManager");
		((GUIManager)gm.GUIManager.GetComponent(typeof(GUIManager))).GUIComponents = new GameObject[0];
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
		// The game frame with the mode it opens first (iStartGameMode: the login).
		GameObject frame = new GameObject(GameFrame.OwnName);
		frame.active = false;
		GameFrame gameFrame = (GameFrame)frame.AddComponent(typeof(GameFrame));
		gameFrame.LoginMode = Manager("LoginMode", "CnLoginMode");
		frame.active = true;
		gm.MainFrame = frame;
		gm.EmailManager = Manager(cnEmailSystemManager.OwnName, "cnEmailSystemManager");
		go.active = true;
		return gm;
	}

	[Fact]
	public void AnEventReachesTheRegisteredManagersHandlerWithItsArgumentsAndAnswers()
	{
		Scene();
		GameObject groupObject = GlobalManager.GetManager((int)cnEvent.ManagerType.Group);
		cnGroupManager group = (cnGroupManager)groupObject.GetComponent(typeof(cnGroupManager));
		group.m_iGroupSize = 2;
		group.m_sGroupInfo[0].iPC_ID = 11;
		group.m_sGroupInfo[1].iPC_ID = 42;

		cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.CheckGroup);
		cnEvent.SendEvent(ev, 42);
		Assert.Equal(1, ev.iReturn);

		// GlobalManager's own functions answer in the event's values: slot 0 in, the manager out.
		ev = new cnEvent((int)cnEvent.ManagerType.GlobalManager, (int)GlobalManager.FuncType.GetManager);
		cnEvent.SendEvent(ev, (int)cnEvent.ManagerType.Group);
		Assert.Same(groupObject, ev[0]);
	}

	[Fact]
	public void AnEventWithoutAGlobalManagerIsDroppedWithItsValuesKept()
	{
		// No GlobalManager in the scene: the event goes nowhere and keeps its values.
		cnEvent ev = new cnEvent((int)cnEvent.ManagerType.Group, (int)cnGroupManager.FuncType.CheckGroup);
		cnEvent.SendEvent(ev, 42);
		Assert.Equal(0, ev.iReturn);
		Assert.Equal(42, ev[0]);
	}
}
