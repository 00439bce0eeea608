using System.Collections;        // ArrayList 때문에 사용

/// <summary>
/// NPC와 Mission의 연관성을 가지는 노드
/// 부여 테스크 & 완료 테스크
/// </summary>
public class cnNPCAndMissionRelationNode
{
    /// <summary>
    /// Set to -1 by Init. The constructor does not call Init, so a new node starts at 0.
    /// </summary>
    public int m_iNPCTableID;  // NPC 테이블의 번호 Index
    public ArrayList m_GrantTaskList = new ArrayList();     // 부여 테스크 리스트 / type MissionElement
    public ArrayList m_TerminateTaskList = new ArrayList(); // 완료 테스크 리스트 / type MissionElement

    public cnNPCAndMissionRelationNode()
    {
    }

    public void Init()
    {
        m_iNPCTableID = -1;
        // Clears the existing lists in place, so anyone holding these lists also sees them empty.
        m_GrantTaskList.Clear();
        m_TerminateTaskList.Clear();
    }

    public void SetNPCID(int iNPCTableID)
    {
        m_iNPCTableID = iNPCTableID;
    }

    public int GetNPCID()
    {
        return m_iNPCTableID;
    }

    /// <summary>
    /// 부여 테스크 추가
    /// </summary>
    public void AddGrantTaskID(MissionElement me)
    {
        // Duplicates are judged by task ID, so a different element with the same task ID is
        // dropped.
        if (IsExistGrantTask(me) == true)
        {
            // 이미 존재
            return;
        }

        m_GrantTaskList.Add(me);
    }

    /// <summary>
    /// 완료 테스크 추가
    /// </summary>
    public void AddTerminateTaskID(MissionElement me)
    {
        if (IsExistTerminateTask(me) == true)
        {
            // 이미 존재
            return;
        }

        m_TerminateTaskList.Add(me);
    }

    //--------------------------------------------------------------------------
    // TaskID가 존재하는지 알아봄
    //--------------------------------------------------------------------------
    // 부여가능 Task
    public bool IsExistGrantTask(MissionElement me)
    {
        // A linear scan by task ID. The argument must not be null.
        for (int i = 0; i < m_GrantTaskList.Count; i++)
        {
            if (((MissionElement)m_GrantTaskList[i]).m_iHTaskID == me.m_iHTaskID)
            {
                return true;
            }
        }

        return false;
    }

    // 완료가능 Task
    public bool IsExistTerminateTask(MissionElement me)
    {
        for (int i = 0; i < m_TerminateTaskList.Count; i++)
        {
            if (((MissionElement)m_TerminateTaskList[i]).m_iHTaskID == me.m_iHTaskID)
            {
                return true;
            }
        }

        return false;
    }
}
