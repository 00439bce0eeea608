/*
 * Table row that holds one name string and nothing else.
 */
using System;

[Serializable]
public class NameStringElement : BaseTableElement {
	public string m_pstrNameString; 
}
