/*
 * Serializable nano tables in two groups: nano data with its strings, meshes and icons, and tune
 * data with its own strings and icons. GetAt picks one of the seven arrays by Type and indexes it.
 */
using UnityEngine;

[System.Serializable]
public class NanoTableScript : BaseTableObject 
{
	public enum Type
	{
		Data,
		String,
		Mesh,
		Icon,
		Tune,
		TuneString,
		TuneIcon,
		Max
	}


	public NanoElement[] m_pNanoData;
	public StringTableElement[] m_pNanoStringData;
	public MeshNameElement[] m_pNanoMeshData;
	public IconElement[] m_pNanoIconData;

	/// <summary>
	/// The tune arrays are separate from the nano arrays and are reached through Tune (4),
	/// TuneString (5) and TuneIcon (6).
	/// </summary>
	public NanoTuneElement[] m_pNanoTuneData;
	public StringTableElement[] m_pNanoTuneStringData;
	public IconElement[] m_pNanoTuneIconData;
	
	/// <summary>
	/// Max (7) or unknown values log and return null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Data :
			{
				return m_pNanoData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pNanoStringData[ iIndex ];
			}
			case (int)Type.Mesh :
			{
				return m_pNanoMeshData[ iIndex ];
			}
			case (int)Type.Icon :
			{
				return m_pNanoIconData[ iIndex ];
			}
			case (int)Type.Tune :
			{
				return m_pNanoTuneData[ iIndex ];
			}
			case (int)Type.TuneString :
			{
				return m_pNanoTuneStringData[ iIndex ];
			}
			case (int)Type.TuneIcon :
			{
				return m_pNanoTuneIconData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [NanoTableScript : " + iTable + "]");
		return null;
	}
}
