/*
 * Serializable transport tables: route data, meshes, warp and broomstick locations each with a
 * string list, and icons. GetAt maps a Type value to one of the seven arrays and returns the
 * element at iIndex.
 */
using UnityEngine;

[System.Serializable]
public class TransportationTableScript : BaseTableObject
{
	/// <summary>
	/// Data is 0 and Mesh is 1 even though the mesh array is declared first. The switch follows
	/// these values.
	/// </summary>
	public enum Type
	{
		Data,
		Mesh,
		Warp,
		WarpString,
		Broomstick,
		BroomstickString,
		TransIcon,
		Max
	}

	public MeshNameElement [] m_pTransportationMeshData;
	public TransportationElement[] m_pTransportationData;

	public TransportLocationElement[] m_pTransportationWarpLocation;
	public TransportationStringElement[] m_pTransportationWarpString;

	public TransportLocationElement[] m_pBroomstickLocation;
	public TransportationStringElement[] m_pBroomstickString;

	public IconElement[] m_pTransIcon;

	/// <summary>
	/// Max (7) or unknown tables log and return null, and the index must be within range.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pTransportationData[ iIndex ];
			}
			case (int)Type.Mesh :
			{
				return m_pTransportationMeshData[ iIndex ];
			}
			case (int)Type.Warp :
			{
				return m_pTransportationWarpLocation[ iIndex ];
			}
			case (int)Type.WarpString :
			{
				return m_pTransportationWarpString[ iIndex ];
			}
			case (int)Type.Broomstick :
			{
				return m_pBroomstickLocation[ iIndex ];
			}
			case (int)Type.BroomstickString :
			{
				return m_pBroomstickString[ iIndex ];
			}
			
			case (int)Type.TransIcon :
			{
				return m_pTransIcon[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [TransportationTableScript : " + iTable + "]");
		return null;
	}
}
