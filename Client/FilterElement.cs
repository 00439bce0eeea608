/*
 * Serializable row holding one text string.
 */
using UnityEngine;

[System.Serializable]
public class FilterElement : BaseTableElement
{
	public string m_strText;
}
