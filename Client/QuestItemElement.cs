using System;

[Serializable]
public class QuestItemElement : BaseTableElement {
	public int m_iItemNumber;             // 아이템 번호
	public int m_iItemName;               // 아이템 이름
	public int m_iComment;                // 아이템 설명
	public int m_iQuestStart;             // 퀘스트 시작
	public int m_iDelete;                 // 없애기 여부
	public int m_iIcon;                   // 아이콘 번호
}
