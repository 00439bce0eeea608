using System;

[Serializable]
public class ShinyElement : BaseTableElement {
	public int m_iShinyID;         // Shiny ID
	public int m_iShinyName;       // 이름
	public int m_iRegenTime;       // 리젠되는 시간
	public int m_iDropNumber;      // 부술때 나올 드롭

	public int m_iSkillNumber;     // 맞는 스킬 번호
	public int m_iDurationTime;    // 유지되는 시간

	public int m_iMesh;            // Mesh
	public int m_iExinctionEffect;  // 사라질때 터지는 이펙트
	public int m_iGetEffect;       // 획득할 때 사용되는 이펙트
}
