using System;

/// <summary>
/// Guide row with login, level-up and per-quest guide entries.
/// </summary>
[Serializable]
public class GuideElement : BaseTableElement {
	public int m_iNameIndex;               // 스트링 인덱스
	public int m_iSelect;                  // 길안내 중 선택할 객체
	public int m_iLoginNomail;             // 아직 로그인시에 받지 않은 메일
	public int m_iLoginMail;               // 로그인시 확인해야하는 메일
	public int m_iLevelUp;                 // 레벨업시 새로운 샵에 대한 명령

	/// <summary>
	/// Created with 36 slots, one guide index per quest.
	/// </summary>
	public int[] m_iQuest = new int[36];   // 퀘스트별 길안내 인덱스
}

/// <summary>
/// A numbered guide text line.
/// </summary>
[Serializable]
public class GuideStringElement : BaseTableElement {
	public int m_iNum;
	public string m_pszString;
}
