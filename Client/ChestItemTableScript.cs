/*
 * Serializable chest-item tables for data rows, their strings and their icons, each reached
 * through GetAt with a Type value and an index.
 */
using UnityEngine;

[System.Serializable]
public class ChestItemTableScript : BaseTableObject
{
	public enum Type
	{
		Data,
		String,
		Icon,
		Max
	}
	
	public ChestItemElement[] m_pItemData;
	public StringTableElement[] m_pItemStringData;
	public IconElement[] m_pItemIconData;
		
	/// <summary>
	/// An unmatched table, such as Max (3), logs under the ChestItemTable name and returns null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pItemData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pItemStringData[ iIndex ];
			}
			case (int)Type.Icon :
			{
				return m_pItemIconData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [ChestItemTable : " + iTable + "]");
		return null;
	}
}
