using UnityEngine;

[AddComponentMenu("")]
[RequireComponent (typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
	/// Provides a shader property that is set in the inspector
	/// and a material instantiated from the shader
	public Shader shader;
	private Material m_Material;
		
	// Called when start
	protected void Start ()
	{		
		// Disable if we don't support image effects
		if (!SystemInfo.supportsImageEffects) {
			// Returns early so the shader is not checked on hardware without image effect support.
			enabled = false;
			return;
		}
		
		// Disable the image effect if the shader can't
		// run on the users graphics card
		if (!shader.isSupported) {
			enabled = false;
		}
	}
	
	protected Material material {
		get {
			// Created on first use, and again after OnDisable has destroyed it.
			if (m_Material == null) {
				m_Material = new Material (shader);
				// Hidden and never saved, so it must be destroyed by hand, as OnDisable does.
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
	
	// On disable destroy the material
	protected void OnDisable() {
		if (m_Material) {
			DestroyImmediate(m_Material);
		}
	}
}
