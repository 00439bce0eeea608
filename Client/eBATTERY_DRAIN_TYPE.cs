/// <summary>
/// How a skill pays its nano battery (SkillElement.m_iBatteryDrainType): ACTIVE skills drain it
/// when used, and only they get targeting and the cooldown overlay.
/// </summary>
public enum eBATTERY_DRAIN_TYPE
{
	ACTIVE = 1,
}
