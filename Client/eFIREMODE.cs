/// <summary>
/// A weapon's target mode (ItemElement.m_iTargetMode) as cnAvatarAttack fires it: the melee modes
/// strike at once (1 is melee, as the equip popup's hints number it; the knuckle mode is numbered
/// here), 5 is the rocket-style shot and 6 the thrown grenade (cnWarHead's flight modes 5 and 6).
/// </summary>
public enum eFIREMODE
{
	SWORD = 1,
	KNUCKLE = 3,
	INSTANTKILLSHOOT = 5,
	GRENADETHROW = 6,
}

/// <summary>
/// Nano skill kinds (SkillElement.m_iSkillType) that work only in an instance map once a recall
/// point is registered (cnAvatarAttack and cnOwnAvatarSkill: the spring jumps). eSkillType has no
/// member for them, so they are numbered past it.
/// </summary>
public enum eCn_skillType
{
	Nskt_Spring_Top = 110,
	Nskt_Spring_East,
}

/// <summary>
/// cnOwnAvatarStatus.iRXCom: the map number of the registered recall point, 0 when there is none.
/// </summary>
public enum eRX_COMMAND_TYPE
{
	RXCOM_NONE = 0,
}

/// <summary>
/// Bullet rows (BulletContainer's table) that cnAvatarAttack fires without a weapon of its own:
/// the bare-handed hit is the table's first row.
/// </summary>
public enum eFX_ID
{
	SPLASH = 1,
}
