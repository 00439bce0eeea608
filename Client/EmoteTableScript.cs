/*
 * Serializable emote tables. GetAt returns an animation row for Animation (0) or a texture name
 * row for Texture (1).
 */
using UnityEngine;

[System.Serializable]
public class EmoteTableScript : BaseTableObject
{
	public enum Type
	{
		Animation,
		Texture,
		Max
	}

	public EmoteAnimationElement [] m_pEmoteAnimationData;
	public MeshNameElement [] m_pEmoteTextureData;

	/// <summary>
	/// Max (2) or any other table number logs and returns null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.Animation :
			{
				return m_pEmoteAnimationData[ iIndex ];				
			}
			case (int)Type.Texture :
			{
				return m_pEmoteTextureData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [EmoteTableScript : " + iTable + "]");
		return null;
	}
}
