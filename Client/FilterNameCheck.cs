/// <summary>
/// A player's name check (sPCStyle.iNameCheck, the buddy list's iNameCheckFlag): a name is shown
/// only once it is approved (On_Default); until then the player shows as "Player" and a number.
/// </summary>
public enum FilterNameCheck
{
	Off = 0,
	On_Default = 1,
}
