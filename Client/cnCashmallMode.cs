/*
 * Runs the cash mall screen alongside the inventory and equipment panels. ReceiveInit, reached
 * through ReceiveEvent, saves and unlocks the cursor, shows the three windows, hooks CloseDlg and
 * puts the inventory into GUI mode 10. Update and OnGUI drive the panels each frame. The cancel or
 * OpenGamble key, or the inventory's close button, leads to Exit, which unhooks CloseDlg, returns
 * the inventory to mode 11, restores the cursor lock, changes game mode and frees the mall assets.
 */
using System;
using UnityEngine;

class RewardDisplay
{
	public String title;
	public int iCount;
	public Texture Icon;
	/// <summary>
	/// Starts at 2 for each new entry.
	/// </summary>
	public float fDisplayTime = 2f;
};

public class cnCashmallMode : MonoBehaviour {
	Transform tNpc = null;
	
	bool bSend = false;
	
	bool bOldLockCursor = false;
	
	CashmallGUI cashmallTab = null;
	Panel_PCStuffScript inventoryTab = null;
	Panel_Equip equipmentTab = null;
		
	public enum FuncType { Init, Max };	
	public delegate void ManagerFunc(cnEvent myevent);
	ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	public void Awake()
	{			
		arrayCallFunc[(int)FuncType.Init] = ReceiveInit;
		
		cashmallTab = gameObject.GetComponent(typeof(CashmallGUI)) as CashmallGUI;
		inventoryTab = GUIManager.AssignGUIComponent<Panel_PCStuffScript>();
		equipmentTab = GUIManager.AssignGUIComponent<Panel_Equip>();
	}
	
	void Start() {
		pDelScroll = inventoryTab.Scroll;
	}
	
	/// <summary>
	/// Removes the close handler first so the inventory panel stops calling back into this mode
	/// after it ends.
	/// </summary>
	public void Exit() {
		inventoryTab.closeDialog -= CloseDlg;
		cnEvent vEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
		cnEvent.SendEvent(vEvent, new object[]{11});
		
		Screen.lockCursor = bOldLockCursor;
		
		vEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(vEvent);
		SoundUtil.StopUIModeSound();
		
		cashmallTab.FreeAssets();
	}
	
	public void CloseDlg() {
		if (bSend == false) {
			
			cnEvent Event = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
			cnEvent.SendEvent(Event);
			inventoryTab.closeDialog -= CloseDlg;
			
			if ((int)Event[0] == 0) {
				Exit();
			}
		}
		else {
			Logger.Log("true");
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		if (cnSystemMessageManager.IsSysPopUp() || bSend || GameFrame.bHelp)
			GUI.enabled = false;
		else
			GUI.enabled = true;

		// Either key starts the same close path used by the bank screen.
		if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) ||
		   ConfigurableInput.GetKeyDown(ConfigurableInput.Key.OpenGamble))
		{
			cnEvent Event1 = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
			cnEvent.SendEvent(Event1);
			if (bSend == false && Event1.iReturn == 1 && cnSystemMessageManager.IsSysPopUp() == false) {
				Event1.Clear();
				Event1 = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
				cnEvent.SendEvent(Event1);
				if ((int)Event1[0] == 0) {
					Exit();
				}
			}
		}
		
		// The wheel scrolls only over the inventory; elsewhere scrolling stops.
		if (inventoryTab.bInArea)
			pDelScroll = inventoryTab.Scroll;
		else
			pDelScroll = null;
		
		if (GUI.enabled && pDelScroll != null) {
			float fAxisY = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1f, 1f) * 75f;
			pDelScroll(fAxisY);
		}
		
		// The cursor is unlocked again on every frame while the mall is open.
		Screen.lockCursor = false;
		
		if (cashmallTab)
			cashmallTab.DoUpdate();
		
		if (inventoryTab)
			inventoryTab.DoUpdate();
		
		if (equipmentTab)
			equipmentTab.DoUpdate();
	}
	
	void OnGUI() {
		if (cashmallTab)
			cashmallTab.DoGUI();
		
		if (inventoryTab)
			inventoryTab.DoGUI();
		
		if (equipmentTab)
			equipmentTab.DoGUI();

		// The password popup is drawn after the panels in the same OnGUI pass.
		if (cashmallTab.confirmPassword.showing)
			cashmallTab.confirmPassword.DrawPopup();
	}
		
	void ReceiveInit(cnEvent recEvent) {
		bOldLockCursor = Screen.lockCursor;
		Screen.lockCursor = false;
		
		inventoryTab.ActiveInventoryTab = 0;
		cashmallTab.ShowWindow();
		inventoryTab.closeDialog += CloseDlg;
		
		equipmentTab.ShowWindow();
		inventoryTab.ShowWindow();
		
		cnEvent vEvent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.StartGUIMode);
		cnEvent.SendEvent(vEvent, new object[]{10});
	}

	public void ReceiveEvent(cnEvent myevent) {
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}
	
	public void ReceivePacket(cnEvent myEvent) {
		csSocketData sockdata = (csSocketData)myEvent[0];
		if (sockdata == null) return;
		
		sockdata.GetPacketType();
	}
	/// <summary>
	/// 스크롤바를 movamount만큼 이동시킨다.
	/// 양수면 아래로, 음수면 위로
	/// </summary>
	public delegate void delScroll(float fVal);
	public delScroll pDelScroll = null;
}
