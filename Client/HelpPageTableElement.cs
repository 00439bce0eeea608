/*
 * Serializable help page row giving the start and end content numbers.
 */
using UnityEngine;

[System.Serializable]
public class HelpPageTableElement : BaseTableElement
{
	public int m_iStartContent;
	public int m_iEndContent;
}
