/*
 * Serializable single-table wrapper. GetAt ignores iTable and returns the creation row at iIndex.
 */
using UnityEngine;

[System.Serializable]
public class CreationItemTableScript : BaseTableObject
{
	public CreationItemElement[] m_pCreationItemData;
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		return m_pCreationItemData[ iIndex ];
	}
}
