/*
 * Serializable condition table. GetAt ignores iTable and returns the status row at iIndex.
 */
using UnityEngine;

[System.Serializable]
public class StatusTableScript : BaseTableObject
{
	public StatusElement [] m_pConditionData;

	public override BaseTableElement GetAt( int iTable, int iIndex )
	{
		return m_pConditionData[ iIndex ];
	}
}
