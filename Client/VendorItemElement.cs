/*
 * Serializable vendor stock row: npc, sort number, item type and id, and sell cost.
 */
using UnityEngine;

[System.Serializable]
public class VendorItemElement : BaseTableElement
{
	public int m_iNpcNumber;
	public int m_iSortNumber;
	public int m_iItemType;
	public int m_iitemID;
	public int m_iSellCost;
}
