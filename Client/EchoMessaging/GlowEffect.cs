using UnityEngine;

namespace EchoMessaging
{
	/// <summary>
	/// The camera's glow image effect: cnPlayerCamera switches it with the "SetEnable" message from
	/// the glow option and tints it with the map's filter colour.
	/// </summary>
	[AddComponentMenu("Image Effects/Glow")]
	public class GlowEffect : ImageEffectBase
	{
		public Color filterColor = Color.white;

		void SetEnable(bool bEnable)
		{
			enabled = bEnable;
		}

		void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
			material.SetColor("_Color", filterColor);
			ImageEffects.BlitWithMaterial (material, source, destination);
		}
	}
}
