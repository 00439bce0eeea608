using UnityEngine;
using System;

////////////////////////////////////////////////
// 버프 관련 이펙트 테이블
////////////////////////////////////////////////
[Serializable]
public class SkillBuffElement : BaseTableElement {
	public int m_iBuffNumber;            // 버프 번호
	public int m_iBuffEffect;            // 계속되는 버프 이펙트
	public int m_iBuffEffectInstant;     // 순간 버프 이펙트
	public int m_iBuffIcon;              // 버프 아이콘 넘버
	public int m_iBuffCashIcon;          // 버프 캐시 아이콘 넘버
}
