using UnityEngine;

/// <summary>
/// Helpers shared by the image effects: draws the source through the effect's material into the
/// destination.
/// </summary>
public class ImageEffects
{
	public static void BlitWithMaterial (Material material, RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit (source, destination, material);
	}
}
