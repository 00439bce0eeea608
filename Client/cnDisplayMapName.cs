using UnityEngine;
using System.Collections;

// The main game's notices: the name of the map the player is in, and short notes of what was
// just received (items, fusion matter and taros, quest items, shinies, a full inventory).
// cnMainGame hands the events on and draws it from its OnGUI.
public class cnDisplayMapName : MonoBehaviour
{
	public float fNoticeTime = 3.0f;	// seconds a note stays on the screen

	string strMapName = "";
	Transform myuser;
	ArrayList notices = new ArrayList();	// of object[] { text, time shown }

	public void SetAvatar(Transform user)
	{
		myuser = user;
	}

	// slot 0: the new map's name
	public void ReceiveNewMapName(cnEvent myevent)
	{
		if (myevent.GetCount() > 0 && myevent[0] != null)
			strMapName = myevent[0].ToString();
	}

	public void RewardItem(sItemReward reward)
	{
		AddNotice("Item received: " + reward.sItem.iID);
	}

	public void RewardFull()
	{
		AddNotice("Inventory is full");
	}

	public void RewardFM(sP_FE2CL_REP_REWARD_ITEM reward)
	{
		AddNotice("FM +" + reward.m_iFusionMatter + "  Taros +" + reward.m_iCandy);
	}

	// from a task's reward: the NPC, the quest item (-1: none) and the task
	public void QuestItem(int iNpcTypeID, int iItemID, int iTaskID)
	{
		if (iItemID >= 0)
			AddNotice("Quest item received: " + iItemID);
	}

	public void ShinyIcon(sP_FE2CL_REP_SHINY_PICKUP_SUCC shiny)
	{
		AddNotice("Shiny: " + shiny.eCSTB);
	}

	void AddNotice(string text)
	{
		notices.Add(new object[] { text, Time.time });
	}

	public void OnOwnGUI()
	{
		GUI.Label(new Rect(Screen.width / 2 - 100, 10, 200, 20), strMapName);

		float y = Screen.height / 3;
		for (int i = notices.Count - 1; i >= 0; i--)
		{
			object[] notice = (object[])notices[i];
			if (Time.time - (float)notice[1] > fNoticeTime)
			{
				notices.RemoveAt(i);
				continue;
			}
			GUI.Label(new Rect(Screen.width / 2 - 150, y, 300, 20), (string)notice[0]);
			y += 22;
		}
	}
}
