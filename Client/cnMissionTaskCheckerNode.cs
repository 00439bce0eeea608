/*
 * Holds one task id together with its time limit, and records the start time as both Unity's
 * `Time.time` and `DateTime` ticks when SetTaskID is called.
 */
using UnityEngine;
using System;


/// <summary>
/// TaskChecker내부에서 각각의 태스크를 체크하기위해 생성되는 노드
/// </summary>
public class cnMissionTaskCheckerNode
{
    public int m_iTaskID;
    public float m_fRemainTime;

    public float m_fLifeTime;

    public float m_fStartedTime;
    public long m_lStartedTime;

    //----------------------------------------------------------------------------------------
    public cnMissionTaskCheckerNode()
    {

    }

    //----------------------------------------------------------------------------------------
    public void SetTaskID(int iTaskID, float fLifeTime)
    {
        m_iTaskID = iTaskID;
        m_fRemainTime = fLifeTime;

        m_fLifeTime = fLifeTime;

        m_fStartedTime = Time.time;
        // Ticks are 100-nanosecond units, so elapsed seconds equal the tick difference ×
        // 0.0000001.
        m_lStartedTime = DateTime.Now.Ticks;
    }

    public int GetTaskID()
    {
        return m_iTaskID;
    }
}
