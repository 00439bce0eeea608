using System;
using System.Collections;
using UnityEngine;
 
/// <summary>
/// Combine children meshes into one mesh per material. Easy version.
/// Doesn't combine skinned meshes.
///
/// Add this script to a parent object, it will then combine all children meshes.
/// The script can be attached to a runtime spawned objects and then it will work
/// on it's children too. Though the child meshes need to be correctly setup before
/// calling this script.
/// </summary>

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
	public MeshFilter[]		filters;

	private IEnumerator Start()
	{
		// This local array is used instead of the public filters field.
		Component[]			filters = GetComponentsInChildren(typeof(MeshFilter));
		Matrix4x4			myTransform = transform.worldToLocalMatrix;
		Hashtable			materialToMesh = new Hashtable();
 
		for (int i = 0; i < filters.Length; i++)
		{
			MeshFilter	filter = (MeshFilter)filters[i];
			// Skipped here are filters without a renderer, with a disabled renderer or with no
			// mesh; those stay as they are.
			Renderer	curRenderer = filters[i].renderer;
			CombineInstance	ci = new CombineInstance();
 
			ci.mesh = filter.sharedMesh;
 
			if (curRenderer != null && curRenderer.enabled && ci.mesh != null)
			{
				// Brings each child into this object's local space so the combined mesh lines up
				// under this transform.
				ci.transform = myTransform * filter.transform.localToWorldMatrix;
 
				Material[] materials = curRenderer.sharedMaterials;

				for (int m = 0; m < materials.Length; m++)
				{
					// Set subMesh index, clamp to existing subMeshCount. meshes with only one UV set but
					// multiple materials will break (out of range exception) on materials above 0
					// without this subMeshIndex line. min(m, ci.mesh.subMeshCount - 1)
					ci.subMeshIndex = Math.Min(m, ci.mesh.subMeshCount - 1);

					// Groups instances by shared material, giving one combined mesh per material.
					ArrayList	combines = (ArrayList)materialToMesh[materials[m]];
 
					if (combines != null)
					{
						combines.Add(ci);
					}
					else
					{
						combines = new ArrayList();
						combines.Add(ci);
						materialToMesh.Add(materials[m], combines);
					}
				}

				// Hidden right away; it only shows again through the combined mesh.
				curRenderer.enabled = false;
			}
		}

		// Waits one frame after gathering before the costly combining starts.
		yield return 0;
 
		foreach (DictionaryEntry de in materialToMesh)
		{
			// Shares one time budget per frame with Combiner, waiting while the total time used is
			// over the limit.
			while (Combiner.ms_CombineMeshesTime > Combiner.kMaximumCombinerTimePerFrame)
				yield return 0;

			float combineMeshesTime = Time.realtimeSinceStartup;

			ArrayList		elements = (ArrayList)de.Value;
			CombineInstance[] instances = (CombineInstance[])elements.ToArray(typeof(CombineInstance));
			
			// Make sure we have atleast one mesh attached to us.
			if (materialToMesh.Count == 1)
			{
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));

				if (!GetComponent(typeof(MeshRenderer)))
					gameObject.AddComponent(typeof(MeshRenderer));
				
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.sharedMesh = new Mesh();
				filter.sharedMesh.CombineMeshes(instances);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else
			{
                // Identity local transform is required because the instances were already moved
                // into this object's local space.
                GameObject go = new GameObject("Combined mesh");
                go.transform.parent = transform;
                go.layer = gameObject.layer;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
                go.AddComponent(typeof(MeshFilter));
                go.AddComponent("MeshRenderer");
                go.renderer.material = (Material)de.Key;
                MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
                filter.sharedMesh = new Mesh();
                filter.sharedMesh.CombineMeshes(instances);
            }

			combineMeshesTime = Time.realtimeSinceStartup - combineMeshesTime;

			Combiner.ms_CombineMeshesTime += combineMeshesTime;
		}
	}
}
