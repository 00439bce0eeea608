/*
 * Forms a mission tree of nodes linked to their parents. A node may hold a `MissionElement` as a
 * task, or act as a group whose children are task nodes. Init copies the element's three kill
 * targets and three item targets into remaining-count arrays, or zeros them when there is no
 * element. It also resets timing and sets the state to 0. States are 0 for not granted, 1 for
 * granted and 2 for done. SetRemainTime records the start in `DateTime` ticks, and
 * UpdateRemainTime recomputes the seconds left from that start. Group queries read the first child
 * for state and id, and the last child as the final task.
 */
using System.Collections;        // ArrayList 때문에 사용
using System;
using UnityEngine;


public class cnMissionNode
{
    /// <summary>
    /// Null for a top-level group node; set for task nodes created through
    /// `AddChild(MissionElement)`.
    /// </summary>
    public cnMissionNode m_ParentMissionNode; // Parent Mission Node

    // 자신의 미션 설정
    public MissionElement m_MissionElement; // 클라이언트에서의 퀘스트 설정(SetMe())


    // 제한시간
    public float m_fRemainTime;

    /// <summary>
    /// Holds `Time.time` at start, but the remaining-time formulas use only the tick value below.
    /// </summary>
    public float m_fStartedSystemTime;
    public long m_lStartedSystemTime;
    public float m_fLifeTime;

    /// <summary>
    /// Children are stored untyped and cast to `cnMissionNode` on every read.
    /// </summary>
    private ArrayList m_ChildMissionList = new ArrayList();    // Mission node type
    public int m_iMissionState;   // 0 비활성(부여되지 않은) 1 활성화(부여된) 2 완료

    // 자신의 미션 설정의 내용을 SetMe() 함수를 호출해서 설정,
    // 자신의 미션 설정을 기반으로하여 Enemy, Item의 필요개수를 배열에 저장해서,
    // 미션의 완료여부를 검사할때 사용.
    public int[] m_aiCurrentRemainEnemyNum = new int[3];
    public int[] m_aiCurrentRemainItemNum = new int[3];
    /// <summary>
    /// Init runs here while `m_MissionElement` is still null, so all counts start at zero.
    /// </summary>
    public cnMissionNode()
    {
        Init();
    }
    //-----------------------------------------------Update begin----------------------------------------
    private void Update()
    {
        // Ticks are 100-nanosecond units, and × 0.0000001 converts them to seconds.
        m_fRemainTime = m_fLifeTime - (DateTime.Now.Ticks - m_lStartedSystemTime) * 0.0000001f;
    }
    //-----------------------------------------------Update end------------------------------------------

    //----------------------------------------------------------------------------------------
    public void Init()
    {
        if (m_MissionElement != null)
        {
            Logger.Log("Task num : " + m_MissionElement.m_iHTaskID + " init");
            // Reads exactly three entries, so `m_iCSUNumToKill` and `m_iCSUItemNumNeeded` need at
            // least three each.
            for (int i = 0; i < 3; i++)
            {
                m_aiCurrentRemainEnemyNum[i] = m_MissionElement.m_iCSUNumToKill[i];
            }

            for (int i = 0; i < 3; i++)
            {
                m_aiCurrentRemainItemNum[i] = m_MissionElement.m_iCSUItemNumNeeded[i];
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                m_aiCurrentRemainEnemyNum[i] = 0;
            }

            for (int i = 0; i < 3; i++)
            {
                m_aiCurrentRemainItemNum[i] = 0;
            }
        }

        // Stays -1 until SetRemainTime is called.
        m_fRemainTime = -1.0f;

        m_fStartedSystemTime = 0.0f;

        m_fLifeTime = 0.0f;
        m_lStartedSystemTime = 0;

        m_iMissionState = 0; // 0 비활성(부여되지 않은) 
    }

    //----------------------------------------------------------------------------------------
    public void InitializeBeforeStart()
    {
        Init();
    }

    //----------------------------------------------------------------------------------------
    public void SetRemainTime(float fLifeTime)
    {
        // The remaining time and the lifetime both start at the limit; UpdateRemainTime later
        // lowers the remaining value.
        m_fRemainTime = fLifeTime;	//< 제한 시간 저장
        m_fLifeTime = fLifeTime;

        m_fStartedSystemTime = Time.time;
        m_lStartedSystemTime = DateTime.Now.Ticks;
    }

    public void UpdateRemainTime()
    {
        // For example, a lifetime of 60 with 150,000,000 ticks elapsed (15 seconds) gives 45. The
        // result goes negative once the limit passes.
        m_fRemainTime = m_fLifeTime - (DateTime.Now.Ticks - m_lStartedSystemTime) * 0.0000001f;
    }

    //----------------------------------------------------------------------------------------
    public int GetMissionState()
    {
        return m_iMissionState; // 0 비활성(부여되지 않은) 1 활성화(부여된) 2 완료
    }

    //----------------------------------------------------------------------------------------
    public void SetMissionState(int iState)
    {
        m_iMissionState = iState; // 0 비활성(부여되지 않은) 1 활성화(부여된) 2 완료
    }

    //----------------------------------------------------------------------------------------
    public int GetMissionGroupState()
    {
        // A group's state is its first child's state. The result is -1 when there are no children
        // or the first child has no element.
        if (0 >= GetChildSize())
        {
            return -1; // 0 비활성(부여되지 않은) 1 활성화(부여된) 2 완료
        }

        cnMissionNode child = GetChildByIndex(0);

        if (null == child)
        {
            return -1; // 0 비활성(부여되지 않은) 1 활성화(부여된) 2 완료
        }
        if (null == child.GetMe())
        {
            return -1; // 0 비활성(부여되지 않은) 1 활성화(부여된) 2 완료
        }

        return child.GetMissionState();
    }

    //----------------------------------------------------------------------------------------
    public void SetMissionGroupState(int iState)
    {
        // 아래의 모든 퀘스트의 상태를 iState로 설정
        for (int i = 0, len = GetChildSize(); i < len; ++i)
        {
            // Children without an element are skipped, and all others receive the same state.
            cnMissionNode grandchild = GetChildByIndex(i);

            if (null == grandchild)
            {
                continue;
            }
            if (null == grandchild.GetMe())
            {
                continue;
            }
            grandchild.SetMissionState(iState);
        }
    }

    //----------------------------------------------------------------------------------------
    public int GetMissionID()
    {
        // A group node recurses down its chain of first children until one holds an element. It
        // returns -1 if it reaches a node with no children.
        if (m_MissionElement == null)
        {
            if (0 >= m_ChildMissionList.Count)
            {
                return -1;
            }

            return ((cnMissionNode)m_ChildMissionList[0]).GetMissionID();
        }

        return m_MissionElement.m_iHMissionID;
    }

    //----------------------------------------------------------------------------------------
    // 부모 Node를 불러옴
    public void SetParents(cnMissionNode Node)
    {
        m_ParentMissionNode = Node;
    }

    public cnMissionNode GetParents()
    {
        return m_ParentMissionNode;
    }
    //----------------------------------------------------------------------------------------
    // 자신의 퀘스트 정보를 저장
    public void SetMe(MissionElement Mission)
    {
        m_MissionElement = Mission;
    }

    public MissionElement GetMe()
    {
        return m_MissionElement;
    }

    //----------------------------------------------------------------------------------------
    // 자신의 Child Node 정보를 저장
    public void AddChild(cnMissionNode Node)
    {
        m_ChildMissionList.Add(Node);
    }

    //----------------------------------------------------------------------------------------
    public void AddChild(MissionElement Node)
    {
        cnMissionNode TmpMission = new cnMissionNode();
        // Init runs before SetMe, so the new child's counts stay zero until Init or
        // InitializeBeforeStart is called again with the element in place.
        TmpMission.Init();
        TmpMission.SetMe(Node);
        TmpMission.SetParents(this);

        AddChild(TmpMission);
    }

    //----------------------------------------------------------------------------------------
    // 자신의 Child를 iIndex를 이용하여 불러오는 것
    public cnMissionNode GetChildByIndex(int iIndex)
    {
        // 인덱스가 size보다 큰 값이 들어 올수도 있고, 음수가 들어 올 수 도 있으므로
        // 실행시 Exception이 발생할 수 있으므로 예외 처리를 해준다.
        if (0 > iIndex || m_ChildMissionList.Count <= iIndex)
        {
            return null;
        }

        return (cnMissionNode)m_ChildMissionList[iIndex];
    }

    //----------------------------------------------------------------------------------------
    public cnMissionNode GetChildByTaskID(int iTaskID)
    {
        // TaskID로 쉽게 미션 객체를 알아내지 못하기 때문에
        // 일일히 태스크를 돌면서 TaskID를 대조하여 찾아 내야 한다.
        for (int i = m_ChildMissionList.Count; 0 < i--; )
        {
            // Searches from the last child to the first, so when two children share a task id, the
            // later-added one is returned.
            if (((cnMissionNode)m_ChildMissionList[i]).m_MissionElement.m_iHTaskID.Equals(iTaskID))
            {
                return (cnMissionNode)m_ChildMissionList[i];
            }
        }

        return null;
    }

    //----------------------------------------------------------------------------------------
    // 자신의 Child의 갯수를 가져옴
    public int GetChildSize()
    {
        return m_ChildMissionList.Count;
    }

    //----------------------------------------------------------------------------------------
    // 현재 테스크가 마지막 테스크인지 찾음 
    public bool IsFinalTask()
    {
        cnMissionNode parentNode = GetParents();
        if (null == parentNode)
        {
            return false;
        }

        // If the parent has no children, the index is -1, and GetChildByIndex returns null instead
        // of throwing.
        cnMissionNode childNode = parentNode.GetChildByIndex(parentNode.GetChildSize() - 1);
        if (null == childNode)
        {
            return false;
        }
        if (null == childNode.GetMe())
        {
            return false;
        }

        // Matches by task id rather than by reference, so any node sharing the last child's task
        // id counts as final.
        if (childNode.GetMe().m_iHTaskID.Equals(m_MissionElement.m_iHTaskID))
        {
            return true;
        }

        return false;
    }

    //----------------------------------------------------------------------------------------
    public cnMissionNode GetFinalTask()
    {
        cnMissionNode parentNode = GetParents();
        if (parentNode != null)
        {
            cnMissionNode cn = parentNode.GetChildByIndex(parentNode.GetChildSize() - 1);
            return cn;
        }
        else
        {
            // With no parent, the node is treated as a group and returns its own last child, or
            // null if it has none.
            return GetChildByIndex(GetChildSize() - 1);
        }
    }
}
