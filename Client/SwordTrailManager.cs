/*
 * Keeps the first instance as stm and destroys the objects of later ones. CreateSwordTrailObject
 * gives each new mesh object that instance's material when one exists.
 */
using UnityEngine;

public class SwordTrailManager : MonoBehaviour
{
	
	public Material mat; // provide a valid material with this!
	static SwordTrailManager stm;
	void Awake()
	{
		if (stm == null)
			stm = this;
		else
			Destroy(gameObject);
	}
	
	public static GameObject CreateSwordTrailObject()
	{
		GameObject pGO = new GameObject("SwordTrailMesh");
		pGO.AddComponent("MeshFilter");
		pGO.AddComponent("MeshRenderer");
		if (stm != null)
		{
			pGO.renderer.sharedMaterial = stm.mat;
		}
		return pGO;
	}
}
