/*
 * Serializable first-use row with a string id, two durations and two help ids.
 */
using UnityEngine;

[System.Serializable]
public class FirstUseTableElement : BaseTableElement
{
	public int m_iString;
	public int m_iCompDuration;
	public int m_iIconDuration;
	public int m_iHelpSub;
	public int m_iHelpMain;
}
