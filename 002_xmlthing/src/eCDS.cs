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
/// Effect tier of a buff tick: 0 for the own avatar, GU2 for every other character.
/// </summary>
public enum eTYPE
{
	GU2 = 1,
}
