/*
 * Serializable shiny tables for data, strings and mesh names, chosen in GetAt by Type 0, 1 or 2.
 */
using UnityEngine;

[System.Serializable]
public class ShinyTableScript : BaseTableObject
{
	public enum Type
	{
		Data,
		String,
		Mesh
	}

	public ShinyElement[] m_pShinyData;
	public StringTableElement[] m_pShinyStringData;
	public MeshNameElement[] m_pShinyMeshData;
		
	/// <summary>
	/// Type has no Max member, and any other value logs and returns null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pShinyData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pShinyStringData[ iIndex ];
			}
			case (int)Type.Mesh :
			{
				return m_pShinyMeshData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [ShinyTableScript : " + iTable + "]");
		return null;
	}
}
