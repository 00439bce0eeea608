/*
 * Bakes ambient occlusion into a texture by mapping each texel to a world surface point and normal
 * through RasterizeWorldPosition.ComputePixels. A fixed set of hemisphere rays, rotated from +Z
 * onto that normal, is then cast with Physics.Raycast. Each ray that hits nothing within rayLength
 * adds its weight, and the texel becomes white scaled by the unblocked share of total weight.
 */
using UnityEngine;

public class AmbientOcclusion : MonoBehaviour
{
	public struct WeightedRay
	{
		public float weight;
		public Vector3 direction;
	}

	/// <summary>
	/// Builds unit directions on the +Z hemisphere: numDivisions² rays in the +x,+y quadrant,
	/// mirrored into the other three quadrants, plus five axis rays, each weighted by its z
	/// component; numDivisions 2 gives 4*4+5 = 21 rays.
	/// </summary>
	static WeightedRay[] GetRays (int numDivisions)
	{
		Vector3[] rays = new Vector3[numDivisions * numDivisions * 4 + 5];
		// Dividing by numDivisions+1 keeps t strictly between 0 and 1, so numDivisions 2 gives
		// heights 1/3 and 2/3.
		float rcpCount = numDivisions + 1;
		int rayIndex = 0;

		for (int i=0; i<numDivisions; i++)
		{
			float t = (i+1f) / rcpCount;
			float u = Mathf.Asin(t);
			for (int k=0; k<numDivisions; k++)
			{
				// Azimuth v also stays strictly inside (0, π/2), so the seams are covered only by
				// the mirrored copies and the axis rays.
				float v = (k+1f) / rcpCount * Mathf.PI/2;
				rays[rayIndex].x = Mathf.Cos(u) * Mathf.Cos(v);
				rays[rayIndex].y = Mathf.Cos(u) * Mathf.Sin(v);
				rays[rayIndex].z = t;
				rayIndex++;
			}
		}

		int numRays = rayIndex;

		for (int i=0; i<numRays; i++)
		{
			rays[rayIndex].x = rays[i].x;
			rays[rayIndex].y = -rays[i].y;
			rays[rayIndex].z = rays[i].z;
			rayIndex++;
		}

		for (int i=0; i<numRays; i++)
		{
			rays[rayIndex].x = -rays[i].x;
			rays[rayIndex].y = rays[i].y;
			rays[rayIndex].z = rays[i].z;
			rayIndex++;
		}

		for (int i=0; i<numRays; i++)
		{
			rays[rayIndex].x = -rays[i].x;
			rays[rayIndex].y = -rays[i].y;
			rays[rayIndex].z = rays[i].z;
			rayIndex++;
		}

		// The four axis rays in the XY plane get weight 0 below, so they change neither visibility
		// nor totalWeight.
		rays[rayIndex].x = 1;		rays[rayIndex].y = 0;		rays[rayIndex].z = 0;		rayIndex++;
		rays[rayIndex].x = -1;		rays[rayIndex].y = 0;		rays[rayIndex].z = 0;		rayIndex++;
		rays[rayIndex].x = 0;		rays[rayIndex].y = 1;		rays[rayIndex].z = 0;		rayIndex++;
		rays[rayIndex].x = 0;		rays[rayIndex].y = -1;		rays[rayIndex].z = 0;		rayIndex++;
		rays[rayIndex].x = 0;		rays[rayIndex].y = 0;		rays[rayIndex].z = 1;		rayIndex++;

		WeightedRay[] wRays = new WeightedRay[rayIndex];

		for (int i=0; i<rayIndex; i++)
		{
			wRays[i].direction = rays[i];
			wRays[i].weight = Vector3.Dot(Vector3.forward, rays[i]);
		}

		return wRays;
	}


	public static void CalculateAmbientOcclusion (Renderer[] renderers, Rect[] rects, Texture2D ambient, int sampleCount, float rayLength)
	{
		// Obtain the rasterized surface points for every texel
		RasterizedPixel[] rasterizedPixels = RasterizeWorldPosition.ComputePixels(renderers, rects, ambient.width, ambient.height);

		// sampleCount is the division count per axis, not the total ray count.
		WeightedRay[] rays = GetRays(sampleCount);

		// Generate AO
		for (int y=0; y<ambient.height; y++)
		{
			for (int x=0; x<ambient.width; x++)
			{
				RasterizedPixel sample = rasterizedPixels[y * ambient.width + x];

				float visibility = 0;
				float totalWeight = 0;
				for (int i=0; i<rays.Length; i++)
				{
					// Rotating +Z onto the interpolated normal turns the stored hemisphere into
					// this texel's outward hemisphere.
					Vector3 direction = Quaternion.FromToRotation(Vector3.forward, sample.normal) * rays[i].direction;

					if (!Physics.Raycast(sample.position, direction, rayLength))
						visibility += rays[i].weight;

					totalWeight += rays[i].weight;
				}

				// totalWeight includes 1 from the +Z axis ray, so the division stays defined even
				// when sampleCount is 0.
				ambient.SetPixel(x, y, Color.white * (visibility / totalWeight));
			}
		}

		ambient.Apply();
	}
}
