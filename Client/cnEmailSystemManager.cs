/*
 * Keeps an in-memory list of email entries. Each entry is either a mission entry (iMode 1, holding
 * a MissionElement) or a text entry (iMode 2, holding a name and contents). Other code reaches the
 * manager through ReceiveEvent, which calls the handler that Awake stored under the event's
 * FuncNumber, so Awake must run before any event arrives. Handlers read their argument from slot 0
 * of the event, some write a result back into that slot, and each sets iReturn to 1. The refresh
 * handler rebuilds the entries from the mission table and from lists fetched from the mission
 * manager.
 */
using UnityEngine;
using System.Collections;
 using System.Collections.Generic;
public class sEmailNode
{
	public int						iMode;				/// 	1 : Mission,	2 : str				///
	public MissionElement			Mission;
	public string					strName;
	public string					strContents;
} 

public class cnEmailSystemManager : MonoBehaviour
{
	public enum FuncType : int
	{
		AddEmail = 0,
		DelEmail,
		DelEmailByIndex,
		SearchEmail,
		GetEmailInfo,
		ClearEmail,
		ClearMisionEmail,
		RefreshEmailInfo,
		
		Max
	}
	public delegate void ManagerFunc( cnEvent myevent );
	/// <summary>
	/// Indexed by FuncType. A FuncNumber outside 0 to Max-1 makes ReceiveEvent throw
	/// IndexOutOfRangeException.
	/// </summary>
	ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	static public string OwnName = "EmailManager";

	public List<sEmailNode>	EmailNodeList = new List<sEmailNode>();
	void Awake()
	{
		arrayCallFunc[(int)FuncType.AddEmail] = ReceiveAddEmail;
		arrayCallFunc[(int)FuncType.DelEmail] = ReceiveDelEmail;
		arrayCallFunc[(int)FuncType.DelEmailByIndex] = ReceiveDelEmailByIndex;
		arrayCallFunc[(int)FuncType.SearchEmail] = ReceiveSearchEmail;
		arrayCallFunc[(int)FuncType.GetEmailInfo] = ReceiveGetEmailInfo;
		arrayCallFunc[(int)FuncType.ClearEmail] = ReceiveClearEmail;
		arrayCallFunc[(int)FuncType.ClearMisionEmail] = ReceiveClearMissionemail;
		arrayCallFunc[(int)FuncType.RefreshEmailInfo] = ReceiveRefreshEmailInfo;
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		arrayCallFunc[myevent.FuncNumber]( myevent );
	}

	/// <summary>
	/// The duplicate search runs first, but a mission is added only when its message type is 4 or 6
	/// and no mode-1 entry has the same m_iHTaskID. A null mission, a wrong type or a duplicate
	/// returns false.
	/// </summary>
	bool AddEmail( MissionElement ele )
	{
		if( ele == null )	return false;

		int		iResult = 0;
		iResult = SearchMissionEmail( ele.m_iHTaskID );

		if( !(ele.m_iSTMessageType == 4 || ele.m_iSTMessageType == 6) )
		{
			return false;
		}
		if( 0 <= iResult )
		{
			return false;
		}
	
		sEmailNode NewNode = new sEmailNode();
		NewNode.iMode = 1;
		NewNode.Mission = ele;
		EmailNodeList.Add( NewNode );
		return true;
	}
	/// <summary>
	/// Applies the same duplicate rule without the message-type filter, and stores the caller's
	/// mode. SearchMissionEmail only looks at mode-1 entries, so an entry stored with another mode
	/// is not found by later duplicate checks.
	/// </summary>
	bool AddEmail( MissionElement ele, int iMode )
	{
		if( ele == null )	return false;		

		int		iResult = 0;
		iResult = SearchMissionEmail( ele.m_iHTaskID );

		if( 0 <= iResult  )
		{
			return false;
		}
	
		sEmailNode NewNode = new sEmailNode();
		NewNode.iMode = iMode;
		NewNode.Mission = ele;
		EmailNodeList.Add( NewNode );
		return true;
	}

	/// <summary>
	/// Both strings must be non-empty. Pairs are not checked for duplicates, so the same pair can
	/// be added twice.
	/// </summary>
	void AddEmail( string strName, string strContents )
	{
		if( strName != null && strName.Length > 0 && strContents != null && strContents.Length > 0)
		{
			sEmailNode NewNode = new sEmailNode();
			NewNode.iMode = 2;
			NewNode.strName = strName;
			NewNode.strContents = strContents;
			EmailNodeList.Add( NewNode );
		}

	}

	void ReceiveAddEmail( cnEvent recEvent )
	{
		sEmailNode recNode;

		bool		bIncomingEmail = true;
		// Slot 0 must hold an sEmailNode. Its fields are copied into a new node; the received node
		// itself is not stored.
		recNode = (sEmailNode)recEvent[0];
		switch( recNode.iMode )
		{
		case 1:
			AddEmail( recNode.Mission );
			break;
		case 2:
			AddEmail( recNode.strName, recNode.strContents );
			break;
		default:
			bIncomingEmail = false;
			break;
		}

		// The flag is set for mode 1 or 2 even when the add was rejected by the type or duplicate
		// check.
		if( bIncomingEmail )
		{
			SetIncomingEmail( true );
		}
		recEvent.iReturn = 1;
	}

	void DelEmail( int iTaskID )
	{
		// Find returns only the first match, so any duplicates stay in the list.
		sEmailNode delNode = EmailNodeList.Find( node => node.iMode == 1 && node.Mission!=null && node.Mission.m_iHTaskID == iTaskID );
		if( delNode != null )
		{
			EmailNodeList.Remove( delNode );
		}
	}

	void DelEmail( string strName, string strCon )
	{
		sEmailNode delNode = EmailNodeList.Find( node => node.iMode == 2 && node.strName == strName && node.strContents == strCon);
		if( delNode != null )
		{
			EmailNodeList.Remove( delNode );
			
		}
	}

	void ReceiveDelEmail( cnEvent recEvent )
	{
		sEmailNode recNode = (sEmailNode)recEvent[0];
		switch( recNode.iMode )
		{
		case 1:
			// In mode 1, recNode.Mission must be non-null.
			DelEmail( (int)recNode.Mission.m_iHTaskID );
			break;
		case 2:
			DelEmail( recNode.strName, recNode.strContents );
			break;
		}
		
		recEvent.iReturn = 1;
	}

	void ReceiveDelEmailByIndex( cnEvent recEvent )
	{
		// Slot 0 must be a boxed int within the list's range, or RemoveAt throws
		// ArgumentOutOfRangeException. An index taken from a search is stale once the list
		// changes.
		EmailNodeList.RemoveAt( (int)recEvent[0] );
		recEvent.iReturn = 1;
	}

	/// <summary>
	/// The index counts entries of every mode. For example, for the list [text, mission 7],
	/// searching for 7 returns 1. Returns -1 when there is no match.
	/// </summary>
	int SearchMissionEmail( int iTaskID )
	{
		int i = 0;
		
		foreach(sEmailNode node in EmailNodeList)
		{
			if( node.iMode == 1 )
			{
				if( node.Mission.m_iHTaskID == iTaskID  )
					return i;
				
			}
			i++;
		}

		return -1;
	}
	int SearchEmail( string strName, string strContents	)
	{
		int i = 0;
		foreach(sEmailNode node in EmailNodeList)
		{
			if( node.iMode == 2 )
			{
				if( node.strName == strName	&& node.strContents == strContents )
					return i;
				
			}
			i++;
		}
		return -1;
	}
	void ReceiveSearchEmail( cnEvent recEvent )
	{
		sEmailNode recNode = (sEmailNode)recEvent[0];
		
		switch( recNode.iMode )
		{
		case 1:
			
			// The int index replaces the sEmailNode in slot 0, so the caller reads the result from
			// the same slot.
			recEvent[0] = SearchMissionEmail( (int)recNode.Mission.m_iHTaskID );
			
			break;
		case 2:
			recEvent[0] = SearchEmail( recNode.strName, recNode.strContents );
			break;
		}
		

		recEvent.iReturn = 1;
	}

	void ReceiveGetEmailInfo( cnEvent recEvent )
	{
		// Returns the manager itself, so the caller reads EmailNodeList directly.
		recEvent[0] = this;
		recEvent.iReturn = 1;
	}

	void ReceiveClearEmail( cnEvent recEvent )
	{
		EmailNodeList.Clear();
		recEvent.iReturn = 1;
	}

	void ClearMissionEmail()
	{
		// Removes mode 1 and mode 2 entries alike, so text entries are cleared too.
		EmailNodeList.RemoveAll( node => node.iMode == 1 || node.iMode == 2 );
	}

	void ReceiveClearMissionemail( cnEvent recEvent )
	{
		ClearMissionEmail();
		recEvent.iReturn = 1;
	}

	void ReceiveRefreshEmailInfo( cnEvent recEvent )
	{
		ClearMissionEmail();

		MissionTableScript pTable = (MissionTableScript)TableContainer.GetTable( (int)TableContainer.TableObject.MissionTable );
		
		cnEvent		myevent;
		// Both lists are read from slot 0 as ArrayLists of cnMissionNode. GetList fills
		// aHaveMission and GetMissionList fills aDoingMission.
		myevent = new cnEvent( (int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetList);
		cnEvent.SendEvent( myevent );
		ArrayList	aHaveMission = (ArrayList)myevent[0];

		myevent = new cnEvent( (int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.GetMissionList);
		cnEvent.SendEvent( myevent );
		ArrayList	aDoingMission = (ArrayList)myevent[0];
		
		
		foreach(cnMissionNode node in aHaveMission)
		{
			MissionElement ele = node.GetMe();
			AddEmail( ele );
		}


		int iItemListCheckNumber=0;
		int iChapterMissionNumber=0;
		int iLoopMissionNumber=0;
		foreach( MissionElement ele in pTable.m_pMissionData )
		{
			iItemListCheckNumber = 0;
			foreach(cnMissionNode node in aHaveMission)
			{
				MissionElement ele2 = node.GetMe();
				if(ele2.m_iHMissionID==ele.m_iHMissionID)
				{
					break;
				}
				else
				{
					iItemListCheckNumber++;
				}
			}
			// The inner loop counts the nodes before a match. With 3 nodes and no match the count
			// is 3, so the mission goes on; a match at position 1 gives 1, which is less than 3,
			// so the mission is skipped.
			if(aHaveMission.Count>iItemListCheckNumber)
			{
				continue;
			}
			iItemListCheckNumber = 0;
			foreach(cnMissionNode node in aDoingMission)
			{
				MissionElement ele2 = node.GetMe();
				if(ele2.m_iHMissionID==ele.m_iHMissionID)
				{
					break;
				}
				else
				{
					iItemListCheckNumber++;
				}
			}
			if(aDoingMission.Count>iItemListCheckNumber)
			{
				continue;
			}

			// Only Guide and Nano missions go on. Each type adds at most one entry per refresh,
			// because its counter rises only when AddEmail succeeds.
			if(ele.m_iHMissionType==(int)eMissionTypeProperty.Guide)
			{
				if(iChapterMissionNumber>=1)
				{
					continue;
				}
			}
			else if(ele.m_iHMissionType==(int)eMissionTypeProperty.Nano)
			{
				if(iLoopMissionNumber>=1)
				{
					continue;
				}
			}
			else
			{
				continue;
			}

			int	iMentorEmailID = 0;
			// Sums five mentor email IDs, so the array needs at least five elements. A total of
			// zero or less skips the mission.
			for( int inx=0; inx<5; inx++ )
			{
				iMentorEmailID += ele.m_iMentorEmailID[inx];
			}
			if(iMentorEmailID<=0)
			{
				continue;
			}
			
			myevent = new cnEvent( (int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.CheckMission);
			cnEvent.SendEvent( myevent, ele.m_iHTaskID );
			// A running task counts as status 1 (activated), any other as 0.
			int	iTempStatus = (bool)myevent[0] ? 1 : 0;
			// Only tasks that are not running become entries. They are stored with mode 2 through
			// the overload that has no type filter.
			if(	iTempStatus == 0 )
			{
				if( AddEmail( ele,2 ) )
				{
					if(ele.m_iHMissionType==(int)eMissionTypeProperty.Guide)
					{
						++iChapterMissionNumber;
					}
					else if(ele.m_iHMissionType==(int)eMissionTypeProperty.Nano)
					{
						++iLoopMissionNumber;
					}
				}
			}
		}

		recEvent.iReturn = 1;
	}

	void SetIncomingEmail( bool bIncom )
	{
	}
}
