using UnityEngine;

// The rest of CnGuiLauncher: what cnLauncher calls when the player takes the launcher seat,
// and the placing of the gauge on the screen that OnGUI asks for.
public partial class CnGuiLauncher : MonoBehaviour {

	// A new seat starts with an empty gauge that is not held down.
	public void Start()
	{
		fPower = 0;
		bDown = false;
	}

	// Keeps the gauge window in the middle of the screen, whatever its size.
	void Repos()
	{
		winBack.x = (Screen.width - winBack.width) / 2;
		winBack.y = (Screen.height - winBack.height) / 2;
	}
}
