/*
 * Serializable location row: location and npc ids, integer x, y and z positions, an icon and a
 * zone.
 */
using UnityEngine;

[System.Serializable]
public class TransportLocationElement : BaseTableElement
{
	public int m_iLocationID;
	public int m_iNPCID;
	public int m_iXpos;
	public int m_iYpos;
	public int m_iZpos;
	public int m_iIcon;
	public int m_iZone;
}
