using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// The player's group: the members the server lists (players and NPCs), invitations to answer, and
/// leaving. GlobalManager registers it as cnEvent.ManagerType.Group; GameFrame hands it the group
/// packets as function Invite + (packet id - P_FE2CL_PC_GROUP_INVITE), with the packet in slot 0.
/// </summary>
public class cnGroupManager : MonoBehaviour
{
	public static string OwnName = "cnGroupManager";

	public enum FuncType
	{
		SetAvatar = 0,
		CheckLeaveGroup = 1,
		CheckGroup = 2,
		FindPcName = 3,
		Invite = 4,
		InviteFail,
		InviteRefuse,
		Join,
		JoinFail,
		JoinSucc,
		Leave,
		LeaveFail,
		LeaveSucc,
		MemberInfo,
		MemberState,
		BuffUpdate,
		RemoveAll = 19,
		Max
	}

	public delegate void ManagerFunc(cnEvent myevent);
	ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

	public sPCGroupMemberInfo[] m_sGroupInfo = new sPCGroupMemberInfo[csDefines.CN_MAX_COUNT_PC_GROUP_MEMBER];
	public int m_iGroupSize = 0;
	public sNPCGroupMemberInfo m_NpcGroupInfo;
	public int m_iNpcGroupSize = 0;
	public Status mystatus;

	void Awake()
	{
		transform.name = OwnName;
		arrayCallFunc[(int)FuncType.SetAvatar] = new ManagerFunc(ReceiveSetAvatar);
		arrayCallFunc[(int)FuncType.CheckLeaveGroup] = new ManagerFunc(ReceiveCheckLeaveGroup);
		arrayCallFunc[(int)FuncType.CheckGroup] = new ManagerFunc(ReceiveCheckGroup);
		arrayCallFunc[(int)FuncType.FindPcName] = new ManagerFunc(ReceiveFindPcName);
		arrayCallFunc[(int)FuncType.Invite] = new ManagerFunc(ReceiveInvite);
		arrayCallFunc[(int)FuncType.InviteFail] = new ManagerFunc(ReceiveFail);
		arrayCallFunc[(int)FuncType.InviteRefuse] = new ManagerFunc(ReceiveInviteRefuse);
		arrayCallFunc[(int)FuncType.Join] = new ManagerFunc(ReceiveMembers);
		arrayCallFunc[(int)FuncType.JoinFail] = new ManagerFunc(ReceiveFail);
		arrayCallFunc[(int)FuncType.JoinSucc] = new ManagerFunc(ReceiveMembers);
		arrayCallFunc[(int)FuncType.Leave] = new ManagerFunc(ReceiveMembers);
		arrayCallFunc[(int)FuncType.LeaveFail] = new ManagerFunc(ReceiveFail);
		arrayCallFunc[(int)FuncType.LeaveSucc] = new ManagerFunc(ReceiveRemoveAll);
		arrayCallFunc[(int)FuncType.MemberInfo] = new ManagerFunc(ReceiveMembers);
		arrayCallFunc[(int)FuncType.MemberState] = new ManagerFunc(ReceiveMembers);
		arrayCallFunc[(int)FuncType.BuffUpdate] = new ManagerFunc(ReceiveBuffUpdate);
		arrayCallFunc[(int)FuncType.RemoveAll] = new ManagerFunc(ReceiveRemoveAll);
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		arrayCallFunc[myevent.FuncNumber](myevent);
	}

	/// <summary>
	/// Slot 0: the player's transform, whose Status names the player among the members.
	/// </summary>
	void ReceiveSetAvatar(cnEvent myevent)
	{
		Transform user = (Transform)myevent[0];
		if (user)
			mystatus = user.GetComponent(typeof(Status)) as Status;
	}

	/// <summary>
	/// Answers in slot 0: 1 when the player is in a group (so leaving asks first), else 0.
	/// </summary>
	void ReceiveCheckLeaveGroup(cnEvent myevent)
	{
		myevent[0] = m_iGroupSize > 1 ? 1 : 0;
	}

	/// <summary>
	/// iReturn 1 when the player id in slot 0 is a member of the group.
	/// </summary>
	void ReceiveCheckGroup(cnEvent myevent)
	{
		myevent.iReturn = 0;
		int iID = (int)myevent[0];
		for (int i = 0; i < m_iGroupSize; i++)
		{
			if (m_sGroupInfo[i].iPC_ID == iID)
				myevent.iReturn = 1;
		}
	}

	/// <summary>
	/// Slot 0: a player id (iPC_ID). Answers in slot 0 the member's info, or an empty one
	/// (szFirstName null) when no member has that id.
	/// </summary>
	void ReceiveFindPcName(cnEvent myevent)
	{
		int iID = (int)myevent[0];
		myevent[0] = new sPCGroupMemberInfo();
		for (int i = 0; i < m_iGroupSize; i++)
		{
			if (m_sGroupInfo[i].iPC_ID == iID)
				myevent[0] = m_sGroupInfo[i];
		}
	}

	/// <summary>
	/// Another player invites us: the NanoCom asks, and a yes sends the join request through
	/// GameFrame.GroupAccept.
	/// </summary>
	void ReceiveInvite(cnEvent myevent)
	{
		csSocketData data = (csSocketData)myevent[0];
		sP_FE2CL_PC_GROUP_INVITE pak = data.GetStructT<sP_FE2CL_PC_GROUP_INVITE>(0);

		sP_CL2FE_REQ_PC_GROUP_JOIN join = new sP_CL2FE_REQ_PC_GROUP_JOIN();
		join.iID_From = pak.iHostID;
		GameObject frame = GameObject.Find(GameFrame.OwnName);
		cnGUINanocom.SendMessageBox(frame, 0, TextManager.GetStr("Player") + " " + pak.iHostID + " " + TextManager.GetStr("invites you to a group"),
		                            (int)cnNanoMessage.NanoComType.eBtn_Group, join, "GroupAccept", "");
	}

	void ReceiveInviteRefuse(cnEvent myevent)
	{
		cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", TextManager.GetStr("The invitation was refused."));
	}

	void ReceiveFail(cnEvent myevent)
	{
		cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_Ok, gameObject, "", "", TextManager.GetStr("The group request failed."));
	}

	/// <summary>
	/// A packet whose head is (id, PC count, NPC count) followed by the PC members and then the NPC
	/// members: the group becomes that list.
	/// </summary>
	void ReceiveMembers(cnEvent myevent)
	{
		csSocketData data = (csSocketData)myevent[0];
		sP_FE2CL_PC_GROUP_MEMBER_INFO head = data.GetStructT<sP_FE2CL_PC_GROUP_MEMBER_INFO>(0);
		int offset = Marshal.SizeOf(typeof(sP_FE2CL_PC_GROUP_MEMBER_INFO));
		int pcSize = Marshal.SizeOf(typeof(sPCGroupMemberInfo));

		m_iGroupSize = Mathf.Min(head.iMemberPCCnt, m_sGroupInfo.Length);
		for (int i = 0; i < m_iGroupSize; i++)
			m_sGroupInfo[i] = data.GetStructT<sPCGroupMemberInfo>(offset + pcSize * i);
		offset += pcSize * head.iMemberPCCnt;

		m_iNpcGroupSize = head.iMemberNPCCnt;
		if (m_iNpcGroupSize > 0)
			m_NpcGroupInfo = data.GetStructT<sNPCGroupMemberInfo>(offset);

		// A group of one is no group.
		if (m_iGroupSize <= 1 && m_iNpcGroupSize == 0)
			m_iGroupSize = 0;
	}

	void ReceiveBuffUpdate(cnEvent myevent)
	{
		Logger.Log("Group buff update");
	}

	void ReceiveRemoveAll(cnEvent myevent)
	{
		m_iGroupSize = 0;
		m_iNpcGroupSize = 0;
	}
}
