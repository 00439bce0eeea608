using System;

/////////////////////////////////////////
// 저널 관련 테이블
////////////////////////////////////////
[Serializable]
public class JournalElement : BaseTableElement {
	/// <summary>
	/// Journal texts are stored as numbers, not text.
	/// </summary>
	public int m_iMissionSummary;             // 미션 요약
	public int m_iDetaileMissionDesc;         // 미션 상세
	public int m_iMissionCompleteSummary;     // 미션 보상 요약
	public int m_iDetaileMissionCompleteSummary; // 미션 보상 상세

	public int m_iTaskSummary;                // Task 요약
	public int m_iDetailedTaskDesc;           // Task 상세 
}
/////////////////////////////////////////
// 보상 관련 테이블
////////////////////////////////////////
[Serializable]
public class RewardElement : BaseTableElement {
	public int m_iMissionRewardID;            // 미션 보상 ID
	/// <summary>
	/// The two dropdowns offer reward choices.
	/// </summary>
	public int m_iBox1Choice;                 // DropDown 리스트 1 (보상 선택)
	public int m_iBox2Choice;                 // DropDown 리스트 2 (보상 선택)

	public int m_iCash;                       // 캔디 보상
	public int m_iFusionMatter;               // FusionMatter 보상

	/// <summary>
	/// Four slots each; a type at index n pairs with the ID at the same index.
	/// </summary>
	public int[] m_iMissionRewarItemType = new int[4]; // 무조건 주는 보상 아이템
	public int[] m_iMissionRewardItemID  = new int[4];

	/// <summary>
	/// Second reward set, paired by index the same way.
	/// </summary>
	public int[] m_iMissionRewardItemType2 = new int[4]; // 두번째 보상 무조건 주는 보상 아이템
	public int[] m_iMissionRewardItemID2 = new int[4];
}
