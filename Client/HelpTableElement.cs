/*
 * Serializable help row holding a title start string number and a sub end string number.
 */
using UnityEngine;

[System.Serializable]
public class HelpTableElement : BaseTableElement
{
	public int m_iTitleStartString;
	public int m_iSubEndString;
}
