/*
 * Serializable row holding an index with battle, move and jump condition values.
 */
using UnityEngine;

[System.Serializable]
public class ClassSkillConditionElement : BaseTableElement
{
	public int m_iIndex;
	public int m_iBattleCondition;
	public int m_iMoveCondition;
	public int m_iJumpCondition;
}
