/*
 * Serializable skill tables. GetAt selects skill data, buff, icon or string rows by Type and
 * indexes into them.
 */
using UnityEngine;

[System.Serializable]
public class SkillTableScript : BaseTableObject
{
	/// <summary>
	/// Values are Data 0, Buff 1, Icon 2 and String 3, and there is no Max member.
	/// </summary>
	public enum Type
	{
		Data,
		Buff,
		Icon,
		String
	}

	public SkillElement[] m_pSkillData;
	public SkillBuffElement [] m_pSkillBuffData;
	public IconElement[] m_pSkillIconData;
	public StringTableElement[] m_pSkillStringData;

	/// <summary>
	/// Values outside 0..3 log and return null, and iIndex must lie within the chosen array.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pSkillData[ iIndex ];
			}
			case (int)Type.Buff :
			{
				return m_pSkillBuffData[ iIndex ];
			}
			case (int)Type.Icon :
			{
				return m_pSkillIconData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pSkillStringData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [SkillTableScript : " + iTable + "]");
		return null;
	}
}
