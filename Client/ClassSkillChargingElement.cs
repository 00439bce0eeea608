/*
 * Serializable charging settings. The two Tick fields are declared int despite their f prefix, so
 * they hold whole numbers only.
 */
using UnityEngine;

[System.Serializable]
public class ClassSkillChargingElement : BaseTableElement
{
	public int m_iMax;
	public int m_iStandard;
	public int m_fTickplus;
	public int m_fTickminus;
	public int m_iAttackplus;
	public int m_iDefensplus;
	public int m_iDeadline;
	public int m_iDeaddown;
}
