using System;

[Serializable]
public class NpcTableElement : BaseTableElement {
	public int m_iNpcNumber;				// npc 넘버
	public int m_iDifficulty;				// 난이도
	public int m_iNpcName;					// NPC이름
	public int m_iComment;				// NPC설명
	public int m_iTeam;						// 소속팀
	public int m_iNpcLevel;					// npc 레벨
	public int m_iNpcType;					// npc 종류 (사람, 몬스터, 물건, ...)
	/// <summary>
	/// Two separate HNpc fields.
	/// </summary>
	public int m_iHNpc;						// HDN넘버
	public int m_iHNpcNum;					// HDN넘버 
	public int m_iNpcStyle;					// NPC 스타일(몫무게)
	public int m_iAiType;					// NPC의 AI 타입
	public int m_iHP;						// Npc hp
	public int m_iHPRegen;					// Npc hp 회복률 %
	public int m_iDropType;					// 드랍 종류
	public int m_iRegenTime;				// 리젠 타임
	public int m_iHeight;					// NPC의 키
	public int m_iRadius;					// NPC의 몸통 굵기
	/// <summary>
	/// Besides the animation speeds, the only float field.
	/// </summary>
	public float m_fScale;					// NPC의 전체적인 크기
	public int m_iPower;					// NPC의 파워
	public int m_iAccuracy;					// NPC의 명중률
	public int m_iProtection;				// NPC의 방어력
	public int m_iDodge;					// NPC의 회피력
	public int m_iRunSpeed;					// NPC의 뛰는 속도
	public int m_iSwimSpeed;				// NPC의 수영 속도
	public int m_iJumpHeight;				// NPC의 점프 높이
	public int m_iJumpDistance;				// NPC의 점프 거리
	public int m_iSightRange;				// NPC의 시선 거리
	public int m_iIdleRange;				// NPC의 평상시 반경
	public int m_iCombatRange;				// NPC의 전투시 반경
	public int m_iAtkRange;					// NPC의 공격 거리
	public int m_iAtkAngle;					// NPC의 공격 각
	public int m_iAtkRate;					// NPC의 타격 빈도
	public int m_iEffectArea;				// NPC의 공격 영향력
	public int m_iTargetMode;				// 타겟 가능수
	public int m_iTargetNumber;				// 범위 공격시 최대로 칠 수 있는 수
	/// <summary>
	/// Timing fields use the same order as the item and avatar rows.
	/// </summary>
	public int m_iInitalTime;				// 준비시간
	public int m_iDeliverTime;				// 딜레이시간
	public int m_iDelayTime;				// 유지시간
	public int m_iDurationTime;				// 쿨다운시간
	/// <summary>
	/// Each type or skill is followed by its probability field.
	/// </summary>
	public int m_iMegaType;					// NPC 메가몹 타입
	public int m_iMegaTypeProb;				// NPC 메가몹 타입 확률
	public int m_iCorruptionType;			// 몹이 메가몹 뺏기
	public int m_iCorruptionTypeProb;		// 몹이 메가몹 뺏길 확률
	public int m_iActiveSkill1;				// NPC의 액티브 스킬1
	public int m_iActiveSkill1Prob;			// NPC의 액티브 스킬1 확률
	public int m_iActiveSkill2;				// NPC의 액티브 스킬2
	public int m_iActiveSkill2Prob;			// NPC의 액티브 스킬2 확률
	public int m_iActiveSkill3;				// NPC의 액티브 스킬3
	public int m_iActiveSkill3Prob;			// NPC의 액티브 스킬3 확률
	public int m_iSupportSkill;				// NPC의 서포트 스킬
	public int m_iPassiveBuff;				// NPC의 패시브 스킬
	/// <summary>
	/// Neck length, which sets the eating motion.
	/// </summary>
	public int m_iNeck;						// 목의 길이 -> 먹는 모션 달라질 걸
	public int m_iMesh;                     // 어떤 메쉬를 사용? 아마 의미없을 걸
	public int m_iTexture;					// 어떤 텍스쳐를 사용? 기본 텍스쳐
	public int m_iTexture2;					// 어떤 텍스쳐를 사용? 기본 텍스쳐2
	public int m_iIcon1;					// 나노폰에서 보여지는 아이콘
	public int m_iEffect;					// 몬스터의 갑작스런 이펙트로 인한 공격이펙트?
	public int m_iSound;					// 몬스터의 갑작스런 이펙트로 인한 공격사운드?
	/// <summary>
	/// Playback speeds are floats; walk speed itself is an int.
	/// </summary>
	public float m_fAnimationSpeed;			// 애니메이션 재생 속도
	public int m_iWalkSpeed;				// 걷는 속도
	public float m_fWalkAnimationSpeed;		// 걷는 애니메이션 재생 속도
	public float m_fRunAnimationSpeed;		// 뛰는 애니메이션 재생 속도
	public int m_iMapIcon;					// 미니맵에 뜨는 아이콘
	public int m_iLegStyle;					// 발로 뛰는지 지붕으롭함수옹아 다람쥐인지
	public int m_iBarkerType;				// 바커타입
	public int m_iMegaAni;					// 메가 애니메이션
	public int m_iActiveSkill1Ani;			// 액티브1 애니메이션
	public int m_iActiveSkill2Ani;			// 액티브2 애니메이션
	public int m_iSupportSkillAni;			// 서포트 애니메이션
	public int m_iMegaString;				// 메가 스킬 스트링
	public int m_iCorruptionString;			// 타락 후 공통 대사	
	public int m_iActiveSkill1String;		// 액티브1 스킬 스트링
	public int m_iActiveSkill2String;		// 액티브2 스킬 스트링
	public int m_iSupportSkillString;		// 서포트 스킬 스트링
	public int m_iBarkerNumber;				// 바커 번호
	public int m_iServiceNumber;			// 서비스 번호
}
