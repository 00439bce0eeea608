using System;

[Serializable]
public class ChatTableElement : BaseTableElement {
	public int m_iItemStringIndex;     // 아이템들이 보여질 스트링 인덱스
	public int m_iItemConditionNum;    // 아이템이 보여질 조건
	public int m_iItemConditionNum2;   // 아이템이 보여질 조건2
	/// <summary>
	/// Created with 30 slots; slot n holds the string index shown after choice n.
	/// </summary>
	public int[] m_iNextItem = new int[30]; // 이 아이템들이 선택되면 바뀔 스트링의 인덱스
}

[Serializable]
public class MenuChatTableElement : BaseTableElement {
	public int m_iChatNum1;                      // 길 찾기 관리자
	public int m_iChatNum2;                      
	public int m_iChatNum3;
	public int m_iChatNum4;
	public int m_iChatNum5;
	public int m_iChatNum6;
	public int m_iChatNum7;
	public int m_iChatNum8;
	public int m_iChatNum9;
	public int m_iChatNum10;
}

[Serializable]
public class MenuChatClassElement : BaseTableElement{
	public int m_iChatString;                       // 채팅 대화 내용
	public int m_iLinkChatNum;                      // 연결되는 채팅
}

[Serializable]
public class MenuChatEmoteElement : BaseTableElement{
	public int m_iLinkEmoteNum;                     // 연결되는 이모트
}
