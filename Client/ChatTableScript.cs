/*
 * Serializable set of seven chat tables: three chat lists, a string list and three menu-chat
 * lists. One GetAt serves them all by picking an array with the Type value and indexing it.
 */
using UnityEngine;

[System.Serializable]
public class ChatTableScript : BaseTableObject
{
	public enum Type
	{
		First,
		Second,
		Third,
		String,
		MenuChat,
		MenuChatClass,
		MenuChatEmote,
		Max
	}

	public ChatTableElement [] m_pFirstChatData;
	public ChatTableElement [] m_pSecondChatData;
	public ChatTableElement [] m_pThirdChatData;
	/// <summary>
	/// String rows are held as MeshNameElement, not as a string element type.
	/// </summary>
	public MeshNameElement [] m_pChatStringData;

	public MenuChatTableElement [] m_pMenuChatData;
	public MenuChatClassElement [] m_pMenuChatClassData;
	public MenuChatEmoteElement [] m_pMenuChatEmoteData;

	/// <summary>
	/// iIndex goes straight into the chosen array, so it must lie in 0..Length-1. Max (7) and
	/// unknown tables log and return null.
	/// </summary>
	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		switch( iTable )
		{
			case (int)Type.First :
			{
				return m_pFirstChatData[ iIndex ];
			}
			case (int)Type.Second :
			{
				return m_pSecondChatData[ iIndex ];
			}
			case (int)Type.Third :
			{
				return m_pThirdChatData[ iIndex ];
			}
			case (int)Type.String :
			{
				return m_pChatStringData[ iIndex ];
			}
			case (int)Type.MenuChat :
			{
				return m_pMenuChatData[ iIndex ];
			}
			case (int)Type.MenuChatClass :
			{
				return m_pMenuChatClassData[ iIndex ];
			}
			case (int)Type.MenuChatEmote :
			{
				return m_pMenuChatEmoteData[ iIndex ];
			}
		}

		Logger.Log("cannot find table data [ChatTableScript : " + iTable + "]");
		return null;
	}
}
