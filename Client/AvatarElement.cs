using System;

/// <summary>
/// Avatar stat row; movement and view values step from 15 down to -15.
/// </summary>
[Serializable]
public class AvatarElement : BaseTableElement {
	public int m_iPower;           // A : 공격력 10, 9, 8, 7 ...  B : 공격력
	public int m_iAccuracy;      // A : 명중율 15 10 5 0 -5  B : 명중율
	public int m_iProtection;   // A : 방어력 10, 9, 8, 7 ...  B : 방어력
	public int m_iDodge;          // A : 회피력 15 10 5 0 -5  B : 회피력
	public int m_iRunSpeed;      // 15 10 8 5 0 -5 -10 -15
	public int m_iSwimSpeed;    // 15 10 8 5 0 -5 -10 -15
	public int m_iJumpHeight;   // 15 10 8 5 0 -5 -10 -15
	public int m_iJumpDistance; // 15 10 8 5 0 -5 -10 -15
	public int m_iViewAngle;    // 15 10 8 5 0 -5 -10 -15
	public int m_iViewDistance; // 15 10 8 5 0 -5 -10 -15
	public int m_iAtkRange;     // 1 2 3 4 5 ~ 20
	/// <summary>
	/// Width of the front arc hit at once, from 0 to 22.
	/// </summary>
	public int m_iAtkAngle;     // 0 1 2 3 4 5 ~ 22 (한번에 공격할 수 있는 정면의 범위)
	public int m_iEffectArea;   // 1 2 3 4 5 6 7 8
	public int m_iTargetMode;   // 멀티권,단일권
	public int m_iTargetNumber; // 1 2 3 4 5 6 7 8
	/// <summary>
	/// The four timing fields count tenths of a second, so 30 means 3 seconds.
	/// </summary>
	public int m_iInitialTime;  // 5 : 0.5초
	public int m_iDeliverTime;  // 30 : 3초
	public int m_iDelayTime;    // 5 : 0.5초
	public int m_iDurationTime; // 50 : Cooldown 5초
	public int m_iBonusUp;      // 보너스 뻥튀기 공식 (레벨업할때)
}
