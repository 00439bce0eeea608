using System;

[Serializable]
public class StringTableElement : BaseTableElement {
	public string	m_strName;				// 객체 이름
	public string	m_strComment;			// 객체 설명
	public string	m_strComment1;			// 객체 설명 1
	public string	m_strComment2;			// 객체 설명 2
	public int		m_iExtraNumber;			// 객체의 추가 설명
}
