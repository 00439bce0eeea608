using UnityEngine;

public class JalvelorColorSetup : MonoBehaviour
{
	public float fogDepth;

	public Color fogColor;

	public Color skyColor;

	public Color lightColor;

	public int x;

	public int y;

	void Start()
	{
		// Passes this jalvelor's colours and fog depth on to JalvelorLoader once, at start.
		JalvelorLoader.SetJalvelorColors(x, y, fogColor, skyColor, lightColor, fogDepth);
	}
}
