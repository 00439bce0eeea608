/*
 * Serializable row: number, integer x, y and z positions, zone, a free value, regen range min and
 * max, and a warp number.
 */
using UnityEngine;

[System.Serializable]
public class XComElement : BaseTableElement
{
	public int m_iXcomNumber;
	public int m_iXpos;
	public int m_iYpos;
	public int m_iZpos;
	public int m_iZone;
	public int m_iFree;
	public int m_iRegenRangeMin;
	public int m_iRegenRangeMax;
	public int m_iWarpNumber;
}
