/*
 * Serializable help tables: entries, pages, page lines and two string lists, each chosen in GetAt
 * by its Type value.
 */
using UnityEngine;

[System.Serializable]
public class HelpTableScript : BaseTableObject
{
	/// <summary>
	/// Values run Data 0, PageData 1, PageDescData 2, PageString 3 and String 4, and callers pass
	/// them cast to int.
	/// </summary>
	public enum Type
	{
		Data,
		PageData,
		PageDescData,
		PageString,
		String
	}	

	public HelpTableElement[] m_pHelpData;	
	public HelpPageTableElement[] m_pHelpPageData;	
	public HelpPageDescTableElement[] m_pHelpPageDescData;	
	public StringTableElement[] m_pHelpPageString;
	public StringTableElement[] m_pHelpString;

	/// <summary>
	/// The cases are listed in a different order from the enum, but each one matches by value.
	/// Unknown tables return null without any log.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pHelpData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pHelpString[ iIndex ];
			}
			case (int)Type.PageData :
			{
				return m_pHelpPageData[ iIndex ];
			}
			case (int)Type.PageDescData :
			{
				return m_pHelpPageDescData[ iIndex ];
			}
			case (int)Type.PageString :
			{
				return m_pHelpPageString[ iIndex ];
			}
		}
		
		return null;
	}
}
