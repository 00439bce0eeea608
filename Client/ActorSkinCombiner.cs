/*
 * Builds an actor's body from equipment pieces and shapes it by height and shape values. Generate
 * merges the skinned meshes of every piece in clothes into one mesh on this object's
 * SkinnedMeshRenderer. It colours copies of their materials, remaps their bones onto actorBones,
 * then instantiates attachment prefabs on named bones. SetAnimationWrapMode prepares the additive
 * and plain height and shape animation states. Update drives the additive states every frame and
 * samples the plain ones once whenever height or shape changes; SetNewShape does the same sampling
 * on request. The baked mesh belongs to this component and is destroyed on rebuild and on disable.
 */
using System;
using UnityEngine;


[RequireComponent(typeof(SkinnedMeshRenderer))]
public class ActorSkinCombiner : MonoBehaviour
{
	/// <summary>
	/// Each value indexes the slots of Objcontain, AttachObject, Mains and Subs; Max is the slot
	/// count.
	/// </summary>
	public enum AttachName
	{
		Hat = 0,
		Glasses,
		LeftPistol,
		RightPistol,
		Back,
		Zipline,
		Max
	};
	
	//
	public GameObject[] clothes;
	public Texture[] primaryTextures;
	public Texture[] secondaryTextures;
	/// <summary>
	/// Skeleton that the pieces' index tables point into.
	/// </summary>
	public Transform[] actorBones;
	public Color skinColor;
	public Color hairColor;
	public bool female;
	public Texture 	mMainTexture;
	public Texture	mSubTexture;
	public float height;
	public float shape;
	/// <summary>
	/// Height and shape at the last sampling; Update and SetNewShape compare against these so they
	/// sample only after a change.
	/// </summary>
	public float oldHeight;
	public float oldShape;
	public GameObject[] AttachObject;
	public Texture[] Mains;
	public Texture[] Subs;
	 
	/// <summary>
	/// Attachments currently instantiated, one per AttachName slot.
	/// </summary>
	public GameObject[] Objcontain = new GameObject[((int)AttachName.Max)];
	
    /// <summary>
    /// Recurses so every descendant gets the layer.
    /// </summary>
    private void SetChildLayer(Transform tr, int layer)
    {
         
        tr.gameObject.layer = layer;
        foreach (Transform t in tr)
        {
            SetChildLayer(t, layer);
        }
    }
    
    // true로 하면 오픈.
    public void LinkObjectActive(AttachName aName, bool bActive)
    {
        if (Objcontain[(int)aName] != null)
        {
            Objcontain[(int)aName].SetActiveRecursively(bActive);
        }
    }
	/// <summary>
	/// Returns null when no prefab is given or no transform exists at path under this object;
	/// otherwise the clone hangs on that bone at the given local pose.
	/// </summary>
	private GameObject AttachGO(GameObject go, Texture main, Texture sub, string path, Vector3 position, Quaternion rotation)
	{
		if (go != null)
		{
			Transform t = transform.Find(path);
			if (t != null)
			{
				 
				GameObject goWork;
				
				goWork = (GameObject)Instantiate(go);
				goWork.transform.parent = t;
				goWork.transform.localPosition = position;
				goWork.transform.localRotation = rotation;
                goWork.transform.localScale = Vector3.one;
                // The bone's own local scale is reset to one as well.
                t.localScale = Vector3.one;
				goWork.animation.wrapMode =  WrapMode.Loop;
				
				Component[] list = goWork.GetComponentsInChildren(typeof(Renderer));
				foreach(Renderer ren in list)
				{
					// Materials named "main" or "sub" get the given texture only when one is
					// supplied, while the second check sets the matching _SpecMap either way.
					if(ren.material.name.Contains("main")
						&& main != null)
					{
						ren.material.SetTexture("_MainTex",main);
						ren.material.SetTexture("_SpecMap",mMainTexture);
					}
					else if(ren.material.name.Contains("sub")
						&& sub != null)
					{
						ren.material.SetTexture("_MainTex",sub);
						ren.material.SetTexture("_SpecMap",mSubTexture);
					}
					
					if(ren.material.name.Contains("main"))						
					{
						ren.material.SetTexture("_SpecMap",mMainTexture);
					}
					else if(ren.material.name.Contains("sub"))						
					{
						ren.material.SetTexture("_SpecMap",mSubTexture);
					}
				}
                // The attachment takes this object's layer.
                SetChildLayer(goWork.transform, gameObject.layer);
				return goWork;
			}
		}
		return null;
	}



	/// <summary>
	/// Found by SetAnimationWrapMode; Update keeps them enabled, with normalized time following
	/// height and shape.
	/// </summary>
	AnimationState heightAnimAdd;
	AnimationState shapeAnimAdd;
	
	public bool bInitShape = false;
	
	private void SetAnimationWrapMode()
	{
		// The assignment inside the condition stores the lookup, so a missing state leaves the
		// field null and its setup is skipped.
		if((heightAnimAdd = animation["height_Add"]))
		{
			heightAnimAdd.blendMode = AnimationBlendMode.Additive;
			heightAnimAdd.wrapMode = WrapMode.PingPong;
			heightAnimAdd.layer = 100;
			heightAnimAdd.weight = 1.0f;
		}
		
		if((shapeAnimAdd = animation["shape_Add"]))
		{
			shapeAnimAdd.blendMode = AnimationBlendMode.Additive;
			shapeAnimAdd.wrapMode = WrapMode.PingPong;
			shapeAnimAdd.layer = 100;
			shapeAnimAdd.weight = 1.0f;
		}
		if((animation["shape"]))
		{
			animation["shape"].wrapMode = WrapMode.PingPong;
		}
		
		if((animation["height"]))
		{
			animation["height"].wrapMode = WrapMode.PingPong;
		}
	}
	public void Generate()
	{
		// The first pass counts the skinned parts of all pieces so that the arrays below can be
		// sized.
		int count = clothes.Length;
		int cntPieces = 0;
		int i = 0;
		
		// 장비 숫자를 카운팅.
		for (i = 0; i < count; ++i)
		{
			if (clothes[i])
			{
				ActorWearSkinTable actorTable
					=  (clothes[i].GetComponent(typeof(ActorWearSkinTable)) as ActorWearSkinTable);
				
				if (actorTable == null)
				{
					Logger.LogError("Incorrect actor skin. Please reimport." + clothes[i].name, clothes[i]);
				}
				
				cntPieces += actorTable.skins.Length;
			}
		}
		
		SkinnedMeshRenderer[] meshes = new SkinnedMeshRenderer[cntPieces];
		Material[] materials = new Material[cntPieces];
		
		CombineInstance[] combine = new CombineInstance[cntPieces];
		 
		// 데이터 만들기
		cntPieces = 0;
		for (i = 0; i < count; ++i)
		{
			if (clothes[i])
			{
				 
				ActorWearSkinTable actorTable = (ActorWearSkinTable)clothes[i].GetComponent(typeof(ActorWearSkinTable));
				
				// Loop through each part in equipment skinned mesh.
				for (int j = 0; j < actorTable.skins.Length; ++j)
				{
					meshes[cntPieces] = actorTable.skins[j];
					// Each part gets a copy of its first shared material, so colouring it leaves
					// the asset untouched.
					materials[cntPieces] = new Material(actorTable.skins[j].sharedMaterials[0]);
					
					// "sub" materials take half the skin colour, the piece's secondary texture and
					// an emission scaled by the skin colour; the others take the piece's primary
					// texture.
					if (materials[cntPieces].name.Contains("sub"))
					{
						materials[cntPieces].color = skinColor * .5f;
						materials[cntPieces].mainTexture = secondaryTextures[i];
						materials[cntPieces].SetColor("_Emission",
										skinColor * materials[cntPieces].GetColor("_Emission"));
						
						if (materials[cntPieces].HasProperty("_SpecMap"))
						{
							materials[cntPieces].SetTexture("_SpecMap",mSubTexture);      
						}
					}
					else
					{
						materials[cntPieces].mainTexture = primaryTextures[i];
						if (materials[cntPieces].HasProperty("_SpecMap"))
						{
							materials[cntPieces].SetTexture("_SpecMap",mSubTexture);  		
						}
					}
					
					// This is checked after the sub/primary step, so a material whose name
					// contains both "sub" and "hair" ends with the hair colour.
					if (materials[cntPieces].name.Contains("hair"))
					{
						materials[cntPieces].color = hairColor * .5f;
						materials[cntPieces].SetColor("_Emission",
										hairColor * materials[cntPieces].GetColor("_Emission"));
						if (materials[cntPieces].HasProperty("_SpecMap"))
						{
							materials[cntPieces].SetTexture("_SpecMap",mSubTexture);  
						}
					}

					// Only submesh 0 of each part is combined, matching the single material taken
					// for it.
					combine[cntPieces].mesh = meshes[cntPieces].sharedMesh;
					combine[cntPieces].subMeshIndex = 0;
					cntPieces++;
				}
			}
		}
		
		
		// bones is the concatenation of each part's bone list in part order; for example, parts
		// with 3 and 2 bones fill slots 0–2 and 3–4.
		int cntBones = 0;
		Transform[][] bonesArray = new Transform[cntPieces][];
		for (i = 0; i < cntPieces; ++i)
		{
			bonesArray[i] = meshes[i].bones;
			cntBones += bonesArray[i].Length;
		}
		
		Transform[] bones = new Transform[cntBones];
		
		// 스킨 타입에따른, 본들 설정 둬주기.
		cntBones = 0;
		for (i = 0; i < cntPieces; ++i)
		{
			int[] indices;
						
			// The index table maps each bone slot of the part to an entry of actorBones, with
			// separate maps for the female and male skeletons.
			if (female)
			{
				indices = ((ActorWearIndexTable)meshes[i].GetComponent(typeof(ActorWearIndexTable))).transformIndicesF;
			}
			else
			{
				indices = ((ActorWearIndexTable)meshes[i].GetComponent(typeof(ActorWearIndexTable))).transformIndicesM;
			}
			
			int nBonesCnt = bonesArray[i].Length;
			for (int j = 0; j < nBonesCnt; ++j)
			{
				bones[j+cntBones] = actorBones[indices[j]];
			} 
			
			cntBones += nBonesCnt;
		}
		
					 
		Mesh baked = new Mesh();
		// mergeSubMeshes false keeps one submesh per part so they line up with the materials
		// array; useMatrices false ignores the transforms in combine.
		baked.CombineMeshes(combine, false, false);
		 
		// 데이터를 한장으로 저장.
		SkinnedMeshRenderer sRenderer = (SkinnedMeshRenderer)renderer;
		sRenderer.bones = bones;
		// The previous baked mesh is destroyed before the new one replaces it.
		if (sRenderer.sharedMesh)  DestroyImmediate(sRenderer.sharedMesh);
		sRenderer.sharedMesh = baked;
		sRenderer.sharedMaterials = materials;
	
		// Delete all attach object just in case...
		for (i = 0;	i < (int)AttachName.Max; ++i)
		{
			if (Objcontain[i] != null)
				DestroyImmediate(Objcontain[i]);
		}
		
		// Attach Mesh Additionally.
		// Hat attach
		Objcontain[0] = AttachGO(AttachObject[0], Mains[0], Subs[0], "Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head/Bip01 helmet01",
			Vector3.zero, Quaternion.Euler(90,0,0));
		
		// Glasses attach
		Objcontain[1] = AttachGO(AttachObject[1], Mains[1], Subs[1], "Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head/Bip01 glass01",
			Vector3.zero, Quaternion.Euler(90,0,0));
		
		// LeftPistol attach
		Objcontain[2] = AttachGO(AttachObject[2], Mains[2], Subs[2], "Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Bip01 Lweapon01",
			Vector3.zero, Quaternion.Euler(90,0,0));
		
		// RightPistol attach
		Objcontain[3] = AttachGO(AttachObject[3], Mains[3], Subs[3], "Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Rweapon01",
			Vector3.zero, Quaternion.Euler(90,0,0));

		// Zipline attach
		Objcontain[5] = AttachGO(AttachObject[5], Mains[5], Subs[5], "Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Rweapon01",
			Vector3.zero, Quaternion.Euler(90,0,0));

		// Back attach
		Objcontain[4] = AttachGO(AttachObject[4], Mains[4], Subs[4], "Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 back01",
			Vector3.zero, Quaternion.Euler(90,0,0));
		
		// The zipline shares the right-hand bone with the right pistol and starts hidden.
		LinkObjectActive(AttachName.Zipline,false);
		SetAnimationWrapMode();
	}
	
	void Update()
	{
		// Height control.
		if (heightAnimAdd) 
		{
			heightAnimAdd.enabled = true;
			heightAnimAdd.normalizedTime = height;
		}
		if (shapeAnimAdd) 
		{
			shapeAnimAdd.enabled = true;
			shapeAnimAdd.normalizedTime = shape;
		}
		
		// When height or shape has changed since the last sampling and SetNewShape is not running,
		// the plain clips are posed at those normalized times. They are sampled once and then
		// disabled, so the pose is applied without the clips playing on.
		if (oldHeight != height || oldShape != shape)
		{
			if (!bInitShape)
			{
				AnimationState heightAnim = animation["height"];
				AnimationState shapeAnim = animation["shape"];
				
				if (heightAnim)
				{
					heightAnim.enabled = true;
					heightAnim.normalizedTime = height;
					heightAnim.layer = 100;
					heightAnim.weight = 1.0f;
				}
				
				if (shapeAnim)
				{
					shapeAnim.enabled = true;
					shapeAnim.normalizedTime = shape;
					shapeAnim.layer = 100;
					shapeAnim.weight = 1.0f;
				}
				
				animation.Sample();
				
				if (heightAnim)
				{
					heightAnim.enabled = false;
				}
				if (shapeAnim)
				{
					shapeAnim.enabled = false;
				}
				
				oldHeight = height;
				oldShape = shape;
			}	
		}	
	}
	
	/// <summary>
	/// Applies a new height and shape at once: it refreshes the animation states and, if either
	/// value changed, samples the plain clips as Update does. bInitShape is raised meanwhile so
	/// that Update does not sample as well.
	/// </summary>
	public void SetNewShape()
	{
		SetAnimationWrapMode();
		
		if (oldHeight != height || oldShape != shape)
		{
			bInitShape = true;
			
			AnimationState heightAnim = animation["height"];
			AnimationState shapeAnim = animation["shape"];
			
			if (heightAnim)
			{
				heightAnim.enabled = true;
				heightAnim.normalizedTime = height;
				heightAnim.layer = 100;
				heightAnim.weight = 1.0f;
			}
			
			if (shapeAnim)
			{
				shapeAnim.enabled = true;
				shapeAnim.normalizedTime = shape;
				shapeAnim.layer = 100;
				shapeAnim.weight = 1.0f;
			}
			
			animation.Sample();
			
			if (heightAnim)
			{
				heightAnim.enabled = false;
			}
			if (shapeAnim)
			{
				shapeAnim.enabled = false;
			}
			
			oldHeight = height;
			oldShape = shape;
			bInitShape = false;
		}
	}
	
	/// <summary>
	/// Destroys the baked mesh so it does not outlive the component; Generate builds a new one.
	/// </summary>
	void OnDisable()
	{
		SkinnedMeshRenderer sRenderer = (SkinnedMeshRenderer)renderer;
		if (sRenderer.sharedMesh)	DestroyImmediate(sRenderer.sharedMesh);
	}
}
