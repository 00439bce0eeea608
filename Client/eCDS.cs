/// <summary>
/// Slots of the event that GameFrame hands to Status for a skill result or a time-buff tick:
/// the server's result record, the caster (or the tick's second record), the skill type, and the
/// user id of a recall.
/// </summary>
public enum eCDS
{
	SERVERPACKET = 0,
	DFUNC1 = 1,
	RESULT = 2,
	DFUNC = 3,
}

/// <summary>
/// Priority of a buff effect (EffectController's priority: 0 passes at any particle setting): the
/// own avatar's effects load at state priority, every other character's at very low priority (GU2).
/// </summary>
public enum EFFECT_PRIORITY
{
	EFXPT_STATE = 0,
	EFXPT_VLOW = 2,
}

/// <summary>
/// Skill kinds that Status.GetSkillBuff names and eSkillType has no member for (damage-over-time
/// kinds, the slowing and the GRU state). They are numbered past eSkillType, so a server type never
/// matches them.
/// </summary>
public enum eSKT
{
	POT_POISON = 100,
	DN_MOVE,
	DOT_TOXIC,
	DOT_FIRE,
	DOT_COLD,
	DOT_ELEC,
	P2P_UP_GRU_STATE,
}

/// <summary>
/// The special state's top bit (csDefines names the others): while it is set the character's name
/// and shadow are hidden (Status.ProcessSpecialState and SetSpecialState).
/// </summary>
public enum ePC_STATE_FLAG
{
	ePC_STATE_FLAG__LIGHT = -128,
}

/// <summary>
/// Status.iType of a player's avatar (the own one, or another player's); NPCs are 3.
/// </summary>
public class SelfDefine
{
	public enum eAvatarType
	{
		AVATAR_OWN = 1,
		AVATAR_OTHER = 2,
	}
}

/// <summary>
/// The sizes of the avatar colour palettes (bsddata): skin colours 1 to 12 and hair colours 1 to
/// 18, as character creation draws them; UserContainer takes the colour less one as the index.
/// </summary>
public enum ePC_STYLE_INDEX
{
	PC_STYLE_SKIN_COLOR_MAX = 12,
	PC_STYLE_HAIR_COLOR_MAX = 18,
}
