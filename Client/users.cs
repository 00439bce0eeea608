// The player's avatar as the tutorial's camera scenes hold it: the avatar and the camera whose
// mouse sensitivity they turn down from the opening pan on. The camera outlives the tutorial's
// avatar, so the sensitivity it had is kept here and given back when the live avatar enters.
public static class users
{
	public static UnityEngine.Transform avatar;
	public static cnPlayerCamera avatarai;
	public static float fMouseSensivity;
}
