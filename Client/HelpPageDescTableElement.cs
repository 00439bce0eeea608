/*
 * Serializable help page line with type, size, color and a string id.
 */
using UnityEngine;

[System.Serializable]
public class HelpPageDescTableElement : BaseTableElement
{	
	public int m_iType;
	public int m_iSize;
	public int m_iColor;
	public int m_iString;
}
