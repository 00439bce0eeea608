/*
 * Holds the serialized instance, warp and warp-name rows and returns one by table number (0, 1, 2)
 * and row index.
 */
using UnityEngine;

[System.Serializable]
public class InstanceTableScript : BaseTableObject
{
	public enum Type
	{
		Data,
		Warp,
		WarpName,
		Max
	}

	public InstanceElement[] m_pInstanceData;
	public WarpElement[] m_pWarpData;
	public NameStringElement[] m_pWarpNameData;

	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pInstanceData[ iIndex ];
			}
			case (int)Type.Warp :
			{
				return m_pWarpData[ iIndex ];
			}
			case (int)Type.WarpName :
			{
				return m_pWarpNameData[ iIndex ];
			}
		}

		// Any other table number, Max included, is logged and answered with null.
		Logger.Log("cannot find table data [InstanceTableScript : " + iTable + "]");
		return null;
	}
}
