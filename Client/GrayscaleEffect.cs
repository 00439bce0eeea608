using UnityEngine;

// The main camera's grey-scale image effect: ResurrectMode switches it on while the player is dead
// and off on revival. The shader turns the picture grey, blended by rampOffset.
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Grayscale")]
public class GrayscaleEffect : ImageEffectBase
{
	public float rampOffset = 0;

	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat("_RampOffset", rampOffset);
		ImageEffects.BlitWithMaterial (material, source, destination);
	}
}
