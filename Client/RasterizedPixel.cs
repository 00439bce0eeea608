using UnityEngine;

/// <summary>
/// One texel of RasterizeWorldPosition.ComputePixels: the world position and normal of the surface
/// at the texel, the triangle it came from and the renderer that owns it.
/// </summary>
public struct RasterizedPixel
{
	public Vector3 position;
	public Vector3 normal;
	public int triangle;
	public Renderer renderer;
}
