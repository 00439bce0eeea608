using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Combine a set of meshes (not skinned) into one and deactivate the rest.
/// Instance duplicates on all submeshes of the first combining meshfilter/renderer.
/// 
/// Attach to a parent of the mesh objects to be combined; combining runs on Start,
/// spread over several frames.
/// </summary>
public class Combiner : MonoBehaviour
{
	/// <summary>
	/// A group of meshes to combine.
	/// 
	/// When combining each index of the meshes array corresponds to the same index of the subMeshIndices array.
	/// </summary>
	[Serializable]
	public class CombineGroup
	{
		public MeshFilter[] meshes;
		public int[] subMeshIndices;
	}
	
	public CombineGroup[] combine;

	public const bool kSpreadCombining = true;

	/// <summary>
	/// Runs over several frames: hide, combine one group at a time within the time budget, then
	/// show the results.
	/// </summary>
	private IEnumerator Start()
	{
		if (combine == null)
			yield break;

		for (int i = 0; i < combine.Length; i++)
		{
			// Groups of one mesh are left as they are and keep their renderer on.
			if (combine[i].meshes.Length > 1)
			{
				for (int j = 0; j < combine[i].meshes.Length; j++)
					combine[i].meshes[j].renderer.enabled = false;
			}
		}

		currentCombiner = this;
		bCombining = true;
		iCombineCount++;

		yield return 0;

		float combineMeshesTime;

		for (int i = 0; i < combine.Length; i++)
		{
			CombineGroup group = combine[i];
			if (group.meshes.Length <= 1)
				continue;

			while (ms_CombineMeshesTime > kMaximumCombinerTimePerFrame)
				yield return 0;

			// The first mesh is the target, so every instance is expressed in its local space.
			Matrix4x4 toLocal = group.meshes[0].transform.worldToLocalMatrix;
			combineMeshesTime = Time.realtimeSinceStartup;

			CombineInstance[] instances = new CombineInstance[group.meshes.Length];
			for (int j = 0; j < group.meshes.Length; j++)
			{
				instances[j].mesh = group.meshes[j].sharedMesh;
				// subMeshIndices must be at least as long as meshes, one entry per mesh at the
				// same index.
				instances[j].subMeshIndex = group.subMeshIndices[j];
				instances[j].transform = toLocal * group.meshes[j].transform.localToWorldMatrix;
			}

			Mesh combined = new Mesh();
			combined.CombineMeshes(instances);
			// Only the first filter gets the merged mesh; the others stay hidden.
			group.meshes[0].sharedMesh = combined;

			combineMeshesTime = Time.realtimeSinceStartup - combineMeshesTime;
			ms_CombineMeshesTime += combineMeshesTime;
		}

		while (ms_CombineMeshesTime > kMaximumCombinerTimePerFrame)
			yield return 0;

		combineMeshesTime = Time.realtimeSinceStartup;

		for (int i = 0; i < combine.Length; i++)
		{
			if (combine[i].meshes.Length > 1)
				combine[i].meshes[0].renderer.enabled = true;
		}

		combineMeshesTime = Time.realtimeSinceStartup - combineMeshesTime;
		ms_CombineMeshesTime += combineMeshesTime;

		bCombining = false;
		iCombineCount--;
		currentCombiner = null;
	}

	public static float ms_CombineMeshesTime = 0.0f;
	/// <summary>
	/// About 6.7 ms per frame (0.20 / 30 s).
	/// </summary>
	public static float kMaximumCombinerTimePerFrame = 0.20f / 30.0f; /// in sec
	public static int iCombineCount;

	private bool bCombining;
	private static Combiner currentCombiner;

	private void OnDisable()
	{
		// Keeps the running count of active combiners correct if disabled partway through.
		if (bCombining)
			Combiner.iCombineCount--;
	}
}
