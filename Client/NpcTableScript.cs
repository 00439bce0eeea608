/*
 * Serializable npc tables for data, names, barker lines, meshes, icons, groups and services.
 * Unlike most tables here, GetAt compares iIndex with the array length first. An index at or past
 * the end therefore falls through to a logged null instead of an exception.
 */
using UnityEngine;

[System.Serializable]
public class NpcTableScript : BaseTableObject
{
	/// <summary>
	/// Cases follow these values, not field order: Barker is 4 although its array is declared
	/// third.
	/// </summary>
	public enum Type
	{
		Data,
		String,
		Mesh,
		Icon,
		Barker,
		Group,
		Service,
		Max
	}

	public NpcTableElement[] m_pNpcData;
	public StringTableElement[] m_pNpcStringData;
	public StringTableElement[] m_pNpcBarkerData;
	public MeshNameElement[] m_pNpcMeshData;
	public IconElement[] m_pNpcIconData;
	public NpcGroupTableElement[] m_pNpcGroupData;
	public ServiceString[] m_pNpcServiceData;
	
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				// With Length 5, iIndex 5 fails this test, breaks out of the switch, logs and
				// returns null.
				if(this.m_pNpcData.Length > iIndex)
				{
				return m_pNpcData[ iIndex ];
				}
				break;
			}
			case (int)Type.String :
			{
				if(this.m_pNpcStringData.Length > iIndex)
				{
				return m_pNpcStringData[ iIndex ];
				}
				break;
			}
			case (int)Type.Mesh :
			{
				if(this.m_pNpcMeshData.Length > iIndex)
				{
				return m_pNpcMeshData[ iIndex ];
				}
				break;
			}
			case (int)Type.Icon :
			{
				if(this.m_pNpcIconData.Length > iIndex)
				{
				return m_pNpcIconData[ iIndex ];
				}
				break;
			}
			case (int)Type.Barker :
			{
				if(this.m_pNpcBarkerData.Length > iIndex)
				{
				return m_pNpcBarkerData[ iIndex ];
				}
				break;
			}
			case (int)Type.Group :
			{
				if(this.m_pNpcGroupData.Length > iIndex)
				{
				return m_pNpcGroupData[ iIndex ];
				}
				break;
			}
			case (int)Type.Service :
			{
				if(this.m_pNpcServiceData.Length > iIndex)
				{
				return m_pNpcServiceData[ iIndex ];
				}
				break;
			}
		}

		// This is the shared exit for unknown tables, Max (7) and indexes past the end. The log
		// shows only the table number.
		Logger.Log("cannot find table data [NpcTableScript : " + iTable + "]");
		return null;
	}
}
