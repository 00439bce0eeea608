/*
 * Software rasterizer that maps each texel of a width×height atlas to the world-space position and
 * normal of the mesh surface under it. For each renderer it moves vertices and normals to world
 * space, fits the UVs into that renderer's rect, and scans each triangle's pixel bounding box.
 * Barycentric coordinates from Triangle2D both test coverage and interpolate position and normal.
 * Results go into a row-major array, and later triangles or renderers overwrite earlier ones on
 * shared texels.
 */
using UnityEngine;

public class RasterizeWorldPosition
{
	public struct Triangle2D
	{
		Vector2 vert0;
		Vector2 vert1;
		Vector2 vert2;

		public Triangle2D( Vector2 vert0, Vector2 vert1, Vector2 vert2 )
		{
			this.vert0 = vert0;
			this.vert1 = vert1;
			this.vert2 = vert2;
		}

		/// <summary>
		/// Solves point = u*v0 + v*v1 + w*v2 with w = 1-u-v; for v0=(0,0), v1=(1,0), v2=(0,1) and
		/// point (0,0) this gives u=1, v=0, w=0.
		/// </summary>
		public Vector3 PointToBaryCentric( Vector2 point )
		{
			float a = vert0.x - vert2.x;
			float b = vert1.x - vert2.x;
			float c = vert2.x - point.x;
			float d = vert0.y - vert2.y;
			float e = vert1.y - vert2.y;
			float f = vert2.y - point.y;
			float u = (b*f - c*e) / (a*e - b*d);
			float v = (a*f - c*d) / (b*d - a*e);
			float w = 1f - u - v;

			Vector3 baryCentric = new Vector3( u, v, w );

			return baryCentric;
		}

		public bool IsPointInside( Vector2 point )
		{
			Vector3 bc = PointToBaryCentric( point );

			// Zero coordinates pass, so points on an edge or vertex count as inside.
			return bc.x >= 0 && bc.y >= 0 && bc.z >= 0;
		}
	}

	static public RasterizedPixel[] ComputePixels (Renderer[] renderers, Rect[] rects, int width, int height)
	{
		RasterizedPixel[] pixels = new RasterizedPixel[width * height];

		for (int rendererID = 0; rendererID < renderers.Length; rendererID++)
		{
			Renderer renderer = renderers[rendererID];

			Mesh mesh = ((MeshFilter) renderer.GetComponent(typeof(MeshFilter))).sharedMesh;
			int[] triangles = mesh.triangles;
			Vector3[] vertices = mesh.vertices;
			Vector3[] normals = mesh.normals;

			// The secondary UV set is used when the mesh has one, otherwise the primary UVs.
			Vector2[] uvs = mesh.uv2.Length > 0 ? mesh.uv2 : mesh.uv;

			Transform rendererTransform = renderer.transform;
			for (int i=0; i < vertices.Length; i++)
				vertices[i] = rendererTransform.TransformPoint( vertices[i] );

			for (int i=0; i < normals.Length; i++)
				normals[i] = rendererTransform.TransformDirection( normals[i] );

			Rect rect = rects[rendererID];
			// UVs in 0..1 are placed inside this renderer's rect; rect (0.5, 0, 0.5, 0.5) maps uv
			// (1,1) to (1, 0.5).
			for (int i=0; i < uvs.Length; i++)
				uvs[i] = new Vector2( rect.width * uvs[i].x + rect.x, rect.height * uvs[i].y + rect.y );

			for (int i=0; i<triangles.Length; i += 3)
			{
				int index1 = triangles[i];
				int index2 = triangles[i+1];
				int index3 = triangles[i+2];

				Vector2 uv1 = uvs[index1];
				Vector2 uv2 = uvs[index2];
				Vector2 uv3 = uvs[index3];

				Vector2 pos1 = new Vector2( uv1.x * width, uv1.y * height );
				Vector2 pos2 = new Vector2( uv2.x * width, uv2.y * height );
				Vector2 pos3 = new Vector2( uv3.x * width, uv3.y * height );
				Triangle2D tr = new Triangle2D( pos1, pos2, pos3 );

				// x..y is the column range and z..w the row range, floored and ceiled so every
				// pixel the triangle touches is visited; the loops below exclude the upper bound.
				Vector4 bounds = new Vector4(
					Mathf.Floor( Mathf.Min(Mathf.Min(pos1.x, pos2.x), pos3.x) ),
					Mathf.Ceil( Mathf.Max(Mathf.Max(pos1.x, pos2.x), pos3.x) ),
					Mathf.Floor( Mathf.Min(Mathf.Min(pos1.y, pos2.y), pos3.y) ),
					Mathf.Ceil( Mathf.Max(Mathf.Max(pos1.y, pos2.y), pos3.y) )
				 );

				for (float pixelx = bounds.x; pixelx < bounds.y; pixelx++)
				{
					for (float pixely = bounds.z; pixely < bounds.w; pixely++)
					{
						int px = (int) pixelx;
						int py = (int) pixely;

						// Coverage and interpolation are taken at the pixel centre.
						Vector2 pixelPos = new Vector2( pixelx+.5f, pixely+.5f );

						bool antialiasing = true;

						if (px < 0 || px >= width)
							continue;

						if (py < 0 || py >= height)
							continue;

						// A pixel whose centre lies outside is still kept when any of its four
						// corners is inside, so edge texels get surface data; their barycentric
						// values then extrapolate slightly beyond the triangle.
						if (!tr.IsPointInside( pixelPos ))
						{
							if (!antialiasing)
								continue;

							if (	!tr.IsPointInside( pixelPos + new Vector2(-.5f, -.5f) ) &&
									!tr.IsPointInside( pixelPos + new Vector2(-.5f,  .5f) ) &&
									!tr.IsPointInside( pixelPos + new Vector2( .5f, -.5f) ) &&
									!tr.IsPointInside( pixelPos + new Vector2( .5f,  .5f) ) )
									continue;
						}

						Vector3 baryCentric = tr.PointToBaryCentric( pixelPos );
						Vector3 position = vertices[ index1 ] * baryCentric.x + vertices[ index2 ] * baryCentric.y + vertices[ index3 ] * baryCentric.z;
						Vector3 normal = normals[ index1 ] * baryCentric.x + normals[ index2 ] * baryCentric.y + normals[ index3 ] * baryCentric.z;

						RasterizedPixel pr = new RasterizedPixel();
						pr.position = position;
						pr.normal = normal;
						pr.triangle = i/3;
						pr.renderer = renderer;
						// A later triangle covering the same texel replaces this one.
						pixels[ py * width + px ] = pr;
					}
				}
			}
		}

		return pixels;
	}
}
