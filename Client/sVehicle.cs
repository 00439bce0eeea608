/// <summary>
/// The vehicle a player rides (cnAvatarAnimation.iVehicle): 1 is the board, 2 the scooter.
/// </summary>
public enum sVehicle
{
	eBT_NONE = 0,
	eBT_LAPPUI = 1,
	eBT_REXPEDER = 2,
}
