/*
 * Serializable guide tables. GetAt returns a guide row for Data (0) or a guide string row for
 * String (1).
 */
using UnityEngine;

[System.Serializable]
public class GuideTableScript : BaseTableObject
{
	public enum Type
	{
		Data,
		String
	}
	
	public GuideElement[] m_pGuideData;
	public GuideStringElement[] m_pGuideStringData;
		
	/// <summary>
	/// Any other value logs and returns null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pGuideData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pGuideStringData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [GuideTableScript : " + iTable + "]");
		return null;
	}
}
