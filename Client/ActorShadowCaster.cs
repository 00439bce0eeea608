/*
 * Projects a blob shadow under the parent actor and tints the actor's materials by the light on
 * the ground below it. Start records the actor's materials through RegisterModelReady. If
 * PreloadAssets has already found the shader and texture, Start also gives the renderer a material
 * that uses them. Each update casts a ray down from above the parent, then uses either a hit mesh
 * collider's mesh or a patch cut from a hit terrain as the shadow mesh, and sets a _TexGen matrix
 * that centres the shadow texture on the parent. On terrain, a lightmap colour sampled under the
 * parent multiplies the stored base colours of the actor's materials, and OnUpdate also passes it
 * to overhit.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public partial class ActorShadowCaster : MonoBehaviour
{
	private const float		maxVertexDist = 0.70710677f; // 1 / 2 * sqrt(2) for diff between unit cube vert and origin
	//----------------------------------------------------------------------//
	public float			groundY;	// transform.parent.position.y
	/// <summary>
	/// World width the shadow texture covers; both _TexGen matrices divide by it, and the terrain
	/// patch spans this width around the parent.
	/// </summary>
	public float			scale	= 1.0f;
	/// <summary>
	/// Length of the downward ray, whose start is maxNegDistance above the parent; with the
	/// defaults it reaches 7 units below the parent's pivot.
	/// </summary>
	public float			maxDistance		= 8.0f;
	public float			maxNegDistance	= 1.0f;
	/// <summary>
	/// Lifts the shadow above the surface it copies, for terrain hits and mesh hits respectively.
	/// </summary>
	public float			offsetTerrain	= 0.07f;
	public float			offsetMesh		= 0.07f;
    public int              maxVertices     = 1536;
    public bool             bAutoUpdate     = true;
    public delegate void    CheckOverHit(Color col);
    /// <summary>
    /// Set by SetupRenderOptions; while it is false, OnEnable switches the component off again.
    /// </summary>
    private bool            isEnabledInOptions = true;

    //----------------------------------------------------------------------//
    private Vector3			lastPosition;
	/// <summary>
	/// With lastPosition, the parent pose at the last recompute, used to skip work while the actor
	/// stands still.
	/// </summary>
	private Quaternion		lastRotation;
	/// <summary>
	/// Parallel to actorMaterialColors, which holds each material's colour when it was registered,
	/// so repeated tinting starts from that base colour and does not compound.
	/// </summary>
	private Material[]		actorMaterials;
	private Color[]			actorMaterialColors;
	private Mesh			mesh;
	private MeshFilter		mf;

	/// <summary>
	/// Shared by every instance; PreloadAssets has to fill both fields before Start, or no shadow
	/// material is created.
	/// </summary>
	private static Texture2D	ms_ShadowTexture;
	private static Shader		ms_ShadowShader;

    public CheckOverHit overhit = null;

    //----------------------------------------------------------------------//
    public static void PreloadAssets()
	{
		ms_ShadowShader = Shader.Find("shadow");
		if (ms_ShadowShader == null)
		{
			Logger.Log("Unable to find shadow.shader for Actor use");
		}

		// Clamp repeats the edge pixels instead of tiling, so UVs outside 0..1 do not show the
		// blob again.
		ms_ShadowTexture = AssetLoader.Load("Texture/char_shadow.dds",typeof(Texture2D)) as Texture2D ;
		if (ms_ShadowTexture)
			ms_ShadowTexture.wrapMode = TextureWrapMode.Clamp;
	}

    /// <summary>
    /// Each of the three actor layers can have its shadow turned off in the graphics options, and a
    /// parent on any other layer keeps its shadow. The result takes effect at the next OnEnable.
    /// </summary>
    public void SetupRenderOptions()
    {
        isEnabledInOptions = true;
        if(transform.parent.gameObject.layer == LayerMask.NameToLayer("Npc") 
            && !cnOption.graphicOption.GetNpcShadows() )
        {
            isEnabledInOptions = false;
        }
        if(transform.parent.gameObject.layer == LayerMask.NameToLayer("User") 
            && !cnOption.graphicOption.GetPlayerShadows())
        {
            isEnabledInOptions = false;
        }
        if(transform.parent.gameObject.layer == LayerMask.NameToLayer("OwnUser") 
            && !cnOption.graphicOption.GetOwnPlayerShadow())
        {
            isEnabledInOptions = false;
        }
        
    }
	IEnumerator Start()
	{
		groundY = transform.parent.position.y;

		RegisterModelReady();

		if (ms_ShadowShader != null && ms_ShadowTexture != null)
		{
			renderer.material = new Material(ms_ShadowShader);
			renderer.material.mainTexture = ms_ShadowTexture;
		}
		else
		{
			Logger.LogError("Failed preloading shadow texture or shader");
		}

		yield return 0; //register for notification after everything else is initializeds
		
		OptionObserver.RegisterForNotifications(gameObject);
	}

	void OnEnable()
	{
		mf = GetComponent(typeof(MeshFilter)) as MeshFilter;

        // Disabling here makes OnUpdate and OnUpdateNano return at their enabled check.
        if(!isEnabledInOptions)
        {
            enabled = false;
            return;
        }
		if (mesh == null) {
			mesh = new Mesh();
		}
        renderer.enabled = true;
		// Forces the next update to recompute even if the parent has not moved.
		bRefesh = true;    
    }

    void OnDisable()
    {
        if(mesh != null)
        {
            Destroy(mesh);
        }
        renderer.enabled = false;
    }

	public void OnUpdate()
	{
        if (!enabled || mesh == null) return;
		Transform trParent = transform.parent;

        // Beyond 30 units from the main camera the shadow is hidden and nothing is recomputed.
        if (Vector3.Distance(trParent.position, Camera.main.transform.position) > 30f)
        {
            renderer.enabled = false;
            return;
        }

        renderer.enabled = true;
		// The recompute is skipped when the rotation is unchanged, no refresh is pending and the
		// parent moved less than 0.5 × deltaTime; at 60 frames per second that is about 0.008
		// units.
		if (trParent.rotation == lastRotation &&
			!bRefesh)
		{
			if (trParent.position == lastPosition)
			{
				return;
			}
			if (Vector3.Distance(trParent.position, lastPosition) < 0.5f * Time.deltaTime)
			{
                return;
            }			
		}

        bRefesh = false;
		// determine shadow based on surface
		RaycastHit hit;
		Color overlay = Color.white;
			// The ray starts maxNegDistance above the parent, so it still hits a surface slightly
			// above the parent's pivot.
			if (Physics.Raycast(trParent.position + Vector3.up * maxNegDistance, Vector3.down, out hit, maxDistance))
			{
				groundY = hit.point.y;
				if (hit.collider.GetType() == typeof(MeshCollider))
				{
					Transform hitTransform = hit.collider.transform;
					if (hitTransform.tag != "Water")
					{
						Matrix4x4 matrixT;
						// The shadow takes the hit object's pose and scale, so the collider's
						// shared mesh drawn in the shadow's own space lines up with the surface.
						transform.position = hitTransform.position + Vector3.up * offsetMesh;
						transform.rotation = hitTransform.rotation;
						transform.localScale = hitTransform.lossyScale;

						matrixT = transform.localToWorldMatrix;

						// Matrix4x4 indices are column-major (column × 4 + row). Row 0 takes the
						// world-x row of localToWorld and row 1 the world-z row, each divided by
						// scale. A local vertex therefore gets u = (worldX − parentX)/scale + 0.5,
						// and v the same from z. With scale 1, a point 0.5 units along +x from the
						// parent gets u = 1.
						Matrix4x4 matrix = Matrix4x4.identity;
						matrix[0] = matrixT[0] / scale;
						matrix[4] = matrixT[4] / scale;
						matrix[8] = matrixT[8] / scale;
						matrix[12] = 0.5f - (trParent.position.x - matrixT[12]) / scale;
						matrix[1] = matrixT[2] / scale;
						matrix[5] = matrixT[6] / scale;
						matrix[9] = matrixT[10] / scale;
						matrix[13] = 0.5f - (trParent.position.z - matrixT[14]) / scale;

						renderer.material.SetMatrix("_TexGen", matrix);
						mf.sharedMesh = ((MeshCollider)hit.collider).sharedMesh;
					}
					else
					{
						mf.sharedMesh = null;
					}
				}
				else if (hit.collider.GetType() == typeof(TerrainCollider))
				{
					transform.position = hit.transform.position + Vector3.up * offsetTerrain;
					transform.rotation = hit.transform.rotation;
					transform.localScale = Vector3.one;

					// On terrain the shadow sits at the terrain origin with no scaling, so the
					// matrix is an axis-aligned map: u = 0.5 + (localX − the parent's x
					// offset)/scale, and v the same with z.
					Vector3 matrixPosition = trParent.position - transform.position;
					Matrix4x4 matrix = Matrix4x4.identity;
					matrix[0] = 1.0f / scale;
					matrix[4] = 0.0f;
					matrix[8] = 0.0f;
					matrix[12] = 0.5f - matrixPosition.x / scale;
					matrix[1] = 0.0f;
					matrix[5] = 0.0f;
					matrix[9] = 1.0f / scale;
					matrix[13] = 0.5f - matrixPosition.z / scale;

					renderer.material.SetMatrix("_TexGen", matrix);

					TerrainData mfTerrain = ((TerrainCollider)hit.collider).terrainData;

					// Spacing of heightmap samples in world units; for example, 1000 units over
					// 513 samples gives 1000/512 ≈ 1.95.
					float dx = mfTerrain.size.x / (mfTerrain.heightmapWidth - 1);
					float dz = mfTerrain.size.z / (mfTerrain.heightmapHeight - 1);

					float localposX = trParent.position.x - transform.position.x;
					float localposZ = trParent.position.z - transform.position.z;

					// The patch covers scale/2 on each side of the parent plus one sample of
					// margin. With dx 1.95, localposX 100 and scale 1, startX = floor(99.5/1.95) −
					// 1 = 49 and endX = ceil(100.5/1.95) + 1 = 53, which is five columns.
					int startX = (int)Mathf.Floor((localposX - scale * 0.5f) / dx) - 1;
					int startZ = (int)Mathf.Floor((localposZ - scale * 0.5f) / dz) - 1;

					int endX = (int)Mathf.Ceil((localposX + scale * 0.5f) / dx) + 1;
					int endZ = (int)Mathf.Ceil((localposZ + scale * 0.5f) / dz) + 1;

					// Clamping keeps a parent near the terrain edge from indexing outside the
					// heightmap.
					if (startX < 0)
						startX = 0;
					if (startZ < 0)
						startZ = 0;
					if (endX > mfTerrain.heightmapWidth - 1)
						endX = mfTerrain.heightmapWidth - 1;
					if (endZ > mfTerrain.heightmapHeight - 1)
						endZ = mfTerrain.heightmapHeight - 1;

					mf.sharedMesh = mesh;
					// The counts passed are the inclusive spans end − start + 1, and the patch
					// goes into this component's own mesh.
					mfTerrain.GetSubMesh(startX, startZ, endX - startX + 1, endZ - startZ + 1, mesh);

					{
					Texture2D lightmap = mfTerrain.lightmap;

						if (lightmap)
						{
							// The parent's offset divided by the terrain size gives the 0..1
							// lightmap coordinate under the actor. Without a lightmap, overlay
							// stays white and the tint leaves the base colours unchanged.
							float lmx = localposX / mfTerrain.size.x;
							float lmz = localposZ / mfTerrain.size.z;
							overlay = lightmap.GetPixelBilinear(lmx, lmz);
						}
					}
				}
				else
				{
					mf.sharedMesh = null;
				}
			}
			else
			{
				// With no hit, the ground is taken to lie maxDistance below the parent and no
				// shadow mesh is drawn.
				groundY = trParent.position.y - maxDistance;
				mf.sharedMesh = null;
			}

		lastPosition = trParent.position;
		lastRotation = trParent.rotation;

		// tint outline materials same as base materials
		for (int i = 0; i < actorMaterials.Length; i++)
		{
			// Each material gets its stored base colour times the overlay but keeps its current
			// alpha.
			Color origCol = actorMaterials[i].color;
			Color newCol = actorMaterialColors[i] * overlay;
			newCol.a = origCol.a;
			actorMaterials[i].color = newCol;
		}
		if( overhit != null )
            overhit(overlay);
	}

	/// <summary>
	/// Set by OnEnable and RegisterModelReady, and cleared when a recompute starts.
	/// </summary>
	private bool bRefesh;

	/// <summary>
	/// Called once the actor's model is in place: keeps the materials of the actor's renderers
	/// (all but the shadow's own) and their base colours, which the updates tint by the ground light.
	/// </summary>
	public void RegisterModelReady()
	{
		System.Collections.Generic.List<Material> materials = new System.Collections.Generic.List<Material>();
		foreach (Renderer r in transform.parent.GetComponentsInChildren(typeof(Renderer)))
		{
			// The shadow's own renderer is skipped so it is not tinted.
			if (r != renderer)
				materials.AddRange(r.materials);
		}
		actorMaterials = materials.ToArray();
		actorMaterialColors = new Color[actorMaterials.Length];
		for (int i = 0; i < actorMaterials.Length; i++)
			actorMaterialColors[i] = actorMaterials[i].color;
		bRefesh = true;
	}

	/// <summary>
	/// A lighter variant of OnUpdate. The ray length is fixed at 15, and a non-water mesh hit
	/// leaves the shadow mesh and pose as they were. A terrain hit updates only the matrix and the
	/// lightmap tint, without rebuilding the patch, and overhit is not called.
	/// </summary>
	public void OnUpdateNano()
	{
        if(!enabled || mesh == null) return;
		Transform trParent = transform.parent;

		if (Vector3.Distance(trParent.position, Camera.main.transform.position) > 30f)
		{
			renderer.enabled = false;
			return;
		}

		renderer.enabled = true;
		if (trParent.rotation == lastRotation && !bRefesh)
		{
			if (trParent.position == lastPosition)
			{
				return;
			}
			if (Vector3.Distance(trParent.position, lastPosition) < 0.5f * Time.deltaTime)
			{
				return;
			}
		}

        bRefesh = false;
        // determine shadow based on surface
		RaycastHit hit;
		Color overlay = Color.white;
		if (Physics.Raycast(trParent.position + Vector3.up * maxNegDistance, Vector3.down, out hit, 15f))
		{
			groundY = hit.point.y;
			if (hit.collider.GetType() == typeof(MeshCollider))
			{
				Transform hitTransform = hit.collider.transform;
				if (hitTransform.tag == "Water")
				{
					mf.sharedMesh = null;
				}
			}
			else if (hit.collider.GetType() == typeof(TerrainCollider))
			{
				transform.position = hit.transform.position + Vector3.up * offsetTerrain;
				transform.rotation = hit.transform.rotation;
				transform.localScale = Vector3.one;

				Vector3 matrixPosition = trParent.position - transform.position;
				Matrix4x4 matrix = Matrix4x4.identity;
				matrix[0] = 1.0f / scale;
				matrix[4] = 0.0f;
				matrix[8] = 0.0f;
				matrix[12] = 0.5f - matrixPosition.x / scale;
				matrix[1] = 0.0f;
				matrix[5] = 0.0f;
				matrix[9] = 1.0f / scale;
				matrix[13] = 0.5f - matrixPosition.z / scale;

				renderer.material.SetMatrix("_TexGen", matrix);

				TerrainData mfTerrain = ((TerrainCollider)hit.collider).terrainData;

				float localposX = trParent.position.x - transform.position.x;
				float localposZ = trParent.position.z - transform.position.z;

				Texture2D lightmap = mfTerrain.lightmap;
				if (lightmap)
				{
					float lmx = localposX / mfTerrain.size.x;
					float lmz = localposZ / mfTerrain.size.z;
					overlay = lightmap.GetPixelBilinear(lmx, lmz);
				}
			}
			else
			{
				mf.sharedMesh = null;
			}
        }
        else
        {
            // A miss still uses maxDistance, not the 15-unit ray length, for the ground height.
            groundY = trParent.position.y - maxDistance;
            mf.sharedMesh = null;
        }

		lastPosition = trParent.position;
		lastRotation = trParent.rotation;

		// tint outline materials same as base materials
		for (int i = 0; i < actorMaterials.Length; i++)
		{
			Color origCol = actorMaterials[i].color;
			Color newCol = actorMaterialColors[i] * overlay;
			newCol.a = origCol.a;
			actorMaterials[i].color = newCol;
		}
	}

    void Update()
    {
        // With bAutoUpdate off, the shadow changes only when OnUpdate or OnUpdateNano is called
        // from outside.
        if(bAutoUpdate)
        {
            OnUpdate();
        }
    }

}
