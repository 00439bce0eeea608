using System;

[Serializable]
public class IconElement : BaseTableElement {
	public int m_iIconNumber;             // 아이콘 번호
	public int m_iIconType;               // 아이콘 종류
}
