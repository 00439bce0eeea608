/*
 * Partial GameFrame members: enums for exit kinds and function numbers, plus helpers that test the
 * current game mode, handle socket close and input timeout by posting cnEvent messages, look up
 * whether a buddy is blocked, and open the game guide when the equipment screen is idle.
 */
using UnityEngine;

public partial class GameFrame : MonoBehaviour
{
	public enum ExitType
	{
		ET_GameExit = 0,
		ET_BuddyWarpOtherShard,
		ET_Max
	}

	/// <summary>
	/// Values used as cnEvent.FuncNumber, as OnGuide does with GameGuidePressed for the MainFrame
	/// manager.
	/// </summary>
	public enum FuncType
	{
		CreateGameMode = 0,
		ChangeGameMode = 1,
		GetCurrentGameMode = 2,
		SendToElement = 3,
		SendToMode = 4,
		ReceivePacket = 5,
		SetId = 6,
		SetSerialKey = 7,
		SetServerPortNum = 8,
		GetId = 9,
		GetSerialKey = 10,
		GetServerPortNum = 11,
		LoadScreen = 12,
		ReceiveSetCombatMode = 13,
		SetMyAvatar = 14,
		FadeInOut = 15,
		AddFirstUse = 16,
		ClearFirstUse = 17,
		GameGuidePressed = 18,
		InitHelp = 19,
		InitHelp2 = 20,
		InitHelp3 = 21,
		DisableHelp = 22,
		GetHelpOnOff = 23,
		CloseFirstUseComputress = 24,
		NanoUp = 25,
		SendToElementCallFunc = 26,
		GetExitType = 27,
		SetExitType = 28,
		Max = 29
	}

	public delegate void ManagerFunc(cnEvent myevent);
	public bool IsGameMode(eGameMode mode)
	{
		// GameModes is indexed by the eGameMode value, so this compares the current mode with that
		// slot.
		if(CurrentMode == GameModes[(int)mode])
			return true;

		return false;
	}

	void SocketCloseOut()
	{
		// Skipped entirely in the editor; otherwise music is reset before ExternalCall invokes the
		// hosting page's HomePage script function.
		if(!Application.isEditor)
		{
			cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
			
			cnEvent.SendEvent(ev);

			WorldDataContainer.SkipUpdate(true);		// 로긴화면에서 해상도 바꾸기 방지
			bSaveResolution = false;

			Application.ExternalCall("HomePage", gameObject);
		}
	}

	void InputTimeOut()
	{
		cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, 31);
		// Goes in slot 0 through the appending indexer.
		ev[0] = 6;
		cnEvent.SendEvent(ev);
	}

	bool IsBlocked(int iTargetID)
	{
		GameObject BMObj = GlobalManager.GetManager((int)cnEvent.ManagerType.Buddy);
		cnBuddySystemManager mngScript = BMObj.GetComponent(typeof(cnBuddySystemManager)) as cnBuddySystemManager;
		// Only the first 50 entries are scanned, so the list must hold at least that many; id 0
		// marks an empty slot, the first match decides, and an unknown id yields false.
		for(int i=0; i<50; i++)
		{
			if(mngScript.m_sBuddyList[i].iID != 0 && iTargetID == mngScript.m_sBuddyList[i].iID)
			{
				return (mngScript.m_sBuddyList[i].bBlocked!=0);
			}
		}

		return false;
	}

	void OnGuide()
	{
		if(CurrentMode != GameModes[(int)eGameMode.UserEquip])
			return;

		if(cntutorialscript.IsLock(cntutorialscript.eLock.Inventory))
			return;

		// The guide opens only when the Nanocom exists, its slide menu is fully closed (fSlideMenu
		// at or below 0), no menu or system popup is shown and no tutorial runs.
		if(pGUINanocom && 0>=pGUINanocom.fSlideMenu && !pGUINanocom.bViewMenu && !cnSystemMessageManager.IsSysPopUp() && !cntutorialscript.bTutorial)
		{
			cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)FuncType.GameGuidePressed);
			// Handled directly here instead of being posted through cnEvent.SendEvent.
			ReceiveGameGuidePressed(ev);
		}
	}
}
