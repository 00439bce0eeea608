/*
 * Draws a ribbon behind the moving object. MeshData holds trailLength centre points, oldest first.
 * Each LateUpdate pushes in points between the last one and the current position, then builds two
 * vertices per point. Init must run first, since it allocates the arrays and the mesh.
 */
using UnityEngine;

public partial class ParticleTrailController : MonoBehaviour {

	Mesh mesh;
	Color[] colors;

	Vector2[] uvs;
	Vector3[] vertices;

	int[] triangles;

	Vector3[] MeshData;

	float[] uvFactors;
	public bool bUVScroll = false;// switch between tile mode and scroll mode...

	float dTime = 0;
	public float fHeight = 1.0f;
	public int trailLength = 30;
	public float fTimes = 0.25f;

	/// <summary>
	/// Shifts every point down one slot and puts Pt last, so the oldest drops off. In scroll mode
	/// the UV pairs shift too, and the first pair wraps to the end.
	/// </summary>
	void SetNewEdgeLine(Vector3 Pt)
	{
		Vector2 uv0 = uvs[0];
		Vector2 uv1 = uvs[1];
		if (MeshData.Length == trailLength)
		{
			for (int i = 0; i < (MeshData.Length-1); i++)
			{
				MeshData[i] = MeshData[i+1];
				if (bUVScroll)
				{
					uvs[i*2+0] = uvs[i*2+2];
					uvs[i*2+1] = uvs[i*2+3];
				}
			}

			MeshData[MeshData.Length-1] = Pt;
		}

		if (bUVScroll)
		{
			uvs[(MeshData.Length-1)*2+0] = uv0;
			uvs[(MeshData.Length-1)*2+1] = uv1;
		}

	}
	void Start()
	{

	}

	/// <summary>
	/// Builds the trail's strip of trailLength point pairs at the current position, with its
	/// triangles, white vertex colours and UVs running along the trail.
	/// </summary>
	public void Init()
	{
		MeshData = new Vector3[trailLength];
		vertices = new Vector3[trailLength*2];
		uvs = new Vector2[trailLength*2];
		colors = new Color[trailLength*2];
		// Two triangles join each pair of neighbouring points, so there are trailLength-1 quads of
		// six indices.
		triangles = new int[(trailLength-1)*6];
		for (int i = 0; i < trailLength; i++)
		{
			MeshData[i] = transform.position;
			float u = i/(trailLength-1.0f);
			uvs[i*2+0] = new Vector2(u, 1.0f);
			uvs[i*2+1] = new Vector2(u, 0.0f);
			colors[i*2+0] = Color.white;
			colors[i*2+1] = Color.white;
		}
		for (int i = 0; i < (trailLength-1); i++)
		{
			triangles[i*6+0] = i*2+0;
			triangles[i*6+1] = i*2+1;
			triangles[i*6+2] = i*2+2;
			triangles[i*6+3] = i*2+1;
			triangles[i*6+4] = i*2+3;
			triangles[i*6+5] = i*2+2;
		}
		MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
		if (filter == null)
			filter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		mesh = new Mesh();
		filter.sharedMesh = mesh;
	}
	void LateUpdate ()
	{
		// The vertices are built as world offsets from the position, so clearing rotation keeps
		// the mesh from turning with the object.
		transform.rotation = Quaternion.identity;
		if (transform == null)
		{
			Destroy(gameObject);
			return;
		}
		Vector3 pt2 = transform.position;
		Vector3 pt1 = MeshData[MeshData.Length-1];
		// With fTimes 0.25, points go in at 0.25, 0.5 and 0.75 of the way, then the current
		// position: four new points a frame.
		for (float t = fTimes; t < 1.0f; t+= fTimes)
		{
			Vector3 ppt = Vector3.Lerp(pt1, pt2, t);
			SetNewEdgeLine(ppt);
		}
		SetNewEdgeLine(pt2);

		Vector3 direct = pt2 - pt1;
		direct.Normalize();

		Vector3[] topVec = new Vector3[MeshData.Length];

		dTime += Time.deltaTime;
		for (int i = 0; i < MeshData.Length; i++)
		{
			float num = (i)/(MeshData.Length-1.0f);
			// The ribbon twists one full turn along its length and spins at 720 degrees a second
			// around the direction of movement.
			Quaternion rotQuat = Quaternion.AngleAxis(num*360.0f + dTime*720.0f, direct);
			topVec[i] = rotQuat * Camera.mainCamera.transform.right;
		}
		mesh.Clear();

		// The last point's pair is written only in the final pass, because the loop stops one
		// short.
		for (int i = 0; i < (MeshData.Length-1); i++)
		{
			int j = i;
			vertices[i*2+0] = MeshData[i] + topVec[j]* (fHeight*0.5f) - transform.position;
			vertices[i*2+1] = MeshData[i] - topVec[j]* (fHeight*0.5f) - transform.position;
			if (i == (MeshData.Length-2))
			{
				j = i+1;
				vertices[i*2+2] = MeshData[i+1] + topVec[j]* (fHeight*0.5f) - transform.position;
				vertices[i*2+3] = MeshData[i+1] - topVec[j]* (fHeight*0.5f) - transform.position;
			}
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		
		mesh.colors = colors;
		mesh.uv = uvs;
	}
}
