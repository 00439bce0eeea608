/*
 * Serializable general-item tables for data rows, strings and icons, each returned by GetAt from a
 * Type value and an index.
 */
using UnityEngine;

[System.Serializable]
public class GeneralItemTableScript : BaseTableObject
{
	public enum Type
	{
		Data,
		String,
		Icon,
		Max
	}
	
	public GeneralItemElement[] m_pItemData;
	public StringTableElement[] m_pItemStringData;
	public IconElement[] m_pItemIconData;
		
	/// <summary>
	/// iIndex must lie within the chosen array. Max (3) or unknown values log and return null.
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

		Logger.Log("cannot find table data [GeneralItemTableScript : " + iTable + "]");
		return null;
	}
}
