/*
 * Serializable vehicle route row: vehicle, npc and string ids, move type, start and end locations,
 * cost, speed, mesh, sound and route number.
 */
using UnityEngine;

[System.Serializable]
public class TransportationElement : BaseTableElement
{
	public int m_iVehicleID;
	public int m_iNPCID;
	public int m_iLocalString;
	public int m_iMoveType;
	public int m_iStartLocation;
	public int m_iEndLocation;
	public int m_iCost;
	public int m_iSpeed;
	public int m_iMesh;
	public int m_iSound;
	public int m_iRouteNum;
}
