/*
 * Serializable rules tables. GetAt returns a rules row for Data (0) or a string row for String
 * (1).
 */
using UnityEngine;

[System.Serializable]
public class RulesTableScript : BaseTableObject
{
	/// <summary>
	/// This enum holds the constants 7 and 4, which are read by casting to int.
	/// </summary>
	public enum Size
	{
		StringArraySize = 7,
		ImageArraySize = 4,
	}

	public enum Type
	{
		Data,
		String
	}

	public RulesTableElement[] m_pRulesData;	
	public StringTableElement[] m_pRulesString;
	
	/// <summary>
	/// Unknown tables return null without logging.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pRulesData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pRulesString[ iIndex ];
			}
		}
		
		return null;
	}
}
