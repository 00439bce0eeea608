using System;

/// <summary>
/// Message text plus the kind of buttons shown with it.
/// </summary>
[Serializable]
public class MessageElement : BaseTableElement {
	public string m_szString;			// 메세지 번호
	public int m_iButtonType;			// 메세지에 띄우는 버튼 종류
}
