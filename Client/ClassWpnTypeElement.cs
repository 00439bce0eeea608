/*
 * Serializable weapon-type row holding rate of fire, overheat max and use, three cooling values
 * and an overheat effect id.
 */
using UnityEngine;

[System.Serializable]
public class ClassWpnTypeElement : BaseTableElement
{
	public int m_iWpnType;
	public int m_iRateOfFire;
	public int m_iOverheatMax;
	public int m_iOverheatUse;
	public int m_iUnuseCool;
	public int m_iUseCool;
	public int m_iCoolTime;
	public int m_iOverheatEffect;
}
