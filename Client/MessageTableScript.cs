/*
 * Serializable message table. GetAt ignores iTable and returns the message row at iIndex.
 */
using UnityEngine;

[System.Serializable]
public class MessageTableScript : BaseTableObject
{
	public MessageElement [] m_pMessageData;

	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		return m_pMessageData[ iIndex ];
	}
}
