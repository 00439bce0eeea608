/*
 * Applies an edge-detection shader to the camera image through the shared material from
 * ImageEffectBase.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection")]
public class EdgeDetectEffect : ImageEffectBase
{
	public float threshold = 0.2f;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {

		// Squares the threshold before passing it, so 0.2 becomes 0.04.
		material.SetFloat("_Treshold", threshold*threshold);
		ImageEffects.BlitWithMaterial (material, source, destination);
	}
}
