/// <summary>
/// What a Status belongs to (Status.iType): NpcContainer marks its NPCs with 3.
/// </summary>
public enum ECN_TYPE
{
	NPC = 3,
}
