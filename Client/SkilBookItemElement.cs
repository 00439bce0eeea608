/*
 * Serializable skill book item row: number, name and comment ids, trade and sell values, prices,
 * stack size, class and level needs, skill ids, icon and a cash value.
 */
using UnityEngine;

[System.Serializable]
public class SkilBookItemElement : BaseTableElement
{
	public int m_iItemNumber;
	public int m_iItemName;
	public int m_iComment;
	public int m_iTradeAble;
	public int m_iItemPrice;
	public int m_iItemSellPrice;
	public int m_iSellAble;
	public int m_iStackNumber;
	public int m_iClassNumber;
	public int m_iMinLevel;
	public int m_iSkillPrev;
	public int m_iSkillLearn;
	public int m_iIcon;
	public int m_iCash;
	public int m_iPrecedeSkill;
	
}
