/*
 * Serializable enchant row: grade, cost, class, weapon and costume matter values, probability,
 * attack and defence gains, fail type and five drop probabilities from none to four.
 */
using UnityEngine;

[System.Serializable]
public class EnchantElement : BaseTableElement
{
	public int m_iEnchantGrade;
	public int m_iCost;
	public int m_iClass;
	public int m_iWpnMatter;
	public int m_iCostumeMatter;
	public int m_iProbability;
	public int m_iOffenceUp;
	public int m_iDefenceUp;
	public int m_iFailType;
	public int m_iNoDropProb;
	public int m_iOneDropProb;
	public int m_iTwoDropProb;
	public int m_iThreeDropProb;
	public int m_iFourDropProb;
}
