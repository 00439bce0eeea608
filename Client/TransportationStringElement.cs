/*
 * Serializable text pair for a location: its name and its info.
 */
using UnityEngine;

[System.Serializable]
public class TransportationStringElement : BaseTableElement
{
	public string m_pstrLocationName;
	public string m_pstrLocationInfo;
}
