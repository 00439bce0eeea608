/*
 * Serializable combining constants: an int level gap, four float grade factors, a float level gap
 * standard and two int constants.
 */
using UnityEngine;

[System.Serializable]
public class CombiningElement : BaseTableElement
{
	public int m_iLevelGap;
	public float m_fSameGrade;
	public float m_fOneGrade;
	public float m_fTwoGrade;
	public float m_fThreeGrade;
	public float m_fLevelGapStandard;
	public int m_iLookConstant;
	public int m_iStatConstant;
}
