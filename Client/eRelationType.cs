/// <summary>
/// An NPC's team (NpcTableElement.m_iTeam, copied to Status.iTeam): team 1 is friendly, the NPCs a
/// player can talk to; any other team is hostile.
/// </summary>
public enum eRelationType
{
	Friend = 1,
}
