/*
 * Serializable vendor table. GetAt ignores iTable and returns the item row at iIndex.
 */
using UnityEngine;

[System.Serializable]
public class VendorTableScript : BaseTableObject 
{
	public VendorItemElement[] m_pItemData;
	
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		return m_pItemData[ iIndex ];
	}
}
