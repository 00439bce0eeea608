using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

/// <summary>
/// The player's missions, from the mission table: each mission is a node whose children are its
/// tasks (in table order); m_ActivateMissionList holds the running task of each accepted mission.
/// GlobalManager registers it as cnEvent.ManagerType.Mission. Starting and ending a task asks the
/// server; its replies (task start/end, success or fail) move the tasks on. The numbers of the
/// functions that GameFrame and the modes call by number are fixed below.
/// </summary>
public class cnMissionManager : MonoBehaviour
{
	public static string OwnName = "cnMissionManager";

	public enum FuncType
	{
		GetList = 0,
		GetMissionList = 1,
		MissionNodeList = 2,
		CheckTaskUpdate = 3,		// slot 0: a quest item received
		KillQuestNpc = 4,			// slot 0: the type of a quest NPC killed
		GetSelectedMission = 5,
		SetSelectedMission = 6,
		GetNode = 7,
		GetCompleteTask = 8,
		GetCompleteMissionNodeArray = 9,
		NPCAndMission = 10,
		SetAvatar = 11,				// slot 0: the player's transform
		GrantCondition = 12,
		GetCompleteStatus = 13,
		CheckMission = 14,
		StartTask = 15,
		SendComplete = 16,
		GetTaskAll = 17,
		SetLoadData = 18,			// slot 0: the entering character's load data (sPCLoadData2CL)
		LevelUp = 19,
		TaskStartSucc = 21,
		TaskStartFail = 22,
		TaskEndSucc = 23,
		TaskEndFail = 24,
		TaskStopSucc = 26,
		TaskStopFail = 27,
		IsNanoMission = 28,
		LeaveInstance = 29,
		RemoveAll = 32,
		Max
	}

	/// <summary>
	/// The mission types (MissionElement.m_iHMissionType) that the NPC screens count.
	/// </summary>
	public enum TabType
	{
		EP = 0,
		RV = 1,
		FM = 2,
	}

	/// <summary>
	/// Why a task can't be granted; COMEON when it can.
	/// </summary>
	public enum GrantError
	{
		COMEON = 0,
		NOTASK,
		RUNNING,
		DONE,
		LEVEL,
		PREMISSION,
	}

	/// <summary>
	/// Why a task can't be completed; COMEON when it can.
	/// </summary>
	public enum CompleteError
	{
		COMEON = 0,
		NOTRUNNING,
		ENEMY,
		ITEM,
	}

	public delegate void ManagerFunc(cnEvent myevent);
	ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	public MissionTableScript missionscript;
	public ArrayList m_ActivateMissionList = new ArrayList();
	public ArrayList m_CompleteMissionList = new ArrayList();
	public cnMissionNode SelectMissionTask = null;

	Hashtable npcRelation = new Hashtable();
	Transform myuser;

	void Awake()
	{
		transform.name = OwnName;
		arrayCallFunc[(int)FuncType.GetList] = new ManagerFunc(ReceiveGetList);
		arrayCallFunc[(int)FuncType.GetMissionList] = new ManagerFunc(ReceiveGetList);
		arrayCallFunc[(int)FuncType.MissionNodeList] = new ManagerFunc(ReceiveGetList);
		arrayCallFunc[(int)FuncType.CheckTaskUpdate] = new ManagerFunc(ReceiveCheckTaskUpdate);
		arrayCallFunc[(int)FuncType.KillQuestNpc] = new ManagerFunc(ReceiveKillQuestNpc);
		arrayCallFunc[(int)FuncType.GetSelectedMission] = new ManagerFunc(ReceiveGetSelectedMission);
		arrayCallFunc[(int)FuncType.SetSelectedMission] = new ManagerFunc(ReceiveSetSelectedMission);
		arrayCallFunc[(int)FuncType.GetNode] = new ManagerFunc(ReceiveGetNode);
		arrayCallFunc[(int)FuncType.GetCompleteTask] = new ManagerFunc(ReceiveGetCompleteTask);
		arrayCallFunc[(int)FuncType.GetCompleteMissionNodeArray] = new ManagerFunc(ReceiveGetCompleteMissionNodeArray);
		arrayCallFunc[(int)FuncType.NPCAndMission] = new ManagerFunc(ReceiveNPCAndMission);
		arrayCallFunc[(int)FuncType.SetAvatar] = new ManagerFunc(ReceiveSetAvatar);
		arrayCallFunc[(int)FuncType.GrantCondition] = new ManagerFunc(ReceiveGrantCondition);
		arrayCallFunc[(int)FuncType.GetCompleteStatus] = new ManagerFunc(ReceiveGetCompleteStatus);
		arrayCallFunc[(int)FuncType.CheckMission] = new ManagerFunc(ReceiveCheckMission);
		arrayCallFunc[(int)FuncType.StartTask] = new ManagerFunc(ReceiveStartTask);
		arrayCallFunc[(int)FuncType.SendComplete] = new ManagerFunc(ReceiveSendComplete);
		arrayCallFunc[(int)FuncType.GetTaskAll] = new ManagerFunc(ReceiveGetList);
		arrayCallFunc[(int)FuncType.SetLoadData] = new ManagerFunc(ReceiveSetLoadData);
		arrayCallFunc[(int)FuncType.LevelUp] = new ManagerFunc(ReceiveLevelUp);
		arrayCallFunc[(int)FuncType.TaskStartSucc] = new ManagerFunc(ReceiveTaskStartSucc);
		arrayCallFunc[(int)FuncType.TaskStartFail] = new ManagerFunc(ReceiveTaskFail);
		arrayCallFunc[(int)FuncType.TaskEndSucc] = new ManagerFunc(ReceiveTaskEndSucc);
		arrayCallFunc[(int)FuncType.TaskEndFail] = new ManagerFunc(ReceiveTaskFail);
		arrayCallFunc[(int)FuncType.TaskStopSucc] = new ManagerFunc(ReceiveTaskStopSucc);
		arrayCallFunc[(int)FuncType.TaskStopFail] = new ManagerFunc(ReceiveTaskFail);
		arrayCallFunc[(int)FuncType.IsNanoMission] = new ManagerFunc(ReceiveIsNanoMission);
		arrayCallFunc[(int)FuncType.LeaveInstance] = new ManagerFunc(ReceiveLeaveInstance);
		arrayCallFunc[(int)FuncType.RemoveAll] = new ManagerFunc(ReceiveRemoveAll);
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		arrayCallFunc[myevent.FuncNumber](myevent);
	}

	/// <summary>
	/// Sent by GlobalManager (LoadAssets) once the tables are loaded: reads the mission table and
	/// notes, for each NPC, the tasks it grants and the tasks it ends.
	/// </summary>
	void LoadAssets()
	{
		missionscript = TableContainer.GetTable((int)TableContainer.TableObject.MissionTable) as MissionTableScript;
		npcRelation.Clear();
		if (missionscript == null || missionscript.m_pMissionData == null)
			return;
		foreach (MissionElement me in missionscript.m_pMissionData)
		{
			if (me == null || me.m_iHTaskID <= 0)
				continue;
			if (me.m_iHNPCID > 0)
				Relation(me.m_iHNPCID).AddGrantTaskID(me);
			if (me.m_iHTerminatorNPCID > 0)
				Relation(me.m_iHTerminatorNPCID).AddTerminateTaskID(me);
		}
	}

	cnNPCAndMissionRelationNode Relation(int iNpc)
	{
		cnNPCAndMissionRelationNode node = npcRelation[iNpc] as cnNPCAndMissionRelationNode;
		if (node == null)
		{
			node = new cnNPCAndMissionRelationNode();
			node.SetNPCID(iNpc);
			npcRelation[iNpc] = node;
		}
		return node;
	}

	MissionElement FindTask(int iTaskID)
	{
		if (missionscript == null || missionscript.m_pMissionData == null)
			return null;
		foreach (MissionElement me in missionscript.m_pMissionData)
		{
			if (me != null && me.m_iHTaskID == iTaskID)
				return me;
		}
		return null;
	}

	/// <summary>
	/// A mission's node: its tasks, in table order, as children.
	/// </summary>
	cnMissionNode MakeMission(int iMissionID)
	{
		cnMissionNode root = new cnMissionNode();
		foreach (MissionElement me in missionscript.m_pMissionData)
		{
			if (me != null && me.m_iHTaskID > 0 && me.m_iHMissionID == iMissionID)
				root.AddChild(me);
		}
		return root;
	}

	cnMissionNode ActiveTask(int iTaskID)
	{
		foreach (cnMissionNode node in m_ActivateMissionList)
		{
			if (node.GetMe() != null && node.GetMe().m_iHTaskID == iTaskID)
				return node;
		}
		return null;
	}

	cnMissionNode ActiveMission(int iMissionID)
	{
		foreach (cnMissionNode node in m_ActivateMissionList)
		{
			if (node.GetMe() != null && node.GetMe().m_iHMissionID == iMissionID)
				return node;
		}
		return null;
	}

	bool IsMissionDone(int iMissionID)
	{
		foreach (cnMissionNode node in m_CompleteMissionList)
		{
			if (node.GetMissionID() == iMissionID)
				return true;
		}
		return false;
	}

	void ReceiveGetList(cnEvent myevent)
	{
		myevent[0] = m_ActivateMissionList;
	}

	void ReceiveGetCompleteMissionNodeArray(cnEvent myevent)
	{
		myevent[0] = m_CompleteMissionList;
	}

	void ReceiveGetSelectedMission(cnEvent myevent)
	{
		myevent[0] = SelectMissionTask;
	}

	void ReceiveSetSelectedMission(cnEvent myevent)
	{
		cnMissionNode node = ActiveMission((int)myevent[0]);
		if (node != null)
			SelectMissionTask = node;
	}

	/// <summary>
	/// Slot 0: a task id; answers with the task's running node, or, for a task not running (one an
	/// NPC offers), its node in a fresh node of its mission, or null for a task the table lacks.
	/// </summary>
	void ReceiveGetNode(cnEvent myevent)
	{
		int iTaskID = (int)myevent[0];
		cnMissionNode node = ActiveTask(iTaskID);
		MissionElement me = node == null ? FindTask(iTaskID) : null;
		myevent[0] = node != null ? node : me != null ? MakeMission(me.m_iHMissionID).GetChildByTaskID(iTaskID) : null;
	}

	/// <summary>
	/// Slot 0: a mission id; answers with the mission's node, its tasks as children (as the journal
	/// reads it: the first task, the final task): the node of the running task when the mission is
	/// taken, of its last task when it is done, or, for a mission not taken (one an NPC offers), a
	/// fresh node of it from the table; null when the table has no such mission.
	/// </summary>
	void ReceiveGetCompleteTask(cnEvent myevent)
	{
		int iMissionID = (int)myevent[0];
		cnMissionNode node = ActiveMission(iMissionID);
		if (node == null)
		{
			foreach (cnMissionNode done in m_CompleteMissionList)
			{
				if (done.GetMissionID() == iMissionID)
					node = done;
			}
		}
		if (node != null && node.GetParents() != null)
			node = node.GetParents();
		if (node == null && missionscript != null)
		{
			cnMissionNode mission = MakeMission(iMissionID);
			if (mission.GetChildSize() > 0)
				node = mission;
		}
		myevent[0] = node;
	}

	void ReceiveNPCAndMission(cnEvent myevent)
	{
		myevent[0] = Relation((int)myevent[0]);
	}

	void ReceiveSetAvatar(cnEvent myevent)
	{
		myuser = (Transform)myevent[0];
	}

	int PlayerLevel()
	{
		if (myuser == null)
			return 0;
		Status s = myuser.GetComponent(typeof(Status)) as Status;
		return s ? s.iLevel : 0;
	}

	/// <summary>
	/// Slot 0: a task id; answers with a GrantError. A task is granted when it starts its mission,
	/// the mission is neither running nor done, the player's level is within the task's range and
	/// the missions it requires are done.
	/// </summary>
	void ReceiveGrantCondition(cnEvent myevent)
	{
		MissionElement me = FindTask((int)myevent[0]);
		GrantError err = GrantError.COMEON;
		if (me == null)
			err = GrantError.NOTASK;
		else if (ActiveMission(me.m_iHMissionID) != null)
			err = GrantError.RUNNING;
		else if (IsMissionDone(me.m_iHMissionID) && me.m_iRepeatflag == 0)
			err = GrantError.DONE;
		else if ((me.m_iCTRReqLvMin > 0 && PlayerLevel() < me.m_iCTRReqLvMin) || (me.m_iCTRReqLvMax > 0 && PlayerLevel() > me.m_iCTRReqLvMax))
			err = GrantError.LEVEL;
		else
		{
			foreach (int iReq in me.m_iCSTReqMission)
			{
				if (iReq > 0 && !IsMissionDone(iReq))
					err = GrantError.PREMISSION;
			}
		}
		myevent[0] = (int)err;
	}

	CompleteError CompleteStatus(int iTaskID)
	{
		cnMissionNode node = ActiveTask(iTaskID);
		if (node == null)
			return CompleteError.NOTRUNNING;
		for (int i = 0; i < 3; i++)
		{
			if (node.m_aiCurrentRemainEnemyNum[i] > 0)
				return CompleteError.ENEMY;
			if (node.m_aiCurrentRemainItemNum[i] > 0)
				return CompleteError.ITEM;
		}
		return CompleteError.COMEON;
	}

	void ReceiveGetCompleteStatus(cnEvent myevent)
	{
		myevent[0] = (int)CompleteStatus((int)myevent[0]);
	}

	/// <summary>
	/// Slot 0: a task id; answers true when that task is running.
	/// </summary>
	void ReceiveCheckMission(cnEvent myevent)
	{
		myevent[0] = ActiveTask((int)myevent[0]) != null;
	}

	void ReceiveStartTask(cnEvent myevent)
	{
		sP_CL2FE_REQ_PC_TASK_START p = new sP_CL2FE_REQ_PC_TASK_START();
		p.iTaskNum = (int)myevent[0];
		p.iNPC_ID = (int)myevent[1];
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TASK_START)), (int)csDefines.P_CL2FE_REQ_PC_TASK_START, p);
	}

	void ReceiveSendComplete(cnEvent myevent)
	{
		sP_CL2FE_REQ_PC_TASK_END p = new sP_CL2FE_REQ_PC_TASK_END();
		p.iTaskNum = (int)myevent[0];
		p.iNPC_ID = (int)myevent[1];
		cnEvent.SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TASK_END)), (int)csDefines.P_CL2FE_REQ_PC_TASK_END, p);
	}

	void ReceiveCheckTaskUpdate(cnEvent myevent)
	{
		int iItem = (int)myevent[0];
		foreach (cnMissionNode node in m_ActivateMissionList.ToArray())
		{
			for (int i = 0; i < 3; i++)
			{
				if (node.GetMe().m_iCSUItemID[i] == iItem && node.m_aiCurrentRemainItemNum[i] > 0)
				{
					node.m_aiCurrentRemainItemNum[i]--;
					EndWhereMet(node);
				}
			}
		}
	}

	void ReceiveKillQuestNpc(cnEvent myevent)
	{
		int iNpc = (int)myevent[0];
		foreach (cnMissionNode node in m_ActivateMissionList.ToArray())
		{
			for (int i = 0; i < 3; i++)
			{
				if (node.GetMe().m_iCSUEnemyID[i] == iNpc && node.m_aiCurrentRemainEnemyNum[i] > 0)
				{
					node.m_aiCurrentRemainEnemyNum[i]--;
					EndWhereMet(node);
				}
			}
		}
	}

	/// <summary>
	/// A task no NPC ends (ender NPC 0) ends where its counts are met: the client asks the server.
	/// Called after each count goes down, so it asks once, at the count that meets the last; the counts go
	/// over a copy of the running tasks, as the client's own server answers at once (the next task replaces it).
	/// </summary>
	void EndWhereMet(cnMissionNode node)
	{
		if (node.GetMe().m_iHTerminatorNPCID != 0 || CompleteStatus(node.GetMe().m_iHTaskID) != CompleteError.COMEON)
			return;
		cnEvent end = new cnEvent((int)cnEvent.ManagerType.Mission, (int)FuncType.SendComplete);
		end[0] = node.GetMe().m_iHTaskID;
		end[1] = 0;
		ReceiveSendComplete(end);
	}

	/// <summary>
	/// The character entering the world: its missions are the ones the server keeps. Each running
	/// quest's task runs, with its kills so far (m_aKillNPCCount, of the NPC m_aKillNPCID) counted off;
	/// the missions done are aQuestFlag's bits (mission n bit n-1, the words in turn), each kept as its
	/// last task; the mission followed is iCurrentMissionID's, or the first running.
	/// </summary>
	void ReceiveSetLoadData(cnEvent myevent)
	{
		sPCLoadData2CL data = (sPCLoadData2CL)myevent[0];
		ReceiveRemoveAll(myevent);
		if (missionscript == null || missionscript.m_pMissionData == null)
			return;
		foreach (sRunningQuest quest in data.aRunningQuest)
		{
			MissionElement me = quest.m_aCurrTaskID > 0 ? FindTask(quest.m_aCurrTaskID) : null;
			if (me == null || ActiveMission(me.m_iHMissionID) != null)
				continue;
			cnMissionNode task = MakeMission(me.m_iHMissionID).GetChildByTaskID(quest.m_aCurrTaskID);
			task.Init();
			task.SetMissionState(1);
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					if (me.m_iCSUEnemyID[i] > 0 && quest.m_aKillNPCID[j] == me.m_iCSUEnemyID[i])
						task.m_aiCurrentRemainEnemyNum[i] = Mathf.Max(0, me.m_iCSUNumToKill[i] - quest.m_aKillNPCCount[j]);
				}
			}
			m_ActivateMissionList.Add(task);
			if (me.m_iHMissionID == data.iCurrentMissionID || SelectMissionTask == null)
				SelectMissionTask = task;
		}
		foreach (MissionElement me in missionscript.m_pMissionData)
		{
			int id = me != null ? me.m_iHMissionID : 0;
			if (id <= 0 || id > 64 * data.aQuestFlag.Length || (data.aQuestFlag[(id - 1) / 64] & (1L << ((id - 1) % 64))) == 0 || IsMissionDone(id))
				continue;
			cnMissionNode mission = MakeMission(id);
			cnMissionNode last = mission.GetChildByIndex(mission.GetChildSize() - 1);
			last.SetMissionState(2);
			m_CompleteMissionList.Add(last);
		}
	}

	void ReceiveLevelUp(cnEvent myevent)
	{
		Logger.Log("Mission: level " + PlayerLevel());
	}

	/// <summary>
	/// The server started a task: it becomes its mission's running task (the mission is accepted
	/// if it was not) and the selected one.
	/// </summary>
	void ReceiveTaskStartSucc(cnEvent myevent)
	{
		sP_FE2CL_REP_PC_TASK_START_SUCC pak = (sP_FE2CL_REP_PC_TASK_START_SUCC)myevent[0];
		MissionElement me = FindTask(pak.iTaskNum);
		if (me == null)
			return;

		cnMissionNode current = ActiveMission(me.m_iHMissionID);
		cnMissionNode root = current != null ? current.GetParents() : MakeMission(me.m_iHMissionID);
		cnMissionNode task = root.GetChildByTaskID(pak.iTaskNum);
		if (task == null)
			return;
		task.Init();
		task.SetMissionState(1);
		if (pak.iRemainTime > 0)
			task.SetRemainTime(pak.iRemainTime);

		if (current != null)
			m_ActivateMissionList[m_ActivateMissionList.IndexOf(current)] = task;
		else
			m_ActivateMissionList.Add(task);
		SelectMissionTask = task;
	}

	/// <summary>
	/// The server ended a task: the client asks it to start the task that follows (its start
	/// reply makes it the running one), or the mission is done.
	/// </summary>
	void ReceiveTaskEndSucc(cnEvent myevent)
	{
		sP_FE2CL_REP_PC_TASK_END_SUCC pak = (sP_FE2CL_REP_PC_TASK_END_SUCC)myevent[0];
		cnMissionNode task = ActiveTask(pak.iTaskNum);
		if (task == null)
			return;
		task.SetMissionState(2);

		cnMissionNode next = task.GetMe().m_iSUOutgoingTask > 0 ? task.GetParents().GetChildByTaskID(task.GetMe().m_iSUOutgoingTask) : null;
		if (next != null)
		{
			cnEvent start = new cnEvent((int)cnEvent.ManagerType.Mission, (int)FuncType.StartTask);
			start[0] = next.GetMe().m_iHTaskID;
			start[1] = next.GetMe().m_iHNPCID;
			ReceiveStartTask(start);
			return;
		}
		m_ActivateMissionList.Remove(task);
		m_CompleteMissionList.Add(task);
		if (SelectMissionTask == task)
			SelectMissionTask = m_ActivateMissionList.Count > 0 ? (cnMissionNode)m_ActivateMissionList[0] : null;
	}

	/// <summary>
	/// The server dropped the player's mission (the packet names none: the selected one goes).
	/// </summary>
	void ReceiveTaskStopSucc(cnEvent myevent)
	{
		if (SelectMissionTask == null)
			return;
		m_ActivateMissionList.Remove(SelectMissionTask);
		SelectMissionTask = m_ActivateMissionList.Count > 0 ? (cnMissionNode)m_ActivateMissionList[0] : null;
	}

	void ReceiveTaskFail(cnEvent myevent)
	{
		cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", TextManager.GetStr("The mission request failed."));
	}

	/// <summary>
	/// iReturn 1 while a running task gives a nano.
	/// </summary>
	void ReceiveIsNanoMission(cnEvent myevent)
	{
		myevent.iReturn = 0;
		foreach (cnMissionNode node in m_ActivateMissionList)
		{
			if (node.GetMe().m_iSTNanoID > 0)
				myevent.iReturn = 1;
		}
	}

	/// <summary>
	/// Leaving an instance drops the tasks that need one.
	/// </summary>
	void ReceiveLeaveInstance(cnEvent myevent)
	{
		for (int i = m_ActivateMissionList.Count - 1; i >= 0; i--)
		{
			cnMissionNode node = (cnMissionNode)m_ActivateMissionList[i];
			if (node.GetMe().m_iRequireInstanceID > 0)
			{
				m_ActivateMissionList.RemoveAt(i);
				if (SelectMissionTask == node)
					SelectMissionTask = null;
			}
		}
	}

	void ReceiveRemoveAll(cnEvent myevent)
	{
		m_ActivateMissionList.Clear();
		m_CompleteMissionList.Clear();
		SelectMissionTask = null;
	}

	/// <summary>
	/// The running tasks with a time limit count down.
	/// </summary>
	void Update()
	{
		foreach (cnMissionNode node in m_ActivateMissionList)
		{
			if (node.m_fLifeTime > 0.0f)
				node.UpdateRemainTime();
		}
	}
}
