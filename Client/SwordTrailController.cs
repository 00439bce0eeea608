/*
 * Draws a fading ribbon between two transforms, such as a blade's tip and base. MeshData holds the
 * last trailLength edges in this object's local space, oldest first. Init builds the fixed colors,
 * UVs and triangles and attaches a child mesh object. StartAnimating seeds every edge and enables
 * the component. LateUpdate then pushes curved in-between edges plus the current edge each frame
 * and rewrites the mesh.
 */
using UnityEngine;

public class SwordTrailController : MonoBehaviour {

	public int trailLength = 30;

	public Transform topPoint;
	public Transform bottomPoint;
	
	// used to reduce mesh deformation when extreme acceleration is sensed.
	public float mod =1.5f;
	
	// Mesh variables
	private Vector3[] vertices;
	private	int[] triangles;
	private Mesh mesh;
	private 		Color[] colors;
	private Vector2[] uvs;
	private float[] offsets;
	private float[] uvFactors;
	public MeshInfo[] MeshData;

	public Transform target;

	void SetNewEdgeLine(Vector3 topPoint, Vector3 bottomPoint)
	{
		// The check holds only after Init has sized the array. The edge at index 0 drops out,
		// every other edge moves down one place, and the new edge fills the last slot.
		if(MeshData.Length == trailLength)
		{
			for(int i=0; i < MeshData.Length-1; i++)
			{
				MeshData[i].top = MeshData[i+1].top;
				MeshData[i].bottom = MeshData[i+1].bottom;
			}
			
			MeshData[MeshData.Length-1].top = topPoint;
			MeshData[MeshData.Length-1].bottom = bottomPoint;
		}
	}
	
	/// <summary>
	/// Builds the ribbon: trailLength edges on a mesh object from SwordTrailManager under this
	/// transform, fading from the oldest edge to the newest. The trail runs at once when
	/// emitFromStart is set and waits for StartAnimating otherwise.
	/// </summary>
	public void Init(bool emitFromStart)
	{
		// trailLength must be at least 2. LateUpdate reads the second-last edge, and the alpha
		// divides by trailLength - 1.
		MeshData = new MeshInfo[trailLength];
		for (int i = 0; i < trailLength; i++)
			MeshData[i] = new MeshInfo();
		vertices = new Vector3[trailLength * 2];
		colors = new Color[trailLength * 2];
		uvs = new Vector2[trailLength * 2];
		triangles = new int[(trailLength - 1) * 6];
		for (int i = 0; i < trailLength; i++)
		{
			// Alpha and U run from 0 at the oldest edge to 1 at the newest. With 30 edges, edge 0
			// is invisible and edge 29 is opaque.
			float t = (float)i / (trailLength - 1);
			colors[i*2] = colors[i*2+1] = new Color(1f, 1f, 1f, t);
			uvs[i*2] = new Vector2(t, 0f);
			uvs[i*2+1] = new Vector2(t, 1f);
			if (i < trailLength - 1)
			{
				// Each pair of neighbouring edges forms a quad of two triangles, with 6 indices
				// per quad. Thirty edges give 174 indices.
				triangles[i*6+0] = i*2;   triangles[i*6+1] = i*2+1; triangles[i*6+2] = i*2+2;
				triangles[i*6+3] = i*2+2; triangles[i*6+4] = i*2+1; triangles[i*6+5] = i*2+3;
			}
		}
		GameObject meshObject = SwordTrailManager.CreateSwordTrailObject();
		// The mesh object sits at this transform's local origin with no rotation, so local-space
		// edge points line up with the mesh's vertices.
		meshObject.transform.parent = transform;
		meshObject.transform.localPosition = Vector3.zero;
		meshObject.transform.localRotation = Quaternion.identity;
		mesh = ((MeshFilter)meshObject.GetComponent(typeof(MeshFilter))).mesh;
		// Kept disabled so LateUpdate cannot run before StartAnimating has seeded the edges.
		enabled = false;
		if (emitFromStart)
			StartAnimating();
	}

	public void StartAnimating() 
	{
		if(topPoint == null || bottomPoint == null) {
			DestroyImmediate(this.gameObject);
			return;
		}

		if(enabled == false) {
			for(int i=0; i < MeshData.Length; i++) {
				// Every edge starts at the current blade position, so the first frame does not
				// stretch from the MeshInfo defaults.
				MeshData[i].top = transform.InverseTransformPoint(topPoint.position);
				MeshData[i].bottom = transform.InverseTransformPoint(bottomPoint.position);
			}
			enabled = true;
		}

	}
	
	public void StopAnimating() {
		if(enabled) {
			// After the mesh is cleared the trail disappears. A later StartAnimating seeds the
			// edges again because enabled is false.
			if(mesh)
				mesh.Clear();				
			enabled = false;
		}
	}
	
	void LateUpdate () 
	{
		if(topPoint == null || bottomPoint == null || transform == null) {
			Destroy(this.gameObject);
			return;
		}
		
		Vector3 inverseTopPoint = transform.InverseTransformPoint(topPoint.position);
		Vector3 inverseBottomPoint = transform.InverseTransformPoint(bottomPoint.position);

		// Dot product of this frame's top movement with the previous top step. It grows when the
		// tip keeps moving the same way, and it shifts the arc centers below.
		float scalar = Vector3.Dot(inverseTopPoint - MeshData[MeshData.Length - 1].top, MeshData[MeshData.Length - 1].top - MeshData[MeshData.Length - 2].top);
		
		// Adds in-between edges at fractions 0.2, 0.4, 0.6 and 0.8, so each frame pushes five
		// edges and drops the five oldest.
		for (float i = 0.2f; i < 1.0f; i += 0.2f)
		{
			Vector3 center = (MeshData[MeshData.Length-1].top + inverseTopPoint) * 0.5f;
			// The pivot is pushed back along the blade's top-to-bottom vector, so the slerp bends
			// the inserted tip points along an arc rather than a straight chord. The bottom pivot
			// below uses 2 instead of mod.
			center -=  (mod - scalar) * (MeshData[MeshData.Length-1].top - MeshData[MeshData.Length-1].bottom);
			Vector3 v1 =  MeshData[MeshData.Length-1].top - center;
			Vector3 v2 =   inverseTopPoint - center;
			Vector3 interpolatedtopPoint =  Vector3.Slerp (v1,v2,i);
			interpolatedtopPoint += center;


			center = (MeshData[MeshData.Length-1].bottom + inverseBottomPoint) * 0.5f;
			center -=   (2-scalar) * (MeshData[MeshData.Length-1].top - MeshData[MeshData.Length-1].bottom);
			v1 =  MeshData[MeshData.Length-1].bottom - center;
			v2 =   inverseBottomPoint - center;
			Vector3 interpolatedbottomPoint =  Vector3.Slerp (v1,v2,i);
			interpolatedbottomPoint += center;

			// Each call shifts the buffer, so the next fraction's pivot is built from the edge
			// just inserted.
			SetNewEdgeLine(interpolatedtopPoint, interpolatedbottomPoint);

		}


		SetNewEdgeLine(inverseTopPoint, inverseBottomPoint);
		
		mesh.Clear();



		for (int i = 0; i < MeshData.Length-1; i++) 
		{
		
			vertices[i*2+0] =  MeshData[i].top ; 
			vertices[i*2+1] =  MeshData[i].bottom ; 
			// The loop stops one edge early. The last pass also writes the final edge, so all
			// trailLength pairs are filled.
			if(i == MeshData.Length-2)
			{
				vertices[i*2+2] =  MeshData[i+1].top; 
				vertices[i*2+3] =  MeshData[i+1].bottom; 
			}

		}


		

		mesh.vertices = vertices;
		mesh.triangles = triangles;

		mesh.colors = colors;
		mesh.uv = uvs;


		
	}
	
	public class MeshInfo
	{
		public Vector3 top = Vector3.up;
		public Vector3 bottom = Vector3.zero;  
	}	
}
