using System;

/// <summary>
/// Nano row: name, battery costs, stats, creation needs, visuals and tuning.
/// </summary>
[Serializable]
public class NanoElement : BaseTableElement {
	public int m_iNanoNumber;                 // 나노 번호
	public int m_iNanoName;                   // 나노 이름
	public int m_iComment;                 // 나노 설명

	/// <summary>
	/// One battery requirement per equip slot, slots 1 to 3.
	/// </summary>
	public int m_iNanoBattery1;               // 장착 슬롯 1번에 나노 장착 시 요구하는 배터리 수치
	public int m_iNanoBattery2;               // 장착 슬롯 2번에 나노 장착 시 요구하는 배터리 수치
	public int m_iNanoBattery3;               // 장착 슬롯 3번에 나노 장착 시 요구하는 배터리 수치
	public int m_iNanoDrain;                  // 나노 스킬에 소모되는 배터리 수치

	public int m_iBatteryRecharge;            // 나노폰으로 돌아갈 시 충전되는 나노폰 배터리의 양
	public int m_iStyle;

	public int m_iNanoSet;

	/// <summary>
	/// Same four combat stats, in the same order, as AvatarElement.
	/// </summary>
	public int m_iPower;                   // A : 공격력 10, 9, 8, 7 ...  B : 공격력
	public int m_iAccuracy;                // A : 명중율 15 10 5 0 -5  B : 명중율
	public int m_iProtection;              // A : 방어력 10, 9, 8, 7 ...  B : 방어력
	public int m_iDodge;                   // A : 회피력 15 10 5 0 -5  B : 회피력

	public int m_iNeedQItemID; // 나노 생성시 필요한 미션 아이템 번호
	public int m_iNeedFusionMatterCnt; // 나노 생성시 필요한 블랍수

	public int m_iMesh;                       // Mesh
	public int m_iIcon1;                      // Icon1
	public int m_iEffect1;                    // 타격 이펙트
	public int m_iSound;                      // 타격 사운드

	/// <summary>
	/// Created with 3 tuning slots.
	/// </summary>
	public int[] m_iTune = new int[3];        // 튜닝 보조 요소
}

[Serializable]
public class NanoTuneElement : BaseTableElement {
	public int m_iTuneNumber;                 // 튜닝 번호
	public int m_iTuneName;                   // 튜닝 이름
	public int m_iComment;                 // 튜닝 설명

	public int m_iReqFusionMatter;            // 튜닝 요구 블랍
	public int m_iReqItemID;                  // 튜닝 요구 아이탬
	public int m_iReqItemCount;               // 튜닝 요구 개수
	public int m_iSkillID;                     // Skill ID
}
