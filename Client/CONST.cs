/// <summary>
/// Settings of the local server (cnVirtualServer): the player's HP cap for its heals, and what a
/// nano skill and a stamina charge cost.
/// </summary>
public class CONST
{
	public enum PC
	{
		HP = 1000,
	}

	public enum NANO
	{
		USE_STAMINA = 10,
		NEED_STAMINA = 0,
		CHARGE_STAMINA_NEED_BATTERY = 10,
	}
}
