/*
 * Serializable first-use tables that GetAt reaches by Type: Data (0) or String (1).
 */
using UnityEngine;

[System.Serializable]
public class FirstUseTableScript : BaseTableObject
{
	public enum Type
	{
		Data,
		String
	}	

	public FirstUseTableElement[] m_pFirstUseData;	
	public StringTableElement[] m_pFirstUseString;

	/// <summary>
	/// Unmatched table values return null without any log.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pFirstUseData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pFirstUseString[ iIndex ];
			}
		}
		
		return null;
	}
}
