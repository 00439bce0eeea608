// The player's avatar as the tutorial's camera scenes hold it: the avatar and the camera whose
// mouse sensitivity they turn down while the camera pans.
public static class users
{
	public static UnityEngine.Transform avatar;
	public static cnPlayerCamera avatarai;
}
