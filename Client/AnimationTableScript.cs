/*
 * Serializable lookup over three animation tables. GetAt uses the Type value to pick the avatar,
 * npc or nano array and returns the element at iIndex.
 */
using UnityEngine;

[System.Serializable]
public class AnimationTableScript : BaseTableObject
{
	public enum Type
	{
		Avatar,
		Npc,
		Nano,
		Max
	}

	public AnimationElement [] m_pAvatarData;
	public AnimationElement [] m_pNpcData;
	public AnimationElement [] m_pNanoData;

	/// <summary>
	/// Max (3) or any other unmatched table number logs that number and returns null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Avatar :
			{
				return m_pAvatarData[ iIndex ];				
			}
			case (int)Type.Npc :
			{
				return m_pNpcData[ iIndex ];
			}
			case (int)Type.Nano :
			{
				return m_pNanoData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [AnimationTableScript : " + iTable + "]");
		return null;
	}
}
