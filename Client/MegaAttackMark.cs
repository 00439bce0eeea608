/*
 * Shows a square ground marker under kTargetPos for a limited time. Start runs as a coroutine: it
 * needs the shadow shader, loads a texture with a fallback, then raycasts down and either reuses
 * the hit MeshCollider's mesh or builds a heightmap patch from terrain, setting a _TexGen matrix
 * that centres the texture on the target. Update counts fMaxTimer down and destroys the object,
 * and OnDestroy frees the mesh that Start created.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class MegaAttackMark : MonoBehaviour
{
	public Vector3 kTargetPos;
	private Texture2D m_Texture;
	private Shader m_Shader;
	public float scale = 1;		//ƒƒbƒVƒ…‚ğ¶¬‚·‚éß‚Ìƒ}[ƒNƒTƒCƒY
	public float maxDistance = 8;		//ƒƒbƒVƒ…‚Ğ‚ÏŒ‹‚³‚ê‚éÅ‘åè€
	public float maxNegDistance = 1;
	public float offsetTerrain = 0.05f;
	public float offsetMesh = 0.07f;
	public int maxVertices = 1536;	//’¸“_‚Ì‘”
	const float maxVertexDist = 0.70710677f;
	public float fMaxTimer = 5.0f;

	Mesh mesh;

	// Use this for initialization
	IEnumerator Start()
	{
		m_Shader = Shader.Find("shadow");
		// Without the shader no material can be built, so setup ends and the marker is removed.
		if(!(bool)m_Shader)
		{
			Destroy(gameObject);
			yield break;
		}

		AssetLoader.ResultHolder pResult = new AssetLoader.ResultHolder();
		pResult.result = null;
		yield return AssetLoader.RequestLoad("Texture/mega_area_e01_1.dds", typeof(Texture2D), pResult);

		if(pResult.result != null)
		{
			m_Texture = (Texture2D)pResult.result;
		}
		else
		{
			// The fallback reuses the same holder; if both loads fail, the material gets no main
			// texture.
			yield return AssetLoader.RequestLoad("Texture/char_shadow.dds", typeof(Texture2D), pResult);
			if(pResult.result != null)
			{
				m_Texture = (Texture2D)pResult.result;
			}
		}
		
		if(m_Texture != null)
		{
			m_Texture.wrapMode = TextureWrapMode.Clamp;
		}

		mesh = new Mesh();

		//ƒŒƒ“ƒ_\İ’è
		renderer.enabled = true;
		renderer.material = new Material(m_Shader);
		renderer.material.mainTexture = m_Texture;

		//ƒƒbƒVƒ…‚Ì¶¬i•K—v‚È——L‚É¡•ñ‚Í–¢g—pj
		MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		// Cleared so that nothing is drawn unless the raycast below assigns a mesh.
		meshFilter.sharedMesh = null;
		RaycastHit hit;
		// Starts maxNegDistance above the target and reaches maxDistance, so with defaults any
		// surface from 1 above to 7 below the target is found.
		Ray ray = new Ray(kTargetPos + (Vector3.up * maxNegDistance), Vector3.down);
		if (Physics.Raycast(ray, out hit, maxDistance))
		{
			if (hit.collider.GetType() == typeof(MeshCollider))
			{
				Transform transChild = hit.collider.transform;
				if (transChild.tag != "Water")
				{
					transform.position = transChild.position + Vector3.up * offsetMesh;
					transform.rotation = transChild.rotation;
					transform.localScale = transChild.lossyScale;
					
					{
						//ƒeƒNƒXƒ`ƒƒÀ•WŒvZ
						Matrix4x4 l_matrix = transform.localToWorldMatrix;

						Matrix4x4 i = Matrix4x4.identity;
						// For a mesh-local point, row 0 works out to 0.5 + (worldX − kTargetPos.x)
						// / scale and row 1 to 0.5 + (worldZ − kTargetPos.z) / scale, so the
						// target sits at UV 0.5 and scale world units span 0..1; with scale 1, a
						// point +0.5 on X gets u = 1.
						i[0] = l_matrix[0] / scale;
						i[4] = l_matrix[4] / scale;
						i[8] = l_matrix[8] / scale;
						i[12] =  0.5f - ((kTargetPos.x - l_matrix[12]) / scale);

						i[1] = l_matrix[2] / scale;
						i[5] = l_matrix[6] / scale;
						i[9] = l_matrix[10] / scale;
						i[13] =  0.5f - ((kTargetPos.z - l_matrix[14]) / scale);

						renderer.material.SetMatrix("_TexGen", i);
					}
					meshFilter.sharedMesh = ((MeshCollider)hit.collider).sharedMesh;
				}
			}
			else if(hit.collider.GetType() == typeof(TerrainCollider))
			{
				transform.position = hit.transform.position + Vector3.up * offsetTerrain;
				transform.rotation = hit.transform.rotation;
				transform.localScale = Vector3.one;
				
				Vector3 diff = kTargetPos - transform.position;

				{
					Matrix4x4 i = Matrix4x4.identity;
					i[0] = 1 / scale;
					i[4] = 0;
					i[8] = 0;
					i[12] = 0.5f - (diff.x / scale);

					i[1] = 0;
					i[5] = 0;
					i[9] = 1 / scale;
					i[13] = 0.5f - (diff.z / scale);

					renderer.material.SetMatrix("_TexGen", i);
				}

				TerrainData tData = ((TerrainCollider)hit.collider).terrainData;

				float interval = tData.size.x / (tData.heightmapWidth - 1);
				float interval2 = tData.size.z / (tData.heightmapHeight - 1);

				// Sample indices cover the marker plus a one-sample margin on each side; e.g.
				// 500-wide terrain with 513 samples gives interval ≈ 0.977, and diff.x 100 with
				// scale 1 gives start 100 and end 104, five columns.
				int startWid = (int)Mathf.Floor((diff.x - scale * 0.5f) / interval) - 1;
				int startHei = (int)Mathf.Floor((diff.z - scale * 0.5f) / interval2) - 1;

				int endWid = (int)Mathf.Ceil((diff.x + scale * 0.5f) / interval) + 1;
				int endHei = (int)Mathf.Ceil((diff.z + scale * 0.5f) / interval2) + 1;

				if (startWid < 0) startWid = 0;
				if (startHei < 0) startHei = 0;
				if (endWid > tData.heightmapWidth - 1) endWid = tData.heightmapWidth - 1;
				if (endHei > tData.heightmapHeight - 1) endHei = tData.heightmapHeight - 1;

				meshFilter.sharedMesh = mesh;
				tData.GetSubMesh(startWid, startHei, endWid - startWid + 1, endHei - startHei + 1, mesh);
			}
		}

		yield return 0;
	}

	void Update()
	{
		// The countdown starts with the first Update, even while Start is still waiting on a
		// texture load.
		fMaxTimer -= Time.deltaTime;

		if (fMaxTimer < 0.0f)
		{
			GameObject.Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		// Only the mesh made in Start is destroyed; a collider's mesh borrowed by the filter is
		// left alone.
		if (mesh != null)
		{
			Destroy(mesh);
		}
	}
}
