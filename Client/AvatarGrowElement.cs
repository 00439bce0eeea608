using System;

/// <summary>
/// Per-level growth row: stats, blob costs and FM limits.
/// </summary>
[Serializable]
public class AvatarGrowElement : BaseTableElement {
	public int m_iLevel;                   // 레벨
	public int m_iHpUp;                    // 레벨 업시 증가 HP
	public int m_iMaxHP;                 // 해당레벨 최대 HP
	public int m_iAccuracy;                // 명중률
	public int m_iDodge;                   // 회피력
	public int m_iPower;                   // 공격력
	public int m_iProtection;              // 방어력
	public int m_iReqBlob_NanoCreate;      // 나노생성에 필요한 블랍수
	public int m_iReqBlob_NanoTune;        // 나노튜닝에 필요한 블랍수
	public int m_iFMLimit;                 // FM 보유한도	
	/// <summary>
	/// Example: an FM limit of 1000 gives 220.
	/// </summary>
	public int m_iMobFM;                 // m_iFMLimit * 22/100;
	public int m_iNanoQuestTaskID;         // 나노 퀘스트 지급 번호
	public int m_iNanoID;                  // 나노 번호
	/// <summary>
	/// Reward for reaching the maximum.
	/// </summary>
	public int m_iBonusFM;                 // 맥스 도달시 받는 보상 (m_iLevel * (45/49) + 30)
	public int m_iDeathFM;                 // 사망시 감소량
}
