/*
 * Serializable text row for a class skill: skill, class and weapon names, two m_skillAccount
 * strings and an animation name.
 */
using UnityEngine;

[System.Serializable]
public class ClassSkillString : BaseTableElement
{
	public string m_SkillName;
	public string m_ClassName;
	public string m_WpnName;
	public string m_skillAccount1;
	public string m_skillAccount2;
	public string m_animationName;
}
