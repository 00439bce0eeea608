/*
 * Serializable equipment tables for item data, strings, icons, meshes and sounds. GetAt picks an
 * array by Type and indexes it inside a try block. A failed lookup therefore logs a warning and
 * returns null instead of passing the exception up to the caller.
 */
using UnityEngine;

[System.Serializable]
public class EquipmentItemTableScript : BaseTableObject
{
	public enum Type
	{
		Data,
		String,
		Icon,
		Mesh,
		Sound,
		Max
	}
	
	public ItemElement[] m_pItemData;
	public StringTableElement[] m_pItemStringData;
	public IconElement[] m_pItemIconData;
	public MeshNameElement[] m_pItemMeshData;
	public SoundElement[] m_pItemSoundData;

	
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		// Any exception thrown while indexing, such as an index past the end, goes to the catch
		// below.
		try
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
			case (int)Type.Mesh :
			{
				return m_pItemMeshData[ iIndex ];
			}
			case (int)Type.Sound :
			{
				return m_pItemSoundData[ iIndex ];
			}
		}
		}
		catch(System.Exception ex)
		{
			Logger.LogWarning(ex.ToString());
			// This second switch logs the length of the failing array next to the index. For
			// example, Length 8 with index 10 logs m_pItemData.Length=8 index=10.
			switch( iTable )
			{
			case (int)Type.Data :
				Logger.LogWarning("m_pItemData.Length=" + m_pItemData.Length +" index=" + iIndex +"");
				break;
			case (int)Type.String :
				Logger.LogWarning("m_pItemStringData.Length=" + m_pItemStringData.Length +" index=" + iIndex +"");
				break;
			case (int)Type.Icon :
				Logger.LogWarning("m_pItemIconData.Length=" + m_pItemIconData.Length +" index=" + iIndex +"");
				break;
			case (int)Type.Mesh :
				Logger.LogWarning("m_pItemMeshData.Length=" + m_pItemMeshData.Length +" index=" + iIndex +"");
				break;
			case (int)Type.Sound :
				Logger.LogWarning("m_pItemSoundData.Length=" + m_pItemSoundData.Length +" index=" + iIndex +"");
				break;
			}
			return null;
		}

		// Reached only when no case matched, such as Max (5); it logs and returns null.
		Logger.Log("cannot find table data [EquipmentItemTableScript : " + iTable + "]");
		return null;
	}
}
