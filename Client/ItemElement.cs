using System;

/// <summary>
/// Item row covering equipment, nano skills and buffs; name and comment are stored as numbers, not
/// text.
/// </summary>
[Serializable]
public class ItemElement : BaseTableElement {
	public int m_iItemNumber;                   // 아이템 번호
	public int m_iItemName;                     // 아이템명
	public int m_iComment;                   // 아이템 설명
	public int m_iTradeAble;                    // 거래가능
	public int m_iItemPrice;                    // 살때가격
	public int m_iItemSellPrice;                // 팔때가격
	public int m_iSellAble;                     // 판매가능
	public int m_iStackNumber;                  // 최대소지 개수
	public int m_iIcon;                         // 아이콘 번호
    /// <summary>
    /// The only float fields in the row: style multipliers against monsters.
    /// </summary>
    public float m_fStyleMod_TrumpMonster;       // 컴뱃스타일 : 몬스터 필살의 상성
    public float m_fStyleMod_Trumped;            // 컴뱃스타일 : 몬스터 대미지 상성
	public int m_iEquipLoc;                     // 장착 파츠
	public int m_iEquipType;                    // 아이템 종류
                                                // 나노스킬 관련 변수
	public int m_ibattery;                      // 나노를 장착하기 위해서 필요한 나노 배터리 수
	public int m_iBatteryDrain;                 // 나노 스킬 사용에 소모되는 나노 배터리 수
	public int m_iMinReqLev;                    // 필요Lev
	public int m_iMentor;                       // 사부님요구값
                                                // 스킬 관련 변수
	public int m_iAtkRange;                     // 공격거리
	public int m_iAtkAngle;                     // 공격각도
	public int m_iAtkRate;                      // 공격속도
	public int m_iEffectArea;                   // 영향을 끼치는 범위 
	public int m_iTargetMode;                   // 타겟모드
	public int m_iTargetNumber;                 // 최대타겟수
	public int m_iInitalTime;                   // 준비시간
	public int m_iDeliverTime;                  // 딜레이시간
	public int m_iDelayTime;                    // 유지시간
	public int m_iDurationTime;                 // 쿨다운시간
                                                 // 버프 관련 변수
	public int m_iUp_power;                     // 버프나 디버프를 당했을 경우의
	public int m_iUp_accuracy;                  // 변화량을 나타내는 수치
	public int m_iUp_protection;                // 각 캐릭터스탯에 상응하는 수치
	public int m_iUp_dodge;                     // 이 수치의 비율만큼 버프나 디버프
	public int m_iUp_runSpeed;                  // 가 적용됨. (%)
	public int m_iUp_swimSpeed;
	public int m_iUp_jumpHeight;
	public int m_iUp_jumpDistance;
	public int m_iUp_atkRate;
	public int m_iUp_effectArea;
	/// <summary>
	/// Percent bonuses added on top of fusion matter, candy and item find gains.
	/// </summary>
	public int m_iUp_addFusionMatter;           // 몹으로부터 얻는 FusionMatter에 추가되는 퍼센트
	public int m_iUp_addCandy;                  // 캔디양에 추가되는 퍼센트
	public int m_iUp_addItemfind;               // 아이템 발견 확률에 추가되는 퍼센트

	/// <summary>
	/// Mesh, textures, hit effect and sound are stored as numbers, not names.
	/// </summary>
	public int m_iMesh;                         // Mesh
	public int m_iTexture;                      // Texture
	public int m_iTexture2;                     // Texture
	public int m_iEffect1;                      // 타격 이펙트
	public int m_iSound1;                       // 타격 사운드

	/// <summary>
	/// Wear sex, rarity and point, group and defense ratio tweaks.
	/// </summary>
	public int m_iReqSex;                       // 아이템 착용 성별
	public int m_iRarity;                       // 아이템 레어도
	public int m_iPointRat;                     // 획득 포인트 비율 조정
	public int m_iGroupRat;                     // 센트럴차지또는 그룹뱅크로 획득되는 비율 조정
	public int m_iDefenseRat;                   // 방어력 보너스 비율 조정

	/// <summary>
	/// Effect and sound for the projectile.
	/// </summary>
	public int m_iEffect2;                      // 발사체 객체 이펙트
	public int m_iSound2;                       // 발사체 객체 사운드

	public int m_iStarterZoneEnabled;           // 스타터존에서 보여짐
}
