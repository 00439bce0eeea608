/*
 * Table row pairing a member number with a service text.
 */
using System;

[Serializable]
public class ServiceString : BaseTableElement {
	public int iMember;
	public string m_strService;			// 컨텐츠
}
