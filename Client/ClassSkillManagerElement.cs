/*
 * Serializable row tying a skill button and a skill number to a priority, two conditions, key min
 * and max times and a motion skip time.
 */
using UnityEngine;

[System.Serializable]
public class ClassSkillManagerElement : BaseTableElement
{
	public int m_iPriority;
	public int m_iSkillbutton;
	public int m_iSkillNumber;
	public int m_iConditionChar;
	public int m_iConditionSkill;
	public int m_iKeyMintime;
	public int m_iKeyMaxtime;
	public int m_iMotionSkipTime;
}
