/*
 * Serializable buff row holding a buff number and two effect ids.
 */
using UnityEngine;

[System.Serializable]
public class ClassSkillBuffElement : BaseTableElement
{
	public int m_iBuffNumber;
	public int m_iBuffEffect;
	public int m_iBuffEffectInstant;
}
