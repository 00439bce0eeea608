/*
 * Serializable holder for avatar status and growth rows. GetAt maps Status (0) and Grow (1) to the
 * two arrays and indexes straight in.
 */
using UnityEngine;


[System.Serializable]
public class AvatarTableScript : BaseTableObject
{
	public enum Type
	{
		Status,
		Grow,
		Max
	}

	public AvatarElement [] m_pAvatarData;
	public AvatarGrowElement [] m_pAvatarGrowData;

	/// <summary>
	/// Any other value, including Max (2), logs and returns null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Status :
			{
				return m_pAvatarData[ iIndex ];				
			}
			case (int)Type.Grow :
			{
				return m_pAvatarGrowData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [AvatarTableScript : " + iTable + "]");
		return null;
	}
}
