/*
 * Serializable name-part lists. GetAt returns a first, middle or last name element for Type values
 * 0, 1 or 2.
 */
using UnityEngine;

[System.Serializable]
public class NameTableScript : BaseTableObject
{
	public enum Type
	{
		First,
		Middle,
		Last,
		Max
	}

	public NameStringElement [] m_pFirstName;
	public NameStringElement [] m_pMiddleName;
	public NameStringElement [] m_pLastName;

	/// <summary>
	/// Max (3) or unknown values log and return null, and the index must be within range.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.First :
			{
				return m_pFirstName[ iIndex ];				
			}
			case (int)Type.Middle :
			{
				return m_pMiddleName[ iIndex ];
			}
			case (int)Type.Last :
			{
				return m_pLastName[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [NameTableScript : " + iTable + "]");
		return null;
	}
}
